/*
 * Holds the local player's invade-mode state as a scene singleton: counters, timestamps, mine
 * enhancement, the defence weapons owned and where they are placed in troop slots, the current
 * match and revenge targets, rankings, battle logs and history. Awake publishes the instance and
 * allocates the info objects and lists. The weapon lists stay null until they are assigned through
 * their properties. Three dirty flags, set again by Clear, make each Packet* method report true
 * once, so callers refresh once per cycle. The slot helpers scan the weapon-troop list, a flat
 * list of (troop, slot, weapon index) entries, and the card builders join it with the owned-weapon
 * list and the defence tool and card table data.
 */
using UnityEngine;
using System.Collections.Generic;
using static NConstantsCS;

public class NInvadeInven : MonoBehaviour
{
	/// <summary>
	/// Value returned by State. Shield is checked first, Invade holds for three days after the last
	/// invasion, and Peace follows after that.
	/// </summary>
	public enum InvadeState
	{
		Peace,
		Invade,
		Shield
	};
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. State and both CreateDefenceToolCardInstance
	/// overloads read through it rather than through this.
	/// </summary>
	public static NInvadeInven				sm_Instance				= null;

	#region [STORE_INFO / NOT PACKET] Packet data type
	[HideInInspector] public	uint				    		m_Invade_cnt;							// 오늘 침략 횟수
	[HideInInspector] public	uint				    		m_Invaded_cnt;							// 오늘 침공 당한 횟수
	[HideInInspector] public	byte			    		    m_Invade_state;							// 침공 상태
	[HideInInspector] public	uint				    		m_Gold_Ore;						        // 보유한 (Invade)금 광석 개수
	[HideInInspector] public	System.DateTime						m_InvadeTime;							// 침공 발생 (timestamp) 일시
	[HideInInspector] public	System.DateTime						m_ShieldTime;							// 보호막 (timestamp) 종료 일시
	[HideInInspector] public	System.DateTime						m_NextGatheringTime;					// (다음) 채굴 완료 일시
	[HideInInspector] public	uint				    		m_TotalGatherGoldOreCount = 0;			// 누적 채굴 금 광석 개수
	[HideInInspector] public	uint				    		m_Lp = 0;  							    // 랭킹 LP (계급 점수)	

	[HideInInspector] public ulong m_My_tier_rank;		//	지금 하는 Season에서 나의 계급관련 랭킹
	[HideInInspector] public ulong m_My_rank;				//	지금 하는 Season에서 나의 전체 랭킹
	/// <summary>
	/// Starts at 1 and feeds GetGoldOre and the parameterless GetGoldOreStorageMax.
	/// </summary>
	[HideInInspector] public byte m_MineEnhance = 1;		//	채굴장 강화 횟수(n회)
	[HideInInspector] public byte m_MiningCount = 0;
	[HideInInspector] public byte m_SearchCount = 0;
	
	private List<NetInvadeWeapon>		            				m_WeaponList;							// 부대에 배치한 병기 리스트
	private List<NetInvadeWeaponTroop>		        				m_WeaponTroopList;						// 부대에 배치한 방어병기를 부대슬롯인덱스와 병기아이템 그룹인덱스. 병기 정보
	/// <summary>
	/// The normal match target and the revenge target. FindInvadeInfo picks one by
	/// m_IsRevengeState. Both are allocated in Awake and never replaced here.
	/// </summary>
	protected	NInvadeInfoInstance											m_InvadeTargetInfo;
	protected	NInvadeInfoInstance											m_InvadeRevengeInfo;
	private		NetInvadeHistory											m_NetRevenge;
	[HideInInspector] public System.DateTime										m_LastInvadeNotifyTime;					// 침공 보복 알림 체크 시간 (중복 방지용)
	protected	List<NInvadeInfoInstance>									m_ListRankInfo;							// 랭킹 리스트
	protected	List<NInvadeBattleLogInfo>									m_ListBattleLog;						// 침공 로그 리스트 (공격/방어)
	private		List<NetInvadeHistory>										m_InvadeHistoryList;					// 침공 기록
	/// <summary>
	/// Cleared by AutoInvadeMatch and again after a successful AutoInvadeStart.
	/// </summary>
	private		bool														m_IsRevengeState;						// 보복 상태인지

	/// <summary>
	/// All three start true, so the first Packet* call after load reports true. Clear sets them
	/// again.
	/// </summary>
	protected bool m_DirtyFlag = true;
	protected bool m_DirtyFlag_Log = true;
	protected bool m_DirtyFlag_Deck = true;
	#endregion
	//------------------------------------

	#region property
	public											InvadeState	State
	{
		get
		{
			// Uses server time when a session exists, otherwise the local clock. Example: invaded
			// at noon on day 1 with no active shield, the state stays Invade until noon on day 4
			// and then becomes Peace. A shield end time that has not yet passed returns Shield
			// before either check.
			System.DateTime serverDateTime = (NSession.sm_Session != null) 
				? NSession.sm_Session.GetServerTimeNow()
				: System.DateTime.Now;
			
			if( m_ShieldTime >= serverDateTime )
			{
				return InvadeState.Shield;
			}

			// Reads m_InvadeTime through sm_Instance, so this property depends on the singleton
			// being set.
			var time = sm_Instance.m_InvadeTime.AddDays(3);
			if (time <= serverDateTime)
			{
				return InvadeState.Peace;
			}

			return InvadeState.Invade;
		}
	}
	public List<NetInvadeWeapon> WeaponList
	{
		get { return m_WeaponList; }
		set { m_WeaponList = value; }
	}

	public List<NetInvadeWeaponTroop> WeaponTroopList
	{
		get { return m_WeaponTroopList; }
		set {  m_WeaponTroopList = value; }
	}

	public NInvadeInfoInstance InvadeTargetInfo
	{
		get { return m_InvadeTargetInfo; }
	}

	public NInvadeInfoInstance InvadeRevengeInfo
	{
		get { return m_InvadeRevengeInfo; }
	}

	public NetInvadeHistory NetRevenge
	{
		get { return m_NetRevenge; }
		set { m_NetRevenge = value; }
	}

	public List<NInvadeInfoInstance> ListRankInfo
	{
		get { return m_ListRankInfo; }
	}

	public List<NInvadeBattleLogInfo> ListBattleLog
	{
		get { return m_ListBattleLog; }
	}

	public List<NetInvadeHistory> InvadeHistoryList
	{
		get { return m_InvadeHistoryList; }
		set
		{
			// Empties the previous list in place before swapping references, so anyone still
			// holding the old list sees it cleared.
			if (m_InvadeHistoryList != null)
			{
				m_InvadeHistoryList.Clear();
			}

			m_InvadeHistoryList = value;			
		}
	}

	public bool IsRevengeState
	{
		get { return m_IsRevengeState; }
		set { m_IsRevengeState = value; }
	}

	public NInvadeInfoInstance FindInvadeInfo()
	{
		// Returns the revenge target info while in revenge state, otherwise the normal match
		// target. Both are allocated in Awake, so the result is non-null after Awake.
		if (!m_IsRevengeState)
		{
			return m_InvadeTargetInfo;
		}

		return m_InvadeRevengeInfo;
	}

	public NCardData FindCardData(int weapon_index, int grade)
	{
		// Returns null when the tool index is unknown or its table entry has no CardData.
		// Otherwise returns the first card in the tool's card group whose m_InitGrade equals
		// grade, or null if none matches. The card builders pass evolve + 1, so evolve 0 looks up
		// grade 1.
		if (!NDataManager.sm_Instance.InvadeDefenceToolDataMap.ContainsKey(weapon_index))
		{
			return null;
		}

		NInvadeDefenceToolData invadeDefenceToolData = NDataManager.sm_Instance.InvadeDefenceToolDataMap[weapon_index];
		if (invadeDefenceToolData.CardData == null)
		{
			return null;
		}
		NCardData cardData = null;

		List<NCardData> cardList = NDataManager.sm_Instance.FindCardGroupList(invadeDefenceToolData.CardGroup, true);
		foreach (NCardData data in cardList)
		{
			if (data.m_InitGrade == grade)
			{
				cardData = data;
				break;
			}
		}

		return cardData;
	}
	#endregion

	#region function
	//=====================================================================================
	private void Awake()
	{
		sm_Instance = this;

		// Only the info objects and the rank, log and history lists are allocated here.
		// m_WeaponList and m_WeaponTroopList stay null until set through their properties, which
		// is why the slot lookups below test them.
		m_InvadeTargetInfo = new NInvadeInfoInstance();
		m_InvadeRevengeInfo = new NInvadeInfoInstance();
		m_ListRankInfo = new List<NInvadeInfoInstance>();
		m_ListBattleLog = new List<NInvadeBattleLogInfo>();
		m_InvadeHistoryList = new List<NetInvadeHistory>();
	}
	//=====================================================================================
	private void Start()
	{

	}
	//=====================================================================================
	private void OnDestroy()
	{
		sm_Instance = null;
	}
	//=====================================================================================
	public void Clear()
	{
		// Resets all three dirty flags so each Packet* method reports true once more, and empties
		// the rank and battle log lists. Weapons, history and counters are kept.
		m_DirtyFlag = true;
		m_DirtyFlag_Log = true;
		m_DirtyFlag_Deck = true;
		m_ListRankInfo.Clear();
		m_ListBattleLog.Clear();
	}
	//=====================================================================================
	public bool PacketInvadeInfo()
	{
		// Test-and-clear: returns true only on the first call after the flag was set, then false
		// until Clear.
		if(m_DirtyFlag)
		{
			m_DirtyFlag = false;
			return true;
		}
		return false;
	}
	//=====================================================================================
	public bool PacketInvadeBattleLogList()
	{
		if(m_DirtyFlag_Log)
		{
			m_DirtyFlag_Log = false;
			return true;
		}
		return false;
	}
	//=====================================================================================
	public bool PacketInvadeDeck()
	{
		if(m_DirtyFlag_Deck)
		{
			m_DirtyFlag_Deck = false;

			// Besides clearing its flag, the deck check starts a troop info request for the invade
			// troop, so that request is made only once per dirty cycle.
			if(NSession.sm_Session)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsInfo(TroopType.Troop_Invade, NTroopsNo.TroopsNo_None));
			}

			return true;
		}
		return false;
	}
	//=====================================================================================
	public void SendPacket_InvadeFindMatch()
	{
	}
	//=====================================================================================
	public void Send_PacketInvadeBattleRevenge(string guid)
	{
	}

	//=====================================================================================
	public static int GetInvadeProgress(bool enemyAllDown)
	{
		// Returns 100 when every enemy is down, otherwise 30 per wave index plus 2 per kill,
		// clamped to 0..100. Example: wave index 2 with 15 kills gives 60 + 30 = 90, and wave
		// index 3 with 10 kills gives 110, clamped to 100. The wave term stays 0 without
		// NEnemyManager, and the kill term is read only when NDeckManager exists.
		int progress = 0;
		int wave_index = 0;
		int kill_count = 0;

		if (NEnemyManager.sm_Instance != null)
		{
			wave_index = NEnemyManager.sm_Instance.m_WaveIndex;
		}

		if (NDeckManager.sm_Instance != null)
		{
			kill_count = NEnemyManager.sm_Instance.DeckTotalKill;
		}

		if (enemyAllDown)
		{
			progress = 100;
		}
		else
		{
			progress = (wave_index * 30) + (kill_count * 2);
		}

		return Mathf.Clamp(progress, 0, 100);
	}

	//=====================================================================================
	public int GetSlotDefenceToolGroup(byte slot, NTroopsNo troopsNo)
	{
		// Returns the card group of the weapon at this troop and slot. Returns 0 when the list is
		// null, no entry matches, or the first matching entry's weapon has no tool data. The scan
		// stops at the first match either way.
		if (m_WeaponTroopList == null)
		{
			return 0;
		}

		for (int i = 0; i < m_WeaponTroopList.Count; i++)
		{
			NetInvadeWeaponTroop troopWeapon = m_WeaponTroopList[i];
			if (troopWeapon == null)
			{
				continue;
			}

			if (troopWeapon.troop_num == (int)troopsNo && troopWeapon.troop_slot == slot)
			{
				NInvadeDefenceToolData invadeDefenceToolData = NDataManager.sm_Instance.FindInvadeDefenceToolData((int)troopWeapon.weapon_idx);
				if (invadeDefenceToolData != null)
				{
					return invadeDefenceToolData.CardGroup;
				}
				break;
			}
		}

		return 0;
	}

	//=====================================================================================
	public int GetSlotDefenceTool(byte slot, NTroopsNo troopsNo)
	{
		// Returns the raw weapon index at this troop and slot, or 0 when there is none, so 0 also
		// means an empty slot.
		if (m_WeaponTroopList == null)
		{
			return 0;
		}

		for (int i = 0; i < m_WeaponTroopList.Count; i++)
		{
			NetInvadeWeaponTroop troopWeapon = m_WeaponTroopList[i];
			if (troopWeapon == null)
			{
				continue;
			}

			if (troopWeapon.troop_num == (int)troopsNo && troopWeapon.troop_slot == slot)
			{
				return (int)troopWeapon.weapon_idx;
			}
		}
		return 0;
	}



	//=====================================================================================
	public byte GetDefenceToolDeckSlotByGroup(int defenceToolGroup, NTroopsNo troopsNo)
	{
		// Reverse lookup by card group. Entries whose weapon has no tool data are skipped, and the
		// slot of the first entry in this troop with a matching group is returned. A result of 0
		// means the weapon is not placed, matching how SetDefenceToolDeckSlot uses slot 0 for
		// removal.
		if (m_WeaponTroopList == null)
		{
			return 0;
		}

		for (int i = 0; i < m_WeaponTroopList.Count; i++)
		{
			NetInvadeWeaponTroop troopWeapon = m_WeaponTroopList[i];
			if (troopWeapon == null)
			{
				continue;
			}
			NInvadeDefenceToolData invadeDefenceToolData = NDataManager.sm_Instance.FindInvadeDefenceToolData((int)troopWeapon.weapon_idx);
			if (invadeDefenceToolData == null)
			{
				continue;
			}
			if (invadeDefenceToolData.CardGroup == defenceToolGroup && troopWeapon.troop_num == (int)troopsNo)
			{
				return troopWeapon.troop_slot;
			}
		}

		return 0;
	}

	//=====================================================================================
	public byte GetDefenceToolDeckSlot(int defenceToolIndex, NTroopsNo troopsNo)
	{
		// Same reverse lookup, keyed by weapon index instead of card group. Returns 0 when the
		// weapon is not in this troop.
		if (m_WeaponTroopList == null)
		{
			return 0;
		}

		for (int i = 0; i < m_WeaponTroopList.Count; i++)
		{
			NetInvadeWeaponTroop troopWeapon = m_WeaponTroopList[i];
			if (troopWeapon == null)
			{
				continue;
			}

			if (troopWeapon.weapon_idx == defenceToolIndex && troopWeapon.troop_num == (int)troopsNo)
			{
				return troopWeapon.troop_slot;
			}
		}

		return 0;
	}

	//=====================================================================================
	public void SetDefenceToolDeckSlot(int defenceToolIndex, NTroopsNo troopsNo, byte slot)
	{
		// Edits the placement list in place, with three cases chosen by the arguments. A positive
		// index with a positive slot places or replaces, a positive index with slot 0 removes that
		// weapon from the troop, and an index of 0 or less clears the slot. Does nothing while the
		// list is null.
		if (m_WeaponTroopList == null)
		{
			return;
		}

		if (defenceToolIndex > 0)
		{
			if (slot > 0)
			{
				for (int i = 0; i < m_WeaponTroopList.Count; i++)
				{
					NetInvadeWeaponTroop troopWeapon = m_WeaponTroopList[i];
					if (troopWeapon == null)
					{
						continue;
					}

					// An existing entry for this troop and slot is overwritten, keeping one entry
					// per slot. Other slots holding the same weapon are left as they are.
					if (troopWeapon.troop_slot == slot && troopWeapon.troop_num == (int)troopsNo)
					{
						troopWeapon.weapon_idx = (uint)defenceToolIndex;
						return;
					}
				}

				// The slot has no entry yet, so one is appended. The troop number is stored as a
				// byte and compared as an int by the lookups.
				NetInvadeWeaponTroop invadeWeaponTroop = new NetInvadeWeaponTroop();
				invadeWeaponTroop.weapon_idx = (uint)defenceToolIndex;
				invadeWeaponTroop.troop_num = (byte)troopsNo;
				invadeWeaponTroop.troop_slot = slot;
				m_WeaponTroopList.Add(invadeWeaponTroop);
			}
			else
			{
				// With slot 0, only the first entry in this troop that holds the weapon is
				// removed, then the method returns.
				for (int i = 0; i < m_WeaponTroopList.Count; i++)
				{
					NetInvadeWeaponTroop troopWeapon = m_WeaponTroopList[i];
					if (troopWeapon == null)
					{
						continue;
					}

					if (troopWeapon.weapon_idx == (uint)defenceToolIndex && troopWeapon.troop_num == (int)troopsNo)
					{
						m_WeaponTroopList.Remove(troopWeapon);
						return;
					}
				}
			}
		}
		else
		{
			// Matches are collected first and removed afterwards, so removal does not shift the
			// index loop. Every entry at this slot is cleared.
			List<NetInvadeWeaponTroop> deleteList = new List<NetInvadeWeaponTroop>();
			for (int i = 0; i < m_WeaponTroopList.Count; i++)
			{
				NetInvadeWeaponTroop troopWeapon = m_WeaponTroopList[i];
				if (troopWeapon == null)
				{
					continue;
				}

				if (troopWeapon.troop_slot == slot && troopWeapon.troop_num == (int)troopsNo)
				{
					deleteList.Add(troopWeapon);
				}
			}

			for (int i = 0; i < deleteList.Count; i++)
			{
				m_WeaponTroopList.Remove(deleteList[i]);
			}
		}
	}

	//=====================================================================================
	public NetInvadeWeapon FindInvadeWeapon(uint weapon_idx)
	{
		// Linear search for the first owned weapon with this index, or null when absent. Unlike
		// the troop helpers, it expects m_WeaponList to be assigned.
		for (int i = 0; i < m_WeaponList.Count; i++)
		{
			if (m_WeaponList[i] == null)
			{
				continue;
			}

			if (m_WeaponList[i].weapon_idx == weapon_idx)
			{
				return m_WeaponList[i];
			}
		}

		return null;
	}

	//=====================================================================================
	public NCardInstance CreateDefenceToolCardInstance(NTroopsNo troopsNo, byte slot)
	{
		// Builds a card by joining the placement entry, the tool table and the owned weapon. The
		// card grade is evolve + 1, and the instance takes the weapon's lv, enhance and evolve as
		// transcendence. Example: a placed weapon with evolve 2 and lv 15 yields the grade-3 card
		// at level 15. Returns null when either list is null, no entry matches, or data is
		// missing.
		if (m_WeaponTroopList == null || m_WeaponList == null)
		{
			return null;
		}

		for (int i = 0; i < m_WeaponTroopList.Count; i++)
		{
			NetInvadeWeaponTroop weponTroops = m_WeaponTroopList[i];
			if (weponTroops == null)
			{
				continue;
			}

			if (weponTroops.troop_num == (int)troopsNo && weponTroops.troop_slot == slot)
			{
				NInvadeDefenceToolData invadeDefenceToolData = NDataManager.sm_Instance.FindInvadeDefenceToolData((int)weponTroops.weapon_idx);
				if (invadeDefenceToolData != null)
				{
					NetInvadeWeapon weapon = FindInvadeWeapon(weponTroops.weapon_idx);
					if (weapon != null)
					{
						NCardData cardData = sm_Instance.FindCardData((int)weapon.weapon_idx, weapon.evolve + 1);
						if (cardData != null)
						{
							NCardInstance instance = new NCardInstance(cardData);
							instance.Level = (byte)weapon.lv;
							instance.SetEnchance(weapon.enhance);
							instance.m_CardTranscendence = (byte)weapon.evolve;
							return instance;
						}
					}
				}
				else
				{
					// Unknown tool data ends the scan. A missing owned weapon or card instead lets
					// the loop keep checking later entries.
					break;
				}
			}
		}

		return null;
	}

	//=====================================================================================
	public NCardInstance CreateDefenceToolCardInstance(uint weapon_idx)
	{
		// Works for any owned weapon, placed or not, yet still returns null while the placement
		// list is null. The card is looked up by the tool table's m_Index at grade evolve + 1.
		if (m_WeaponTroopList == null || m_WeaponList == null)
		{
			return null;
		}

		for (int i = 0; i < m_WeaponList.Count; i++)
		{
			NetInvadeWeapon weapon = m_WeaponList[i];
			if (weapon == null)
			{
				continue;
			}

			if (weapon.weapon_idx == weapon_idx)
			{
				NInvadeDefenceToolData invadeDefenceToolData = NDataManager.sm_Instance.FindInvadeDefenceToolData((int)weapon.weapon_idx);
				if (invadeDefenceToolData != null)
				{
					NCardInstance instance = null;
					NetInvadeWeapon weapon1 = FindInvadeWeapon(weapon.weapon_idx);
					if (weapon1 != null)
					{
						NCardData cardData = sm_Instance.FindCardData(invadeDefenceToolData.m_Index, weapon1.evolve + 1);
						if (cardData != null)
						{
							instance = new NCardInstance(cardData);
							instance.Level = (byte)weapon1.lv;
							instance.SetEnchance(weapon1.enhance);
							instance.m_CardTranscendence = (byte)weapon1.evolve;
						}
					}
					else
					{
						NCardData cardData = sm_Instance.FindCardData(invadeDefenceToolData.m_Index, weapon.evolve + 1);
						if (cardData != null)
						{
							instance = new NCardInstance(cardData);
							instance.Level = (byte)weapon.lv;
							instance.SetEnchance(weapon.enhance);
							instance.m_CardTranscendence = (byte)weapon.evolve;
						}
					}

					// Returns here even when no card of that grade exists, so later entries with
					// the same index are not tried.
					return instance;
				}
				else
				{
					break;
				}
			}
		}

		return null;
	}

	//=====================================================================================
	public int GetWaveCount()
	{
		// Fixed at three waves; no state of this class changes it.
		var waveCount = 3;
		return waveCount;
	}
	
	//=====================================================================================
	public uint GetGoldOre()
	{
		// Floors BASE_MINING_COUNT × (1 + MINING_ENHANCE_FACTOR × m_MineEnhance). The linear
		// formula applies at every level, with no switch past CHANGE_MINING_ENHANCE as in
		// GetMiningCount. Example: base 10, factor 0.5 and enhance 2 give floor(10 × 2) = 20.
		return (uint)Mathf.FloorToInt((float)(NConstantsCS.InvadeDefine.BASE_MINING_COUNT * (1 +  (NConstantsCS.InvadeDefine.MINING_ENHANCE_FACTOR * m_MineEnhance))));
	}
	
	//=====================================================================================
	public uint GetGoldOreStorageMax()
	{
		// Uses the current mine enhancement and casts the int result to uint.
		return (uint)GetGoldOreStorageMax((int)m_MineEnhance);
	}
	
	//=====================================================================================
	public int GetGoldOreStorageMax(int enchantLevel)
	{
		// Up to CHANGE_MINING_ENHANCE the cap is START × (1 + GOLD_ORE_STORAGE_FATOR × level).
		// Above it, the cap is the value reached at the breakpoint plus
		// GOLD_ORE_STORAGE_CHANGE_FATOR per extra level. Example: start 100, factor 0.2,
		// breakpoint 5 and step 30 give 200 at level 5 and 200 + 2 × 30 = 260 at level 7. The int
		// casts truncate.
		if (enchantLevel > NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE)
		{
			var maxCount = (int) (NConstantsCS.InvadeDefine.START_GOLD_ORE_STORAGE_MAX * (1 + (NConstantsCS.InvadeDefine.GOLD_ORE_STORAGE_FATOR * NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE)));
			maxCount += (enchantLevel - (int)NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE)  * (int)NConstantsCS.InvadeDefine.GOLD_ORE_STORAGE_CHANGE_FATOR;
			return maxCount;
		}
		return (int) (NConstantsCS.InvadeDefine.START_GOLD_ORE_STORAGE_MAX * (1 + (NConstantsCS.InvadeDefine.GOLD_ORE_STORAGE_FATOR * enchantLevel)));
	}

	//=====================================================================================
	public void AutoInvadeMatch()
	{
		// 오토매치
		IsRevengeState = false;
		// Leaves revenge state before the search, so FindInvadeInfo afterwards returns the normal
		// target info. Without a session, the search coroutine is not started.
		if(NSession.sm_Session)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeFindMatch(true));
		}
	}
	
	//=====================================================================================
	public void AutoInvadeStart(bool auto_start)
	{
		// Nothing happens unless auto_start is true.
		if(auto_start == false)
			return;

		// Checks the info of the current mode, revenge or normal target, for a found match.
		// Without one, a notice is shown and the state is left unchanged.
		bool revengeState = IsRevengeState;
		bool exist = false;
		if(!revengeState)
		{
			if(InvadeTargetInfo.ExistMatchInfo())
				exist = true;
		}
		else
		{
			if(InvadeRevengeInfo.ExistMatchInfo())
				exist = true;
		}

		if(exist == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Invade_NeedFindMatch"));
			return;
		}

		// Revenge state is cleared before the start request, so it does not carry into the next
		// search.
		IsRevengeState = false;

		if(NStageInstance.sm_Instance)
		{
			NStageInstance.sm_Instance.SendStartInvadeGame();
		}
	}

	//=====================================================================================
	public bool Request_InvadeHistoryList()
	{
		// Returns true even when no session exists and nothing was requested.
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeHistoryList());
		}

		return true;
	}

	//=====================================================================================
	public static int GetMiningCount(double enhance)
	{
		// Up to CHANGE_MINING_ENHANCE the count is floor(BASE × (1 + MINING_ENHANCE_FACTOR ×
		// enhance)). Above it, the count is the value at the breakpoint plus
		// MINING_ENHANCE_CHANGE_FACTOR per extra level, with enhance truncated by the uint cast.
		// Example: base 10, factor 0.5, breakpoint 4 and step 3 give 30 at enhance 4, and 30 + 2 ×
		// 3 = 36 at enhance 6.7.
		if (enhance > NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE)
		{
			var count = Mathf.FloorToInt((float)(NConstantsCS.InvadeDefine.BASE_MINING_COUNT * (1 + (NConstantsCS.InvadeDefine.MINING_ENHANCE_FACTOR * NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE))));
			count += (int) (((uint)enhance - NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE) * NConstantsCS.InvadeDefine.MINING_ENHANCE_CHANGE_FACTOR);
			return count;
		}

		return Mathf.FloorToInt((float)(NConstantsCS.InvadeDefine.BASE_MINING_COUNT * (1 + (NConstantsCS.InvadeDefine.MINING_ENHANCE_FACTOR * enhance))));
	}
	#endregion
}
