/*
 * Renders one row of PvP history: the result, points gained or lost, the opponent's card,
 * nickname, guild, tier group and league points. The row also lets the player visit that opponent.
 * Assigning PvpHistoryInfo stores the record and, when the object is active, starts a coroutine
 * that clears the row with Init and then fills it from the record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NChallengeHistoryObjGui : MonoBehaviour
{
	public	GameObject[]				m_AttDefObjs;
	
	public	UILabel						m_WinLose;
	public	UILabel						m_GetPoint;
	public	UISprite					m_SpTitleCard;
	public	UILabel						m_NickName;
	public	UILabel						m_GuildName;
	public	UILabel						m_TireName;
	public	UILabel						m_PvpPoint;
	
	public	NetPvpHistoryInfo			m_PvpHistoryInfo{ get; protected set; }
	public	NetPvpHistoryInfo			PvpHistoryInfo {
		get{ return m_PvpHistoryInfo; }
		set {
			m_PvpHistoryInfo = value;
			// An inactive row only stores the record, and this class has no enable handler to draw
			// it later, so the row must be active before assignment.
			if( gameObject.activeSelf ) {
				StartCoroutine( UpdateChallengeHistoryObjGuiCo() );
			}
		}
	}
		
	void Start ()
	{
		
	}
	
	void Update ()
	{
	}
	
	public void OnClick_Visit()
	{
		// Visiting yourself is refused by comparing nicknames. The visit coroutine runs on the
		// session object, so it keeps running even if this row is disabled.
		if( NSession.sm_Session != null && m_PvpHistoryInfo != null ) {
			
			if( NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_NickName == m_PvpHistoryInfo.t_nick_name ) {
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_MYSELF"), null, string.Empty);
				return;
			}
			
			// 방문하기
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_Visit(m_PvpHistoryInfo.t_user_seq, m_PvpHistoryInfo.t_nick_name, TroopType.Troop_Pvp) );
		}
	}
	
	public	void	Init()
	{
		if( m_AttDefObjs != null) {
			for( int i = 0; i < m_AttDefObjs.Length; ++i ) {
				if( m_AttDefObjs[i] != null ) {
					m_AttDefObjs[i].SetActive(false);
				}
			}
		}		
		
		if(m_WinLose) {
			m_WinLose.text = string.Empty;
		}
		
		if(m_GetPoint) {
			m_GetPoint.text = string.Empty;
		}
		
		if(m_NickName) {
			m_NickName.text = string.Empty;
		}
		
		if(m_GuildName) {
			m_GuildName.text = string.Empty;
		}
		
		if(m_TireName) {
			m_TireName.text = string.Empty;
		}
		
		if(m_PvpPoint) {
			m_PvpPoint.text = string.Empty;
		}
	}
	
	private IEnumerator		UpdateChallengeHistoryObjGuiCo()
	{
		// Clearing first means a null record leaves a blank row.
		Init();
		
		if( m_PvpHistoryInfo == null ) {
			yield break;
		}
		
		if( m_AttDefObjs != null) {
			for( int i = 0; i < m_AttDefObjs.Length; ++i ) {
				if( m_AttDefObjs[i] != null ) {
					// Only the object whose index equals the record's type is shown. A type
					// outside the array range shows none.
					m_AttDefObjs[i].SetActive( m_PvpHistoryInfo.type == i );
				}
			}
		}
		
		if(m_WinLose) {
			string colorText = string.Empty;
			// The bracketed hex prefixes are NGUI color tags. Results other than WIN or LOSE leave
			// the label empty.
			switch( m_PvpHistoryInfo.gameresult ) {
			case NGameResult.WIN:
				colorText = string.Format("[0054ff]{0}", NUtil.Localize("Label_Win"));
				break;
			case NGameResult.LOSE:
				colorText = string.Format("[cb0202]{0}", NUtil.Localize("Label_Lose"));
				break;
			}
			m_WinLose.text = colorText;
		}
		
		if(m_GetPoint) {
			string colorText = "[0054ff]";
			// Negative point changes get the second color tag, while zero or positive keep the
			// first.
			if( m_PvpHistoryInfo.get_lp_point < 0 ) {
				colorText = "[cb0202]";
			}
			m_GetPoint.text = string.Format("{0}{1}", colorText, m_PvpHistoryInfo.get_lp_point);
		}
		
		if( m_NickName != null ) {
			m_NickName.text = m_PvpHistoryInfo.t_nick_name;
		}
		
		if( m_GuildName ) {
			m_GuildName.text = m_PvpHistoryInfo.t_guild_name;
		}
		
		if( m_TireName != null ) {
			// Blanked here and filled further down with the localized tier group name once the
			// tier is looked up.
			m_TireName.text = string.Empty;
		}
		
		int point = (int)m_PvpHistoryInfo.t_lp_point;
		
		if(m_PvpPoint) {
			m_PvpPoint.text = NUtil.GetMoneyString( point.ToString() );
		}
		
		if( m_SpTitleCard != null && NDataManager.sm_Instance != null ) {
			NCardData pTmpCardData = NDataManager.sm_Instance.FindCardData(m_PvpHistoryInfo.t_master_card_index);
			if( pTmpCardData != null && m_SpTitleCard != null ) {
				m_SpTitleCard.atlas = pTmpCardData.GetCardAtlas();
				m_SpTitleCard.spriteName = pTmpCardData.GetCardSpriteName();
			}
		}
		
		// Tier and group both come from the opponent's league points through NDataManager.
		Tier tier = NDataManager.FindPvpTierByLP( m_PvpHistoryInfo.t_lp_point );
		
		TierGroup tierGroup = NDataManager.FindPvpTierGroupByLP( m_PvpHistoryInfo.t_lp_point );
		
		string group_sprite = string.Empty;
		string tier_sprite = string.Empty;
		NPvpInfo.GetTierNames( tierGroup, tier, out group_sprite, out tier_sprite );
		
		if( m_TireName != null ) {
			// The key is built from the enum name, e.g. TierGroup_Gold for TierGroup.Gold.
			m_TireName.text = NUtil.Localize( string.Format("TierGroup_{0}", tierGroup ) );
		}
		
		yield return null;
	}
}
