/*
 * Scene manager for the item make stage, reachable through sm_Instance from Awake until OnDestroy.
 * On Start it marks the session's current stage as item make, pushes it onto the session's stage
 * stack and runs the tutorial step. The navigation methods set the session's target stage and then
 * call LoadToSceneStage.
 */
using UnityEngine;

public class NItemMakeManager : NManagerBase {
	public static NItemMakeManager sm_Instance;

	public CinemaDirector.Cutscene m_CombinedCutscene;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ItemMake;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		if (NUserInstance.sm_Instance != null )
		{
			NUserInstance.sm_Instance.ProcessTutorial();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Ignored while a screen fade is running. When the stage before was the game stage, the entry
	/// is popped and the target becomes the adventure stage instead of the game; otherwise the
	/// target is whatever PopSceneStage returns.
	/// </summary>
	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
		{return;}

		if (NSession.sm_Session.LastSceneStage() == NSceneStage.SceneStage_Game)
		{
			NSession.sm_Session.PopSceneStage();
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Aventure;
		}
		else if (NSession.sm_Session != null)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}

		LoadToSceneStage();
	}

	public void ChangeToItem()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Item;
		LoadToSceneStage();
	}

    public void PalyCutscene()
    {
		if (m_CombinedCutscene != null)
		{
       		m_CombinedCutscene.Play();
		}
    }

	/// <summary>
	/// After the base class handles the full item list, the item make root GUI refreshes its tabs
	/// if it exists.
	/// </summary>
	public override void OnProcess_ItemListAll()
	{
		base.OnProcess_ItemListAll();

		if (NSceneItemMakeRootGuiV3.sm_Instance != null)
		{
			NSceneItemMakeRootGuiV3.sm_Instance.UpdateTab();
		}
	}
}
