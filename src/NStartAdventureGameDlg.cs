/*
 * Drives the pre-battle panel for an adventure stage. It shows the stage held in the shared stage
 * instance, lets the player pick one of the base troops, compares that troop's power with an
 * estimate of the stage's enemies, and sends the start request. Start caches the card slots of
 * every camp deck, then UpdateGui reads the current try stage, fills labels and reward frames,
 * refreshes the power comparison and resyncs the troop toggle from the troop inventory. Troop
 * toggles call OnChange_Troop, which either asks the server for troop info or rebuilds the card
 * slots locally through UpdateChangeTroopNo. The stage arrows swap the try stage within the same
 * chapter and difficulty and redraw, while m_WaitForServer blocks troop changes and repeat starts
 * once a start request is out.
 */
using UnityEngine;
using System.Collections.Generic;

public class NStartAdventureGameDlg : NGuiBase {
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no panel of this type is
	/// alive.
	/// </summary>
	public static NStartAdventureGameDlg sm_Instance = null;
	
	public UILabel m_StageName;
    public UIToggle[] m_TogglesDeckSelect;
    public GameObject[] m_CampDecks;
	
	public UILabel m_Crystal_Label;
	public UILabel m_CrystalCharge;
	public UISlider m_CrystalChargeSlider;
	public NStageMonsterFrame m_StageMonsterFrame;
    public NStageRewadFrame m_StageRewardFrameInFirstClear;
    public NStageRewadFrame m_StageRewardFrame;

    protected NTroopsNo m_SelectTroop = NTroopsNo.TroopsNo_1;
    protected NFormationType m_SelectTroopCamp = NFormationType.FormationType_32;
    /// <summary>
    /// Card slot views of the camp deck currently shown; reassigned by UpdateChangeTroopNo each
    /// time the troop is rebuilt.
    /// </summary>
    protected NUpdateCardInstInfo[] m_CardInfos = null;

    public UILabel m_lbCampName;
    public UILabel m_lbMyDeckTroopPower;
    public UILabel m_lbDeckTotalPower_Adv;
    public UILabel m_lbDeckTotalPower_Epic;
    protected int m_EnemyTotalPower = 0;
    public GameObject m_objEpicMode;
    public GameObject m_objNoEpicMode;
    public GameObject m_FrameObj;
    public UISprite m_spPowerArrow;

	public UILabel m_StaminaCnt;
	public UILabel m_EpicStaminaCnt;
	public UIToggle m_TgShowStory;

    public UnityEngine.GameObject m_AdventureMode;
    public UnityEngine.GameObject m_EpicMode;

    /// <summary>
    /// One list of card slot views per entry of m_CampDecks, filled once by InitCampList while each
    /// deck is briefly active, and indexed by camp type minus one.
    /// </summary>
    protected List<NUpdateCardInstInfo>[] m_CampCardList = null;

	/// <summary>
	/// True from the moment a start request is sent; while true, OnChange_Troop and
	/// OnStartAdventureGame return without acting. Nothing in this class sets it back to false, so
	/// that happens through the WaitForServer property.
	/// </summary>
	public bool m_WaitForServer = false;

	public GameObject m_btnBeforeStage = null;
	public GameObject m_btnAfterStage = null;

    public UILabel m_DebugEnemyCombat = null;
    public UILabel m_DebugDeckCombat = null;

	/// <summary>
	/// Stage index of the try stage as last drawn by UpdateGui; the stage arrow handlers look up
	/// this index plus or minus one.
	/// </summary>
	[HideInInspector]
	protected int m_CurrentStageIndex = 0;
	
	#region property
	public bool WaitForServer
	{
		get {return m_WaitForServer;}
		set {m_WaitForServer = value;}
	}
	#endregion //property
	
	void Awake()
	{
		sm_Instance = this;
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();

        // InitCampList runs first so the cached slot lists exist before any troop rebuild reads
        // m_CampCardList.
        InitCampList();
		UpdateGui();

        // The two debug power labels are shown only for accounts whose user type is Test or
        // higher; UpdateDeckPowerInfo writes to them only while they are active.
        if(m_DebugEnemyCombat != null)
            m_DebugEnemyCombat.gameObject.SetActive(NUserInstance.sm_Instance.m_UserType >= UserType.Test ? true : false);
        if(m_DebugDeckCombat != null)
            m_DebugDeckCombat.gameObject.SetActive(NUserInstance.sm_Instance.m_UserType >= UserType.Test ? true : false);
	}

	protected override void OnDestroy() {
		base.OnDestroy ();

		sm_Instance = null;
	}
    void Init_Troop()
    {
        // Maps the one-based troop number to a zero-based toggle index, e.g. troop value 2 gives
        // index 1; values below 1 clamp to index 0.
        int index = Mathf.Clamp((int)m_SelectTroop - 1, 0, (int)m_SelectTroop);

        if(index < m_TogglesDeckSelect.Length && m_TogglesDeckSelect[index] != null)
        {
            m_TogglesDeckSelect[index].value = true;
        }
    }
    public void OnChange_Troop(int TroopNo)
    {
        if(m_WaitForServer) // 서버 대기 상태 이면, 터치 안됨
			return;

		// Same one-based to zero-based mapping as Init_Troop. The method goes on only if that
		// toggle is now on, so a change event from a toggle being switched off is ignored.
		int index = Mathf.Clamp(TroopNo - 1, 0, TroopNo);
		if(index < m_TogglesDeckSelect.Length && m_TogglesDeckSelect[index] != null && m_TogglesDeckSelect[index].value)
		{
			NTroopsNo troopIdxs = (NTroopsNo)TroopNo;
            // A troop number of none falls back to the first troop, and anything past the third is
            // logged and dropped before any state changes.
            if (troopIdxs == NTroopsNo.TroopsNo_None)
                troopIdxs = NTroopsNo.TroopsNo_1;
            if (troopIdxs > NTroopsNo.TroopsNo_3)
            {
                Debug.Log("OnChange_Troop::troopIdxs(" + TroopNo.ToString() + ") over limit.");
                return;
            }
			m_SelectTroop = troopIdxs;

            bool request_TroopsInfo = false;
			if(NCardTroopInven.sm_Instance != null)
			{
				// The camp formation for the new troop is stored before the inventory selection
				// changes; the result of Request_TroopsInfo decides below whether the local
				// rebuild runs.
				m_SelectTroopCamp = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, m_SelectTroop);

				NCardTroopInven.sm_Instance.SelectedTroopsNo = troopIdxs;
				request_TroopsInfo = NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_Base);              
			}

			// 서버 데이터 요청이 실패 했으면, 로컬로 업데이트 시킴
            if(!request_TroopsInfo)
				UpdateChangeTroopNo();

            //덱 전투력
            UpdateDeckPowerInfo();
		}
    }
	public void OnClick_ChangeHero()
	{
		if(NAdventureManager.sm_Instance)
			NAdventureManager.sm_Instance.ChangeToHero();
	}

	/// <summary>
	/// 어드벤쳐 씬에서 GUI 버튼 대신, GUI 매니저에서 시작 요청시 호출 됨
	/// 어차피 GUI 매니저에서 첫 시작시 들어와 있는 데이터를 보내기 때문에, 어드벤쳐 씬에서 시작 버튼을 누른 것처럼 호출 해주면 됨
	/// </summary>
	public void OnStartAdventureGame()
	{
		// The stage to start is whatever the shared try game data currently holds; without one the
		// call is only logged.
		NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
		if(stageData == null)
		{
			Debug.LogWarning("OnClick_StartAdventureGame:: no try stage data");
			return;
		}

		if(m_WaitForServer)
			return;

		// Set before sending, so a second tap or a troop change cannot act until the flag is
		// cleared.
		m_WaitForServer = true;

        // Copies this panel's troop choice into the inventory before either start request is sent.
        NCardTroopInven.sm_Instance.SelectedTroopsNo = m_SelectTroop;

        if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
        {
            NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
            // The stage's chapter is also stored as the crystal chapter to try.
            NStageInstance.sm_Instance.TryCrystalChapter = (int)stageData.m_Chapter;
        }

        if (NStageInstance.sm_Instance.TryGameData.TryStageData != null)
        {
            // Crystal dungeon stages use their own start request; every other game mode goes
            // through the adventure start.
            if (NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode == NGameMode.CrystalDungeon)
            {
                NStageInstance.sm_Instance.SendStartCrystalDungeonGame();
            }
            else
            {
                NStageInstance.sm_Instance.SendStartAdventureGame();
            }
        }

		// Starting the stage with index 4 marks the adventure first-time account step as done,
		// right after the request is sent and without waiting for a reply.
		if(stageData.m_StageIndex == 4 && NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.Account1stDone(NAccount1st.Adventure);
		}
	}

	public void OnClick_StartAdventureGame()
	{
		// Button entry point: returns quietly when the troop inventory or the stage instance is
		// missing, since OnStartAdventureGame uses both.
		if(NCardTroopInven.sm_Instance == null)
		{
			return;
		}
		if(NStageInstance.sm_Instance == null)
		{
			return;
		}

		OnStartAdventureGame();
	}

	/// <summary>
	/// 다음 스테이지 창으로.
	/// </summary>
	public void OnClick_AfterStage()
	{
		// Looks up the stage one index past the drawn one; it becomes the try stage and the panel
		// is redrawn only when it shares the current chapter and difficulty, otherwise a notice is
		// shown. If no stage has that index, nothing happens. Example: drawn index 12 in chapter 3
		// normal moves to 13 if 13 is also chapter 3 normal, but shows the notice if 13 belongs to
		// chapter 4.
		NStageData newStage = null;

		if(NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData.TryStageData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
		{
			NStageData currentStage = NStageInstance.sm_Instance.TryGameData.TryStageData;

			newStage = NDataManager.sm_Instance.FindStageData(m_CurrentStageIndex + 1);
			if(newStage != null)
			{
				if(newStage.m_Chapter == currentStage.m_Chapter &&  newStage.m_LevelOfDifficulty == currentStage.m_LevelOfDifficulty)
				{
					NStageInstance.sm_Instance.TryGameData.TryStageData = newStage;
					UpdateGui();
				}
				else
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0001"), null);
				}
			}
		}
	}
	
	/// <summary>
	/// 앞 스테이지 창으로.
	/// </summary>
	public void OnClick_BeforeStage()
	{
		// Mirror of OnClick_AfterStage using index minus one, under the same chapter and
		// difficulty rule.
		NStageData newStage = null;

		if( NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData.TryStageData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
		{
			NStageData currentStage = NStageInstance.sm_Instance.TryGameData.TryStageData;
			newStage = NDataManager.sm_Instance.FindStageData(m_CurrentStageIndex - 1);
			if(newStage != null)
			{
				if(newStage.m_Chapter == currentStage.m_Chapter &&  newStage.m_LevelOfDifficulty == currentStage.m_LevelOfDifficulty)
				{
					NStageInstance.sm_Instance.TryGameData.TryStageData = newStage;
					UpdateGui();
				}
				else
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0001"), null);
				}
			}
		}
	}

	public void OnClick_Continue()
	{
		if(NUserInstance.sm_Instance)
		{
			// The continue dialog needs an adventure stage depth of at least 5 and a full star
			// clear of the current try stage; each failed check shows its own notice and stops.
			int nCurDepth = NUserInstance.sm_Instance.GetStageDepth( NStageDepth.Adventure );
			if(nCurDepth < 5)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_NoContinue"), null);
				return;
			}
			
			int nStageClearStar = 0;
			if(NStageInstance.sm_Instance != null)
				nStageClearStar = NUserInstance.sm_Instance.GetStageClearStar( (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex );
			if(nStageClearStar < NConstantsCS.AdventureDefine.MAX_CLEAR_STAR)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Adv_EndlessBattle_Name"), NUtil.Localize("Message_Adventure_Need_ThreeStar"), null);
				return;
			}
			
			if(NManagerBase.sm_BaseInstance != null )
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/adventure/NAdventureGameContinueDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

	//m_SelectTroop를 변경 후 편재 변경을 위해 호출한다
	public void UpdateChangeTroopNo()
    {
        //진영 변경
        NFormationType newTroopCamp = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, m_SelectTroop);
		// A troop without a formation is shown as the default FormationType_32 camp, and a camp
		// level of zero or less is shown as level 1.
		if( newTroopCamp == NFormationType.FormationType_None)
			newTroopCamp = NFormationType.FormationType_32;
		
		int campLv = NUserInstance.sm_Instance.GetCampTypeLevel(newTroopCamp);
		if(campLv <= 0)
			campLv = 1;
		
		if(m_lbCampName)
			m_lbCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(newTroopCamp), campLv);

        //편제 덱
        NCardInstance[] cCardList = null;
        if (NCardTroopInven.sm_Instance != null)
            cCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, m_SelectTroop);

        int index = 0;
        if (m_CampDecks != null)
        {
            // The deck to show is picked from m_SelectTroopCamp, not from newTroopCamp above, so
            // it must already hold the new troop's camp, as OnChange_Troop ensures before calling.
            // Camp value minus one, clamped to 0..4, gives the deck index; every other deck is
            // hidden.
            index = Mathf.Clamp((int)(m_SelectTroopCamp) - 1, 0, 4);
            for (int i = 0; i < m_CampDecks.Length; i++)
            {
                if (m_CampDecks[i] == null)
                    continue;
                if (index != i)
                {
                    m_CampDecks[i].SetActive(false);
                }
                else
                {
                    m_CampDecks[i].SetActive(true);
                    m_CardInfos = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
                }
            }
        }

        // The cached list from InitCampList replaces the array just read, because
        // GetComponentsInChildren skips slot objects hidden by an earlier rebuild, while the cache
        // still holds them all.
        if (m_CampCardList != null && index < m_CampCardList.Length)
        {
            m_CardInfos = m_CampCardList[index].ToArray();
        }

        if (m_CardInfos != null)
        {
            // Every slot is cleared and hidden first, so slots that get no card from the new troop
            // stay hidden.
            for (int i = 0; i < m_CardInfos.Length; i++)
            {
                if (m_CardInfos[i] == null)
                    continue;                

                m_CardInfos[i].Card_Inst = null;
                m_CardInfos[i].InitCardInfo();
                m_CardInfos[i].gameObject.SetActive(false);
            }

            if (cCardList != null)
            {
                for (int i = 0; i < cCardList.Length; i++)
                {
                    if (cCardList[i] == null)
                        continue;

                    // Deck slot positions are one-based; a card with position 0 or less is not
                    // placed in this troop and is skipped. Example: slot position 3 fills
                    // m_CardInfos[2].
                    int formationSlotPos = cCardList[i].GetDeckSlotPos(TroopType.Troop_Base, m_SelectTroop) - 1;
                    if (formationSlotPos < 0)
                        continue;

                    if (formationSlotPos < m_CardInfos.Length && m_CardInfos[formationSlotPos] != null)
                    {
                        m_CardInfos[formationSlotPos].gameObject.SetActive(true);
                        m_CardInfos[formationSlotPos].Card_Inst = cCardList[i];
                    }
                }
            }
        }

        // Power info is refreshed after every rebuild so the labels match the deck just drawn.
        UpdateDeckPowerInfo();
    }

    //덱정보를 처음 초기화할 때에 1회만 호출한다
    public void InitCampList()
    {
        // Each deck is switched on just long enough for GetComponentsInChildren to find its slot
        // views, which it does not return from an inactive hierarchy by default, then switched off
        // again. Every entry of m_CampDecks is used without a null check here, and calling this
        // again allocates fresh lists.
        if (m_CampDecks != null)
        {
            m_CampCardList = new List<NUpdateCardInstInfo>[m_CampDecks.Length];
            for (int i = 0; i < m_CampDecks.Length; i++)
            {
                NUpdateCardInstInfo[] _CardInfos = null;
                m_CampDecks[i].SetActive(true);
                _CardInfos = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
                if (_CardInfos != null)
                {
                    m_CampCardList[i] = new List<NUpdateCardInstInfo>();
                    for (int j = 0; j < _CardInfos.Length; j++)
                    {
                        m_CampCardList[i].Add(_CardInfos[j]);
                    }
                }
                m_CampDecks[i].SetActive(false);
            }
        }
    }

    public void OnClick_ChangeHeroDetail()
    {
        // Leaving for the hero scene is refused while a game is running.
        if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_InGame_Cant_To_Hero"), null);
            return;
        }

        if (NPopupManager.sm_Instance != null && NStageInstance.sm_Instance != null
            && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
        {
            // This panel is queued with the popup manager together with the current try stage
            // before the scene change is requested.
            NPopupManager.sm_Instance.Add_Adventure("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab", NStageInstance.sm_Instance.TryGameData.TryStageData);
        }

        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Hero);
        }
    }

    //현재 선택된 덱의 전투력을 리턴한다
    public int GetMyDeckPower()
    {
        // Reads the troop selected in the inventory, not m_SelectTroop, and sums its base deck
        // with the user team flag; with no inventory, troop dictionary or deck the result is 0.
        int totalTroopPower = 0;
        if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            NTroopsNo troopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
            NCardInstance[] cCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, troopNo);
            if (cCardList != null)
            {
                totalTroopPower = NCardManager.GetTotalDeckBattleAbility(cCardList, null, true, NTeamFlag.User);
            }
        }
        return totalTroopPower;
    }

    //출격 순번을 기준으로 전장에 나오는 적들의 평균 전투력을 리턴한다
    public int GetEnemyDeckPower()
    {
        int totalTroopPower = 0;

        NStageData cStageData = null;
        if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
        {
            cStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        }

        if (cStageData != null)
        {
            // For each wave, every troop id becomes a set of temporary card instances: cards take
            // slot positions 1, 2, 3 in list order, take the stage level as card level, and are
            // equipped from separate front-line and back-line counters chosen by the troop's camp
            // type, then the deck power is computed with the enemy flag. Card ids with no data are
            // skipped and take no slot.
            foreach (NSpawnTroopData SpawnTroopData in cStageData.m_SpawnWaveTroopList)
            {
                if (SpawnTroopData == null)
                    continue;

                List<int> cTroopListId = SpawnTroopData.m_TroopList;
                if (cTroopListId != null)
                {
                    int nTroopAvgPower = 0;
                    int nTroopCount = 0;
                    for (int i = 0; i < cTroopListId.Count; i++)
                    {
                        NTroopData cTroopData = NDataManager.sm_Instance.FindTroopData(cTroopListId[i]);
                        if (cTroopData == null)
                            continue;

                        byte nSlotPos = 0, nFLSlotIndex = 0, nBLSlotIndex = 0;
                        List<NCardInstance> listCard = new List<NCardInstance>();
                        foreach (int nCardId in cTroopData.m_CardList)
                        {
                            NCardData cCardData = NDataManager.sm_Instance.FindCardData(nCardId);
                            if (cCardData == null)
                                continue;

                            NCardInstance cCardInstance = new NCardInstance(cCardData);

                            nSlotPos++;
                            cCardInstance.SetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_1, nSlotPos);
							cCardInstance.Level = (int)cStageData.m_StageLevel;

                            if (NCardManager.IsFrontLine(cTroopData.m_CampType, cCardInstance.GetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_1)))
                            {
                                NCardManager.EquipPlayer(cTroopData, cCardInstance, (int)cCardInstance.GetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_1), nFLSlotIndex);
                                nFLSlotIndex++;
                            }
                            else
                            {
                                NCardManager.EquipPlayer(cTroopData, cCardInstance, (int)cCardInstance.GetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_1), nBLSlotIndex);
                                nBLSlotIndex++;
                            }
                            listCard.Add(cCardInstance);
                        }

                        int nTempTroopPower = NCardManager.GetTotalDeckBattleAbility(listCard.ToArray(), null, true, NTeamFlag.Enemy);
                        nTroopAvgPower += nTempTroopPower;
                        nTroopCount++;
                    }

                    // A survival wave with a purpose value above 1 multiplies the summed troop
                    // power by that value, since sum + sum*(v-1) equals sum*v; e.g. a sum of 3000
                    // with v = 3 gives 9000.
                    if (SpawnTroopData.m_WavePurpose == NWavePurpose.SurvivalWave && SpawnTroopData.m_PurposeValue > 1)
                    {
                        nTroopAvgPower = nTroopAvgPower + (nTroopAvgPower * (SpawnTroopData.m_PurposeValue - 1));
                    }
                    

                    // The wave sum is then divided by the troops found, so two troops totalling
                    // 9000 give 4500; troop ids with no data count for neither, and a wave whose
                    // troops all miss adds 0.
                    if (nTroopCount > 0)
                        nTroopAvgPower = nTroopAvgPower / nTroopCount;

                    totalTroopPower += nTroopAvgPower;
                }
            }

            // Wave results are averaged over the full wave count, null waves included, and then
            // raised by 2% per wave. Example: waves adding 1000 and 2000 give 3000 / 2 = 1500,
            // times 1.04 = 1560. Integer division truncates at each step.
            if (cStageData.m_SpawnWaveTroopList.Count > 0)
                totalTroopPower /= cStageData.m_SpawnWaveTroopList.Count;

            if (cStageData.m_SpawnWaveTroopList.Count > 0)
                totalTroopPower = (int)(totalTroopPower * (1.0f + cStageData.m_SpawnWaveTroopList.Count * 0.02f));
        }

        return totalTroopPower;
    }   

    public void UpdateDeckPowerInfo()
    {
        int nMyDeckPower = GetMyDeckPower();
        m_EnemyTotalPower = GetEnemyDeckPower();

        //내덱과 적과의 전투력 비교
        int nPowerCompareResult = NUtil.ComparePowerIndex(nMyDeckPower, m_EnemyTotalPower);

        //전투력 색상
        Color cPowerColor = NUtil.PowerColor(nPowerCompareResult);

        if(m_lbMyDeckTroopPower != null)
        {
            m_lbMyDeckTroopPower.text = NUtil.GetMoneyString(nMyDeckPower.ToString());
            m_lbMyDeckTroopPower.color = cPowerColor;
        }

        //평가 문자, 화살표
        if (m_spPowerArrow != null)
        {
            // The arrow sprite is always hidden here; nothing in this class shows it.
            m_spPowerArrow.gameObject.SetActive(false);
        }

        // The epic or adventure power label is chosen by the user's last difficulty, falling back
        // to Easy without a user instance; only the matching label is written.
        NLevelOfDifficulty nLevelDifficulty = NLevelOfDifficulty.Easy;
        if (NUserInstance.sm_Instance != null)
            nLevelDifficulty = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
        
        bool bEpicMode = false;
        if (nLevelDifficulty == NLevelOfDifficulty.Epic)
            bEpicMode = true;

        string sLocalization = NUtil.Localize(string.Format("Combat_LevelOfDifficulty_{0}", nPowerCompareResult));

        if (bEpicMode)
        {
            if (m_lbDeckTotalPower_Epic)
            {
                m_lbDeckTotalPower_Epic.color = cPowerColor;
                m_lbDeckTotalPower_Epic.text = sLocalization;
            }
        }
        else
        {
            if (m_lbDeckTotalPower_Adv)
            {
                m_lbDeckTotalPower_Adv.color = cPowerColor;
                m_lbDeckTotalPower_Adv.text = sLocalization;
            }
        }

        if (m_DebugEnemyCombat != null && m_DebugEnemyCombat.gameObject.activeSelf)
        {
            m_DebugEnemyCombat.text = m_EnemyTotalPower.ToString();
        }

        if (m_DebugDeckCombat != null && m_DebugDeckCombat.gameObject.activeSelf)
        {
            m_DebugDeckCombat.text = nMyDeckPower.ToString();
        }
    }

    /// <summary>
    /// gui update
    /// </summary>
    public void UpdateGui()
    {
        // Two epic checks are kept apart: the user's last difficulty toggles the epic and non-epic
        // frames, while stageData.CheckEpic below toggles the adventure and epic mode objects and
        // picks the label format.
        NLevelOfDifficulty level = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
        bool bIsEpicMode = false;
        if (level == NLevelOfDifficulty.Epic)
            bIsEpicMode = true;

        if (m_objEpicMode)
            m_objEpicMode.SetActive(bIsEpicMode);

        if (m_objNoEpicMode)
            m_objNoEpicMode.SetActive(!bIsEpicMode);

        NStageData stageData = null;
		if(NStageInstance.sm_Instance)
		{
            stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
			if(stageData != null)
				m_CurrentStageIndex = (int)stageData.m_StageIndex;
		}

        bool bShowFirstClearReward = false;

        if (stageData != null)
        {
            if (NCrystalInven.sm_Instance != null)
            {
                int nCharge = NCrystalInven.sm_Instance.GetCrystalChargePoint((int)stageData.m_Chapter);
                if (m_CrystalCharge != null)
                {
                    m_CrystalCharge.text = string.Format("{0}%", nCharge);
                }
                if (m_CrystalChargeSlider != null && bIsEpicMode)
                {
                    float fSliderVal = 0.0f;
                    // The charge point is read as a percentage, e.g. 45 shows "45%" and sets the
                    // slider to 0.45; the slider moves only in epic mode.
                    fSliderVal = ((float)nCharge) / 100.0f;
                    m_CrystalChargeSlider.value = fSliderVal;
                }
            }
            string strLabel = string.Empty;
            if (stageData != null)
            {
                if (stageData.CheckEpic())
                {
                    strLabel = string.Format("{0} [{1}]", stageData.GetChapterName(), stageData.GetLevelOfDifficultyName(true));

                    if (m_AdventureMode != null)
                    {
                        m_AdventureMode.SetActive(false);
                    }

                    if (m_EpicMode != null)
                    {
                        m_EpicMode.SetActive(true);
                    }
                }
                else
                {
                    // Non-epic label: chapter name, difficulty name in brackets, then chapter and
                    // slot joined by a dash, such as 3-2.
                    strLabel = string.Format("{0} [{1}]{2}-{3}",
                        stageData.GetChapterName(), stageData.GetLevelOfDifficultyName(false), stageData.m_Chapter, stageData.m_Slot);

                    if (m_AdventureMode != null)
                    {
                        m_AdventureMode.SetActive(true);
                    }

                    if (m_EpicMode != null)
                    {
                        m_EpicMode.SetActive(false);
                    }
                }
            }

            if (m_StageName != null)
				m_StageName.text = strLabel;

			if (m_StageMonsterFrame != null)
			{
				m_StageMonsterFrame.m_StageData = stageData;
				m_StageMonsterFrame.StartUpdateGui();
			}

            if (stageData.m_RewardData != null)
            {
                // A stage with a first-clear reward shows the first-clear frame, otherwise the
                // normal reward frame; when both frames exist exactly one of them is active.
                bShowFirstClearReward = stageData.m_RewardData.GetReward(new NRewardWay[] { NRewardWay.First }, null) == null ? false : true;
            }

            if (m_StageRewardFrameInFirstClear != null)
            {
                m_StageRewardFrameInFirstClear.gameObject.SetActive(bShowFirstClearReward);
                if (bShowFirstClearReward)
                {
                    m_StageRewardFrameInFirstClear.m_StageData = stageData;
                    m_StageRewardFrameInFirstClear.StartUpdateGui();
                }
            }
            if(m_StageRewardFrame != null)
            {
                m_StageRewardFrame.gameObject.SetActive(!bShowFirstClearReward);
                if (!bShowFirstClearReward)
                {
                    m_StageRewardFrame.m_StageData = stageData;
                    m_StageRewardFrame.StartUpdateGui();
                }
            }

			// Both stamina labels show the stage's m_NeedCrystal.
			if(m_StaminaCnt)
				m_StaminaCnt.text = string.Format("X {0}", stageData.m_NeedCrystal );
			if(m_EpicStaminaCnt)
				m_EpicStaminaCnt.text = string.Format("X {0}", stageData.m_NeedCrystal );

			if(stageData != null && m_TgShowStory != null)
			{
				bool bShowStory = false;
				// The story toggle appears only when some wave has a cut scene id above 0, and it
				// starts on for stages the user has not cleared.
				foreach(NSpawnTroopData data in stageData.m_SpawnWaveTroopList)
				{
					if(data.m_WaveCutSceneDataId > 0)
					{
						bShowStory = true;
						break;
					}
				}
				m_TgShowStory.gameObject.SetActive(bShowStory);

				m_TgShowStory.value = NUserInstance.sm_Instance.IsClearStage((int)stageData.m_StageIndex) == false;
			}

            //덱 전투력
            UpdateDeckPowerInfo();
            
			NStageData tryStage	 = null;
            bool bHasBeforeStage = false;
            bool bHasAfterStage = false;

            // Arrow buttons are worked out only for non-epic stages, so both stay hidden for epic
            // ones. The after button shows when the next index is in the same chapter and
            // difficulty and the current stage is cleared; the before button needs only a previous
            // index in the same chapter and difficulty.
            if (!stageData.CheckEpic())
            {
                if (NDataManager.sm_Instance)
                {
                    tryStage = NDataManager.sm_Instance.FindStageData((int)stageData.m_StageIndex + 1);
                    if (tryStage != null && tryStage.m_Chapter == stageData.m_Chapter &&
                    tryStage.m_LevelOfDifficulty == stageData.m_LevelOfDifficulty && NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearStage(stageData))
                    {
                        bHasBeforeStage = true;
                    }

                    tryStage = NDataManager.sm_Instance.FindStageData((int)stageData.m_StageIndex - 1);
                    if (tryStage != null && tryStage.m_Chapter == stageData.m_Chapter &&
                    tryStage.m_LevelOfDifficulty == stageData.m_LevelOfDifficulty)
                    {
                        bHasAfterStage = true;
                    }        
                }
            }

            if (m_btnAfterStage)
                m_btnAfterStage.SetActive(bHasBeforeStage);
            if (m_btnBeforeStage)
                m_btnBeforeStage.SetActive(bHasAfterStage);

		}

        
        if (NCardTroopInven.sm_Instance != null)
        {
            // The troop selection is resynced from the inventory last; the power info above reads
            // the inventory directly, and Init_Troop then turns the matching toggle on.
            m_SelectTroop = NCardTroopInven.sm_Instance.SelectedTroopsNo;
            m_SelectTroopCamp = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Base, m_SelectTroop);
        }

        Init_Troop();
    }

    public NTroopsNo GetSelectTroopNum()
    {
        return m_SelectTroop;
    }

	public void OnToggle_ShowStory(UIToggle tgShowStory)
	{
		if(NStageInstance.sm_Instance != null && tgShowStory != null)
		{
			// The toggle state is stored only on the try game data; this panel keeps no copy.
			NStageInstance.sm_Instance.TryGameData.m_ShowStory = tgShowStory.value;
		}
	}

	public void OnClick_DropItemDlg()
	{
		NStageData stageData	 = null;

		if( NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null )
		{
			stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
		}

		if(NManagerBase.sm_BaseInstance != null && stageData != null)
		{
			// Opens the drop item dialog for the current try stage; SetDropItem runs only when the
			// pushed object carries NAdventureDropItemDlgGui.
			GameObject TempObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/adventure/NAdventureDropItemDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			NAdventureDropItemDlgGui dlgScript = TempObject.GetComponent<NAdventureDropItemDlgGui>();
			if(dlgScript != null)
				dlgScript.SetDropItem(stageData, true);
		}
	}

    #region skillmacro
    public void OnClick_SkillMacro()
    {
        // Opens the skill macro panel with the same caching type as the other dialogs pushed here.
        if (NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NPanelSkillMacroDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }
    #endregion //skillmacro

    #region mecenary
    public void OnClick_Mecenary()
    {
        // Does nothing while mercenary content is locked, and pushes the dialog only if no
        // instance of it is alive.
        if (NUserInstance.IsLockContent(NPolicyLockContent.Mercenary) == true)
            return;

        if (NMercenaryDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/mercenary/NPanelMercenaryDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }
    #endregion //mecenary
}
