/*
 * Holds the player's road trial state: the server's trial info, ranking season times, the current
 * opponent match info and two GUI flags. Difficulty is stored as a list indexed by stage clear
 * index, and the properties read or write the entry for the current or last cleared stage. A dirty
 * flag makes PacketTrialInfo send one refresh request per Clear. The search state checks compare
 * the match info's gate with the gate being asked about. A static sm_Instance points at the live
 * component between Awake and OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NRoadTrialInven : MonoBehaviour
{
	public	static	NRoadTrialInven		sm_Instance		=	null;
	protected NetRoadTrialInfo			m_RoadTrialInfo;
	[HideInInspector]
	public System.UInt64				SeasonId				= 0;		// 랭킹전 시즌 아이디
	[HideInInspector]
	public DateTime						StartDT;						// 랭킹 시작 시간
	[HideInInspector]
	public DateTime						EndDT;							// 랭킹 종료 시간
	[HideInInspector]
	public DateTime						CalculateEndDT;					// 정산 종료 시간
	protected NRoadTrialMatchInfo		m_RoadTrialMatchInfo;			// 매칭 정보
	private	bool						m_NewRewardFlag			=	false;	// 보상 플래그, 패킷을 받을 때마다 초기화.
	/// <summary>
	/// Set from outside and read by the skip dialog's close check.
	/// </summary>
	private	bool						m_RoadTrialInit			=	false;				// 초기화 했음을 셋팅, 하지만 한번만 출력하면 끝임...

	// 요청하면 되찾아와야 한다.
	protected bool						m_DirtyFlag_Info		=	true;

	#region 맴버 변수
	public NetRoadTrialInfo		RoadTrialInfo		{	get { return m_RoadTrialInfo; }	set { m_RoadTrialInfo = value; }	}
	public ushort				LevelOfDifficulty	// 현재 난이도 난이도는 클리어 하지 않은 곳의 난이도를 출력
	{
		get
		{
			// Reads the difficulty of the first stage not yet cleared. It returns 0 when there is
			// no info, no list, or no entry at that index.
			if(m_RoadTrialInfo != null && m_RoadTrialInfo.difficulty !=null && m_RoadTrialInfo.stageClearIndex < m_RoadTrialInfo.difficulty.Count) 
			{
				return		m_RoadTrialInfo.difficulty[m_RoadTrialInfo.stageClearIndex];
			}
			return 0;
		}
		set
		{
			if( m_RoadTrialInfo != null && m_RoadTrialInfo.difficulty != null )
			{
				int		index		=	m_RoadTrialInfo.stageClearIndex;
				// When the index is past the end, the value is appended. It lands at position
				// Count, which equals the index only when the list has exactly that many entries.
				if( index < m_RoadTrialInfo.difficulty.Count ) {	m_RoadTrialInfo.difficulty[index] = value;	}
				else {	m_RoadTrialInfo.difficulty.Add(value);	}
			}
		}
	}
	public ushort				LastLevelOfDifficulty		// 마지막으로 클리어 한 곳의 난이도를 출력
	{
		get
		{
			int		last_idx		=	0;
			if ( m_RoadTrialInfo != null && m_RoadTrialInfo.stageClearIndex > 0 )
			{
				// Points at the last cleared stage, for example entry 2 when 3 stages are cleared.
				// With none cleared, entry 0 is used.
				last_idx		=	m_RoadTrialInfo.stageClearIndex - 1;
			}

			return GetLevelOfDifficulty(last_idx);
		}
	}
	public bool					DirtyFlag_Info		{	set { m_DirtyFlag_Info = value; }	}// 출력해야할 시점이 명확하지 않다면 한번정도는 all refresh 가 필요하다.
	public NRoadTrialMatchInfo	RoadTrialMatchInfo	{	get { return m_RoadTrialMatchInfo; }	}
	public	bool				NewRewardFlag				{	get { return m_NewRewardFlag; }			set { m_NewRewardFlag = value; }	}	
	public	bool				RoadTrialInit				{	get { return m_RoadTrialInit; }			set { m_RoadTrialInit = value; }	}
	#endregion

	#region 멤버 함수
	void Awake()
	{
		sm_Instance				=	this;
		m_RoadTrialMatchInfo	=	new NRoadTrialMatchInfo();
	}
	void Start()
	{
	}
	void OnDestroy()
	{
		sm_Instance				=	null;
	}
	public void Clear()
	{
		// Marking dirty makes the next PacketTrialInfo send a fresh info request.
		m_DirtyFlag_Info				=	true;
		if ( m_RoadTrialMatchInfo != null )	{	m_RoadTrialMatchInfo.Clear();	}
	}
	// 이전의 정보가 사라질 수 있으므로 refresh all 을 요청 후 이벤트를 다시 보냄
	public bool		PacketTrialInfo()
	{
		// Returns true only when a request is started, or would be started if a session exists.
		// The flag is cleared first, so repeated calls send no second request until Clear or
		// DirtyFlag_Info sets it again.
		if ( m_DirtyFlag_Info == true )
		{
			m_DirtyFlag_Info		=	false;
			if ( NSession.sm_Session )	{	NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RoadTrialInfo() );	}
			return true;
		}
		return false;
	}
	public bool		IsExistMatchDeck()
	{
		if( m_RoadTrialMatchInfo != null && !m_RoadTrialMatchInfo.m_TroopDic.Empty() )
		{
			return true;
		}
		return false;
	}
	public ushort	GetLevelOfDifficulty(int	clear_index)
	{
		if ( clear_index < 0 ) return 0;
		if ( m_RoadTrialInfo != null && m_RoadTrialInfo.difficulty != null && clear_index < m_RoadTrialInfo.difficulty.Count ) {	return m_RoadTrialInfo.difficulty[clear_index];	}
		return 0;
	}

	public int	GetSearchPrice()
	{
		int		user_level			=	1; 

		int		result_price		=	0;
		if ( result_price > 3000 ) {	result_price = 3000;	}		// 마지막 가격은 3000으로 하드코딩
		return result_price;
	}

	public bool		IsSearchState()
	{
		if ( RoadTrialInfo != null )
		{
			// The current gate is one past the cleared count, kept between 1 and MAX_STAGE_INDEX.
			ushort		cur_gate		=	(ushort) (Mathf.Clamp(RoadTrialInfo.stageClearIndex + 1, 1, NConstantsCS.RoadTrialDefine.MAX_STAGE_INDEX));
			return IsSearchState(cur_gate);
		}
		return false;
	}

	// 받아온 Rank 번호와 현재 진행중인 Rank번호를 가지고 다시 검색 상태인지 아닌지 비교해 보낸다.
	public bool		IsSearchState(ushort gate_num)
	{
		if ( RoadTrialMatchInfo != null )
		{
			// True means the stored opponent belongs to another gate, so a new search is needed.
			// With no match info it reports false.
			return RoadTrialMatchInfo.m_Gate != gate_num;
		}
		return false;
	}
	#endregion
	#region 매칭 정보
	public class NRoadTrialMatchInfo
	{
		public ushort			m_Gate;
		public	uint			m_Season;
		public	ulong			m_User_seq;
		public	string			m_Nick_name;
		public	uint			m_UserSkill;
		public	uint			m_UserSpecialSkill;
		public	uint			m_User_exp;
		public	NCardInfo		m_Master_card;
		public	NTroopDic		m_TroopDic		=	new NTroopDic();
		public	NFormationType	m_Fmt;
		public	byte			m_Fmt_lv;
		public	List<NetGuildSkillSimpleInfo>		m_GuildSkillInfoList;
		public void	Clear()
		{
			m_Gate				=	0;
			m_User_seq			=	0;
			m_Nick_name			=	string.Empty;
			m_UserSkill			=	0;
			m_UserSpecialSkill	=	0;
			m_User_exp			=	0;
			m_Master_card		=	null;
			m_Fmt				=	NFormationType.FormationType_None;
			m_Fmt_lv			=	0;
			if ( m_TroopDic != null ) {	m_TroopDic.Clear();	}
			if ( m_GuildSkillInfoList != null ) {	m_GuildSkillInfoList.Clear();	}
		}
		/// <summary>
		/// A match counts as real only with a positive user sequence and a non-empty nickname.
		/// After Clear, both are unset, so IsNormal is false.
		/// </summary>
		public	bool		IsNormal		{	get { return m_User_seq > 0 && !string.IsNullOrEmpty(m_Nick_name); }	}
	}
	#endregion
}
