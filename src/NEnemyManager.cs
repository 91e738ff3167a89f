/*
 * Runs the enemy side of a battle as an NCardManager subclass that publishes itself through the
 * static sm_Instance. Each frame, Update asks IsAnnihilation whether the current wave's purpose
 * from the stage data is met. That check also advances the survival timers, decrements
 * m_PurposeValue and starts follow-up spawns. A true result leads to PrepairNextWave, which
 * advances m_WaveIndex and either ends the battle for the current game mode or sets BattleEnd.
 * Per-mode spawn coroutines turn stage, troop, guild, PvP or practice data into NCardInstance
 * objects, call PrepareSpawnList before SpawnPlayer, notify NGameManager and, in most of them,
 * clear m_SpawnPending at the end so Update's check resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy-team card manager: the base class owns m_PlayerList, m_WaveIndex, m_PurposeValue,
/// m_ProcTime, m_ProcEnable and m_SpawnPending, and this class reads and updates them to judge wave
/// completion and spawn the next enemies.
/// </summary>
public class NEnemyManager : NCardManager
{
    /// <summary>
    /// Static handle to the live enemy manager, set in Awake and reset to null in OnDestroy. The
    /// SurvivalTime branches of IsAnnihilation and other classes read m_PlayerList through it.
    /// </summary>
    public static NEnemyManager sm_Instance = null;

    public NEnemyManager()
    {
    }

    /// <summary>
    /// The base Awake runs before the instance is published, so the base setup has finished by the
    /// time other code can reach this object through sm_Instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Resets the static handle when this object is destroyed, so callers that test sm_Instance for
    /// null stop reaching the destroyed manager.
    /// </summary>
    protected void OnDestroy()
    {
        sm_Instance = null;
    }

    /// <summary>
    /// Per-frame driver of wave completion. Nothing happens unless processing is enabled, no spawn
    /// is pending and the game manager is in the BattleBegin state. When IsAnnihilation reports the
    /// wave done, the next wave is prepared either at once or, during a tutorial, after a
    /// slow-motion effect and a polling coroutine.
    /// </summary>
    protected override void Update()
    {
        // m_SpawnPending is set by the survival branches of IsAnnihilation just before they start
        // a spawn coroutine, and the coroutine clears it at its end. Gating on it stops the check
        // from running again on the finished wave's dead list while new enemies are still being
        // created.
        if (m_ProcEnable && m_SpawnPending == false)
        {
            if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
            {
                if (IsAnnihilation() == true)
                {
                    // Cleared before anything else so this annihilation is handled once. Later
                    // frames skip the block, and this class never sets the flag back to true
                    // itself.
                    m_ProcEnable = false;

                    bool isTutoPlaying = false;

                    // A tutorial counts as playing only when its GUI instance exists and reports
                    // IsTutoPlaying; a missing tutorial GUI is treated as no tutorial.
                    if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
                        isTutoPlaying = true;

                    if (isTutoPlaying == false)
                    {
                        // Without a tutorial, the wave transition happens in this same frame.
                        PrepairNextWave();
                    }
                    else
                    {
                        // PrepairNextWave calls StartTimeScale only when m_ClearSlow is true.
                        // Clearing it here keeps the transition from starting a second time-scale
                        // effect on top of the one started on the next line.
                        m_ClearSlow = false;

                        if(NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        // The transition is deferred to PrepairNextWaveCo, which waits until the
                        // tutorial reports that it has stopped.
                        StartCoroutine(PrepairNextWaveCo());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls the tutorial state every 0.1 seconds and calls PrepairNextWave once, as soon as the
    /// tutorial is no longer playing, then ends. WaitForSeconds runs on scaled time, so the
    /// slow-motion effect started in Update stretches each poll in real time. If the tutorial never
    /// stops, the loop keeps polling for as long as the coroutine lives.
    /// </summary>
    System.Collections.IEnumerator PrepairNextWaveCo()
    {
        while (true)
        {
            bool isTutoPlaying = false;

            if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
                isTutoPlaying = true;

            if (isTutoPlaying == false)
            {
                PrepairNextWave();
                break;
            }

            // Waiting here instead of each frame keeps the poll rate fixed at 0.1 game seconds per
            // check.
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Returns true when the current wave's purpose is satisfied. It is also the engine for the
    /// survival purposes: it adds the frame's game time to m_ProcTime, counts down m_PurposeValue,
    /// starts spawn coroutines and can force every remaining enemy to die. Because of these side
    /// effects, it must be called once per frame, and only through Update's gate.
    /// </summary>
    protected bool IsAnnihilation()
    {
        NWavePurpose purpose = NWavePurpose.Eliminate;

        NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

        // When no stage data or no wave entries exist, purpose stays Eliminate, so the wave ends
        // once everything in m_PlayerList is dead.
        if (tryStageData != null && tryStageData.m_SpawnWaveTroopList.Count > 0)
        {
            // Clamping keeps the lookup inside the list even after m_WaveIndex has moved past the
            // last wave. For example, with 3 entries a m_WaveIndex of 5 reads entry 2, and a
            // negative index reads entry 0.
            int waveIdx = Mathf.Clamp(m_WaveIndex, 0, tryStageData.m_SpawnWaveTroopList.Count - 1);

            if (tryStageData.m_SpawnWaveTroopList[waveIdx] != null)
                purpose = tryStageData.m_SpawnWaveTroopList[waveIdx].m_WavePurpose;
        }

        // While an ultimate is playing the method returns before any branch runs. No timer
        // advances and no counter changes during that time, so the survival clocks effectively
        // pause.
        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.IsUltimatePlaying() == true)
            return false;

        switch (purpose)
        {
            // Counts dead entries and compares them to the full list size. An empty m_PlayerList
            // gives 0 >= 0 and ends the wave at once.
            case NWavePurpose.Eliminate:
                {
                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    // Compares against Count, which includes every slot in the list, so every
                    // listed enemy must carry m_Death for the wave to end.
                    if (deathCount >= m_PlayerList.Count)
                    {
                        return true;
                    }
                }
                break;

            // Protect uses the same test as Eliminate here: the wave ends when all listed enemies
            // are dead.
            case NWavePurpose.Protect:
                {
                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    if (deathCount >= m_PlayerList.Count)
                    {
                        return true;
                    }
                }

                break;

            // m_PurposeValue is used as remaining seconds. Each full second of game time removes
            // one, and the wave ends when it reaches zero or when all enemies are dead. For
            // example, a value of 30 ends the wave after about 30 seconds if enemies survive that
            // long.
            case NWavePurpose.SurvivalTime:
                {
                    bool isTutoPlaying = false;

                    if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
                        isTutoPlaying = true;

                    // 1초
                    m_ProcTime += NUtil.GameDeltaTime();

                    // m_ProcTime keeps accumulating during a tutorial, but no second is taken off
                    // until the tutorial stops. The first frame after the tutorial then takes one
                    // second off at once, because the accumulated time is already at least 1.
                    if (isTutoPlaying == false && m_ProcTime >= 1.0f && m_PurposeValue > 0)
                    {
                        --m_PurposeValue;

                        // The accumulator is reset to 0 instead of reduced by 1, so leftover time
                        // is dropped. For example, 1.04 becomes 0 and the next tick needs another
                        // full second.
                        m_ProcTime = 0.0f;
                    }

                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    // Either condition ends the wave. On timeout the enemies still standing are
                    // finished off below, so the game sees a fully defeated wave.
                    if (deathCount >= m_PlayerList.Count || m_PurposeValue <= 0)
                    {
                        // The players are gathered into a separate list first and then disabled,
                        // so the loop that calls SetPlayerState walks a snapshot that does not
                        // change if the state change alters m_PlayerList.
                        List<NPlayer> collectEnemyPlayer = new List<NPlayer>();

                        foreach (NPlayerStateInfo playerInfo in NEnemyManager.sm_Instance.m_PlayerList)
                        {
                            if (playerInfo != null && playerInfo.m_Player != null)
                                collectEnemyPlayer.Add(playerInfo.m_Player);
                        }

                        foreach (NPlayer player in collectEnemyPlayer)
                        {
                            if (player != null && player.m_PlayerState == NPlayerState.Enable)
                            {
                                player.m_Ability.Hp = 0;
                                player.SetPlayerState(NPlayerState.Disable);
                            }
                        }

                        return true;
                    }
                }
                break;

            // m_PurposeValue counts the waves still to clear. Each time all enemies are dead it
            // drops by one, and it ends the purpose when it reaches zero; otherwise the next group
            // is spawned from here. For example, a value of 3 gives clear → 2 and respawn, clear →
            // 1 and respawn, clear → 0 and return true.
            case NWavePurpose.SurvivalWave:
                {
                    //Wave 증가!!
                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    // Nothing happens until the current group is fully dead. Timed waves are
                    // handled by the SurvivalWave10s and SurvivalWave5s branches instead.
                    if (deathCount >= m_PlayerList.Count)
                    {
                        // Decremented before the end test, so the last group's clear is what
                        // brings the value to zero.
                        --m_PurposeValue;

                        if (m_PurposeValue <= 0)
                            return true;

                        // Set before any spawn starts. This method returns false in this path and
                        // m_ProcEnable stays true, so without the flag the next frame would see
                        // the same dead list and decrement m_PurposeValue again.
                        m_SpawnPending = true;

                        //------------------------------------------------------
                        // 덱 플레이어들 이동

                        if (NDeckManager.sm_Instance != null)
                            NDeckManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.User, m_WaveIndex, false);

                        //------------------------------------------------------
                        // Notice

                        if (tryStageData != null && m_WaveIndex < tryStageData.m_SpawnWaveTroopList.Count && tryStageData.m_SpawnWaveTroopList[m_WaveIndex] != null)
                        {
                            // maxWave comes from the wave's table value, while m_PurposeValue is
                            // the live counter. With maxWave 5 and m_PurposeValue now 4, the
                            // notice shows wave 2 of 5.
                            int maxWave = tryStageData.m_SpawnWaveTroopList[m_WaveIndex].m_PurposeValue;
                            NNotice.OpenNotice(string.Format(NUtil.Localize("Fomat_InGame_Wave"), maxWave - m_PurposeValue + 1, maxWave));
                        }

                        if (NStageInstance.sm_Instance != null)
                        { 
                            NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                            if (stageData != null)
                            {
                                // The delay before the next group defaults to 1 second and is
                                // replaced by the real-turn manager's m_WaveWaitTime when that
                                // manager exists.
                                float waitTime = 1f;

                                if (NRealTurnGameManager.sm_RtInstance != null)
                                {
                                    waitTime = NRealTurnGameManager.sm_RtInstance.m_WaveWaitTime;
                                }

                                // DeathTemple loads a different stage for every wave through
                                // SpawnSurvivalWave. Other modes respawn from the same stage entry
                                // through SpawnWaveCo, with spawn effects and random offsets on.
                                switch (stageData.m_GameMode)
                                {
                                    case NGameMode.DeathTemple:
                                        StartCoroutine(SpawnSurvivalWave(waitTime));
                                        break;

                                    default:
                                        StartCoroutine(SpawnWaveCo(waitTime, true, true));
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Without a stage instance, the default SpawnWaveCo path is used with
                            // the 1-second delay.
                            StartCoroutine(SpawnWaveCo(1f, true, true));
                        }
                    }
                }

                break;

            // Ends when all enemies are dead and m_PurposeValue is 1 or lower. Before that, a new
            // group is spawned when all enemies die or after every 10 seconds of non-tutorial game
            // time, whichever comes first. For example, a value of 3 spawns at 10 s (→2) and at 20
            // s (→1); after that the timer no longer spawns and clearing everyone ends the
            // purpose.
            case NWavePurpose.SurvivalWave10s:
                {
                    //Wave 증가!!
                    bool nextWave = false;
                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    if (deathCount >= m_PlayerList.Count)
                    {
                        // With one wave left, clearing the field ends the purpose instead of
                        // spawning.
                        if (m_PurposeValue <= 1)
                            return true;

                        nextWave = true;
                    }

                    bool isTutoPlaying = false;

                    if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
                        isTutoPlaying = true;

                    // Unlike SurvivalTime, this timer does not advance during a tutorial.
                    if (isTutoPlaying == false)
                        m_ProcTime += NUtil.GameDeltaTime();

                    // The timer path needs more than one wave left, while a full clear with more
                    // than one left spawns regardless of elapsed time. In both cases the timer
                    // restarts from zero.
                    if ((m_ProcTime >= 10.0f && m_PurposeValue > 1) || nextWave == true)
                    {
                        --m_PurposeValue;

                        m_ProcTime = 0.0f;
                        m_SpawnPending = true;

                        StartCoroutine(SpawnWaveCo(0f, true, true));
                    }
                }

                break;

            // Same rules as SurvivalWave10s with a 5-second interval. For example, a value of 2
            // spawns once after 5 s (→1), and the purpose ends when that field is cleared.
            case NWavePurpose.SurvivalWave5s:
                {
                    //Wave 증가!!
                    bool nextWave = false;
                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    if (deathCount >= m_PlayerList.Count)
                    {
                        if (m_PurposeValue <= 1)
                            return true;

                        nextWave = true;
                    }

                    bool isTutoPlaying = false;

                    if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
                        isTutoPlaying = true;

                    if (isTutoPlaying == false)
                        m_ProcTime += NUtil.GameDeltaTime();

                    if ((m_ProcTime >= 5.0f && m_PurposeValue > 1) || nextWave == true)
                    {
                        --m_PurposeValue;

                        m_ProcTime = 0.0f;
                        m_SpawnPending = true;

                        StartCoroutine(SpawnWaveCo(0f, true, true));
                    }
                }

                break;

            // m_PurposeValue counts remaining seconds. On each 1-second tick it drops by one, and
            // whenever the new value is a multiple of 5 it drops once more and a group is spawned
            // immediately. For example, 12 → 11 → 10, which is a multiple of 5, so it becomes 9
            // and a spawn starts.
            case NWavePurpose.SurvivalTimeWave5s:
                {
                    //Wave 증가!!
                    bool isTutoPlaying = false;

                    if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
                        isTutoPlaying = true;

                    // 1초
                    m_ProcTime += NUtil.GameDeltaTime();

                    if (isTutoPlaying == false && m_ProcTime >= 1.0f && m_PurposeValue > 0)
                    {
                        --m_PurposeValue;

                        m_ProcTime = 0.0f;

                        // Setting m_SpawnPending here also pauses the clock. Update stops calling
                        // this method until the spawn coroutine finishes, so no m_ProcTime is
                        // gathered during the spawn.
                        if (m_PurposeValue % 5 == 0)
                        {
                            --m_PurposeValue;

                            m_ProcTime = 0.0f;
                            m_SpawnPending = true;

                            StartCoroutine(SpawnWaveCo(0f, true, true));
                        }
                    }

                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    // The end condition and the forced kill of the remaining enemies match the
                    // SurvivalTime branch.
                    if (deathCount >= m_PlayerList.Count || m_PurposeValue <= 0)
                    {
                        List<NPlayer> collectEnemyPlayer = new List<NPlayer>();

                        foreach (NPlayerStateInfo playerInfo in NEnemyManager.sm_Instance.m_PlayerList)
                        {
                            if (playerInfo != null && playerInfo.m_Player != null)
                                collectEnemyPlayer.Add(playerInfo.m_Player);
                        }

                        foreach (NPlayer player in collectEnemyPlayer)
                        {
                            if (player != null && player.m_PlayerState == NPlayerState.Enable)
                            {
                                player.m_Ability.Hp = 0;
                                player.SetPlayerState(NPlayerState.Disable);
                            }
                        }

                        return true;
                    }
                }
                break;

            // Same countdown as SurvivalTimeWave5s, with an extra decrement and a spawn whenever
            // the value lands on a multiple of 10. For example, 21 → 20 → 19, and a group spawns.
            case NWavePurpose.SurvivalTimeWave10s:
                {
                    //Wave 증가!!
                    bool isTutoPlaying = false;

                    if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
                        isTutoPlaying = true;

                    // 1초
                    m_ProcTime += NUtil.GameDeltaTime();

                    if (isTutoPlaying == false && m_ProcTime >= 1.0f && m_PurposeValue > 0)
                    {
                        --m_PurposeValue;

                        m_ProcTime = 0.0f;

                        if (m_PurposeValue % 10 == 0)
                        {
                            --m_PurposeValue;

                            m_ProcTime = 0.0f;
                            m_SpawnPending = true;

                            StartCoroutine(SpawnWaveCo(0f, true, true));
                        }
                    }

                    int deathCount = 0;

                    foreach (NPlayerStateInfo playerInfo in m_PlayerList)
                    {
                        if (playerInfo == null)
                            continue;

                        if (playerInfo.m_Death == true)
                            ++deathCount;
                    }

                    if (deathCount >= m_PlayerList.Count || m_PurposeValue <= 0)
                    {
                        List<NPlayer> collectEnemyPlayer = new List<NPlayer>();

                        foreach (NPlayerStateInfo playerInfo in NEnemyManager.sm_Instance.m_PlayerList)
                        {
                            if (playerInfo != null && playerInfo.m_Player != null)
                                collectEnemyPlayer.Add(playerInfo.m_Player);
                        }

                        foreach (NPlayer player in collectEnemyPlayer)
                        {
                            if (player != null && player.m_PlayerState == NPlayerState.Enable)
                            {
                                player.m_Ability.Hp = 0;
                                player.SetPlayerState(NPlayerState.Disable);
                            }
                        }

                        return true;
                    }
                }
                break;
        }


        // Reached when the purpose's test fails, or when the purpose is not one of the cases
        // above.
        return false;
    }

    /// <summary>
    /// Runs after a spawn, and only in BattleBegin. For the three SurvivalWave purposes it
    /// registers the living enemies with the main camera's chase list and rebuilds their vital
    /// gauges as visible. Other purposes leave both untouched.
    /// </summary>
    protected override void OnSpawnDeck()
    {
        if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
        {
            NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

            if (tryStageData != null && tryStageData.m_SpawnWaveTroopList.Count > 0)
            {
                NWavePurpose purpose = NWavePurpose.Eliminate;
                int waveIdx = m_WaveIndex;

                // In DeathTemple, SpawnSurvivalWave replaces TryStageData with a new stage for
                // every wave, and the purpose is read from that stage's first entry regardless of
                // m_WaveIndex.
                if (tryStageData.m_GameMode == NGameMode.DeathTemple)
                    waveIdx = 0;

                if(waveIdx < tryStageData.m_SpawnWaveTroopList.Count && tryStageData.m_SpawnWaveTroopList[waveIdx] != null)
                    purpose = tryStageData.m_SpawnWaveTroopList[waveIdx].m_WavePurpose;

                // Without a matching wave entry, purpose stays Eliminate and nothing is added.
                switch (purpose)
                {
                    case NWavePurpose.SurvivalWave:
                    case NWavePurpose.SurvivalWave10s:
                    case NWavePurpose.SurvivalWave5s:

                        AddChaceList();
                        CreateDeckGauge(true);

                        break;
                }                
            }
        }
    }

	/// <summary>
	/// Spawns the troop chosen by the session for the current m_WaveIndex. waitTime delays the
	/// first spawn, spawnEff is passed on to SpawnPlayer, and randOff scatters each enemy on x and
	/// z. Cards are spawned 0.2 s apart. After the troop is in place, drops are assigned, the game
	/// manager is notified, OnSpawnDeck runs and m_SpawnPending is cleared.
	/// </summary>
	public System.Collections.IEnumerator SpawnWaveCo(
		float waitTime = 0f,
		bool spawnEff = false,
		bool randOff = false)
    {
        NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

        if (tryStageData == null)
            Debug.Log("NEnemyManager::SpawnWave::tryStageData is null.");

        NSpawnTroopData spawnTroopData = null;

        // The wave entry only confirms that a wave exists at this index. The troop itself comes
        // from the session's random pick below.
        if (tryStageData != null && m_WaveIndex < tryStageData.m_SpawnWaveTroopList.Count)
            spawnTroopData = tryStageData.m_SpawnWaveTroopList[m_WaveIndex];

        if (spawnTroopData == null)
            yield break;

        if (tryStageData == null)
            yield break;

        int pickTroopIndex = 0;

        if (NSession.sm_Session != null)
            pickTroopIndex = NSession.sm_Session.GetRandTroop(m_WaveIndex);

        // A troop index of 0 from the session means no troop for this wave, and the coroutine ends
        // here before any delay or spawn.
        if (pickTroopIndex == 0)
            yield break;

        // The delay comes after the data checks, so a wave with nothing to spawn ends at once
        // instead of waiting first.
        if (waitTime > 0f)
            yield return new WaitForSeconds(waitTime);

        List<NPlayerStateInfo> curPlayerList = new List<NPlayerStateInfo>();

        NTroopData troopData = NDataManager.sm_Instance.FindTroopData(pickTroopIndex);

        if(troopData != null && troopData.m_CardList != null)
        {
            // PrepareSpawnList runs for this wave and the troop's camp type before any SpawnPlayer
            // call. GetBattlePosition later reads m_PrepareTroopType and m_PrepareFormationType to
            // place enemies.
            PrepareSpawnList(m_WaveIndex, true, TroopType.Troop_Base, troopData.m_CampType);

            for (int i = 0; i < troopData.m_CardList.Length; i++)
            {
                int cardIndex = troopData.m_CardList[i];

                // A card index of 0 marks an empty troop slot. The loop index still advances, so
                // slot numbers set below stay tied to array positions: the card at position 3
                // takes slot 4 even if position 2 was empty.
                if (cardIndex == 0)
                    continue;

                NCardData cardData = NDataManager.sm_Instance.FindCardData(cardIndex);

                if (cardData == null)
                    continue;

                NCardInstance cardInst = new NCardInstance(cardData);

                // Random.Range(0, 99999999) returns an int from 0 to 99999998, and adding 1 + i
                // makes the sequence number at least 1.
                cardInst.Card_Seq = (ulong)(1 + i + Random.Range(0, 99999999));

				// Level
				cardInst.Level = (int)tryStageData.m_StageLevel;

				// For the survival purposes the stage level is divided by the wave count using
				// integer division. Stage level 30 with m_PurposeValue 5 gives level 6, and stage
				// level 4 with 5 gives 0, which is raised to 1 below. Other purposes keep the full
				// stage level.
				switch (spawnTroopData.m_WavePurpose) 
				{
				case NWavePurpose.SurvivalWave:
				case NWavePurpose.SurvivalWave10s:
				case NWavePurpose.SurvivalWave5s:
				case NWavePurpose.SurvivalTimeWave10s:
				case NWavePurpose.SurvivalTimeWave5s:

					if (spawnTroopData.m_PurposeValue > 0) 
					{
						cardInst.Level = (int)tryStageData.m_StageLevel / spawnTroopData.m_PurposeValue;
					}

					break;

				default:

					break;
				}

				// Level 0 can come from a zero stage level or from the survival division above,
				// and it is raised to 1 here.
				if (cardInst.Level == 0)
					cardInst.Level = 1;

				// Skill Level
                if (cardInst.SkillInstList != null && (int)tryStageData.m_SkillLevel > 0)
                {
                    // The stage skill level is only applied when it is above 0, and only to skills
                    // whose type is not Base. Base skills keep the level the card instance gave
                    // them.
                    for (int ski=0; ski<cardInst.SkillInstList.Length; ++ski) 
                    {
                        NSkillInstance skillInst = cardInst.SkillInstList[ski];

						if (skillInst == null)
							continue;

						if (skillInst.m_SkillData.m_SkillType == NSkillType.Base)
							continue;
						
						skillInst.m_SkillLevel = tryStageData.m_SkillLevel;
                    }
                }



				cardInst.SetDeckSlotPos(TroopType.Troop_Base, NTroopsNo.TroopsNo_1, (byte)(i + 1));

                // Every enemy in this wave spawns as troop 1 of the base troop type, with the slot
                // set on the line above deciding its position.
                NPlayerStateInfo spawnPlayerInfo = SpawnPlayer(cardInst, spawnEff, true, NTeamFlag.Enemy, TroopType.Troop_Base, NTroopsNo.TroopsNo_1);
				
                // A spawned mid-boss immediately runs AniState_Social(7) on its AI.
                if (NGameManager.sm_GameManager.GetClassPlayer(spawnPlayerInfo.m_Player) == NConstantsCS.Troops.Mob_Class_MidBoss)
                {
                    spawnPlayerInfo.m_Player.m_Ai.AniState_Social(7);
                }

                // Random.Range with floats includes both ends, so each axis moves by up to 1.5
                // units either way. A spawn at x 10 can land anywhere from 8.5 to 11.5.
                if (randOff == true)
                {
                    Vector3 vTemp = spawnPlayerInfo.m_Player.transform.position;

                    vTemp.x = vTemp.x + Random.Range(-1.5f, 1.5f);
                    vTemp.z = vTemp.z + Random.Range(-1.5f, 1.5f);

                    spawnPlayerInfo.m_Player.transform.position = vTemp;
                }


                curPlayerList.Add(spawnPlayerInfo);

                // One card is spawned every 0.2 seconds of scaled game time instead of the whole
                // troop in one frame.
                yield return new WaitForSeconds(0.2f);
            }

            // Equipment is applied once, after every card of the troop has been spawned.
            EquipPlayerList(troopData, TroopType.Troop_Base, NTroopsNo.TroopsNo_1);
        }
        else
        {
            Debug.Log("SpawnWave::troopData found failed. TroopIndex: " + pickTroopIndex);
        }


		// Drop markers from the stage's drop info are spread over the enemies spawned in this
		// wave. curPlayerList is handed over and trimmed by AssignedDrop.
		AssignedDrop(NStageInstance.sm_Instance.TryGameData.m_DropInfo, curPlayerList);


        UpdateRaidBossHpMana();

        if (NGameManager.sm_GameManager)
            NGameManager.sm_GameManager.OnNotify_OnEnemySpawnDeck();

        // OnSpawnDeck runs after the game manager is notified and while m_SpawnPending is still
        // set. The flag is cleared only once gauges and camera chasing are set up.
        OnSpawnDeck();

        // Clearing the flag lets Update resume calling IsAnnihilation for the new group.
        m_SpawnPending = false;
        SetDeckEmotion(false);

        yield return null;
    }

    /// <summary>
    /// Spawns the current wave's trap: a set of enemy epic cards placed in a row behind the wave's
    /// spawn spot, plus an invisible trap object that only plays a cinematic. It then assigns epic
    /// drops. The trap list is cleared first, and m_SpawnPending is not touched here.
    /// </summary>
    public System.Collections.IEnumerator SpawnTrapCo()
    {
        ClearTrapList();

        NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

        if (tryStageData == null)
            Debug.Log("NEnemyManager::SpawnTrap::tryStageData is null.");

        NSpawnTroopData spawnTroopData = null;

        if (tryStageData != null && m_WaveIndex < tryStageData.m_SpawnWaveTroopList.Count)
            spawnTroopData = tryStageData.m_SpawnWaveTroopList[m_WaveIndex];

        if (spawnTroopData == null)
            yield break;

        if (tryStageData == null)
            yield break;

        int pickTrapIndex = 0;

        // Trap indexes are stored per wave in m_WaveTrapList. A missing entry or a value of 0
        // means the wave has no trap.
        if(NStageInstance.sm_Instance.TryGameData.m_WaveTrapList != null && m_WaveIndex < NStageInstance.sm_Instance.TryGameData.m_WaveTrapList.Count)
            pickTrapIndex = NStageInstance.sm_Instance.TryGameData.m_WaveTrapList[m_WaveIndex];

        if (pickTrapIndex == 0)
            yield break;

        NTrapData trapData = NDataManager.sm_Instance.FindTrapData(pickTrapIndex);

        if (trapData == null)
            yield break;

        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;

        // Without a spawn spot for this wave, the trap sits at the world origin with no rotation.
        if (m_SpawnSpotList != null && m_WaveIndex < m_SpawnSpotList.Length)
        {
            pos = m_SpawnSpotList[m_WaveIndex].transform.position;
            rot = m_SpawnSpotList[m_WaveIndex].transform.rotation;

            // rot * Vector3.back is the spot's local back direction. With the spot facing +z and
            // m_SpotZ_PosSpan at 2, the trap moves 2 units toward -z.
            Vector3 vOffset = rot * Vector3.back;

            pos += (vOffset * m_SpotZ_PosSpan * 1f);
        }

        List<NPlayerStateInfo> curPlayerList = new List<NPlayerStateInfo>();

        if (trapData != null)
        {
            if(trapData.m_EpicDataList != null)
            {
                // The epic, social and level arrays are matched by index. A missing social entry
                // means no social animation, and a missing level entry means level 1.
                for (int i=0; i<trapData.m_EpicDataList.Length; ++i)
                {
                    NCardData cardData = trapData.m_EpicDataList[i];

                    if (cardData == null)
                        continue;

                    int level = 1;
                    int social = 0;

                    if (trapData.m_EpicSocialList != null && i < trapData.m_EpicSocialList.Length)
                        social = (int)trapData.m_EpicSocialList[i];

                    if (trapData.m_EpicLevelList != null && i < trapData.m_EpicLevelList.Length)
                        level = (int)trapData.m_EpicLevelList[i];


                    NCardInstance cardInst = new NCardInstance(cardData);

                    cardInst.Card_Seq = (ulong)(1 + i + Random.Range(0, 99999999));

                    cardInst.Level = level;

                    
                    NPlayerStateInfo spawnPlayerInfo = SpawnPlayer(cardInst, false, true, NTeamFlag.Enemy, TroopType.Troop_Base, NTroopsNo.TroopsNo_1);

                    if (spawnPlayerInfo == null)
                        continue;

                    // Epics are placed along world z, one unit apart, from the trap position. The
                    // third one (i = 2) stands at +2.
                    spawnPlayerInfo.m_Player.transform.position = pos + new Vector3(0f, 0f, 1f * (float)i);
                    spawnPlayerInfo.m_Player.transform.rotation = rot;

                    // The AI is rebuilt from the card instance after the enemy has been moved into
                    // place.
                    if (spawnPlayerInfo.m_Player.m_Ai != null)
                        spawnPlayerInfo.m_Player.m_Ai.BuildAi(cardInst);

                    // Social
                    if (social > 0)
                        StartCoroutine(TrapSocialCo(spawnPlayerInfo.m_Player, social));

                    curPlayerList.Add(spawnPlayerInfo);

                    // One epic is spawned per frame.
                    yield return null;
                }
            }

            // The trap object is created only when both its card data and a cinematic path exist.
            // Collider, render model, model and AI are turned off so the object only hosts the
            // cinematic.
            if (trapData.m_TrapData != null && string.IsNullOrEmpty(trapData.m_TrapCinePath) == false)
            {
                NCardInstance cardInst = new NCardInstance(trapData.m_TrapData);
                cardInst.Card_Seq = (ulong)Random.Range(0, 99999999);

                NPlayerStateInfo info = SpawnTrap(cardInst, NTeamFlag.Enemy, pos, rot);

                info.m_Player.SetCollider(false);
                info.m_Player.SetRenderModel(false);
                info.m_Player.ClearModel();

                info.m_Player.m_Ai.enabled = false;

                info.m_Player.m_CineHandle.PlayCine(trapData.m_TrapCinePath, Vector3.one, 1f, true);
            }
        }

        // Epic drops use the separate m_EpicDropInfo and are spread over the epics spawned above.
        AssignedDrop(NStageInstance.sm_Instance.TryGameData.m_EpicDropInfo, curPlayerList);

        yield return null;
    }

    /// <summary>
    /// Waits until the end of the frame, then plays the social animation on the trap enemy. If the
    /// intro camera path is still playing, it first polls at the end of each frame until the path
    /// stops, so the animation starts after the intro.
    /// </summary>
    public System.Collections.IEnumerator TrapSocialCo(NPlayer nPlayer, int social)
    {
        yield return new WaitForEndOfFrame();

        CameraPathAnimator camAnim = null;

        if (NRealTurnGameManager.sm_RtInstance != null && NRealTurnGameManager.sm_RtInstance.m_CamIntroPath != null)
            camAnim = NRealTurnGameManager.sm_RtInstance.m_CamIntroPath.GetComponent<CameraPathAnimator>();

        // If the camera path is not found or is not playing, the animation runs at once.
        if (camAnim != null && camAnim.isPlaying == true)
        {
            while (true)
            {
                if (camAnim.isPlaying == false)
                {
                    nPlayer.m_Ai.AniState_Social(social);

                    break;
                }

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            nPlayer.m_Ai.AniState_Social(social);
        }

        yield return null;
    }

    /// <summary>
    /// Spawns the enemy deck for one invade wave: wave index 0 maps to troop 1, wave 1 to troop 2,
    /// and so on. The deck is topped up with up to two defence tool cards and spawned in one frame.
    /// The game manager is then notified and m_SpawnPending is cleared.
    /// </summary>
    public System.Collections.IEnumerator SpawnInvadeWave()
    {
        ClearPlayerList();

        if (NSession.sm_Session == null)
            yield break;

        if (NInvadeInven.sm_Instance == null)
            yield break;

        // The troop number is the wave index plus one, cast to NTroopsNo. m_WaveIndex 2 selects
        // the value 3.
        NTroopsNo selectTrooNo = (NTroopsNo)(m_WaveIndex + 1);

        NInvadeInfoInstance invadeInfoInst = NInvadeInven.sm_Instance.FindInvadeInfo();
        List<NCardInstance> deckList = invadeInfoInst.m_TroopDic.GetDeckCardList(TroopType.Troop_Invade, selectTrooNo);
        NFormationType campType = invadeInfoInst.GetFormation(selectTrooNo);

        // When the deck has no cards and the weapon troop list is also empty, the master card is
        // used in their place. Without a master card, nothing is spawned.
        if (deckList == null || deckList.Count == 0)
        {
            List<NetInvadeWeaponTroop> weaponTroop = invadeInfoInst.GetDeckWeaponList(TroopType.Troop_Invade, selectTrooNo);

            if (weaponTroop == null || weaponTroop.Count == 0)
            {
                if (invadeInfoInst.m_MasterInst != null)
                    deckList.Add(new NCardInstance(invadeInfoInst.m_MasterInst));
                else
                    yield break;
            }
        }


        NCardInstance defenceCardInst = null;

        // Defence tool cards for positions 1 and 2 are each appended only when one is created.
        defenceCardInst = invadeInfoInst.CreateDefenceToolCardInstance(selectTrooNo, 1);

        if (defenceCardInst != null)
            deckList.Add(defenceCardInst);

        defenceCardInst = invadeInfoInst.CreateDefenceToolCardInstance(selectTrooNo, 2);

        if (defenceCardInst != null)
            deckList.Add(defenceCardInst);


        PrepareSpawnList(m_WaveIndex, true, TroopType.Troop_Invade, campType);


        // Each card is spawned as-is, in deck order, with no spawn effect.
        foreach (NCardInstance cardInst in deckList)
        {
            NPlayerStateInfo info = SpawnPlayer(cardInst, false, false, NTeamFlag.Enemy, TroopType.Troop_Invade, selectTrooNo);

            // Cards in deck slot 4 or higher are marked to be destroyed when they die.
            if(info != null && info.m_DeckSlot >= 4)
                info.m_Player.m_DestroyOnDeath = true;
        }


        if (NGameManager.sm_GameManager)
            NGameManager.sm_GameManager.OnNotify_OnEnemySpawnDeck();

        m_SpawnPending = false;
        SetDeckEmotion(false);

        yield return null;
    }


    /// <summary>
    /// Spawns the defending guild's gate troop in five slots, waiting 0.2 s per slot, including
    /// empty ones. If the gate deck has cards, each slot gets its matching card; otherwise default
    /// front or back line cards at maximum level fill all five. The game manager is then notified
    /// and m_SpawnPending is cleared.
    /// </summary>
    public System.Collections.IEnumerator SpawnGuildWar()
    {
        m_PlayerList.Clear();

        // GateDoor is the gate used when there is no guild war instance.
        NGuildGate tryGuildGate = NGuildGate.GateDoor;

        if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildWarInst != null)
            tryGuildGate = NGuildInven.sm_Instance.GuildWarInst.TryGuildGate;

        NGuildInstance enemyGuild = NGuildInven.sm_Instance.Find_GuildInst(NGuildInven.sm_Instance.EnemyGuildSeq);

        if(enemyGuild != null)
        {
            NCardInstance[] deckList = enemyGuild.GuildCastleInst.TroopDic.GetDeckCardArray(TroopType.Troop_GuildGate, (NTroopsNo)tryGuildGate);
            NFormationType campType = enemyGuild.GuildCastleInst.GetDeckCampType(tryGuildGate);


            PrepareSpawnList(m_WaveIndex, true, TroopType.Troop_GuildGate, campType);



            NCardData frontData = NDataManager.sm_Instance.FindCardData(NConstants.GUILD_WAR_DEFENCE_FRONT_CARD_INDEX);
            NCardData backData = NDataManager.sm_Instance.FindCardData(NConstants.GUILD_WAR_DEFENCE_BACK_CARD_INDEX);

            bool IsExistTroop = (deckList != null && deckList.Length > 0);

            // Slots 1 to 5 are walked in order, and the loop index is converted to a slot number
            // by adding one.
            for (int i = 0; i < 5; i++)
            {
                NCardInstance cardInst = null;

                if (IsExistTroop)
                {
                    if (deckList != null)
                    {
                        int find_slot = i + 1;
                        // find_slot is declared inside the loop, so each lambda sees its own slot
                        // number. Array.Find returns the first card whose slot for this gate
                        // matches, or null, in which case nothing spawns for that slot.
                        cardInst = System.Array.Find(deckList, (NCardInstance s) => { return (s.GetDeckSlotPos(TroopType.Troop_GuildGate, (NTroopsNo)tryGuildGate) == find_slot); });
                    }
                }
                else
                {
                    // IsFrontLine decides per slot, using the formation, whether the front or the
                    // back default card fills it.
                    if(NCardManager.IsFrontLine(campType, (byte)((int)(i + 1))) == true)
                    {
                        cardInst = new NCardInstance(frontData);
                        // The default card's experience is set to what the maximum card level
                        // needs for its initial grade.
                        cardInst.m_CardExp = NDataManager.GetCardLevelExp((int)NConstantsCS.Restriction.MaxCardLevel, frontData.m_InitGrade);
                    }
                    else
                    {
                        cardInst = new NCardInstance(backData);
                        cardInst.m_CardExp = NDataManager.GetCardLevelExp((int)NConstantsCS.Restriction.MaxCardLevel, backData.m_InitGrade);
                    }

                    cardInst.Card_Seq = (ulong)(1 + i + Random.Range(0, 99999999));

                    cardInst.SetDeckSlotPos(TroopType.Troop_GuildGate, (NTroopsNo)tryGuildGate, (byte)(i + 1));
                }

                if(cardInst != null)
                    SpawnPlayer(cardInst, false, false, NTeamFlag.Enemy, TroopType.Troop_GuildGate, (NTroopsNo)tryGuildGate);

                // The 0.2-second wait runs even for slots that got no card, so a full pass always
                // takes about one second.
                yield return new WaitForSeconds(0.2f);
            }
        }


        if (NGameManager.sm_GameManager)
            NGameManager.sm_GameManager.OnNotify_OnEnemySpawnDeck();

        m_SpawnPending = false;
        SetDeckEmotion(false);

        yield return null;
    }

    /// <summary>
    /// Spawns the opponent's PvP deck for a road trial. Each card is copied, given the difficulty
    /// buff, then has its Hp and Mana scaled by the card's road trial rates. Gauges are hidden and
    /// the deck emotion is set to true, unlike the PvE spawns.
    /// </summary>
    public System.Collections.IEnumerator SpawnRoadTrialWave()
    {
        ClearPlayerList();

        if (NSession.sm_Session == null)
            yield break;

        if (NRoadTrialInven.sm_Instance == null)
            yield break;


        NFormationType campType = NFormationType.FormationType_32;
        NCardInstance[] deckList = null;

        // An opponent with no troops fights with its master card alone, in slot 1 of troop 1. If
        // the match info has no master card, a card built from NCardInfo(1) is used.
        if (NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic.Empty() == true)
        {
            NCardInfo masterCardInfo = NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Master_card;

            if (masterCardInfo == null)
                masterCardInfo = new NCardInfo(1);

            deckList = new NCardInstance[1];
            deckList[0] = new NCardInstance(masterCardInfo);
            deckList[0].SetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1, 1);
        }
        else
        {
            deckList = NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
        }


        if (deckList == null)
            yield break;


        NBuffData buffData = null;

        if (NDataManager.sm_Instance != null)
            buffData = NDataManager.sm_Instance.FindBuffData(80001);


        PrepareSpawnList(m_WaveIndex, true, TroopType.Troop_Pvp, campType);


        foreach (NCardInstance cardInst in deckList)
        {
            if (cardInst == null)
                continue;

            // Cards whose road trial Hp rate is 0 are left out, as are cards whose period has
            // ended.
            if (cardInst.BaseInfo.road_trial_hp_rate == 0)
                continue;

            if (cardInst.GetPeriodEndCheck() == true)
                continue;

            // A new NCardInstance is built from the deck card, and the copy is what gets spawned
            // and whose rates are read.
            NCardInstance chgDeckInfo = new NCardInstance(cardInst);
            NPlayerStateInfo info = SpawnPlayer(chgDeckInfo, false, false, NTeamFlag.Enemy, TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);


            if (info != null)
            {
                if (buffData != null && NRoadTrialInven.sm_Instance != null)
                {
                    // BuffData 80001 is attached with BuffValue set to the inven's
                    // LevelOfDifficulty, before Hp and Mana are set.
                    NBuffInstance buffInst = info.m_Player.m_Ability.AddBuffInstance(info.m_Player, info.m_Player, buffData, null, null, Vector3.zero);
                    buffInst.BuffValue = NRoadTrialInven.sm_Instance.LevelOfDifficulty;

                    // Hp and Mana are set to the total maxima read after the buff has been added,
                    // so the scaling below starts from full values.
                    info.m_Player.m_Ability.Hp = info.m_Player.m_Ability.GetTotalLifeMax();
                    info.m_Player.m_Ability.Mana = info.m_Player.m_Ability.GetTotalManaMax();
                }

                // Hp and Mana are scaled by percentages and rounded. Hp 2000 with a rate of 60
                // becomes 1200, and a Mana rate of 0 leaves the card with no Mana. Without the
                // buff, the scaling applies to whatever values SpawnPlayer gave.
                info.m_Player.m_Ability.Hp = Mathf.RoundToInt((float)info.m_Player.m_Ability.Hp * (float)chgDeckInfo.BaseInfo.road_trial_hp_rate / 100.0f);
                info.m_Player.m_Ability.Mana = Mathf.RoundToInt((float)info.m_Player.m_Ability.Mana * (float)chgDeckInfo.BaseInfo.road_trial_mp_rate / 100.0f);
            }
        }

        // Enemy gauges stay hidden in this mode.
        ShowDeckGauge(false);


        if (NGameManager.sm_GameManager)
            NGameManager.sm_GameManager.OnNotify_OnEnemySpawnDeck();

        m_SpawnPending = false;
        SetDeckEmotion(true);

        yield return null;
    }

    /// <summary>
    /// DeathTemple spawn: loads the stage stored at m_WaveIndex plus an offset, installs it as
    /// TryStageData and spawns a random troop from every entry of that stage's wave list at one
    /// shared spawn spot. The loading block covers waves after the first, unused assets are
    /// unloaded and m_SpawnPending is cleared at the end.
    /// </summary>
    public System.Collections.IEnumerator SpawnSurvivalWave(float waitTime = 0f)
    {
        if (waitTime > 0f)
            yield return new WaitForSeconds(waitTime);

        if (m_SpawnSpotList == null)
            yield break;

        m_PlayerList.Clear();


        // Each wave has its own stage entry, found at m_WaveIndex + 70000: wave 3 reads stage
        // 70003.
        int survivalOffset = 70000;
        int spawnStageIdx = m_WaveIndex + survivalOffset;

        // From the second wave on, a loading block is opened and one frame is yielded so it can
        // appear before the work starts.
        if (m_WaveIndex > 0)
        {
            NLoadingBlockGui.OpenLoadingBlockGui("덱 생성중...", 1);

            yield return null;
        }

        NStageData tryStageData = null;

        tryStageData = NDataManager.sm_Instance.FindStageData(spawnStageIdx);

        if (tryStageData == null)
        { 
            Debug.Log("NEnemyManager::SpawnSurvivalWave::tryStageData is null.");

            yield break;
        }

        // Installing the stage makes IsAnnihilation, OnSpawnDeck and the DeathTemple interval
        // popup read this wave's stage data.
        NStageInstance.sm_Instance.TryGameData.TryStageData = tryStageData;
        
        int waveIdx = m_WaveIndex;

        // The spot index combines the wave index and the remaining wave count and wraps around the
        // spot list. Wave 2 with m_PurposeValue 7 and 4 spots gives (2 + 7) % 4 = 1.
        if (m_SpawnSpotList != null && m_SpawnSpotList.Length > 0)
        {
            waveIdx = (m_WaveIndex + m_PurposeValue) % m_SpawnSpotList.Length;
        }

        // Every entry of the stage's wave list is spawned in this one call, all using the same
        // spot index and troop number 1.
        for (int iSpt = 0; iSpt < tryStageData.m_SpawnWaveTroopList.Count; ++iSpt)
        {
            NSpawnTroopData spawnTroopData = tryStageData.m_SpawnWaveTroopList[iSpt];

            if (spawnTroopData == null)
                continue;

            if (tryStageData == null)
                continue;

            int pickTroopIndex = 0;
            List<int> pickTroopIndexList = spawnTroopData.m_TroopList;


            if (pickTroopIndexList != null && pickTroopIndexList.Count > 0)
            {
                // Random.Range(int, int) excludes the upper bound, so passing Count lets any troop
                // in m_TroopList be chosen. Example: with 3 entries index 0, 1 or 2 is picked.
                pickTroopIndex = pickTroopIndexList[Random.Range(0, pickTroopIndexList.Count)];
            }

            if (NDataManager.sm_Instance != null)
            {
                NTroopData troopData = NDataManager.sm_Instance.FindTroopData(pickTroopIndex);

                if (troopData != null)
                {
                    PrepareSpawnList(waveIdx, true, TroopType.Troop_DeathTemple, troopData.m_CampType);

                    int memberMax = (int)NConstantsCS.Troops.Troop_Member_Max;

                    for (int i = 0; i < troopData.m_CardList.Length; i++)
                    {
                        // Card positions wrap at Troop_Member_Max. With a maximum of M, index M
                        // reads entry 0 and takes slot 1 again.
                        int targetIdx = i % memberMax;
                        int cardIndex = troopData.m_CardList[targetIdx];

                        if (cardIndex == 0)
                            continue;

                        NCardData cardData = NDataManager.sm_Instance.FindCardData(cardIndex);

                        if (cardData == null)
                            continue;

                        NCardInstance cardInst = new NCardInstance(cardData);

                        cardInst.Card_Seq = (ulong)(1 + i + Random.Range(0, 99999999));

                        // Level
                        cardInst.Level = (int)tryStageData.m_StageLevel;

                        if (cardInst.Level == 0)
                            cardInst.Level = 1;

                        // Skill Level
                        if (cardInst.SkillInstList != null && (int)tryStageData.m_SkillLevel > 0)
                        {
                            for (int ski = 0; ski < cardInst.SkillInstList.Length; ++ski)
                            {
                                NSkillInstance skillInst = cardInst.SkillInstList[ski];

                                if (skillInst == null)
                                    continue;

                                if (skillInst.m_SkillData.m_SkillType == NSkillType.Base)
                                    continue;

                                skillInst.m_SkillLevel = tryStageData.m_SkillLevel;
                            }
                        }

                        cardInst.SetDeckSlotPos(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1, (byte)(targetIdx + 1));

                        NPlayerStateInfo spawnPlayerInfo = SpawnPlayer(cardInst, false, false, NTeamFlag.Enemy, TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1);
                    }
                }
                else
                {
                    Debug.Log("SpawnWave::troopData found failed. TroopIndex: " + pickTroopIndex);
                }
            }

        }


        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.OnNotify_OnEnemySpawnDeck();

        // OnSpawnDeck is called after TryStageData has been replaced, so it reads this wave's
        // purpose from the new stage's first entry.
        OnSpawnDeck();

        m_SpawnPending = false;
        // Assets left unused by earlier waves are unloaded before the loading block closes. The
        // close call is also made on wave 0, when no block was opened.
        AssetLoader.UnloadUnUsed(null);
        SetDeckEmotion(false);

        NLoadingBlockGui.CloseLoadingBlockGui();

        yield return null;
    }

    /// <summary>
    /// Spawns the challenge opponent's PvP deck with its own formation, defaulting to
    /// FormationType_32. Cards whose period has ended are skipped. Gauges are hidden and the deck
    /// emotion is set to true afterwards.
    /// </summary>
    public System.Collections.IEnumerator SpawnChallengeWave()
    {
        ClearPlayerList();

        if (NSession.sm_Session == null)
            yield break;

        if (NChallengeInven.sm_Instance == null)
            yield break;


        NFormationType campType = NFormationType.FormationType_32;
        NCardInstance[] deckList = null;

        if (NChallengeInven.sm_Instance.m_PvpEnemyInfo != null)
        {
            campType = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_FormationType;

            // An opponent with an empty troop set uses its master card instance in slot 1 of troop
            // 1. Without enemy info, deckList stays null and nothing spawns.
            if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.Empty() == true)
            {
                deckList = new NCardInstance[1];
                deckList[0] = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst;
                deckList[0].SetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1, 1);
            }
            else
            {
                deckList = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
            }
        }


        if (deckList == null)
            yield break;


        PrepareSpawnList(m_WaveIndex, true, TroopType.Troop_Pvp, campType);

        foreach (NCardInstance deckInfo in deckList)
        {
            if (deckInfo == null)
                continue;

            if(deckInfo.GetPeriodEndCheck() == true)
                continue;

            // The deck card itself is passed to SpawnPlayer, without building a new NCardInstance
            // as the road trial path does.
            NCardInstance cardInst = deckInfo;
            NPlayerStateInfo info = SpawnPlayer(cardInst, false, false, NTeamFlag.Enemy, TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
        }

        ShowDeckGauge(false);


        if (NGameManager.sm_GameManager)
            NGameManager.sm_GameManager.OnNotify_OnEnemySpawnDeck();

        m_SpawnPending = false;
        SetDeckEmotion(true);

        yield return null;
    }

	/// <summary>
	/// Practice view spawn: uses the troop type and number selected in NCardTroopInven, spawns a
	/// copy of every card in the practice manager's enemy deck one per frame, and advances the
	/// loading slider once per card.
	/// </summary>
	public virtual System.Collections.IEnumerator SpawnGameViewWave()
	{
		ClearPlayerList();

		if (NPracticeManager.sm_Instance == null)
			yield break;

		TroopType troopType = NCardTroopInven.sm_Instance.SelectedTroopType;
		NTroopsNo troopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;

		// An unset troop number falls back to troop 1.
		if (troopsNo == NTroopsNo.TroopsNo_None)
			troopsNo = NTroopsNo.TroopsNo_1;

		// PrepareSpawnList runs only for troop numbers up to TroopsNo_3, always with wave index 0
		// and the formation chosen for that troop.
		if(troopsNo <= NTroopsNo.TroopsNo_3 && NCardTroopInven.sm_Instance)
			PrepareSpawnList(0, true, troopType, NCardTroopInven.sm_Instance.GetCampFormation(troopType, troopsNo));

		List<NCardInstance> deckList = NPracticeManager.sm_Instance.EnemyDeckList;

		if (deckList == null || deckList.Count == 0)
			yield break;

		// Copies are spawned, not the deck list entries themselves.
		List<NCardInstance> deckListCopy = new List<NCardInstance>();

		foreach (NCardInstance cardInst in deckList)
		{
			NCardInstance temp = new NCardInstance(cardInst);

			deckListCopy.Add(temp);
		}

		foreach (NCardInstance cardInst in deckListCopy)
		{
			NPlayerStateInfo info = SpawnPlayer(cardInst, false, false, NTeamFlag.Enemy, troopType, troopsNo);

			// The slider advances once for each card spawned.
			NLoadingBlockGui.AddSlider();

			yield return null;
		}


		if (NGameManager.sm_GameManager)
			NGameManager.sm_GameManager.OnNotify_OnEnemySpawnDeck();

		m_SpawnPending = false;
		SetDeckEmotion(false);

		yield return null;
	}

    /// <summary>
    /// Called when a player's state changes. If that player is the one returned by
    /// GetPlayerByClass(7), every other enemy that is still active is forced to Hp 0 and disabled.
    /// Any enemy leaving the Enable state adds to m_DeckTotalKill and is reported to KillCounter,
    /// and the base class is notified last.
    /// </summary>
    public override void OnNotify_PlayerState(NPlayer nPlayer)
    {
        // The comparison is made on every notification, whatever the new state of the player is.
        if (nPlayer == NGameManager.sm_GameManager.GetPlayerByClass(7))
        {
            //-- Boss Die
            List<NPlayerStateInfo> tempPlayerList = new List<NPlayerStateInfo>();
            // The loop runs over a copy, so the forced disables below walk a fixed set even if
            // m_PlayerList changes during the SetPlayerState calls.
            tempPlayerList.AddRange(m_PlayerList);

            foreach (NPlayerStateInfo info in tempPlayerList)
            {
                if (info.m_Player == null || info.m_Player == nPlayer)
                    continue;

                if (info.m_Player.m_PlayerState == NPlayerState.Disable || info.m_Death == true)
                    continue;

                info.m_Player.m_Ability.Hp = 0;

                info.m_Player.SetPlayerState(NPlayerState.Disable);
            }
        }

        // Every notification with a state other than Enable counts as a kill here.
        if (nPlayer != null)
        {
            if (nPlayer.m_PlayerState != NPlayerState.Enable)
            {
                ++m_DeckTotalKill;

                // List.Find returns null when the player is not in m_PlayerList, and that null is
                // what KillCounter receives.
                NGameManager.sm_GameManager.KillCounter(m_PlayerList.Find(s => s.m_Player == nPlayer));
            }
        }

        base.OnNotify_PlayerState(nPlayer);
    }

    /// <summary>
    /// Advances m_WaveIndex and decides, per game mode, whether the stage is over. When it is, the
    /// usual sequence is an optional time-scale effect (only if m_ClearSlow), ClearAiAndUltimate, a
    /// clear state, a session clear coroutine and hiding of the HUD. Otherwise the state becomes
    /// BattleEnd so the next wave can begin. GameView does nothing.
    /// </summary>
    protected override void PrepairNextWave()
    {
        // The increment comes first, so the comparisons below use the number of finished waves.
        // With 3 wave entries, the third clear brings the index to 3, which is >= 3, and the stage
        // is cleared.
        ++m_WaveIndex;

        switch (NGameManager.sm_GameManager.GetGameMode())
        {
            // Most list-based modes share the same shape: clear when the index reaches the wave
            // list size, otherwise BattleEnd. They differ only in the session coroutine they
            // start.
            case NGameMode.DailyDungeon:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        // m_ClearSlow is false after the tutorial path in Update, which has
                        // already started its own time-scale effect.
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        // The session coroutine gets 3f as its first argument and the CLEAR
                        // result. It is started on the session object, not on this manager.
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DailyDungeonClear(3f, NGameResult.CLEAR));

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }
                break;

            case NGameMode.Event:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_EventClear(3f, NGameResult.CLEAR));

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }
                break;

            case NGameMode.Adventure:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureClear(3f, NGameResult.CLEAR));

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);

                        // Adventure also reports each intermediate wave clear. The reported index
                        // is the finished wave: after the first wave m_WaveIndex is 1, so 0 is
                        // sent.
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureWaveClear(Mathf.Clamp(m_WaveIndex - 1, 0, tryStageData.m_SpawnWaveTroopList.Count)));
                    }
                }
                break;

            case NGameMode.Raid:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        // The raid result carries m_DeckTotalDamage cast to int, and a Battle_End
                        // notice is shown as well.
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RaidGameClear(3f, (int)m_DeckTotalDamage, NGameResult.CLEAR));

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }

                        NNotice.OpenNotice(NUtil.Localize("Battle_End"));
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }
                break;

            case NGameMode.CrystalDungeon:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureDungeonClear(3f, NGameResult.CLEAR));

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }
                break;

            // Infinity and Dragon share one branch. Here the clear state and session coroutine
            // come before the time-scale effect and AI clearing.
            case NGameMode.Infinity:
            case NGameMode.Dragon:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        // The game state changes before the session coroutine is started.
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InfinityClear(3f, NGameResult.CLEAR));

                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }

                break;

            // Guild war has no wave check: any call ends the battle and sends the total gate
            // damage.
            case NGameMode.GuildWar:
                {
                    NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarClearGame(3f, NGuildInven.GetTotalGateDamage(), NGameResult.CLEAR));

                    if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                        NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                    if (NGameManager.sm_GameManager)
                        NGameManager.sm_GameManager.ClearAiAndUltimate();

                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                        NSceneGameRootGui.sm_Instance.ShowTactical(false);
                        NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                    }
                }
                break;

            case NGameMode.Invade:
                {
                    bool isClear = false;

                    // Invade counts waves through NInvadeInven instead of the stage's wave list.
                    if (m_WaveIndex >= NInvadeInven.sm_Instance.GetWaveCount())
                        isClear = true;


                    if (isClear == true)
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeClear(3f, NInvadeInven.GetInvadeProgress(true), NGameResult.CLEAR));

                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }
                break;
            case NGameMode.RoadTrial:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialClearGame(3f, NGameResult.CLEAR));

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }
                break;

            case NGameMode.DeathTemple:
                // The maximum-wave test comes first, so the last wave ends the run even when its
                // index is also a multiple of the interval.
                if (m_WaveIndex >= NConstantsCS.Survival.MaxSuvivalWave)
                {
                    if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                        NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                    if (NGameManager.sm_GameManager)
                        NGameManager.sm_GameManager.ClearAiAndUltimate();

                    int battlePoint = NSurvivalInven.GetTotalSurvivalPoint();

                    NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_SurvivalClear(battlePoint, 3f, NGameResult.CLEAR));

                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                        NSceneGameRootGui.sm_Instance.ShowTactical(false);
                        NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                    }
                }
                else if (m_WaveIndex % NConstantsCS.Survival.SuvivalInterval == 0)
                {
                    // On interval waves the interval popup is opened with the current stage data
                    // instead of setting BattleEnd. If the game manager, popup or component is
                    // missing, nothing else happens in this call.
                    if (NGameManager.sm_GameManager != null)
                    {
                        GameObject popObject = NGameManager.sm_GameManager.PushDialog("bundle/gui/survival/NPanelSurvivalIntervalGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);

                        if(popObject != null)
                        {
                            NPanelSurvivalIntervalGui gui = popObject.GetComponent<NPanelSurvivalIntervalGui>();

                            if(gui != null)
                            {
                                gui.Init(NStageInstance.sm_Instance.TryGameData.TryStageData);
                            }
                        }
                    }
                }
                else
                {
                    NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                }
                break;

            // Challenge has no wave check: any call ends the battle as a PvP WIN.
            case NGameMode.Challenge:
                {
                    if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                        NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                    if (NGameManager.sm_GameManager)
                        NGameManager.sm_GameManager.ClearAiAndUltimate();

                    NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpClearGame(NGameResult.WIN, 3f));

                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                        NSceneGameRootGui.sm_Instance.ShowTactical(false);
                        NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                    }
                }

                break;

            // Friend PvP writes a successful result directly into ResultGameData and moves
            // straight to GameClear, without a session clear coroutine.
            case NGameMode.PvPFriend:
                {
                    if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                        NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                    if (NGameManager.sm_GameManager)
                        NGameManager.sm_GameManager.ClearAiAndUltimate();

                    // The result data is cleared before Success is set, so only the success flag
                    // is carried.
                    NStageInstance.sm_Instance.ResultGameData.Clear();
                    NStageInstance.sm_Instance.ResultGameData.Success = true;

                    if (NSceneGameRootGui.sm_Instance != null)
                    {
                        NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                        NSceneGameRootGui.sm_Instance.ShowTactical(false);
                        NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                    }

                    if (NGameManager.sm_GameManager)
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClear);
                }

                break;

            // Quest ends in the GameItemReward state and starts no session coroutine.
            case NGameMode.Quest:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameItemReward);

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }

                break;

            case NGameMode.Story:
                {
                    NStageData tryStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

                    if (m_WaveIndex >= tryStageData.m_SpawnWaveTroopList.Count)
                    {
                        if (m_ClearSlow == true && NGameManager.sm_GameManager != null)
                            NGameManager.sm_GameManager.StartTimeScale(3f, 0.01f, 0.1f, 0.2f);

                        if (NGameManager.sm_GameManager)
                            NGameManager.sm_GameManager.ClearAiAndUltimate();

                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClearWait);
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_StoryClear(3f, NGameResult.CLEAR));

                        if (NSceneGameRootGui.sm_Instance != null)
                        {
                            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
                            NSceneGameRootGui.sm_Instance.ShowTactical(false);
                            NSceneGameRootGui.sm_Instance.ShowDeckGauge(false);
                        }
                    }
                    else
                    {
                        NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleEnd);
                    }
                }

                break;

            // In GameView mode only the wave index changes.
            case NGameMode.GameView:
                break;
        }
    }

    /// <summary>
    /// Loads the enemy vital gauge prefab and gives a fresh gauge to each living enemy that is
    /// neither a boss nor a raid mob, replacing any gauge it already had. A gauge is shown only
    /// when the game GUI is visible and initActive is true.
    /// </summary>
    public override void CreateDeckGauge(bool initActive)
    {
        GameObject vitalGaugePrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/ingame/NEnemyVitalGaugePreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);

        if (vitalGaugePrefab == null)
        {
            Debug.Log("CreateDeckGauge:: bundle/gui/ingame/NEnemyVitalGaugePreFab.prefab cant find.");
            return;
        }

        GameObject uiCamera = null;

        if (NGameManager.sm_GameManager != null)
            uiCamera = NGameManager.sm_GameManager.m_UiCam;


        bool showGameGui = true;

        if (NSceneGameRootGui.sm_Instance != null)
            showGameGui = NSceneGameRootGui.sm_Instance.ShowGameGui;


        for (int i = 0; i < m_PlayerList.Count; i++)
        {
            NPlayerStateInfo info = m_PlayerList[i];

            if (info.m_Death == true)
                continue;

            if (info.m_Player == null)
                continue;

            // The class of each enemy decides whether it gets a gauge: Mob_Class_Boss and
            // Mob_Class_Raid enemies are skipped.
            int playerClassType = NGameManager.sm_GameManager.GetClassPlayer(info.m_Player);

            if (NGameManager.sm_GameManager != null && (playerClassType == NConstantsCS.Troops.Mob_Class_Boss || playerClassType == NConstantsCS.Troops.Mob_Class_Raid))
                continue;


            // An existing gauge is destroyed first, so repeated calls leave each enemy with one
            // gauge.
            if (info.m_VitalGauge != null)
            {
                Destroy(info.m_VitalGauge.gameObject);
                info.m_VitalGauge = null;
            }


            GameObject gaugeObject = NGuiBase.AddChild(uiCamera, vitalGaugePrefab);
            NVitalGauge vitalGauge = gaugeObject.GetComponent<NVitalGauge>();

            if (vitalGauge != null)
            {
                vitalGauge.SetAttachPlayer(m_PlayerList[i].m_Player);

                info.m_VitalGauge = vitalGauge;
            }

            // The gauge object is created either way and only its active state differs, so a later
            // visibility change can switch it on.
            if (showGameGui == true && initActive == true)
                gaugeObject.SetActive(true);
            else
                gaugeObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends each living enemy that has an AI on an attack-move to a point 3 units toward -x from
    /// where it stands. An enemy at x 10 moves toward x 7.
    /// </summary>
    public override void SetBattleTargetPosition()
    {
        foreach (NPlayerStateInfo info in m_PlayerList)
        {
            if (info == null)
                continue;

            if (info.m_Death == true)
                continue;

            if (info.m_Player == null)
                continue;

            if (info.m_Player.m_Ai == null)
                continue;


            Vector3 targetPos = info.m_Player.transform.position;
            targetPos.x -= 3.0f;

            info.m_Player.m_Ai.SetAiState_AttackMove(targetPos);
        }
    }

    /// <summary>
    /// Returns the world position for a deck slot in a given wave, starting from that wave's spawn
    /// spot and using the troop type and formation stored by PrepareSpawnList.
    /// </summary>
    public override Vector3 GetBattlePosition(int waveIdx, byte deckSlotPos)
    {
        Vector3 mapPos = Vector3.zero;
        Quaternion mapRot = Quaternion.identity;

        int nowWaveIdx = waveIdx;

        // An index outside the spot array falls back to the origin and identity rotation. With 3
        // spots, wave 5 is placed relative to (0, 0, 0).
        if (nowWaveIdx >= 0 && nowWaveIdx < m_SpawnSpotList.Length)
        {
            mapPos = m_SpawnSpotList[nowWaveIdx].transform.position;
            mapRot = m_SpawnSpotList[nowWaveIdx].transform.rotation;
        }

        // The last argument is true here, and the shared GetBattlePositionFromSpot turns spot,
        // slot, troop type and formation into a position.
        return GetBattlePositionFromSpot(mapPos, mapRot, deckSlotPos, m_PrepareTroopType, m_PrepareFormationType, true);
    }

    /// <summary>
    /// Marks enemies from randPlayerList with the effect and drop type they leave on death: gold,
    /// cards and items from dropInfo. Each entry's flag in dropInfo is set as it is handed out, so
    /// later calls skip it. A player that receives a drop is removed from the list, so one enemy
    /// carries at most one drop. Remaining mid-bosses without a drop are then given gold.
    /// </summary>
    private void AssignedDrop(NTryGameData.NDropInfo dropInfo, List<NPlayerStateInfo> randPlayerList)
    {
        // Gold is handed out only while m_DropGold is set and m_DropGoldFlag is not. Setting the
        // flag first makes this a one-time assignment.
        if (dropInfo.m_DropGold == true && dropInfo.m_DropGoldFlag == false)
        {
            dropInfo.m_DropGoldFlag= true;

            int randIdx = Mathf.Clamp(Random.Range(0, randPlayerList.Count - 1), 0, randPlayerList.Count);

            if (randIdx < randPlayerList.Count)
            {
                randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.Gold;
                randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Coin.prefab", true, GameLoad.CachingType.Mortality_LoadStep);

                randPlayerList.RemoveAt(randIdx);
            }
        }

        if (dropInfo.m_DropGold == true && dropInfo.m_DropGoldFlag == false)
        {
            dropInfo.m_DropGoldFlag = true;

            int randIdx = Mathf.Clamp(Random.Range(0, randPlayerList.Count - 1), 0, randPlayerList.Count);

            if (randIdx < randPlayerList.Count)
            {
                randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.Gold;
                randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Coin.prefab", true, GameLoad.CachingType.Mortality_LoadStep);

                randPlayerList.RemoveAt(randIdx);
            }
        }

        // Card drops are handed out in flag order, each only once. Entries beyond the shorter of
        // the two arrays are ignored.
        if (dropInfo.m_DropCardList != null && dropInfo.m_DropCardFlagList != null)
        {
            for (int i=0; i<dropInfo.m_DropCardFlagList.Length; ++i)
            {
                if (i >= dropInfo.m_DropCardList.Length)
                    continue;

                if (dropInfo.m_DropCardFlagList[i] == true)
                    continue;

                // The flag is set before the target is chosen, so the drop counts as handed out
                // even if no player can take it in this call.
                dropInfo.m_DropCardFlagList[i] = true;

                int randIdx = Mathf.Clamp(Random.Range(0, randPlayerList.Count - 1), 0, randPlayerList.Count);

                NCardData card = NDataManager.sm_Instance.FindCardData(dropInfo.m_DropCardList[i]);

                if (card != null)
                {
                    if (randIdx < randPlayerList.Count)
                    {
                        // Cards with an initial grade of 4 or above get the HighCard type and the
                        // red effect; lower grades get NorCard with the grey effect.
                        if (card.m_InitGrade >= 4)
                        {
                            randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.HighCard;
                            randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Card_red.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                        }
                        else
                        {
                            randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.NorCard;
                            randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Card_grey.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                        }

                        randPlayerList.RemoveAt(randIdx);
                    }
                }
                else
                {
                    randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.NorCard;
                    randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Card_grey.prefab", true, GameLoad.CachingType.Mortality_LoadStep);

                    randPlayerList.RemoveAt(randIdx);
                }

                // Once every candidate holds a drop, the loop stops and later flags stay unset for
                // the next call.
                if (randPlayerList.Count == 0)
                    break;
            }
        }

        // Item drops follow the same rules as card drops, with the item grade deciding between the
        // red and grey effects.
        if (dropInfo.m_DropItemList != null && dropInfo.m_DropItemFlagList != null)
        {
            for (int i = 0; i < dropInfo.m_DropItemFlagList.Length; ++i)
            {
                if (i >= dropInfo.m_DropItemList.Length)
                    continue;

                if (dropInfo.m_DropItemFlagList[i] == true)
                    continue;

                dropInfo.m_DropItemFlagList[i] = true;

                int randIdx = Mathf.Clamp(Random.Range(0, randPlayerList.Count - 1), 0, randPlayerList.Count);

                NItemData item = NDataManager.sm_Instance.FindItemData(dropInfo.m_DropItemList[i]);

                if (item != null)
                {
                    if (randIdx < randPlayerList.Count)
                    {
                        if (item.m_ItemGrade >= 4)
                        {
                            randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.HighItem;
                            randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Item_red.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                        }
                        else
                        {
                            randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.NorItem;
                            randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Item_grey.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                        }

                        randPlayerList.RemoveAt(randIdx);
                    }
                }
                else
                {
                    randPlayerList[randIdx].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.NorItem;
                    randPlayerList[randIdx].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Item_grey.prefab", true, GameLoad.CachingType.Mortality_LoadStep);

                    randPlayerList.RemoveAt(randIdx);
                }

                if (randPlayerList.Count == 0)
                    break;
            }
        }

        // The remaining candidates are those still without a drop. Any mid-boss among them whose
        // type is still None is given a gold drop as well.
        for (int rpl=0; rpl<randPlayerList.Count; ++rpl)
        {
            if (NGameManager.sm_GameManager.GetClassPlayer(randPlayerList[rpl].m_Player) == NConstantsCS.Troops.Mob_Class_MidBoss && randPlayerList[rpl].m_DeathSpawnType == NPlayerStateInfo.NDeathSpawnType.None)
            {
                randPlayerList[rpl].m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.Gold;
                randPlayerList[rpl].m_DeathSpawnPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxIngame_Coin.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
            }
        }
    }

    /// <summary>
    /// Gathers the game objects of every living enemy with a player object and passes them to the
    /// main camera's AddChaseList. Nothing happens when no main camera is available.
    /// </summary>
    public void AddChaceList()
    {
        NMainCamera nMainCamera = null;

        if (NGameManager.sm_GameManager != null)
            nMainCamera = NGameManager.sm_GameManager.m_MainCamera;


        if (nMainCamera != null)
        {
            List<GameObject> chaceList = new List<GameObject>();

            for (int i = 0; i < m_PlayerList.Count; i++)
            {
                if (m_PlayerList[i].m_Death == false && m_PlayerList[i].m_Player != null)
                    chaceList.Add(m_PlayerList[i].m_Player.gameObject);
            }

            // A new list is built and passed on each call.
            nMainCamera.AddChaseList(chaceList);
        }
    }
}
