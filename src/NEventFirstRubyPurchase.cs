/*
 * Fills the first ruby purchase event page from the enabled event's data: the active time range
 * and the reward icon. The shortcut button sends the player to the shop's exchange page and closes
 * the event dialog.
 */
using UnityEngine;

public class NEventFirstRubyPurchase : NEventPage
{
	public UILabel m_TxEventTime;
	public UILabel m_TxEventDesc;
	public UISprite m_SpIcon;

	void Start ()
	{
		NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.ShopFirstRubyPurchase);
		m_EventInfo = eventInfo;

		if(eventInfo!=null)
		{
			if(m_TxEventTime!=null)
			{
				// Hours are padded to two digits, so a beginHour of 9 and an endHour of 23 show as
				// 09:00:00 and 23:00:00 after their dates.
				string beginH = string.Format("{0:00}:00:00",eventInfo.beginHour);
				string endH = string.Format("{0:00}:00:00",eventInfo.endHour);
				m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}"
				                                   ,eventInfo.beginDate.ToString("yyyy-MM-dd")
				                                   ,beginH
				                                   ,eventInfo.endDate.ToString("yyyy-MM-dd")
				                                   ,endH);
			}
			if(m_SpIcon!=null)
			{
				if(eventInfo.rewardId>0)
				{
					NRewardData rewardInfo = NDataManager.sm_Instance.FindRewardData((int)eventInfo.rewardId);
					if(rewardInfo!=null)
					{
						// UpdateReward receives whichever of the card and item info components
						// exist on the icon object.
						NEventInven.sm_Instance.UpdateReward(m_SpIcon.GetComponent<NUpdateCardInstInfo>(),m_SpIcon.GetComponent<NUpdateItemInfo>(),rewardInfo);
					}
				}
			}
		}
	}

	public void OnClick_Shotcut()
	{
		if(NShopInven.sm_Instance != null)
		{
			// The shop page is set before the scene load starts.
			NShopInven.sm_Instance.TryShopPage = NShopPage.ShopPage_Exchange;
		}
		if(NSession.sm_Session && NManagerBase.sm_BaseInstance)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
		
		if(NEventDlg.sm_Instance != null)
		{
			NEventDlg.sm_Instance.OnClick_Close();
		}
	}
}
