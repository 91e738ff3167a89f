using UnityEngine;

//-----------------------------------------------------------------------------
/// <summary>
/// 길드 명예의 전당 컨텐츠 Class
/// - 길드의 명예의 전당 컨텐츠 구현.
/// </summary>
public class NGuildHonorFrameGui : NAddScrollViewItem
{
	public static NGuildHonorFrameGui sm_Instance = null;

	#region MonoBehaviour function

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

	#endregion

	/// <summary>
	/// Left empty; calling it changes nothing on screen.
	/// </summary>
	public void UpdateGuildHonorFrameGui()
	{
	}
};
