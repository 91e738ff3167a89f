/*
 * Action menu for one guild member; which buttons it shows depends on both the viewer's grade and
 * the member's grade. Assigning MemberInfo redraws the menu at once, and Start redraws it again.
 * Each grade action opens a yes/no box whose callback is named by a string. The underscore method
 * that the box calls starts a session coroutine asking the server to change the grade or deport.
 * Gold and item sending open other dialogs instead. Handlers that start a request, open another
 * dialog or show the transfer notice close this menu afterward.
 */
using UnityEngine;

public class NPanelGuildMemberOptDlg : NGuiBase {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static NPanelGuildMemberOptDlg sm_Instance;
	
	protected NetGuildMemberInfo m_MemberInfo;
	
	/// <summary>
	/// Setting this redraws the menu immediately, so the view follows a new member without waiting
	/// for Start.
	/// </summary>
	public NetGuildMemberInfo MemberInfo { 
		get { return m_MemberInfo; }
		set { 
			m_MemberInfo = value; 
			UpdateGuildMemberOptDlg();
		}
	}
	
	public UILabel m_TxUserName;
	public UILabel m_TxUserGrade;
	
	public UIGrid m_Grid;
	
	public GameObject m_BtnItemToUser;
	public GameObject m_BtnGradeToMaster;	
	public GameObject m_BtnGradeToSubMaster;
	public GameObject m_BtnGradeToNormal;
	public GameObject m_BtnDeportation;
	
	private void Awake() {
		sm_Instance = this;
	}
	
	protected override void Start() {
		base.Start();
		
		UpdateGuildMemberOptDlg();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		
		sm_Instance = null;
	}
		
	private void UpdateGuildMemberOptDlg() {
		if ( m_MemberInfo == null ) {
			return;
		}
		
		// Both grades default to Normal when the inventory is missing, which hides every grade
		// button below.
		NGuildGrade memberGrade =  NGuildGrade.Normal;
		if ( NGuildInven.sm_Instance ) {
			memberGrade = NGuildInven.sm_Instance.GetGuildGrade( m_MemberInfo.user_seq );
		}
		
		NGuildGrade mineGrade =  NGuildGrade.Normal;
		if ( NGuildInven.sm_Instance ) {
			mineGrade = NGuildInven.sm_Instance.GuildGrade;
		}
		
		if ( m_TxUserName != null ) {
			m_TxUserName.text = m_MemberInfo.user_nickname;
		}
		if ( m_TxUserGrade != null ) {
			// A grade outside these three leaves the label text unchanged.
			switch ( memberGrade ) {
				case NGuildGrade.Master : 
					m_TxUserGrade.text = NUtil.Localize( "Label_Guild_Master" );
					break;
				case NGuildGrade.SubMaster : 
					m_TxUserGrade.text = NUtil.Localize( "Label_Guild_SubMaster" );
					break;
				case NGuildGrade.Normal : 
					m_TxUserGrade.text = NUtil.Localize( "Label_Guild_Normal" );
					break;
			}
		}
		
		// Only the deportation button is reset before the switch. The other buttons change only
		// where a case below names them, so a case that leaves one out keeps its earlier state.
		if ( m_BtnDeportation != null ) {
			m_BtnDeportation.SetActive( false );
		}
		
		switch ( mineGrade ) {
			case NGuildGrade.Master : { 
				// A master always gets the item button; a sub-master needs the Gold authority for
				// it.
				if ( m_BtnItemToUser != null ) {
					m_BtnItemToUser.SetActive( true );
				}
				// Example: a master viewing a normal member sees the item and deport buttons, with
				// the master and normal grade buttons hidden.
				switch ( memberGrade ) {
					case NGuildGrade.Master : // 마스터는 마스터 해줄수 없고 수호자 해줄수 없고 일반 해줄수 없고 
						if ( m_BtnGradeToMaster != null ) {
							m_BtnGradeToMaster.SetActive( false );
						}
						if ( m_BtnGradeToSubMaster != null ) {
							m_BtnGradeToSubMaster.SetActive( false );
						}
						if ( m_BtnGradeToNormal != null ) {
							m_BtnGradeToNormal.SetActive( false );
						}
						break;
					case NGuildGrade.SubMaster : // 마스터는 수호차가 될수 없다 
						if ( m_BtnGradeToSubMaster != null ) {
							m_BtnGradeToSubMaster.SetActive( false );
						}
						break;
					case NGuildGrade.Normal : // 마스터는 일반이 될수 없고 볼출이 나타남 
						if ( m_BtnGradeToMaster != null ) {
							m_BtnGradeToMaster.SetActive( false );
						}
						if ( m_BtnGradeToNormal != null ) {
							m_BtnGradeToNormal.SetActive( false );
						}
						if ( m_BtnDeportation != null ) {
							m_BtnDeportation.SetActive( true );
						}
						break;
				}
			}
			break;
			
			case NGuildGrade.SubMaster : { 
				// Without the inventory the authority stays false, which hides the item button.
				bool boHaveGoldAuthority = false;
				if ( NGuildInven.sm_Instance != null ) {
					boHaveGoldAuthority = NGuildInven.sm_Instance.HaveAuthority( NGuildAuthority.Gold );
				}
				
				if ( m_BtnItemToUser != null ) {
					m_BtnItemToUser.SetActive( boHaveGoldAuthority );
				}
				switch ( memberGrade ) {
					case NGuildGrade.Master : // 수호자는 마스터를 임면할 수 없고, 수호차나 일반도 못함 
						if ( m_BtnGradeToMaster != null ) {
							m_BtnGradeToMaster.SetActive( false );
						}
						if ( m_BtnGradeToSubMaster != null ) {
							m_BtnGradeToSubMaster.SetActive( false );
						}
						if ( m_BtnGradeToNormal != null ) {
							m_BtnGradeToNormal.SetActive( false );
						}
						break;
					case NGuildGrade.SubMaster : // 수호차에 대해선 임면 권한이 없다 
						if ( m_BtnGradeToMaster != null ) {
							m_BtnGradeToMaster.SetActive( false );
						}
						if ( m_BtnGradeToSubMaster != null ) {
							m_BtnGradeToSubMaster.SetActive( false );
						}
						if ( m_BtnGradeToNormal != null ) {
							m_BtnGradeToNormal.SetActive( false );
						}
						break;
					case NGuildGrade.Normal : // 일반멤버는 임면권한이 없고 추방만 능력이 있다 
						if ( m_BtnGradeToMaster != null ) {
							m_BtnGradeToMaster.SetActive( false );
						}
						if ( m_BtnGradeToSubMaster != null ) {
							m_BtnGradeToSubMaster.SetActive( false );
						}
						if ( m_BtnGradeToNormal != null ) {
							m_BtnGradeToNormal.SetActive( false );
						}
						if ( m_BtnDeportation != null ) {
							m_BtnDeportation.SetActive( true );
						}
						break;
				}
			}
			break;
			
			// A normal viewer gets no grade buttons. The item button is left as it was, and the
			// deport button stays hidden by the reset above.
			case NGuildGrade.Normal : { 
				if ( m_BtnGradeToMaster != null ) {
					m_BtnGradeToMaster.SetActive( false );
				}
				if ( m_BtnGradeToSubMaster != null ) {
					m_BtnGradeToSubMaster.SetActive( false );
				}
				if ( m_BtnGradeToNormal != null ) {
					m_BtnGradeToNormal.SetActive( false );
				}
			}
			break;
		}
		
		// The grid is laid out again after buttons change visibility.
		if ( m_Grid != null ) {
			m_Grid.Reposition();
		}
	}
	
	// 골드 보내기 
	public void OnClick_GoldSend() {
		// The gold dialog opens only when none is already open, and it receives the target's seq
		// and nickname; the menu closes either way.
		if ( NPanelGuildGoldSendDlg.sm_Instance == null ) {
			if ( NGuildManager.sm_Instance != null ) {
				GameObject obj = NGuildManager.sm_Instance.PushDialog( 
					"bundle/gui/guild/NPanelGuildGoldSendDlg.prefab", 
					GameLoad.CachingType.Mortality_LoadStep );
				if ( obj != null ) {
					NPanelGuildGoldSendDlg gui = obj.GetComponent<NPanelGuildGoldSendDlg>();
					if ( gui != null ) {
						gui.ToUserSeq = m_MemberInfo.user_seq;
						gui.NickName = m_MemberInfo.user_nickname;
					}
				}
			}
		}
		OnClick_Close();
	}
	
	// 마스터 위임
	public void OnClick_TransferMaster() {
		// Transfer only shows a coming-soon notice before closing.
		NOkMessageBox.OpenMessageBox( 
			NUtil.Localize( "Label_Common_Notify" ), 	// 안내
			NUtil.Localize( "Message_Common_ComingSoon" ), // 서비스준비중입니다.
			null, 
			string.Empty 
		);
		
		OnClick_Close();
	}
	
	// 마스터로 임명
	public void OnClick_NominateMaster() {
		// 접속일 계산
		System.DateTime curr = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
		// Days since the member's last login, measured on server time when a session exists.
		// Example: a last login 3.5 days ago gives TotalDays 3.5, and the master grade is refused
		// once this reaches GUILD_MEMBER_GRADE_OVER_DAY.
		System.TimeSpan spanAll = curr - m_MemberInfo.last_login_time;
		
		if ( spanAll.TotalDays >= NConstantsCS.GuildDefine.GUILD_MEMBER_GRADE_OVER_DAY ) {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "Guild_NominateMaster_LongTimeNotLogin" ), 
				null, 
				string.Empty 
			);
			return;
		}
		
		// The callback is found by the string "_NominateMaster", so renaming that method breaks
		// the confirmation.
		NMessageBoxYesNo.OpenMessageBoxYesNo( 
			string.Format( NUtil.Localize( "Guild_NominateMaster" ), m_MemberInfo.user_nickname ), // %1에게 마스터를 부여합니다. 계속하시겟습니까?
			new NEventDelegate( this, "_NominateMaster" ),
			null 
		);
	}
	
	// 수호자로 임명
	public void OnClick_NominateSubMaster() {
		NMessageBoxYesNo.OpenMessageBoxYesNo( 
			string.Format( NUtil.Localize( "Guild_NominateSubMaster" ), m_MemberInfo.user_nickname ),  // %1에게 수호자를 부여합니다. 계속하시겟습니까?
			new NEventDelegate( this, "_NominateSubMaster" ),
			null 
		);
	}
	
	// 수호자로 해임
	public void OnClick_DismissSubMaster() {
		NMessageBoxYesNo.OpenMessageBoxYesNo( 
			string.Format( NUtil.Localize( "Guild_DismissSubMaster" ), m_MemberInfo.user_nickname ),  // %1를(을) 수호자에서 해입합니다. 계속하시겟습니까?
			new NEventDelegate( this, "_DismissSubMaster" ),
			null
		);
	}
	
	// 추방
	public void OnClick_Deportation() {
		// The Deportation authority is checked before the confirmation; without it a permission
		// message shows instead.
		if ( NGuildInven.sm_Instance.HaveAuthority( NGuildAuthority.Deportation ) == true ) {
			NMessageBoxYesNo.OpenMessageBoxYesNo( 
				string.Format( NUtil.Localize( "Message_Guild_Deportation" ), m_MemberInfo.user_nickname ),  // [%s] 추방합니다. 계속하시겟습니까?
				new NEventDelegate( this, "_Deportation" ),
				null
			);
		} else {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "ERROR_GUILD_PERMISSION" ), // 길드에서의 직위가 높지 않아 해당 기능을 사용할 수 없습니다.
				null, 
				string.Empty 
			);
		}
	}
	
	// 우편함 인벤토리 보내기
	public void OnClick_ItemToUser() {
		// Without the inventory the authority check is skipped and the flow goes on to the
		// receive-count check.
		if ( NGuildInven.sm_Instance != null 
			&& NGuildInven.sm_Instance.HaveAuthority( NGuildAuthority.Gold ) == false ) 
		{
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "ERROR_GUILD_PERMISSION" ), // 길드에서의 직위가 높지 않아 해당 기능을 사용할 수 없습니다.
				null, 
				string.Empty 
			);
			return;
		}
		
		// Counts how many items the member can still receive; zero or less stops the transfer with
		// a message.
		int recvable = NGuildInven.GetRecvItemCnt( m_MemberInfo );
		if ( recvable <= 0 ) {
			// 전송할 수 없음 
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "ERROR_GUILD_INVEN_RECV_ITEM_CNT" ),
				null, 
				string.Empty 
			);
			return;
		}
		
		// Opens the guild storage in Out mode, aimed at this member's seq.
		NGuildStorageDlg.OpenStorage( 
			NGuildStorageDlg.NGuildStorageMode.Out,
			m_MemberInfo.user_seq
		);
		OnClick_Close();
	}
	
	
	/////////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////// 
	// 서버에 추방하도록 요청하기 
	public void _Deportation() {
		// Starts the deportation request for the member's seq and closes; the authority check
		// happens earlier, in OnClick_Deportation.
		if ( NSession.sm_Session != null ) {
			NSession.sm_Session.StartCoroutine( 
				NSession.sm_Session.Process_GuildMemberDeportation( m_MemberInfo.user_seq ) );
		}
			
		OnClick_Close();
	}
	
	// 서버에 임명하도록 요청하기
	public void _NominateMaster() {
		// The viewer's grade is checked again when the confirmation fires; only a master goes on,
		// and with no inventory the check is skipped.
		if ( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade != NGuildGrade.Master ) {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "ERROR_GUILD_PERMISSION" ), // 길드에서의 직위가 높지 않아 해당 기능을 사용할 수 없습니다.
				null, 
				string.Empty 
			);
			return;
		}
			
		
		if ( NSession.sm_Session != null ) {
			NSession.sm_Session.StartCoroutine( 
				NSession.sm_Session.Process_GuildMemberGradeChange( 
					m_MemberInfo.user_seq, NGuildGrade.Master ) );
		}
			
		OnClick_Close();
	}
	
	// 서버에 임명하도록 요청하기
	public void _NominateSubMaster() {
		if ( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade != NGuildGrade.Master ) {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "ERROR_GUILD_PERMISSION" ), // 길드에서의 직위가 높지 않아 해당 기능을 사용할 수 없습니다.
				null, 
				string.Empty 
			);
			return;
		}
		
		// A target that is already a sub-master is refused with a message before any request is
		// sent.
		if ( m_MemberInfo.guild_member_grade == NGuildGrade.SubMaster ) {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "Message_Guild_Already_SubMaster" ), // 대상자는 이미 수호자 입니다.
				null, 
				string.Empty 
			);
			return;
		}
			
		
		if ( NSession.sm_Session != null ) {
			NSession.sm_Session.StartCoroutine( 
				NSession.sm_Session.Process_GuildMemberGradeChange( 
					m_MemberInfo.user_seq, NGuildGrade.SubMaster ) );
		}
		
		OnClick_Close();
	}
	
	// 해임하도록 서버에 요청하기
	public void _DismissSubMaster() {
		if ( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade != NGuildGrade.Master ) {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "ERROR_GUILD_PERMISSION" ), // 길드에서의 직위가 높지 않아 해당 기능을 사용할 수 없습니다.
				null, 
				string.Empty 
			);
			return;
		}

		// Only a current sub-master can be dismissed, and the request sets that member's grade to
		// Normal.
		if ( m_MemberInfo.guild_member_grade != NGuildGrade.SubMaster ) {
			NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ), 	// 안내
				NUtil.Localize( "Message_Guild_No_SubMaster" ), // 대상자는 수호자가 아닙니다.
				null, 
				string.Empty 
			);
			return;
		}

		if ( NSession.sm_Session != null ) {
			NSession.sm_Session.StartCoroutine( 
				NSession.sm_Session.Process_GuildMemberGradeChange( m_MemberInfo.user_seq, 
				NGuildGrade.Normal ) );
		}	

		OnClick_Close();
	}
}
