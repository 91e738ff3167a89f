using UnityEngine;

/// <summary>
/// Scene manager of the hero rebirth (compose) screen. CardCompose checks the gold, asks whether
/// to use a rebirth ticket when one is owned, and sends the compose; the reply moves on to the
/// compose presentation.
/// </summary>
public class NHeroComposeManager : NManagerBase
{
	public static NHeroComposeManager sm_Instance = null;

	public NPlayer m_SelectCharacter;		// owner card
	public NPlayer m_MaterialCharacter;		// material card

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Compose;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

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

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}

	protected bool GetComposeCards(out NCardInstance ownerCard, out NCardInstance matCard)
	{
		ownerCard = null;
		matCard = null;

		if (NSceneHeroComposeGui.sm_Instance == null)
			return false;

		ownerCard = NSceneHeroComposeGui.sm_Instance.m_OwnerCard;
		matCard = NSceneHeroComposeGui.sm_Instance.m_MatCard;

		return ownerCard != null && matCard != null;
	}

	/// <summary>
	/// With rebirth tickets the ticket choice opens; otherwise the confirmation for a plain compose.
	/// </summary>
	public void CardCompose()
	{
		if (IsScreenFadePresent())
			return;

		NCardInstance ownerCard, matCard;
		if (!GetComposeCards(out ownerCard, out matCard))
			return;

		int needGold = NDataManager.GetPriceCardComposeGold(ownerCard.GetCardGrade());
		if (!NUserInstance.CheckWealthBalance(WealthType.Gold, needGold, 2))
			return;

		int ticketCount = 0;
		if (NItemInven.sm_Instance != null)
			ticketCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(NItemType.RebornTicket);

		if (ticketCount > 0)
		{
			if (NComposeFreeTicketPopup.sm_Instance == null)
				PushDialog(NConstants.NComposeChoice_Path, GameLoad.CachingType.Mortality_LoadStep);
			return;
		}

		NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"), NUtil.Localize("Message_Reborn_Chk"), this, "SendPacketCardCompose", null, string.Empty);
	}

	// Called by name from the confirmation.
	public void SendPacketCardCompose()
	{
		SendCardCompose(null);
	}

	// Called by name from the confirmation; one rebirth ticket goes with the compose.
	public void SendPacketCardComposeByUseTicket()
	{
		NetUseMaterial ticket = null;
		if (NItemInven.sm_Instance != null)
		{
			System.Collections.Generic.List<NetUseMaterial> materials = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.RebornTicket, 1);
			if (materials != null && materials.Count > 0)
				ticket = materials[0];
		}

		if (ticket == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("GameEnter_ShotFreePass"), null, string.Empty);
			return;
		}

		SendCardCompose(ticket);
	}

	/// <summary>
	/// Both cards as they are now are kept in the session for the presentation, owner first.
	/// </summary>
	protected void SendCardCompose(NetUseMaterial freeItem)
	{
		if (NSession.sm_Session == null)
			return;

		if (NComposeFreeTicketPopup.sm_Instance != null)
			NComposeFreeTicketPopup.sm_Instance.OnClick_Close();

		NCardInstance ownerCard, matCard;
		if (!GetComposeCards(out ownerCard, out matCard))
			return;

		NSession.sm_Session.m_SelectCardInstList.Clear();
		NSession.sm_Session.m_SelectCardInstList.Add(new NCardInstance(ownerCard));
		NSession.sm_Session.m_SelectCardInstList.Add(new NCardInstance(matCard));

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardCompose(ownerCard.m_CardGuid, matCard.m_CardGuid, freeItem));
	}

	// The compose was accepted.
	public void ChangeToComposeDirection()
	{
		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ComposeDirection;

		LoadToSceneStage();
	}
}
