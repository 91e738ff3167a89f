/*
 * Runs the auto-repeat countdown panel and decides whether a repeated game goes on. On Start a
 * coroutine shows the wait time and reads the game mode once. If that mode is set to repeat, the
 * panel fades in, counts down frame by frame and then restarts an adventure or crystal dungeon
 * stage, a challenge or an invade match. If repeating is switched off mid-countdown, the panel
 * fades out and the adventure reward panel may open. SetGui runs the stop checks (inventory space,
 * crystals, gold, daggers). When repeating must end, it stops the repeat, vibrates if enabled and
 * shows a notice or the reward panel. Every fade goes through SetAlpha, and Notify_Alpha applies
 * the final active state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NContinueGui : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no panel exists.
    /// </summary>
    public static NContinueGui sm_Instance;

    /// <summary>
    /// Tween that fades the panel; SetAlpha drives it and does nothing at all when it is
    /// unassigned.
    /// </summary>
    public TweenAlpha m_alpha;
    /// <summary>
    /// Shows the whole seconds left in the countdown; every write to it is skipped when it is
    /// unassigned.
    /// </summary>
    public UILabel m_RepeatCounter;

    /// <summary>
    /// True from SetAlpha until Notify_Alpha, meaning a fade is still running; Yes_EndContinue
    /// ignores clicks while it is set.
    /// </summary>
    private bool m_TweenAlpha;
    /// <summary>
    /// Visibility the current fade ends in; Notify_Alpha turns the GameObject on or off to match
    /// it, so a fade-out ends with the panel deactivated.
    /// </summary>
    private bool m_TweenTargetShow;

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        // The countdown starts once per panel instance and reads the game mode itself, so it does
        // not depend on SetGui being called first.
        StartCoroutine(WaitForRepeatTime(NConstants.REPEAT_WAIT_TIME));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Cleared so the static reference does not outlive the destroyed panel.
        sm_Instance = null;
    }

    /// <summary>
    /// The GameObject ends up active only when bMessage is true: a repeat game is running,
    /// IsRepeatDoneMessage returned true and no stop condition below was hit. With bActive false,
    /// or no repeat set for the mode, the panel is just hidden and repeating is left untouched.
    /// </summary>
    public void SetGui(bool bActive)
    {
        bool bMessage = false;
        string sMessage = string.Empty;

        if (bActive == true)
        {
            // 게임 모드.
            NGameMode gameMode = NGameMode.None;
            if (NGameManager.sm_GameManager != null)
            {
                gameMode = NGameManager.sm_GameManager.GetGameMode();
            }

            bool bRepeatGame = false;
            if (NRepeatGameInven.sm_Instance != null)
            {
                bRepeatGame = NRepeatGameInven.sm_Instance.IsRepeatGame(gameMode);
            }

            if (bRepeatGame == true)
            {
                string sRepeatCountMessage = string.Empty;

                // 반복횟수
                if (NRepeatGameInven.sm_Instance != null)
                {
                    // IsRepeatDoneMessage also fills sMessage, which is shown in the notice box
                    // later if the repeat ends with it still non-empty.
                    bMessage = NRepeatGameInven.sm_Instance.IsRepeatDoneMessage(gameMode, out sMessage);

                    int iCurrent = NRepeatGameInven.sm_Instance.GetStopOptionCurrent(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount);
                    // The current repeat count becomes the first line of every stop message built
                    // below, above the reason.
                    sRepeatCountMessage = string.Format(NUtil.Localize("Message_EndlessBattle_RepeatCount"), iCurrent);
                }

                switch (gameMode)
                {
                    case NGameMode.Adventure:
                    case NGameMode.CrystalDungeon:
                        {
                            // The checks run in the order card inventory, item inventory, crystal,
                            // gold, and only the first failing one sets the message. For example,
                            // with a full item inventory and too few crystals, the notice names
                            // only the item inventory.
                            if (bMessage == true)
                            {
                                // 카드 인벤이 가득차면 정지 처리.
                                WebResultCode hResultRepit = NUserInstance.CheckRepositAvailableSpace(NRewardReposit.CardInven, 1);
                                if (hResultRepit != WebResultCode.OK)
                                {
                                    bMessage = false;
                                    sMessage = string.Format("{0}\n{1}", sRepeatCountMessage, NUtil.Localize("Message_EndlessBattle_StopOption_CardInven"));
                                }
                                else
                                {
                                    // 아이템 인벤이 가득차면 정지 처리.
                                    hResultRepit = NUserInstance.CheckRepositAvailableSpace(NRewardReposit.ItemInven, 1);
                                    if (hResultRepit != WebResultCode.OK)
                                    {
                                        bMessage = false;
                                        sMessage = string.Format("{0}\n{1}", sRepeatCountMessage, NUtil.Localize("Message_EndlessBattle_StopOption_ItemInven"));
                                    }
                                    else
                                    {
                                        // 스테이지 소비 재화가 부족할 시 정지 처리.  
                                        NStageData stageData = null;
                                        // If any of these is missing, stageData stays null and the
                                        // crystal and gold checks are skipped, so the repeat goes
                                        // on.
                                        if (NDataManager.sm_Instance != null && NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
                                            stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                                        if (stageData != null)
                                        {
                                            // 스테이지 소비 크리스탈
                                            if (NUserInstance.CheckWealthBalance(WealthType.Crystal, (int)stageData.m_NeedCrystal) == false)
                                            {
                                                bMessage = false;
                                                sMessage = string.Format("{0}\n{1}", sRepeatCountMessage, NUtil.Localize("Message_EndlessBattle_StopOption_Crystal"));
                                            }
                                            else if (NUserInstance.CheckWealthBalance(WealthType.Gold, (int)NConstantsCS.AdventureDefine.AUTO_CONTINUE_GAME_PRICE) == false)
                                            {
                                                bMessage = false;
                                                sMessage = string.Format("{0}\n{1}", sRepeatCountMessage, NUtil.Localize("Message_EndlessBattle_StopOption_Gold"));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case NGameMode.Challenge:
                        {
                            // 단검 체크.
                            if (NUserInstance.CheckWealthBalance(WealthType.Dagger, (int)NConstantsCS.FiveDefine.DaggerDecreaseCount) == false)
                            {
                                bMessage = false;
                            }

                            // Ending a challenge repeat also pushes the challenge result dialog,
                            // on top of the common stop handling below.
                            if (bMessage == false)
                            {
                                NChallengeContinueResultDlg hChallengeContinueResult = null;
                                if (NManagerBase.sm_BaseInstance != null)
                                {
                                    // 챌린지 결과.
                                    GameObject hResultObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/NChallengeGameContinueEndDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                                    if (hResultObject != null)
                                    {
                                        hChallengeContinueResult = hResultObject.GetComponent<NChallengeContinueResultDlg>();
                                    }
                                }

                                if (hChallengeContinueResult != null)
                                {
                                    hChallengeContinueResult.UpdateGui();
                                }
                            }
                        }
                        break;
                }

                // Common stop path for every mode; for modes without a case above, only the
                // done-message check leads here.
                if (bMessage == false)
                {
                    if (NRepeatGameInven.sm_Instance != null)
                    {
                        if (NRepeatGameInven.sm_Instance.Vibration == true)
                        {
                            Handheld.Vibrate();
                        }

                        NRepeatGameInven.sm_Instance.StopRepeatGame();
                    }

                    // 운영자 공지 후 보상창 처리.
                    if (string.IsNullOrEmpty(sMessage) == false)
                    {
                        // The callback is found by method name, so renaming OnClick_StopOK cuts
                        // the path from the notice to the reward panel.
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), sMessage, this, "OnClick_StopOK");
                    }
                    else
                    {
                        OpenRewardGui();
                    }
                }
            }
        }

        // Only activates or hides the panel; the fade-in is left to the countdown coroutine.
        gameObject.SetActive(bMessage);
    }

    public void OnClick_StopOK()
    {
        OpenRewardGui();
    }

    /// <summary>
    /// Opens the reward panel only in adventure mode and only when none exists, so calls from the
    /// countdown, SetGui and the notice callback cannot stack duplicates.
    /// </summary>
    private void OpenRewardGui()
    {
        if (NGameManager.sm_GameManager == null || NManagerBase.sm_BaseInstance == null)
            return;

        // 모험 종료시에만 보상 화면.
        if (NGameManager.sm_GameManager.GetGameMode() == NGameMode.Adventure)
        {
            if (NPanelRepeatRewardGui.sm_Instance == null)
            {
                NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/ingame/NPanelRepeatRewardGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }
        }
    }

    /// <summary>
    /// The mode is read once and kept, so the per-frame checks and the final restart all use the
    /// mode seen at the start.
    /// </summary>
    IEnumerator WaitForRepeatTime(float fRepeatTime)
    {
        if (m_RepeatCounter != null)
        {
            m_RepeatCounter.text = string.Format("{0}", (int)fRepeatTime);
        }

        yield return new WaitForEndOfFrame();

        NGameMode eKeepGameMode = NGameMode.None;

        if (NGameManager.sm_GameManager != null)
        {
            eKeepGameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        bool bRepeat = false;
        if (NRepeatGameInven.sm_Instance != null)
        {
            bRepeat = NRepeatGameInven.sm_Instance.IsRepeatGame(eKeepGameMode);
        }

        // Fades in when repeating; otherwise fades out, and Notify_Alpha then leaves the panel
        // inactive.
        SetAlpha(bRepeat);

        if (bRepeat == false)
        {
            yield break;
        }

        // The half-second pause makes the total wait before a restart about fRepeatTime plus 0.5
        // seconds.
        yield return new WaitForSeconds(0.5f);

        float fRemaind = fRepeatTime;
        // Loops until the remaining time drops below zero. With fRepeatTime 3, the label reads 3,
        // 2, 1 and then 0 for the last second, because the int cast truncates toward zero.
        while (fRemaind >= 0.0f)
        {
            if (m_RepeatCounter != null)
            {
                m_RepeatCounter.text = string.Format("{0}", (int)fRemaind);
            }

            yield return new WaitForEndOfFrame();
            // deltaTime here is the frame just finished, scaled by Time.timeScale, so the
            // countdown slows or pauses along with game time.
            fRemaind -= Time.deltaTime;

            if (NRepeatGameInven.sm_Instance != null)
            {
                // Repeat state is polled every frame; once it reads false, the countdown is
                // abandoned, the panel fades out and the reward panel may open.
                bRepeat = NRepeatGameInven.sm_Instance.IsRepeatGame(eKeepGameMode);
            }

            if (bRepeat == false)
            {
                SetAlpha(false);
                OpenRewardGui();

                yield break;
            }
        }

        // 게임 모드.
        switch (eKeepGameMode)
        {
            // Modes without a case get no restart, and the panel just fades out.
            case NGameMode.Adventure:
            case NGameMode.CrystalDungeon:
                {
                    RepeatAdv();
                }
                break;
            case NGameMode.Challenge:
                {
                    RepeatChallenge();
                }
                break;
            case NGameMode.Invade:
                {
                    RepeatInvade();
                }
                break;
        }

        SetAlpha(false);
        yield break;
    }

    /// <summary>
    /// Restarts the current stage only when its stage data is found again, the crystal balance
    /// covers m_NeedCrystal and the chosen base troop has at least one card. If any check fails, it
    /// returns without sending and without a message.
    /// </summary>
    public void RepeatAdv()
    {
        //1. 재화 체크.
        NStageData stageData = null;
        if (NDataManager.sm_Instance != null && NStageInstance.sm_Instance != null
            && NStageInstance.sm_Instance.TryGameData != null
            && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
        {
            // Stage data is looked up afresh by chapter, slot and difficulty rather than taken
            // straight from TryStageData.
            stageData
             = NDataManager.sm_Instance.FindStageData((int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_Chapter,
                (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_Slot,
                NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty);
        }

        if (stageData != null)
        {
            // 크리스탈
            if (NUserInstance.CheckWealthBalance(WealthType.Crystal, (int)stageData.m_NeedCrystal) == true)
            {
                // 2. 덱 상태 체크
                NTroopsNo eTroopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
                // With no troop selected, troop 1 is used for the deck check.
                if (eTroopNo == NTroopsNo.TroopsNo_None)
                {
                    // 덱이 설정 되어 있지 않다면 디폴트 덱 설정  
                    eTroopNo = NTroopsNo.TroopsNo_1;
                }

                List<NCardInstance> cardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Base, eTroopNo);
                if (cardList != null && cardList.Count > 0)
                {
                    // 검증 통과시 신청.
                    NStageInstance.sm_Instance.SendStartAdventureGame();
                }
            }
        }
    }

    /// <summary>
    /// Starts another PvP game when the dagger balance covers DaggerDecreaseCount and the PvP troop
    /// has cards; otherwise nothing is sent.
    /// </summary>
    public void RepeatChallenge()
    {
        // 단검 체크.
        if (NUserInstance.CheckWealthBalance(WealthType.Dagger, (int)NConstantsCS.FiveDefine.DaggerDecreaseCount) == true)
        {
            // 덱 상태 체크
            List<NCardInstance> cardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Pvp);
            if (cardList != null && cardList.Count > 0)
            {
                // 검증 통과시 신청.
                NStageInstance.sm_Instance.SendStartPvpGame(true);
            }
        }
    }

    /// <summary>
    /// Starts an automatic invade match when the invade inventory exists and the invade troop has
    /// at least one card; otherwise nothing happens.
    /// </summary>
    public void RepeatInvade()
    {
        if (NInvadeInven.sm_Instance != null && NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            // 덱 상태 체크
            List<NCardInstance> cardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Invade);
            if (cardList != null && cardList.Count > 0)
            {
                // 검증 통과시 신청.
                NInvadeInven.sm_Instance.AutoInvadeMatch();
            }
        }
    }

    /// <summary>
    /// The Yes button reaches Yes_EndContinue by method name, so both names must stay in step.
    /// </summary>
    public void OnClick_EndContinue()
    {
        // 이후 반복 값에 ON OFF.
        NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Adventure_OffContinue"),
            new NEventDelegate(this, "Yes_EndContinue"));
    }

    /// <summary>
    /// Turns repeating off and fades the panel out, but returns at once while a fade is running, so
    /// a click during a fade does nothing.
    /// </summary>
    public void Yes_EndContinue()
    {
        if (m_TweenAlpha == true)
            return;

        if (NRepeatGameInven.sm_Instance != null)
        {
            NRepeatGameInven.sm_Instance.StopRepeatGame();
        }

        StopCoroutine("WaitForRepeatTime");
        SetAlpha(false);
    }

    /// <summary>
    /// Completes a fade: clears the running flag and sets the active state to the fade target,
    /// which is what hides the panel after fading out.
    /// </summary>
    public void Notify_Alpha()
    {
        m_TweenAlpha = false;
        if (gameObject.activeSelf != m_TweenTargetShow)
        {
            gameObject.SetActive(m_TweenTargetShow);
        }
    }

    /// <summary>
    /// Restarts the tween in the requested direction, 0 to 1 to show or 1 to 0 to hide. Resetting
    /// tweenFactor makes a fade interrupted halfway start again from its full start value. The
    /// Unity object test skips everything, flags included, when the tween is missing or destroyed.
    /// </summary>
    public void SetAlpha(bool show)
    {
        if (m_alpha)
        {
            m_alpha.from = show ? 0.0f : 1.0f;
            m_alpha.to = show ? 1.0f : 0.0f;
            m_alpha.tweenFactor = 0.0f;
            m_alpha.enabled = true;

            m_TweenAlpha = true;
            m_TweenTargetShow = show;
        }
    }
}
