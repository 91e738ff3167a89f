/*
 * Builds, for the in-game loading scene, the asset bundle tags and preload paths a battle needs,
 * then starts downloading and loading them. Awake publishes the instance in sm_Instance, OnDestroy
 * clears it, and Start marks the session stage as game loading. RegistLoad does the main work. It
 * reads the current try-game and stage data and registers reward drop models, the player's deck
 * through MyDeckRegist, and the stage's bundle tags. It then adds per-mode GUI prefabs and
 * registers opponents through WaveRegist, ChallengeRegist, RoadTrialRegist, InvadeRegist or
 * GuildWarRegist, before calling StartDownloadAndLoad. Cards registered this way pass through
 * RegistCardSkill, which tags and preloads the model and walks skills into AddSkillPath and
 * AddSkillBuffModel. When the download is reported finished, OnNotify_OnDownLoadBundle retargets
 * the session to the game stage and starts the asset loader's pre-load coroutine.
 */
using System.IO;
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// 게임 내 로딩
/// </summary>
public class NLoadingManager : NLoadingBase
{
    /// <summary>
    /// Holds the live manager between Awake and OnDestroy; it is null before the first Awake and
    /// again after destruction.
    /// </summary>
    public static NLoadingManager sm_Instance = null;

    public NLoadingManager()
    {
    }

    protected override void Awake()
    {
        // The base Awake runs first, so sm_Instance is only published after the base setup for
        // this object has run.
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // The stage is only changed when a session exists; without one, Start does nothing beyond
        // the base call.
        if (NSession.sm_Session)
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_GameLoading;
        }
    }


    protected override void OnDestroy()
    {
        // The static reference is cleared before the base teardown, so a destroyed manager cannot
        // be reached through sm_Instance afterwards.
        sm_Instance = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Collects everything the upcoming battle needs into m_LoadBundleTag, m_DownLoadBundleTag and
    /// the preload list, then starts loading. The order matters: each registration step only
    /// appends, and StartDownloadAndLoad at the end must see the complete lists.
    /// </summary>
    protected override void RegistLoad()
    {
        base.RegistLoad();

        // stageData stays null when there is no stage instance or no try-game data. In that case
        // the deck is still registered below, but the method returns before any stage-specific
        // work.
        NStageData stageData = null;
        if(NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
        {
            stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
            // Each reward card index is looked up, and the file name of its model path, without
            // the extension, becomes a bundle tag. For example, a model path of "a/b/hero.prefab"
            // gives the tag "hero".
            if(NStageInstance.sm_Instance.TryGameData.m_RewardCardIndexList != null)
            {
                for (int cnt = 0; cnt < NStageInstance.sm_Instance.TryGameData.m_RewardCardIndexList.Count; cnt++)
                {
                    int cardIndex = (int)NStageInstance.sm_Instance.TryGameData.m_RewardCardIndexList[cnt];
                    NCardData dropData = null;
                    if (NDataManager.sm_Instance != null)
                        dropData = NDataManager.sm_Instance.FindCardData(cardIndex);

                    // Unknown card indexes, or a missing data manager, leave dropData null, and
                    // the entry is skipped.
                    if (dropData == null)
                        continue;

                    string dPath = dropData.GetModelPath(false, false);
                    string dTagName = Path.GetFileNameWithoutExtension(dPath);
                    // Tags are only added when non-empty and not already listed, so the tag list
                    // never holds duplicates.
                    if (!string.IsNullOrEmpty(dTagName)
                        && !m_LoadBundleTag.Contains(dTagName))
                    {
                        m_LoadBundleTag.Add(dTagName);
                    }
                }
                // The reward list is cleared after use, so running RegistLoad again for the same
                // try-game data will not walk these rewards a second time.
                NStageInstance.sm_Instance.TryGameData.m_RewardCardIndexList = null;
            }

            // Drop cards are both tagged and added as preloads with Mortality_LoadStep caching,
            // unlike the reward cards above, which are only tagged.
            if(NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropCardList != null 
                && NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropCardList.Length > 0)
            {
                for (int cnt = 0; cnt < NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropCardList.Length; cnt++)
                {
                    int cardIndex = NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropCardList[cnt];
                    // Non-positive entries in the drop array are skipped before any lookup.
                    if (cardIndex <= 0)
                        continue;
                    NCardData dropData = null;
                    if (NDataManager.sm_Instance != null)
                        dropData = NDataManager.sm_Instance.FindCardData(cardIndex);

                    if (dropData == null)
                        continue;

                    string dPath = dropData.GetModelPath(false, false);
                    string dTagName = Path.GetFileNameWithoutExtension(dPath);
                    if (!string.IsNullOrEmpty(dTagName)
                        && !m_LoadBundleTag.Contains(dTagName))
                    {
                        m_LoadBundleTag.Add(dTagName);
                    }

                    string path = dropData.GetModelPath(false, false);
                    if (!string.IsNullOrEmpty(path))
                        AddPreload(path, true, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
                }
            }
        }
        // Runs whether or not stage data exists; with null stage data, MyDeckRegist falls back to
        // the Troop_Base deck.
        MyDeckRegist(stageData);

        // Returning here also skips StartDownloadAndLoad at the end, so nothing is downloaded or
        // loaded when there is no stage data.
        if (stageData == null)
            return;

        // The load type depends on the randomly chosen stage index in the try-game data. It goes
        // into both the download tag list and the load tag list, each guarded against duplicates.
        // NStageInstance.sm_Instance is non-null here because stageData could only be set through
        // it.
        string loadType = stageData.GetLoadType(NStageInstance.sm_Instance.TryGameData.m_RandStageIdx);
        if (!m_DownLoadBundleTag.Contains(loadType))
        {
            // 내려받기 갱신 파일
            m_DownLoadBundleTag.Add(loadType);
        }

        if (!m_LoadBundleTag.Contains(loadType))
        {
            // 로드할 에셋 번들
            m_LoadBundleTag.Add(loadType);
        }

        bool isTutorial = false;
        if(NUserInstance.sm_Instance != null)
        {
            isTutorial = NUserInstance.sm_Instance.IsForceTutorial();
        }
        // The tutorial bundle is tagged only while a forced tutorial is active, and only once.
        if (isTutorial && !m_LoadBundleTag.Contains("Tutorial"))
        {
            m_LoadBundleTag.Add("Tutorial");
        }

        if(stageData != null)
        {
            // Earlier random troop picks are cleared before WaveRegist records new ones per wave
            // through SetRandTroop.
            NSession.sm_Session.ClearRandTroop();

            // The boss-appear panel is preloaded only when the stage has spawn waves and contains
            // a boss-class troop.
            if (stageData.m_SpawnWaveTroopList != null
                && stageData.ExistPlayerClass(NConstantsCS.Troops.Mob_Class_Boss))
            {
                AddPreload("bundle/gui/ingame/NPanelBossAppearGuiPreFab.prefab", false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
            }

            // Each mode adds its own result and reward GUI prefabs, then registers its opponents.
            // Wave modes use WaveRegist, while Challenge, PvPFriend, RoadTrial, Invade and
            // GuildWar register an opposing deck instead.
            switch (stageData.m_GameMode)
            {
                case NGameMode.Event:
                    AddPreload("bundle/gui/ingame/NPanelBattleGameClearGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    // The config flag picks the simple or the full reward direction panel; only
                    // one of the two is preloaded.
                    if (NConfigManager.SimpleReward)
                        AddPreload("bundle/gui/ingame/NPanelSimpleRewardDirectGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    else
                        AddPreload("bundle/gui/ingame/NPanelRewardDirectGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    AddPreload("bundle/shape/effect/sceneEff/fx_levelUp.prefab", true, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

                    // Reward effects are preloaded only for the kinds of drops actually present in
                    // the drop info.
                    LoadRewardViewDirect();
                    WaveRegist(stageData);
                    break;
                case NGameMode.Adventure:
                    // Adventure also tags a per-chapter bundle; for example, m_Chapter 3 gives
                    // "Adv_Chapter_3".
                    string advLoadType = string.Format("Adv_Chapter_{0}", stageData.m_Chapter);
                    if (!m_LoadBundleTag.Contains(advLoadType))
                    {
                        m_LoadBundleTag.Add(advLoadType);
                    }
                    // The start dialog is cached with Immortality, while the other adventure
                    // panels use UseKeep.
                    AddPreload("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab", false, true, GameLoad.CachingType.Immortality, GameLoad.LoadingType.Block);
                    AddPreload("bundle/gui/ingame/NPanelRewardGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    AddPreload("bundle/gui/ingame/NPanelGameClearGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    if (NConfigManager.SimpleReward)
                        AddPreload("bundle/gui/ingame/NPanelSimpleRewardDirectGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    else
                        AddPreload("bundle/gui/ingame/NPanelRewardDirectGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    AddPreload("bundle/shape/effect/sceneEff/fx_levelUp.prefab", true, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

                    LoadRewardViewDirect();
                    WaveRegist(stageData);
                    break;
                case NGameMode.Infinity:
                    AddPreload("bundle/gui/ingame/NPanelBattleGameClearGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    if (NConfigManager.SimpleReward)
                        AddPreload("bundle/gui/ingame/NPanelSimpleRewardDirectGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    else
                        AddPreload("bundle/gui/ingame/NPanelRewardDirectGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

                    LoadRewardViewDirect();
                    WaveRegist(stageData);
                    break;
                // Challenge and PvPFriend share one branch. Neither calls WaveRegist, because the
                // opponent comes from ChallengeRegist.
                case NGameMode.Challenge:
                case NGameMode.PvPFriend:
                    AddPreload("bundle/gui/ingame/NPanelBattleGameClearGuiPreFab.prefab", false, true, GameLoad.CachingType.Immortality, GameLoad.LoadingType.Block);
                    AddPreload("bundle/gui/challenge/NPanelChallengeIntroGuiPreFab.prefab", false, true, GameLoad.CachingType.Immortality, GameLoad.LoadingType.Block);
                    AddPreload("bundle/gui/challenge/NPanelChallengeClearGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    AddPreload("bundle/gui/challenge/NPanelChallengeRewardGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

                    ChallengeRegist();
                    break;
                case NGameMode.Raid:
                    AddPreload("bundle/gui/raid/NPanelRaidRewardGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

                    // Raid registers only the player's master card model: loadSkill and
                    // isGameModel are false, so its skills are not walked.
                    if (NUserInstance.sm_Instance != null
                        && NUserInstance.sm_Instance.MasterCardInst != null)
                        RegistCardSkill(NUserInstance.sm_Instance.MasterCardInst.m_CardData, false, false, NUserInstance.sm_Instance.MasterCardInst.IsSuccessor);
                    WaveRegist(stageData);
                    break;
                case NGameMode.DailyDungeon:
                    AddPreload("bundle/gui/ingame/NPanelBattleGameClearGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

                    LoadRewardViewDirect();
                    WaveRegist(stageData);
                    break;
                case NGameMode.DeathTemple:
                    AddPreload("bundle/gui/survival/NPanelSurvivalIntervalGuiPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

                    WaveRegist(stageData);
                    break;
                // RoadTrial, Invade and GuildWar register an opposing deck rather than spawn
                // waves.
                case NGameMode.RoadTrial:
                    AddPreload("bundle/gui/roadTrial/NPanelRoadTrialRewardGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    RoadTrialRegist();
                    break;
                case NGameMode.Invade:
                    AddPreload("bundle/gui/invade/NPanelInvadeRewardGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    InvadeRegist();
                    break;
                case NGameMode.GuildWar:
                    AddPreload("bundle/gui/guild/NPanelGuildRewardGui.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                    GuildWarRegist();
                    break;
                // Any mode not listed above, including values added to NGameMode later, gets spawn
                // waves only, with no extra GUI prefabs.
                default:
                    WaveRegist(stageData);
                    break;
            }
        }

        if(NUserInstance.sm_Instance != null)
        {
            // 튜토리얼에 필요한 애니메이션 및 사운드
            string[] tutorialPathList = NUserInstance.sm_Instance.GetTutorialPathList();
            // Tutorial animation and sound paths are preloaded for every mode; a null list adds
            // nothing.
            if (tutorialPathList != null)
            {
                foreach(string tutPath in tutorialPathList)
                {
                    AddPreload(tutPath, true, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
                }
            }
        }

        // Must stay last, since everything registered above has to be in the lists before the
        // download and load begin.
        StartDownloadAndLoad();
    }

    /// <summary>
    /// Both the target stage and the target sub-stage are set to the game before the pre-load
    /// starts. The coroutine is started on the AssetLoader object, so it follows that object's
    /// lifetime rather than this manager's.
    /// </summary>
    public override void OnNotify_OnDownLoadBundle()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Game;
        NSession.sm_Session.ToSubSceneStage = NSceneStage.SceneStage_Game;

        AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.OnPre_Load(NSession.sm_Session.ToSceneStage, string.Empty));
    }

    /// <summary>
    /// Adds up to three reward effects: a gold chest when the gold flag is set, the card effect
    /// when the drop card array is non-empty, and an item chest when the drop item array is
    /// non-empty.
    /// </summary>
    void LoadRewardViewDirect()
    {
        if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
        {
            if (NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropGold)
                AddPreload("bundle/shape/effect/sceneEff/fx_reward_gold_chestBox.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
            if(NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropCardList != null 
                && NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropCardList.Length > 0)
            {
                AddPreload("bundle/shape/effect/sceneEff/NCardEffectPreFab.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
            }
            if (NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropItemList != null
                 && NStageInstance.sm_Instance.TryGameData.m_DropInfo.m_DropItemList.Length > 0)
            {
                AddPreload("bundle/shape/effect/sceneEff/fx_reward_item_chestBox.prefab", false, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
            }
        }
    }

    /// <summary>
    /// 내 덱 정보 등록
    /// </summary>
    /// <param name="stageData"></param>
    protected virtual void MyDeckRegist(NStageData stageData)
    {
        // The deck type comes from the stage, or is Troop_Base when there is no stage. Only
        // Troop_Base decks are chosen by the player's selected troop number; other types ask for
        // the single deck of that type.
        TroopType deckType = TroopType.Troop_Base;
        if (stageData != null)
            deckType = stageData.GetDeckTroopType();

        NCardInstance[] cardArr = null;
        // Without a session, a troop inventory or its dictionary, cardArr stays null and the deck
        // loop is skipped, but override cards and the mercenary below are still handled.
        if (NSession.sm_Session != null 
            && NCardTroopInven.sm_Instance != null
            && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            if (deckType == TroopType.Troop_Base)
            {
                cardArr = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(deckType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
            }
            else
            {
                cardArr = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(deckType);
            }
        }
        if (cardArr != null)
        {
            for (int cnt = 0; cnt < cardArr.Length; cnt++)
            {
                NCardInstance cardInst = cardArr[cnt];
                if (cardInst == null)
                    continue;
                if (cardInst.CardData == null)
                    continue;

                string path = string.Empty;
                // A costume replaces the model path used for the tag and for pooling. If the
                // costume index has no data, path stays empty, so no tag is added and AddPooling
                // receives an empty string.
                if (cardInst.BaseInfo.costume_index > 0)
                {
                    uint costume_index = cardInst.BaseInfo.costume_index;
                    NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((int)costume_index);
                    if (costumeData != null)
                    {
                        path = costumeData.GetModelPath();
                    }
                }
                else
                {
                    path = cardInst.CardData.GetModelPath(true, cardInst.IsSuccessor);
                }

                string dropTagName = Path.GetFileNameWithoutExtension(path);
                if (!string.IsNullOrEmpty(dropTagName)
                    && !m_LoadBundleTag.Contains(dropTagName))
                {
                    m_LoadBundleTag.Add(dropTagName);
                }

                // RegistCardSkill preloads the card's own game model, not the costume. A costumed
                // card therefore tags and preloads both its base model and its costume model.
                RegistCardSkill(cardInst.CardData, true, true, cardInst.IsSuccessor);

                RegistCardEquip(cardInst);

                RegistElement(cardInst.CardData);
                AddPooling(path);
            }
        }

        if (stageData != null)
        {
            // Override deck cards are defined by the stage. They always use the non-successor
            // model, and no equipment or element is registered for them.
            for (int cnt = 0; cnt < stageData.m_OverrideDeckIdxList.Count; cnt++)
            {
                NOverrideDeck overrideInfo = stageData.m_OverrideDeckIdxList[cnt];
                if (overrideInfo == null)
                    continue;

                NCardData cardData = null;
                if (NDataManager.sm_Instance != null)
                    cardData = NDataManager.sm_Instance.FindCardData(overrideInfo.m_CardIndex);

                if (cardData == null)
                    continue;

                string path = cardData.GetModelPath(true, false);
                string dropTagName = Path.GetFileNameWithoutExtension(path);
                if (!string.IsNullOrEmpty(dropTagName)
                    && !m_LoadBundleTag.Contains(dropTagName))
                {
                    m_LoadBundleTag.Add(dropTagName);
                }
                RegistCardSkill(cardData, true, true, false);

                AddPooling(path);
            }

            //
            // 대리인
            //
            NMercenaryInven.NMercenaryInfo hireData = null;
            // A mercenary is only considered in Adventure and Raid, and only while the hire is
            // effective.
            switch (stageData.m_GameMode)
            {
                case NGameMode.Adventure:
                case NGameMode.Raid:
                    if (NMercenaryInven.sm_Instance != null && NMercenaryInven.sm_Instance.IsEffectiveHire)
                        hireData = NMercenaryInven.sm_Instance.HireInfo;
                    break;
            }
            if (hireData != null && hireData.card != null)
            {
                // The model path is read from m_CardData but skills from CardData; both belong to
                // the same hired card instance.
                string path = hireData.card.m_CardData.GetModelPath(true, hireData.card.IsSuccessor);
                string dropTagName = Path.GetFileNameWithoutExtension(path);
                if (!string.IsNullOrEmpty(dropTagName)
                    && !m_LoadBundleTag.Contains(dropTagName))
                {
                    m_LoadBundleTag.Add(dropTagName);
                }
                RegistCardSkill(hireData.card.CardData, true, true, hireData.card.IsSuccessor);

                RegistCardEquip(hireData.card);
                
                RegistElement(hireData.card.CardData);
                AddPooling(path);
                // The mercenary spawn effect is pooled only when a mercenary was actually
                // registered.
                AddPooling("bundle/shape/effect/sceneEff/fxSpawnMercenary.prefab");
            }
        }
    }

    /// <summary>
    /// For each wave, this registers the selected traps and cut-scene assets, picks one troop at
    /// random, and registers that troop's cards. The pick is stored in the session by wave index,
    /// so each call of this method can choose a different troop.
    /// </summary>
    protected virtual void WaveRegist(NStageData stageData)
    {
        if (stageData == null)
            return;

        for (int cnt = 0; cnt < stageData.m_SpawnWaveTroopList.Count; cnt++)
        {
            NSpawnTroopData spawnTroopData = stageData.m_SpawnWaveTroopList[cnt];
            if (spawnTroopData == null)
                continue;

            if (spawnTroopData.m_TroopList == null)
                continue;

            // 트랩
            if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null)
            {
                // A trap's cine path is preloaded only for trap numbers present both in the
                // try-game's chosen trap list and in this wave's trap list. Trap numbers repeated
                // in both lists are added once per matching pair.
                if (NStageInstance.sm_Instance.TryGameData.m_WaveTrapList != null
                    && spawnTroopData.m_TrapList != null)
                {
                    foreach (int selectTrapNo in NStageInstance.sm_Instance.TryGameData.m_WaveTrapList)
                    {
                        foreach (int troopTrapNo in spawnTroopData.m_TrapList)
                        {
                            if (troopTrapNo == selectTrapNo)
                            {
                                NTrapData trapData = NDataManager.sm_Instance.FindTrapData(troopTrapNo);
                                if (trapData == null)
                                    continue;
                                AddPreload(trapData.m_TrapCinePath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
                            }
                        }
                    }
                }
            }

            if (spawnTroopData.m_WaveCutSceneData != null)
            {
                if (!string.IsNullOrEmpty(spawnTroopData.m_WaveCutSceneData.m_BaseSyncPath))
                {
                    // 등록된 에셋번들 경로는 소문자 Assets 로 앞글자가 시작된다.
                    // 프리팹 로드 경로는 소문자 assets 로 시작됨
                    string filePath = spawnTroopData.m_WaveCutSceneData.m_BaseSyncPath;
                    // The check finds "Assets/" or "assets/" anywhere in the path, not just at its
                    // start. Paths without either are prefixed for the bundle lookup; for example,
                    // "cut/a.prefab" becomes "assets/cut/a.prefab".
                    if (filePath.IndexOf("Assets/") < 0 && filePath.IndexOf("assets/") < 0)
                    {
                        filePath = string.Format("assets/{0}", filePath);
                    }
                    // Only a bundle that is found contributes a tag; its file name without the
                    // extension is the tag name.
                    string assetBundlePath = AssetLoader.sm_Instance.FindBundle(filePath);
                    if (!string.IsNullOrEmpty(assetBundlePath))
                    {
                        string tagName = Path.GetFileNameWithoutExtension(assetBundlePath);
                        if (!string.IsNullOrEmpty(tagName)
                            && !m_LoadBundleTag.Contains(tagName))
                        {
                            m_LoadBundleTag.Add(tagName);
                        }
                    }
                }

                foreach (NCutSceneData.NCutStep cutStep in spawnTroopData.m_WaveCutSceneData.m_CutStepList)
                {
                    if (cutStep == null)
                        continue;

                    // A string id of 0 or less means no GUI for this step; a positive id is
                    // resolved through the string data map.
                    if (cutStep.m_CutGuiPath > 0)
                    {
                        string cutGuiPath = NDataManager.sm_Instance.FindStringDataMap(cutStep.m_CutGuiPath);
                        AddPreload(cutGuiPath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
                    }

                    // Voice clips are only registered when the story is shown for this try.
                    if (NStageInstance.sm_Instance != null
                        && NStageInstance.sm_Instance.TryGameData.m_ShowStory)
                    {
                        foreach (NCutSceneData.NCutText cutText in cutStep.m_CutTextList)
                        {
                            if (cutText == null)
                                continue;

                            string voicePath = string.Empty;
                            if (cutText.m_VoicePath > 0)
                                voicePath = NDataManager.sm_Instance.FindStringDataMap(cutText.m_VoicePath);
                            if (!string.IsNullOrEmpty(voicePath))
                            {
                                // 번들 이름 등록. (등록된 경로는 Assets 로 앞글자가 대문자로 시작한다.)
                                string filepath = voicePath;
                                if (filepath.IndexOf("Assets/") < 0 && filepath.IndexOf("assets/") < 0)
                                {
                                    filepath = string.Format("assets/{0}", filepath);
                                }
                                string assetbundlePath = AssetLoader.sm_Instance.FindBundle(filepath);
                                // When FindBundle gives null or empty, the tag is also null or
                                // empty and is skipped, but the voice path is still preloaded.
                                string tagName = Path.GetFileNameWithoutExtension(assetbundlePath);
                                if (!string.IsNullOrEmpty(tagName)
                                    && !m_LoadBundleTag.Contains(tagName))
                                {
                                    m_LoadBundleTag.Add(tagName);
                                }

                                AddPreload(voicePath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
                            }
                        }
                    }

                    foreach (NCutSceneData.NCutSync cutSync in cutStep.m_CutSyncList)
                    {
                        if (cutSync == null)
                            continue;

                        if (!string.IsNullOrEmpty(cutSync.m_SyncPath))
                        {
                            // 번들 이름 등록. ()등록된 경로는 Assets 로 앞글자가 대문자로 시작한다.
                            string filepath = cutSync.m_SyncPath;
                            if (filepath.IndexOf("Assets/") < 0 && filepath.IndexOf("assets/") < 0)
                            {
                                filepath = string.Format("assets/{0}", filepath);
                            }
                            string assetbundlePath = AssetLoader.sm_Instance.FindBundle(filepath);
                            string tagName = Path.GetFileNameWithoutExtension(assetbundlePath);
                            if (!string.IsNullOrEmpty(tagName)
                                && !m_LoadBundleTag.Contains(tagName))
                            {
                                m_LoadBundleTag.Add(tagName);
                            }

                            // The preload uses the original, unprefixed sync path; the "assets/"
                            // prefix is only used for the bundle lookup.
                            AddPreload(cutSync.m_SyncPath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
                        }

                        string mecanimPath = string.Empty;
                        if (cutSync.m_Mecanim > 0)
                            mecanimPath = NDataManager.sm_Instance.FindStringDataMap(cutSync.m_MecanimPath);
                        if (!string.IsNullOrEmpty(mecanimPath))
                        {
                            // 번들 이름 등록. ()등록된 경로는 Assets 로 앞글자가 대문자로 시작한다.)
                            string filepath = mecanimPath;
                            if (filepath.IndexOf("Assets/") < 0 && filepath.IndexOf("assets/") < 0)
                            {
                                filepath = string.Format("assets/{0}", filepath);
                            }
                            string assetbundlePath = AssetLoader.sm_Instance.FindBundle(filepath);
                            string tagName = Path.GetFileNameWithoutExtension(assetbundlePath);
                            if (!string.IsNullOrEmpty(tagName)
                                && !m_LoadBundleTag.Contains(tagName))
                            {
                                m_LoadBundleTag.Add(tagName);
                            }

                            AddPreload(mecanimPath, false, true, GameLoad.CachingType.Mortality_LoadStep, GameLoad.LoadingType.Block);
                        }
                    }
                }
            }

            // The integer Random.Range excludes its maximum, so with three troops slotPos is 0, 1
            // or 2. With an empty list Range(0, 0) returns 0, and the bounds check below leaves
            // selectTroopNo at 0.
            int slotPos = Random.Range(0, spawnTroopData.m_TroopList.Count);
            int selectTroopNo = 0;
            if (slotPos < spawnTroopData.m_TroopList.Count)
            {
                selectTroopNo = spawnTroopData.m_TroopList[slotPos];
            }

            if(NSession.sm_Session != null)
            {
                // The pick is recorded for this wave index even when it is 0, so every wave has an
                // entry.
                NSession.sm_Session.SetRandTroop(cnt, selectTroopNo);
            }


            // A wave with no selected troop records 0 and registers no cards.
            if (selectTroopNo == 0)
                continue;

            NTroopData trooopData = NDataManager.sm_Instance.FindTroopData(selectTroopNo);
            if (trooopData != null 
                && trooopData.m_CardList != null)
            {
                foreach (int num in trooopData.m_CardList)
                {
                    NCardData cardData = NDataManager.sm_Instance.FindCardData(num);
                    if (cardData == null)
                        continue;
                    // Every wave's troop cards get their model and skills preloaded through
                    // RegistCardSkill, but only the first wave's models are also pooled below.
                    RegistCardSkill(cardData, true, true, false);

                    RegistElement(cardData);

                    if (cnt == 0)
                    {
                        string path = cardData.GetModelPath(true, false);
                        AddPooling(path);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Registers the enemy guild's defence deck at the gate being attacked. The gate is GateDoor
    /// when no guild war instance exists. If the gate has deployed cards, up to five are looked up
    /// by slot. Otherwise placeholder front and back defence cards are built at max level according
    /// to the gate's formation.
    /// </summary>
    void GuildWarRegist()
    {
        NGuildGate gate = NGuildGate.GateDoor;
        if(NGuildInven.sm_Instance != null 
            && NGuildInven.sm_Instance.GuildWarInst != null)
        {
            gate = NGuildInven.sm_Instance.GuildWarInst.TryGuildGate;
        }

        NGuildInstance guildInfo = NGuildInven.sm_Instance.Find_GuildInst(NGuildInven.sm_Instance.EnemyGuildSeq);
        if(guildInfo != null)
        {
            NCardInstance[] arrCard = guildInfo.GuildCastleInst.TroopDic.GetDeckCardArray(TroopType.Troop_GuildGate, (NTroopsNo)gate);
            NFormationType campType = guildInfo.GuildCastleInst.GetDeckCampType(gate);
            // A null or empty card array switches every slot to generated placeholder cards.
            bool bHaveDropPoint = (arrCard != null ? arrCard.Length > 0 : false);

            NCardData cardData1 = NDataManager.sm_Instance.FindCardData(NConstants.GUILD_WAR_DEFENCE_FRONT_CARD_INDEX);
            NCardData cardData2 = NDataManager.sm_Instance.FindCardData(NConstants.GUILD_WAR_DEFENCE_BACK_CARD_INDEX);
            // Slots are numbered 1 to 5, which is why cnt + 1 is used for lookups and assignments.
            for (int cnt = 0; cnt < 5; cnt++)
            {
                NCardInstance cardInst = null;
                if(bHaveDropPoint)
                {
                    if(arrCard != null)
                    {
                        int find_slot = cnt + 1;
                        // Array.Find returns null when no deployed card sits in that slot, and the
                        // null check below then skips the slot.
                        cardInst = System.Array.Find(arrCard, (s) => {
                            return s.GetDeckSlotPos(TroopType.Troop_GuildGate, (NTroopsNo)gate) == find_slot;
                        });
                    }
                }
                else
                {
                    // The formation decides, slot by slot, whether the front-line or the back-line
                    // defence card is used.
                    if (NCardManager.IsFrontLine(campType, (byte)(cnt+1)))
                    {
                        cardInst = new NCardInstance(cardData1);
                        // Experience is set to the amount for the maximum card level at the card's
                        // initial grade, so placeholders load as max-level cards.
                        cardInst.m_CardExp = NDataManager.GetCardLevelExp((int)NConstantsCS.Restriction.MaxCardLevel, cardData1.m_InitGrade);
                    }
                    else
                    {
                        cardInst = new NCardInstance(cardData2);
                        cardInst.m_CardExp = NDataManager.GetCardLevelExp((int)NConstantsCS.Restriction.MaxCardLevel, cardData2.m_InitGrade);
                    }
                    // Gives the placeholder a random sequence number: 1 + cnt plus a value from 0
                    // to 99999998. For example, cnt 2 with a random value of 500 gives 503.
                    cardInst.Card_Seq = (ulong)(1 + cnt + Random.Range(0, 99999999));
                    // Placing the generated card into its gate slot makes it match the layout a
                    // deployed card would have.
                    cardInst.SetDeckSlotPos(TroopType.Troop_GuildGate, (NTroopsNo)gate, (byte)(cnt+1));
                }

                if (cardInst != null)
                {
                    RegistCardSkill(cardInst.CardData, true, true, false);
                    RegistCardEquip(cardInst);
                    RegistElement(cardInst.CardData);
                    string path = cardInst.CardData.GetModelPath(true, false);
                    AddPooling(path);
                }
            }
        }
    }

    /// <summary>
    /// Registers the invade target: the player's master card model without skills, the enemy deck
    /// cards with skills, equipment and costume-aware models, and the enemy's defence weapons.
    /// Nothing is registered when the target info or its troop dictionary is missing.
    /// </summary>
    void InvadeRegist()
    {
        if (NInvadeInven.sm_Instance == null
            || NInvadeInven.sm_Instance.InvadeTargetInfo == null
            || NInvadeInven.sm_Instance.InvadeTargetInfo.m_TroopDic == null)
            return;

        if (NUserInstance.sm_Instance != null
            && NUserInstance.sm_Instance.MasterCardInst != null)
            RegistCardSkill(NUserInstance.sm_Instance.MasterCardInst.m_CardData, false, false, NUserInstance.sm_Instance.MasterCardInst.IsSuccessor);

        List<NCardInstance> enemyDeck = NInvadeInven.sm_Instance.InvadeTargetInfo.m_TroopDic.GetDeckCardList(TroopType.Troop_Invade);
        if (enemyDeck != null && enemyDeck.Count > 0)
        {
            foreach (NCardInstance cardInst in enemyDeck)
            {
                if (cardInst == null)
                    continue;
                if (cardInst.CardData == null)
                    continue;
                RegistCardSkill(cardInst.CardData, true, true, false);

                RegistCardEquip(cardInst);

                RegistElement(cardInst.CardData);
                // The successor model path is replaced by the costume model when a costume with
                // data exists. Only this final path is tagged and pooled, while RegistCardSkill
                // has already preloaded the non-successor base model.
                string path = cardInst.CardData.GetModelPath(true, cardInst.IsSuccessor);

                if (cardInst.BaseInfo.costume_index > 0)
                {
                    uint costume_index = cardInst.BaseInfo.costume_index;
                    NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((int)costume_index);
                    if (costumeData != null)
                    {
                        path = costumeData.GetModelPath();
                    }
                }

                string tagName = Path.GetFileNameWithoutExtension(path);
                if (!string.IsNullOrEmpty(tagName)
                    && !m_LoadBundleTag.Contains(tagName))
                {
                    m_LoadBundleTag.Add(tagName);
                }
                AddPooling(path);
            }
        }

        List<NetInvadeWeapon> enemyWeapon = NInvadeInven.sm_Instance.InvadeTargetInfo.WeaponList;
        if (enemyWeapon != null && enemyWeapon.Count > 0)
        {
            foreach (NetInvadeWeapon weapon in enemyWeapon)
            {
                if (weapon == null)
                    continue;
                // The weapon's data number is its index plus its evolve level, clamped to between
                // 0 and INVADE_WEAPON_MAX_EVOLVE. For example, weapon_idx 100 with evolve 2 gives
                // 102, and a negative evolve counts as 0.
                int weaponNo = (int)weapon.weapon_idx + Mathf.Clamp((int)weapon.evolve, 0, (int)NConstantsCS.InvadeDefine.INVADE_WEAPON_MAX_EVOLVE);
                NCardData weaponCardData = null;
                NInvadeDefenceToolData toolData = NDataManager.sm_Instance.FindInvadeDefenceToolData(weaponNo);
                if (toolData != null)
                {
                    int cardGroup = toolData.CardGroup;
                    if (weapon != null)
                    {
                        // 무기가 사용하는 카드데이터를 가져온다. (DNA 보유카드 외형이 우선 적용됨)
                        weaponCardData = NDataManager.sm_Instance.FindCardData(toolData.m_CardIndex);
                        // The card named by the tool's card index is used only if it belongs to
                        // the tool's card group; otherwise the tool's own CardData is used.
                        if (weaponCardData == null || weaponCardData.m_CardGroup != cardGroup)
                        {
                            weaponCardData = toolData.CardData;
                        }
                    }
                }

                // Weapons are registered with skills and pooled, but get no bundle tag of their
                // own here apart from the one RegistCardSkill adds.
                if (weaponCardData != null)
                {
                    RegistCardSkill(weaponCardData, true, true, false);
                    string path = weaponCardData.GetModelPath(true, false);
                    AddPooling(path);
                }
            }
        }
    }

    /// <summary>
    /// Works like InvadeRegist for the road trial opponent's PvP deck, without weapons. The
    /// player's master card is registered before the empty-deck check, so it is registered even
    /// when the enemy deck is empty.
    /// </summary>
    void RoadTrialRegist()
    {
        if (NRoadTrialInven.sm_Instance == null
            || NRoadTrialInven.sm_Instance.RoadTrialMatchInfo == null
            || NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic == null)
            return;

        if (NUserInstance.sm_Instance != null
            && NUserInstance.sm_Instance.MasterCardInst != null)
            RegistCardSkill(NUserInstance.sm_Instance.MasterCardInst.m_CardData, false, false, NUserInstance.sm_Instance.MasterCardInst.IsSuccessor);

        List<NCardInstance> enemyDeck = NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic.GetDeckCardList(TroopType.Troop_Pvp);
        if (enemyDeck == null || enemyDeck.Count <= 0)
            return;
        foreach (NCardInstance cardInst in enemyDeck)
        {
            if (cardInst == null)
                continue;
            if (cardInst.CardData == null)
                continue;
            RegistCardSkill(cardInst.CardData, true, true, false);

            RegistCardEquip(cardInst);

            RegistElement(cardInst.CardData);
            string path = cardInst.CardData.GetModelPath(true, cardInst.IsSuccessor);

            if (cardInst.BaseInfo.costume_index > 0)
            {
                uint costume_index = cardInst.BaseInfo.costume_index;
                NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((int)costume_index);
                if (costumeData != null)
                {
                    path = costumeData.GetModelPath();
                }
            }

            string tagName = Path.GetFileNameWithoutExtension(path);
            if (!string.IsNullOrEmpty(tagName)
                && !m_LoadBundleTag.Contains(tagName))
            {
                m_LoadBundleTag.Add(tagName);
            }
            AddPooling(path);
        }
    }

    /// <summary>
    /// Registers the challenge opponent's PvP deck. Unlike RoadTrialRegist, this returns before
    /// registering either master card when the enemy deck is empty. Both masters are registered
    /// without skills.
    /// </summary>
    void ChallengeRegist()
    {
        if (NChallengeInven.sm_Instance == null
            || NChallengeInven.sm_Instance.m_PvpEnemyInfo == null
            || NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic == null)
            return;

        List<NCardInstance> enemyDeck = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.GetDeckCardList(TroopType.Troop_Pvp);
        if (enemyDeck == null || enemyDeck.Count <= 0)
            return;

        if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.MasterCardInst != null)
            RegistCardSkill(NUserInstance.sm_Instance.MasterCardInst.m_CardData, false, false, NUserInstance.sm_Instance.MasterCardInst.IsSuccessor);

        if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst != null)
        {
            RegistCardSkill(NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.CardData, false, false, NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.IsSuccessor);
        }

        foreach (NCardInstance cardInst in enemyDeck)
        {
            if (cardInst == null)
                continue;
            if (cardInst.CardData == null)
                continue;
            // Enemy challenge cards keep their successor state for both the skill registration and
            // the pooled model path.
            RegistCardSkill(cardInst.CardData, true, true, cardInst.IsSuccessor);

            RegistCardEquip(cardInst);

            RegistElement(cardInst.CardData);
            string path = cardInst.CardData.GetModelPath(true, cardInst.IsSuccessor);
            AddPooling(path);
        }
    }

    /// <summary>
    /// Each non-null equipment slot whose item has a skill adds that skill's effects with UseKeep
    /// caching; a null card or equipment list adds nothing.
    /// </summary>
    public void RegistCardEquip(NCardInstance cardInst)
    {
        if(cardInst != null && cardInst.EquipList != null)
        {
            for(int slotCnt = 0; slotCnt < cardInst.EquipList.Count; slotCnt++)
            {
                if (cardInst.EquipList[slotCnt] != null && cardInst.EquipList[slotCnt].ItemData.m_SkillData != null)
                {
                    AddSkillPath(cardInst.EquipList[slotCnt].ItemData.m_SkillData, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
                }
            }
        }
    }

    public void RegistElement(NCardData cardData)
    {
    }

    // 카드가 갖는 모든 스킬 프리팹을 수집한다.
    public void RegistCardSkill(NCardData cardData, bool loadSkill = true, bool isGameModel = true, bool isSuccessor = false)
    {
        // A null card registers nothing. Otherwise the model tag and preload are always added.
        // Base, active and ultimate skills are walked only when loadSkill is true, so master cards
        // registered with loadSkill false contribute just their model.
        if (cardData == null)
            return;

        // isGameModel and isSuccessor choose which model variant of the card is tagged and
        // preloaded.
        string modelPath = cardData.GetModelPath(isGameModel, isSuccessor);
        string tagName = Path.GetFileNameWithoutExtension(modelPath);
        if (!string.IsNullOrEmpty(tagName)
            && !m_LoadBundleTag.Contains(tagName))
        {
            m_LoadBundleTag.Add(tagName);
        }
        AddPreload(modelPath, true, true, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);

        if (loadSkill && cardData.m_BaseSkillDatas != null)
        {
            foreach (NSkillData skillData in cardData.m_BaseSkillDatas)
            {
                if (skillData == null)
                    continue;

                AddSkillPath(skillData, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
            }
        }
        if (loadSkill && cardData.m_ActiveSkillDatas != null)
        {
            foreach (NSkillData skillData in cardData.m_ActiveSkillDatas)
            {
                if (skillData == null)
                    continue;

                AddSkillPath(skillData, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
            }
        }
        if (loadSkill && cardData.m_UltimateSkillData != null)
        {
            AddSkillPath(cardData.m_UltimateSkillData, GameLoad.CachingType.UseKeep, GameLoad.LoadingType.Block);
        }
    }

    /// <summary>
    /// For buff types that turn into or summon a card, the buff value is rounded to a card index;
    /// for example, a value of 1204.6 gives card 1205. That card is then fully registered with
    /// default arguments, skills included, so its own buffs can reach this method again.
    /// </summary>
    void AddSkillBuffModel(NBuffData buffData)
    {
        if(buffData == null)
        {
            return;
        }

        NCardData cardData = null;
        switch (buffData.GetBuffType())
        {
            case NBuffType.MakeAgo:
            case NBuffType.ArmorOfGod:
            case NBuffType.SummonIfrit:
            case NBuffType.ConnectIfrit:
            case NBuffType.IllusionKnight:
            case NBuffType.GodOfWar:
            case NBuffType.Polymorph:
            case NBuffType.SaberTiger:
            case NBuffType.ShadowMarker:
                int cardIndex = Mathf.RoundToInt((float)buffData.m_BuffValue);
                // Indexes of 0 or less, and buff types not listed above, register no card.
                if(cardIndex > 0) {
                    cardData = NDataManager.sm_Instance.FindCardData(cardIndex);
                }
                break;
        }
        
        if(cardData != null)
        {
            RegistCardSkill(cardData);
        }
    }

    /// <summary>
    /// Adds the effect prefabs one skill needs, passing the caller's caching and loading types
    /// through to every preload. These cover the begin and end motions of the target and self
    /// buffs, the projectile, the explosion and the cast flash. A buff is only used when its type
    /// data exists, and each buff may also pull in a card model through AddSkillBuffModel.
    /// </summary>
    void AddSkillPath(NSkillData skillData, GameLoad.CachingType destroy_type, GameLoad.LoadingType loading_type)
    {
        if(skillData == null)
        {
            return;
        }

        // 대상측 버프모션
        if (skillData.m_TarBuffData != null && skillData.m_TarBuffData.m_BuffTypeData != null)
        {
            AddPreload(skillData.m_TarBuffData.m_BuffTypeData.m_BeginBuffPath, true, true, destroy_type, loading_type);
            AddPreload(skillData.m_TarBuffData.m_BuffTypeData.m_EndBuffPath, true, true, destroy_type, loading_type);
            AddSkillBuffModel(skillData.m_TarBuffData);
        }
        // 자신측 버프모션
        if (skillData.m_SelfBuffData != null && skillData.m_SelfBuffData.m_BuffTypeData != null)
        {
            AddPreload(skillData.m_SelfBuffData.m_BuffTypeData.m_BeginBuffPath, true, true, destroy_type, loading_type);
            AddPreload(skillData.m_SelfBuffData.m_BuffTypeData.m_EndBuffPath, true, true, destroy_type, loading_type);
            AddSkillBuffModel(skillData.m_SelfBuffData);
        }
        // 투사체
        if (skillData.m_ProjectileData != null)
        {
            AddPreload(skillData.m_ProjectileData.m_ProjectilePrefab, true, true, destroy_type, loading_type);
        }
        // 폭발
        if (skillData.m_ExplosionData != null)
        {
            AddPreload(skillData.m_ExplosionData.m_ExplosionPrefab, true, true, destroy_type, loading_type);
        }
        // 시전시 무조건 플레쉬
        if (skillData.m_ExpFlashData != null)
        {
            AddPreload(skillData.m_ExpFlashData.m_ExplosionPrefab, true, true, destroy_type, loading_type);
        }
    }
}
