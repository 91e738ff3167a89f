/*
 * Runs the user team's side of a battle: it spawns deck cards as units for each game mode through
 * coroutines, watches for a wipe-out, and then either ends the battle or sends in the next Invade
 * troop. Awake publishes the singleton and OnDestroy clears it. Update checks for a wipe-out only
 * while m_ProcEnable is set and the game is in BattleBegin. It turns the flag off before calling
 * PrepairNextWave, so the wave step runs once per wipe-out. Most spawn coroutines clear the player
 * list, prepare a formation with PrepareSpawnList, then spawn each usable card through
 * SpawnPlayer. They finish by matching skill macros, notifying the game manager, setting deck
 * emotions and closing the loading block. SpawnDeckCo, SpawnInfinityDeckCo and SpawnGuildWarDeckCo
 * first run SpawnOverrideDeckCo for wave 0, so stage override cards take their slots before the
 * troop deck is read.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 게임 플레이에 에서 필요한 Deck(Player)를 관리 하는 <br/>
/// TroopType 8 = Troop_Angel <br/>
/// TroopType 9 = Troop_Devil <br/>
/// </summary>
public class NDeckManager : NCardManager
{
    /// <summary>
    /// Singleton instance
    /// </summary>
    public static NDeckManager sm_Instance = null;

    /// <summary>
    /// 초기화 함수.
    /// </summary>
    protected override void Awake()
    {
        // The base setup runs first, then this object becomes sm_Instance; a later instance's
        // Awake would replace the reference.
        base.Awake();        

        // Singleton instance
        sm_Instance = this;
    }

    /// <summary>
    /// 초기화 후 첫 Frame 전에 호출되는 함수.
    /// </summary>
	protected override void Start () {
        base.Start();
	}

    /// <summary>
    /// OnDestroy() 호출 했을 경우.
    /// </summary>
    protected void OnDestroy()
    {
        // Nulls the static reference so callers that test sm_Instance for null stop reaching this
        // destroyed manager.
        sm_Instance = null;
    }

    /// <summary>
    /// Update of MonoBehavior
    /// </summary>
    protected override void Update()
    {
        // The wipe-out check runs only while the game manager exists and m_ProcEnable is set.
        if ( NGameManager.sm_GameManager != null && m_ProcEnable == true )
        {
            // Wipe-outs are only looked for during the BattleBegin state, not while spawning or
            // after game over.
            if ( NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin )
            {
                if ( IsAnnihilation() == true )
                {
                    // Clearing the flag before PrepairNextWave stops the next frame's Update from
                    // running the wave step a second time.
                    m_ProcEnable = false;

                    PrepairNextWave();
                }
            }
        }
    }

    /// <summary>
    /// 웨이브 목적별로 전멸 여부를 판단한다.
    /// </summary>
    protected bool IsAnnihilation()
    {
        // Eliminate is the fallback purpose when stage data, the wave list or the wave entry is
        // missing, or m_WaveIndex is past the end; with 3 waves and m_WaveIndex 3 the purpose
        // stays Eliminate.
        NWavePurpose wavePurpose = NWavePurpose.Eliminate;
        // The purpose is read from the stage's wave list at the current m_WaveIndex.
        NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        if ( stageData != null )
        {
            if ( ( stageData.m_SpawnWaveTroopList.Count > 0 ) )
            {
                if ( m_WaveIndex < stageData.m_SpawnWaveTroopList.Count )
                {
                    if ( stageData.m_SpawnWaveTroopList[ m_WaveIndex ] != null )
                    {
                        wavePurpose = stageData.m_SpawnWaveTroopList[ m_WaveIndex ].m_WavePurpose;
                    }
                }
            }
        }

        // While an ultimate is playing no wipe-out is reported, so the check is put off to a later
        // frame's Update.
        if ( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.IsUltimatePlaying() == true )
        {
            return false;
        }

        switch (wavePurpose)
        {
            case NWavePurpose.Protect:
                {// 보스 타입 구분.
                    // Counts dead units for the all-dead rule below, while the group check inside
                    // the loop can return early.
                    int deathCount = 0;
                    foreach (NPlayerStateInfo playerStateInfo in m_PlayerList)
                    {
                        if (playerStateInfo.m_Death == true)
                        {
                            deathCount++;
                        }

                        // Protect waves count as lost as soon as a unit whose card group matches
                        // the wave's purpose value has died, even if other units are
                        // still alive. This indexes the wave list directly, so it relies on the
                        // wave index being in range and stageData being non-null whenever the
                        // purpose resolved to Protect.
                        if (playerStateInfo.m_Death == true && playerStateInfo.m_Player != null && playerStateInfo.m_Player.CardInst.CardData.m_CardGroup == stageData.m_SpawnWaveTroopList[m_WaveIndex].m_PurposeValue)
                        {
                            return true;
                        }
                    }

                    // Protect is also lost when every unit is dead; an empty m_PlayerList gives 0
                    // >= 0 and returns true.
                    if (deathCount >= m_PlayerList.Count)
                    {
                        return true;
                    }
                }
                break;
            case NWavePurpose.Eliminate:
            default:
                {
                    // Eliminate and any unknown purpose only look at how many units are dead.
                    int deathCount = 0;
                    foreach (NPlayerStateInfo playerStateInfo in m_PlayerList)
                    {
                        if (playerStateInfo.m_Death == true)
                        {
                            deathCount++;
                        }
                    }

                    // The wave counts as wiped out only when all units are dead: with 3 units and
                    // 2 dead it is false, with 3 dead it is true; an empty list is true at once.
                    if (deathCount >= m_PlayerList.Count)
                    {
                        return true;
                    }
                }
                break;
        }        


        // Reached when the chosen rule still finds a survivor.
        return false;

    }
        

    /// <summary>
    /// 다음 스폰까지 준비
    /// </summary>
    protected override void PrepairNextWave()
    {
		// The index is advanced first, so the Invade branch below tests the following wave; after
		// the first troop (index 0) falls, m_WaveIndex becomes 1.
		m_WaveIndex++;

		//예외처리 : 인베이드모드는 다음 부대가 남아있으면 스폰진행, 없으면 바로 패배 처리
		NGameMode gameMode = NGameManager.sm_GameManager.GetGameMode();
		// The listed modes treat a wipe-out as the end of the battle, while Invade may continue
		// with another troop.
		switch (gameMode)
		{
			case NGameMode.Adventure:
			case NGameMode.CrystalDungeon:
			case NGameMode.Infinity:
			case NGameMode.Dragon:
			case NGameMode.GuildWar:
			case NGameMode.DeathTemple:
			case NGameMode.Challenge:
			case NGameMode.Quest:
			case NGameMode.DailyDungeon:
			case NGameMode.Event:
			case NGameMode.Raid:
			case NGameMode.PvPFriend:
            case NGameMode.Story:
            case NGameMode.RoadTrial:
                if ( NGameManager.sm_GameManager != null )
                {
                    NGameManager.sm_GameManager.StartTimeScale( 3, 0.01f, 0.1f, 0.2f );
                    NGameManager.sm_GameManager.ClearAiAndUltimate();

                    // The game goes to GameOverWait at once, and a coroutine run on the game
                    // manager switches it to GameOver after 3.1 seconds.
                    NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameOverWait);
                    NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameOver, 3.1f));
                }

				// Raid shows an end notice instead of the defeat notice; the game over flow above
				// is the same for both.
				if (NGameManager.sm_GameManager.GetGameMode() == NGameMode.Raid)
                    NNotice.OpenNotice(NUtil.Localize("Battle_End"));
				else
					NNotice.OpenNotice(NUtil.Localize("Battle_Defeat"));
            break;
			// Invade goes on with another troop only if one is left; otherwise the battle is lost.
			case NGameMode.Invade:
				{
					//1. 웨이브 스폰이 모두 소진되었는지 체크
					bool nextSpawnFlag = false;
					// Once m_WaveIndex reaches 3 or a forced end is flagged, nextSpawnFlag stays
					// false and the defeat branch runs.
					if((m_WaveIndex < 3)&&(m_IsForceGameEnd == false))
					{
						//2. 덱슬롯에 다음 사용 가능한 캐릭터가 남아있는지 체크
						for( int i = m_WaveIndex + 1; i < (int)NTroopsNo.TroopsNo_4;++i )
						{
							// Checks troop numbers cast from i, starting at m_WaveIndex + 1 and
							// stopping before TroopsNo_4, and stops at the first troop with a
							// non-empty Invade deck array; with m_WaveIndex 1 the search starts at
							// i = 2.
							NCardInstance[] list = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray( TroopType.Troop_Invade, (NTroopsNo)i);
							if((list != null)&&(list.Length > 0))
							{
								nextSpawnFlag = true;
								break;
							}
						}
					}


					// With no troop left, GameOver is set right away, without the GameOverWait
					// delay the other modes use.
					if( nextSpawnFlag ==	false )
					{
						NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameOver);
						NGameManager.sm_GameManager.StartTimeScale(3, 0.01f, 0.1f, 0.2f );
						NGameManager.sm_GameManager.ClearAiAndUltimate();

						NNotice.OpenNotice(NUtil.Localize("Battle_Invade_Fail"));
					}
					else
					{
						// Expired buffs, buffs and ultimates are cleared before the state changes,
						// so the next troop does not carry the last fight's effects.
						NGameManager.sm_GameManager.ClearExpireBuffInst();
						NGameManager.sm_GameManager.ClearBuffInst(true);
						NGameManager.sm_GameManager.ClearUltimate();

						// SpawnTroop state marks that the next Invade troop is to be brought in.
						NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_SpawnTroop);

						NNotice.OpenNotice(NUtil.Localize("Battle_Invade_NextTroop"));
					}
				}
			break;
            // GameView and any unlisted mode do nothing here, and since processing was
            // already switched off, no further wipe-out checks follow.
            case NGameMode.GameView:
                break;
			// None and any other value do nothing here.
			case NGameMode.None:
			default:
				break;
        }
    }

    /// <summary>
    /// OnSpawnDeckCo()
    /// </summary>
    IEnumerator TroopSpawnDeckCo( TroopType troopType )
    {
        // Without the troop inventory there is no deck to read, so the coroutine ends without
        // notifying the game manager or setting emotions.
        if (NCardTroopInven.sm_Instance == null)
        {
            yield break;
        }

        // 스테이지 정보
        NStageData stageData = null;
        // stageData stays null when there is no stage instance.
        if (NStageInstance.sm_Instance)
        {
            stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        }

        NCardInstance[] deckList = null;

        // Uses the selected troop number, falling back to TroopsNo_1 when nothing is selected.
        NTroopsNo troopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
        if (troopsNo == NTroopsNo.TroopsNo_None)
	        troopsNo = NTroopsNo.TroopsNo_1;
		if (NGameManager.sm_GameManager != null)
		{
			// These modes always spawn the first troop whatever the selection.
			switch (NGameManager.sm_GameManager.GetGameMode())
			{
				case NGameMode.GuildWar:
				case NGameMode.Challenge:
				case NGameMode.Raid:
				case NGameMode.Story:
				case NGameMode.DeathTemple:
				case NGameMode.GameView:
					troopsNo = NTroopsNo.TroopsNo_1;
					break;
			}
		}
		deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(troopType, troopsNo);

		// Formation slots are prepared for wave 0 only when the troop number is at most
		// TroopsNo_3.
		if (troopsNo <= NTroopsNo.TroopsNo_3)
        {
            PrepareSpawnList(0, false, troopType, NCardTroopInven.sm_Instance.GetCampFormation(troopType, troopsNo));
        }

		// 첫도전 판단 (첫도전이면 스테이지 오버라이드 효과가 보이게!)
		bool firstTry = true;
		// A stage the user has already cleared is not a first try, which turns off override
		// entries marked m_Once; with no stageData firstTry stays true.
		if (stageData != null)
		{
			if (NUserInstance.sm_Instance.IsClearStage(stageData))
			{
				firstTry = false;
			}
		}

        if (deckList != null)
        {
            // Each card is skipped if it is null or has no data, if its deck slot already holds a
            // unit, if the stage rejects it, or if an override card replaces it; otherwise it is
            // spawned.
            foreach (NCardInstance cardInst in deckList)
            {
                if ((cardInst == null) || (cardInst.CardData == null))
                {
                    continue;
                }

                // Ally
                NPlayerStateInfo pInfo = FindPlayerByDeckSlot(troopType, troopsNo, cardInst.GetDeckSlotPos(troopType, troopsNo));
                // A unit already found in this slot, for example one placed by the override pass
                // that runs before this coroutine, is not spawned twice.
                if (pInfo != null)
                {
                    continue;
                }

                if (NStageInstance.sm_Instance.CheckSpawnCardInst(stageData, cardInst) == false)
                {
                    continue;
                }

				// [0게임] 덱에서 스폰제외! 어차피 오버라이드는 스폰되기 때문에 여기서 무시!
				if (stageData.m_OverrideDeckIdxList != null)
				{
					bool ignoreCard = false;
					// A deck card is dropped when an active override shares its card group or its
					// slot position, because the override version is spawned instead; m_Once
					// entries only count on a first try, matching SpawnOverrideDeckCo.
					foreach (NOverrideDeck overrideDeck in stageData.m_OverrideDeckIdxList)
					{
						if (overrideDeck == null) { continue; }
						if (overrideDeck.m_Once == true)
						{
							if (firstTry == false) { continue; }
						}

						NCardData overrideCardData = NDataManager.sm_Instance.FindCardData(overrideDeck.m_CardIndex);
						if (overrideCardData == null)
						{
							continue;
						}

						if (overrideCardData.m_CardGroup == cardInst.CardData.m_CardGroup || overrideDeck.m_SlotPostion == cardInst.GetDeckSlotPos(troopType))
						{
							ignoreCard = true;
							break;
						}
					}

					if (ignoreCard == true)
					{
						continue;
					}
				}

				SpawnPlayer(cardInst, false, false, NTeamFlag.User, troopType, troopsNo);
				// Waits one frame after each spawn, so units appear over several frames.
				yield return null;
            }

            if (NUserInstance.sm_Instance != null)
            {
                // Skill macros are matched against the whole deck array, including cards skipped
                // above.
                NUserInstance.sm_Instance.MatchSkillMacro(deckList, troopType, troopsNo);
            }
        }


        // Emotion setup and the spawn notice also run when deckList is null.
        SetDeckEmotion(isio: false);

        if (NGameManager.sm_GameManager != null)
        {
            NGameManager.sm_GameManager.OnNotify_OnSpawnDeck(false);
        }

        yield return null;
    }

    /// <summary>
    /// OnSpawnDeckCo() :: Override Deck 필요한 경우 호출 되는 코루틴 함수
    /// </summary>
    public IEnumerator SpawnOverrideDeckCo( int waveIdx )
    {
        // 스테이지 정보
        NStageData stageData = null;
        if (NStageInstance.sm_Instance)
        {
            stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
        }

        // Falls back to Troop_Base and no troop number when there is no troop inventory.
        NTroopsNo troopsNo = NTroopsNo.TroopsNo_None;
        TroopType troopType = TroopType.Troop_Base;
        if (NCardTroopInven.sm_Instance)
        {
             troopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
            troopType = NCardTroopInven.sm_Instance.SelectedTroopType;
        }

        if (troopsNo == NTroopsNo.TroopsNo_None)
        {
            troopsNo = NTroopsNo.TroopsNo_1;
        }

        // Wave 0 prepares the formation at index 0 and later waves at waveIdx + 1, so waveIdx 2
        // prepares index 3.
        if ( troopsNo <= NTroopsNo.TroopsNo_3 )
        {
        	if ( NCardTroopInven.sm_Instance != null )
            {
                if (waveIdx == 0)
                {
                    PrepareSpawnList(waveIdx, false, troopType, NCardTroopInven.sm_Instance.GetCampFormation(troopType, troopsNo));
                }
                else
                {
                    PrepareSpawnList(waveIdx+1, false, troopType, NCardTroopInven.sm_Instance.GetCampFormation(troopType, troopsNo));
                }
            }
        }

        bool spawnPlayer = false;
        // Only entries with a non-zero card index, a matching m_Wave and, for m_Once entries, a
        // first try are spawned.
        if ( stageData != null && stageData.m_OverrideDeckIdxList != null )
        {
			// 첫도전 판단 (첫도전이면 오버라이드로 강화, 2회부터는 무시!)
			bool firstTry = true;
			if (stageData != null)
			{
				if (NUserInstance.sm_Instance.IsClearStage(stageData))
				{
					firstTry = false;
				}
			}

			foreach ( NOverrideDeck overrideDeck in stageData.m_OverrideDeckIdxList )
            {
                if ( overrideDeck.m_CardIndex == 0 ) continue;

                if ( overrideDeck.m_Wave != waveIdx )
                {
                    continue;
                }

				if ( overrideDeck.m_Once == true )
				{
					if (firstTry == false) { continue; }
				}

				// A card index with no data is logged and skipped, and the remaining entries are
				// still processed.
				NCardData cardData = NDataManager.sm_Instance.FindCardData(overrideDeck.m_CardIndex);
                if( cardData == null )
                {
                    Debug.Log("NDeckManager::cant find override cardData(" + overrideDeck.m_CardIndex + ").");
                    continue;
                }

                // A fresh instance is built from the card data, with a random Card_Seq from 0 to
                // 99999998 because Random.Range with ints excludes the upper bound.
                NCardInstance cardInst = new NCardInstance(cardData);
                cardInst.Card_Seq = (ulong)UnityEngine.Random.Range(0, 99999999);

                // A positive override level wins; otherwise the card takes the stage level, so
                // m_Level 0 with stage level 12 gives level 12.
                if (overrideDeck.m_Level > 0)
                {
                    cardInst.Level = overrideDeck.m_Level;
                }
                else
                {
                    cardInst.Level = (int)stageData.m_StageLevel;
                }

                // The slot is set only for a positive m_SlotPostion; otherwise the new instance
                // keeps its own slot.
                if (overrideDeck.m_SlotPostion > 0)
                {
                    cardInst.SetDeckSlotPos(troopType, troopsNo, (byte)overrideDeck.m_SlotPostion);
                }

				var playerInfo = SpawnPlayer(cardInst, false, false, NTeamFlag.User, troopType, troopsNo);
                // Units from later waves are staged: collider off, followed by the main camera,
                // placed 10 units back along GetSpotRot(waveIdx), then ordered to walk in; wave 0
                // units stay where SpawnPlayer put them.
                if( waveIdx > 0 )
                {
                    if ( playerInfo != null)
                    {
                        spawnPlayer = true;

                        playerInfo.m_Player.SetCollider(false);

                        if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_MainCamera != null)
                        {
                            NGameManager.sm_GameManager.m_MainCamera.AddChaseObj( playerInfo.m_Player.gameObject );
                        }

                        Vector3 m_StPos = playerInfo.m_Player.transform.position;
						if (overrideDeck.m_SlotPostion > 0)
						{
							// A unit with a fixed slot walks back to its own spawn point; one
							// without a slot walks to GetSpotPos(waveIdx + 1).
							playerInfo.m_Player.transform.position = m_StPos + (GetSpotRot(waveIdx) * (Vector3.back * 10f));
							playerInfo.m_Player.m_Ai.SetAiState_Move(m_StPos);
						}
						else
						{
							playerInfo.m_Player.transform.position = m_StPos + (GetSpotRot(waveIdx) * (Vector3.back * 10f));
							playerInfo.m_Player.m_Ai.SetAiState_Move(GetSpotPos(waveIdx + 1));
						}
                    }
                }

                yield return null;
            }
        }

        // The deck GUI is rebuilt only when a later wave actually spawned a unit.
        if ( spawnPlayer == true )
        {
            if( waveIdx > 0 )
            {
                if (NSceneGameRootGui.sm_Instance != null)
                {
                    NSceneGameRootGui.sm_Instance.InitDeckInfoGuiAllPlayer();
                }
            }
        }
        
        yield return null;
    }

    /// <summary>
    /// OnSpawnDeckCo()
    /// </summary>
    public IEnumerator SpawnDeckCo()
    {
        // Clears the player list first, so slot checks during this spawn only see units placed by
        // this call.
        ClearPlayerList();

        // Yielding on StartCoroutine waits for the override pass to finish before the troop deck
        // is read, so override units already hold their slots.
        yield return StartCoroutine(SpawnOverrideDeckCo(waveIdx: 0));
        yield return StartCoroutine(TroopSpawnDeckCo(TroopType.Troop_Base));

        // The loading block is closed only after both passes have finished.
        NLoadingBlockGui.CloseLoadingBlockGui();
        yield return null;
    }

    public IEnumerator SpawnInfinityDeckCo()
    {
        ClearPlayerList();

        yield return StartCoroutine(SpawnOverrideDeckCo(waveIdx: 0));

        bool isAngel = true;
        if (NInfiniteInven.sm_Instance != null)
            isAngel = NInfiniteInven.sm_Instance.IsAngelTower;

        // The angel tower uses Troop_Angel and the other tower uses Troop_Devil; without the
        // infinite inventory it defaults to angel.
        TroopType troopType = (isAngel) ? TroopType.Troop_Angel : TroopType.Troop_Devil;
        yield return StartCoroutine(TroopSpawnDeckCo(troopType));

        NLoadingBlockGui.CloseLoadingBlockGui();
        yield return null;
    }

    public IEnumerator SpawnGuildWarDeckCo()
    {
        ClearPlayerList();

        yield return StartCoroutine(SpawnOverrideDeckCo(waveIdx: 0));
        yield return StartCoroutine(TroopSpawnDeckCo(TroopType.Troop_GuildWar));

        NLoadingBlockGui.CloseLoadingBlockGui();
        yield return null;
    }

    public IEnumerator SpawnRoadTrialDeckCo()
    {
        ClearPlayerList();


        // The early exit still closes the loading block so the screen is not left blocked.
        if (NSession.sm_Session == null || NCardTroopInven.sm_Instance == null)
        {
            NLoadingBlockGui.CloseLoadingBlockGui();
            yield break;
        }

        // 용기 정거장은 서버 상 Troop_RoadTrial & TroopsNo_1이다
        NCardInstance[] deckList = null;
        // An empty RoadTrial troop is replaced by a one-card deck holding a copy of the master
        // card, placed in slot 1 of TroopsNo_1.
        if (NCardTroopInven.sm_Instance.TroopDic.EmptyTroop(TroopType.Troop_RoadTrial))
        {
            // Empty 인데 Master 카드가 비어 있는 경우 Masker Card 데이터
            if (deckList == null || deckList.Length == 0)
            {
                deckList = new NCardInstance[1];
                deckList[0] = new NCardInstance(NUserInstance.sm_Instance.MasterCardInst);
            }
            deckList[0].SetDeckSlotPos(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1, 1);
        }
        else
        {
            deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
        }

        // RoadTrial always uses troop TroopsNo_1 for its formation and deck.
        NFormationType CampType = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
        PrepareSpawnList( 0, false, TroopType.Troop_RoadTrial, CampType);

        // The buff data is looked up by a fixed index; when it is found and the road trial
        // inventory exists, each spawned unit receives it.
        NBuffData buffData = null;
        if (NDataManager.sm_Instance != null)
            buffData = NDataManager.sm_Instance.FindBuffData(80002);
        
        

		if ( deckList != null )
        {
			foreach ( NCardInstance cardInst in deckList )
            {
                if ( ( cardInst == null ) || ( cardInst.CardData == null ))
                {
                    continue;
                }

                // Ally
                NPlayerStateInfo pInfo = FindPlayerByDeckSlot(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1, cardInst.GetDeckSlotPos(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1));
                if (pInfo != null)
                {
                    continue;
                }

                // Cards whose period has ended are not spawned.
                if ( cardInst.GetPeriodEndCheck() == true)
                {
                    continue;
                }

				// HP가 0(죽음 상태)일 경우 출전시키지 않음(진입 불가)
				if ((byte)cardInst.BaseInfo.road_trial_hp_rate == 0)
				{
					continue;
				}


				// RoadTrial spawns every unit in the same frame, without a yield between cards.
				var playerIfo = SpawnPlayer( cardInst, false, false, NTeamFlag.User, TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1 );
                if( playerIfo !=null )
                {
                    if ( buffData != null && NRoadTrialInven.sm_Instance != null )
                    {
                        // The buff value is set to the difficulty, then HP and mana are reset to
                        // their totals so the maximums after the buff are used.
                        NBuffInstance buffInstance = playerIfo.m_Player.m_Ability.AddBuffInstance(playerIfo.m_Player, playerIfo.m_Player, buffData, null, null, Vector3.zero);
                        buffInstance.BuffValue = NRoadTrialInven.sm_Instance.LevelOfDifficulty;
                        playerIfo.m_Player.m_Ability.Hp = playerIfo.m_Player.m_Ability.GetTotalLifeMax();
                        playerIfo.m_Player.m_Ability.Mana = playerIfo.m_Player.m_Ability.GetTotalManaMax();
                    }

                    // Stored rates are percentages of the current values: Hp 2000 at rate 75 gives
                    // RoundToInt(1500) = 1500, and mana rate 0 gives 0 mana.
                    playerIfo.m_Player.m_Ability.Hp = Mathf.RoundToInt((float)playerIfo.m_Player.m_Ability.Hp * (float)(byte)cardInst.BaseInfo.road_trial_hp_rate / 100);
                    playerIfo.m_Player.m_Ability.Mana = Mathf.RoundToInt((float)playerIfo.m_Player.m_Ability.Mana * (float)(byte)cardInst.BaseInfo.road_trial_mp_rate / 100);

                }
            }

            if (NUserInstance.sm_Instance != null)
            {
                // Skill macros are matched against the whole deck array, including cards skipped
                // above.
                NUserInstance.sm_Instance.MatchSkillMacro(deckList, TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
            }
        }

        if (NGameManager.sm_GameManager != null)
        {
            NGameManager.sm_GameManager.OnNotify_OnSpawnDeck(false);
        }

        SetDeckEmotion(isio: false);

        NLoadingBlockGui.CloseLoadingBlockGui();
        yield return null;
    }

    public IEnumerator SpawnSurvivalDeckCo()
    {
        ClearPlayerList();

        if (NSession.sm_Session == null || NCardTroopInven.sm_Instance == null)
        {
            NLoadingBlockGui.CloseLoadingBlockGui();
            yield break;
        }

        NCardInstance[] deckList = null;
        // DeathTemple always uses troop TroopsNo_1 and has no master card fallback for an empty
        // troop.
        deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1);

        NFormationType CampType = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1);
        PrepareSpawnList(0, false, TroopType.Troop_DeathTemple, CampType);

        if (deckList != null)
        {
            foreach (NCardInstance cardInst in deckList)
            {
                if ((cardInst == null) || (cardInst.CardData == null))
                {
                    continue;
                }

                // Ally
                NPlayerStateInfo pInfo = FindPlayerByDeckSlot(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1, cardInst.GetDeckSlotPos(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1));
                if (pInfo != null)
                {
                    continue;
                }

                if (cardInst.GetPeriodEndCheck() == true)
                {
                    continue;
                }

                // Units are spawned in one frame, without yields.
                SpawnPlayer(cardInst, false, false, NTeamFlag.User, TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1);
            }

            if (NUserInstance.sm_Instance != null)
            {
                NUserInstance.sm_Instance.MatchSkillMacro(deckList, TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1);
            }
        }

        if (NGameManager.sm_GameManager != null)
        {
            NGameManager.sm_GameManager.OnNotify_OnSpawnDeck(false);
        }

        // Unlike most spawn routines this one hides the deck gauge.
        ShowDeckGauge(false);
        SetDeckEmotion(false);

        NLoadingBlockGui.CloseLoadingBlockGui();

    }

    public IEnumerator SpawnRaidCo()
    {

        // This routine does not clear the player list itself; TroopSpawnDeckCo does the spawning
        // for Troop_Raid.
        yield return StartCoroutine(TroopSpawnDeckCo(TroopType.Troop_Raid));
        NLoadingBlockGui.CloseLoadingBlockGui();
        yield return null;
    }


	public IEnumerator SpawnGameViewCo()
	{
		ClearPlayerList();

		// The selected troop type and number are used directly, and are adjusted only by the mode
		// rules below.
		TroopType troopType = NCardTroopInven.sm_Instance.SelectedTroopType;
		NTroopsNo troopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;

		if (NGameManager.sm_GameManager != null)
		{
			// These modes force the first troop.
			if (NGameManager.sm_GameManager.GetGameMode() == NGameMode.Challenge || NGameManager.sm_GameManager.GetGameMode() == NGameMode.Raid || NGameManager.sm_GameManager.GetGameMode() == NGameMode.Story || NGameManager.sm_GameManager.GetGameMode() == NGameMode.DeathTemple)
			{
				troopsNo = NTroopsNo.TroopsNo_1;
			}
		}

		if (troopsNo == NTroopsNo.TroopsNo_None)
		{
			troopsNo = NTroopsNo.TroopsNo_1;
		}

		if (troopsNo <= NTroopsNo.TroopsNo_3)
		{
			if (NCardTroopInven.sm_Instance)
			{
				PrepareSpawnList(0, false, troopType, NCardTroopInven.sm_Instance.GetCampFormation(troopType, troopsNo));
			}
		}

		List<NCardInstance> deckList = null;

		{
			// Cards come from the session's selected card list, not from the troop dictionary.
			if (NSession.sm_Session != null)
			{
				deckList = NSession.sm_Session.m_SelectCardInstList;
			}
		}

		// Without a selection the coroutine ends without notifying the game manager or setting
		// emotions.
		if( deckList == null ) 
			yield break;

		for (int i = 0; i < deckList.Count; i++)
		{
			NCardInstance cardInst = deckList[i];
			if ((cardInst == null) || (cardInst.CardData == null))
			{
				continue;
			}

			NPlayerStateInfo pInfo = FindPlayerByDeckSlot(troopType, troopsNo, cardInst.GetDeckSlotPos(troopType, troopsNo));
			if (pInfo != null)
			{			
				continue;
			}

            // 선택한 카드를 복사해서 스폰하고, 슬롯 위치가 없으면 순서대로 지정
            NCardInstance copyCardInst = new NCardInstance(cardInst);
            // The copy gets a slot from its position in the list when it has none, so the third
            // card (i = 2) gets slot 3; the selected instance itself is left unchanged.
            if (copyCardInst.GetDeckSlotPos(troopType, troopsNo) == 0)
            {
                copyCardInst.SetDeckSlotPos(troopType, troopsNo, (byte)(i + 1));
            }

			SpawnPlayer(copyCardInst, false, false, NTeamFlag.User, troopType, troopsNo);
			// The loading slider advances once for each spawned unit.
			NLoadingBlockGui.AddSlider();
			yield return null;
		}

		if( NUserInstance.sm_Instance != null )
		{
			// The list is converted to an array to match the macro call used by the other
			// routines.
			NUserInstance.sm_Instance.MatchSkillMacro( deckList.ToArray(), troopType, troopsNo );
		}
		
		if (NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.OnNotify_OnSpawnDeck(false);
		}

		SetDeckEmotion(isio: false);

		yield return null;
    }

    public IEnumerator SpawnInvadeDeckCo( float waitTime )
    {
        // 시작 대기..
        if ( waitTime > 0.0f )
        {
            // Waits for the given delay before replacing the troop; zero or a negative value
            // starts at once.
            yield return new WaitForSeconds(waitTime);
        }

        foreach ( NPlayerStateInfo playerInfo in m_PlayerList )
        {
            if ( playerInfo.m_Player != null )
            {
                // 이전 유닛 퇴장.
                playerInfo.m_Player.StartCoroutine( playerInfo.m_Player.DestroyPlayer(2.0f));
            }
        }

        // The list is emptied right away while the old units are still leaving, so slot checks
        // below ignore them.
        m_PlayerList.Clear();

        // 스폰..
        NCardInstance[] deckList = null;

        // The troop number follows the wave index: index 0 gives TroopsNo_1, and after
        // PrepairNextWave raises it to 1 it gives TroopsNo_1 + 1.
        NTroopsNo selectTrooNo = ( NTroopsNo.TroopsNo_1 + m_WaveIndex );

        deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Invade,  selectTrooNo );

        // The formation uses the enemy manager's wave index, or 0 when there is no enemy manager.
        int enemyWaveIndex = 0;
        if (NEnemyManager.sm_Instance != null)
        {
            enemyWaveIndex = NEnemyManager.sm_Instance.m_WaveIndex;
        }

        // The formation is prepared only while m_WaveIndex is below 3.
        if ( m_WaveIndex < 3 )
        {
            PrepareSpawnList( enemyWaveIndex, false, TroopType.Troop_Invade, NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Invade, selectTrooNo) );
        }

        if ( deckList != null )
        {
            foreach ( NCardInstance cardInst in deckList )
            {
                // Only null cards are skipped here, not cards without data.
                if (cardInst == null)
                {
                    continue;
                }

                // Ally
                NPlayerStateInfo pInfo = FindPlayerByDeckSlot(TroopType.Troop_Invade, selectTrooNo, cardInst.GetDeckSlotPos(TroopType.Troop_Invade, selectTrooNo));
                if (pInfo != null)
                {
                    continue;
                }

                if (cardInst.GetPeriodEndCheck() == true)
                {
                    continue;
                }

                SpawnPlayer( cardInst, false, false, NTeamFlag.User, TroopType.Troop_Invade, selectTrooNo );
            }

            if (NUserInstance.sm_Instance != null)
            {
                NUserInstance.sm_Instance.MatchSkillMacro(deckList, TroopType.Troop_Invade, selectTrooNo);
            }
        }


        if ( NGameManager.sm_GameManager != null )
        {
            // Invade is the only routine here that passes true to the spawn notice.
            NGameManager.sm_GameManager.OnNotify_OnSpawnDeck( true );
        }

        SetDeckEmotion(isio: false);

        NLoadingBlockGui.CloseLoadingBlockGui();

        yield return null;
    }

    /// <summary>
    /// 곧 대전 모드 캐릭터가 스폰 됩니다.. 대전 모드 준비~!!
    /// </summary>
    public IEnumerator SpawnChallengeDeckCo()
    {
        // Clear all player
        ClearPlayerList();

        // The early exit still closes the loading block.
        if (NSession.sm_Session == null || NCardTroopInven.sm_Instance == null)
        {
            NLoadingBlockGui.CloseLoadingBlockGui();
            yield break;
        }

        NCardInstance[] deckList = null;

		// 등록을 하지 않을 경우 MasterCard 정보가 흔들리는 현상을 방지한다.
		if (NCardTroopInven.sm_Instance.TroopDic.EmptyTroop(TroopType.Troop_Pvp))
		{
			// Empty 인데 Master 카드가 비어 있는 경우 Masker Card 데이터
			if (deckList == null || deckList.Length == 0)
			{
				// An empty Pvp troop is replaced by a copy of the master card in slot 1, so the
				// battle still has a unit.
				deckList = new NCardInstance[1];
				deckList[0] = new NCardInstance(NUserInstance.sm_Instance.MasterCardInst);
			}
			deckList[0].SetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1, 1);
		}
		else
		{
			deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
		}

		NFormationType CampType = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
        // Pvp always uses troop TroopsNo_1 for its formation.
        PrepareSpawnList(0, false, TroopType.Troop_Pvp, CampType);

        if (deckList != null)
        {
            foreach (NCardInstance cardInst in deckList)
            {
                if (cardInst == null)
                {
                    continue;
                }

                // Ally
                NPlayerStateInfo pInfo = FindPlayerByDeckSlot(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1, cardInst.GetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1));
                if (pInfo != null)
                {
                    continue;
                }

                if (cardInst.GetPeriodEndCheck() == true)
                {
                    continue;
                }



                // Units are spawned in one frame, and no skill macros are matched in this mode.
                SpawnPlayer(cardInst, false, false, NTeamFlag.User, TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
            }
        }

        if (NGameManager.sm_GameManager != null)
        {
            NGameManager.sm_GameManager.OnNotify_OnSpawnDeck(false);
        }

        ShowDeckGauge(false);
        // Challenge is the only routine here that passes true to SetDeckEmotion.
        SetDeckEmotion(isio: true);

        //반드시 player 정보가 set 된 이후 최종 로딩 창이 닫힐 수 있도록 한번 더 체크.
        NLoadingBlockGui.CloseLoadingBlockGui();

        yield return null;
    }

    public override void OnNotify_PlayerState(NPlayer nPlayer)
    {
        // Adds nothing to the base handling of player state changes.
        base.OnNotify_PlayerState(nPlayer);
    }

    /// <summary>
    /// 전투 타겟 위치를 세팅
    /// </summary>
    public override void SetBattleTargetPosition()
    {
        // Every living unit with an AI gets an attack-move to a point 6 units further along x; a
        // unit at (2, 0, 5) heads for (8, 0, 5).
        foreach (NPlayerStateInfo playerInfo in m_PlayerList)
        {
            if (playerInfo == null)
            {
                continue;
            }

            if (playerInfo.m_Death == true)
            {
                continue;
            }

            if (playerInfo.m_Player == null)
            {
                continue;
            }

            if (playerInfo.m_Player.m_Ai == null)
            {
                continue;
            }

            Vector3 pos = playerInfo.m_Player.transform.position;
            pos.x += 6.0f;
            playerInfo.m_Player.m_Ai.SetAiState_AttackMove(pos);
        }
    }

}
