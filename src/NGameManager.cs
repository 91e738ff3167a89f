using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGameManager : NManagerBase
{
    public static NGameManager sm_GameManager = null;

    public bool IsGod { get; set; }

    public NGameState m_GameState;
    public NMainCamera m_MainCamera;
    protected Material m_BackupSkyMtrl = null;

    public GameObject m_StageProb = null;                   // 게임 작업다할때까지 그냥 둔다
    public GameObject[] m_RandFootStepEffects = null;

    [HideInInspector]
    public int m_GameContinue;

    protected float m_MonopolyTime;                         // 독점적 시간
    public List<NPlayer> m_MonopolyPlayerList;
    public List<NZeroTimeUpdater> m_MonopolyObjList;

    protected float m_SkillWaitTime;                        // 스킬 대기 시간: 스킬 시작해서 워프하기 전까지 대기 시간
    protected float m_IntroWaitTime;
    protected float m_HiperAccelerationTime;                // hiper acceleration Time

    public float m_fPlayTime { get; set; }

    public enum NSkipCutScene
    {
        None,
        ResumeGame,
        SkipCutScene
    }

    protected NSkipCutScene m_SkipCutScene;                             // skip 컷신
    protected bool m_SkipWaveSpawn;                                     // skip웨이브 관련
    protected bool m_ExistWaveClearCutScene;                            // 웨이브 클리어 컷신 유무

    private bool m_ShowStageProb;                                       // 스테이지 프랍 보여줌 유무

    [HideInInspector]
    public int m_SkillPresentLeftCnt;
    [HideInInspector]
    public int m_SkillPresentRightCnt;

    public class NFadeSceneObj
    {
        public GameObject m_Obj;
        public List<Color> m_BackUpColorList = new List<Color>();
    }

    public class NFadeSceneData
    {
        public bool m_Active;
        public int m_FadeStep;
        public float m_ProcTime;

        public float m_ToPos;
        public float m_ToLightFactor;

        public float m_FadeInTime;
        public float m_FadeOutTime;
        public float m_FadeHoldTime;

        // Scene 처리
        public bool m_Dirty_StageObj = true;
        public List<NFadeSceneObj> m_StageObjList = new List<NFadeSceneObj>();

        // Spawn 처리
        public bool m_Dirty_SpawnObj = true;
        public List<NFadeSceneObj> m_SpawnObjList = new List<NFadeSceneObj>();
    }

    public class NGameTimeScaleData
    {
        // 0 inactive, 1 In, 2 Hold, 3 Out
        public int m_GameTimeScaleStep;

        public float m_Duraion;
        public float m_InRatio;
        public float m_OutRatio;

        public float m_FromTimeScale;
        public float m_ToTimeScale;
        public float m_ProcTime;

        public float m_BaseTimeScale;
    }

    private NFadeSceneData m_FadeSceneData = new NFadeSceneData();

    private NGameTimeScaleData m_GameTimeScaleData = new NGameTimeScaleData();

    public bool IsFadeScene()
    {
        return m_FadeSceneData.m_Active;
    }

    public float MonopolyTime
    {
        get { return m_MonopolyTime; }
    }
    
    public float SkillWaitTime
    {
        get { return m_SkillWaitTime; }
        set { m_SkillWaitTime = value; }
    }

    public float IntroWaitTime
    {
        get { return m_IntroWaitTime; }
    }

    public float HiperAccelerationTime
    {
        get { return m_HiperAccelerationTime; }
        set { m_HiperAccelerationTime = value; }
    }

    public NGameManager.NSkipCutScene SkipCutScene
    {
        get { return m_SkipCutScene; }
        set { m_SkipCutScene = value; }
    }

    public bool SkipWaveSpawn
    {
        get { return m_SkipWaveSpawn; }
        set { m_SkipWaveSpawn = value; }
    }

    public bool ExistWaveClearCutScene
    {
        get { return m_ExistWaveClearCutScene; }
    }
    
    public bool IsShowStageProb()
    {
        return m_ShowStageProb;
    }

    public override bool IsChatNoticeView
    {
        get
        {
            switch (m_GameState)
            {
                case NGameState.NGameState_BattleBegin:
                case NGameState.NGameState_BattleEnd:
                case NGameState.NGameState_SpawnTroop:
                    {
                        // 대화 창 안 띄우도록.
                        return true;
                    }
            }

            return false;
        }
    }

    public Dictionary<uint, KillInfo> m_kill_counter = new Dictionary<uint, KillInfo>();
    public class KillInfo
    {
        public uint card_index = 0;
        public UInt16 card_class = 0;
        public UInt16 count = 0;
    }

    protected int m_PvpSkillOrderMax = 0;
    protected int m_PvpUltiOrderMax = 0;

    public int PvpSkillOrderMax
    {
        get { return m_PvpSkillOrderMax; }
        set { m_PvpSkillOrderMax = value; }
    }
    public int PvpUltiOrderMax
    {
        get { return m_PvpUltiOrderMax; }
        set { m_PvpUltiOrderMax = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        sm_GameManager = this;

        List<NPlayer> listPlayer = new List<NPlayer>();
        List<NZeroTimeUpdater> listObj = new List<NZeroTimeUpdater>();

        m_kill_counter.Clear();
        m_fPlayTime = 0.0f;
    }

    protected override void Start()
    {
        base.Start();

        if (GetGameMode() == NGameMode.Invade)
        {
            m_fPlayTime = (float)NConstantsCS.InvadeDefine.INVADE_GAME_LIMIT_TIME;
        }

        if (GetGameMode() != NGameMode.GameView)
        {
            NLoadingBlockGui.OpenLoadingBlockGui(string.Empty);
        }
        
        IsGod = false;
        m_GameContinue = 1;

        if (NCheatManager.sm_Instance != null)
        {
            NCheatManager.sm_Instance.RerunToggleCommand();
        }

        SetCurrentStage(NSceneStage.SceneStage_Game);

        if (m_StageProb != null)
        {
            Renderer[] arrRenderer = m_StageProb.GetComponentsInChildren<Renderer>();
            foreach (Renderer outRend in arrRenderer)
            {
                if (outRend == null)
                    continue;

                if (outRend.material != null && outRend.material.HasProperty("_RimColor"))
                {
                    outRend.material.SetColor("_RimColor", m_SceneRimColor);
                }
            }
        }

        m_ShowStageProb = true;
        if (NGameOption.sm_Instance != null)
        {
            NGameOption.sm_Instance.Acceleration = NConfigManager.GameAcceleration;
            NGameOption.sm_Instance.AutoSkill = NConfigManager.GameAuto;

            NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();
        }

        if (NStageInstance.sm_Instance != null)
        {
            if (NStageInstance.sm_Instance.TryGameData.m_TryGameState == NTryGameData.NTryGameState.TryGameState_StartCutScene || NStageInstance.sm_Instance.TryGameData.m_TryGameState == NTryGameData.NTryGameState.TryGameState_ClearCutScene)
            {
                SetGameState(NGameState.NGameState_CutScene);
            }
            else
            {
                if (m_GameState != NGameState.NGameState_None)
                {
                    SetGameState(m_GameState);
                }
            }
        }
        else
        {
            if (m_GameState != NGameState.NGameState_None)
            {
                SetGameState(m_GameState);
            }
        }

        m_ExistWaveClearCutScene = GetWaveClearCutScene();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_GameManager = null;

        NSession.TimeScale = 1.0f;
        if (NSession.sm_Session)
        {
            NSession.sm_Session.RemoveSceneStage(NSceneStage.SceneStage_Game);
        }

#if UNITY_EDITOR
        // 이거 아무래도 값이 안들어가는 문제가 있기때문에..
        if (NDataManager.sm_Instance != null)
        {
            NDataManager.sm_Instance.CommitChache();
        }
#endif
    }

    public override void SetMainMusic()
    {
        if (m_SkipCutScene == NSkipCutScene.None)
        {
            NCutSceneData curWaveCutSceneData = GetWaveCutScene();
            if (curWaveCutSceneData != null)
            {
                if (curWaveCutSceneData.m_RecoverBgm == true)
                    return;
            }
        }

        base.SetMainMusic();
    }

    public void AddSkillPresent(int add, NTeamFlag teamFlag)
    {
        if (teamFlag == NTeamFlag.User)
        {
            m_SkillPresentLeftCnt += add;
        }
        else
        {
            m_SkillPresentRightCnt += add;
        }
    }

    protected NCutSceneData GetWaveCutScene()
    {
        if (NStageInstance.sm_Instance == null)
            return null;

        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        if(stageData != null && NEnemyManager.sm_Instance.m_WaveIndex < stageData.m_SpawnWaveTroopList.Count &&
            stageData.m_SpawnWaveTroopList[NEnemyManager.sm_Instance.m_WaveIndex].m_WaveCutSceneData != null)
        {
            bool showStory = true;
            if (NStageInstance.sm_Instance != null)
            {
                showStory = NStageInstance.sm_Instance.TryGameData.m_ShowStory;
            }

            NCutSceneData returnCutSceneData = stageData.m_SpawnWaveTroopList[NEnemyManager.sm_Instance.m_WaveIndex].m_WaveCutSceneData;

            if (returnCutSceneData.m_CardGroupList != null && returnCutSceneData.m_CardGroupList.Length > 0)
            {
                foreach (int iGroupKey in returnCutSceneData.m_CardGroupList)
                {
                    // 그룹키가 0이라는건 그룹을 셋팅하지 않았다는것이다.
                    if (iGroupKey == 0)
                        continue;

                    NPlayer outPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(iGroupKey);
                    if (outPlayer == null)
                    {
                        showStory = false;
                        break;
                    }
                }
            }

            showStory = showStory && NStageInstance.sm_Instance.TryGameData.m_ShowStory;

            if (showStory)
            {
                return returnCutSceneData;
            }
        }

        return null;
    }

    // 스킬이 끝난후에!
    public virtual void ProcQueue()
    {
    }

    protected virtual void ProcGame()
    {
        if (m_MonopolyTime > 0.0f)
        {
            bool decTime = true;

            if (NGamePauseDlg.sm_Instance != null)          // 게임이 종료된경우
            {
                decTime = false;
            }

            if(decTime)
            {
                m_MonopolyTime -= NUtil.UnscaledDeltaTime();
            }

            if (IsUltimatePlaying())
            {
                m_MonopolyTime = 0.0f;
            }

            if (m_MonopolyTime <= 0.0f)
            {
                ClearMonopolyTime();
            }
        }

        if (m_SkillWaitTime > 0.0f)
        {
            m_SkillWaitTime -= NUtil.UnscaledGameDeltaTime();

            if (m_SkillWaitTime <= 0.0f)
            {
                m_SkillWaitTime = 0.0f;
            }
        }

        // 가속타임
        if (m_HiperAccelerationTime > 0.0f)
        {
            m_HiperAccelerationTime -= NUtil.UnscaledGameDeltaTime();

            if (m_HiperAccelerationTime < 0.0f)
            {
                m_HiperAccelerationTime = 0.0f;

                if (NGameOption.sm_Instance != null)
                {
                    NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();
                }
            }
        }

        if (m_IntroWaitTime > 0.0f)
        {
            m_IntroWaitTime -= NUtil.GameDeltaTime();

            if (m_IntroWaitTime <= 0.0f)
            {
                m_IntroWaitTime = 0.0f;

                if (m_GameState == NGameState.NGameState_IntroWave && NDeckManager.sm_Instance != null)
                {
                    NDeckManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.User, NEnemyManager.sm_Instance.m_WaveIndex, false);
                }
            }
        }

        // FadeScene
        Update_FadeScene();

        // GameTimeScale
        Update_GameTimeScaleData();

        // IntersectHero
        Update_IntersectHero();
    }

    public void SetMonopolyTimeScale(bool updateTime)
    {
        if (NGameOption.sm_Instance != null && NGameOption.sm_Instance.Acceleration)
        {
            float currAccel = NConstantsCS.GameSetting.Acceleration - NConstantsCS.GameSetting.DefAcceleration;
            NSession.TimeScale = NConstantsCS.GameSetting.MonopolyTimeScale + currAccel;

            if (updateTime)
                m_MonopolyTime = Mathf.Clamp(m_MonopolyTime - (m_MonopolyTime * currAccel), 0.0f, m_MonopolyTime);
        }
        else
        {
            NSession.TimeScale = NConstantsCS.GameSetting.MonopolyTimeScale;
        }
    }

    public void ClearMonopolyTime()
    {
        m_MonopolyTime = 0.0f;

        bool isTacticalSystem = false;

        if (NTacticalSystemGui.sm_Instance != null)
        {
            if(NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
            {
                isTacticalSystem = true;
            }
        }

        if(!isTacticalSystem)
        {
            if (NGameOption.sm_Instance != null)
            {
                NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();
            }
            else
            {
                NSession.TimeScale = 1.0f;
            }
        }

        foreach (NPlayer controllPlayer in m_MonopolyPlayerList)
        {
            if (controllPlayer != null)
            {
                controllPlayer.ClearZeroTimeUpdater();
            }
        }

        m_MonopolyPlayerList.Clear();

        foreach (NZeroTimeUpdater zeroTimeCtl in m_MonopolyObjList)
        {
            if (zeroTimeCtl != null)
            {
                zeroTimeCtl.ClearZeroTimeUpdater();
            }
        }

        m_MonopolyObjList.Clear();
    }

    protected override void Update()
    {
        base.Update();

        ProcGame();

        UpdateTime();
    }

    protected virtual void UpdateTime()
    {
        if (m_GameState > NGameState.NGameState_GameItemReward) return;

        if (GetGameMode() == NGameMode.Invade)
        {
            m_fPlayTime -= Time.unscaledDeltaTime;
        }
        else
        {
            if (NGamePauseDlg.sm_Instance != null) return;      // 게임이 종료된경우
            if (m_GameState != NGameState.NGameState_BattleBegin) return;
            if (IsUltimatePlaying()) return; 
            if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem()) return;
            if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying()) return;      // 튜토리얼 진행중.. 

            m_fPlayTime += NUtil.GameDeltaTime();
        }

        if (m_fPlayTime < 0.0f) m_fPlayTime = 0.0f;
        if (NSceneGameRootGui.sm_Instance != null)
        {
            NSceneGameRootGui.sm_Instance.SetTime(m_fPlayTime);
        }

        switch (GetGameMode())
        {
            case NGameMode.Adventure:
                {
                    if (Mathf.FloorToInt(m_fPlayTime) >= NConstantsCS.AdventureDefine.NADVENTURE_LIMIT_TIME && NDeckManager.sm_Instance.ProcEnable)
                    {
                        NDeckManager.sm_Instance.ForcePrepairNextWave();

                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_InGame_Over_LimitTime"), null);
                    }
                }
                break;
            case NGameMode.Raid:
                {
                    if (Mathf.FloorToInt(m_fPlayTime) >= NConstantsCS.Raid.RAID_GAME_LIMIT_TIME && NDeckManager.sm_Instance.ProcEnable)
                    {
                        NDeckManager.sm_Instance.ForcePrepairNextWave();
                    }
                }
                break;
            case NGameMode.Challenge:
                {
                    if (Mathf.FloorToInt(m_fPlayTime) >= NConstantsCS.Pvp.PVP_GAME_LIMIT_TIME)
                    {
                        Int64 deckTotalHp = 0;
                        Int64 enemyTotalHp = 0;

                        if (NDeckManager.sm_Instance)
                        {
                            deckTotalHp = NDeckManager.sm_Instance.GetTotalHp();
                        }

                        if (NEnemyManager.sm_Instance)
                        {
                            enemyTotalHp = NEnemyManager.sm_Instance.GetTotalHp();
                        }

                        if (deckTotalHp >= enemyTotalHp)
                        {
                            if (NEnemyManager.sm_Instance.ProcEnable)
                            {
                                NEnemyManager.sm_Instance.ForcePrepairNextWave();
                            }
                        }
                        else
                        {
                            if (NDeckManager.sm_Instance.ProcEnable)
                            {
                                NDeckManager.sm_Instance.ForcePrepairNextWave();
                            }
                        }    
                    }
                }
                break;
            case NGameMode.Invade:
                {
                    if (Mathf.FloorToInt(m_fPlayTime) <= 0)
                    {
                        if (NDeckManager.sm_Instance.ProcEnable)
                        {
                            NDeckManager.sm_Instance.ForceGameEnd();
                        }
                    }
                }
                break;
            case NGameMode.GuildWar:
                {
                    if (Mathf.FloorToInt(m_fPlayTime) >= NConstantsCS.GuildWarDefine.GUILD_WAR_LIMIT_TIME && NDeckManager.sm_Instance.ProcEnable)
                    {
                        NDeckManager.sm_Instance.ForcePrepairNextWave();
                    }
                }
                break;
        }
    }

    // 로딩 끝
    public virtual void OnLoadingComplete()
    {
        SetGameState(NGameState.NGameState_GameBegin);
    }

    // 이전화면
    public virtual void ChangePreStage()
    {
        if (IsScreenFadePresent())
            return;

        ChangeSceneNotify(NSession.sm_Session.PopSceneStage());
    }

    public void ChangeToLobby()
    {
        ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
    }

    public void ChangeToDailyDungeon()
    {
        ChangeSceneNotify(NSceneStage.SceneStage_Daily);
    }

    public virtual void OnGameExitGame()
    {
        CheckMD5();

        ClearBuffInst();
    }

    public virtual void ChangeToNext(bool clear)
    {
    }

    public NGameMode GetGameMode()
    {
        if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
        {
            return NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode;
        }

        return NGameMode.None;
    }

    public NSceneStage GetSceneStage()
    {
        NSceneStage sceneStage = NSceneStage.SceneStage_None;
        switch (GetGameMode())
        {
            case NGameMode.Adventure:
            case NGameMode.CrystalDungeon:
                sceneStage = NSceneStage.SceneStage_Aventure;
                break;
            case NGameMode.Raid:
                sceneStage = NSceneStage.SceneStage_Raid;
                break;
            case NGameMode.DailyDungeon:            // 데일리 던전
                sceneStage = NSceneStage.SceneStage_Daily;
                break;
            case NGameMode.Challenge:
            case NGameMode.PvPFriend:
                sceneStage = NSceneStage.SceneStage_Challenge;
                break;
            case NGameMode.GuildWar:
                sceneStage = NSceneStage.SceneStage_Guild;
                break;
            case NGameMode.Infinity:
            case NGameMode.Dragon:
                {
                    sceneStage = NSceneStage.SceneStage_InfiniteSelect;
                }
                break;
            case NGameMode.Story :
                {
                    sceneStage = NSceneStage.SceneStage_Story;
                }
                break;
            default:
                sceneStage = NSceneStage.SceneStage_Lobby;
                break;
        }

        return sceneStage;
    }

    public WealthType GetWealthByMode()
    {
        switch (GetGameMode())
        {
            case NGameMode.Adventure:
            case NGameMode.CrystalDungeon:
            case NGameMode.Quest:
            case NGameMode.Story:
                return WealthType.Crystal;
            case NGameMode.Challenge:
                return WealthType.Dagger;
            case NGameMode.Invade:
                return WealthType.Flag;
            case NGameMode.Infinity:
            case NGameMode.Dragon:
                return WealthType.LightKey;
            case NGameMode.DeathTemple:
                return WealthType.Skull;
            case NGameMode.RoadTrial:
                return WealthType.RedKey;
            default:
                return WealthType.None;
        }
    }

    public int GetStageIndex()
    {
        if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
        {
            return (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
        }

        return 0;
    }

    public void StopSync()
    {
        // .. 덱매니저에서 함수를 하나식 두는것이아니라 플레이어쪽으로 함수 ..변경
        // .. sunc와 무브멘드 막는게 나음
        if (NDeckManager.sm_Instance != null)
        {
            NDeckManager.sm_Instance.StopSync();
        }

        if (NEnemyManager.sm_Instance != null)
        {
            NEnemyManager.sm_Instance.StopSync();
        }
    }

    public void StopNave()
    {
        if (NDeckManager.sm_Instance != null)
        {
            NDeckManager.sm_Instance.StopNave();
        }

        if (NEnemyManager.sm_Instance != null)
        {
            NEnemyManager.sm_Instance.StopNave();
        }
    }

    public void DestroyDeckGauge()
    {
        if (NDeckManager.sm_Instance != null)
        {
            NDeckManager.sm_Instance.DestroyDeckGauge();
        }

        if (NEnemyManager.sm_Instance != null)
        {
            NEnemyManager.sm_Instance.DestroyDeckGauge();
        }
    }

    public IEnumerator SetGameStateCo(NGameState gameState, float waitTime)
    {
        if(waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        SetGameState(gameState);

        yield return null;
    }

    public virtual void SetGameState(NGameState gameState)
    {
        m_GameState = gameState;

        switch (m_GameState)
        {
            case NGameState.NGameState_GameBegin:
                OnGameState_GameBegin();
                break;
            case NGameState.NGameState_IntroStage:
                OnGameState_IntroStage();
                break;
            case NGameState.NGameState_IntroWave:
                OnGameState_IntroWave();
                break;
            case NGameState.NGameState_WaveCutScene:
                OnGameState_WaveCutScene();
                break;
            case NGameState.NGameState_WaveClearCutScene:
                OnGameState_WaveClearCutScene();
                break;
            case NGameState.NGameState_CutScene:
                OnGameState_CutScene();
                break;
            case NGameState.NGameState_BattleBegin:
                OnGameState_BattleBegin();
                break;
            case NGameState.NGameState_BattleEnd:
                OnGameState_BattleEnd();
                break;
            case NGameState.NGameState_SpawnTroop:
                OnGameState_SpawnTroop();
                break;
            case NGameState.NGameState_GameClear:
                OnGameState_GameClear();
                break;
            case NGameState.NGameState_GameItemReward:
                OnGameState_GameItemReward();
                break;
            case NGameState.NGameState_GameReward:
                OnGameState_GameReward();
                break;
            case NGameState.NGameState_GameOverWait:
                OnGameState_GameOverWait();
                break;
            case NGameState.NGameState_GameOver:
                OnGameState_GameOver();
                break;
            case NGameState.NGameState_WaitFor:
                OnGameState_WaitFor();
                break;
            case NGameState.NGameState_GameFail:
                OnGameState_GameFail();
                break;
            case NGameState.NGameState_GameEnd:
                OnGameState_GameEnd();
                break;
        }

        if (NSceneGameRootGui.sm_Instance != null)
        {
            NSceneGameRootGui.sm_Instance.OnNotify_GameState(m_GameState);
        }

        if (m_GameState != NGameState.NGameState_IntroWave)
        {
            if (NDeckManager.sm_Instance != null)
            {
                NDeckManager.sm_Instance.OnEmotion_GameState(m_GameState);
            }

            if (NEnemyManager.sm_Instance != null)
            {
                NEnemyManager.sm_Instance.OnEmotion_GameState(m_GameState);
            }
        }
    }

    public NGameState GetGameState()
    {
        return m_GameState;
    }

    public virtual void OnGameState_GameBegin()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.Init();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.Init();
        }

        if (NStageInstance.sm_Instance)
        {
            NStageInstance.sm_Instance.ApplyGameStart();
        }

        if (NAntiCheaterManager.sm_Instance != null && NSession.sm_Session != null)
        {
            NAntiCheaterManager.sm_Instance.ResetProcTime(NSession.sm_Session.GetServerTimeNow());
        }

        if (NGameOption.sm_Instance)
        {
            NGameOption.sm_Instance.GamePause = false;
        }
    }

    public virtual void OnGameState_IntroStage()
    {
    }

    public virtual void OnGameState_WaveCutScene()
    {
    }

    public virtual void OnGameState_WaveClearCutScene()
    {
    }

    public virtual void OnGameState_CutScene()
    {
    }

    protected void CheckMD5()
    {
        if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.m_HackCheck == true)
        {
            NStageInstance.sm_Instance.TryGameData.m_HackCheck = false;

            if (NSession.sm_Session != null)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_BattleCheck());
            }
        }
    }

    public virtual void OnGameState_IntroWave()
    {
        CheckMD5();

        ClearTurnQueue();               // 스킬예약 확인 
        CancelSkill();  
        ClearPlayerSkillReserve();
        ClearUltimate();

        ShowStageProb(true);

        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ShowPlayerModel(true);
            NDeckManager.sm_Instance.SetCollider(true);
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ShowPlayerModel(true);
            NEnemyManager.sm_Instance.SetCollider(true);
        }
    }

    public virtual void OnGameState_BattleBegin()
    {
        if (NDeckManager.sm_Instance != null)
        {
            NDeckManager.sm_Instance.InitWave();
        }

        if (NEnemyManager.sm_Instance != null)
        {
            NEnemyManager.sm_Instance.InitWave();

            NSpawnTroopData curWaveTroopData = null;       // 현 waveskill가 있는지를 체크
            NStageData curStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

            int _WaveIndex = NEnemyManager.sm_Instance.m_WaveIndex;
            if(curStageData.m_GameMode == NGameMode.DeathTemple)
            {
                _WaveIndex = 0;
            }

            if (curStageData != null && _WaveIndex < curStageData.m_SpawnWaveTroopList.Count)
            {
                curWaveTroopData = curStageData.m_SpawnWaveTroopList[_WaveIndex];
            }

            if(curWaveTroopData != null)
            {
                NEnemyManager.sm_Instance.m_PurposeValue = curWaveTroopData.m_PurposeValue;
            }
        }

        if (NDeckManager.sm_Instance != null)
        {
            NDeckManager.sm_Instance.BattleBegin();
        }

        if (NEnemyManager.sm_Instance != null)
        {
            NEnemyManager.sm_Instance.BattleBegin();
        }
    }

    public virtual void OnGameState_BattleEnd()
    {
        if (NDeckManager.sm_Instance != null)
        {
            NDeckManager.sm_Instance.BattleEnd();
        }

        if (NEnemyManager.sm_Instance != null)
        {
            NEnemyManager.sm_Instance.BattleEnd();
        }

        ClearExpireBuffInst();
        ClearBuffInst(true);

        ClearUltimate();
        ClearLoopSkill();
    }

    public virtual void OnGameState_SpawnTroop()
    {
    }

    public virtual void OnGameState_GameClear()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.SetObjActivePlayer(true);
        }

        ClearTurnQueue();
        CancelSkill();  
        ClearPlayerSkillReserve();
        ClearAiAndUltimate(true);

        ClearBuffInst();

        ShowStageProb(true);                 // 완료화면에서 프랍보여줌

        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ShowPlayerModel(true);
            NDeckManager.sm_Instance.SetCollider(true);
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ShowPlayerModel(true);
            NEnemyManager.sm_Instance.SetCollider(true);
        }

        DestroyDeckGauge();
        
        if (NSceneGameRootGui.sm_Instance != null)
        {
            NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(false);
            NSceneGameRootGui.sm_Instance.ShowGameDragTacticalGroup(false);
        }

        if (NAntiCheaterManager.sm_Instance != null && NSession.sm_Session)
        {
            NAntiCheaterManager.sm_Instance.CheckSpeedHack(NSession.sm_Session.GetServerTimeNow());
        }
    }

    public virtual void OnGameState_GameItemReward()
    {
    }

    public virtual void OnGameState_GameReward()
    {
    }

    public virtual void OnGameState_GameOverWait()
    {
    }

    public virtual void OnGameState_GameOver()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.SetObjActivePlayer(true);
        }

        ShowStageProb(true);
    }

    public virtual void OnGameState_WaitFor()
    {
    }

    public virtual void OnGameState_GameFail()
    {
    }

    public virtual void OnGameState_GameEnd()
    {
    }

    public IEnumerator SetGameGuiCo(float waitTime, string guiPath)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        SetGameGui(guiPath);

        yield return null;
    }

    public IEnumerator SetGameGuiCo(float waitTime, GameObject guiRes)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        SetGameGui(guiRes);

        yield return null;
    }

    public void SetGameGui(string guiResPath)
    {
        if (string.IsNullOrEmpty(guiResPath))
            return;

        GameObject go = AssetLoader.LoadAsset<GameObject>(guiResPath, true);
        if (go != null)
        {
            SetGameGui(go);
        }
    }

    public void AddGameGui(GameObject guiRes)
    {
        if(NSceneGameRootGui.sm_Instance != null)
        {
            NSceneGameRootGui.sm_Instance.AddGameGui(guiRes);
        }
        else
        {
            Debug.Log("NGameManager::AddGameGui::NSceneGameRootGui cant find.");
            return;
        }
    }

    public void SetGameGui(GameObject guiRes)
    {
        GameObject goSceneGameRootGui = null;
        if (NSceneGameRootGui.sm_Instance != null)
        {
            goSceneGameRootGui = NSceneGameRootGui.sm_Instance.SetGameGui(guiRes);
        }
        else
        {
            Debug.Log("NGameManager::SetGameGui::NSceneGameRootGui cant find.");
            return;
        }
    }

    public virtual void ClearTurnQueue(NPlayer nPlayer)
    {
    }

    public virtual void ClearTurnQueue()
    {
    }

    public virtual void AddTurnQueue(NPlayer queuePlayer, NSkillData skillData)
    {
        Debug.Log("AddTurnQueue::should be inherity");
    }

    private GameObject GetStageProb()
    {
        return m_StageProb;
    }

    public GameObject GetSpawnRoot()
    {
        if (NCineConfig.sm_Instance != null)
        {
            return NCineConfig.sm_Instance.m_SpawnRoot;
        }

        return null;
    }

    private GameObject GetOutSpawnRoot()
    {
        if (NCineConfig.sm_Instance != null)
        {
            return NCineConfig.sm_Instance.m_OutSpawnRoot;
        }

        return null;
    }

    public void ShowStageProb(bool show)
    {
        m_ShowStageProb = show;

        GameObject goProb = GetStageProb();
        if (goProb != null)
        {
            goProb.gameObject.SetActive(show);
        }

        GameObject goSpawn = GetSpawnRoot();
        if (goSpawn != null)
        {
            goSpawn.gameObject.SetActive(show);
        }

        if (show)
        {
            if (m_BackupSkyMtrl != null)
            {
                RenderSettings.skybox = m_BackupSkyMtrl;
            }
        }
        else
        {
            if (RenderSettings.skybox != null)
            {
                m_BackupSkyMtrl = RenderSettings.skybox;
            }

            RenderSettings.skybox = null;
        }
    }

    // 데미지 추가 
    public void AddVitalDeal(NPlayer attPlayer, NVitalDealType vitalDealType, NPlayer nPlayer, int dealValue)
    {
        if (m_UiCam == null || nPlayer == null || dealValue == 0)
            return;

        if (NSceneGameRootGui.sm_Instance != null && !NSceneGameRootGui.sm_Instance.ShowGameGui)
            return;

        if (m_GameState >= NGameState.NGameState_GameItemReward)
            return;

        // 이벤트 데미지 존재 ==> 해당 데미지에 합쳐 그려준다.
        NAttribute attr = attPlayer != null ? attPlayer.Attribute : NAttribute.None;
			
        if(m_UiCam != null)
        {
            for (int i = 0; i < m_UiCam.transform.childCount; i++)
            {
                NGameDamageGui dmgGui = m_UiCam.transform.GetChild(i).GetComponent<NGameDamageGui>();
                if (dmgGui != null && dmgGui.ProcTime <= 0.2f && dmgGui.m_AttachObj == nPlayer.gameObject && dmgGui.VitalDealType == vitalDealType && dmgGui.Attr == attr || // .. 효과를 동일한 attr만 처리
                   dmgGui != null && dmgGui.m_AttachObj == nPlayer.gameObject && dmgGui.VitalDealType == NVitalDealType.Recover && vitalDealType == NVitalDealType.Recover)
                {
                    dmgGui.Damage += dealValue;

                    return;
                }
            }
        }
        
		GameObject outDamage = null;
		
		switch (vitalDealType)
        {
            case NVitalDealType.CriticalDamage:
                {
                    outDamage = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NVitalCriDamagePreFab.prefab", true);
                }
                break;
            default:
                {
                    outDamage = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NVitalNorDamagePreFab.prefab", true);
                }
                break;
        }

        // .. 에 상성정보가 있는가를 체크
        Int16 synastry = attPlayer != null && nPlayer != null ? NPlayer.NSynastry(attPlayer.Attribute, nPlayer.Attribute) : (Int16)0;

		Color textColorTop = Color.white;
		Color textColorBottom = Color.black;

		Color cColorTop = NGUIMath.HexToColor(0xffffffff);
		Color cColorBot = NGUIMath.HexToColor(0xc8c8c8ff);

		switch (vitalDealType)
		{
		case NVitalDealType.Recover:
			{
				attr = NAttribute.None;
				synastry = 0;

				textColorBottom = NGUIMath.HexToColor(0x123600ff);
				textColorTop = NGUIMath.HexToColor(0x2de400ff);
			}
			break;
		case NVitalDealType.CriticalDamage:
		{
			textColorBottom = NGUIMath.HexToColor(0x602a00ff);			// 도트 명도 50 -> 45
			textColorTop = NGUIMath.HexToColor(0xff8000ff);
			cColorTop = NGUIMath.HexToColor(0xff6f00ff);
			cColorBot = NGUIMath.HexToColor(0xff0000ff);
		}
			break;
		case NVitalDealType.Static :
		{
			attr = NAttribute.None;
			synastry = 0;

			textColorBottom = NGUIMath.HexToColor(0x9f9f9fff);
			textColorTop = NGUIMath.HexToColor(0xffffffff);
			cColorTop = NGUIMath.HexToColor(0xffffffff);
			cColorBot = NGUIMath.HexToColor(0x9f9f9fff);
		}
			break;
		default:
            {
                // .. update color scheme
                if (attPlayer != null)
                {
                    switch (attPlayer.Attribute)
                    {
                        case NAttribute.Fire:
                            if (synastry == 1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0xffed00ff);
                                textColorTop = NGUIMath.HexToColor(0xff0000ff);
                            }
                            else if (synastry == -1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0x5c0000ff);
                                textColorTop = NGUIMath.HexToColor(0x870000ff);
                            }
                            else
                            {
                                textColorBottom = NGUIMath.HexToColor(0x5c0000ff);
                                textColorTop = NGUIMath.HexToColor(0xff0000ff);
                            }
                            break;
                        case NAttribute.Water:
                            if (synastry == 1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0xffed00ff);
                                textColorTop = NGUIMath.HexToColor(0x00ffffff);
                            }
                            else if (synastry == -1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0x006565ff);
                                textColorTop = NGUIMath.HexToColor(0x009c9cff);
                            }
                            else
                            {
                                textColorBottom = NGUIMath.HexToColor(0x006565ff);
                                textColorTop = NGUIMath.HexToColor(0x00ffffff);
                            }
                            break;
                        case NAttribute.Wind:
                            if (synastry == 1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0xffed00ff);
                                textColorTop = NGUIMath.HexToColor(0x00ff80ff);
                            }
                            else if (synastry == -1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0x005229ff);
                                textColorTop = NGUIMath.HexToColor(0x008945ff);
                            }
                            else
                            {
                                textColorBottom = NGUIMath.HexToColor(0x005229ff);
                                textColorTop = NGUIMath.HexToColor(0x00ff80ff);
                            }
                            break;
                        case NAttribute.Earth:
                            if (synastry == 1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0xffed00ff);
                                textColorTop = NGUIMath.HexToColor(0xff8000ff);
                            }
                            else if (synastry == -1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0x6d36a0ff);
                                textColorTop = NGUIMath.HexToColor(0x874400ff);
                            }
                            else
                            {
                                textColorBottom = NGUIMath.HexToColor(0x6d36a0ff);
                                textColorTop = NGUIMath.HexToColor(0xff8000ff);
                            }
                            break;
                        case NAttribute.Dark:
                            if (synastry == 1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0xffed00ff);
                                textColorTop = NGUIMath.HexToColor(0xcc00ffff);
                            }
                            else if (synastry == -1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0x500063ff);
                                textColorTop = NGUIMath.HexToColor(0x9500baff);
                            }
                            else
                            {
                                textColorBottom = NGUIMath.HexToColor(0x500063ff);
                                textColorTop = NGUIMath.HexToColor(0xcc00ffff);
                            }
                            break;
                        case NAttribute.Light:
                            if (synastry == 1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0xffed00ff);
                                textColorTop = NGUIMath.HexToColor(0xffcc80ff);
                            }
                            else if (synastry == -1)
                            {
                                textColorBottom = NGUIMath.HexToColor(0x4f3f27ff);
                                textColorTop = NGUIMath.HexToColor(0x9a7b4dff);
                            }
                            else
                            {
                                textColorBottom = NGUIMath.HexToColor(0x4f3f27ff);
                                textColorTop = NGUIMath.HexToColor(0xffcc80ff);
                            }
                            break;
                        case NAttribute.Super:
                            textColorBottom = NGUIMath.HexToColor(0x5c5c5cff);
                            textColorTop = NGUIMath.HexToColor(0xc8c8c8ff);
                            break;
                    }
                }
            }
            break;
		}

		if (outDamage != null)
        {
			
			GameObject go = NGuiBase.AddChild(m_UiCam.gameObject, outDamage, false);
			NGameDamageGui comp = go.GetComponent<NGameDamageGui>();
			
            if (comp != null)
            {

				comp.Damage = dealValue;
				comp.Attr = attr;
                comp.Synastry = synastry == 1;
                comp.VitalDealType = vitalDealType;

                if (comp.m_TxDamage != null)
                {
                    comp.m_TxDamage.color = textColorTop;
                    comp.m_TxDamage.effectColor = textColorBottom;
					comp.m_TxDamage.gradientTop = cColorTop;
					comp.m_TxDamage.gradientBottom = cColorBot;
                    
                    if (synastry == 1)
                    {
                        comp.m_TxDamage.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }
                    else if (synastry == -1)
                    {
                        comp.m_TxDamage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    else
                    {
                        comp.m_TxDamage.transform.localScale = Vector3.one;
                    }
                }

                comp.m_AttachObj = nPlayer.gameObject;
            }

            // 플레이어 아이콘 겹침 방지를 위해 높이를 올린다.
            int cnt = 0;
            if (m_UiCam != null)
            {
                for (int i = 0; i < m_UiCam.transform.childCount; i++)
                {
                    NGameDamageGui dmgGui = m_UiCam.transform.GetChild(i).GetComponent<NGameDamageGui>();
                    if (dmgGui != null && dmgGui != comp && dmgGui.m_AttachObj == nPlayer.gameObject)
                    {
                        cnt++;
                    }
                }
            }

            if (comp != null)
            {
                comp.m_Offset.y += cnt * 0.2f;
            }
        }
    }

    public void AddGameLog(string strLog)
    {
        if (NSceneGameRootGui.sm_Instance != null && !NSceneGameRootGui.sm_Instance.ShowGameGui)
            return;

        GameObject gameLogPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NGameLogPreFab.prefab", true);
        if(gameLogPrefab == null)
        {
            Debug.Log("not exist bundle/gui/ingame/NGameLogPreFab.prefab");
        }

        if (gameLogPrefab != null)
        {
            GameObject go = PushDialog(gameLogPrefab);
            if (go != null)
            {
                NGameLog comp = go.GetComponent<NGameLog>();
                if (comp != null)
                {
                    if (comp.m_txLog != null)
                    {
                        comp.m_txLog.text = strLog;
                    }
                }
            }
        }
    }

    protected virtual void SetVictoryCamera()
    {
    }

    public virtual void SetBattleEnable(bool pause)
    {
    }

    public virtual void BackUpRecoverTransform()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.BackUpRecoverTransform();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.BackUpRecoverTransform();
        }
    }

    // 회전값을 설정하여 넘겨준다.
    public virtual Quaternion GetHeadingRotate(int waveIdx, bool inverse)
    {
        Vector3 spawnSpotPos = Vector3.zero;
        Vector3 deckSpotPos = Vector3.zero;

        if (NEnemyManager.sm_Instance != null)
        {
            spawnSpotPos = NEnemyManager.sm_Instance.GetSpotPos(waveIdx);
        }

        if (NDeckManager.sm_Instance != null)
        {
            deckSpotPos = NDeckManager.sm_Instance.GetSpotPos(waveIdx + 1);     // 예약된건 각각 1이 12시 방향이다
        }

        Vector3 heading = Vector3.forward;

        if (inverse)
        {
            heading = deckSpotPos - spawnSpotPos;
        }
        else
        {
            heading = spawnSpotPos - deckSpotPos;
        }

        // 만일 timing 문제가 여기서 발생하면 spawnpoint가 초기화됬는지 확인
        return Quaternion.LookRotation(heading, Vector3.up);
    }

    public virtual bool IsTurnQueueAction()
    {
        bool bRet = false;

        if (NDeckManager.sm_Instance != null)
        {
            if (NDeckManager.sm_Instance.IsQueueAction())
            {
                bRet = true;
            }
        }

        if (NEnemyManager.sm_Instance != null)
        {
            if (NEnemyManager.sm_Instance.IsQueueAction())
            {
                bRet = true;
            }
        }

        if (m_MonopolyTime > 0)
        {
            bRet = true;
        }

        // 메커니컬 예약근거 ==> 진행하도록 바꿔야함 ... [텍티컬 예약체크 도.. 바뀜]
        if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.TacticalMode != NTacticalSystemGui.NTacticalMode.Select_None)
        {
            bRet = true;
        }
    	
        return bRet;
    }

    public int GetClassPlayer(NPlayer player)
    {
        int curWaveIndex = 0;
        if (NEnemyManager.sm_Instance != null)
        {
            curWaveIndex = NEnemyManager.sm_Instance.m_WaveIndex;
        }

        int _randomTroopNo = 0;
        if (NSession.sm_Session != null)
        {
            _randomTroopNo = NSession.sm_Session.GetRandTroop(curWaveIndex);
        }

        NTroopData curTroopData = NDataManager.sm_Instance.FindTroopData(_randomTroopNo);
        if (curTroopData != null && curTroopData.m_CardList != null)
        {
            for (int i = 0; i < curTroopData.m_CardList.Length; i++)
            {
                if (curTroopData.m_CardList[i] == player.CardInst.CardData.m_CardIndex)
                {
                    if (curTroopData.m_ClassList != null)
                    {
                        if (i < curTroopData.m_ClassList.Length)
                        {
                            return (int)curTroopData.m_ClassList[i];
                        }
                    }
                }
            }
        }

        return 0;
    }

    public NPlayer GetPlayerByClass(int classId)
    {
        int curWaveIndex = 0;
        if (NEnemyManager.sm_Instance != null)
        {
            curWaveIndex = NEnemyManager.sm_Instance.m_WaveIndex;
        }

        int _randomTroopNo = 0;
        if (NSession.sm_Session != null)
        {
            _randomTroopNo = NSession.sm_Session.GetRandTroop(curWaveIndex);
        }

        NTroopData curTroopData = NDataManager.sm_Instance.FindTroopData(_randomTroopNo);
        if (curTroopData != null && curTroopData.m_ClassList != null)
        {
            for (int i = 0; i < curTroopData.m_ClassList.Length; i++)
            {
                if (curTroopData.m_ClassList[i] == classId)
                {
                    if (curTroopData.m_CardList != null)
                    {
                        if (i < curTroopData.m_CardList.Length)
                        {
                            return NEnemyManager.sm_Instance.FindPlayerByCardIndex(curTroopData.m_CardList[i]);
                        } 
                    }
                }
            }
        }

        return null;
    }

    protected virtual void ThinkAi()
    {
    }

    protected virtual void UpdateAi()
    {
    }

    protected virtual void PushBossVitalGui(string path)
    {
        NPlayer bossPlayer = GetPlayerByClass(7);
        if (bossPlayer == null)
            return;

        GameObject go = PushDialog(path);
        if (go != null)
        {
            NDeckInfoGui comp = go.GetComponent<NDeckInfoGui>();
            if (comp != null)
            {
                comp.SetAttachPlayer(bossPlayer);
            }
        }
    }

    public virtual void OnNotify_OnSkill(NPlayer nPlayer, NSkillData skillData, CinemaDirector.Cutscene cutScene)
    {
        if (nPlayer == null || skillData == null)
            return;

        bool isActiveSkill = nPlayer.m_Ai.IsUltimateSkill(skillData);

        // 스킬에 따른 게임 대기 시간: 스킬의 끝을 알리면 좋지만 지속적인 업데이트는 부하 요인이니 시간으로 처리하도록 한다
        if (cutScene != null)
        {
            if (isActiveSkill)
            {
                m_SkillWaitTime = cutScene.Duration;
            }
            else
            {
                m_SkillWaitTime = 0.4f;
            }
        }

        // skill 사용시 꺼준다
        if (isActiveSkill && NSceneGameRootGui.sm_Instance != null)
        {
            if (NSceneGameRootGui.sm_Instance.m_TgTactical != null && NSceneGameRootGui.sm_Instance.m_TgTactical.value == true)
            {
                NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;       // 원래 필요없지만 안정성을 위해 처리
            }
        }

        // 유저 액티브 스킬: nsguihelpbox에 사용하는 스킬 이미지를 변경하도록 내보냄
        bool notifyActiveUse = false;
        if (!isActiveSkill && nPlayer.m_Ai != null)
        {
            if (nPlayer.m_Ai.IsActiveSkill(skillData))
            {
                if (nPlayer.TeamFlag == NTeamFlag.User)
                {
                    notifyActiveUse = true;
                }                
            }
        }

        bool notifySkillPresent = true;
        if (nPlayer.m_Ai.AniState_Integer("skill_Idx") != (int)skillData.m_Mecanim0)
        {
            notifySkillPresent = false;
            notifyActiveUse = false;
        }

        float zeroTimeDuration = 0.0f;
        if (notifyActiveUse)
        {
            zeroTimeDuration = NConstantsCS.GameSetting.SkillMonopolyTime;
        }  

        // 시간 정지 
        if (zeroTimeDuration > 0.0f)
        {
            m_MonopolyTime = zeroTimeDuration;

            SetMonopolyTimeScale(true);

            nPlayer.StartZeroTimeUpdater();

            m_MonopolyPlayerList.Add(nPlayer);
        }
        
        // 스킬 시작
        if (isActiveSkill)
        {
            nPlayer.ClearFade();

            // 쉐이더만 복구
            nPlayer.RecoverShader();
            nPlayer.RecoverColor();

            // zeroTime
            if (m_MonopolyTime > 0)
            {
                ClearMonopolyTime();
            }
        }
        
        // 시간 정지 이펙트: 오브젝트 페이드
        if (zeroTimeDuration > 0.0f && !isActiveSkill)
        {
            nPlayer.ClearFade();

            // 쉐이더만 복구
            nPlayer.RecoverShader();
            nPlayer.RecoverColor();

            // raycast 대상 처리
            SetFadeRaycast(zeroTimeDuration, nPlayer);

            // fade 처리 --> FadeScene
            List<GameObject> exceptObjList = new List<GameObject>();
            exceptObjList.Add(nPlayer.gameObject);

            SetFadeScene(zeroTimeDuration, 0.1f, 0.1f, 0.5f, exceptObjList);
        }

        // 카메라 처리
        if (NConfigManager.SkillFocusCamera && m_MainCamera != null && m_MainCamera.m_CameraState != NCameraState.CameraState_Move && nPlayer.TeamFlag == NTeamFlag.User && nPlayer.m_Ai.IsActiveSkill(skillData) && isActiveSkill == false)
        {
            NCameraState newCameraState = m_MainCamera.CameraState;

            if(GetGameState() == NGameState.NGameState_BattleBegin)
            {
                newCameraState = NCameraState.CameraState_Chase;
            }

            if (GetGameState() == NGameState.NGameState_IntroWave)
            {
                newCameraState = NCameraState.CameraState_PathChase;
            }

            // 카메라 최대치 일경우 -> 카메라를 멀리하고 치고 시작, 아닌경우 줌 상승
            Vector3 camToPlayer = nPlayer.transform.position - m_MainCamera.CamPos;
            float dist = camToPlayer.magnitude;

            float distMove = 2.0f;
            if (dist > m_MainCamera.m_ZoomDistMin)
            {
                if ((dist - 2.0f) < m_MainCamera.m_ZoomDistMin)
                {
                    distMove = m_MainCamera.m_ZoomDistMin - (dist - 2.0f);
                }
            }
            else
            {
                distMove = 0.0f;
            }

            camToPlayer /= dist;

            camToPlayer *= distMove;                // 2.0만큼 움직임

            Vector3 newPosition = m_MainCamera.CamTarPos + (nPlayer.GetHitPosition() - m_MainCamera.CamTarPos) * 0.5f;
            Vector3 sourcePosition = m_MainCamera.CamPos;
            
            m_MainCamera.SetCameraFocus(sourcePosition, newPosition, 0.5f);     // 향상된 방식으로 포커스 처리
            m_MainCamera.SetNextCameraState(newCameraState);                    // 강제로 이전 상태로 변경 예약
        }

        // 튀어나간 export를 spwaner로 옮긴다 ==> cutScene에서 없게끔 ==> 임시 OutSpawnToSpawn
        if (isActiveSkill)
        {
            if (NConfigManager.OnSkipUltimate)
            {
                m_HiperAccelerationTime = cutScene.Duration;

                if (NGameOption.sm_Instance != null)
                {
                    NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();
                }
            }
            else
            {
                if (NSceneGameRootGui.sm_Instance != null)
                {
                    NSceneGameRootGui.sm_Instance.ShowBtnUltiSkipObj(true);
                    NSceneGameRootGui.sm_Instance.SetBtnUltiSkipObjOffTime(cutScene.Duration);
                }
            }

            OutSpawnToSpawn();
        }

        // 다른 유닛 위치 조정 --> 효과
        if (isActiveSkill)
        {
            if (NDeckManager.sm_Instance)
            {
                NDeckManager.sm_Instance.SetCineShow(false, nPlayer);
            }

            if (NEnemyManager.sm_Instance)
            {
                NEnemyManager.sm_Instance.SetCineShow(false, nPlayer);
            }
        }
        else
        {
            if (NDeckManager.sm_Instance)
            {
                NDeckManager.sm_Instance.SetCineShow(true, null);
            }

            if (NEnemyManager.sm_Instance)
            {
                NEnemyManager.sm_Instance.SetCineShow(true, null);
            }
        }

        // 초기 스킬은 대기시간을 챙겨준다
        if (nPlayer.GetTeamFlag() == NTeamFlag.User && m_GameState == NGameState.NGameState_IntroWave)
        {
            m_IntroWaitTime = (cutScene != null ? cutScene.Duration : 0.0f) + 0.05f;
            if (NDeckManager.sm_Instance != null)
            {
                NDeckManager.sm_Instance.StopNave();
            }
        }

        // 튜토리얼 화면이 발동중이라면 스킬사용한것을 알려준다.
        if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
        {
            NTutorialManagerGui.sm_Instance.OnNotify_OnSkill(nPlayer, skillData);
        }

        if (notifySkillPresent)
        {
            // 스킬이 발동됨을 알림 ==> 플레이어 보여줌 ==> 맵핑할 플레이어필요함
            // 스킬은 nConstructInfo을 읽어서 그리도록한다
            if (skillData.m_SkillType == NSkillType.Base)
            {
                if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.ShowGameGui)
                {
                    if (NSceneGameRootGui.sm_Instance.m_SkillPresentDlgPrefab != null)            // .. 패키지 준비
                    {
                        GameObject go = PushDialog(NSceneGameRootGui.sm_Instance.m_SkillPresentDlgPrefab);
                        if (go)
                        {
                            NSkillPresentGui comp = go.GetComponent<NSkillPresentGui>();
                            if (comp != null)
                            {
                                comp.InitSkillPresentGui(nPlayer.TeamFlag, nPlayer.CardInst.CardData, skillData);
                            }
                        }
                    }
                }
            }
        }
    }

    protected void SetFadeRaycast(float fadeTime, NPlayer tarPlayer)
    {
        Camera currentCamera = NUtil.GetCurrentCamera();
        if (currentCamera == null)
            return;

        Vector3 to = tarPlayer.transform.position - currentCamera.transform.position;
        float length = to.magnitude;

        string[] layeararyRayCast = { Layer.Player.ToString(), Layer.EnemyPlayer.ToString() };
        int mask = LayerMask.GetMask(layeararyRayCast);
        RaycastHit[] raycasthits = null;

        raycasthits = Physics.RaycastAll(new Ray { origin = currentCamera.transform.position, direction = to / length }, length, mask);

        if (raycasthits != null && raycasthits.Length > 0)
        {
            for (int i = 0; i < raycasthits.Length; i++)
            {
                // 엑티브 스킬 사용자 제외
                if (tarPlayer.gameObject == raycasthits[i].collider.gameObject)
                    continue;

                // camera에 가장 가까우면 제외
                if (length < (raycasthits[i].collider.transform.position - currentCamera.transform.position).magnitude)
                    continue;

                NPlayer outPlayer = raycasthits[i].collider.GetComponent<NPlayer>();
                if (outPlayer == null)
                    continue;


                outPlayer.SetFadeHold(fadeTime);
            }
        }
    }

    public virtual void Update_FadeScene()
    {
        if (m_FadeSceneData == null || !m_FadeSceneData.m_Active)
            return;

        m_FadeSceneData.m_ProcTime += NUtil.UnscaledDeltaTime();

        switch (m_FadeSceneData.m_FadeStep)
        {
            case 0:
                {
                    if (m_FadeSceneData.m_FadeInTime > 0.0f)
                    {
                        m_FadeSceneData.m_ToPos = Mathf.Clamp(m_FadeSceneData.m_ProcTime / m_FadeSceneData.m_FadeInTime, 0.0f, 1.0f);
                    }
                    else
                    {
                        m_FadeSceneData.m_ToPos = 1.0f;
                    }

                    float fFactor = 1.0f * (1.0f - m_FadeSceneData.m_ToPos) + m_FadeSceneData.m_ToLightFactor * m_FadeSceneData.m_ToPos;

                    // Stage Obj
                    foreach (NFadeSceneObj fadeSceneObj in m_FadeSceneData.m_StageObjList)
                    {
                        if (fadeSceneObj == null || fadeSceneObj.m_Obj == null)
                            continue;

                        Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponents<Renderer>();
                        for (int i = 0; i < arrRenderer.Length; i++)
                        {
                          Renderer outRend = arrRenderer[i];
                            if (outRend == null)
                                continue;

                            if (i >= fadeSceneObj.m_BackUpColorList.Count)
                                break;

                            if (outRend.material != null && outRend.material.HasProperty("_Color"))
                            {
                                outRend.material.color = new Color(fadeSceneObj.m_BackUpColorList[i].r * fFactor, fadeSceneObj.m_BackUpColorList[i].g * fFactor,
                                    fadeSceneObj.m_BackUpColorList[i].b * fFactor, fadeSceneObj.m_BackUpColorList[i].a * fFactor);
                            }
                        }
                    }

                    // Spawn Obj
                    foreach (NFadeSceneObj fadeSceneObj in m_FadeSceneData.m_SpawnObjList)
                    {
                        if (fadeSceneObj == null || fadeSceneObj.m_Obj == null)
                            continue;

                        Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponentsInChildren<Renderer>();
                        for (int i = 0; i < arrRenderer.Length; i++)
                        {
                          Renderer outRend = arrRenderer[i];
                            if (outRend == null)
                                continue;

                            if (i >= fadeSceneObj.m_BackUpColorList.Count)
                                break;

                            if (outRend.material != null && outRend.material.HasProperty("_Color"))
                            {
                                outRend.material.color = new Color(fadeSceneObj.m_BackUpColorList[i].r * fFactor, fadeSceneObj.m_BackUpColorList[i].g * fFactor,
                                    fadeSceneObj.m_BackUpColorList[i].b * fFactor, fadeSceneObj.m_BackUpColorList[i].a * fFactor);
                            }
                        }
                    }

                    // FadeIn 완료
                    if (m_FadeSceneData.m_ToPos >= 1.0f)
                    {
                        m_FadeSceneData.m_ProcTime = 0.0f;
                        m_FadeSceneData.m_FadeStep = 1;
                    }
                }
                break;
            case 1:
                {
                    if (m_FadeSceneData.m_FadeHoldTime > 0.0f && m_FadeSceneData.m_ProcTime >= m_FadeSceneData.m_FadeHoldTime)
                    {
                        m_FadeSceneData.m_ProcTime = 0.0f;
                        m_FadeSceneData.m_FadeStep = 2;
                    }
                }
                break;
            case 2:
                {
                    RecoverFadeScene();
                }
                break;
            default:
                {
                    m_FadeSceneData.m_Active = false;
                }
                break;
        }
    }

    protected void Update_IntersectHero()
    {
        if (m_GameState != NGameState.NGameState_BattleBegin)
            return;

        // List
        List<NPlayer> listRelPlayer = new List<NPlayer>();

        // 지금은 무조건 넣어버리지만 추후 유니트 종류에 따라서 [건물, 터치제한 넣어야댐]
        // 체크 조건 NState와 수행중... ==> 실패하는것으로 체크완료


        // Deck
        if (NDeckManager.sm_Instance != null)
        {
            for (int i = 0; i < NDeckManager.sm_Instance.m_PlayerList.Count; ++i)
            {
                if (NDeckManager.sm_Instance.m_PlayerList[i] != null && NDeckManager.sm_Instance.m_PlayerList[i].m_Player != null &&
                    NDeckManager.sm_Instance.m_PlayerList[i].m_Player.m_PlayerState == NPlayerState.Enable &&
                    !NDeckManager.sm_Instance.m_PlayerList[i].m_Player.m_Ai.IsRunning() &&
                    !NDeckManager.sm_Instance.m_PlayerList[i].m_Player.m_Ai.IsUltimateSkillSync() &&
                    !NDeckManager.sm_Instance.m_PlayerList[i].m_Player.m_Ai.IsActiveSkillSync() &&
                    NDeckManager.sm_Instance.m_PlayerList[i].m_Player.m_Ability.GetEnableState() == true)
                {
                    listRelPlayer.Add(NDeckManager.sm_Instance.m_PlayerList[i].m_Player);
                }
            }
        }

        // Enemy
        if (NEnemyManager.sm_Instance != null)
        {
            for (int i = 0; i < NEnemyManager.sm_Instance.m_PlayerList.Count; ++i)
            {
                if (NEnemyManager.sm_Instance.m_PlayerList[i] != null && NEnemyManager.sm_Instance.m_PlayerList[i].m_Player != null &&
                    NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.m_PlayerState == NPlayerState.Enable &&
                    !NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.m_Ai.IsRunning() &&
                    !NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.m_Ai.IsUltimateSkillSync() &&
                    !NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.m_Ai.IsActiveSkillSync() && 
                    NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.m_Ability.GetEnableState() == true)
                {
                    listRelPlayer.Add(NEnemyManager.sm_Instance.m_PlayerList[i].m_Player);
                }
            }
        }

        if (listRelPlayer.Count < 2)
            return;

        for (int i = 0; i < listRelPlayer.Count; i++)
        {
            NPlayer outPlayer = listRelPlayer[i];

            List<NPlayer> listInterSect = new List<NPlayer>();
            List<float> listDist = new List<float>();

            GetIntersectHeroList(outPlayer, listRelPlayer, ref listInterSect, ref listDist);

            if (listInterSect.Count > 0 && listInterSect.Count == listDist.Count)
            {
                for (int j = 0; j < listInterSect.Count; j++)
                {
                    Vector3 dir = outPlayer.transform.position - listInterSect[j].transform.position;
                    dir.y = 0.0f;
                    dir.Normalize();

                    float interPow = listDist[j] * Time.deltaTime * 2.0f;       // 강제 적용 비

                    Vector3 rayPow = dir * interPow / 2.0f;

                    // 반지름이 같은 경우
                    if (NUtil.EqualFloat(outPlayer.GetRadius(), listInterSect[j].GetRadius(), 0.01f))
                    {
                        outPlayer.m_Ability.DeltaX += rayPow.x;
                        outPlayer.m_Ability.DeltaY += rayPow.y;
                        outPlayer.m_Ability.DeltaZ += rayPow.z;

                        rayPow *= -1.0f;
                        listInterSect[j].m_Ability.DeltaX += rayPow.x;
                        listInterSect[j].m_Ability.DeltaY += rayPow.y;
                        listInterSect[j].m_Ability.DeltaZ += rayPow.z;
                    }
                    // 반지름이 큰 경우
                    else if (outPlayer.GetRadius() > listInterSect[j].GetRadius())
                    {
                        // 이동 측정을 뒤바꿈
                        rayPow *= -1.0f;
                        listInterSect[j].m_Ability.DeltaX += rayPow.x;
                        listInterSect[j].m_Ability.DeltaY += rayPow.y;
                        listInterSect[j].m_Ability.DeltaZ += rayPow.z;
                    }
                    // 반지름이 작은 경우
                    else if (outPlayer.GetRadius() < listInterSect[j].GetRadius())
                    {
                        rayPow = dir * interPow;
                        outPlayer.m_Ability.DeltaX += rayPow.x;
                        outPlayer.m_Ability.DeltaY += rayPow.y;
                        outPlayer.m_Ability.DeltaZ += rayPow.z;
                    }
                }
            }
        }
    }

    private void GetIntersectHeroList(NPlayer nPlayer, List<NPlayer> allUserList, ref List<NPlayer> interSectList, ref List<float> distList)
    {
        for (int i = 0; i < allUserList.Count; i++)
        {
            if (allUserList[i] == nPlayer)
                continue;

            float intersectLength = IntersectHero(nPlayer, allUserList[i]);
            if (intersectLength > 0.0f)                                             // 0은 안겹친상태
            {
                distList.Add(intersectLength);
                interSectList.Add(allUserList[i]);
            }
        }
    }

    private float IntersectHero(NPlayer aPlayer, NPlayer bPlayer)
    {
        Vector3 aPos = aPlayer.transform.position;
        aPos.x += (float)aPlayer.m_Ability.DeltaX;
        aPos.y += (float)aPlayer.m_Ability.DeltaY;
        aPos.z += (float)aPlayer.m_Ability.DeltaZ;

        Vector3 bPos = bPlayer.transform.position;
        bPos.x += (float)bPlayer.m_Ability.DeltaX;
        bPos.y += (float)bPlayer.m_Ability.DeltaY;
        bPos.z += (float)bPlayer.m_Ability.DeltaZ;

        // 거리 차이에 대해서 가져온다
        float distance = (aPos - bPos).magnitude;
        if (distance <= aPlayer.GetRadius() + bPlayer.GetRadius())
        {
            return distance;
        }

        return 0.0f;
    }

    protected void Update_GameTimeScaleData()
    {
        if (m_GameTimeScaleData == null)
            return;

        switch (m_GameTimeScaleData.m_GameTimeScaleStep)
        {
            case 1:
                {
                    float procRatio = Mathf.Clamp(m_GameTimeScaleData.m_ProcTime / (m_GameTimeScaleData.m_Duraion * m_GameTimeScaleData.m_InRatio), 0.0f, 1.0f);
                    NSession.TimeScale = Mathf.Clamp(m_GameTimeScaleData.m_FromTimeScale * (1.0f - procRatio) + m_GameTimeScaleData.m_ToTimeScale * procRatio, 0.1f, m_GameTimeScaleData.m_BaseTimeScale);

                    if (procRatio >= 1.0f)
                    {
                        NSession.TimeScale = m_GameTimeScaleData.m_ToTimeScale;
                        m_GameTimeScaleData.m_GameTimeScaleStep = 2;
                        m_GameTimeScaleData.m_ProcTime = 0.0f;
                    }
                }
                break;

            case 2:
                {
                    float holdTime = m_GameTimeScaleData.m_Duraion - ((m_GameTimeScaleData.m_Duraion * m_GameTimeScaleData.m_InRatio) + (m_GameTimeScaleData.m_Duraion * m_GameTimeScaleData.m_OutRatio));
                    if (m_GameTimeScaleData.m_ProcTime >= holdTime)
                    {
                        m_GameTimeScaleData.m_GameTimeScaleStep = 3;
                        m_GameTimeScaleData.m_ProcTime = 0.0f;
                    }
                }
                break;

            case 3:
                {
                    float procRatio = Mathf.Clamp(m_GameTimeScaleData.m_ProcTime / (m_GameTimeScaleData.m_Duraion * m_GameTimeScaleData.m_OutRatio), 0.0f, 1.0f);
                    NSession.TimeScale = Mathf.Clamp(m_GameTimeScaleData.m_ToTimeScale * (1.0f - procRatio) + m_GameTimeScaleData.m_BaseTimeScale * procRatio, 0.1f, m_GameTimeScaleData.m_BaseTimeScale);

                    if (procRatio >= 1.0f)
                    {
                        NSession.TimeScale = m_GameTimeScaleData.m_BaseTimeScale;
                        m_GameTimeScaleData.m_GameTimeScaleStep = 0;
                    }
                }
                break;
        }

        m_GameTimeScaleData.m_ProcTime += NUtil.UnscaledDeltaTime();
    }

    private void RecoverFadeScene()
    {
        if (m_FadeSceneData.m_FadeInTime > 0.0f)
        {
            m_FadeSceneData.m_ToPos = Mathf.Clamp(m_FadeSceneData.m_ProcTime / m_FadeSceneData.m_FadeOutTime, 0.0f, 1.0f);
        }

        float fFactor = Mathf.Clamp(m_FadeSceneData.m_ToLightFactor * (1.0f - m_FadeSceneData.m_ToPos) + 1.0f * m_FadeSceneData.m_ToPos, 0.0f, 1.0f);

        // Stage Obj
        foreach (NFadeSceneObj fadeSceneObj in m_FadeSceneData.m_StageObjList)
        {
            if (fadeSceneObj == null || fadeSceneObj.m_Obj == null)
                continue;

            Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < arrRenderer.Length; i++)
            {
              Renderer outRend = arrRenderer[i];
                if (outRend == null)
                    continue;

                if (i >= fadeSceneObj.m_BackUpColorList.Count)
                    break;

                if (outRend.material != null && outRend.material.HasProperty("_Color"))
                {
                    outRend.material.color = new Color(fadeSceneObj.m_BackUpColorList[i].r * fFactor, fadeSceneObj.m_BackUpColorList[i].g * fFactor,
                        fadeSceneObj.m_BackUpColorList[i].b * fFactor, fadeSceneObj.m_BackUpColorList[i].a * fFactor);
                }
            }
        }

        // Spawn Obj
        foreach (NFadeSceneObj fadeSceneObj in m_FadeSceneData.m_SpawnObjList)
        {
            if (fadeSceneObj == null || fadeSceneObj.m_Obj == null)
                continue;

            Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < arrRenderer.Length; i++)
            {
                Renderer outRend = arrRenderer[i];
                if (outRend == null)
                    continue;

                if (i >= fadeSceneObj.m_BackUpColorList.Count)
                    break;

                if (outRend.material != null && outRend.material.HasProperty("_Color"))
                {
                    outRend.material.color = new Color(fadeSceneObj.m_BackUpColorList[i].r * fFactor, fadeSceneObj.m_BackUpColorList[i].g * fFactor,
                        fadeSceneObj.m_BackUpColorList[i].b * fFactor, fadeSceneObj.m_BackUpColorList[i].a * fFactor);
                }
            }
        }

        // FadeOutEnd
        if (m_FadeSceneData.m_ToPos >= 1.0f)
        {
            m_FadeSceneData.m_Active = false;
            m_FadeSceneData.m_ProcTime = 0.0f;
            m_FadeSceneData.m_FadeStep = 0;
        }
    }

    public virtual NPlayer GetDangerousPlayer(NPlayer nPlayer)
    {
        if (nPlayer == null)
            return null;

        NPlayer dPlayer = null;

        NCardManager targetCardMgr = null;      // 지정된 타겟 유닛들을 리턴시키기 위해서는 카드매니져로 돌아가야한다.
        switch (nPlayer.GetTeamFlag())
        {
            case NTeamFlag.User:
                targetCardMgr = NEnemyManager.sm_Instance;
                break;
            case NTeamFlag.Enemy:
                targetCardMgr = NDeckManager.sm_Instance;
                break;
        }

        // 스킬이 있고 타이밍이 쐇을때
        if (targetCardMgr != null)
        {
            foreach (NPlayerStateInfo attackPlayerInfo in targetCardMgr.m_PlayerList)
            {
                if (attackPlayerInfo == null || attackPlayerInfo.m_Player == null || attackPlayerInfo.m_Player.m_Ai == null)
                    continue;

                if (attackPlayerInfo.m_Death)
                    continue;

                // 어떤 대상에게 특정 스킬을 사용하는지를 검사
                if (attackPlayerInfo.m_Player.m_Ai.m_ActiveSkillData != null && attackPlayerInfo.m_Player.m_Ai.m_TargetList != null && attackPlayerInfo.m_Player.m_Ai.m_TargetList.Count > 0)
                {
                    foreach (NPlayer targetPlayer in attackPlayerInfo.m_Player.m_Ai.m_TargetList)
                    {
                        if (targetPlayer == nPlayer)
                        {
                            dPlayer = attackPlayerInfo.m_Player;
                            break;
                        }
                    }
                }

                if (dPlayer != null)
                    break;
            }
        }

        return dPlayer;
    }

    public virtual void CancelSkill()
    {
        if (NDeckManager.sm_Instance != null)
        {
            foreach (NPlayerStateInfo deckPlayerInfo in NDeckManager.sm_Instance.m_PlayerList)
            {
                if (deckPlayerInfo == null || deckPlayerInfo.m_Player == null || deckPlayerInfo.m_Death)
                    continue;

                CancelSkill(deckPlayerInfo.m_Player);
            }
        }
    }

    public virtual void CancelSkill(NPlayer nPlayer, int exceptSkillSlotIdx = -1)
    {
        if (nPlayer == null)
            return;

        switch (nPlayer.GetTeamFlag())
        {
            case NTeamFlag.User:
                {
                    // 이시점에서 리셋을 시키는것이 아니라 ==> [지금 예약시킨것에 대해서 캔슬하는 처리]
                    // --> 이 지시로 인해서 다른 것들도 취소 시킴
                    if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.m_DeckInfoGuiList != null)
                    {
                        foreach (NDeckInfoGui deckInfo in NSceneGameRootGui.sm_Instance.m_DeckInfoGuiList)
                        {
                            if (deckInfo == null || deckInfo.m_IconSkillList == null)
                                continue;

                            if (deckInfo.AttachPlayer == null || deckInfo.AttachPlayer.m_SkillInven == null || deckInfo.AttachPlayer.m_Ai == null || deckInfo.AttachPlayer.CardInst == null || deckInfo.AttachPlayer.CardInst.m_CardData == null || deckInfo.AttachPlayer.CardInst.m_CardData.m_ActiveSkillDatas == null)
                                continue;

                            List<NSkillData> listSkillData = new List<NSkillData>();
                            foreach (NSkillData arrData in deckInfo.AttachPlayer.CardInst.m_CardData.m_ActiveSkillDatas)
                            {
                                if (arrData == null)
                                    continue;

                                listSkillData.Add(arrData);
                            }

                            if (deckInfo.AttachPlayer.CardInst.m_CardData.m_UltimateSkillData != null)
                            {
                                listSkillData.Add(deckInfo.AttachPlayer.CardInst.m_CardData.m_UltimateSkillData);
                            }

                            foreach (NSkillData skillData in listSkillData)
                            {
                                if (skillData == null)
                                    continue;

                                if (!deckInfo.AttachPlayer.m_SkillInven.IsSkillCool(skillData))
                                {
                                    // 취소하지 않으면 쿨이 다 되어서 진행을 하려고한다. 하지만 취소되었기때문에 무한사이클이 아님...
                                    deckInfo.AttachPlayer.m_Ai.ReserveCancel(skillData);
                                }
                            }
                        }
                    }
                }
                break;
            case NTeamFlag.Enemy:
                {
                    if (NEnemyManager.sm_Instance)
                    {
                        foreach (NPlayerStateInfo checkPlayerInfo in NEnemyManager.sm_Instance.m_PlayerList)
                        {
                            if (checkPlayerInfo == null)
                                continue;

                            if (checkPlayerInfo.m_Death)
                                continue;

                            if (checkPlayerInfo.m_Player == null)
                                continue;

                            if (checkPlayerInfo.m_Player.m_Ai == null)
                                continue;

                            if (checkPlayerInfo.m_Player.m_Ai.SkillReserveInfoList.Count > 0)
                            {
                                checkPlayerInfo.m_Player.m_Ai.SkillReserveInfoList.Clear();
                            }
                        }
                    }
                }
                break;
        }
    }

    public virtual void ClearPlayerSkillReserve()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ClearPlayerSkillReserve();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ClearPlayerSkillReserve();
        }
    }

    public virtual void SetBackupPosition()
    {
    }

    public void ClearFadeScene()
    {
        if (m_FadeSceneData.m_Active)
        {
            m_FadeSceneData.m_ProcTime = m_FadeSceneData.m_FadeOutTime + 1.0f;

            RecoverFadeScene();
        }
    }

    public void SetFadeScene(float duration, float fadeInRatio, float fadeOutRatio, float tolightFactor, List<GameObject> exceptList)
    {
        if (m_FadeSceneData == null)
            return;

        // 본래의 Fade준다
        ClearFadeScene();

        m_FadeSceneData.m_Active = true;
        m_FadeSceneData.m_ToLightFactor = tolightFactor;
        m_FadeSceneData.m_FadeStep = 0;
        m_FadeSceneData.m_ProcTime = 0.0f;

        if (duration > 0.0f)
        {
            m_FadeSceneData.m_FadeInTime = Mathf.Clamp(duration * fadeInRatio, 0.0f, duration);
            m_FadeSceneData.m_FadeOutTime = Mathf.Clamp(duration * fadeOutRatio, 0.0f, duration);
            m_FadeSceneData.m_FadeHoldTime = Mathf.Clamp(duration - ((duration * fadeInRatio) + (duration * fadeOutRatio)), 0.0f, duration);
        }
        else
        {
            m_FadeSceneData.m_FadeInTime = fadeInRatio;
            m_FadeSceneData.m_FadeOutTime = fadeOutRatio;
            m_FadeSceneData.m_FadeHoldTime = 0.0f;
        }

        // 1. StageObj 목록 수집
        if (m_FadeSceneData.m_Dirty_StageObj == true)
        {
            m_FadeSceneData.m_Dirty_StageObj = false;
            m_FadeSceneData.m_StageObjList.Clear();

            GameObject goProb = GetStageProb();
            if (goProb != null)
            {
                Transform[] arrTransform = goProb.GetComponentsInChildren<Transform>();
                foreach (Transform outTransform in arrTransform)
                {
                    if (outTransform == null || outTransform.gameObject == null)
                        continue;

                    NFadeSceneObj fadeSceneObj = new NFadeSceneObj();
                    fadeSceneObj.m_Obj = outTransform.gameObject;

                    Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponentsInChildren<Renderer>();
                    foreach(Renderer outRend in arrRenderer)
                    {
                        if (outRend == null)
                            continue;

                        if (outRend.material != null && outRend.material.HasProperty("_Color"))
                        {
                            fadeSceneObj.m_BackUpColorList.Add(outRend.material.color);
                        }
                    }

                    if (arrRenderer.Length > 0)
                    {
                        m_FadeSceneData.m_StageObjList.Add(fadeSceneObj);
                    }
                }
            }
        }

        // 2. 메칼 오브젝트 처리
        if(m_FadeSceneData.m_Dirty_SpawnObj)
        {
            m_FadeSceneData.m_SpawnObjList.Clear();

            GameObject goSpawn = GetSpawnRoot();
            if (goSpawn != null)
            {
                Transform[] arrTransform = goSpawn.GetComponentsInChildren<Transform>();
                foreach (Transform outTransform in arrTransform)
                {
                    if (outTransform == null || outTransform.gameObject == null)
                        continue;

                    NFadeSceneObj fadeSceneObj = new NFadeSceneObj();
                    fadeSceneObj.m_Obj = outTransform.gameObject;

                    Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponentsInChildren<Renderer>();
                    foreach (Renderer outRend in arrRenderer)
                    {
                        if (outRend == null)
                            continue;

                        if (outRend.material != null && outRend.material.HasProperty("_Color"))
                        {
                            fadeSceneObj.m_BackUpColorList.Add(outRend.material.color);
                        }
                    }

                    if (arrRenderer.Length > 0)
                    {
                        m_FadeSceneData.m_SpawnObjList.Add(fadeSceneObj);
                    }
                }
            }
        }

        // 3. 게임중 속한 유닛과 개급 유닛들을 처리 필요함
        if (NDeckManager.sm_Instance != null && NDeckManager.sm_Instance.m_PlayerList.Count > 0)
        {
            Transform[] arrTransform = new Transform[NDeckManager.sm_Instance.m_PlayerList.Count];
            for(int i = 0; i < NDeckManager.sm_Instance.m_PlayerList.Count; i++)
            {
                if (NDeckManager.sm_Instance.m_PlayerList[i] == null || NDeckManager.sm_Instance.m_PlayerList[i].m_Player == null || 
                    NDeckManager.sm_Instance.m_PlayerList[i].m_Player.gameObject == null || NDeckManager.sm_Instance.m_PlayerList[i].m_Player.FadeModelStep > 0)
                    continue;

                bool exist = false;

                foreach (var exceptObj in exceptList)
                {
                    if (NDeckManager.sm_Instance.m_PlayerList[i].m_Player.gameObject == exceptObj)
                    {
                        exist = true;
                        break;
                    }
                }

                if (exist)
                    continue;

                // 데미지 풀리시
                if (NDeckManager.sm_Instance.m_PlayerList[i].m_Player.ProcTakeDamageFlash > 0.0f)
                {
                    NDeckManager.sm_Instance.m_PlayerList[i].m_Player.RecoverColor();
                    NDeckManager.sm_Instance.m_PlayerList[i].m_Player.ProcTakeDamageFlash = 0.0f;
                }

                arrTransform[i] = NDeckManager.sm_Instance.m_PlayerList[i].m_Player.transform;
            }

            foreach (Transform outTransform in arrTransform)
            {
                if (outTransform == null || outTransform.gameObject == null)
                    continue;

                NFadeSceneObj fadeSceneObj = new NFadeSceneObj();
                fadeSceneObj.m_Obj = outTransform.gameObject;

                Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponentsInChildren<Renderer>();
                foreach (Renderer outRend in arrRenderer)
                {
                    if (outRend == null)
                        continue;

                    if (outRend.material != null && outRend.material.HasProperty("_Color"))
                    {
                        fadeSceneObj.m_BackUpColorList.Add(outRend.material.color);
                    }
                }

                if (arrRenderer.Length > 0)
                {
                    m_FadeSceneData.m_SpawnObjList.Add(fadeSceneObj);
                }
            }
        }

        // 4. 적 처리 
        if (NEnemyManager.sm_Instance != null && NEnemyManager.sm_Instance.m_PlayerList.Count > 0)
        {
            Transform[] arrTransform = new Transform[NEnemyManager.sm_Instance.m_PlayerList.Count];
            for (int i = 0; i < NEnemyManager.sm_Instance.m_PlayerList.Count; i++)
            {
                if (NEnemyManager.sm_Instance.m_PlayerList[i] == null || NEnemyManager.sm_Instance.m_PlayerList[i].m_Player == null ||
                    NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.gameObject == null || NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.FadeModelStep > 0)
                    continue;

                bool exist = false;

                foreach (var exceptObj in exceptList)
                {
                    if (NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.gameObject == exceptObj)
                    {
                        exist = true;
                        break;
                    }
                }

                if (exist)
                    continue;

                // 데미지 풀리시
                if (NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.ProcTakeDamageFlash > 0.0f)
                {
                    NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.RecoverColor();
                    NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.ProcTakeDamageFlash = 0.0f;
                }

                arrTransform[i] = NEnemyManager.sm_Instance.m_PlayerList[i].m_Player.transform;
            }

            foreach (Transform outTransform in arrTransform)
            {
                if (outTransform == null || outTransform.gameObject == null)
                    continue;

                NFadeSceneObj fadeSceneObj = new NFadeSceneObj();
                fadeSceneObj.m_Obj = outTransform.gameObject;

                Renderer[] arrRenderer = fadeSceneObj.m_Obj.GetComponentsInChildren<Renderer>();
                foreach (Renderer outRend in arrRenderer)
                {
                    if (outRend == null)
                        continue;

                    if (outRend.material != null && outRend.material.HasProperty("_Color"))
                    {
                        fadeSceneObj.m_BackUpColorList.Add(outRend.material.color);
                    }
                }

                if (arrRenderer.Length > 0)
                {
                    m_FadeSceneData.m_SpawnObjList.Add(fadeSceneObj);
                }
            }
        }
    }

    public void StartTimeScale(float duration, float inRatio, float outRatio, float toTimeScale)
    {
        if (duration <= 0.0f)
            return;

        m_GameTimeScaleData.m_GameTimeScaleStep = 1;
        if (inRatio == 0.0f)
        {
            m_GameTimeScaleData.m_GameTimeScaleStep = 2;
        }

        m_GameTimeScaleData.m_Duraion = duration;
        m_GameTimeScaleData.m_InRatio = inRatio;
        m_GameTimeScaleData.m_OutRatio = outRatio;

        m_GameTimeScaleData.m_FromTimeScale = NSession.TimeScale;
        m_GameTimeScaleData.m_ToTimeScale = toTimeScale;
        m_GameTimeScaleData.m_ProcTime = 0.0f;

        m_GameTimeScaleData.m_BaseTimeScale = 1.0f;
        if (NSession.sm_Session != null)
        {
            m_GameTimeScaleData.m_BaseTimeScale = NGameOption.sm_Instance.GameAcceleration();
        }

        if(m_MainCamera != null)
        {
            m_MainCamera.ClearCameraEff();
        }
    }

    public GameObject GetFootEffRand()
    {
        if(m_RandFootStepEffects != null && m_RandFootStepEffects.Length > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, m_RandFootStepEffects.Length);
            return m_RandFootStepEffects[randIndex];
        }

        return null;
    }

    public virtual void OnNotify_OnSpawnDeck(bool force = false)
    {
    }

    public virtual void OnNotify_OnEnemySpawnDeck()
    {
    }

    protected void InitThinkAi()
    {
        if (NDeckManager.sm_Instance != null)
        {
            foreach (NPlayerStateInfo outPlayerInfo in NDeckManager.sm_Instance.m_PlayerList)
            {
                if (outPlayerInfo == null || outPlayerInfo.m_Player == null || outPlayerInfo.m_Player.m_Ai == null)
                    continue;

                outPlayerInfo.m_Player.m_Ai.InitThinkAi();
            }
        }

        if (NEnemyManager.sm_Instance != null)
        {
            foreach (NPlayerStateInfo outPlayerInfo in NEnemyManager.sm_Instance.m_PlayerList)
            {
                if (outPlayerInfo == null || outPlayerInfo.m_Player == null || outPlayerInfo.m_Player.m_Ai == null)
                    continue;

                outPlayerInfo.m_Player.m_Ai.InitThinkAi();
            }
        }
    }

    public void PrintSkillPermission(NSkillPermission sp)
    {
        switch (sp)
        {
            case NSkillPermission.SkillPermission_Fail:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_Fail"));
                }
                break;
            case NSkillPermission.SkillPermission_NoSkill:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_NoSkill"));
                }
                break;
            case NSkillPermission.SkillPermission_Mana:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_Mana"));
                }
                break;
            case NSkillPermission.SkillPermission_Hp:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_Hp"));
                }
                break;
            case NSkillPermission.SkillPermission_Cool:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_Cool"));
                }
                break;
            case NSkillPermission.SkillPermission_Grade:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_Grade"));
                }
                break;
            case NSkillPermission.SkillPermission_Reserve:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_Reserve"));
                }
                break;
            case NSkillPermission.SkillPermission_Death:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_Death"));
                }
                break;
            case NSkillPermission.SkillPermission_State:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog(NUtil.Localize("Message_SkillPermission_State"));
                }
                break;
            case NSkillPermission.SkillPermission_Lock:
                if (sm_GameManager)
                {
                    sm_GameManager.AddGameLog("스킬 사용이 잠긴 영웅입니다.");
                }
                break;
        }
    }

    public UInt16 GetKillCount()
    {
        UInt16 count = 0;

        foreach(KeyValuePair<uint, KillInfo> kv_pair in m_kill_counter)
        {
            if (kv_pair.Value == null) continue;
            count += kv_pair.Value.count;
        }

        return count;
    }

    public UInt16 GetKillCount(UInt16 card_class)
    {
        UInt16 count = 0;

        foreach (KeyValuePair<uint, KillInfo> kv_pair in m_kill_counter)
        {
            if (kv_pair.Value == null) continue;
            if (kv_pair.Value.card_class != card_class) continue;
            count += kv_pair.Value.count;
        }

        return count;
    }

    public void KillCounter(NPlayerStateInfo stateinfo)
    {
        if (stateinfo == null) return;
        if (stateinfo.m_Player == null) return;
        if (stateinfo.m_Player.CardInst == null) return;

        // 죽은 플레이어 정보 확인
        uint card_index = stateinfo.m_Player.CardInst.m_CardIndex;
        UInt16 card_class = (UInt16)GetClassPlayer(stateinfo.m_Player);

        // 이미 있는 정보인가?
        KillInfo info = null;
        foreach (KeyValuePair<uint, KillInfo> kv_pair in m_kill_counter)
        {
            if(kv_pair.Value == null)
            {
                continue;
            }

            if (kv_pair.Value.card_index != card_index || kv_pair.Value.card_class != card_class)
            {
                continue;
            }

            info = kv_pair.Value;
            break;
        }

        // 새로운 정보면 등록을 한다.
        if (info == null)
        {
            info = new KillInfo();
            info.card_index = card_index;
            info.card_class = card_class;
            uint key = card_index;
            while (m_kill_counter.ContainsKey(key))
            {
                key++;
            }
            m_kill_counter.Add(key, info);
        }

        // 카운트 증가
        info.count++;
    }

    private bool GetWaveClearCutScene()
    {
        if (NStageInstance.sm_Instance == null)
            return false;

        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        if (stageData != null && stageData.m_WaveClearCutScene != null)
        {
            bool showStory = true;

            // 메인 시나리오 classic, 이벤트커리어, 인피니티 커리어 타입 2개에서만 체크
            // 나머지 스토리는 무조건 컷씬이 들어갑니다.
            if (NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode == NGameMode.Adventure ||
                NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode == NGameMode.Story)
            {
                if (NStageInstance.sm_Instance != null)
                {
                    showStory = NStageInstance.sm_Instance.TryGameData.m_ShowStory;
                }
            }

            if (stageData.m_WaveClearCutScene.m_CardGroupList != null && stageData.m_WaveClearCutScene.m_CardGroupList.Length > 0)
            {
                foreach (int iGroupKey in stageData.m_WaveClearCutScene.m_CardGroupList)
                {
                    // 그룹키가 0이라는건 그룹을 셋팅하지 않았다는것이다.
                    if (iGroupKey == 0)
                        continue;

                    NPlayer outPlayer = NDeckManager.sm_Instance.FindPlayerByCardGroup(iGroupKey);
                    if (outPlayer == null)
                    {
                        showStory = false;
                        break;
                    }
                }
            }

            if (showStory)
            {
                return true;
            }
        }

        return false;
    }

    protected virtual void SpawnWave()
    {
        if (NEnemyManager.sm_Instance == null)
            return;

        switch(GetGameMode())
        {
            case NGameMode.Adventure:
            case NGameMode.CrystalDungeon:
            case NGameMode.Infinity:
            case NGameMode.Dragon:
            case NGameMode.Quest:
            case NGameMode.Event:   
            case NGameMode.Raid:
            case NGameMode.Story:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnWaveCo(0.0f, false));
                StartCoroutine(NEnemyManager.sm_Instance.SpawnTrapCo());

                if (NEnemyManager.sm_Instance.m_WaveIndex > 0)
                {
                    StartCoroutine(NDeckManager.sm_Instance.SpawnOverrideDeckCo(NEnemyManager.sm_Instance.m_WaveIndex));
                }

                break;
            case NGameMode.Invade:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnInvadeWave());
                break;
            case NGameMode.GuildWar:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnGuildWar());
                break;
            case NGameMode.DeathTemple:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnSurvivalWave(0.0f));
                break;
            case NGameMode.RoadTrial:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnRoadTrialWave());
                break;
            case NGameMode.Challenge:
            case NGameMode.PvPFriend:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnChallengeWave());
                break;
            case NGameMode.GameView:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnGameViewWave());
                break;
            case NGameMode.DailyDungeon:
                StartCoroutine(NEnemyManager.sm_Instance.SpawnWaveCo(0.0f, false));
                break;
        }
    }

    public void SetAiLockTime(float duration)
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.SetAiLockTime(duration);
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.SetAiLockTime(duration);
        }
    }

    public void ClearExpireBuffInst()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ClearExpireBuffInst();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ClearExpireBuffInst();
        }
    }

    public void DestroyClearAble()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.DestroyClearAble();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.DestroyClearAble();
        }
    }
    
    public void ClearBuffInst(bool exceptClearable = false)
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ClearBuffInst(exceptClearable);
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ClearBuffInst(exceptClearable);
        }
    }

    public virtual void ClearAiAndUltimate(bool loackAi = false)
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ClearAiAndUltimate(loackAi);
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ClearAiAndUltimate(loackAi);
        }
    }

    public virtual void ClearUltimate()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ClearUltimate();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ClearUltimate();
        }
    }

    public virtual void ClearLoopSkill()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ClearLoopSkill();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ClearLoopSkill();
        }
    }

    public virtual void ClearSkill()
    {
        if (NDeckManager.sm_Instance)
        {
            NDeckManager.sm_Instance.ClearSkill();
        }

        if (NEnemyManager.sm_Instance)
        {
            NEnemyManager.sm_Instance.ClearSkill();
        }
    }

    public virtual void ClearSpawnRoot()
    {
        GameObject goSpawn = GetSpawnRoot();
        if (goSpawn == null)
            return;

        for (int i = 0; i < goSpawn.transform.childCount; i++)
        {
            Transform childTransform = goSpawn.transform.GetChild(i);

            NcAutoDestruct destruct = childTransform.gameObject.GetComponent<NcAutoDestruct>();
            if (destruct == null)
            {
                destruct = childTransform.gameObject.AddComponent<NcAutoDestruct>();
            }

            if (destruct != null)
            {
                destruct.m_fLifeTime = 0.01f;
                destruct.m_fSmoothDestroyTime = 0.5f;  // delay 시간 동안은 부서지지 않음...;;;
            }
        }
    }

    public virtual void OutSpawnToSpawn()
    {
        GameObject goSpawn = GetSpawnRoot();
        GameObject goOutSpawn = GetOutSpawnRoot();

        if (goSpawn != null && goOutSpawn != null)
        {
            for (int i = goOutSpawn.transform.childCount - 1; i >= 0; i--)
            {
                Transform outTransform = goOutSpawn.transform.GetChild(i);
                if (outTransform != null)
                {
                    outTransform.parent = goSpawn.transform;
                }
            }

            goOutSpawn.transform.DetachChildren();
        }
    }

    public TimeSpan GetPlayTime()
    {
        return TimeSpan.FromSeconds(m_fPlayTime);
    }

    public void SetOutlineSystem(bool active, Color outlineColor, LayerMask layer)
    {
    }

    // . 궁극기 스킬 사용 여부
    public bool IsUltimatePlaying(NPlayer exceptPlayer = null)
    {
        // 게임
        if (NDeckManager.sm_Instance != null)
        {
            if (NDeckManager.sm_Instance.m_PlayerList != null)
            {
                for (int i = 0; i < NDeckManager.sm_Instance.m_PlayerList.Count; i++)
                {
                    NPlayerStateInfo info = NDeckManager.sm_Instance.m_PlayerList[i];
                    if (info != null)
                    {
                        if (info.m_Player != exceptPlayer && info.m_Player != null && info.m_Player.m_Ai.IsUltimateSkillSync() == true)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        if (NEnemyManager.sm_Instance != null)
        {
            if (NEnemyManager.sm_Instance.m_PlayerList != null)
            {
                for (int i = 0; i < NEnemyManager.sm_Instance.m_PlayerList.Count; i++)
                {
                    NPlayerStateInfo info = NEnemyManager.sm_Instance.m_PlayerList[i];
                    if (info != null)
                    {
                        if (info.m_Player != exceptPlayer && info.m_Player != null && info.m_Player.m_Ai.IsUltimateSkillSync() == true)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public void SetIgnoreLayerCollision()
    {
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Player"), true);
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("EnemyPlayer"), true);
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemyPlayer"), LayerMask.NameToLayer("EnemyPlayer"), true);
    }

    public NPlayer FindUseUltimateSkillPlayer()
    {
        if (NDeckManager.sm_Instance != null)
        {
            for (int i = 0; i < NDeckManager.sm_Instance.m_PlayerList.Count; i++)
            {
                NPlayer player = NDeckManager.sm_Instance.m_PlayerList[i].m_Player;
                if (player.m_Ai.IsUltimateSkillSync())
                {
                    return player;
                }
            }
        }

        if (NEnemyManager.sm_Instance != null)
        {
            for (int i = 0; i < NEnemyManager.sm_Instance.m_PlayerList.Count; i++)
            {
                NPlayer player = NEnemyManager.sm_Instance.m_PlayerList[i].m_Player;
                if (player.m_Ai.IsUltimateSkillSync())
                {
                    return player;
                }
            }
        }

        return null;
    }

    public void SetLightShader(bool recover)
    {
        // deckPlayers
        if (NDeckManager.sm_Instance != null)
        {
            foreach (NPlayerStateInfo stateInfo in NDeckManager.sm_Instance.m_PlayerList)
            {
                if (stateInfo.m_Player != null)
                {
                    stateInfo.m_Player.SetLightShader(recover);
                }
            }
        }

        // enemyPlayers
        if (NEnemyManager.sm_Instance != null)
        {
            foreach (NPlayerStateInfo stateInfo in NEnemyManager.sm_Instance.m_PlayerList)
            {
                if (stateInfo.m_Player != null)
                {
                    stateInfo.m_Player.SetLightShader(recover);
                }
            }
        }
    }

    public float GetStageFactorByGameMode()
    {
        int ret = 0;
        NGameMode mode = GetGameMode();
        NStageData info = NStageInstance.sm_Instance.TryGameData.TryStageData;

        if (info != null)
        {
            ret = (int)info.m_Chapter;
        }

        return ret;
    }

    public float GetStageWorldByGameMode()
    {
        int ret = 0;
        NStageData info = NStageInstance.sm_Instance.TryGameData.TryStageData;

        if(info != null && info.m_GameMode == NGameMode.Adventure)
        {
            ret = (int)info.m_World;
        }

        return ret;
    }

    public float GetStageDifficultByGameMode()
    {
        int ret = 0;
        NStageData info = NStageInstance.sm_Instance.TryGameData.TryStageData;

        if (info != null)
        {
            ret = (int)info.m_LevelOfDifficulty + 1;
        }

        return ret;
    }

    public void MercenarySpawn()
    {
        NMercenaryInven.NMercenaryInfo mercenaryInfo = null;
        if (NMercenaryInven.sm_Instance != null)
        {
            mercenaryInfo = NMercenaryInven.sm_Instance.GetMercenaryInfoForGame();
        }

        if (mercenaryInfo != null)
        {
            if (NDeckManager.sm_Instance != null && NEnemyManager.sm_Instance != null && NCardTroopInven.sm_Instance != null)
            {
                Vector3 spawnPosition = NDeckManager.sm_Instance.GetSpotPos(NEnemyManager.sm_Instance.m_WaveIndex + 1);
                Quaternion spawnRotation = NDeckManager.sm_Instance.GetSpotRot(NEnemyManager.sm_Instance.m_WaveIndex + 1);
                float spawnLifeTime = NMercenaryInven.GetSpawnTime(NMercenaryInven.sm_Instance.Enhance);
                TroopType troopType = NCardTroopInven.sm_Instance.SelectedTroopType;
                NTroopsNo troopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
                NCardInstance instcard = mercenaryInfo.card;

                NPlayerStateInfo stateInfo = NDeckManager.sm_Instance.SpawnPlayer(instcard, false, true, NTeamFlag.User, troopType, troopNo);
                if (stateInfo != null && stateInfo.m_Player != null)
                {
                    stateInfo.m_Player.m_DestroyOnDeath = true;
                    stateInfo.m_Player.m_OwnerPlayer = null;
                    stateInfo.m_Player.SetLifeTime(spawnLifeTime);
                    stateInfo.m_Player.SetPosition(spawnPosition);
                    stateInfo.m_Player.transform.rotation = spawnRotation;

                    // 덱 게이지
                    NDeckManager.sm_Instance.CreateDeckGauge(true, stateInfo);

                    // .. 이펙트 추가
                    GameObject spawnRoot = GetSpawnRoot();
                    GameObject spawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxSpawnMercenary.prefab", true);
                    if (spawnPrefab != null && spawnRoot)
                    {
                        GameObject objSpawn = Instantiate(spawnPrefab);
                        objSpawn.transform.parent = spawnRoot.transform;
                        objSpawn.transform.position = spawnPosition;
                    }
                }
            }
        }
    }
}
