/*
 * Shows the player's mining and invade status from NInvadeInven and keeps two countdowns live.
 * Each frame UpdateTime adds elapsed time to two accumulators. Every 0.2 s it rebuilds the state
 * label by comparing shield time and invade time with server time. Every 1 s it refreshes the
 * next-gathering countdown, and once that time has passed with storage not full it schedules the
 * next time and requests fresh invade info. UpdateGui runs the same timer step and then writes the
 * level, total, daily count, ore and per-hour labels.
 */
using System;
using UnityEngine;

public class NInvadeInfoGui : MonoBehaviour
{
	public UILabel m_lbGatherLevel = null; // 채굴 레벨.
	public UILabel m_lbTotalGatherGoldOreCount = null; // 총 채굴량
	public UILabel m_lbNextGatheringTime = null; // 다음 채굴 시간.

	public UILabel m_lbGoldOreCount = null;
	public UILabel m_lbMiningCount = null;
	public UILabel m_lbMiningCountPerHour = null; // 시간 당 채굴 량.

	public UILabel m_lbState = null;
	public UILabel m_lbStateTime = null;
	/// <summary>
	/// GetColor returns white for any index outside this array, or when the array is null.
	/// </summary>
	public Color[] m_StateColors = null;
	// 0 : 지배중.	1 : 점령 당함.	2 : 보호막 중.

	protected bool m_DoShieldTime = false;
	protected float m_ProcShieldTime = 0.0f;

	protected bool m_DoNextGatherTime = false;
	protected float m_ProcNextGatherTime = 0.0f;

	// --------------------------------------------------------------------
	// Init
	// --------------------------------------------------------------------
    public float ProcShieldTime
    {
        get { return m_ProcShieldTime; }
    }

	void Start () 
	{
		m_DoShieldTime = true;
		m_ProcShieldTime = 0.0f;

		m_DoNextGatherTime = true;
		m_ProcNextGatherTime = 0.0f;
	}
	
	// --------------------------------------------------------------------
	// Update
	// --------------------------------------------------------------------

	void Update () 
	{
		UpdateTime();
	}

	private Color GetColor(int index)
	{
		if (index >= 0 && m_StateColors != null && index<m_StateColors.Length)
		{
			return m_StateColors[index];
		}
		return Color.white;
	}

	private void UpdateTime()
	{
		if( NInvadeInven.sm_Instance == null )
			return;

		if( m_DoShieldTime == true )
		{
			m_ProcShieldTime += NUtil.UnscaledDeltaTime();

			// The refresh is throttled to once per 0.2 s of accumulated time; the accumulator is
			// reset only in cases where the label keeps counting down.
			if( m_ProcShieldTime >= 0.2f )
			{
				string title = string.Empty;
				string time = string.Empty;
				Color stateColor = Color.white;

				// Without a session, the local clock stands in for server time.
				DateTime serverTime = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;

				if( NInvadeInven.sm_Instance.m_ShieldTime >= serverTime ) // 보호막 중.
				{
					stateColor = GetColor(2);
					title = NUtil.Localize("InvadeState_Protection");
					time = NUtil.GetTimeString( NInvadeInven.sm_Instance.m_ShieldTime - serverTime );

					m_DoShieldTime = true;
					m_ProcShieldTime = 0.0f;
				}
				else
				{
					// With no shield, the invaded state counts down to three days after
					// m_InvadeTime; invaded 60 hours ago leaves 12 hours.
					DateTime dtCapture = (NInvadeInven.sm_Instance.m_InvadeTime).AddDays(3);

					bool isNone = dtCapture <= serverTime;

					stateColor = GetColor(isNone ? 0 : 1);
					title = isNone ? NUtil.Localize("InvadeState_Protection") : NUtil.Localize("InvadeState_Invade");
					time = !isNone ? NUtil.GetTimeString( dtCapture - serverTime ) : NUtil.Localize("Unlimitedness");
		
					// Once the three days have passed, the accumulator is not reset, so this block
					// re-runs on every following frame and keeps showing the unlimited label.
					if( !isNone )
					{
						m_DoShieldTime = true;
						m_ProcShieldTime = 0.0f;
					}
				}

				if( m_lbState != null )
				{
					m_lbState.text = title;
					m_lbState.color = stateColor;
				}
                
				if( m_lbStateTime )
				{
					m_lbStateTime.text = time;
					m_lbStateTime.color = stateColor;
				}
			}
		}

		if( m_DoNextGatherTime == true )
		{
			m_ProcNextGatherTime += NUtil.UnscaledDeltaTime();

			if( m_ProcNextGatherTime >= 1.0f )
			{
				DateTime serverTime = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;

				// While the gathering time is still ahead, the countdown refreshes once per
				// second; once it has passed, the accumulator stays above 1 and the check repeats
				// each frame.
				if( serverTime < NInvadeInven.sm_Instance.m_NextGatheringTime )
				{
					m_DoNextGatherTime = true;
					m_ProcNextGatherTime = 0.0f;
					if( m_lbNextGatheringTime )
					{
						m_lbNextGatheringTime.text = NUtil.GetTimeString( NInvadeInven.sm_Instance.m_NextGatheringTime - serverTime);
					}

				}
				else if( NInvadeInven.sm_Instance != null &&
					NInvadeInven.sm_Instance.m_Gold_Ore < NInvadeInven.sm_Instance.GetGoldOreStorageMax() ) // 서버에서 주는 채굴시간
				{
					// Moving the next time forward by MINING_MINUTE first puts it back in the
					// future, so the first branch resumes and the info request is sent once. With
					// storage full, nothing changes and the check repeats each frame.
					NInvadeInven.sm_Instance.m_NextGatheringTime = serverTime.AddMinutes( NConstantsCS.InvadeDefine.MINING_MINUTE  );

					if(NSession.sm_Session)
					{
						NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_InvadeInfo() );
					}
				}
			}
		}
	}
	// --------------------------------------------------------------------
	// 갱신
	// --------------------------------------------------------------------
	public void UpdateGui()
	{
		if( NInvadeInven.sm_Instance == null )
			return;

		// Runs the same throttled timer step so the state labels can refresh along with the
		// counters.
		UpdateTime();

		if( m_lbTotalGatherGoldOreCount != null )
		{
			m_lbTotalGatherGoldOreCount.text = NUtil.GetMoneyString( NInvadeInven.sm_Instance.m_TotalGatherGoldOreCount.ToString() );
		}

		if( m_lbMiningCount != null )
		{
			m_lbMiningCount.text = string.Format( "{0}/{1}", NInvadeInven.sm_Instance.m_MiningCount, NConstantsCS.InvadeDefine.MAX_MINING_PER_DAY );
		}

		if( m_lbGatherLevel != null )
		{
			m_lbGatherLevel.text = string.Format( "Lv.{0}", NInvadeInven.sm_Instance.m_MineEnhance);
		}

		if( m_lbGoldOreCount != null )
		{
			m_lbGoldOreCount.text = string.Format( "{0} / {1}", NUtil.GetMoneyString(NInvadeInven.sm_Instance.m_Gold_Ore.ToString()),
			                                       NUtil.GetMoneyString( NInvadeInven.sm_Instance.GetGoldOreStorageMax().ToString() ) );
		}

		if( m_lbMiningCountPerHour )
		{
			m_lbMiningCountPerHour.text = NUtil.GetMoneyString( NInvadeInven.GetMiningCount(NInvadeInven.sm_Instance.m_MineEnhance).ToString() );
		}
	}
}
