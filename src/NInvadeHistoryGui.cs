/*
 * Fills one invade history row from a NetInvadeHistory record and can start revenge against it.
 * Setting NetHistory redraws the row. UpdateHistory sets the target's card picture, nickname and
 * guild, resets the result label to visible and the revenge widgets to hidden, then branches on
 * invade_type. Type 0 shows a result text picked from clear_step and a signed ore gain. Type 1
 * shows either the revenge button or the revenge result, plus a signed ore loss. OnClick_Revenge
 * stores the record in NInvadeInven and runs the revenge coroutine on the session.
 */
using UnityEngine;

public class NInvadeHistoryGui : MonoBehaviour
{
	public UISprite m_SpTitleCard;
	public UILabel m_TxNickName;
	public UILabel m_TxGuildName;
	public UILabel m_TxGoldOreName;
	public UILabel m_TxGoldOre;
	public GameObject m_BtnRevenge;
	public UILabel m_TxRevengeResult;
	public UILabel m_TxResult;
	
	private NetInvadeHistory m_NetHistory = null;

	public NetInvadeHistory NetHistory
	{
		get { return m_NetHistory; }
		set
		{
			m_NetHistory = value;
			UpdateHistory();
		}
	}
	
	/// <summary>
	/// NetHistory must be assigned first, because its fields are read here without a null check.
	/// </summary>
	public void UpdateHistory()
	{
		#region 메인카드
		if( m_SpTitleCard != null && NDataManager.sm_Instance != null )
		{
			NCardData data = NDataManager.sm_Instance.FindCardData(m_NetHistory.target_master_card_index);
			
			if( data != null )
			{
				m_SpTitleCard.atlas = data.GetCardAtlas();
				m_SpTitleCard.spriteName = data.GetCardSpriteName();
			}
		}
		#endregion
		
		#region 소지자 이름, 길드
		if( m_TxNickName != null && m_TxGuildName != null)
		{
			m_TxNickName.text = m_NetHistory.target_nick_name;
			m_TxGuildName.text = m_NetHistory.target_guild_name;
		}
		#endregion
		
		// These defaults come before the type branch, so any invade_type other than 0 or 1 leaves
		// only the result label shown.
		if( m_TxResult != null )
		{
			m_TxResult.gameObject.SetActive(true);
		}
		
		if( m_BtnRevenge != null )
		{
			m_BtnRevenge.SetActive(false);
		}
		
		if( m_TxRevengeResult != null )
		{
			m_TxRevengeResult.gameObject.SetActive(false);
		}
		
		#region 기록 종류 타입
		if( m_NetHistory.invade_type == 0 ) // 0지배  1 원수 갚음
		{
			// Both branches do nothing unless the button, result label and ore label are all
			// linked.
			if( m_BtnRevenge != null && m_TxResult != null && m_TxGoldOre != null )
			{
				m_BtnRevenge.SetActive(false);
				m_TxResult.gameObject.SetActive(true);
				if( m_TxRevengeResult != null )
				{
					m_TxRevengeResult.gameObject.SetActive(false);
				}
				
				// Thresholds are tested from the highest down and the first match wins: clear_step
				// 80 fails 100 but passes 76 and gets Step_2, while 5 falls through to the fail
				// label.
				if( m_NetHistory.clear_step >= 100 )
				{
					m_TxResult.text = NUtil.Localize( "Label_Invade_Clear_Step_1" );	// 100공략
				}
				else if( m_NetHistory.clear_step >= 76 )
				{
					m_TxResult.text = NUtil.Localize( "Label_Invade_Clear_Step_2" );	// 위대한 신기록 경신
				}
				else if( m_NetHistory.clear_step >= 54 )
				{
					m_TxResult.text = NUtil.Localize( "Label_Invade_Clear_Step_3" );	// 놀라운 신기록 경신
				}
				else if( m_NetHistory.clear_step >= 30 )
				{
					m_TxResult.text = NUtil.Localize( "Label_Invade_Clear_Step_4" );	// 훌륭한 신기록 경신
				}
				else if( m_NetHistory.clear_step >= 6 )
				{
					m_TxResult.text = NUtil.Localize( "Label_Invade_Clear_Step_5" );	// 신기록 경신
				}
				else
				{
					m_TxResult.text = NUtil.Localize( "Label_Invade_Fail" );	// 1층 실패
				}
				
				//-------------------------------------------------------------
				// 광물
				if( m_NetHistory.invade_gold_ore == 0 )
				{
					m_TxGoldOre.text = string.Format( "{0}", NUtil.GetMoneyString(m_NetHistory.invade_gold_ore.ToString()) );
				}
				else
				{
					// Any non-zero amount gets a leading plus, e.g. 1200 shows as "+" and the
					// money string of 1200; zero is shown unsigned.
					m_TxGoldOre.text = string.Format( "+{0}", NUtil.GetMoneyString(m_NetHistory.invade_gold_ore.ToString()) );
				}
			}
		}
		else if( m_NetHistory.invade_type == 1 )
		{
			if( m_BtnRevenge != null && m_TxResult != null && m_TxGoldOre != null )
			{
				// When is_revenge is 0 the revenge button is offered; any other value hides it and
				// shows the revenge result label instead.
				if( m_NetHistory.is_revenge == 0 )
				{
					m_BtnRevenge.SetActive(true);
					if( m_TxRevengeResult != null )
					{
						m_TxRevengeResult.gameObject.SetActive(false);
					}
				}
				else
				{
					m_BtnRevenge.SetActive(false);
					if( m_TxRevengeResult != null )
					{
						m_TxRevengeResult.gameObject.SetActive(true);
					}
				}
				
				m_TxResult.gameObject.SetActive(false);
				
				//-------------------------------------------------------------
				// 광물 
				if( m_NetHistory.invade_gold_ore == 0 )
				{
					m_TxGoldOre.text = string.Format( "{0}", NUtil.GetMoneyString(m_NetHistory.invade_gold_ore.ToString()) );
				}
				else
				{
					// Here the ore amount is shown with a minus sign, and zero is again shown
					// unsigned.
					m_TxGoldOre.text = string.Format( "-{0}", NUtil.GetMoneyString(m_NetHistory.invade_gold_ore.ToString()) );
				}
			}
		}
		#endregion
	}
	
	//-------------------------------------------------------------------------------
	// 원수갚기
	public void OnClick_Revenge()
	{
		if( m_NetHistory == null )
		{
			return;
		}
		
		if( NInvadeInven.sm_Instance != null )
		{
			// The record is stored in NInvadeInven before the coroutine starts, since the
			// coroutine is given only history_seq.
			NInvadeInven.sm_Instance.PacketInvadeDeck();
			NInvadeInven.sm_Instance.NetRevenge = m_NetHistory;
		}
		
		
		if( NSession.sm_Session != null )
		{
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_InvadeRevenge(m_NetHistory.history_seq) );
		}
	}
	//-------------------------------------------------------------------------------
}
