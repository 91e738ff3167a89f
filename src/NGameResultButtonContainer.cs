/*
 * Drives the button bar on the battle result screen. SetButtonActive uses the current game mode,
 * the win or loss result and the tried stage to decide which result buttons and notification
 * badges are visible and what their labels say. It then shows the container and, after a delay,
 * the continue prompt. Each OnClick handler reads the game mode and passes it to RepeatCheck; only
 * if that allows it does the handler call the matching Change method, which stops any repeat run
 * and hands off to the game manager, the session or the dialog manager. The stage index and data
 * cached on the first shown result are reused later by the next-stage and repeat handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGameResultButtonContainer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so it stays null (or still holds an earlier instance) until
    /// this component's first frame begins; OnDestroy clears it again.
    /// </summary>
    public static NGameResultButtonContainer sm_Instance;

    public GameObject m_ButtonContainer;
    /// <summary>
    /// Shown only in Adventure mode while the repeat option is on. Its text is cleared every time
    /// the buttons are shown, and nothing in this class writes a count into it.
    /// </summary>
    public UILabel m_RepeatCounter;

    /// <summary>
    /// Written only by UpdateBtnGui with a localized key chosen by game mode; modes without a case
    /// there keep whatever text it already had.
    /// </summary>
    public UILabel m_BeforGameMode;

    public UILabel m_LabelToLobby;

    public UILabel m_LabelToNext;

    /// <summary>
    /// Relabeled per game mode in SetButtonActive, for example Label_Exit for Infinity and Dragon,
    /// so one button reads as a return to whichever content the battle came from.
    /// </summary>
    public UILabel m_LabelToWorld;

    public UIGrid m_Grid;

    /// <summary>
    /// Active only in Adventure mode, and only when NGameOption reports GameRepeat as on.
    /// </summary>
    public GameObject m_RepeatEffect;
    public GameObject m_BtnVisit;
    public GameObject m_BtnPowerUp;
    public GameObject m_BtnRepeat;
    public GameObject m_BtnLobby;
    public GameObject m_BtnNext;
    public GameObject m_BtnWorld;
    public GameObject m_BtnGuild;

    public GameObject m_BtnSurvival;

    /// <summary>
    /// Repositioned right after the stage, lobby and event badges below are switched on or off.
    /// </summary>
    public UIGrid m_GridNotify;
    public GameObject m_StageNotify;
    public GameObject m_LobbyNotify;
    public GameObject m_EventNotify;

    public NContinueGui m_ContinueGui;
    /// <summary>
    /// Seconds ContinueGuiSet waits before showing m_ContinueGui. Zero or less shows it during the
    /// StartCoroutine call itself, because the coroutine reaches SetGui before any yield.
    /// </summary>
    public float m_ContinueGuiFadeTime = 3.0f;

    /// <summary>
    /// Guards OnClick_ChangeToLobby. It is set just before ChangeToLobby runs and is not cleared
    /// anywhere in this class, so every later lobby click on this component returns at once.
    /// </summary>
    private bool m_ClickToLobby = false;

    /// <summary>
    /// Filled together with m_CurrentStageIndex on the first SetButtonActive(true). ChageToRepeat
    /// restarts Adventure from it. While it is null, the stage badge rule keeps its default of
    /// true.
    /// </summary>
    [HideInInspector]
    public NStageData m_CurrentStageData = null;

    /// <summary>
    /// Zero means the stage has not been read yet. Once it is set from TryStageData it is not read
    /// again, so later shows keep the first stage. ChangeToNext looks up index + 1; for example,
    /// index 12 leads to stage 13.
    /// </summary>
    private int m_CurrentStageIndex = 0;

    public void Awake()
    {
    }

    void Start()
    {
        sm_Instance = this;
    }

    public void OnDestroy()
    {
        sm_Instance = null;
    }

    /// <summary>
    /// With bShow true and a game manager present, PowerUp, Visit, Repeat and Next are first
    /// switched off. The mode switch then turns on only the buttons that mode uses, so any of these
    /// four not named in a mode's case stays hidden. The cut scene check afterwards may hide some
    /// of them again. Lobby, World, Guild and Survival are not reset here and keep their earlier
    /// state unless a case sets them. With false, only the container and the continue prompt are
    /// hidden.
    /// </summary>
    public void SetButtonActive(bool bShow)
    {
        if (bShow)
        {
            if (NGameManager.sm_GameManager != null)
            {
                // True when the last result was a failure. In most modes it chooses between the
                // power-up button after a loss and the repeat or next buttons after a win; Raid
                // replaces it with the boss state.
                bool bPowerlog = false;
                if (!NStageInstance.sm_Instance.ResultGameData.Success)
                {
                    bPowerlog = true;
                }

                if (m_BtnPowerUp)
                    m_BtnPowerUp.SetActive(false);

                if (m_BtnVisit)
                    m_BtnVisit.SetActive(false);
                if (m_BtnRepeat)
                    m_BtnRepeat.SetActive(false);

                if (m_BtnNext)
                    m_BtnNext.SetActive(false);

                if (NUserInstance.sm_Instance.GetLastTutorialIndex() < 3 && m_LabelToLobby != null)
                {
                    m_LabelToLobby.text = NUtil.Localize("Label_Next");
                }

                // 스테이지 데이타 읽기
                if (m_CurrentStageIndex == 0)
                {
                    // Every link from NDataManager down to TryStageData is checked. If any is
                    // missing, the index stays 0 and the lookup is tried again on the next show.
                    if (NDataManager.sm_Instance != null && NStageInstance.sm_Instance != null &&
                        NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
                    {
                        m_CurrentStageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
                        m_CurrentStageData = NDataManager.sm_Instance.FindStageData(m_CurrentStageIndex);
                    }
                }

                if (m_StageNotify != null)
                {
                    // Defaults to true when the stage data is unknown, so the reward scan can
                    // still run; known stage data allows it only for Adventure.
                    bool bStageNotify = true;

                    // 모험 모드에서만 동작
                    if (m_CurrentStageData != null)
                        bStageNotify = m_CurrentStageData.m_GameMode == NGameMode.Adventure;

                    if (NUserInstance.sm_Instance != null)
                    {
                        // An Adventure depth above 10 turns the stage badge off in any mode. For
                        // example, depth 11 skips the reward scan while depth 10 still runs it.
                        int count = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
                        if (count > 10)
                            bStageNotify = false;
                    }

                    bool bActiveNotify = false;
                    if (bStageNotify)
                    {
                        if (NAdventureInven.sm_Instance != null)
                        {
                            // Scans reward slots 1 through STAR_REWARD_DIVISION_FACTOR (the call
                            // passes i + 1) with first argument 1 and Easy difficulty, and stops
                            // at the first reward in PossibleTake state. strDesc exists only to
                            // satisfy the out parameter.
                            for (int i = 0; i < NConstantsCS.AdventureDefine.STAR_REWARD_DIVISION_FACTOR; ++i)
                            {
                                string strDesc = string.Empty;
                                NAdventureInven.RewardState state = NAdventureInven.sm_Instance.GetRewardState(1, NLevelOfDifficulty.Easy, i + 1, out strDesc);
                                if (state == NAdventureInven.RewardState.PossibleTake)
                                {
                                    bActiveNotify = true;
                                    break;
                                }
                            }
                        }
                    }

                    m_StageNotify.SetActive(bActiveNotify);
                }

                if (m_LobbyNotify != null)
                {
                    // The three sources are checked in order and each guard starts with
                    // !bActiveNotify, so the first true one wins and later inventories are not
                    // queried. The achievement check also needs NConfigManager.EnableAchieve.
                    bool bActiveNotify = false;

                    // 카드 성급 레벨업 가능 여부
                    if (!bActiveNotify && NCardTroopInven.sm_Instance != null)
                    {
                        // 카드성급 레벨업 활성화 여부
                        if (NCardTroopInven.sm_Instance.IsRemainCardNotify == true)
                        {
                            bActiveNotify = true;
                        }
                    }

                    if (!bActiveNotify && NAchieveInven.sm_Instance != null)
                    {
                        if (NAchieveInven.sm_Instance.IsRemainAdvSchoolComplete == true)
                        {
                            bActiveNotify = true;
                        }
                    }

                    // 업적 진행도 완료
                    if (!bActiveNotify && NConfigManager.EnableAchieve && NAchieveInven.sm_Instance != null)
                    {
                        if (NAchieveInven.sm_Instance.IsRemainAchieveComplete == true)
                        {
                            bActiveNotify = true;
                        }
                    }                    

                    m_LobbyNotify.SetActive(bActiveNotify);
                }

                // The event badge follows IsNotify7Day on every show and is switched off
                // explicitly when the package inventory is missing.
                if (NShopPackageInven.sm_Instance != null && NShopPackageInven.sm_Instance.IsNotify7Day())
                {
                    if (m_EventNotify != null)
                        m_EventNotify.SetActive(true);
                }
                else
                {
                    if (m_EventNotify != null)
                        m_EventNotify.SetActive(false);
                }

                // Repositioning after the toggles lets the notify grid lay out only the badges
                // that are active now.
                if (m_GridNotify)
                    m_GridNotify.Reposition();
                // Modes without a case here, such as Invade, keep PowerUp, Visit, Repeat and Next
                // off and leave the labels unchanged.
                switch (NGameManager.sm_GameManager.GetGameMode())
                {
                    case NGameMode.Adventure:
                        // A forced tutorial hides PowerUp, Repeat and World and keeps Next off;
                        // isForceEnd is just the inverse of isForce.
                        bool isForce = false;
                        if (NUserInstance.sm_Instance != null)
                        {
                            isForce = NUserInstance.sm_Instance.IsForceTutorial();
                        }

                        bool isForceEnd = true;
                        if (isForce == true)
                        {
                            isForceEnd = false;
                        }
                        if (m_BtnPowerUp)
                            m_BtnPowerUp.SetActive(bPowerlog && isForceEnd);

                        if (m_BtnRepeat != null)
                            m_BtnRepeat.SetActive(isForceEnd);

                        if (m_BtnNext != null)
                        {
                            // Next starts visible only for a win outside a forced tutorial. It is
                            // then forced off for an epic stage, or when the stage's world data
                            // has m_LockWorkd set. For example, a win on an epic stage still shows
                            // no Next button.
                            bool bActive = (bPowerlog == false && isForceEnd);
                            //다음 스테이지 버튼 처리 에픽 , 잠긴 월드 처리
                            if(NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
                            {
                                if (NStageInstance.sm_Instance.TryGameData.TryStageData.CheckEpic() == true)
                                {
                                    bActive = false;
                                }
                                
                                NWorldData WorldData = null;
                                if(NDataManager.sm_Instance != null)
                                {
                                    WorldData = NDataManager.sm_Instance.FindWorldDataMap((int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_World);
                                }

                                if(WorldData != null)
                                {
                                    if(WorldData.m_LockWorkd == true)
                                        bActive = false;
                                }
                            }

                            m_BtnNext.SetActive(bActive);
                        }
                        if (m_BtnWorld != null)
                            m_BtnWorld.SetActive(isForceEnd);

                        // Without NGameOption the repeat option counts as off, which hides both
                        // the repeat effect and the counter.
                        bool isRepeat = NGameOption.sm_Instance != null ? NGameOption.sm_Instance.GameRepeat : false;
                        if (m_RepeatEffect != null)
                            m_RepeatEffect.SetActive(isRepeat);

                        if (m_RepeatCounter != null)
                        {
                            m_RepeatCounter.gameObject.SetActive(isRepeat);
                            m_RepeatCounter.text = string.Empty;
                        }

                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_World");
                        break;
                    case NGameMode.CrystalDungeon:
                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_World");

                        break;
                    case NGameMode.Challenge:
                        // Challenge shows power-up after a loss and repeat after a win, and always
                        // offers Visit for the opponent.
                        if (m_BtnPowerUp)
                            m_BtnPowerUp.SetActive(bPowerlog);

                        if (m_BtnRepeat)
                            m_BtnRepeat.SetActive(!bPowerlog);

                        if (m_BtnVisit)
                            m_BtnVisit.SetActive(true);
                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_Challenge");

                        break;
                    case NGameMode.PvPFriend:
                        if (m_BtnPowerUp)
                            m_BtnPowerUp.SetActive(bPowerlog);

                        if (m_BtnRepeat)
                            m_BtnRepeat.SetActive(!bPowerlog);
                        // Same choice as Challenge, plus World is hidden for friend matches.
                        if (m_BtnWorld != null)
                            m_BtnWorld.SetActive(false);
                        if (m_BtnVisit)
                            m_BtnVisit.SetActive(true);
                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_Friend");
                        break;
                    case NGameMode.Infinity:
                    case NGameMode.Dragon:
                        if (m_BtnPowerUp)
                            m_BtnPowerUp.SetActive(bPowerlog);

                        // After a win, Next is shown only if stage data exists for the tried stage
                        // index + 1, so the last floor shows no Next. This reads TryStageData
                        // directly rather than m_CurrentStageIndex.
                        if (m_BtnNext)
                        {
                            m_BtnNext.SetActive(!bPowerlog);
                            NStageData stageData = NDataManager.sm_Instance.FindStageData((int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex + 1);
                            if (stageData == null)
                            {
                                m_BtnNext.SetActive(false);
                            }
                        }
                        if (m_LabelToNext)
                            m_LabelToNext.text = NUtil.Localize("Label_Next_Floor");

                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_Exit");

                        break;
                    case NGameMode.Raid:
                        // For Raid, the result flag is replaced by the boss state. Boss HP above 0
                        // shows both power-up and repeat; HP of 0 or less hides both.
                        if (NStageInstance.sm_Instance.ResultGameData.Raid_BossHp > 0)
                        {
                            bPowerlog = true;
                        }
                        else
                        {
                            bPowerlog = false;
                        }

                        if (m_BtnPowerUp) m_BtnPowerUp.SetActive(bPowerlog);
                        if (m_BtnRepeat) m_BtnRepeat.SetActive(bPowerlog);

                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_Raid");
                        break;

                    // Daily dungeons offer only power-up after a loss; repeat and next stay off.
                    case NGameMode.DailyDungeon:
                        if (m_BtnPowerUp) m_BtnPowerUp.SetActive(bPowerlog);
                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_Day");
                        break;
                    case NGameMode.DeathTemple:
                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_DeathTemple");
                        break;
                    case NGameMode.RoadTrial:
                        if (m_BtnPowerUp)
                            m_BtnPowerUp.SetActive(bPowerlog);

                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_RoadTrial");
                        break;
                    // Story hides Lobby and shows World. ChangeToAdventrueWorld then applies its
                    // Story-only cut scene check when World is clicked.
                    case NGameMode.Story:
                        // 스토리에서는 로비로 안돌아가는걸로 하자.
                        if (m_BtnLobby != null)
                            m_BtnLobby.SetActive(false);
                        if (m_BtnWorld != null)
                            m_BtnWorld.SetActive(true);

                        if (m_LabelToWorld != null)
                            m_LabelToWorld.text = NUtil.Localize("Label_InGame_To_Story");
                        break;
                    // GuildWar shows power-up and repeat whatever the result; repeat reopens the
                    // guild war attack dialog in ChageToRepeat.
                    case NGameMode.GuildWar:
                        if (m_BtnPowerUp)
                            m_BtnPowerUp.SetActive(true);
                        if (m_BtnRepeat)
                            m_BtnRepeat.SetActive(true);
                        break;
                }
                if (m_Grid)
                    m_Grid.Reposition();

                // Runs on every show so that m_BeforGameMode matches the current mode.
                UpdateBtnGui();

                if(NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
                {
                    // A stage with a wave clear cut scene counts as having one. For Adventure and
                    // Story stages, m_ShowStory decides instead, so an Adventure stage with a cut
                    // scene but m_ShowStory false keeps its buttons.
                    bool bCatScene = false;
                    if (NStageInstance.sm_Instance.TryGameData.TryStageData.m_WaveClearCutScene != null)
                    {
                        bCatScene = true;
                        if (NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode == NGameMode.Adventure ||
                        NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode == NGameMode.Story)
                        {
                            if (NStageInstance.sm_Instance != null)
                                bCatScene = NStageInstance.sm_Instance.TryGameData.m_ShowStory;
                        }
                    }

                    // Buttons are hidden for the cut scene only at a game state value of 13 or
                    // more and outside Story mode. Checking activeSelf first matters: without it,
                    // SetActive(!bCatScene) would show a button the mode switch had left off
                    // whenever there is no cut scene.
                    if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.GetGameState() >= 13 && NGameManager.sm_GameManager.GetGameMode() != NGameMode.Story)
                    {
                        if (m_BtnRepeat && m_BtnRepeat.activeSelf == true)
                        {
                            m_BtnRepeat.SetActive(!bCatScene);
                        }

                        if (m_BtnWorld != null && m_BtnWorld.activeSelf == true)
                        {
                            m_BtnWorld.SetActive(!bCatScene);
                        }

                        if (m_BtnNext != null && m_BtnNext.activeSelf == true)
                        {
                            m_BtnNext.SetActive(!bCatScene);
                        }
                    }
                }
            }
        }

        // The container follows bShow even without a game manager; in that case the buttons inside
        // keep whatever states they had before.
        if (m_ButtonContainer != null)
        {
            m_ButtonContainer.SetActive(bShow);
        }


        // 전투종료 안내 GUI설정 ( 클리어 여부든 실패여부든 보여준다. )
        if (m_ContinueGui != null)
        {
            // Hiding turns the continue prompt off at once, while showing defers it through
            // ContinueGuiSet. Each show starts its own coroutine.
            if (bShow == false)
            {
                m_ContinueGui.SetGui(false);
            }
            else
            {
                // 일정시간 후에 보여주는 걸로
                StartCoroutine(ContinueGuiSet());
            }
        }
    }

    /// <summary>
    /// Waits m_ContinueGuiFadeTime seconds of scaled game time, as WaitForSeconds uses, then shows
    /// the continue prompt if the reference is still set.
    /// </summary>
    IEnumerator ContinueGuiSet()
    {
        if (m_ContinueGuiFadeTime > 0.0f)
        {
            yield return new WaitForSeconds(m_ContinueGuiFadeTime);
        }        
        
        if (m_ContinueGui != null)
            m_ContinueGui.SetGui(true);
    }

    /// <summary>
    /// Picks the localized text for m_BeforGameMode from the game mode. Infinity and Dragon share
    /// Label_InGame_To_Tower, and modes without a case, such as Story or GuildWar, leave the text
    /// unchanged.
    /// </summary>
    public void UpdateBtnGui()
    {
        if (NGameManager.sm_GameManager != null)
        {
            switch (NGameManager.sm_GameManager.GetGameMode())
            {
                case NGameMode.Adventure:
                    if (m_BeforGameMode != null)
                        m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_World");

                    break;
                case NGameMode.Challenge:
                    if (m_BeforGameMode != null)
                        m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_Challenge");

                    break;
                case NGameMode.PvPFriend:
                    if (m_BeforGameMode != null)
                        m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_Friend");

                    break;
                case NGameMode.Infinity:
                    if (m_BeforGameMode != null)
                        m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_Tower");
                    break;
                case NGameMode.Dragon:
                    if (m_BeforGameMode != null)
                        m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_Tower");
                    break;

                case NGameMode.Raid:
                    if (m_BeforGameMode != null)
                        m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_Raid");

                    break;
                case NGameMode.DailyDungeon:
                    {
                        if (m_BeforGameMode != null)
                            m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_Day");
                    }
                    break;
                case NGameMode.DeathTemple:
                    {
                        if (m_BeforGameMode != null)
                            m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_DeathTemple");
                    }
                    break;
                case NGameMode.RoadTrial:
                    {
                        if (m_BeforGameMode != null)
                            m_BeforGameMode.text = NUtil.Localize("Label_InGame_To_RoadTrial");
                    }
                    break;
            }
        }
    }

    public void OpenRepeat()
    {
    }

    /// <summary>
    /// This direct scene switch, like the Survival, RoadTrial, Daily, Raid and Hero handlers, skips
    /// RepeatCheck and does not stop a repeat run.
    /// </summary>
    public void OnClick_ChangeToGuild()
    {
        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Guild);
    }

    public void OnClick_ChangeToSurvival()
    {

        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Survival);
    }

    public void OnClick_ChangeToRoadTrial()
    {

        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_RoadTrial);
    }

    /// <summary>
    /// Every checked handler follows the same pattern. It reads the mode (None without a game
    /// manager), lets RepeatCheck veto the click, then calls the named method. The string must
    /// match that method's name exactly, because the yes/no box later calls it by that name.
    /// </summary>
    public void OnClick_ChangeToInvade()
    {
        NGameMode gameMode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
        {
            gameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        if (RepeatCheck(gameMode, "ChangeToInvade") == false)
        {
            return;
        }

        ChangeToInvade();
    }

    /// <summary>
    /// Also the method the confirmation box calls back. Unlike the other Change methods, it does
    /// not stop the repeat game itself.
    /// </summary>
    public void ChangeToInvade()
    {
        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Invade);
    }

    public void OnClick_ChangeToDailyDungeon()
    {
        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Daily);
    }

    /// <summary>
    /// The click flag is checked first but set only after RepeatCheck passes, so refusing the
    /// confirmation leaves the button usable. If the player confirms through that box,
    /// ChangeToLobby runs directly, so the flag and the popup removal are skipped on that path.
    /// </summary>
    public void OnClick_ChangeToLobby()
    {
        // #1095 전투 결과창에서 중복 전투 입장시 로비에서 전투 입장창 뜨는 문제 
        // 중복호출방지 코드로 1차로 해결.
        if(m_ClickToLobby == true)
        {
            return;
        }

        NGameMode gameMode = NGameMode.None;
        if(NGameManager.sm_GameManager != null)
        {
            gameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        if(RepeatCheck(gameMode, "ChangeToLobby") == false)
        {
            return;
        }

        //전투 준비단계에서 로비로 돌아 갔다가 다시 전투에 들어가지 못하는 문제 
        if(NPopupManager.sm_Instance != null)
        {
            NPopupManager.sm_Instance.RemovePopInfo("bundle/gui/lobby/NBattleSelectDlgPrefab.prefab", NSceneStage.SceneStage_Lobby);
        }        

        m_ClickToLobby = true;
        ChangeToLobby();
    }

    /// <summary>
    /// Stops any repeat run first. At a game state value of 14 or more with a wave clear cut scene
    /// present, it switches to the cut scene state and returns; only without that cut scene does
    /// the game manager go to the lobby.
    /// </summary>
    public void ChangeToLobby()
    {
        if (NRepeatGameInven.sm_Instance != null)
            NRepeatGameInven.sm_Instance.StopRepeatGame();

        if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.m_GameState >= 14)
        {
            if (NGameManager.sm_GameManager.ExistWaveClearCutScene == true)
            {
                NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_WaveClearCutScene);
                return;
            }
        }

        if(NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeToLobby();
    }

    public void OnClick_AdventrueWorld()
    {
        NGameMode gameMode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
        {
            gameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        if (RepeatCheck(gameMode, "ChangeToAdventrueWorld") == false)
        {
            return;
        }

        ChangeToAdventrueWorld();
    }

    /// <summary>
    /// Only Story mode diverts to the cut scene here. Other modes go straight back to
    /// GetSceneStage(), the same target ChangeBeforMode uses.
    /// </summary>
    public void ChangeToAdventrueWorld()
    {
        if (NRepeatGameInven.sm_Instance != null)
            NRepeatGameInven.sm_Instance.StopRepeatGame();

        if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.GetGameMode() == NGameMode.Story && NGameManager.sm_GameManager.ExistWaveClearCutScene)
        {
            NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_WaveClearCutScene);
            return;
        }

        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NGameManager.sm_GameManager.GetSceneStage());
    }

    public void OnClick_BeforeMode()
    {

        NGameMode gameMode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
        {
            gameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        if (RepeatCheck(gameMode, "ChangeBeforMode") == false)
        {
            return;
        }

        ChangeBeforMode();
    }

    /// <summary>
    /// Same as ChangeToAdventrueWorld without the cut scene check: it stops the repeat run, then
    /// returns to the scene stage the game manager reports.
    /// </summary>
    public void ChangeBeforMode()
    {
        if (NRepeatGameInven.sm_Instance != null)
            NRepeatGameInven.sm_Instance.StopRepeatGame();

        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NGameManager.sm_GameManager.GetSceneStage());
    }

    public void OnClick_Raid()
    {
        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Raid);
    }

    /// <summary>
    /// Records Lobby as the session's current stage and pushes it onto the session's stage stack
    /// before switching to the Hero scene. Without a session, nothing happens.
    /// </summary>
    public void OnClick_Hero()
    {
        if (NGameManager.sm_GameManager != null && NSession.sm_Session)
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Lobby;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Hero);
        }
    }

    public void OnClick_NextStage()
    {
        NGameMode gameMode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
        {
            gameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        if (RepeatCheck(gameMode, "ChangeToNext") == false)
        {
            return;
        }

        ChangeToNext();
    }

    /// <summary>
    /// A present wave clear cut scene takes priority in every mode and returns before the mode
    /// switch, so no next stage is opened on this call.
    /// </summary>
    public void ChangeToNext()
    {
        if (NRepeatGameInven.sm_Instance != null)
            NRepeatGameInven.sm_Instance.StopRepeatGame();

        if (NGameManager.sm_GameManager == null)
        {
            Debug.Log("NPanelRewardGui::OnClick_NextStage::NGameManager.sm_GameManager is null.");
            return;
        }

        if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.ExistWaveClearCutScene)
        {
            NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_WaveClearCutScene);
            return;
        }


        switch (NGameManager.sm_GameManager.GetGameMode())
        {

            // Looks up m_CurrentStageIndex + 1. For user type values below 5, a next stage whose
            // world is locked or has no world data is treated as missing. A found stage is stored
            // as the user's last difficulty, chapter and world, becomes TryStageData and opens the
            // adventure start dialog. A missing one shows Message_Adventure_0004 instead.
            case NGameMode.Adventure:
            case NGameMode.CrystalDungeon:
                NStageData stageData = null;
                stageData = NDataManager.sm_Instance.FindStageData(m_CurrentStageIndex + 1);

                //#1129 최근월드 에서 카오스가 막으면 이동 못하게 막는 처리 코드.
                if(stageData != null && NUserInstance.sm_Instance != null)
                {
                    if((int)NUserInstance.sm_Instance.m_UserType < 5)
                    {
                        NWorldData worldData = NDataManager.sm_Instance.FindWorldDataMap((int)stageData.m_World);
                        if (worldData != null)
                        {
                            if (worldData.m_LockWorkd == true)
                            {
                                stageData = null;
                            }
                        }
                        else
                        {
                            stageData = null;
                        }
                    }
                }

                if (stageData != null)
                {
                    NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)stageData.m_LevelOfDifficulty;
                    NUserInstance.sm_Instance.LastChapter = (int)stageData.m_Chapter;
                    NUserInstance.sm_Instance.LastAdvWorld = (int)stageData.m_World;

                    NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
                    if(NManagerBase.sm_BaseInstance != null && NConstants.sm_Instance != null)
                        NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab",  GameLoad.CachingType.Mortality_LoadStep);
                    break;
                }

                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0004"));
                break;
            case NGameMode.Invade:
                NGameManager.sm_GameManager.ChangeToNext(true);
                break;
            case NGameMode.Raid:
                NGameManager.sm_GameManager.ChangePreStage();
                break;

            // Stage data and floor number for the next floor (LastTryFloor + 1, so 7 becomes 8)
            // are placed in NStartInfiGameDlg's static fields before PushDialog. When no stage
            // follows the current index, ChangePreStage is called instead.
            case NGameMode.Infinity:
            case NGameMode.Dragon:
                if(NStageInstance.sm_Instance.TryGameData != null && NInfiniteInven.sm_Instance)
                {
                    NStageData nextData = NDataManager.sm_Instance.FindStageData(m_CurrentStageIndex + 1);
                    if (nextData != null)
                    {
                        NStageInstance.sm_Instance.TryGameData.TryStageData = nextData;
                        NStartInfiGameDlg.sm_TryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                        NStartInfiGameDlg.sm_IsAngelTower = NConfigManager.LastTower;
                        NStartInfiGameDlg.sm_Floor = NInfiniteInven.sm_Instance.LastTryFloor + 1;
                        NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/Infinite/NStartInfiGameDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                    }
                    else
                    {
                        NGameManager.sm_GameManager.ChangePreStage();
                    }
                }
                
                break;

            // All other modes, Challenge and PvPFriend among them, go through ChangePreStage.
            default:
                NGameManager.sm_GameManager.ChangePreStage();
                break;

        }
    }

    public void OnClick_Repeat()
    {
        NGameMode gameMode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
        {
            gameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        if (RepeatCheck(gameMode, "ChageToRepeat") == false)
        {
            return;
        }

        ChageToRepeat();
    }

    /// <summary>
    /// Stops any repeat run, then starts the same content again in a way that depends on the mode.
    /// Modes without a case, Infinity included, do nothing beyond stopping the repeat run.
    /// </summary>
    public void ChageToRepeat()
    {
        if (NRepeatGameInven.sm_Instance != null)
            NRepeatGameInven.sm_Instance.StopRepeatGame();

        if (NGameManager.sm_GameManager == null)
            return;

        switch (NGameManager.sm_GameManager.GetGameMode())
        {
            case NGameMode.Adventure:     
                // Puts the stage cached by SetButtonActive back into TryStageData before opening
                // the adventure start dialog; with no cached stage, nothing opens.
                if (NManagerBase.sm_BaseInstance != null && m_CurrentStageData != null)
                {

                    NStageInstance.sm_Instance.TryGameData.TryStageData = m_CurrentStageData;
                    NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);

                }
                
                break;
            case NGameMode.Raid:
                // The ready panel's static title and troop strings are set before the dialog is
                // pushed.
                NPanelGameReadyGui.sm_titleName = NUtil.Localize("Label_Raid_Ready");
                NPanelGameReadyGui.sm_troopName = NUtil.Localize("Label_Raid");
                NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/raid/NPanelGameReadyGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                break;

            case NGameMode.Challenge:

                // Outside a season, the match does not start. If the season start is still ahead
                // of the server time (local time when there is no session), the message shows the
                // 23:00 ~ 24:00 text; otherwise it shows Message_Challenge_0004. Either way the
                // method returns.
                if(NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpInfo.IsSeason == false)
                {
                    //시즌 시간 체크를 정확하게 한다. (오픈 시간이 다음날이면 시즌 시즌 문자열을 변경한다.)
                    System.DateTime current = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
                    System.DateTime seasonTime = NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonStartTime;

                    string szMessage = string.Empty;
                    if (seasonTime > current)
                    {
                        szMessage = string.Format("{0}\n 23:00 ~ 24:00 \n{1}", NUtil.Localize("TagChallengeCalculateSeason"), NUtil.Localize("Sys_Msg_ReferenceNoticePlz"));
                    }
                    else
                    {
                        szMessage = string.Format("{0}\n{1}", NUtil.Localize("Message_Challenge_0004"), NUtil.Localize("Sys_Msg_ReferenceNoticePlz"));
                    }
                    
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), szMessage);
                    return;
                }

                // At or above TROPHY_CNT_MAX the player must confirm first. The yes/no box calls
                // OpenSelectMatchGui by name, which is why that method is public.
                if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Trophy >= NConstantsCS.WealthDefine.TROPHY_CNT_MAX)
                {
                    NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challange_MaxTrophy"), this, "OpenSelectMatchGui");
                    return;
                }

                OpenSelectMatchGui();
                break;

            case NGameMode.PvPFriend:
                NStageInstance.sm_Instance.SendStartPvpGameWithFriend();
                break;

            // Dragon retries the same floor, using LastTryFloor rather than + 1, with the current
            // TryStageData.
            case NGameMode.Dragon:
                if(NStageInstance.sm_Instance.TryGameData != null && NInfiniteInven.sm_Instance)
                {
                    NStartInfiGameDlg.sm_TryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
                    NStartInfiGameDlg.sm_IsAngelTower = NConfigManager.LastTower;
                    NStartInfiGameDlg.sm_Floor = NInfiniteInven.sm_Instance.LastTryFloor;
                    NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/Infinite/NStartInfiGameDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                }
                break;            
            case NGameMode.GuildWar:
                // Enemy castle info is refreshed every time, but the attack dialog is pushed only
                // when none is open. Its gate defaults to GateDoor unless the guild war instance
                // supplies TryGuildGate, and it is set on the dialog's component after creation.
                if(NGuildInven.sm_Instance != null)
                {
                    NGuildInven.sm_Instance.RefreshEnemyCastleInfo();
                    if(NGuildWarAttackDlg.sm_Instance == null)
                    {
                        NGuildGate gate = NGuildGate.GateDoor;

                        if(NGuildInven.sm_Instance.GuildWarInst != null)
                        {
                            gate = NGuildInven.sm_Instance.GuildWarInst.TryGuildGate;
                        }

                        GameObject objDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/guild/NGuildWarAttackDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);

                        if(objDlg != null)
                        {
                            NGuildWarAttackDlg dlg = objDlg.GetComponent<NGuildWarAttackDlg>();
                            if(dlg != null)
                            {
                                dlg.GuildGate = gate;
                            }
                        }
                    }
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Skips the push when a select match panel already exists, so the direct call and the
    /// confirmation callback cannot open two.
    /// </summary>
    public void OpenSelectMatchGui()
    {
        if (NManagerBase.sm_BaseInstance != null && NPanelChallengeSelectMatchGui.sm_Instance == null)
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/NPanelChallengeSelectMatchGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }

    /// <summary>
    /// Opens the grow strong panel without RepeatCheck and without touching the repeat state.
    /// </summary>
    public void Onclick_GrowStrong()
    {
        if (NManagerBase.sm_BaseInstance)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/growstrong/NPanelGrowStrongGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }

    public void Onclick_Visit()
    {
        NGameMode gameMode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
        {
            gameMode = NGameManager.sm_GameManager.GetGameMode();
        }

        if (RepeatCheck(gameMode, "ChangeToVisit") == false)
        {
            return;
        }

        ChangeToVisit();
    }

    /// <summary>
    /// Only Challenge and PvPFriend have a visit; an opponent with m_Seq 0 gets the
    /// ERROR_VISIT_BOT_CANT_VISIT message. Otherwise, the session's current stage is set to the
    /// mode's scene and pushed, then Process_Visit runs as a coroutine on the session, so it is not
    /// tied to this component's lifetime.
    /// </summary>
    public void ChangeToVisit()
    {
        if (NRepeatGameInven.sm_Instance != null)
            NRepeatGameInven.sm_Instance.StopRepeatGame();

        switch (NGameManager.sm_GameManager.GetGameMode())
        {
            case NGameMode.Challenge:
                if (NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo != null && NSession.sm_Session != null)
                {
                    if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_Seq == 0)
                    {
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_BOT_CANT_VISIT"));
                        return;
                    }
                    NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Challenge;
                    NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_Visit(NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_Seq, NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_NickName, TroopType.Troop_Pvp));
                }
                break;
            case NGameMode.PvPFriend:
                if (NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo != null && NSession.sm_Session != null)
                {
                    if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_Seq == 0)
                    {
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_BOT_CANT_VISIT"));
                        return;
                    }
                    NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Friend;
                    NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_Visit(NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_Seq, NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_NickName, TroopType.Troop_Pvp));
                }
                break;
            default:
                break;
        }
    }

    public void EndChallengeContinue_Repeat()
    {
        NStageInstance.sm_Instance.SendStartPvpGame(true);
    }

    /// <summary>
    /// Returns true at once when no repeat run is active for the given mode. During a run it
    /// returns IsStopOptionSatisfaction, and when that is false it also opens a yes/no box whose
    /// NEventDelegate calls callMethed on this component. For example, OnClick_NextStage passes
    /// "ChangeToNext": the false result cancels the click, and a later Yes runs ChangeToNext, which
    /// stops the repeat run.
    /// </summary>
    public bool RepeatCheck(NGameMode mode, string callMethed)
    {
        if(NRepeatGameInven.sm_Instance != null && NRepeatGameInven.sm_Instance.IsRepeatGame(mode) == true)
        {            
            bool isRst = NRepeatGameInven.sm_Instance.IsStopOptionSatisfaction;

            if (isRst == false)
            {
                NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Adventure_OffContinue"), new NEventDelegate(this, callMethed));
            }

            return isRst;
        }

        return true;
    }
}
