/*
 * Runs the guild member panel, keeps the member list fresh, and handles leaving and disbanding the
 * guild. Awake and Start both ask the guild inventory for the member list and redraw the member
 * frame directly when that call returns false. Update shows a countdown to five minutes past the
 * list's dirty time and requests the list again once that moment has passed. Secede and disband
 * first run their checks and show a yes/no box. NEventDelegate then calls the confirmed action by
 * name, and that action starts a session coroutine.
 */
using UnityEngine;

public class NPanelGuildMemberDlg : NGuiBase {
	public static NPanelGuildMemberDlg sm_Instance = null;
	
	public UILabel m_TxReflashTime;
	
	
	protected virtual void Awake () {
		sm_Instance = this;
		
		UpdateGui();
	}

	protected override void Start () {
		base.Start();
		
		UpdateGui();
	}

	protected override void OnDestroy () {
		base.OnDestroy();
		
		sm_Instance = null;
		
	}

	private void Update() {
		if ( m_TxReflashTime != null && NGuildInven.sm_Instance != null && 
			NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null ) 
		{
			// Server time is used when a session exists, otherwise local time.
			System.DateTime curr = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
			System.DateTime next = NGuildInven.sm_Instance.MyGuildInst.m_Dirty_Members_Time + System.TimeSpan.FromMinutes( 5 );
			// Example: with a dirty time of 12:00 and a current time of 12:03:20 the label counts
			// down 1:40; from 12:05 on the label is cleared and a new list request is made.
			if ( next > curr ) {
				System.TimeSpan span = next - curr;
				m_TxReflashTime.text = NUtil.GetTimeString( span ) + NUtil.Localize( "Label_Guild_RefreshTime" );
			} else {
				m_TxReflashTime.text = string.Empty;
				NGuildInven.sm_Instance.Request_GuildMemberList( NGuildInven.sm_Instance.MyGuildInst.Seq, false );
			}
		}
	}
	
	// 탈퇴
	public void OnClick_Secede() {
		NGuildGrade grade = NGuildGrade.Normal;
		if ( NGuildInven.sm_Instance != null ) {
			grade = NGuildInven.sm_Instance.GuildGrade;
		}
		
		// A master cannot leave the guild; only the other grades get the confirmation.
		if ( grade == NGuildGrade.Master ) {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 		// 안내
				NUtil.Localize( "Message_MasterIsNotSecede" ), 	// 길드가 해산 하지 않으면\n길드마스터는 탈퇴를 할 수 없습니다.
				null, 
				string.Empty 
			);
		}
		else {
			// The callback is found by the string "Send_Secede", so renaming that method breaks
			// the confirmation.
			NMessageBoxYesNo.OpenMessageBoxYesNo( 
				NUtil.Localize( "Message_GuildSecede" ), 	// 정말 길드를 탈퇴하겠습니까?
				new NEventDelegate( this, "Send_Secede" ), 
				null
			);
		}
	}
	
	public void Send_Secede() {
		if ( NSession.sm_Session != null ) {
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_GuildSecede() );
		}
	}
	
	// 해산
	public void OnClick_Closure() {
		if ( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null ) {
			// Any war state other than None blocks disbanding, and this check comes before the
			// grade check.
			if ( NGuildInven.sm_Instance.MyGuildInst.War_State != NGuildWarState.None ) {
				NOkMessageBox.OpenMessageBox( 
					NUtil.Localize( "Label_Common_Notify" ), 			// 안내
					NUtil.Localize( "Message_GuildWarIsNotClosure" ), 	// 길드전에 참가 신청하거나 진행중인 경우는\n길드를 해산할 수 없습니다.
					null, 
					string.Empty 
				);
				return;
			}
		}
		
		// Without the inventory the grade falls back to Normal, so only the permission message is
		// shown.
		NGuildGrade grade =  NGuildGrade.Normal;
		if ( NGuildInven.sm_Instance != null ) {
			grade = NGuildInven.sm_Instance.GuildGrade;
		}
		
		if ( grade == NGuildGrade.Master ) {
			if ( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null ) {
				// A master may disband only when the count is 1, meaning the master alone.
				if ( NGuildInven.sm_Instance.MyGuildInst.Member_Count > 1 ) {
					NOkMessageBox.OpenMessageBox( 
						NUtil.Localize( "Label_Common_Notify" ), 	// 안내
						NUtil.Localize( "Message_NotGuildClosure" ), 	// 길드원이 존재하면\n길드를 해산할 수 없습니다.
						null, 
						string.Empty 
					);
					return;
				}
			}
			NMessageBoxYesNo.OpenMessageBoxYesNo( 
				NUtil.Localize( "Message_GuildClosure" ), 		// 정말 길드를 해산하겠습니까?
				new NEventDelegate( this, "Send_Closure" ), 
				null 
			);
		}
		else {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "ERROR_GUILD_PERMISSION" ), // 길드에서의 직위가 높지 않아 해당 기능을 사용할 수 없습니다.
				null, 
				string.Empty 
			);
		}
	}
	
	public void Send_Closure() {
		if ( NSession.sm_Session != null ) {
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_GuildClosure() );
		}
	}
	
	/// <summary>
	/// Does nothing unless the member frame panel, the inventory and the player's guild all exist.
	/// </summary>
	private void UpdateGui() {
		if ( NGuildMemberFrameGui.sm_Instance != null && NGuildInven.sm_Instance != null 
			&& NGuildInven.sm_Instance.MyGuildInst != null )
		{
			// 서버에 길드멤버리스트 다시 받기
			if ( NGuildInven.sm_Instance.Request_GuildMemberList( 
				NGuildInven.sm_Instance.MyGuildInst.Seq, false ) == false ) 
			{
				NGuildMemberFrameGui.sm_Instance.UpdateGuildMemberFrameGui();
			}
		}
	}
}
