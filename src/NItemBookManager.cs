/*
 * Entering the item book records the previous stage as the destination, marks the item book as
 * current and pushes it on the session's stage stack. Leaving pops that stack and loads the stage
 * it returns.
 */
using UnityEngine;

/// <summary>
/// Scene manager of the item book.
/// </summary>
public class NItemBookManager : NManagerBase
{
	public static NItemBookManager sm_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ItemBook;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void ChangeToPreStage()
	{
		// A back press while a screen fade is present is dropped.
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}
}
