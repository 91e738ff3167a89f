/*
 * Registers the skill enhance stage on the session's stage stack when the scene starts, reloads
 * the item list if the inventory is marked dirty and runs the tutorial step; going back pops that
 * stack and loads the stage it returns.
 */
using UnityEngine;

/// <summary>
/// Scene manager of skill enhancing for the hero chosen in the session.
/// </summary>
public class NSkillEnhanceManager : NManagerBase
{
	public static NSkillEnhanceManager sm_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			// The stage that was current is saved as ToSceneStage before CurrentStage is replaced.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_SkillEnhance;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.Dirty && NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.ProcessTutorial();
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
}
