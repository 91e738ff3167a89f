/*
 * Sets up and launches repeated adventure play. Start fills the cost and crystal labels, the
 * repeat count and the vibration toggles. The count dialog writes back through
 * UpdateContinueCount, where 0 means unlimited. OnClick_OnContinue checks gold, then
 * StartRpeatGame turns the checked toggles into stop options on NRepeatGameInven and selects the
 * troop. It then sends the start request for the stored try stage, as a crystal dungeon or an
 * adventure game according to the stage's mode.
 */
using UnityEngine;

public class NAdventureGameContinueDlg : NGuiBase
{
    public static NAdventureGameContinueDlg sm_Instance;

    public UIToggle m_EpicGauge;
    public UIToggle m_HeroMax;
    public UIToggle m_BattleFail;

    public UIToggle m_ContinueCount;
    public UILabel m_lbContinueCount;
    [HideInInspector]
    public int m_ContinueCountMax;

    public bool m_bVibrationOn = false;
    public UIToggle m_VibrationOn;
    public UIToggle m_VibrationOff;
    /// <summary>
    /// Setting the property also writes the config value, while Start assigns the field directly
    /// and only reads the config.
    /// </summary>
    public bool VibrationOn
    {
        get { return m_bVibrationOn; }
        set
        {
            m_bVibrationOn = value;
            NConfigManager.RepeatVibration = m_bVibrationOn;
        }
    }

    public UILabel m_lbGoldValue;
    public UILabel m_lbCrystalNum;

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        m_bVibrationOn = NConfigManager.RepeatVibration;
        
        if (m_lbGoldValue && NConstants.sm_Instance)
        {
            int cost = NConstants.sm_Instance.GetAdventureCost();
            // A cost of 0 shows the localized free text; otherwise the format adds group
            // separators, e.g. 12500 shows as 12,500.
            if (cost == 0)
            {
                m_lbGoldValue.text = NUtil.Localize("Message_AdventureContinue_Gold_Free");
            }
            else
            {
                m_lbGoldValue.text = string.Format("{0:#,###}", cost);
            }
        }
        
        if (NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData != null)
        {
            m_lbCrystalNum.text = NStageInstance.sm_Instance.TryGameData.TryStageData.m_NeedCrystal.ToString();
        }

        // Applies the current field value, which is 0 unless set before Start, so the label starts
        // as unlimited by default.
        UpdateContinueCount(m_ContinueCountMax);

        UpdateVibration();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void UpdateContinueCount(int set_count)
    {
        m_ContinueCountMax = set_count;

        if (m_ContinueCount != null)
        {
            // The toggle is on only for a positive limit.
            m_ContinueCount.value = (m_ContinueCountMax > 0);
        }
        if (m_lbContinueCount != null)
        {
            m_lbContinueCount.text = (m_ContinueCountMax > 0) ? m_ContinueCountMax.ToString() : NUtil.Localize("ContinueBattle_Unlimitedness");
        }
    }

    public void OnClick_ContinueCount()
    {
        bool cnd = false;
        // The toggle's value after the click decides: off clears the limit to unlimited, on opens
        // the count dialog.
        bool isUnlimitedness = m_ContinueCount != null && m_ContinueCount.value == cnd;
        if (isUnlimitedness == true)
        {
            UpdateContinueCount(0/*Unlimitedness*/);
        }
        else if (NAdventureGameContinueCountDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
        {
            // The count dialog is pushed only when none is open, and it reports its choice back
            // through UpdateContinueCount.
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/adventure/NAdventureGameContinueCountDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }

    public void OnClick_VibrationOn()
    {
        VibrationOn = true;
        UpdateVibration();
    }

    public void OnClick_VibrationOff()
    {
        VibrationOn = false;
        UpdateVibration();
    }

    public void UpdateVibration()
    {
        // Keeps the two vibration toggles as a pair, with one showing the setting and the other
        // its opposite.
        if (m_VibrationOn)
        {
            m_VibrationOn.value = VibrationOn;
        }
        if (m_VibrationOff)
        {
            m_VibrationOff.value = !VibrationOn;
        }
    }

    //영웅MAX
    public void Check_HeroMax()
    {
        if (NUserInstance.sm_Instance == null)
            return;
    }

    //전투 실패
    public void Check_BattleFail()
    {
        if (NUserInstance.sm_Instance == null)
            return;
    }

    //자동 계속하기 이벤트
    public void OnClick_OnContinue()
    {
        //골드 체크
        if (!NUserInstance.CheckWealthBalance(WealthType.Gold, (int)NConstantsCS.AdventureDefine.AUTO_CONTINUE_GAME_PRICE, 1))
            return;
        // StartRpeatGame runs only when the balance check for the auto-continue price passes.
        StartRpeatGame();
    }

    public void StartRpeatGame()
    {
        if (NCardTroopInven.sm_Instance == null || NStageInstance.sm_Instance == null)
            return;

        if (NRepeatGameInven.sm_Instance == null)
            return;

        // Skip WealthDlg
        if (NRepeatGameInven.sm_Instance != null)
            NRepeatGameInven.sm_Instance.EnableSkipWealthDlg = true;

        // The mode is set before stop options are added. Each checked toggle then adds its own
        // stop condition.
        NRepeatGameInven.sm_Instance.SetRepeatGame(NGameMode.Adventure);
        NRepeatGameInven.sm_Instance.Vibration = m_bVibrationOn;

        //반복횟수 설정
        NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, m_ContinueCountMax, 0, string.Empty);

        //Epic Gauge max
        if (m_EpicGauge != null && m_EpicGauge.value && NUserInstance.sm_Instance != null)
        {
            // The full epic gauge stop is tied to the user's last chapter.
            NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.FullEpicGauge, NUserInstance.sm_Instance.LastChapter, 0, string.Empty);
        }

        if (m_HeroMax != null && m_HeroMax.value)
        {
            NCardInstance[] tarray = null;
            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            { 
                // The troop number comes from the start adventure dialog that is open behind this
                // one.
                tarray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, NStartAdventureGameDlg.sm_Instance.GetSelectTroopNum());
            }

            if (tarray != null)
            {
                for (int i = 0; i < tarray.Length; ++i)
                {
                    if (tarray[i] == null)
                        continue;

                    // Only cards that can still level up get a HeroMaxLevel stop, which records
                    // the exp at the card's max level, its current exp and its GUID.
                    if (tarray[i].IsPossibleLevelUp == false)
                        continue;

                    int exp = NDataManager.GetCardLevelExp(tarray[i].MaxLevel, tarray[i].GetCardGrade());
                    NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.HeroMaxLevel, exp, tarray[i].m_CardExp, tarray[i].CardGuid);
                }
            }
        }

        if (m_BattleFail != null && m_BattleFail.value)
        {
            // The defeat stop uses the fixed failure-count constant.
            NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.Defeat, NConstants.ADVENTURE_REPEAT_FAILED_COUNT, 0, string.Empty);
        }

        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        // Without a stored try stage, nothing is sent and the repeat options stay set.
        if (stageData == null)
        {
            Debug.LogWarning("OnClick_StartAdventureGame:: no try stage data");
            return;
        }

        NCardTroopInven.sm_Instance.SelectedTroopsNo = NStartAdventureGameDlg.sm_Instance.GetSelectTroopNum();

        //게임을 시작하기 전에 정리 한다.
        if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
        {
            // The same stage is written back and its chapter is recorded as the crystal chapter
            // before the start request.
            NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
            NStageInstance.sm_Instance.TryCrystalChapter = (int)stageData.m_Chapter;
        }

        if (NStageInstance.sm_Instance.TryGameData.TryStageData != null)
        {
            // The stage's own game mode chooses which start request goes out.
            if (NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode == NGameMode.CrystalDungeon)
            {
                NStageInstance.sm_Instance.SendStartCrystalDungeonGame();
            }
            else
            {
                NStageInstance.sm_Instance.SendStartAdventureGame();
            }
        }
    }



}
