using UnityEngine;

/// <summary>
/// Scene manager of item enhancing: the base item and its materials are picked on the root GUI,
/// ItemEnhance sends them once the gold is there.
/// </summary>
public class NItemEnhanceManager : NManagerBase
{
	public static NItemEnhanceManager sm_Instance = null;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ItemEnhance;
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

	/// <summary>
	/// Sends the picked materials into the base item. Nothing goes out while an enhance is still
	/// playing, without materials, or without the gold.
	/// </summary>
	public void ItemEnhance()
	{
		NSceneItemEnhanceRootGui rootGui = NSceneItemEnhanceRootGui.sm_Instance;
		if (rootGui == null || rootGui.m_EnhanceProcess || NSession.sm_Session == null)
			return;

		NItemInstance baseItem = rootGui.GetOwnerItemInst();
		NItemInstance[] matItems = rootGui.GetMatItemInsts();
		if (baseItem == null || matItems == null || matItems.Length == 0)
			return;

		if (!NUserInstance.CheckWealthBalance(WealthType.Gold, rootGui.GetNeedGold(), 2))
			return;

		NSession.sm_Session.SetTryItemDetailGuid(baseItem.m_ItemGuid, baseItem.ItemData.m_ItemIndex);
		NSession.sm_Session.m_SelectItemInstList.Clear();
		NSession.sm_Session.m_SelectItemInstList.AddRange(matItems);

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemEnhancePoint());
	}

	public void ChangePreStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}
}
