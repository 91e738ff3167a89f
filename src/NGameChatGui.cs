using UnityEngine;
using System.Collections;

/// <summary>
/// The chat window opened during a battle. The battle screen hides it instead of closing it and
/// redraws it through UpdateChatGuiCo each time it is shown again.
/// </summary>
public class NGameChatGui : NChatWindowGui
{
	public static NGameChatGui	sm_NGameChatGui = null;

	protected override void Awake()
	{
		base.Awake();
		sm_NGameChatGui = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_NGameChatGui == this)
			sm_NGameChatGui = null;
	}

	// Waits one frame so a window just switched on is laid out before it is filled.
	public IEnumerator UpdateChatGuiCo()
	{
		yield return null;

		UpdateChatGui();
	}
}
