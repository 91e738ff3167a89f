/*
 * Scene manager for the item stage. It registers itself as the static instance, then on start
 * records the item stage as current and pushes it onto the session's stage history. Each ChangeTo
 * method sets the session's target stage and calls LoadToSceneStage from the base class, while the
 * lobby route instead takes the stage popped from the history. On destruction it calls
 * ClearNewItem on the inventory and drops the static reference.
 */
using UnityEngine;

// NItemManager
public class NItemManager : NManagerBase {
    public static NItemManager sm_Instance = null;

    protected override void Awake() {
        base.Awake();
        sm_Instance = this;
    }

    // Use this for initialization
    protected override void Start () {
        base.Start();

        if (NSession.sm_Session)
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Item;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
	}

    protected override void OnDestroy()
    {
        if (NItemInven.sm_Instance != null)
        {
            NItemInven.sm_Instance.ClearNewItem();
        }

        base.OnDestroy();
        // Cleared after base teardown so later lookups through sm_Instance see null and skip the
        // manager.
        sm_Instance = null;
    }

	// Update is called once per frame
	protected override void Update () {
        base.Update();
	}

    public void ChangeToItemCombine()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemCombine;
        LoadToSceneStage();
    }
    public void ChangeToLobby()
    {
        // Lobby is only a default; when the session tests true it is replaced by the stage popped
        // from the history.
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;

        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        }

        LoadToSceneStage();
    }

    public void ChangeToDetail()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
        LoadToSceneStage();
    }

    public void ChangeToItemEnhance()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemEnhance;
        LoadToSceneStage();
    }

    public void ChangeToRune()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Rune;
        LoadToSceneStage();
    }
    public void ChangeToDevilCrystalEnhance()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_DevilCrystalEnhance;
        LoadToSceneStage();
    }

    public void ChangeToDevilCrystal()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_DevilCrystal;
        LoadToSceneStage();
    }
}
