/*
 * Registers the live rank frame in a static field in Awake and clears it in OnDestroy.
 */
using UnityEngine;

public class NGuildNormalRankFrameGui : NAddScrollViewItem
{
	public static NGuildNormalRankFrameGui sm_Instance;

	// Use this for initialization
	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

}
