/*
 * Drives the guild-war attack screen for one enemy castle gate. It shows the gate's HP, the
 * enemy's defence deck on that gate and the player's own guild-war deck, compares the two decks'
 * battle power, lists the war combat log and starts the battle. Start caches the card views of
 * each own-deck layout, then sends requests for the enemy castle troop, the war history and the
 * player's own troops; whenever a request call returns false, it redraws at once from cached data.
 * UpdateGuildWarAttackDlg redraws the enemy side and then the power comparison, and
 * UpdateChangeTroopNo redraws the player's side and ends with the same comparison. The gate held
 * in m_GuildGate chooses which HP, defence deck, log request and follow-up screen are used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class NGuildWarAttackDlg : NGuiBase
{
    /// <summary>
    /// Points at the live dialog from Awake until OnDestroy, and is null otherwise.
    /// </summary>
    public static NGuildWarAttackDlg sm_Instance = null;
	
	/// <summary>
	/// The gate being attacked. Besides choosing which gate HP to show, it is cast to NTroopsNo to
	/// pick the enemy defence troop. Its integer value also sets the order of gates in the fall
	/// check in OnClick_StartGuildWarGame.
	/// </summary>
	protected NGuildGate m_GuildGate = NGuildGate.GateDoor;

    /// <summary>
    /// One layout object per own-deck formation; only the entry chosen by m_SelectTroopCamp is left
    /// active.
    /// </summary>
    public GameObject[] m_CampDecks;
    /// <summary>
    /// Same scheme for the enemy defence deck, but the entry is chosen by the castle's camp type in
    /// UpdateDefenceDeck.
    /// </summary>
    public GameObject[] m_DefenceCampDecks;

    public UILabel m_lbDefenceCampName;

    public UILabel m_txGateName;
    public UILabel m_lbCampName;
    public UILabel m_lbMyDeckTroopPower;
    public UILabel m_lbDeckTotalPower;
    public UISprite m_spPowerArrow;

    public UISlider m_SlGateHp;
    public UILabel m_txGateHp;
    public UILabel m_txGateHpDesc;

    public UIScrollView m_CombatLogSV;
    public UIGrid m_CombatLogGrid;

    public GameObject m_CombatLogPrefab;
	
	/// <summary>
	/// Card views of the active own deck, indexed by deck slot minus one; UpdateChangeTroopNo
	/// refills it.
	/// </summary>
	protected NUpdateCardInstInfo[] m_CardInfos = null;
    /// <summary>
    /// Enemy defence power. UpdateDefenceDeck writes it and UpdateDeckPowerInfo reads it; it stays
    /// 0 until a castle with defence data has been found.
    /// </summary>
    protected int m_EnemyTotalPower = 0;

    /// <summary>
    /// Per-layout cache of the card views inside each m_CampDecks entry, built once in InitCampList
    /// while the layouts are briefly active.
    /// </summary>
    protected List<NUpdateCardInstInfo>[] m_CampCardList = null;
    /// <summary>
    /// Formation of the player's guild-war troop 1; its enum value minus one, clamped to 0..4,
    /// indexes m_CampDecks.
    /// </summary>
    protected NFormationType m_SelectTroopCamp = NFormationType.FormationType_32;
	/// <summary>
	/// Assign this before Start runs, because Start requests the castle troop and the history for
	/// this gate. A later change only shows on the next redraw.
	/// </summary>
	public NGuildGate GuildGate
	{
		get { return m_GuildGate; }
		set { m_GuildGate = value; }
	}
	
    protected virtual void Awake()
    {
        sm_Instance = this;
    }
	
    protected override void Start()
    {
        base.Start();

        // InitCampList must run before any UpdateChangeTroopNo call so that the cached views
        // exist.
        InitCampList();

		if (NGuildInven.sm_Instance != null)
		{
			//적 길드 덱 서버주문
            ulong enemyGuildSeq = NGuildInven.sm_Instance.EnemyGuildSeq;
            // A true return means a request went out and no redraw happens here; a false return
            // draws the cached enemy data now.
            if (NGuildInven.sm_Instance.Request_GuildWarCastleTroop(enemyGuildSeq, m_GuildGate, true) == false)
            {
                //적 길드 덱은아래에서 업데이트
                UpdateGuildWarAttackDlg();
            }
			
            // Same pattern for the history: only a false return redraws the log right away.
            if (NGuildInven.sm_Instance.Request_GuildWarHistory(m_GuildGate) == false)
            {
                UpdateCombatLog();
            }
		}

        bool retValue = false; // NCardTroopInven에서 요청했나
        if (NCardTroopInven.sm_Instance != null)
        {
            // The formation is read before drawing, because UpdateChangeTroopNo picks the deck
            // layout from m_SelectTroopCamp.
            m_SelectTroopCamp = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_GuildWar, NTroopsNo.TroopsNo_1);
            retValue = NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_GuildWar);
        }
        if (retValue == false)
        {
            UpdateChangeTroopNo();
            UpdateDeckPowerInfo();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared so that code reading sm_Instance does not reach a destroyed dialog.
        sm_Instance = null;
    }
	
    /// <summary>
    /// Redraws the gate HP, the gate title, the defending deck and the power comparison from the
    /// enemy guild's cached castle data.
    /// </summary>
    public void UpdateGuildWarAttackDlg()
    {
        if (NCardTroopInven.sm_Instance != null)
        {
            // Refreshes the player's formation as well, so a later UpdateChangeTroopNo uses the
            // current layout.
            m_SelectTroopCamp = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_GuildWar, NTroopsNo.TroopsNo_1);
        }


        ulong enemyGuildSeq = 0;
        if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildWarInst != null)
        {
            // The enemy seq comes from the war info; without war info it stays 0 and
            // Find_GuildInst is asked for seq 0.
            enemyGuildSeq = NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo.enemy_guild_seq;
        }
        NGuildInstance guildInst = null;
        if (NGuildInven.sm_Instance != null)
        {
            guildInst = NGuildInven.sm_Instance.Find_GuildInst(enemyGuildSeq);
        }


        if (guildInst != null && guildInst.GuildCastleInst != null)
        {
            long gateHp = guildInst.GuildCastleInst.GetGateHP(m_GuildGate);
            long gateMaxHp = guildInst.GuildCastleInst.GetGateHPMax(m_GuildGate);

            if (m_txGateHp != null)
            {
                m_txGateHp.text = string.Format("{0}/{1}", gateHp, gateMaxHp);
            }

            if (m_txGateHpDesc != null)
            {
                // The gate's enum name also serves as its localization key, so GateWall is
                // localized by the key "GateWall".
                m_txGateHpDesc.text = string.Format(NUtil.Localize("Fomat_Guild_Hp_Desc"), NUtil.Localize(m_GuildGate.ToString() ));
            }

            if (m_SlGateHp != null)
            {
                // Fill ratio of the HP bar; for example, 3000 of 12000 HP gives 0.25.
                m_SlGateHp.value = (float)gateHp / (float)gateMaxHp;
            }
        }

        if (m_txGateName != null && guildInst != null)
        {
            m_txGateName.text = string.Format(NUtil.Localize("Fomat_Guild_Gate_Attack"), guildInst.GuildName, NUtil.Localize(m_GuildGate.ToString()));
        }

        // Order matters: UpdateDefenceDeck sets m_EnemyTotalPower, which UpdateDeckPowerInfo then
        // compares against.
        UpdateDefenceDeck();
        UpdateDeckPowerInfo();
    }

    /// <summary>
    /// Shows the enemy defence deck for m_GuildGate. It picks the layout by the castle's camp type,
    /// then fills each card view by slot, or with placeholder cards when the gate has no troop.
    /// </summary>
    public void UpdateDefenceDeck()
    {
        ulong enemyGuildSeq = 0;
        if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildWarInst != null)
        {
            enemyGuildSeq = NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo.enemy_guild_seq;
        }
        NGuildInstance guildInst = null;
        if (NGuildInven.sm_Instance != null)
        {
            guildInst = NGuildInven.sm_Instance.Find_GuildInst(enemyGuildSeq);
        }

        List<NCardInstance> troopCardList = null;
        // Fallback layout when no castle data exists; troopCardList then stays null, so every view
        // gets a placeholder card.
        NFormationType campType = NFormationType.FormationType_14;
        if (guildInst != null && guildInst.GuildCastleInst != null)
        {
            troopCardList = guildInst.GuildCastleInst.TroopDic.GetDeckCardList(TroopType.Troop_GuildGate, (NTroopsNo)m_GuildGate);
            // Enemy power is computed with the enemy team flag; without castle data,
            // m_EnemyTotalPower keeps its previous value.
            m_EnemyTotalPower = NCardManager.GetTotalDeckBattleAbility(troopCardList.ToArray(), null, true, NTeamFlag.Enemy);
			campType = guildInst.GuildCastleInst.GetDeckCampType(m_GuildGate);
        }

        if (m_lbDefenceCampName)
        {
            m_lbDefenceCampName.text = NConstants.GetCampName(campType);
        }
        int deckIndex = 0;
        NUpdateCardInstInfo[] updateInfoArray = null;
        if (m_DefenceCampDecks != null)
        {
            // The camp type value minus one picks the layout, so value 3 shows
            // m_DefenceCampDecks[2]. Values at or below 1 give index 0, and values above 5 give
            // index 4.
            deckIndex = Mathf.Clamp((int)campType - 1, 0, 4);
            for (int i = 0; i < m_DefenceCampDecks.Length; ++i)
            {
                if (m_DefenceCampDecks[i] == null)
                {
                    continue;
                }

                if (deckIndex != i)
                {
                    m_DefenceCampDecks[i].SetActive(false);
                }
                else
                {
                    m_DefenceCampDecks[i].SetActive(true);
                    // Only the active layout's views are collected, so updateInfoArray stays null
                    // when the entry at deckIndex is missing or null.
                    updateInfoArray = m_DefenceCampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
                }
            }
        }

        if (updateInfoArray != null)
        {
            bool isExistTroopCard = false;

            if (troopCardList != null)
            {
                isExistTroopCard = troopCardList.Count > 0;
            }

            for (int i = 0; i < updateInfoArray.Length; ++i)
            {
                if (updateInfoArray[i] == null)
                {
                    continue;
                }

                NCardInstance cardInst = null;

                if (isExistTroopCard)
                {
                    // Slot positions are 1-based, so the card at slot 1 goes to view 0. A view
                    // with no matching card gets null and is hidden below.
                    cardInst = troopCardList.Find(delegate(NCardInstance s) 
                    { return s.GetDeckSlotPos(TroopType.Troop_GuildGate, (NTroopsNo)m_GuildGate) - 1 == i; });
                }
                else
                {
                    //guild에서 대표카드 부분은 특별히 카드 인덱스를 정해서 출력
                    int cardIndex = 0;
                    // Front-line positions, checked with the 1-based slot number, get the front
                    // placeholder card; all other positions get the back one.
                    if( NCardManager.IsFrontLine(campType, (byte)(i + 1)) )
                    {
                        cardIndex = NConstants.GUILD_WAR_DEFENCE_FRONT_CARD_INDEX;
                    }
                    else
                    {
                        cardIndex = NConstants.GUILD_WAR_DEFENCE_BACK_CARD_INDEX;
                    }
                    
                    NCardData cardData = null;
                    if (NDataManager.sm_Instance != null)
                    {
                        cardData = NDataManager.sm_Instance.FindCardData(cardIndex);
                    }

                    if (cardData != null)
                    {
                        cardInst = new NCardInstance(cardData);
                        // Placeholders are shown at the maximum card level for their initial
                        // grade.
                        cardInst.m_CardExp = NDataManager.GetCardLevelExp((int)NConstantsCS.Restriction.MaxCardLevel, cardData.m_InitGrade);
                    }
                }

                // Views without a card are hidden rather than left showing old data.
                updateInfoArray[i].gameObject.SetActive((cardInst != null));
                updateInfoArray[i].Card_Inst = cardInst;
            }
        }
    }

    /// <summary>
    /// Rebuilds the combat log from NGuildInven's WarHistory, reusing hidden log entries before it
    /// instantiates m_CombatLogPrefab.
    /// </summary>
    public void UpdateCombatLog()
    {
        if (m_CombatLogGrid == null)
        {
            return;
        }

        List<NetGuildWarHistory> guildWarHistoryList = null;
        if (NGuildInven.sm_Instance != null)
        {
            guildWarHistoryList = NGuildInven.sm_Instance.WarHistory;
        }

        // Every entry is hidden first, so entries beyond the new count stay hidden. With a null
        // history the list ends empty and the grid is not repositioned.
        UnActiveChild(m_CombatLogGrid);

        if (guildWarHistoryList != null)
        {
            for (int i = 0; i < guildWarHistoryList.Count; ++i)
            {
                NetGuildWarHistory guildWarHistory = guildWarHistoryList[i];
                if (guildWarHistory == null)
                {
                    continue;
                }

                // Reuses an inactive entry if one exists; otherwise a new one is created from the
                // prefab.
                GameObject guildLogObject = GetUnActiveChild<NGuildWarLogGui>(m_CombatLogGrid.transform);

                if (guildLogObject == null)
                {
                    guildLogObject = AddChild(m_CombatLogGrid.gameObject, m_CombatLogPrefab);
                }

                if (guildLogObject == null)
                {
                    continue;
                }

                guildLogObject.SetActive(true);

                NGuildWarLogGui guildWarLogGui = guildLogObject.GetComponent<NGuildWarLogGui>();
                if (guildWarLogGui != null)
                {
                    if (m_CombatLogSV != null)
                    {
                        UIRect rect = guildWarLogGui.GetComponent<UIRect>();
                        // Stretches the entry's left and right edges to the scroll view, applies
                        // this once, then drops the anchors so the entry keeps that width. This
                        // must come before GuildWarHistory is set, because that redraw takes the
                        // label's overflow width from the widget width.
                        rect.leftAnchor.target = m_CombatLogSV.transform;
                        rect.rightAnchor.target = m_CombatLogSV.transform;
                        rect.ResetAnchors();
                        rect.UpdateAnchors();
                        rect.SetAnchor((Transform)null);
                    }

                    guildWarLogGui.GuildWarHistory = guildWarHistory;
                }
            }

            // Lays out the entries and returns the scroll view to its start only after all of them
            // are filled.
            m_CombatLogGrid.Reposition();
            if (m_CombatLogSV != null)
            {
                m_CombatLogSV.ResetPosition();
            }
        }
    }

    /// <summary>
    /// Compares the power of the player's guild-war deck with m_EnemyTotalPower, then colors the
    /// power label and the difficulty text by the resulting grade.
    /// </summary>
    public void UpdateDeckPowerInfo()
    {
        int myTotalPower = 0;


        // This dereferences NCardTroopInven.sm_Instance without a null check, so every caller must
        // make sure it exists. The power is taken from the guild-war deck drawn in
        // UpdateChangeTroopNo.
        NCardInstance[] testTroopArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_GuildWar);

        if (testTroopArray != null)
        {
            myTotalPower = NCardManager.GetTotalDeckBattleAbility(testTroopArray, null);
        }

        // The grade index picks both the color and the difficulty text; for example, index 2 reads
        // the key Combat_LevelOfDifficulty_2.
        int gradeIndex = NUtil.ComparePowerIndex(myTotalPower, m_EnemyTotalPower);

        Color curPowerColor = NUtil.PowerColor(gradeIndex);


        if (m_lbMyDeckTroopPower != null)
        {
            m_lbMyDeckTroopPower.text = NUtil.GetMoneyString(myTotalPower.ToString());
            m_lbMyDeckTroopPower.color = curPowerColor;
        }

        if (m_spPowerArrow != null)
        {
            // The arrow is always hidden here.
            m_spPowerArrow.gameObject.SetActive(false);
        }

        string levelOfDifficulty = NUtil.Localize(string.Format("Combat_LevelOfDifficulty_{0}", gradeIndex));

        if (m_lbDeckTotalPower != null)
        {
            m_lbDeckTotalPower.color = curPowerColor;
            m_lbDeckTotalPower.text = levelOfDifficulty;
        }
    }

    /// <summary>
    /// Draws the player's guild-war deck. It names the camp with its level, activates the layout
    /// for m_SelectTroopCamp, clears every card view and places each troop card at its slot, then
    /// refreshes the power comparison.
    /// </summary>
    public void UpdateChangeTroopNo()
    {
        NFormationType campType = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_GuildWar, NTroopsNo.TroopsNo_1);
        // A troop with no formation is labelled as FormationType_32, the same default that
        // m_SelectTroopCamp starts with.
        if (campType == NFormationType.FormationType_None)
        {
            campType = NFormationType.FormationType_32;
        }

        int campLevel = NUserInstance.sm_Instance.GetCampTypeLevel(campType);
        // The level is shown as at least 1.
        if (campLevel <= 0)
        {
            campLevel = 1;
        }

        if (m_lbCampName)
        {
            m_lbCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(campType), campLevel);
        }

        NCardInstance[] troopCardArray = null;
        if (NCardTroopInven.sm_Instance != null)
        {
            troopCardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_GuildWar);
        }

        int deckIndex = 0;
        if (m_CampDecks != null)
        {
            // Same clamp as on the defence side. The layout follows m_SelectTroopCamp, not the
            // campType read above.
            deckIndex = Mathf.Clamp((int)m_SelectTroopCamp - 1, 0, 4);
            for (int i = 0; i < m_CampDecks.Length; ++i)
            {
                if (m_CampDecks[i] == null)
                {
                    continue;
                }

                if (deckIndex != i)
                {
                    m_CampDecks[i].SetActive(false);
                }
                else
                {
                    m_CampDecks[i].SetActive(true);
                    // Views found here include only active children; the cached list below
                    // replaces them whenever it has an entry for this index.
                    m_CardInfos = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
                }
            }
        }

        if (m_CampCardList != null && deckIndex < m_CampCardList.Length)
        {
            // The cache from InitCampList also holds views hidden by earlier calls, which
            // GetComponentsInChildren skips, so hidden slots can still be refilled.
            m_CardInfos = m_CampCardList[deckIndex].ToArray();
        }

        if (m_CardInfos != null)
        {
            //필드에 배치된 카드 먼저 비 활성 시켜준다.
            for (int i = 0; i < m_CardInfos.Length; ++i)
            {
                if (m_CardInfos[i] == null)
                {
                    continue;
                }

                m_CardInfos[i].Card_Inst = null;
				m_CardInfos[i].InitCardInfo();
                m_CardInfos[i].gameObject.SetActive(false);
            }

            // Slots are 1-based, so a card at slot 3 fills m_CardInfos[2]. Cards with slot 0 or
            // less, or beyond the view count, are not shown.
            if (troopCardArray != null)
            {
                for (int i = 0; i < troopCardArray.Length; ++i)
                {
                    if (troopCardArray[i] == null)
                    {
                        continue;
                    }

                    int slotPos = troopCardArray[i].GetDeckSlotPos(TroopType.Troop_GuildWar) - 1;
                    if (slotPos < 0)
                    {
                        continue;
                    }

                    if (slotPos < m_CardInfos.Length && m_CardInfos[slotPos] != null)
                    {
                        m_CardInfos[slotPos].gameObject.SetActive(true);
                        m_CardInfos[slotPos].Card_Inst = troopCardArray[i];
                    }
                }
            }
        }

        // The deck content changed, so the power comparison is redone.
        UpdateDeckPowerInfo();
    }

    /// <summary>
    /// Builds m_CampCardList by briefly activating each layout, because GetComponentsInChildren
    /// without includeInactive skips inactive objects. Each layout is then deactivated again, and
    /// UpdateChangeTroopNo later reactivates only the chosen one.
    /// </summary>
    public void InitCampList()
    {
        if (m_CampDecks != null)
        {
            m_CampCardList = new List<NUpdateCardInstInfo>[m_CampDecks.Length];
            for (int i = 0; i < m_CampDecks.Length; ++i)
            {
                NUpdateCardInstInfo[] viewArray = null;
                m_CampDecks[i].SetActive(true);
                viewArray = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
                if (viewArray != null)
                {
                    m_CampCardList[i] = new List<NUpdateCardInstInfo>();
                    for (int j = 0; j < viewArray.Length; ++j)
                    {
                        m_CampCardList[i].Add(viewArray[j]);
                    }
                }
                m_CampDecks[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Validates the attack and sends the start request. The checks run in order: required
    /// singletons, war state, target gate still standing, all lower-numbered gates already fallen,
    /// a non-empty deck, no card from the enemy's banned country, seal balance, and stage data. Any
    /// failure shows a notice or returns without starting.
    /// </summary>
    public void OnClick_StartGuildWarGame()
    {
        if (NCardTroopInven.sm_Instance == null)
        {
            return;
        }

        if (NStageInstance.sm_Instance == null)
        {
            return;
        }

		if (NGuildInven.sm_Instance == null)
        {
            return;
        }
		if (NGuildInven.sm_Instance.WarState != NGuildWarState.War)
        {
			// Outside the War state, a fixed notice is shown and nothing starts.
			NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), "전쟁 준비 기간입니다.");
            return;
        }
		
		
		NGuildInstance EnemyGuiild = NGuildInven.sm_Instance.Find_GuildInst(NGuildInven.sm_Instance.EnemyGuildSeq);
		if (EnemyGuiild != null && EnemyGuiild.GuildCastleInst != null)
		{
			if( EnemyGuiild.GuildCastleInst.GetGateHP(m_GuildGate) <= 0 )
			{
				NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), 
					string.Format(NUtil.Localize("Guild_War_AlreadyFallGate"), NUtil.Localize(m_GuildGate.ToString())) );
				return;
			}
			// Gates are attacked in enum order. Attacking the gate with value 2 requires gates 0
			// and 1 to be at 0 HP, and the first gate still standing is named. Without enemy
			// castle data, these gate checks are skipped.
			for( int i = 0; i < (int)m_GuildGate; ++i )
			{
				if( EnemyGuiild.GuildCastleInst.GetGateHP((NGuildGate)i) > 0 )
				{
					NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"),
						string.Format(NUtil.Localize("Guild_War_YetFallGate"), NUtil.Localize(((NGuildGate)i).ToString())) );
					return;
				}
				
			}
			
		}
		
         List<NCardInstance> retTroopCardList = null;
         if (NCardTroopInven.sm_Instance.TroopDic != null)
         {
             retTroopCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_GuildWar);
         }
         if (retTroopCardList == null || retTroopCardList.Count <= 0)
         {
             // The box is given this dialog and OnClick_ChangeHeroDetail as its callback, which
             // leads to the deck screen.
             NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NeedToSetGuildWarDeck")
                 , this, "OnClick_ChangeHeroDetail");
             return;
         }
         else
         {
             // 국가 입장 불가 체크
             NCountry banCountry = NCountry.None;

             if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildWarInst != null
                 && NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo != null)
             {
                 // The banned country comes from the war info; None means there is no country
                 // restriction.
                 banCountry = (NCountry)NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo.enemy_guild_ban_country;
             }
            
             if (banCountry != NCountry.None)
             {
                 for (int i = 0; i < retTroopCardList.Count; i++)
                 {
					if (retTroopCardList[i] == null)
						continue;
					
                     NCardData cardData = retTroopCardList[i].CardData;
                     if (cardData == null)
                         continue;

                     // A single card from the banned country blocks the start.
                     if (cardData.m_Country == banCountry)
                     {
                         NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_War_CanNotJoinBanNationExist")
                               , this, "OnClick_ChangeHeroDetail");
                         return;
                     }
                 }
             }
         }
		
		// Requires GUILD_WAR_NEED_SEAL_CNT seals; on false the method returns without showing a
		// message of its own.
		if (NUserInstance.CheckWealthBalance(WealthType.Seal, NConstantsCS.GuildWarDefine.GUILD_WAR_NEED_SEAL_CNT, 1) == false)
			return;
		
        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        if (stageData == null)
        {
            Debug.LogWarning("OnClick_StartGuildWarGame:: no try stage data");
            return;
        }
		
		// Sets the state used when returning: the guild menu opens on the castle, the last screen
		// is the war lobby, and the target gate is stored on NGuildInven.
		NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_CASTLE;
		
		NGuildInven.sm_Instance.GuildLastScreen = NGuildLastScreen.GuildWar_Lobby;
        ulong enemyGuildSeq = NGuildInven.sm_Instance.EnemyGuildSeq;
		NGuildInven.sm_Instance.EnemyGuildGate = m_GuildGate;
		
        if (NStageInstance.sm_Instance.TryGameData.TryStageData != null)
	        NStageInstance.sm_Instance.SendStartGuildGame();
    }

    /// <summary>
    /// Opens the guild deck screen unless a game is in progress, and records which gate's war
    /// screen to come back to.
    /// </summary>
    public void OnClick_ChangeHeroDetail()
    {
        if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_InGame_Cant_To_Hero"));
            return;
        }

		NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_CASTLE;
		
		// Each gate maps to its own last-screen value; any other gate value leaves GuildLastScreen
		// unchanged.
		switch (m_GuildGate)
		{
		case NGuildGate.GateDoor:
			NGuildInven.sm_Instance.GuildLastScreen = NGuildLastScreen.GuildWar_Door;
			break;
		case NGuildGate.GateWall:
			NGuildInven.sm_Instance.GuildLastScreen = NGuildLastScreen.GuildWar_Wall;
			break;
		case NGuildGate.GateTower:
			NGuildInven.sm_Instance.GuildLastScreen = NGuildLastScreen.GuildWar_Tower;
			break;
		case NGuildGate.GateRoom:
			NGuildInven.sm_Instance.GuildLastScreen = NGuildLastScreen.GuildWar_Room;
			break;
		}
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_GuildDeck);
        }
    }



}
