/*
 * Shows one player's battle statistic as a card, a localized type label, a slider and a number.
 * Assigning PlayerStateInfo redraws the row. The statistic kind comes from
 * NPanelBattleStatisticDlg's current setting, and the slider is this player's value divided by the
 * dialog's maximum for that kind.
 */
using UnityEngine;

/*
 * 
 * 전투 통계 1줄 을 표시 하는것
 * 
 * */
public class NBattleStatisticObjGui : MonoBehaviour
{
	public NUpdateCardInstInfo m_CardInfo;
	public UILabel m_TxStatisticType;
	public UISlider m_Slder;
	public UILabel m_TxValue ;
	
	protected NPlayerStateInfo m_PlayerStateInfo = null;
	/// <summary>
	/// The setter redraws at once, so assigning the same object again also refreshes the row.
	/// </summary>
	public NPlayerStateInfo PlayerStateInfo { get { return m_PlayerStateInfo; } set { m_PlayerStateInfo = value; UpdateBattleStatisticObjGui();}}

	void Start()
	{
	}

	#region update gui

	public void UpdateBattleStatisticObjGui()
	{				
		if(m_PlayerStateInfo == null) {
			return;
		}

		if(m_CardInfo != null && m_PlayerStateInfo.m_Player != null) {
			m_CardInfo.Card_Inst = m_PlayerStateInfo.m_Player.CardInst;
		}

		// Falls back to Damage when there is no dialog instance. In that case the type label is
		// left unchanged and the maximum stays 1.
		NPanelBattleStatisticDlg.NBattleStatisticType statisticType = NPanelBattleStatisticDlg.NBattleStatisticType.Damage;
		if(NPanelBattleStatisticDlg.sm_Instance != null) {
			statisticType	= NPanelBattleStatisticDlg.sm_Instance.BattleStatisticType;
		}

		if (m_TxStatisticType != null && NPanelBattleStatisticDlg.sm_Instance != null) {
			m_TxStatisticType.text =  NUtil.Localize(string.Format("BattleStatistic_{0}", statisticType.ToString()));
		}

		if(m_Slder != null) {

			// A maximum of 1 and a value of 0 stand until a case sets them, so a kind with no case
			// shows 0 on an empty slider.
			int iMaxValue = 1;
			int iTempValue = 0;
			switch(statisticType) 
			{

			// Damage is physical plus magic attack. For example, 300 + 200 = 500 against a maximum
			// of 1000 sets the slider to 0.5.
			case NPanelBattleStatisticDlg.NBattleStatisticType.Damage:	// 누적 피해량
				if(NPanelBattleStatisticDlg.sm_Instance != null) {
					iMaxValue = NPanelBattleStatisticDlg.sm_Instance.GetMaxValue(NPanelBattleStatisticDlg.NBattleStatisticType.Damage);
				}
				iTempValue = m_PlayerStateInfo.m_AttAd+m_PlayerStateInfo.m_AttAp;
				break;

			case NPanelBattleStatisticDlg.NBattleStatisticType.Ad:		// 물리 공격력
				iMaxValue = NPanelBattleStatisticDlg.sm_Instance.GetMaxValue(NPanelBattleStatisticDlg.NBattleStatisticType.Ad);
				iTempValue = m_PlayerStateInfo.m_AttAd;
				break;
			case NPanelBattleStatisticDlg.NBattleStatisticType.Ap:		// 마법 공격력
				iMaxValue = NPanelBattleStatisticDlg.sm_Instance.GetMaxValue(NPanelBattleStatisticDlg.NBattleStatisticType.Ap);
				iTempValue = m_PlayerStateInfo.m_AttAp;
				break;
			case NPanelBattleStatisticDlg.NBattleStatisticType.OnHit:		// 타격 횟수
				iMaxValue = NPanelBattleStatisticDlg.sm_Instance.GetMaxValue(NPanelBattleStatisticDlg.NBattleStatisticType.OnHit);
				iTempValue = m_PlayerStateInfo.m_OnHit;
				break;
			case NPanelBattleStatisticDlg.NBattleStatisticType.Heal:		// 회복량
				iMaxValue = NPanelBattleStatisticDlg.sm_Instance.GetMaxValue(NPanelBattleStatisticDlg.NBattleStatisticType.Heal);
				iTempValue = m_PlayerStateInfo.m_Heal;
				break;
			}

			// The guard keeps a zero or negative maximum out of the division and forces the slider
			// to 0; the text still shows the raw value.
			if(iMaxValue > 0) {
				m_Slder.value = iTempValue/(float)iMaxValue;
			}
			else {
				m_Slder.value = 0;
			}

			if(m_TxValue != null) {
				m_TxValue.text = iTempValue.ToString();
			}
		}
	}
	#endregion
}
