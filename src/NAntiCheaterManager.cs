using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Records each detected cheat kind once, reports it to the server once, and sends the player back
/// to the title screen.
/// </summary>
public class NAntiCheaterManager : MonoBehaviour
{
	public static NAntiCheaterManager sm_Instance = null;

	public enum NCheaterType
	{
		ObscuredCheaterDetected = 0,		// Obscured 변수 조작 탐지
		SpeedHackCheaterDetected = 1,		// Speed핵 탐지
		HeartBitHackCheaterDetected = 2,	// Handshake가 너무 유의미하게 편차가 차이가 날 경우
		InjectionCheaterDetected = 3,		// Injection 무결성 검사 실패
		ObscuredPrefsCheaterDetected = 4,	// ObscuredPrefs 변조 탐지
		WallCheaterDetected = 5,			// Wall Hack 변조 탐지
		AntiCheaterDisableDetected = 6,		// Anti-Cheater  가 정상적으로 동작하지 않음.
		XmlHackDetected = 7,				// Xml Data 변조 탐지.
	}

	/// <summary>
	/// One entry per cheat kind; m_Send marks whether that kind has already been reported.
	/// </summary>
	public class NCheaterInfo
	{
		public NCheaterType m_CheaterType;
		public bool m_Send;
	}

	// 로컬 변수.
	protected bool m_Init = false;
	protected DateTime m_ServerTime = DateTime.MinValue;
	protected double m_ProcTime = 0d;

	/// <summary>
	/// Holds at most one entry per NCheaterType, because PushCheater reuses an existing entry of
	/// the same type.
	/// </summary>
	protected List<NCheaterInfo> m_CheaterInfoList = null;


	protected void Awake()
	{
		sm_Instance = this;

		m_CheaterInfoList = new List<NCheaterInfo>();
	}

	protected void Start()
	{
		
	}

	protected void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Only the first login sets the reference server time; later calls are ignored, so the speed
	/// check keeps its baseline.
	/// </summary>
	public void OnUserLogin( System.DateTime serverTime )
	{
		if( !m_Init )
		{
			m_Init = true;

			m_ServerTime = serverTime;
		}
	}

	// 핵유저 인지 아닌지 검사.
	public bool IsHackUser()
	{
		if( m_Init )
		{
			if( m_CheaterInfoList != null && m_CheaterInfoList.Count > 0 )
			{
				return true;
			}
		}
		return false;
	}

	protected void Update()
	{
		// Reports wait until login, so detections made before login are held and sent on the first
		// frame after it.
		if( m_CheaterInfoList != null && m_Init )
		{
			for( int i=0; i<m_CheaterInfoList.Count; i++ )
			{
				NCheaterInfo info = m_CheaterInfoList[i];
				if( info != null )
				{
					// 전송 시킨 적이 없으면!!
					if( !info.m_Send )
					{
						// Set before starting the coroutine, so each kind is reported once no
						// matter what the request returns.
						info.m_Send = true;

						NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_HackingUser( info.m_CheaterType.ToString() ) );
					}
				}
			}
		}

		if( m_Init )
		{
			// 플레이 시간 체크.
			m_ProcTime += Time.unscaledDeltaTime;
		}


	}


	// 핵유저 Push.
	public NCheaterInfo PushCheater( NCheaterType cheaterType, bool gotoOutGame = true )
	{
		NCheaterInfo ret_info = null;
		if( m_CheaterInfoList != null )
		{
			ret_info = m_CheaterInfoList.Find
			(
				delegate( NCheaterInfo s )
				{ 
					return s.m_CheaterType == cheaterType;
				} 
			);
		}

		// 아직 안들어가 있으면!!
		if( ret_info == null )
		{
			ret_info = new NCheaterInfo();
			ret_info.m_CheaterType = cheaterType;
			ret_info.m_Send = false;

			m_CheaterInfoList.Add( ret_info );
		}


		// 이미 강제 아웃 되었음 ㅡㅡ
		if( NUserInstance.sm_Instance != null && (int)NUserInstance.sm_Instance.m_UserType >= (int)NClientRelationManager.RTUserType.Block )
		{
			gotoOutGame = false;
		}

		if( m_Init && gotoOutGame && NSession.sm_Session != null )
		{
			// 이 경우에는 타이틀로 보내버린다 (상태를 체크해서!!)
			if( NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Patch &&
				NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Title )
			{
				NSession.sm_Session.StartCoroutine( NSession.sm_Session.GotoTitleCo( 0f ) );
			}
		}


		return ret_info;
	}

	// Obscured값이 변조되면 호출해준다.
	public void OnCheatDetected_Obscured()
	{
		// 현재 이벤트 : Obscured 변수 실시간 모니터링.
		PushCheater( NCheaterType.ObscuredCheaterDetected );
	}

	// Speed핵 적발.
	public void OnCheatDetected_SpeedHack()
	{
		PushCheater( NCheaterType.SpeedHackCheaterDetected );
	}

	// Injection 무결성 검사에 실패할 경우.
	public void OnCheatDetected_OnInjection()
	{
		PushCheater( NCheaterType.InjectionCheaterDetected );
	}

	// ObscuredPrefs 값이 변조 되었을 경우.
	public void OnCheatDetected_OnObscuredPrefs()
	{
		PushCheater( NCheaterType.ObscuredPrefsCheaterDetected );
	}

	// Wall Hack 감지.
	public void OnCheatDetected_WallCheaterDetected()
	{
		PushCheater( NCheaterType.WallCheaterDetected );
	}


	// 경과시간을 0 으로 리셋. ( 서버 시간도 변경해줌. )
	public void ResetProcTime( System.DateTime serverTime )
	{
		m_ProcTime = 0d;
		m_ServerTime = serverTime;
	}


	// Speed핵 방어 옵션. ( 1분마다 1번씩 호출해준다. )
	public void CheckSpeedHack( System.DateTime serverTime )
	{
		// 로컬시간으로 가고 있어야 할 시.간.

		// local time + 경과시간 = server time이 되어야 한다.

		// A = local time + 경과시간
		// if( |A - server time| > 임계값 ) 일땐, Speed핵이다.

		DateTime local_ServerTime = m_ServerTime + TimeSpan.FromSeconds( m_ProcTime );

		TimeSpan gapTime = serverTime - local_ServerTime;

		// Used when policy data is missing; otherwise the policy value in seconds replaces it.
		float threshold = 10.0f;
		if( NDataManager.sm_Instance != null && NDataManager.sm_Instance.PolicyData != null )
		{
			// 설정값으로 셋팅한다.
			threshold = NDataManager.sm_Instance.PolicyData.m_SpeedCheckTime;
		}

		// The absolute value is used, so a clock running too slow is flagged as well as one
		// running too fast.
		if( Mathf.Abs( (float)gapTime.TotalSeconds ) > threshold )
		{
			// 핵 이벤트 푸쉬!!
			PushCheater( NCheaterType.HeartBitHackCheaterDetected );

			Debug.LogError( string.Format( "CheckSpeedHack: TimeDiff: {0} - ServerTime: {1} - localServerT: {2} ProcTime: {3}", 
				(float)gapTime.TotalSeconds, NUtil.GetDateTimeString(serverTime), NUtil.GetDateTimeString(m_ServerTime), m_ProcTime ) );
		}

		// 경과 시간 리셋.
		m_ProcTime = 0d;
		m_ServerTime = serverTime;
	}







}
