/*
 * Keeps a static handle to the live news frame; a refresh only hides existing rows and resets the
 * scroll position.
 */
using UnityEngine;
public class NGuildNewsFrameGui : NAddScrollViewItem
{
	public static NGuildNewsFrameGui sm_Instance = null;

	void Awake()
	{
		sm_Instance = this;
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	public void UpdateGuildNewsFrameGui()
	{
		UnActiveChild();

		ResetPosition();
	}
}
