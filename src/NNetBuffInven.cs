/*
 * Keeps the list of buff instances built from server buff info, and removes null or expired
 * entries each frame in Update. Awake publishes the component through the static sm_Instance and
 * OnDestroy clears it, so other code reaches the list only while this object lives. FindBuff and
 * ExistBuff look entries up by buff type. The static SetBuff checks the stage or game mode, then
 * adds a fixed buff data entry to a player while an AC_PowerUp buff is alive.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class NNetBuffInven : MonoBehaviour
{
	public static NNetBuffInven sm_Instance = null;

	public List<NNetBuffInstance>	m_NetBuffInstance = new List<NNetBuffInstance>();

	#region Unity Func

	void Awake()
	{
		sm_Instance = this;
	}

	void Start()
	{
	}

	void OnDestroy()
	{
		sm_Instance = null;
	}

	void Update()
	{
		UpdateBuffInstance();
	}

	#endregion Unity Func

	/// <summary>
	/// 버프 인스턴스 리스트 초기화 함수
	/// </summary>
	public void Clear()
	{
		m_NetBuffInstance.Clear();
	}

	/// <summary>
	/// 서버에서 받아온 버프 정보로 인스턴스를 생성합니다.
	/// </summary>
	public void BuildBuffInstance(List<NetBuffInfo> recv)
	{
		// 먼저 클리어
		m_NetBuffInstance.Clear();

		// The list is cleared first, so a null or empty recv leaves no buffs at all.
		if(null == recv || recv.Count <= 0)
			return;

		for(int i = 0; i < recv.Count; ++i)
		{
			if(null == recv[i])
				continue;

			AddBuffInst(recv[i]);
		}
	}

	/// <summary>
	/// 버프 인스턴스 업데이트
	/// </summary>
	public void UpdateBuffInstance()
	{
		if(null == m_NetBuffInstance)
			return;

		// The index advances only when nothing is removed, because RemoveAt shifts later items
		// down. With [expired, alive], index 0 is removed and the alive entry, now at 0, is
		// checked next.
		for(int i = 0; i < m_NetBuffInstance.Count; )
		{
			if(null == m_NetBuffInstance[i] || false == m_NetBuffInstance[i].IsAlive)
				m_NetBuffInstance.RemoveAt(i);
			else
				++i;
		}
	}

	/// <summary>
	/// 버프 인스턴스 리스트에 데이터 생성해서 추가하기
	/// </summary>
	public void AddBuffInst(NetBuffInfo info)
	{
		if(null == info)
			return;

		NNetBuffInstance inst = new NNetBuffInstance(info);
		m_NetBuffInstance.Add(inst);
	}

	public NNetBuffInstance FindBuff(NBuffType eType)
	{
		if(m_NetBuffInstance.Count <= 0)
			return null;

		// This returns the first match even if it has expired; expired entries stay until the next
		// UpdateBuffInstance pass.
		return m_NetBuffInstance.Find(s => s.data != null && s.data.GetBuffType() == eType);
	}

	public bool ExistBuff(NBuffType eType)
	{
		if(m_NetBuffInstance.Count <= 0)
			return false;

		NNetBuffInstance find = m_NetBuffInstance.Find( s => s.data != null && s.data.GetBuffType() == eType);

		// Only the first entry of this type is checked, so a later live duplicate of the same type
		// does not count.
		if(null != find && true == find.IsAlive)
			return true;

		return false;
	}

	public class NNetBuffInstance
	{
		public NetBuffInfo	net;
		public NBuffData	data;

		public NNetBuffInstance(NetBuffInfo info)
		{
			net = info;

			// data stays null when the data manager or info is missing; FindBuff and ExistBuff
			// skip such entries.
			if(NDataManager.sm_Instance != null && null != net)
				data = NDataManager.sm_Instance.FindBuffData((int)net.buff_index);

		}

		public bool IsAlive
		{
			get
			{
				if(null == net)
					return false;

				// Server time is used when a session exists, otherwise local time.
				System.DateTime dt = System.DateTime.Now;

				if(null != NSession.sm_Session)
					dt = NSession.sm_Session.GetServerTimeNow();

				// A buff is still alive at exactly its end_date.
				return (dt <= net.end_date);
			}
		}

		public System.TimeSpan	RemaindTime
		{
			get
			{
				if(null == net)
					return System.TimeSpan.MinValue;

				System.DateTime dt = System.DateTime.Now;

				if(null != NSession.sm_Session)
					dt = NSession.sm_Session.GetServerTimeNow();

				if(net.end_date > dt)
					return net.end_date - dt;

				// After the end this returns MinValue rather than zero, so callers must read
				// MinValue as expired.
				return System.TimeSpan.MinValue;
			}
		}
	}

	#region 버프 강제 적용

	/// <summary>
	/// 월드 유효성 검사 한 뒤 버프 강제 적용
	/// </summary>
	public static void SetBuff(NPlayer nPlayer)
	{
		if(null == nPlayer || null == nPlayer.CardInst)
			return;

		if(null != NCardTroopInven.sm_Instance)
		{
			// The card must be in a troop only when the troop inventory exists; otherwise this
			// check is skipped.
			if(null == NCardTroopInven.sm_Instance.TroopDic.FindCardInst(nPlayer.CardInst.Card_Seq))
				return;
		}

		NSceneStage curStage = NSceneStage.SceneStage_None;

		if(null != NSession.sm_Session)
			curStage = NSession.sm_Session.CurrentStage;

		bool bApply = false;

		// 스테이지별로 유효성 검사 
		switch(curStage)
		{
			case NSceneStage.SceneStage_Daily:
			case NSceneStage.SceneStage_RoadTrial:
			case NSceneStage.SceneStage_RoadTrialDeck:
			case NSceneStage.SceneStage_Raid:
			case NSceneStage.SceneStage_RaidDeck:
			case NSceneStage.SceneStage_Hero:
			case NSceneStage.SceneStage_Aventure:
			case NSceneStage.SceneStage_InfiniteSelect:
			case NSceneStage.SceneStage_InfinityDeck:
			{
				bApply = true;
			}
			break;

			// Stages not listed above fall back to the game mode, and unlisted modes leave bApply
			// false.
			default:
			{
				if(null != NGameManager.sm_GameManager)
				{
					NGameMode curGameMode = NGameManager.sm_GameManager.GetGameMode();

					switch(curGameMode)
					{
						case NGameMode.Adventure:
						case NGameMode.CrystalDungeon:
						case NGameMode.Infinity:
						case NGameMode.Dragon:
						case NGameMode.DeathTemple:
						case NGameMode.Quest:
						case NGameMode.GameView:
						case NGameMode.DailyDungeon:
						case NGameMode.Event:
						case NGameMode.Raid:
						case NGameMode.Story:
						case NGameMode.RoadTrial:
						{
							bApply = true;
						}
						break;
					} // switch
				}
			}
			break;
		}

		// 공통 유효성 검사 
		if(false == bApply)
			return;

		if(null == sm_Instance)
			return;

		// 타워 공격력 버프.
		if(false == sm_Instance.ExistBuff(NBuffType.AC_PowerUp))
			return;

		NBuffData pBuffData = NDataManager.sm_Instance.FindBuffData(201001);

		if(null == pBuffData)
			return;

		nPlayer.m_Ability.AddBuffInstance(nPlayer, null, pBuffData, null, null, Vector3.zero, false, true);
	}

	#endregion 버프 강제 적용
}
