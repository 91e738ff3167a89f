/*
 * Fills one cell of an attendance calendar for step m_StepIndex. UpdateGui reads the player's
 * progress for an attendance type, finds the matching table through NDataManager, and takes that
 * step's day and reward. It then sets the clear marker and tints earlier cleared days. It shows
 * the reward in either the item widget or the card widget, resetting and disabling the other.
 * SetClear separately shows the marker and replays its tweens.
 */
using System;
using UnityEngine;

public class NAttendanceObject : MonoBehaviour
{
	public int m_StepIndex;
	public Color m_ClearColor;
	public UILabel m_DayLabel;
	public GameObject m_ClearObject;

	public NUpdateCardInstInfo m_RewardCard;
	public NUpdateItemInfo m_RewardItem;

	// Use this for initialization
	private void Start()
	{
	}

	/// <summary>
	/// Leaves every widget untouched when the user instance, its attendance record of this type,
	/// the data table or the step m_StepIndex is missing.
	/// </summary>
	public void UpdateGui(NAttendanceData.NAttendanceType attendanceType = NAttendanceData.NAttendanceType.Default)
	{
		NetAttendenceInfo net_attendence = null;

		if (NUserInstance.sm_Instance != null)
		{
			NUserInstance.AttendenceInstance findAttendence = NUserInstance.sm_Instance.FindAttendence(attendanceType);
			if(findAttendence != null)
			{
				net_attendence = findAttendence.net;
			}
		}

		if (net_attendence == null)
		{
			return;
		}
		
		NAttendanceData attendance = null;

		if (NDataManager.sm_Instance != null)
		{
			NDataManager.sm_Instance.DATA_ATTENDANCE_MAP.TryGetValue(net_attendence.AttendenceIndex, out attendance);
		}

		if (attendance == null)
			return;

		if (!attendance.m_Step.ContainsKey((ushort)m_StepIndex))
		{
			return;
		}

		ushort printDay = attendance.m_Step[(ushort)m_StepIndex].m_Day;
		NRewardData printReward = attendance.m_Step[(ushort)m_StepIndex].m_RewardData;

		if (m_DayLabel != null)
		{
			m_DayLabel.text = printDay.ToString();
		}
		
		// A day is cleared when it lies before the current day, or is the current day with today's
		// reward taken; with Day 5 and TodayRewarded false, day 4 is cleared and day 5 is not.
		bool clear = (printDay < net_attendence.Day) || ((printDay == net_attendence.Day) && net_attendence.TodayRewarded);
		bool today = printDay == net_attendence.Day;

		if (m_ClearObject)
		{
			m_ClearObject.SetActive(clear);
		}
		
		Color set_color = Color.white;
		// Today's cell stays white even once rewarded; only earlier cleared days get m_ClearColor.
		if (clear && !today)
		{
			set_color = m_ClearColor;
		}

		if (m_RewardItem != null)
		{
			if (m_RewardItem.SpIcon != null)
			{
				m_RewardItem.SpIcon.color = set_color;
			}
			if (m_RewardItem.TxName != null)
			{
				m_RewardItem.TxName.color = set_color;
			}
		}
		if (m_DayLabel != null)
		{
			m_DayLabel.color = set_color;
		}
				
		if (printReward != null)
		{
			NCardData find_card = null;
			NItemData find_item = null;
			// The shown count stays 1 unless the first reward entry is used, where it takes that
			// reward's minimum count, so a representative item shows a count of 1.
			int add_value = 1;

			NRewardData.NRewardBase reward = null;
			// A positive representative item index takes precedence over the reward list;
			// otherwise the first reward entry decides between an item, a card, or a currency
			// shown as its wealth item.
			if (0 < printReward.m_RepresentativeItemIndex && NDataManager.sm_Instance != null)
			{
				find_item = NDataManager.sm_Instance.FindItemData(printReward.m_RepresentativeItemIndex);
			}
			else
			{
				if (0 < printReward.m_Rewards.Count)
					reward = printReward.m_Rewards[0];

				if (reward != null)
				{
					switch (reward.Reposit)
					{
					case NRewardReposit.ItemInven:
						NItemData[] find_items = reward.GetItems();
						if (find_items != null && 0 < find_items.Length)
						{
							find_item = find_items[0];
						}
						break;
					case NRewardReposit.CardInven:
						NCardData[] find_cards = reward.GetCards();
						if (find_cards != null && 0 < find_cards.Length)
						{
							find_card = find_cards[0];
						}
						break;
					case NRewardReposit.GoldInven:
					case NRewardReposit.RubyInven:
					case NRewardReposit.FlagInven:
					case NRewardReposit.CrystalInven:
					case NRewardReposit.DiamondInven:
					case NRewardReposit.HonorInven:
					case NRewardReposit.LightKeyInven:
					case NRewardReposit.ScalesInven:
					case NRewardReposit.SealInven:
					case NRewardReposit.TrophyInven:
						find_item = NConstants.GetWealthData(reward.Reposit);
						break;
					}

					add_value = reward.GetCount(NRewardData.NRewardBase.CountType.Min);
				}
			}

			// An item takes precedence over a card; the other widget is reset and disabled so an
			// earlier reward does not stay shown.
			if (find_item != null)
			{
				if (m_RewardCard)
				{
					m_RewardCard.InitCardInfo();
					m_RewardCard.enabled = false;
				}
				
				if (m_RewardItem)
				{
					NItemInstance new_inst = new NItemInstance(find_item);
					new_inst.m_ItemCount = add_value;
					
					// Currencies print only the count, lotteries and None print only the name, and
					// other items print name and count only when IsCountItem is true.
					switch(new_inst.GetItemType())
					{
					case NItemType.Gold:
					case NItemType.Ruby:
					case NItemType.Flag:
					case NItemType.Crystal:
					case NItemType.Diamond:
					case NItemType.Honor:
					case NItemType.Scales:
						m_RewardItem.m_NameType  = NUpdateItemInfo.NamePrintType.Count;
						break;
					case NItemType.NorItemLottery:	
					case NItemType.NorCardLottery:
					case NItemType.HighItemLottery:
					case NItemType.HighCardLottery:
					case NItemType.ChoiceItemLottery:
					case NItemType.ChoiceCardLottery:
					case NItemType.PeriodChoiceCardLottery:
					case NItemType.AttendChoiceCardLottery:
					case NItemType.PeriodChoiceItemLottery:
					case NItemType.PeriodItemLottery:
					case NItemType.PeriodCardLottery:
					case NItemType.GoodsLottery:
					case NItemType.None:
						m_RewardItem.m_NameType  = NUpdateItemInfo.NamePrintType.NameOnly;		
						break;
					default:
						m_RewardItem.m_NameType  = new_inst.IsCountItem() ? NUpdateItemInfo.NamePrintType.NameCount : NUpdateItemInfo.NamePrintType.NameOnly;					
						break;
					}
					
					m_RewardItem.enabled = true;
					m_RewardItem.Item_Inst = new_inst;
				}
			}
			else if (find_card != null)
			{
				if (m_RewardItem != null)
				{
					m_RewardItem.InitItemInfo();
					m_RewardItem.enabled = false;
				}
				if (m_RewardCard != null)
				{
					m_RewardCard.enabled = true;
					m_RewardCard.Card_Data = find_card;
				}
			}
			else
			{
				// Nothing resolved, so both widgets are reset and disabled, leaving only the day
				// and clear state.
				if (m_RewardItem != null)
				{
					m_RewardItem.InitItemInfo();
					m_RewardItem.enabled = false;
				}
				if (m_RewardCard != null)
				{
					m_RewardCard.InitCardInfo();
					m_RewardCard.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Unlike UpdateGui, which only toggles the marker, this shows it and rewinds each UITweener on
	/// it to factor 0 before enabling it, so the animation starts over on every call.
	/// </summary>
	public void SetClear()
	{
		if (m_ClearObject == null)
			return;

		m_ClearObject.SetActive(true);
		UITweener[] tws = m_ClearObject.GetComponents<UITweener>();
		if (tws == null)
			return;

		foreach (UITweener tw in tws)
		{
			tw.tweenFactor = 0;
			tw.enabled = true;
		}
	}
}
