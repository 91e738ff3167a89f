using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lobby scene manager: enters the lobby stage once the tutorial list is known, shows the
/// selected deck's heroes in the lobby (or the invade target's or visited player's deck) and
/// moves to the other scenes.
/// </summary>
public class NLobbyManager : NManagerBase
{
	public static NLobbyManager sm_Instance = null;

	/// <summary>
	/// Lobby heroes, one per deck slot: index 0 shows the card in slot 1.
	/// </summary>
	public NPlayer[] m_SpawnObjList;

	public GameObject m_PlayerHeadUpGuiPrefab;

	protected List<NPlayerHeadUpGui> m_PlayerHeadUpGuiList = new List<NPlayerHeadUpGui>();
	protected bool m_ShowPlayerHeadUpGui = true;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	/// <summary>
	/// The lobby is set up by InitLobby. The tutorial list decides what the lobby shows, so after
	/// login it is fetched first and its reply sets up the lobby.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_Tutolist == null && NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialList());
			return;
		}

		InitLobby();
	}

	protected override void OnDestroy()
	{
		ClearPlayerHeadUpGui();

		base.OnDestroy();
		sm_Instance = null;
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Enters the plain lobby stage, shows the selected deck and checks the tutorial.
	/// </summary>
	public virtual void InitLobby()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Lobby;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		SpawnMainTroops();

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.ProcessTutorial();
	}

	#region Spawn

	// The player's own selected deck.
	public void SpawnMainTroops()
	{
		NCardInstance[] deckList = null;
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
		{
			NTroopsNo troopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
			if (troopsNo == NTroopsNo.TroopsNo_None)
				troopsNo = NTroopsNo.TroopsNo_1;

			deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, troopsNo);
			SpawnDeck(deckList, TroopType.Troop_Base, troopsNo);
		}
		else
		{
			SpawnDeck(null, TroopType.Troop_Base, NTroopsNo.TroopsNo_1);
		}
	}

	// Deck deckNum (from 1) of the invade target.
	public void SpawnMainDeckForInvade(int deckNum)
	{
		NTroopsNo troopsNo = (NTroopsNo)Mathf.Clamp(deckNum, (int)NTroopsNo.TroopsNo_1, (int)NTroopsNo.TroopsNo_3);

		NCardInstance[] deckList = null;
		if (NInvadeInven.sm_Instance != null && NInvadeInven.sm_Instance.InvadeTargetInfo != null && NInvadeInven.sm_Instance.InvadeTargetInfo.m_TroopDic != null)
			deckList = NInvadeInven.sm_Instance.InvadeTargetInfo.m_TroopDic.GetDeckCardArray(TroopType.Troop_Invade, troopsNo);

		SpawnDeck(deckList, TroopType.Troop_Invade, troopsNo);
	}

	// Deck deckNum (from 1) of the visited player.
	public void SpawnMainDeckForVisit(int deckNum)
	{
		NTroopsNo troopsNo = (NTroopsNo)Mathf.Clamp(deckNum, (int)NTroopsNo.TroopsNo_1, (int)NTroopsNo.TroopsNo_3);

		NCardInstance[] deckList = null;
		if (NVisitInven.sm_Instance != null && NVisitInven.sm_Instance.TroopDic != null)
			deckList = NVisitInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, troopsNo);

		SpawnDeck(deckList, TroopType.Troop_Pvp, troopsNo);
	}

	/// <summary>
	/// Puts each deck card on the lobby hero of its slot and clears the heroes whose slot is
	/// empty. A hero already showing the same card is left as it is.
	/// </summary>
	protected void SpawnDeck(NCardInstance[] deckList, TroopType troopType, NTroopsNo troopsNo)
	{
		if (m_SpawnObjList == null)
			return;

		ClearPlayerHeadUpGui();

		for (int i = 0; i < m_SpawnObjList.Length; ++i)
		{
			NPlayer player = m_SpawnObjList[i];
			if (player == null)
				continue;

			NCardInstance slotCard = null;
			if (deckList != null)
			{
				foreach (NCardInstance cardInst in deckList)
				{
					if (cardInst != null && cardInst.GetDeckSlotPos(troopType, troopsNo) == i + 1)
					{
						slotCard = cardInst;
						break;
					}
				}
			}

			if (slotCard == null)
			{
				if (player.ExistModel())
					player.ClearModel();
				player.CardInst = null;
				player.gameObject.SetActive(false);
				continue;
			}

			player.gameObject.SetActive(true);

			if (!player.ExistModel() || player.CardInst == null || player.CardInst.m_CardGuid != slotCard.m_CardGuid)
			{
				player.BuildPlayer(slotCard, false, null, false);
				player.m_Ability.Hp = player.m_Ability.GetTotalLifeMax();
				player.m_Ability.Mana = player.m_Ability.GetTotalManaMax();
				player.SetColliderSize(player.GetRadius(), player.GetHeight());

				if (player.m_Ai != null)
				{
					player.m_Ai.AniState_Stand(1);
					player.m_Ai.PlayAniState("idlestand");
				}
			}

			BuildPlayerHeadUpGui(player);
		}
	}

	protected void BuildPlayerHeadUpGui(NPlayer player)
	{
		if (player == null || m_PlayerHeadUpGuiPrefab == null)
			return;

		GameObject headUpObj = CreateGui(m_PlayerHeadUpGuiPrefab);
		if (headUpObj == null)
			return;

		NPlayerHeadUpGui headUp = headUpObj.GetComponent<NPlayerHeadUpGui>();
		if (headUp != null)
		{
			headUp.UpdatePlayerHeadUpGui(player);
			m_PlayerHeadUpGuiList.Add(headUp);
		}

		headUpObj.SetActive(m_ShowPlayerHeadUpGui);
	}

	protected void ClearPlayerHeadUpGui()
	{
		foreach (NPlayerHeadUpGui headUp in m_PlayerHeadUpGuiList)
		{
			if (headUp != null)
				Destroy(headUp.gameObject);
		}
		m_PlayerHeadUpGuiList.Clear();
	}

	// Shows or hides the name plates over the lobby heroes; new plates follow the last choice.
	public void ShowPlayerHeadUpGui(bool show)
	{
		m_ShowPlayerHeadUpGui = show;

		foreach (NPlayerHeadUpGui headUp in m_PlayerHeadUpGuiList)
		{
			if (headUp != null)
				headUp.gameObject.SetActive(show);
		}
	}

	// A lobby hero was touched.
	public virtual void OnTouch_Player(NPlayer player)
	{
		if (player == null || player.m_Ai == null || NConstants.sm_Instance == null)
			return;

		player.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
	}

	#endregion

	#region Scene change

	/// <summary>
	/// Leaves the invade or visit lobby for the stage below it; with nothing below, the lobby.
	/// </summary>
	public void ChangePreStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session == null)
			return;

		NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
		NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		if (NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_None)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;

		LoadToSceneStage();
	}

	protected void ChangeToStage(NSceneStage sceneStage)
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session == null)
			return;

		NSession.sm_Session.ToSceneStage = sceneStage;
		LoadToSceneStage();
	}

	/// <summary>
	/// nextAdventure opens the start dialog of the stage tried last once the adventure is shown.
	/// </summary>
	public void ChangeToAventure(bool nextAdventure)
	{
		if (NSession.sm_Session != null)
			NSession.sm_Session.SessionAction = nextAdventure ? NSessionAction.SessionAction_NextAdventure : NSessionAction.SessionAction_None;

		ChangeToStage(NSceneStage.SceneStage_Aventure);
	}

	// Achievements open as a dialog over the lobby.
	public void ChangeToAchieve()
	{
		if (NAchieveDlgGui.sm_Instance == null)
			PushDialog("bundle/gui/achievement/NAchievementDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}

	public void ChangeToShop()				{ ChangeToStage(NSceneStage.SceneStage_Shop); }
	public void ChangeToSummonShop()		{ ChangeToStage(NSceneStage.SceneStage_SummonShop); }
	public void ChangeToCompose()			{ ChangeToStage(NSceneStage.SceneStage_Compose); }
	public void ChangeToSpecialCompose()	{ ChangeToStage(NSceneStage.SceneStage_SpecialCompose); }
	public void ChangeToItem()				{ ChangeToStage(NSceneStage.SceneStage_Item); }
	public void ChangeToTrade()				{ ChangeToStage(NSceneStage.SceneStage_ItemTrade); }
	public void ChangeToGuild()				{ ChangeToStage(NSceneStage.SceneStage_Guild); }
	public void ChangeToFriend()			{ ChangeToStage(NSceneStage.SceneStage_Friend); }
	public void ChangeToBooks()				{ ChangeToStage(NSceneStage.SceneStage_Books); }
	public void ChangeToRune()				{ ChangeToStage(NSceneStage.SceneStage_Rune); }
	public void ChangeToInvade()			{ ChangeToStage(NSceneStage.SceneStage_Invade); }
	public void ChangeToMulti()				{ ChangeToStage(NSceneStage.SceneStage_Multi); }
	public void ChangeToItemMake()			{ ChangeToStage(NSceneStage.SceneStage_ItemMake); }
	public void ChangeToItemBook()			{ ChangeToStage(NSceneStage.SceneStage_ItemBook); }
	public void ChangeToInfinity()			{ ChangeToStage(NSceneStage.SceneStage_InfiniteSelect); }
	public void ChangeToQuest()				{ ChangeToStage(NSceneStage.SceneStage_Quest); }
	public void ChangeToStory()				{ ChangeToStage(NSceneStage.SceneStage_Story); }
	public void ChangeToChallenge()			{ ChangeToStage(NSceneStage.SceneStage_Challenge); }
	public void ChangeToDaily()				{ ChangeToStage(NSceneStage.SceneStage_Daily); }
	public void ChangeToSurvival()			{ ChangeToStage(NSceneStage.SceneStage_Survival); }
	public void ChangeToRaid()				{ ChangeToStage(NSceneStage.SceneStage_Raid); }
	public void ChangeToRoadTrial()			{ ChangeToStage(NSceneStage.SceneStage_RoadTrial); }

	#endregion
}
