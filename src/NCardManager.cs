using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the two battle sides (NDeckManager for the user, NEnemyManager for the enemy). It
/// keeps the side's units (NPlayerStateInfo per spawned card), spawns them from cards at the
/// spawn spot of a wave in the formation of their troop, answers the queries of the battle
/// (alive, total hp, damage, find by slot, group, class or index, search by range) and passes
/// AI, skill and buff orders on to every living unit.
/// </summary>
public abstract class NCardManager : MonoBehaviour
{
	public List<NPlayerStateInfo> m_PlayerList = new List<NPlayerStateInfo>();
	protected List<NPlayerStateInfo> m_TrapList = new List<NPlayerStateInfo>();

	[HideInInspector]
	public int m_WaveIndex = 0;

	// 웨이브별 스폰 지점
	public GameObject[] m_SpawnSpotList = null;

	// 진형 간격 (후열 거리, 좌우 거리)
	public float m_SpotZ_PosSpan = 2.0f;
	public float m_SpotX_PosSpan = 1.5f;

	// 웨이브 목적 값 (생존 시간, 남은 웨이브 수, 보호 대상 카드그룹)
	[HideInInspector]
	public int m_PurposeValue = 0;

	protected bool m_ProcEnable = false;
	public bool ProcEnable { get { return m_ProcEnable; } }

	protected float m_ProcTime = 0.0f;
	protected bool m_SpawnPending = false;
	protected bool m_ClearSlow = true;

	protected bool m_IsForceGameEnd = false;
	public bool IsForceGameEnd { get { return m_IsForceGameEnd; } }

	// 받은 피해 합계, 처치 수
	protected int m_DeckTotalDamage = 0;
	public int DeckTotalDamage { get { return m_DeckTotalDamage; } set { m_DeckTotalDamage = value; } }

	protected int m_DeckTotalKill = 0;
	public int DeckTotalKill { get { return m_DeckTotalKill; } }

	protected int m_WaveTotalDamage = 0;
	public int WaveTotalDamage { get { return m_WaveTotalDamage; } }

	// PrepareSpawnList 로 정한 스폰 정보
	protected int m_PrepareWaveIdx = 0;
	protected bool m_PrepareIsEnemy = false;
	protected TroopType m_PrepareTroopType = TroopType.Troop_Base;
	protected NFormationType m_PrepareFormationType = NFormationType.FormationType_32;

	protected virtual void Awake()
	{
		// Spots placed as children of the manager are used when none are assigned.
		if ((m_SpawnSpotList == null || m_SpawnSpotList.Length == 0) && transform.childCount > 0)
		{
			m_SpawnSpotList = new GameObject[transform.childCount];
			for (int i = 0; i < transform.childCount; i++)
			{
				m_SpawnSpotList[i] = transform.GetChild(i).gameObject;
			}
		}

		if (m_SpawnSpotList == null)
			m_SpawnSpotList = new GameObject[0];
	}

	protected virtual void Start()
	{
		Init();
	}

	protected abstract void Update();

	/// <summary>
	/// Called when the side's wave is over (wiped out or forced): goes to the next wave or ends
	/// the game for the mode.
	/// </summary>
	protected abstract void PrepairNextWave();

	/// <summary>
	/// Sends the living units forward to fight.
	/// </summary>
	public abstract void SetBattleTargetPosition();

	/// <summary>
	/// Called after a spawn finished. A spawn during battle gets its vital gauges at once.
	/// </summary>
	protected virtual void OnSpawnDeck()
	{
		if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin)
		{
			CreateDeckGauge(true);
		}
	}

	#region Game / Wave

	public void Init()
	{
		m_WaveIndex = 0;
		m_PurposeValue = 0;

		m_ProcEnable = false;
		m_ProcTime = 0.0f;
		m_SpawnPending = false;
		m_ClearSlow = true;
		m_IsForceGameEnd = false;

		m_DeckTotalDamage = 0;
		m_DeckTotalKill = 0;
		m_WaveTotalDamage = 0;
	}

	public void InitWave()
	{
		m_ProcEnable = true;
		m_ProcTime = 0.0f;
		m_ClearSlow = true;
		m_WaveTotalDamage = 0;
	}

	public void ForcePrepairNextWave()
	{
		m_ProcEnable = false;

		PrepairNextWave();
	}

	public void ForceGameEnd()
	{
		m_IsForceGameEnd = true;

		ForcePrepairNextWave();
	}

	public void BattleBegin()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info) && info.m_Player.m_Ability != null)
			{
				info.m_Player.m_Ability.OnBuffNotify_BattleBegin();
			}
		}
	}

	public void BattleEnd()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info) && info.m_Player.m_Ability != null)
			{
				info.m_Player.m_Ability.OnBuffNotify_BattleEnd();
			}
		}
	}

	/// <summary>
	/// A unit that left the live state counts as dead; its drop flies to the drop GUI and its
	/// gauge is hidden. A unit brought back to life is alive again.
	/// </summary>
	public virtual void OnNotify_PlayerState(NPlayer nPlayer)
	{
		NPlayerStateInfo info = FindPlayerStateInfo(nPlayer);
		if (info == null)
			return;

		if (nPlayer.m_PlayerState == NPlayerState.Enable)
		{
			info.m_Death = false;
			return;
		}

		if (info.m_Death == true)
			return;

		info.m_Death = true;

		if (info.m_VitalGauge != null)
		{
			info.m_VitalGauge.gameObject.SetActive(false);
		}

		if (info.m_DeathSpawnType != NPlayerStateInfo.NDeathSpawnType.None && info.m_DeathSpawnPrefab != null)
		{
			GameObject dropObj = (GameObject)Instantiate(info.m_DeathSpawnPrefab);
			if (NCineConfig.sm_Instance != null && NCineConfig.sm_Instance.GetSpawnRoot(false) != null)
			{
				dropObj.transform.parent = NCineConfig.sm_Instance.GetSpawnRoot(false).transform;
			}
			dropObj.transform.position = nPlayer.transform.position;

			if (NSceneGameRootGui.sm_Instance != null)
			{
				NSceneGameRootGui.sm_Instance.StartCoroutine(NSceneGameRootGui.sm_Instance.SpawnDropGuiCo(1.0f, dropObj, info.m_DeathSpawnType));
			}

			// A drop is handed out once.
			info.m_DeathSpawnType = NPlayerStateInfo.NDeathSpawnType.None;
			info.m_DeathSpawnPrefab = null;
		}
	}

	/// <summary>
	/// Counts a hit: damage a unit of this side takes adds to the side's totals, and the
	/// attacker of this side gets its statistics (a negative value is a heal).
	/// </summary>
	public void AddDeckDamage(NPlayer attPlayer, NPlayer tarPlayer, int adDamage, int apDamage)
	{
		int damage = adDamage + apDamage;

		if (tarPlayer != null && damage > 0 && FindPlayerStateInfo(tarPlayer) != null)
		{
			m_DeckTotalDamage += damage;
			m_WaveTotalDamage += damage;
		}

		NPlayerStateInfo attInfo = FindPlayerStateInfo(attPlayer);
		if (attInfo == null)
			return;

		if (damage < 0)
		{
			attInfo.m_Heal += -damage;
		}
		else if (tarPlayer != null && tarPlayer != attPlayer)
		{
			attInfo.m_AttAd += Mathf.Max(adDamage, 0);
			attInfo.m_AttAp += Mathf.Max(apDamage, 0);
			attInfo.m_OnHit++;
		}
	}

	public void OnEmotion_GameState(NGameState gameState)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			player.OnEmotion_GameState(gameState);
		}
	}

	/// <summary>
	/// Each living unit greets its partners; isio plays the voices too.
	/// </summary>
	public void SetDeckEmotion(bool isio)
	{
		if (NCardEmotionManager.sm_Instance == null)
			return;

		foreach (NPlayer player in GetPlayerList())
		{
			NCardEmotionManager.sm_Instance.SetFeelEmotion(player, isio);
		}
	}

	#endregion

	#region Spawn

	/// <summary>
	/// Sets the spot (wave index of this side's spot list), the troop and the formation the next
	/// spawns are placed in.
	/// </summary>
	protected void PrepareSpawnList(int waveIdx, bool isEnemy, TroopType troopType, NFormationType formationType)
	{
		m_PrepareWaveIdx = waveIdx;
		m_PrepareIsEnemy = isEnemy;
		m_PrepareTroopType = troopType;

		if (formationType == NFormationType.FormationType_None || formationType == NFormationType.FormationType_Max)
			formationType = NFormationType.FormationType_32;

		m_PrepareFormationType = formationType;
	}

	protected GameObject CreatePlayerObject(NCardInstance cardInst, NTeamFlag teamFlag, Vector3 pos, Quaternion rot, out NPlayer player)
	{
		player = null;

		GameObject playerObj = NCardData.CreatePlayer();
		if (playerObj == null)
			return null;

		player = playerObj.GetComponent<NPlayer>();
		if (player == null)
		{
			Destroy(playerObj);
			return null;
		}

		playerObj.name = string.Format("{0}_{1}", teamFlag, cardInst.CardData.m_CardIndex);
		playerObj.transform.parent = transform;
		playerObj.layer = LayerMask.NameToLayer(teamFlag == NTeamFlag.User ? "Player" : "EnemyPlayer");

		player.SetTeamFlag(teamFlag);
		player.SetPosition(pos);
		playerObj.transform.rotation = rot;

		return playerObj;
	}

	protected void BuildSpawnPlayer(NPlayer player, NCardInstance cardInst)
	{
		player.BuildPlayer(cardInst, false);

		if (player.m_Ability != null)
		{
			player.m_Ability.Hp = player.m_Ability.GetTotalLifeMax();
			player.m_Ability.Mana = player.m_Ability.GetTotalManaMax();
		}
	}

	protected void SpawnEffect(Vector3 pos)
	{
		GameObject fxPrefab = AssetLoader.LoadAsset<GameObject>("bundle/shape/effect/sceneEff/fxSpawnMercenary.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
		if (fxPrefab == null)
			return;

		GameObject fxObj = (GameObject)Instantiate(fxPrefab);
		if (NCineConfig.sm_Instance != null && NCineConfig.sm_Instance.GetSpawnRoot(false) != null)
		{
			fxObj.transform.parent = NCineConfig.sm_Instance.GetSpawnRoot(false).transform;
		}
		fxObj.transform.position = pos;
	}

	/// <summary>
	/// Spawns the card as a unit of this side at its slot of the prepared formation and spot, with
	/// full hp and mana. Monsters and summons (destroyOnDeath) burn away after death; heroes stay.
	/// </summary>
	public NPlayerStateInfo SpawnPlayer(NCardInstance cardInst, bool spawnEff, bool destroyOnDeath, NTeamFlag teamFlag, TroopType troopType, NTroopsNo troopsNo)
	{
		if (cardInst == null || cardInst.CardData == null)
			return null;

		byte deckSlot = cardInst.GetDeckSlotPos(troopType, troopsNo);

		Vector3 pos = GetSpotPos(m_PrepareWaveIdx);
		if (deckSlot > 0)
		{
			pos = GetBattlePosition(m_PrepareWaveIdx, deckSlot);
		}
		Quaternion rot = GetSpotRot(m_PrepareWaveIdx);

		NPlayer player = null;
		GameObject playerObj = CreatePlayerObject(cardInst, teamFlag, pos, rot, out player);
		if (playerObj == null)
			return null;

		player.m_DestroyOnDeath = destroyOnDeath;

		NPlayerStateInfo info = new NPlayerStateInfo(player, deckSlot);
		m_PlayerList.Add(info);

		BuildSpawnPlayer(player, cardInst);

		if (spawnEff == true)
		{
			SpawnEffect(pos);
		}

		return info;
	}

	/// <summary>
	/// A trap is a unit of the side that does not count for the wave (it plays its cine only).
	/// </summary>
	public NPlayerStateInfo SpawnTrap(NCardInstance cardInst, NTeamFlag teamFlag, Vector3 pos, Quaternion rot)
	{
		if (cardInst == null || cardInst.CardData == null)
			return null;

		NPlayer player = null;
		GameObject playerObj = CreatePlayerObject(cardInst, teamFlag, pos, rot, out player);
		if (playerObj == null)
			return null;

		NPlayerStateInfo info = new NPlayerStateInfo(player, 0);
		m_TrapList.Add(info);

		BuildSpawnPlayer(player, cardInst);

		return info;
	}

	public void ClearPlayerList()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info == null)
				continue;

			if (info.m_VitalGauge != null)
				Destroy(info.m_VitalGauge.gameObject);

			if (info.m_Player != null)
				Destroy(info.m_Player.gameObject);
		}

		m_PlayerList.Clear();
	}

	public void ClearTrapList()
	{
		foreach (NPlayerStateInfo info in m_TrapList)
		{
			if (info != null && info.m_Player != null)
				Destroy(info.m_Player.gameObject);
		}

		m_TrapList.Clear();
	}

	/// <summary>
	/// Equips the troop's equipment on the living units of the wave: front and back line each
	/// count their own equip index in slot order.
	/// </summary>
	protected void EquipPlayerList(NTroopData troopData, TroopType troopType, NTroopsNo troopsNo)
	{
		if (troopData == null)
			return;

		List<NPlayerStateInfo> infoList = m_PlayerList.FindAll(s => IsLivePlayer(s) && s.m_Player.CardInst != null);
		infoList.Sort((a, b) => a.m_Player.CardInst.GetDeckSlotPos(troopType, troopsNo).CompareTo(b.m_Player.CardInst.GetDeckSlotPos(troopType, troopsNo)));

		int frontPos = 0;
		int backPos = 0;
		foreach (NPlayerStateInfo info in infoList)
		{
			NCardInstance cardInst = info.m_Player.CardInst;
			byte deckSlot = cardInst.GetDeckSlotPos(troopType, troopsNo);

			if (IsFrontLine(troopData.m_CampType, deckSlot))
			{
				EquipPlayer(troopData, cardInst, deckSlot, frontPos, info.m_Player);
				frontPos++;
			}
			else
			{
				EquipPlayer(troopData, cardInst, deckSlot, backPos, info.m_Player);
				backPos++;
			}

			if (info.m_Player.m_Ability != null)
			{
				info.m_Player.m_Ability.Hp = info.m_Player.m_Ability.GetTotalLifeMax();
			}
		}
	}

	/// <summary>
	/// Raid bosses keep the boss hp left by earlier raid attacks.
	/// </summary>
	protected void UpdateRaidBossHpMana()
	{
		if (NGameManager.sm_GameManager == null || NGameManager.sm_GameManager.GetGameMode() != NGameMode.Raid)
			return;

		if (NRaidInven.sm_Instance == null)
			return;

		NRaidInstance raidInst = NRaidInven.sm_Instance.FindToIndex(NRaidInven.sm_Instance.m_SelectRaidSeq);
		if (raidInst == null || raidInst.RaidData == null)
			return;

		NPlayer bossPlayer = FindPlayerByClass(NConstantsCS.Troops.Mob_Class_Raid);
		if (bossPlayer == null || bossPlayer.m_Ability == null)
			return;

		if (raidInst.RaidData.CurHP > 0)
		{
			bossPlayer.m_Ability.Hp = (long)Mathf.Min((float)raidInst.RaidData.CurHP, (float)bossPlayer.m_Ability.GetTotalLifeMax());
		}

		bossPlayer.m_Ability.Mana = bossPlayer.m_Ability.GetTotalManaMax();
	}

	#endregion

	#region Spot / Formation

	protected int ClampSpotIndex(int waveIdx)
	{
		if (m_SpawnSpotList == null || m_SpawnSpotList.Length == 0)
			return -1;

		return Mathf.Clamp(waveIdx, 0, m_SpawnSpotList.Length - 1);
	}

	public Vector3 GetSpotPos(int waveIdx)
	{
		int spotIdx = ClampSpotIndex(waveIdx);
		if (spotIdx < 0 || m_SpawnSpotList[spotIdx] == null)
			return transform.position;

		return m_SpawnSpotList[spotIdx].transform.position;
	}

	public Quaternion GetSpotRot(int waveIdx)
	{
		int spotIdx = ClampSpotIndex(waveIdx);
		if (spotIdx < 0 || m_SpawnSpotList[spotIdx] == null)
			return transform.rotation;

		return m_SpawnSpotList[spotIdx].transform.rotation;
	}

	public virtual Vector3 GetBattlePosition(int waveIdx, byte deckSlotPos)
	{
		return GetBattlePositionFromSpot(GetSpotPos(waveIdx), GetSpotRot(waveIdx), deckSlotPos, m_PrepareTroopType, m_PrepareFormationType, false);
	}

	/// <summary>
	/// Number of front (melee) slots of a formation: the name gives back and front count, so 32
	/// has slots 1 and 2 in front. Invade troops have one front slot less.
	/// </summary>
	public static int GetFrontLineCount(NFormationType formationType, TroopType troopType = TroopType.Troop_Base)
	{
		int frontCount = 2;
		switch (formationType)
		{
			case NFormationType.FormationType_32: frontCount = 2; break;
			case NFormationType.FormationType_23: frontCount = 3; break;
			case NFormationType.FormationType_41: frontCount = 1; break;
			case NFormationType.FormationType_14: frontCount = 4; break;
		}

		if (troopType == TroopType.Troop_Invade)
			frontCount--;

		return frontCount;
	}

	public static bool IsFrontLine(NFormationType formationType, byte deckSlot)
	{
		if (deckSlot == 0)
			return false;

		return deckSlot <= GetFrontLineCount(formationType);
	}

	/// <summary>
	/// Position of a deck slot at a spot: the front line stands on the spot, the back line
	/// m_SpotZ_PosSpan behind it; each line is spread sideways around the centre. The enemy side
	/// mirrors the order so facing slots stand opposite each other.
	/// </summary>
	protected Vector3 GetBattlePositionFromSpot(Vector3 spotPos, Quaternion spotRot, byte deckSlot, TroopType troopType, NFormationType formationType, bool isEnemy)
	{
		if (deckSlot == 0)
			return spotPos;

		int frontCount = Mathf.Max(GetFrontLineCount(formationType, troopType), 0);
		int memberCount = (int)NConstantsCS.Troops.Troop_Member_Max;

		int row = 0;
		int index = deckSlot - 1;
		int rowCount = frontCount;
		if (deckSlot > frontCount)
		{
			row = 1;
			index = deckSlot - frontCount - 1;
			rowCount = memberCount - frontCount;
		}

		// Slots past the formation (defence tools) stand in a third line.
		if (deckSlot > memberCount)
		{
			row = 2;
			index = deckSlot - memberCount - 1;
			rowCount = 2;
		}

		rowCount = Mathf.Max(rowCount, 1);

		float side = (index - (rowCount - 1) * 0.5f) * m_SpotX_PosSpan;
		if (isEnemy == true)
			side = -side;

		Vector3 offset = new Vector3(side, 0.0f, -row * m_SpotZ_PosSpan);
		return spotPos + spotRot * offset;
	}

	/// <summary>
	/// Sends the living units of the team to their slot at the spot of the wave (waveIdx + 1 of
	/// this side's spot list), at once or walking.
	/// </summary>
	public void DeckPlayerMoveToBattleSpot(NTeamFlag teamFlag, int waveIdx, bool immediately)
	{
		int spotIdx = waveIdx + 1;
		Quaternion spotRot = GetSpotRot(spotIdx);

		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info) == false || info.m_Player.GetTeamFlag() != teamFlag)
				continue;

			Vector3 pos = GetSpotPos(spotIdx);
			if (info.m_DeckSlot > 0)
				pos = GetBattlePosition(spotIdx, info.m_DeckSlot);

			if (immediately == true || info.m_Player.m_Ai == null)
			{
				if (info.m_Player.m_Ai != null)
				{
					info.m_Player.m_Ai.NavStop();
					info.m_Player.m_Ai.NavPosition(pos);
				}

				info.m_Player.SetPosition(pos);
				info.m_Player.transform.rotation = spotRot;
			}
			else
			{
				info.m_Player.m_Ai.SetAiState_Move(pos);
			}
		}
	}

	/// <summary>
	/// The side is ready when no living unit is still walking to its spot.
	/// </summary>
	public bool IsReadyToBattle()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info) == false || info.m_Player.m_Ai == null)
				continue;

			if (info.m_Player.m_Ai.AiState == NAiState.AiState_Move || info.m_Player.m_Ai.IsRunning())
				return false;
		}

		return true;
	}

	/// <summary>
	/// The living unit furthest ahead along the facing of the side's spot.
	/// </summary>
	public NPlayer GetForwardPlayer()
	{
		Vector3 forward = GetSpotRot(m_PrepareWaveIdx) * Vector3.forward;

		NPlayer forwardPlayer = null;
		float maxDist = float.MinValue;
		foreach (NPlayer player in GetPlayerList())
		{
			float dist = Vector3.Dot(player.transform.position, forward);
			if (dist > maxDist)
			{
				maxDist = dist;
				forwardPlayer = player;
			}
		}

		return forwardPlayer;
	}

	/// <summary>
	/// Living front line units; when the front line has fallen, every living unit.
	/// </summary>
	public List<NPlayer> GetFrontLine(bool includeDeath)
	{
		List<NPlayer> frontList = new List<NPlayer>();
		int frontCount = GetFrontLineCount(m_PrepareFormationType, m_PrepareTroopType);

		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info == null || info.m_Player == null)
				continue;

			if (includeDeath == false && IsLivePlayer(info) == false)
				continue;

			if (info.m_DeckSlot > 0 && info.m_DeckSlot <= frontCount)
				frontList.Add(info.m_Player);
		}

		if (frontList.Count == 0)
			frontList = GetPlayerList();

		return frontList;
	}

	#endregion

	#region Query

	protected static bool IsLivePlayer(NPlayerStateInfo info)
	{
		return info != null && info.m_Player != null && info.m_Death == false && info.m_Player.m_PlayerState == NPlayerState.Enable;
	}

	public bool IsAlive()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info))
				return true;
		}

		return false;
	}

	public long GetTotalHp()
	{
		long totalHp = 0;
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info) && info.m_Player.m_Ability != null)
				totalHp += info.m_Player.m_Ability.Hp;
		}

		return totalHp;
	}

	/// <summary>
	/// Living units of the side, without exceptPlayer.
	/// </summary>
	public List<NPlayer> GetPlayerList(NPlayer exceptPlayer = null)
	{
		List<NPlayer> playerList = new List<NPlayer>();
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info) && info.m_Player != exceptPlayer)
				playerList.Add(info.m_Player);
		}

		return playerList;
	}

	/// <summary>
	/// Living units that may act (no buff disables them).
	/// </summary>
	public List<NPlayer> GetEnablePlayerList()
	{
		List<NPlayer> playerList = new List<NPlayer>();
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ability == null || player.m_Ability.GetEnableState())
				playerList.Add(player);
		}

		return playerList;
	}

	public List<NPlayer> GetPlayerListSort(Vector3 pos, bool descending)
	{
		List<NPlayer> playerList = GetPlayerList();
		playerList.Sort((a, b) =>
		{
			float distA = (a.transform.position - pos).sqrMagnitude;
			float distB = (b.transform.position - pos).sqrMagnitude;
			return descending ? distB.CompareTo(distA) : distA.CompareTo(distB);
		});

		return playerList;
	}

	/// <summary>
	/// A random living unit of another card group than exceptCardGroup.
	/// </summary>
	public NPlayer GetPlayerRand(int exceptCardGroup)
	{
		List<NPlayer> playerList = GetPlayerList().FindAll(s => s.CardInst != null && s.CardInst.CardData != null && s.CardInst.CardData.m_CardGroup != exceptCardGroup);
		if (playerList.Count == 0)
			return null;

		return playerList[Random.Range(0, playerList.Count)];
	}

	public NPlayerStateInfo FindPlayerStateInfo(NPlayer nPlayer)
	{
		if (nPlayer == null)
			return null;

		return m_PlayerList.Find(s => s != null && s.m_Player == nPlayer);
	}

	public NPlayerStateInfo FindPlayerStateInfo(ulong cardSeq)
	{
		return m_PlayerList.Find(s => s != null && s.m_Player != null && s.m_Player.CardInst != null && s.m_Player.CardInst.Card_Seq == cardSeq);
	}

	/// <summary>
	/// The unit spawned for the slot of the troop, alive or dead; null for slot 0.
	/// </summary>
	public NPlayerStateInfo FindPlayerByDeckSlot(TroopType troopType, NTroopsNo troopsNo, byte deckSlot)
	{
		if (deckSlot == 0)
			return null;

		return m_PlayerList.Find(s => s != null && s.m_Player != null && s.m_Player.CardInst != null && s.m_Player.CardInst.GetDeckSlotPos(troopType, troopsNo) == deckSlot);
	}

	/// <summary>
	/// The living unit standing in the deck slot.
	/// </summary>
	public NPlayer FindPlayerByDeckSlot(byte deckSlot)
	{
		NPlayerStateInfo info = m_PlayerList.Find(s => IsLivePlayer(s) && s.m_DeckSlot == deckSlot);
		if (info == null)
			return null;

		return info.m_Player;
	}

	public NPlayer FindPlayerByCardGroup(int cardGroup)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.CardInst != null && player.CardInst.CardData != null && player.CardInst.CardData.m_CardGroup == cardGroup)
				return player;
		}

		return null;
	}

	public NPlayer FindPlayerByCardIndex(int cardIndex)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.CardInst != null && player.CardInst.CardData != null && player.CardInst.CardData.m_CardIndex == cardIndex)
				return player;
		}

		return null;
	}

	/// <summary>
	/// The living unit of the monster class (normal, mid boss, boss, raid) of the current wave.
	/// </summary>
	public NPlayer FindPlayerByClass(int classId)
	{
		if (NGameManager.sm_GameManager == null)
			return null;

		foreach (NPlayer player in GetPlayerList())
		{
			if (NGameManager.sm_GameManager.GetClassPlayer(player) == classId)
				return player;
		}

		return null;
	}

	/// <summary>
	/// Adds the units of the side to targetList, nearest first (farthest first when descending):
	/// dead units when existDeath, living ones otherwise. A range or count of 0 means no limit.
	/// Units that cannot be targeted are left out unless ignoreTaunt.
	/// </summary>
	public void SearchPlayer(bool existDeath, bool ignoreTaunt, Vector3 searchPos, float searchRange, List<NPlayer> targetList,
	                         int maxCount = 0, List<GameObject> exceptList = null, bool descending = false)
	{
		if (targetList == null)
			return;

		List<NPlayer> foundList = new List<NPlayer>();
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info == null || info.m_Player == null)
				continue;

			NPlayer player = info.m_Player;

			if (existDeath == true)
			{
				if (info.m_Death == false)
					continue;
			}
			else if (IsLivePlayer(info) == false)
			{
				continue;
			}

			if (targetList.Contains(player))
				continue;

			if (exceptList != null && exceptList.Contains(player.gameObject))
				continue;

			if (ignoreTaunt == false && existDeath == false && player.m_Ability != null && player.m_Ability.GetTargetEnableState() == false)
				continue;

			if (searchRange > 0.0f && (player.transform.position - searchPos).magnitude > searchRange + player.GetRadius())
				continue;

			foundList.Add(player);
		}

		foundList.Sort((a, b) =>
		{
			float distA = (a.transform.position - searchPos).sqrMagnitude;
			float distB = (b.transform.position - searchPos).sqrMagnitude;
			return descending ? distB.CompareTo(distA) : distA.CompareTo(distB);
		});

		if (maxCount > 0 && foundList.Count > maxCount)
			foundList.RemoveRange(maxCount, foundList.Count - maxCount);

		targetList.AddRange(foundList);
	}

	/// <summary>
	/// Builds a chain from fromPlayer: each link is the nearest unit of the side not yet in the
	/// chain, within chainRange of the last link. A range or count of 0 means no limit.
	/// </summary>
	public void SearchPlayerChain(bool existDeath, bool ignoreTaunt, NPlayer fromPlayer, float chainRange, List<NPlayer> chainList,
	                              int maxCount = 0, List<GameObject> exceptList = null)
	{
		if (chainList == null || fromPlayer == null)
			return;

		if (chainList.Contains(fromPlayer) == false)
			chainList.Add(fromPlayer);

		NPlayer lastPlayer = fromPlayer;
		while (maxCount <= 0 || chainList.Count < maxCount)
		{
			List<NPlayer> nextList = new List<NPlayer>();
			SearchPlayer(existDeath, ignoreTaunt, lastPlayer.transform.position, chainRange, nextList, 0, exceptList, false);
			nextList.RemoveAll(s => chainList.Contains(s));

			if (nextList.Count == 0)
				break;

			lastPlayer = nextList[0];
			chainList.Add(lastPlayer);
		}
	}

	/// <summary>
	/// Adds the objects of the side's units (dead ones too when includeDeath) to objList.
	/// </summary>
	public void SetPlayerObjectList(ref List<GameObject> objList, bool includeDeath, List<GameObject> exceptList = null)
	{
		if (objList == null)
			objList = new List<GameObject>();

		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info == null || info.m_Player == null)
				continue;

			if (includeDeath == false && IsLivePlayer(info) == false)
				continue;

			GameObject obj = info.m_Player.gameObject;
			if (exceptList != null && exceptList.Contains(obj))
				continue;

			if (objList.Contains(obj) == false)
				objList.Add(obj);
		}
	}

	public void SetPlayerObjectList(ref List<NPlayer> playerList, bool includeDeath, List<GameObject> exceptList = null)
	{
		if (playerList == null)
			playerList = new List<NPlayer>();

		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info == null || info.m_Player == null)
				continue;

			if (includeDeath == false && IsLivePlayer(info) == false)
				continue;

			if (exceptList != null && exceptList.Contains(info.m_Player.gameObject))
				continue;

			if (playerList.Contains(info.m_Player) == false)
				playerList.Add(info.m_Player);
		}
	}

	#endregion

	#region Show / Render

	public void ShowPlayerModel(bool show, NPlayer exceptPlayer = null)
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info == null || info.m_Player == null || info.m_Player == exceptPlayer)
				continue;

			info.ShowPlayerModel(show);
		}
	}

	public void RenderPlayerModel(bool render, NPlayer nPlayer)
	{
		NPlayerStateInfo info = FindPlayerStateInfo(nPlayer);
		if (info != null)
		{
			info.m_Player.SetRenderModel(render);
		}
	}

	/// <summary>
	/// Hides (or shows again) the side for a cut scene: models and gauges.
	/// </summary>
	public void ShowDeck(bool show)
	{
		ShowPlayerModel(show);
		ShowDeckGauge(show);
	}

	public void SetObjActivePlayer(bool active)
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_Player != null && info.m_Player.gameObject.activeSelf != active)
			{
				info.m_Player.gameObject.SetActive(active);
			}
		}
	}

	/// <summary>
	/// Shows or hides the living units (but exceptPlayer) while an active skill cine plays.
	/// </summary>
	public void SetCineShow(bool show, NPlayer exceptPlayer = null)
	{
		bool showGameGui = true;
		if (NSceneGameRootGui.sm_Instance != null)
			showGameGui = NSceneGameRootGui.sm_Instance.ShowGameGui;

		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info) == false || info.m_Player == exceptPlayer)
				continue;

			info.m_Player.SetRenderModel(show);

			if (info.m_VitalGauge != null)
				info.m_VitalGauge.gameObject.SetActive(show && showGameGui);
		}
	}

	public void SetCollider(bool enable)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			player.SetCollider(enable);
		}
	}

	public void SetRimColor(Color rimColor)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			player.SetRimColor(rimColor);
		}
	}

	/// <summary>
	/// Sets the shader on the units whose object is in objList (inList) or not in it.
	/// </summary>
	public void SetShader(Shader shader, List<GameObject> objList, bool inList)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			bool contains = objList != null && objList.Contains(player.gameObject);
			if (contains == inList)
			{
				player.SetShader(shader, new List<string>());
			}
		}
	}

	/// <summary>
	/// Recovers the shader of the units in objList, or of all units without a list.
	/// </summary>
	public void RecoverShader(List<GameObject> objList = null)
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info == null || info.m_Player == null)
				continue;

			if (objList != null && objList.Contains(info.m_Player.gameObject) == false)
				continue;

			info.m_Player.RecoverShader();
		}
	}

	public void RecoverColor()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_Player != null)
				info.m_Player.RecoverColor();
		}
	}

	public void ClearFade()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_Player != null)
				info.m_Player.ClearFade();
		}
	}

	#endregion

	#region Vital Gauge

	public virtual void CreateDeckGauge(bool initActive)
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (IsLivePlayer(info))
				CreateDeckGauge(initActive, info);
		}
	}

	/// <summary>
	/// Creates (or recreates) the vital gauge of one unit under the UI camera.
	/// </summary>
	public void CreateDeckGauge(bool initActive, NPlayerStateInfo info)
	{
		if (info == null || info.m_Player == null)
			return;

		string gaugePath = NConstants.InGame_VitalGauge_Path;
		if (info.m_Player.TeamFlag != NTeamFlag.User)
			gaugePath = NConstants.InGame_EnemyVitalGauge_Path;

		GameObject vitalGaugePrefab = AssetLoader.LoadAsset<GameObject>(gaugePath, true, GameLoad.CachingType.Mortality_LoadStep);
		if (vitalGaugePrefab == null)
		{
			Debug.Log("CreateDeckGauge:: " + gaugePath + " cant find.");
			return;
		}

		GameObject uiCamera = null;
		if (NGameManager.sm_GameManager != null)
			uiCamera = NGameManager.sm_GameManager.m_UiCam;

		bool showGameGui = true;
		if (NSceneGameRootGui.sm_Instance != null)
			showGameGui = NSceneGameRootGui.sm_Instance.ShowGameGui;

		if (info.m_VitalGauge != null)
		{
			Destroy(info.m_VitalGauge.gameObject);
			info.m_VitalGauge = null;
		}

		GameObject gaugeObject = NGuiBase.AddChild(uiCamera, vitalGaugePrefab);
		if (gaugeObject == null)
			return;

		NVitalGauge vitalGauge = gaugeObject.GetComponent<NVitalGauge>();
		if (vitalGauge != null)
		{
			vitalGauge.SetAttachPlayer(info.m_Player);
			info.m_VitalGauge = vitalGauge;
		}

		gaugeObject.SetActive(showGameGui && initActive);
	}

	public void DestroyDeckGauge()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_VitalGauge != null)
			{
				Destroy(info.m_VitalGauge.gameObject);
				info.m_VitalGauge = null;
			}
		}
	}

	public void ShowDeckGauge(bool show)
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_VitalGauge != null)
				info.m_VitalGauge.gameObject.SetActive(show && info.m_Death == false);
		}
	}

	#endregion

	#region AI / Skill / Buff

	public void ThinkAi()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null && player.m_Ai.isActiveAndEnabled)
				player.m_Ai.ThinkAi();
		}
	}

	public void UpdateAi()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null && player.m_Ai.isActiveAndEnabled)
				player.m_Ai.UpdateAi();
		}
	}

	public void SetAiLockTime(float duration)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null)
				player.m_Ai.LockAiTime = duration;
		}
	}

	public void SetAiState_None()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null)
				player.m_Ai.SetAiState_None();
		}
	}

	public void StopNave()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null)
				player.m_Ai.NavStop();
		}
	}

	public void StopSync()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null && player.m_Ai.IsSkillSync())
				player.m_Ai.SyncStop();
		}
	}

	public void BackUpRecoverTransform()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null)
				player.m_Ai.BackUpRecoverTransform();
		}
	}

	public bool IsQueueAction()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null && player.m_Ai.IsQueueAction())
				return true;
		}

		return false;
	}

	public void SetTurnQueueProcTime(float turnQueueProcTime)
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null)
				player.m_Ai.SetTurnQueueProcTime(turnQueueProcTime);
		}
	}

	/// <summary>
	/// The living units stop and play the victory pose.
	/// </summary>
	public void SetVictorySync()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai == null)
				continue;

			player.m_Ai.NavStop();
			player.m_Ai.SetAiState_None();

			if (NConstants.sm_Instance != null)
				player.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Victory);
		}
	}

	/// <summary>
	/// Releases the move locks that wave-bound buffs left behind.
	/// </summary>
	public void ClearUnMoveEnableState()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai == null)
				continue;

			player.m_Ai.LockMove = false;
			player.m_Ai.AniState_Stun(false);
		}
	}

	public void ClearSkill()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null && player.m_Ai.IsSkillSync())
				player.m_Ai.StopSkillSync();
		}
	}

	public void ClearLoopSkill()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null && player.m_CineHandle != null && player.m_CineHandle.IsLoopCine())
				player.m_Ai.StopSkillSync();
		}
	}

	public void ClearUltimate()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null && player.m_Ai.IsUltimateSkillSync())
				player.m_Ai.StopSkillSync();
		}
	}

	public void ClearPlayerSkillReserve()
	{
		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai != null)
				player.m_Ai.ReserveCancel();
		}
	}

	/// <summary>
	/// Ends ultimates and reservations and stops the AI; lockAi also takes the control away.
	/// </summary>
	public void ClearAiAndUltimate(bool lockAi)
	{
		ClearUltimate();

		foreach (NPlayer player in GetPlayerList())
		{
			if (player.m_Ai == null)
				continue;

			player.m_Ai.ReserveCancel();
			player.m_Ai.SetAiState_None();

			if (lockAi == true)
				player.m_Ai.LockControl = true;
		}
	}

	public void ClearBuffInst(bool exceptClearable)
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_Player != null && info.m_Player.m_Ability != null)
				info.m_Player.m_Ability.ClearBuffInst(exceptClearable);
		}
	}

	public void ClearExpireBuffInst()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_Player != null && info.m_Player.m_Ability != null)
				info.m_Player.m_Ability.ClearExpireBuffInst();
		}
	}

	public void DestroyClearAble()
	{
		foreach (NPlayerStateInfo info in m_PlayerList)
		{
			if (info != null && info.m_Player != null && info.m_Player.m_Ability != null)
				info.m_Player.m_Ability.DestroyClearAble();
		}
	}

	#endregion

	#region Troop Buff / Equip (static)

	static bool IsOwnCard(NCardInstance cardInst)
	{
		return cardInst != null && NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardInst.Card_Seq) != null;
	}

	static void AddPlayerBuff(NPlayer nPlayer, NBuffData buffData, NSkillInstance bySkill)
	{
		if (buffData == null || nPlayer.m_Ability == null)
			return;

		nPlayer.m_Ability.AddBuffInstance(nPlayer, nPlayer, buffData, bySkill, null, Vector3.zero, false, false);
	}

	/// <summary>
	/// The formation skill of the unit's slot, at the formation's level.
	/// </summary>
	public static void SetFormationBuff(NPlayer nPlayer)
	{
		if (nPlayer == null || nPlayer.CardInst == null || NSession.sm_Session == null || NCardTroopInven.sm_Instance == null)
			return;

		TroopType troopType = NSession.sm_Session.GetStageTroopType();
		NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(troopType);

		byte deckSlot = nPlayer.CardInst.GetDeckSlotPos(troopType, troopsNo);
		if (deckSlot == 0)
			return;

		NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation(troopType, troopsNo, nPlayer.CardInst.Card_Seq);
		NSkillData skillData = NDataManager.sm_Instance.FindFormationSkillData(formationType, deckSlot);
		if (skillData == null)
			return;

		NSkillInstance skillInst = new NSkillInstance(skillData);
		if (NUserInstance.sm_Instance != null)
			skillInst.m_SkillLevel = Mathf.Max(NUserInstance.sm_Instance.GetCampTypeLevel(formationType), 1);

		AddPlayerBuff(nPlayer, skillData.m_SelfBuffData, skillInst);
	}

	/// <summary>
	/// The leader skill of the card in slot 1 of the stage troop, for every card of that troop.
	/// </summary>
	public static void SetLeaderSkill(NPlayer nPlayer)
	{
		if (nPlayer == null || IsOwnCard(nPlayer.CardInst) == false || NSession.sm_Session == null)
			return;

		TroopType troopType = NSession.sm_Session.GetStageTroopType();
		NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(troopType);

		if (nPlayer.CardInst.GetDeckSlotPos(troopType, troopsNo) == 0)
			return;

		NCardInstance[] deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(troopType, troopsNo);
		if (deckList == null)
			return;

		NCardInstance leaderCard = System.Array.Find(deckList, s => s != null && s.GetDeckSlotPos(troopType, troopsNo) == 1);
		if (leaderCard == null)
			return;

		NSkillInstance leaderSkill = leaderCard.GetSkillInst(NSKillInstType.Skill_Leader);
		if (leaderSkill == null || leaderSkill.m_SkillData == null)
			return;

		AddPlayerBuff(nPlayer, leaderSkill.m_SkillData.m_SelfBuffData, leaderSkill);
	}

	/// <summary>
	/// The buffs of the account skills the user learned (both kinds), on the user's own cards.
	/// </summary>
	public static void SetAccountSkill(NPlayer nPlayer)
	{
		if (nPlayer == null || IsOwnCard(nPlayer.CardInst) == false || NUserInstance.sm_Instance == null)
			return;

		uint[] learnedIndex = { NUserInstance.sm_Instance.SkillIndex, NUserInstance.sm_Instance.SpecialSkillIndex };
		for (byte skillType = 0; skillType < learnedIndex.Length; skillType++)
		{
			for (int index = 1; index <= (int)learnedIndex[skillType]; index++)
			{
				NAccountSkillData accountSkillData = NDataManager.sm_Instance.FindAccountSkillData(index);
				if (accountSkillData == null || accountSkillData.GetInfo(skillType) == null)
					continue;

				AddPlayerBuff(nPlayer, NDataManager.sm_Instance.FindBuffData(accountSkillData.BuffIndex(skillType)), null);
			}
		}
	}

	/// <summary>
	/// The buffs of the guild skills researched by the user's guild, on the user's own cards.
	/// </summary>
	public static void SetGuildSkill(NPlayer nPlayer)
	{
		if (nPlayer == null || IsOwnCard(nPlayer.CardInst) == false || NGuildInven.sm_Instance == null)
			return;

		if (NGuildInven.sm_Instance.GuildSkillInfo == null)
			return;

		foreach (NetGuildSkillInfo skillInfo in NGuildInven.sm_Instance.GuildSkillInfo)
		{
			if (skillInfo == null || skillInfo.skillLevel <= 0)
				continue;

			NGuildSkillData guildSkillData = NDataManager.sm_Instance.FindGuildSkillData((int)skillInfo.skillSeq);
			if (guildSkillData != null)
				AddPlayerBuff(nPlayer, guildSkillData.GetBuffData(), null);
		}
	}

	/// <summary>
	/// The buffs of the costume the card wears.
	/// </summary>
	public static void SetCostumeBuff(NPlayer nPlayer)
	{
		if (nPlayer == null || nPlayer.CardInst == null || nPlayer.CardInst.BaseInfo == null)
			return;

		if (nPlayer.CardInst.BaseInfo.costume_index == 0)
			return;

		NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((int)nPlayer.CardInst.BaseInfo.costume_index);
		if (costumeData == null || costumeData.BuffList == null)
			return;

		foreach (NBuffData buffData in costumeData.BuffList)
		{
			AddPlayerBuff(nPlayer, buffData, null);
		}
	}

	/// <summary>
	/// Equips the troop's front or back equipment set (and devil set) on a monster card, when
	/// equipIndex is within the set's count for that line. The unit is rebuilt with it.
	/// </summary>
	public static void EquipPlayer(NTroopData troopData, NCardInstance cardInst, int deckSlot, int equipIndex, NPlayer nPlayer = null)
	{
		if (troopData == null || cardInst == null)
			return;

		bool frontLine = IsFrontLine(troopData.m_CampType, (byte)deckSlot);

		int equipCount = frontLine ? troopData.m_FrontTroopEquipCount : troopData.m_BackTroopEquipCount;
		if (equipIndex < equipCount)
		{
			foreach (NItemData itemData in troopData.GetEquipItemList((byte)deckSlot))
			{
				cardInst.EquipItem(new NItemInstance(itemData), false);
			}
		}

		int devilCount = frontLine ? troopData.m_FrontTroopDevilCount : troopData.m_BackTroopDevilCount;
		if (equipIndex < devilCount)
		{
			foreach (NItemData itemData in troopData.GetEquipDevilList((byte)deckSlot))
			{
				cardInst.EquipItem(new NItemInstance(itemData), false);
			}
		}

		if (nPlayer != null)
		{
			nPlayer.BuildPlayerAbility();
		}
	}

	#endregion

	#region Battle Ability (static)

	/// <summary>
	/// Battle power of a card from the abilities of a unit built for it: damage per second,
	/// defence and life. Cards not of the user's troop are counted only withMonster.
	/// </summary>
	public static int GetCardBattleAbility(NCardInstance cardInst, NPlayer dummyPlayer, List<NBuffInstance> exceptBuffInst, NTeamFlag teamFlag, bool withMonster)
	{
		if (cardInst == null || cardInst.CardData == null)
			return 0;

		if (withMonster == false && NCardTroopInven.sm_Instance != null && IsOwnCard(cardInst) == false)
			return 0;

		bool ownDummy = false;
		if (dummyPlayer == null)
		{
			dummyPlayer = NCardData.GetDummyPlayer();
			if (dummyPlayer == null)
				return 0;

			ownDummy = true;
			dummyPlayer.SetTeamFlag(teamFlag);
			dummyPlayer.BuildPlayerNoModel(cardInst);
		}

		int battleAbility = 0;
		NAbilityBase ability = dummyPlayer.m_Ability;
		if (ability != null)
		{
			float attSec = Mathf.Max(ability.GetTotalAttSecMax(exceptBuffInst), 0.1f);
			float fatal = 1.0f + Mathf.Clamp01(ability.GetTotalFatalChanceMax(exceptBuffInst));

			float attack = (ability.GetTotalAdMax(exceptBuffInst) + ability.GetTotalApMax(exceptBuffInst)) * fatal / attSec;
			float defence = ability.GetTotalArmorMax(exceptBuffInst) + ability.GetTotalResistMax(exceptBuffInst);
			float life = ability.GetTotalLifeMax(exceptBuffInst);

			battleAbility = Mathf.RoundToInt(attack * 2.0f + defence + life * 0.2f);
		}

		if (ownDummy == true)
		{
			NCardData.ReturnDummyPlayer(dummyPlayer);
		}

		return battleAbility;
	}

	/// <summary>
	/// Support power of a card: magic power and mana of a unit built for it.
	/// </summary>
	public static int GetCardSupportAbility(NCardInstance cardInst)
	{
		if (cardInst == null || cardInst.CardData == null)
			return 0;

		NPlayer dummyPlayer = NCardData.GetDummyPlayer();
		if (dummyPlayer == null)
			return 0;

		dummyPlayer.BuildPlayerNoModel(cardInst);

		int supportAbility = 0;
		if (dummyPlayer.m_Ability != null)
		{
			supportAbility = dummyPlayer.m_Ability.GetTotalApMax() + dummyPlayer.m_Ability.GetTotalManaMax() / 2
				+ Mathf.RoundToInt(dummyPlayer.m_Ability.GetTotalRegenManaMax() * 10.0f);
		}

		NCardData.ReturnDummyPlayer(dummyPlayer);

		return supportAbility;
	}

	public static int GetTotalDeckBattleAbility(NCardInstance[] cardArray, List<NBuffInstance> exceptBuffInst = null, bool withMonster = true, NTeamFlag teamFlag = NTeamFlag.User)
	{
		if (cardArray == null || cardArray.Length == 0)
			return 0;

		NPlayer dummyPlayer = NCardData.GetDummyPlayer();
		if (dummyPlayer == null)
			return 0;

		dummyPlayer.SetTeamFlag(teamFlag);

		int totalAbility = 0;
		foreach (NCardInstance cardInst in cardArray)
		{
			if (cardInst == null || cardInst.CardData == null)
				continue;

			dummyPlayer.BuildPlayerNoModel(cardInst);
			totalAbility += GetCardBattleAbility(cardInst, dummyPlayer, exceptBuffInst, teamFlag, withMonster);
		}

		NCardData.ReturnDummyPlayer(dummyPlayer);

		return totalAbility;
	}

	#endregion
}
