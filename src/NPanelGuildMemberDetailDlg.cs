/*
 * Shows one guild member's name, level and master-card portrait. Start fills the view once from
 * NetGuildMemberInfo, and the setter does not refresh it, so the info must be assigned before
 * Start runs.
 */
using UnityEngine;

public class NPanelGuildMemberDetailDlg : NGuiBase {
	protected NetGuildMemberInfo m_NetGuildMemberInfo;
	
	public NetGuildMemberInfo NetGuildMemberInfo { 
		get { return m_NetGuildMemberInfo; }
		set { m_NetGuildMemberInfo = value; }
	}
	
	public UILabel m_TxUserName;
	
	public UILabel m_TxUserLevel;
	
	public UISprite m_SpPortraitFrame;
	
	public UISprite m_SpPortrait;
	
	protected override void Start() {
		base.Start();
		
		UpdateGuildMemberDetailDlg();
	}
	
	// 선물 -> 골드
	public void OnClick_GiftGold() {
	}

	// 선물 -> 복권
	public void OnClick_GiftLottery() {
	}
	
	public void OnNotify_GiftLottery() {
	}

	// 방문하기
	public void OnClick_Visit() {
		NOkMessageBox ok = NOkMessageBox.OpenMessageBox( 
			NUtil.Localize( "Label_Common_Notify" ), 
			NUtil.Localize( "Message_Common_ComingSoon" ), 
			null, 
			string.Empty 
		);
	}

	// 추방하기
	public void OnClick_KickOut() {
	}
	
	// 게임친구
	public void OnClick_GameFriend() {
		NOkMessageBox ok = NOkMessageBox.OpenMessageBox( 
			NUtil.Localize( "Label_Common_Notify" ), 
			NUtil.Localize( "ServiceReady" ), 
			null, 
			string.Empty 
		);
	}
	
	/// <summary>
	/// Does nothing while no member info is set.
	/// </summary>
	public void UpdateGuildMemberDetailDlg() {
		if ( m_NetGuildMemberInfo == null ) {
			return;
		}
		
		if ( m_TxUserName ) {
			m_TxUserName.text = m_NetGuildMemberInfo.user_nickname;
		}
		if ( m_TxUserLevel ) {
			// The level is derived from the member's experience, which is cast to int before the
			// lookup.
			m_TxUserLevel.text = NDataManager.GetUserLevel( (int)m_NetGuildMemberInfo.user_exp ).ToString();
		}
		
		NCardData cardData = NDataManager.sm_Instance.FindCardData( m_NetGuildMemberInfo.master_card_index );
		if ( cardData != null && m_SpPortraitFrame != null ) {
			// The card's attribute colour replaces the tint but keeps the frame's current alpha.
			m_SpPortraitFrame.color = cardData.GetCardAttributeColor( m_SpPortraitFrame.color.a );
		}
		
		if ( cardData != null && m_SpPortrait != null ) {
			// The atlas is set before the sprite name so the name is looked up in the card's own
			// atlas.
			m_SpPortrait.atlas = cardData.GetCardAtlas();
			m_SpPortrait.spriteName = cardData.GetCardSpriteName();
		}
	}
}
