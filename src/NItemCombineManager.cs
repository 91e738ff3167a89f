/*
 * Entering the combine scene records the previous stage as the destination, makes the combine
 * stage current and pushes it on the session stack. After base setup, a dirty inventory triggers a
 * full item list request. Leaving either pops the stack or jumps straight to item enhancing.
 */
using UnityEngine;

/// <summary>
/// Scene manager of the item combine screen.
/// </summary>
public class NItemCombineManager : NManagerBase
{
	public static NItemCombineManager sm_Instance = null;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ItemCombine;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		// The coroutine runs on the session, so its lifetime is tied to the session rather than to
		// this manager.
		if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.Dirty && NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}

	/// <summary>
	/// No stage is popped here, so the combine stage stays on the stack beneath the enhance scene.
	/// </summary>
	public void ChangeToItemEnhance()
	{
		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemEnhance;

		LoadToSceneStage();
	}
}
