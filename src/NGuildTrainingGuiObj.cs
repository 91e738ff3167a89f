/*
 * Drives one guild training slot: from the training lab level, its slot index, the card placed in
 * it and the server's training record, it picks a TrainingState and shows the matching child
 * object, card view and labels. GuildTrainingInfo is the main input; setting it resolves the card
 * from NCardTroopInven and redraws. A card can also be placed directly through CardInst followed
 * by UpdateGui. Update redraws once per second so timers and accumulated experience keep moving,
 * and the click handlers start training, open the stop dialog or empty the slot.
 */
using UnityEngine;
using System;

public class NGuildTrainingGuiObj : NGuiBase
{
    /// <summary>
    /// The values double as array indices: Lock 0, None 1, Ready 2, Training 3 and EndTraining 4
    /// into m_TrainingStateObjs and m_CardInfos. Init is -1, so the first UpdateGui always sees a
    /// state change.
    /// </summary>
    public enum TrainingState
    {
        Init = -1,
        Lock = 0,
        None,
        Ready,
        Training,
        EndTraining,
        Max,
    }

    protected NetGuildTrainingInfo      m_GuildTrainingInfo = null;
    protected NCardInstance             m_CardInst = null;

    #region Visual
    // Common
    public GameObject[]                  m_TrainingStateObjs;
    /// <summary>
    /// Indexed by TState through CurrentCardInfo; entry 0, the Lock index, is never returned as a
    /// card view.
    /// </summary>
    public NUpdateCardInstInfo[]         m_CardInfos;

    // Lock
    public UILabel                      m_Lab_ReqLevel_Lock;


    // Ready
    public UILabel                      m_Lab_ReadyMaxLevel;
    public UILabel                      m_Lab_ReadyTimer;
    public UILabel                      m_Lab_ReadyExp;
    public UISlider                     m_Sl_ReadyExp;
    

    // Training
    public UILabel                      m_Lab_TrainingCurLevel;
    public UILabel                      m_Lab_TrainingMaxLevel;
    public UILabel                      m_Lab_TrainingTimer;
    public UILabel                      m_Lab_TrainingTotalExp;
    public UISlider                     m_Sl_TrainingTotalExp;


    // End Traning
    public UILabel                      m_Lab_EndCurLevel;
    public UILabel                      m_Lab_EndMaxLevel;
    public UILabel                      m_Lab_EndTotalExp;
    public UISlider                     m_Sl_EndTotalExp;

    #endregion

    #region System
    public int SlotIndex { get; set; } = 0;

    /// <summary>
    /// Unscaled seconds since the last periodic redraw.
    /// </summary>
    protected float             m_ProcTime = 0f;

    public NetGuildTrainingInfo GuildTrainingInfo
    {
        get { return m_GuildTrainingInfo; }
        set
        {
            m_GuildTrainingInfo = value;
            if(m_GuildTrainingInfo == null)
            {
                CardInst = null;
            }
            else
            {
                // When NCardTroopInven or its dictionary is missing, CardInst keeps whatever card
                // it held before.
                if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                {
                    CardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(m_GuildTrainingInfo.cardSeq);
                }
            }       

            UpdateGui();
        }
    }

    public NCardInstance CardInst
    {
        get { return m_CardInst; }
        set
        {
            m_CardInst = value;
        }
    }

    TrainingState m_TrainingState = TrainingState.Init;
    public TrainingState TState
    {
        get { return m_TrainingState; }
        set
        {
            m_TrainingState = value;
        }
    }

    /// <summary>
    /// A slot counts as free only with no record, no card and a state other than Lock; a slot still
    /// in Init with nothing in it counts as free.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            if (m_GuildTrainingInfo != null || m_CardInst != null || TState == TrainingState.Lock)
                return false;

            return true;
        }
    }

    public NUpdateCardInstInfo CurrentCardInfo
    {
        get
        {
            if(m_CardInfos != null)
            {
                // Init (-1) and Lock (0) both fail the greater-than-zero test and give null, as
                // does an index past the array end.
                int stateIndex = Convert.ToInt32(TState);
                if(stateIndex > 0 && m_CardInfos.Length > stateIndex)
                    return m_CardInfos[stateIndex];
            }

            return null;
        }
    }
    #endregion

    #region Virtual
    protected override void Start()
    {
        base.Start();       
    }

    void Update()
    {
        // Unscaled time keeps the refresh going whatever Time.timeScale is; the counter resets to
        // zero instead of subtracting one, so the extra fraction of each second is dropped.
        m_ProcTime += Time.unscaledDeltaTime;
        if(m_ProcTime >= 1f)
        {
            m_ProcTime = 0f;
            UpdateGui();
        }
    }
    #endregion

    #region Logic
    public void UpdateGui()
    {
        // Missing guild data leaves the lab level at 0, and the unlocked slot count is then looked
        // up for level 0.
        ushort labLevel = 0;
        if (NGuildInven.sm_Instance != null)
        {
            NetGuildLabInfo netLabInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
            if (netLabInfo != null)
                labLevel = netLabInfo.labLevel;
        }

        int trainingSlotCnt = NGuildInven.GetLabAbility_Training_TrainMemberCnt(labLevel);

        // Slots whose index is below the unlocked count start as None and the rest as Lock; e.g.
        // with 2 unlocked, indices 0 and 1 are None and index 2 is Lock.
        TrainingState state = (trainingSlotCnt > SlotIndex) ? TrainingState.None : TrainingState.Lock;
        // A card overrides Lock as well as None, so a slot holding a card is never shown as Lock.
        if(m_CardInst != null)
        {
            state = (m_CardInst.IsSendTraining) ? TrainingState.Training : TrainingState.Ready;

            if (m_GuildTrainingInfo != null)
            {
                // The training time is in minutes and is added to the recorded entry date; e.g.
                // entry at 10:00 with 90 minutes ends at 11:30, after which the slot shows
                // EndTraining even if the card still reports IsSendTraining. Without a session the
                // local clock is used.
                double maxLevelTime = m_CardInst.MaxLevelTrainingTime();

                DateTime serverNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
                DateTime trainingEnd = m_GuildTrainingInfo.trainingEnterDate.AddMinutes(maxLevelTime);

                if (serverNow >= trainingEnd)
                    state = TrainingState.EndTraining;
            }
        }

        // The state objects are toggled only on a change, so the per-second redraw does not call
        // SetActive each time. Only the object at the state's index is active.
        if(TState != state)
        {
            TState = state;
            if(m_TrainingStateObjs != null)
            {
                int stateIndex = Convert.ToInt32(TState);

                for(int i=0; i<m_TrainingStateObjs.Length; i++)
                {
                    if (m_TrainingStateObjs[i] == null)
                        continue;

                    m_TrainingStateObjs[i].SetActive(i == stateIndex);
                }                    
            }
        }

        // The card view for the current state gets the card on every call, even when the state is
        // unchanged.
        NUpdateCardInstInfo cardGui = CurrentCardInfo;
        if(cardGui != null)
        {
            cardGui.Card_Inst = m_CardInst;
        }

        switch (TState)
        {
            case TrainingState.Lock:        UpdateGui_Lock();           break;
            case TrainingState.Ready:       UpdateGui_Ready();          break;
            case TrainingState.Training:    UpdateGui_Training();       break;
            case TrainingState.EndTraining: UpdateGui_EndTraining();    break;
            default:
                break;
        }
    }

    #region Each State Update
    void UpdateGui_Lock()
    {
        if(m_Lab_ReqLevel_Lock != null)
        {
            ushort labLevel = 0;
            if (NGuildInven.sm_Instance != null)
            {
                NetGuildLabInfo netLabInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
                if (netLabInfo != null)
                    labLevel = netLabInfo.labLevel;
            }

            // The lock text is formatted with the value GetLabAbility_Training_NextTrainMemberCnt
            // gives for the current lab level.
            int nextTrainingCnt = NGuildInven.GetLabAbility_Training_NextTrainMemberCnt(labLevel);
            m_Lab_ReqLevel_Lock.text = string.Format(NUtil.Localize("LAB_ABILITY_TrainingUnlock"), nextTrainingCnt);
            m_Lab_ReqLevel_Lock.gameObject.SetActive(TState == TrainingState.Lock);
        }        
    }

    void UpdateGui_Ready()
    {
        if (m_CardInst == null)
            return;

        // Ready shows the projected time to reach max level and the card's stored experience
        // against the total for its max level. The ratio is clamped to 0..1 for the slider.
        double maxLevelTime = m_CardInst.MaxLevelTrainingTime(true);
        int cardMaxLevelTotalExp = NDataManager.GetCardLevelExp(m_CardInst.MaxLevel, m_CardInst.GetCardGrade());
        int cardCurTotalExp = m_CardInst.m_CardExp;

        // The time is in minutes, so 150 becomes a span of 2 hours 30 minutes for GetTimeString.
        TimeSpan timeSpan = TimeSpan.FromMinutes(maxLevelTime);

        if (m_Lab_ReadyMaxLevel != null)
            m_Lab_ReadyMaxLevel.text = m_CardInst.MaxLevel.ToString();

        if (m_Lab_ReadyTimer != null)
            m_Lab_ReadyTimer.text = NUtil.GetTimeString(timeSpan);

        if(m_Sl_ReadyExp != null)
            m_Sl_ReadyExp.value = Mathf.Clamp((float)cardCurTotalExp / (float)cardMaxLevelTotalExp, 0f, 1f);

        if (m_Lab_ReadyExp != null)
            m_Lab_ReadyExp.text = string.Format("{0}/{1}", cardCurTotalExp, cardMaxLevelTotalExp);
    }

    void UpdateGui_Training()
    {
        NetGuildLabInfo netLabInfo = (NGuildInven.sm_Instance != null) ? NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training) : null;
        if (m_CardInst == null || netLabInfo == null || m_GuildTrainingInfo == null)
            return;

        DateTime serverNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        double maxLevelTime = m_CardInst.MaxLevelTrainingTime();

        DateTime trainingEnd = m_GuildTrainingInfo.trainingEnterDate.AddMinutes(maxLevelTime);
        // Time left until the projected end; the per-second redraw makes it count down.
        TimeSpan oLeftTime = trainingEnd - serverNow;


        TimeSpan trainingCumulateTime = serverNow - m_GuildTrainingInfo.trainingEnterDate;
        int cardMaxTotalExp = NDataManager.GetCardLevelExp(m_CardInst.MaxLevel, m_CardInst.GetCardGrade());
        int cumulateExp = NGuildInven.GetLabAbility_Training_ExpPerTime(netLabInfo.labLevel);
        // Experience comes in whole blocks of ABILITY_TRAINING_EXP_MIN minutes. Elapsed minutes
        // are floored, integer-divided by that constant and multiplied by the lab's experience per
        // block. E.g. 95 minutes, a 30-minute block and 100 per block give 95 / 30 = 3, so 300 is
        // added.
        int cumulateTotalExp = (Mathf.FloorToInt(Convert.ToSingle(trainingCumulateTime.TotalMinutes))
                                / Convert.ToInt32(NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN)) 
                                * cumulateExp;
        // The level and bar shown use the stored experience plus this local estimate. The level is
        // read from NDataManager.GetCardLevel for the card's grade, this total and its
        // transcendence.
        int cardCurTotalExp = m_CardInst.m_CardExp + cumulateTotalExp;

        if (m_Lab_TrainingCurLevel != null)
            m_Lab_TrainingCurLevel.text = string.Format("Lv.{0}", NDataManager.GetCardLevel(m_CardInst.GetCardGrade(), cardCurTotalExp, m_CardInst.m_CardTranscendence));

        if (m_Lab_TrainingMaxLevel != null)
            m_Lab_TrainingMaxLevel.text = m_CardInst.MaxLevel.ToString();

        if (m_Lab_TrainingTimer != null)
            m_Lab_TrainingTimer.text = NUtil.GetTimeString(oLeftTime);

        if(m_Sl_TrainingTotalExp != null)
            m_Sl_TrainingTotalExp.value = Mathf.Clamp((float)cardCurTotalExp / (float)cardMaxTotalExp, 0f, 1f);

        if (m_Lab_TrainingTotalExp != null)
            m_Lab_TrainingTotalExp.text = string.Format("{0}/{1}", cardCurTotalExp, cardMaxTotalExp);
    }

    /// <summary>
    /// Finished training is drawn as the max level with a full bar, whatever experience the card
    /// has stored.
    /// </summary>
    void UpdateGui_EndTraining()
    {
        if (m_Lab_EndCurLevel != null)
            m_Lab_EndCurLevel.text = string.Format("Lv.{0}", m_CardInst.MaxLevel);

        if (m_Lab_EndMaxLevel != null)
            m_Lab_EndMaxLevel.text = m_CardInst.MaxLevel.ToString();

        if (m_Sl_EndTotalExp != null)
            m_Sl_EndTotalExp.value = 1f;

        int cardMaxTotalExp = NDataManager.GetCardLevelExp(m_CardInst.MaxLevel, m_CardInst.GetCardGrade());
        if (m_Lab_EndTotalExp != null)
            m_Lab_EndTotalExp.text = string.Format("{0}/{1}", cardMaxTotalExp, cardMaxTotalExp);
    }
    #endregion

    #endregion

    #region OnClick
    public void OnClick_StartTrain()
    {
        if (m_CardInst == null)
            return;

        // The request goes out only with at least 20 flag. When NUserInstance is absent the check
        // is skipped.
        int needFlag = 20;
        if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Flag < needFlag)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("Message_Common_NotEnoughFlag"),
                null,
                string.Empty);
            return;
        }

        // The coroutine runs on the session object, so it does not depend on this slot staying
        // alive.
        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardSendTraining(m_CardInst.Card_Seq, 1));
    }

    public void OnClick_StopTrain()
    {
        if (m_CardInst == null)
            return;

        // Opens the stop dialog and hands it this slot's record; the slot itself is left unchanged
        // here.
        if (NGuildManager.sm_Instance)
        {
            GameObject dialog = NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildTrainStopDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (dialog != null)
            {
                NPanelGuildTrainStopDlg gui = dialog.GetComponent<NPanelGuildTrainStopDlg>();
                if(gui != null)
                {
                    gui.GuildTrainingInfo = m_GuildTrainingInfo;
                }
            }
        }
    }

    public void OnClick_Reset()
    {
        if(m_CardInst != null)
        {
            // Deselects the card in the hero inventory list when it is shown there; otherwise its
            // selection is cleared in NCardTroopInven by sequence.
            bool isReleased = false;
            if (NHeroDeckInvenGui.sm_Instance != null)
            {
                NUpdateCardInstInfo cardInstInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGui(m_CardInst);
                if(cardInstInfo != null)
                {
                    cardInstInfo.SetSelected(false, true);
                    isReleased = true;
                }
            }

            if(!isReleased && NCardTroopInven.sm_Instance != null)
            {
                NCardTroopInven.sm_Instance.SetSelected(m_CardInst.Card_Seq, false);
            }
        }

        // The fields are cleared directly instead of through GuildTrainingInfo. UpdateGui then
        // recomputes the state as None or Lock from the slot index.
        m_CardInst = null;
        m_GuildTrainingInfo = null;
        UpdateGui();
    }
    #endregion
}
