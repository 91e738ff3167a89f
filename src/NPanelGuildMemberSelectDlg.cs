/*
 * Member-picking variant of the member frame list. Start requests a fresh member list and redraws
 * from the data already held when that call returns false. Update requests the list again once the
 * time is five minutes past its dirty time, and shows no countdown label.
 */
using UnityEngine;

public class NPanelGuildMemberSelectDlg : NGuildMemberFrameGui {
	/// <summary>
	/// Kept apart from the inherited sm_Instance; it is set in Awake after the base runs and
	/// cleared in OnDestroy.
	/// </summary>
	public static NPanelGuildMemberSelectDlg sm_NPanelGuildMemberSelectDlg = null;
	
	protected override void Awake () {
		base.Awake();
		
		sm_NPanelGuildMemberSelectDlg = this;
	}
	
	protected override void Start () {
		base.Start();
		
		// Runs only while the base panel, the inventory and the player's guild all exist.
		if ( sm_Instance != null && NGuildInven.sm_Instance != null 
			&& NGuildInven.sm_Instance.MyGuildInst != null )
		{
			// 서버에 길드멤버리스트 다시 받기
			if ( NGuildInven.sm_Instance.Request_GuildMemberList( 
				NGuildInven.sm_Instance.MyGuildInst.Seq, false ) == false ) 
			{
				UpdateGuildMemberFrameGui();
			}
		}
	}
	
	private void Update() {
		if ( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null ) {
			// 멤버정보 갱신시간 5분이 지나면 갱신요청 
			System.DateTime curr = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
			System.DateTime next = NGuildInven.sm_Instance.MyGuildInst.m_Dirty_Members_Time + System.TimeSpan.FromMinutes( 5 );
			if ( next <= curr ) {
				NGuildInven.sm_Instance.Request_GuildMemberList( NGuildInven.sm_Instance.MyGuildInst.Seq, false );
			}
		}
	}
		
	protected override void OnDestroy () {
		base.OnDestroy();
		
		sm_NPanelGuildMemberSelectDlg = null;
	}
}
