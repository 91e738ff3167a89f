using System;
using WebPacket;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the events the server runs (NetEventInfo, one per event) and answers which are running
/// now, plus the play-time counter that the login time reward counts from.
/// </summary>
public class NEventInven : MonoBehaviour
{
	public static NEventInven sm_Instance = null;

	[HideInInspector]
	protected List<NetEventInfo> m_EventInfoList = new List<NetEventInfo>();

	/// <summary>
	/// Exchange cards the user holds for the exchange event, as last reported.
	/// </summary>
	public int EventItemCount { get; set; }

	/// <summary>
	/// The event page last opened in the event dialog.
	/// </summary>
	public NEventType LastEventType { get; set; }

	/// <summary>
	/// Real time (seconds since start-up) when today's play time began; 0 until it is started.
	/// </summary>
	public float StartTime { get; protected set; }

	public List<NetEventInfo> EventInfoList
	{
		get { return m_EventInfoList; }
		set { m_EventInfoList = value != null ? value : new List<NetEventInfo>(); }
	}

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	#region Period
	public static DateTime GetBeginDateTime(NetEventInfo eventInfo)
	{
		return eventInfo.beginDate.Date.AddHours(eventInfo.beginHour);
	}

	/// <summary>
	/// The end day at its end hour.
	/// </summary>
	public static DateTime GetEndDateTime(NetEventInfo eventInfo)
	{
		return eventInfo.endDate.Date.AddHours(eventInfo.endHour);
	}

	static DateTime Now()
	{
		return NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
	}

	/// <summary>
	/// True while server time is inside the event's period.
	/// </summary>
	public static bool IsEnable(NetEventInfo eventInfo)
	{
		if (eventInfo == null)
			return false;

		DateTime now = Now();
		return GetBeginDateTime(eventInfo) <= now && now < GetEndDateTime(eventInfo);
	}

	public bool IsAlive(NetEventInfo eventInfo)
	{
		return IsEnable(eventInfo);
	}

	/// <summary>
	/// True inside the period and, each day, from the begin hour up to the end hour (an end hour
	/// of 0 means midnight).
	/// </summary>
	public bool IsEnableHour(NetEventInfo eventInfo)
	{
		if (IsEnable(eventInfo) == false)
			return false;

		int hour = Now().Hour;
		int endHour = eventInfo.endHour == 0 ? 24 : (int)eventInfo.endHour;
		return hour >= eventInfo.beginHour && hour < endHour;
	}

	/// <summary>
	/// Time left of a repurchase discount: it lasts Data4 minutes from the event's reset time.
	/// Zero when it is over.
	/// </summary>
	public TimeSpan GetRemainDateEvent(NetEventInfo eventInfo)
	{
		if (eventInfo == null)
			return TimeSpan.Zero;

		TimeSpan remain = eventInfo.resetDate.AddMinutes(eventInfo.Data4) - Now();
		return remain.TotalSeconds > 0 ? remain : TimeSpan.Zero;
	}

	public bool IsRemainTimeEvent(NEventType eventType, int data)
	{
		NetEventInfo eventInfo = GetEnableEvent(eventType, data);
		if (eventInfo == null)
			return false;

		return GetRemainDateEvent(eventInfo).TotalSeconds > 0;
	}
	#endregion

	#region Find
	/// <summary>
	/// Puts the server's new state of one event in place of the old one (same type and number).
	/// </summary>
	public void SetEventInfo(NetEventInfo eventInfo)
	{
		if (eventInfo == null)
			return;

		int index = m_EventInfoList.FindIndex(s => s != null && s.eventType == eventInfo.eventType && s.eventNum == eventInfo.eventNum);
		if (index >= 0)
			m_EventInfoList[index] = eventInfo;
		else
			m_EventInfoList.Add(eventInfo);
	}

	public NetEventInfo GetEnableEvent(NEventType eventType)
	{
		return m_EventInfoList.Find(s => s != null && s.eventType == eventType && IsEnable(s));
	}

	/// <summary>
	/// The running event of that type for the given target (Data2: the product or stage it
	/// applies to); 0 takes the first running one.
	/// </summary>
	public NetEventInfo GetEnableEvent(NEventType eventType, int data)
	{
		if (data == 0)
			return GetEnableEvent(eventType);

		return m_EventInfoList.Find(s => s != null && s.eventType == eventType && s.Data2 == data && IsEnable(s));
	}

	public List<NetEventInfo> GetEnableEventList(NEventType eventType)
	{
		return m_EventInfoList.FindAll(s => s != null && s.eventType == eventType && IsEnable(s));
	}

	/// <summary>
	/// The first running event of each type.
	/// </summary>
	public List<NetEventInfo> GetEnableEventListByType()
	{
		List<NetEventInfo> list = new List<NetEventInfo>();
		foreach (NetEventInfo eventInfo in m_EventInfoList)
		{
			if (eventInfo == null || IsEnable(eventInfo) == false)
				continue;

			if (list.Exists(s => s.eventType == eventInfo.eventType))
				continue;

			list.Add(eventInfo);
		}
		return list;
	}

	/// <summary>
	/// Running events that have a page in the event dialog.
	/// </summary>
	public int GetEnableEventListByTabCount()
	{
		return GetEnableEventListByType().FindAll(s => IsEventTab(s) && IsAlive(s)).Count;
	}

	/// <summary>
	/// Events with a page in the event dialog; the others (limited cards, 7 day attendance ...)
	/// show elsewhere.
	/// </summary>
	public bool IsEventTab(NetEventInfo eventInfo)
	{
		if (eventInfo == null)
			return false;

		switch (eventInfo.eventType)
		{
			case NEventType.ShopRepurchaseDiscount:
			case NEventType.MultipleReward:
			case NEventType.ExchangeObject:
			case NEventType.ShopFirstRubyPurchase:
			case NEventType.RubyChargeBonus:
			case NEventType.LoginTimeReward:
			case NEventType.DiceGame:
			case NEventType.RouletteGame:
			case NEventType.Expedition:
			case NEventType.ExpeditionReturnUser:
			case NEventType.PurchaseStep:
			case NEventType.ShopRateUp:
			case NEventType.ShopPlusOne:
			case NEventType.Attendence:
			case NEventType.WeekAttribute:
			case NEventType.AppointTarget:
			case NEventType.BingoGame:
			case NEventType.CoinDozer:
				return true;
		}
		return false;
	}
	#endregion

	#region Reward
	/// <summary>
	/// The exchange reward is due once the exchange cards held (UserData1) reach the cards needed
	/// (Data1).
	/// </summary>
	public bool IsExchangeObjectRewardTake()
	{
		NetEventInfo eventInfo = GetEnableEvent(NEventType.ExchangeObject);
		return eventInfo != null && eventInfo.Data1 > 0 && eventInfo.UserData1 >= eventInfo.Data1;
	}

	/// <summary>
	/// The charge bonus is due once the ruby charged during the event (UserData1) reaches the
	/// goal (Data1) and it was not taken yet (UserData2).
	/// </summary>
	public bool IsRubyChargeBonusRewardTake()
	{
		NetEventInfo eventInfo = GetEnableEvent(NEventType.RubyChargeBonus);
		return eventInfo != null && eventInfo.Data1 > 0 && eventInfo.UserData1 >= eventInfo.Data1 && eventInfo.UserData2 == 0;
	}

	/// <summary>
	/// The login time reward is due once today's play time reaches Data1 minutes; taking it
	/// starts the count again.
	/// </summary>
	public bool IsLoginTimeRewardTake()
	{
		NetEventInfo eventInfo = GetEnableEvent(NEventType.LoginTimeReward);
		if (eventInfo == null || StartTime <= 0f)
			return false;

		float playMinutes = (Time.realtimeSinceStartup - StartTime) / 60.0f;
		return playMinutes >= eventInfo.Data1;
	}

	public void InitTodayJoinTime()
	{
		StartTime = Mathf.Max(Time.realtimeSinceStartup, float.Epsilon);
	}

	/// <summary>
	/// A new day starts today's play time again.
	/// </summary>
	public void OnChangeLoginTime()
	{
		InitTodayJoinTime();
	}

	/// <summary>
	/// Shows the first reward of an event on a reward icon: a card on the card widget, an item or
	/// wealth on the item widget; the other widget is cleared and disabled.
	/// </summary>
	public void UpdateReward(NUpdateCardInstInfo cardInfo, NUpdateItemInfo itemInfo, NRewardData rewardData)
	{
		if (rewardData == null || rewardData.m_Rewards == null || rewardData.m_Rewards.Count == 0)
			return;

		NRewardData.NRewardBase reward = rewardData.m_Rewards[0];
		NCardData cardData = null;
		NItemData itemData = null;

		switch (reward.Reposit)
		{
			case NRewardReposit.CardInven:
				{
					NCardData[] cards = reward.GetCards();
					if (cards != null && cards.Length > 0)
						cardData = cards[0];
				}
				break;
			case NRewardReposit.ItemInven:
				{
					NItemData[] items = reward.GetItems();
					if (items != null && items.Length > 0)
						itemData = items[0];
				}
				break;
			default:
				itemData = NConstants.GetWealthData(reward.Reposit);
				break;
		}

		if (cardData != null)
		{
			if (itemInfo != null)
			{
				itemInfo.InitItemInfo();
				itemInfo.enabled = false;
			}
			if (cardInfo != null)
			{
				cardInfo.enabled = true;
				cardInfo.Card_Data = cardData;
			}
		}
		else if (itemData != null)
		{
			if (cardInfo != null)
			{
				cardInfo.InitCardInfo();
				cardInfo.enabled = false;
			}
			if (itemInfo != null)
			{
				NItemInstance itemInst = new NItemInstance(itemData);
				itemInst.m_ItemCount = reward.GetCount(NRewardData.NRewardBase.CountType.Min);
				itemInfo.enabled = true;
				itemInfo.Item_Inst = itemInst;
			}
		}
	}
	#endregion
}
