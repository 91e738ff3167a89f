/*
 * Entry panel for the road trial. It shows the cleared round count, the remaining resets, the
 * difficulty and the player's road trial deck. UpdateGui checks the inventory and redraws the deck
 * right away when Request_TroopsInfo returns false. UpdateGuiByTroopsInfo builds the card slot
 * icons the first time it runs and then fills them from troop 1 of the road trial troop. A static
 * sm_Instance points at the live panel between Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

// 출입 장치가 되는 UI
public class NRoadTrialInfoGui : MonoBehaviour
{
	public	static	NRoadTrialInfoGui		sm_Instance		=	null;
	public	GameObject			m_objIcon;				// 카드슬롯 아이콘
	public	GameObject[]		m_wgtIcon;				// 카드슬롯 부모
	public	UILabel				m_TxBestRound;			// 이전 가장 높은 클리어 라운드
	public	UILabel				m_TxCurRound;			// 현재 라운드
	public	UILabel				m_TxRemainResetCount;	// 초기화 가능한 회수
	public	UILabel				m_lbSelectLod;

	protected List<NUpdateCardInstInfo>		m_UpdateCardInfo		=	new List<NUpdateCardInstInfo>();

	#region 맴버 함수
	protected virtual void Awake()
	{
		sm_Instance	=	this;
	}
	protected virtual void Start()
	{

	}
	protected virtual void OnDestroy()
	{
		sm_Instance	=	null;
	}

	public void UpdateGuiByTroopsInfo()
	{
		if ( NCardTroopInven.sm_Instance == null|| NCardTroopInven.sm_Instance.TroopDic == null )		return;

		// 최초 한번 만들어 주자.
		if ( m_UpdateCardInfo.Count == 0 && m_wgtIcon != null && m_objIcon != null )
		{
			for ( int i = 0; i < m_wgtIcon.Length; i++ )
			{
				GameObject		added_obj		=	NGuiBase.AddChild(m_wgtIcon[i], m_objIcon, false);
				if ( added_obj != null )
				{
					NUpdateCardInstInfo		info		=	added_obj.GetComponent<NUpdateCardInstInfo>();
					if ( info != null )
					{
						m_UpdateCardInfo.Add(info);
					}
					added_obj.SetActive(false);
				}
			}
		}

		List<NCardInstance>		card_list		=	NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
		if ( card_list != null && m_UpdateCardInfo != null )
		{
			for ( int i = 0; i < m_UpdateCardInfo.Count; i++ )
			{
				// Slot i takes the card at road trial deck position i + 1. A slot with no card is
				// left as it was, so a card shown earlier stays visible.
				int				target_slot			=	i + 1;
				NCardInstance		card_inst		=	card_list.Find( delegate(NCardInstance s) {
					return ( s.GetDeckSlotPos(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1) == target_slot );	} );

				if ( card_inst != null )
				{
					m_UpdateCardInfo[i].gameObject.SetActive( true );
					m_UpdateCardInfo[i].Card_Inst		=	card_inst;
				}
			}
		}
	}
	public void UpdateGui()
	{
		if ( NRoadTrialInven.sm_Instance == null )
		{
			Debug.LogError("NRoadTrialInfoGui UpdateGui NRoadTrialInven.sm_Instance is null");
			return;
		}

		if ( NRoadTrialInven.sm_Instance.RoadTrialInfo == null )
		{
			Debug.LogError("NRoadTrialInfoGui UpdateGui NRoadTrialInven.sm_Instance.RoadTrialInfo is null");
			return;
		}

		// When Request_TroopsInfo returns true, the deck is not redrawn by this call.
		if( NCardTroopInven.sm_Instance != null && !NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_RoadTrial) )
		{
			UpdateGuiByTroopsInfo();
		}

		// 출력
		// 현재 클리어 한 최고 라운드
		if ( m_TxCurRound != null ) {	m_TxCurRound.text = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex.ToString();	}

		// 재도전 가능한 수를 표시하자.
		if ( m_TxRemainResetCount != null ) {
			// Remaining resets are the free and ruby reset limits together minus the resets used.
			// For example, limits of 1 and 2 with 1 used show 2.
			m_TxRemainResetCount.text = ( NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT + NConstantsCS.RoadTrialDefine.MAX_INIT_RUBY_COUNT - NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount ).ToString();
		}

		// 난이 조절
		if ( m_lbSelectLod != null ) {
			ushort		lv			= NRoadTrialInven.sm_Instance.LevelOfDifficulty;
			if ( lv == 0 )		lv  = NRoadTrialInven.sm_Instance.LastLevelOfDifficulty;
			// The difficulty falls back from the current stage to the last cleared stage, and then
			// to "1" when both are 0.
			m_lbSelectLod.text = lv == 0 ? "1" : lv.ToString();
		}
	}
	#endregion
}
