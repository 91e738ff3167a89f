using UnityEngine;

/// <summary>
/// Scene manager of the hero promotion (evolution) screen: the owner, the card it becomes and the
/// material are shown on the three characters, and Promote sends the request.
/// </summary>
public class NPromoteManager : NManagerBase
{
	public static NPromoteManager sm_Instance = null;

	public NPlayer m_SelectCharacter;		// card to promote
	public NPlayer m_MaterialCharacter;		// what it becomes
	public NPlayer m_MaterialCore;			// material card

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Promote;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		// Stale lists are fetched again; the replies refresh the screen.
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.DirtyFlag && NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardInvenInfo());

		if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.Dirty && NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Sends the promotion of the owner card with the chosen material once the gold is there. The
	/// card as it is now is kept in the session for the presentation scene.
	/// </summary>
	public void Promote()
	{
		if (IsScreenFadePresent() || NScenePromoteRootGui.sm_Instance == null || NSession.sm_Session == null)
			return;

		NCardInstance ownerCard = NScenePromoteRootGui.sm_Instance.m_OwnerCard;
		NCardInstance matCard = NScenePromoteRootGui.sm_Instance.m_MatCard;
		if (ownerCard == null)
			return;

		if (matCard == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_HeroEvo_NeedMaterialErr"), null, string.Empty);
			return;
		}

		int needGold = NDataManager.GetPriceHeroPromoteGold(ownerCard.GetCardGrade());
		if (!NUserInstance.CheckWealthBalance(WealthType.Gold, needGold, 2))
			return;

		NSession.sm_Session.m_SelectCardInstList.Clear();
		NSession.sm_Session.m_SelectCardInstList.Add(new NCardInstance(ownerCard));

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardPromote(ownerCard.m_CardGuid, matCard.m_CardGuid, null));
	}

	// The promotion was accepted.
	public void ChangeToPromotePresent()
	{
		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_PromotePresent;

		LoadToSceneStage();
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
