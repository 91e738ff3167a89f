using UnityEngine;

/// <summary>
/// Chat channel window opened over the chat window; the back key closes it before the chat
/// window.
/// </summary>
public class NPanelChannelWindow : NGuiBase
{
	public static NPanelChannelWindow	sm_Instance = null;

	protected virtual void Awake()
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
		if (sm_Instance == this)
			sm_Instance = null;
	}
}
