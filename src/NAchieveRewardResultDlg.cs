/*
 * Shows the result of claiming rewards as a list of reward rows plus a message line. UpdateGui
 * sums currency rewards per repository type and merges stackable items by index. Cards, costumes
 * and non-stackable items each get a row as they arrive; merged items and then currencies are
 * appended after the loop, in a fixed order. Rows are taken from inactive children of m_Grid
 * before new ones are cloned from m_Child. UpdateMessage(bool,bool) builds the localized footer
 * and hands it to UpdateMessage(string,string).
 */
using UnityEngine;
using System.Collections.Generic;

public class NAchieveRewardResultDlg : NGuiBase
{
	public static NAchieveRewardResultDlg sm_Instance = null;

	public UIScrollView m_ScrollView = null;
	public UIGrid m_Grid = null;
	public GameObject m_Child = null;
	public UILabel m_Caption = null;
	public UILabel m_Message = null;

	/// <summary>
	/// Running total for one stackable item index, so repeated rewards of the same item appear as
	/// one row.
	/// </summary>
	private class RewardItemDataInfo
	{
		public uint itemIndex = 0;
		public uint itemCount = 0;
	}

	protected void Awake()
	{
		sm_Instance = this;
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Joins up to three localized lines with newlines: the direct-post notice when isRewardPost,
	/// then the inventory-full notice when isExceeding, and always the touch-screen prompt last.
	/// With both flags false, the message is just the prompt.
	/// </summary>
	public void UpdateMessage(bool isExceeding, bool isRewardPost)
	{
		string extraMessage = string.Empty;
		if(isRewardPost)
			extraMessage = NUtil.Localize("Message_Achievement_Get_DirectPost");

		if(isExceeding)
		{
			string m1 = NUtil.Localize("Message_Goods_FullErr_MailAll");
			extraMessage = string.IsNullOrEmpty(extraMessage) ? m1 : string.Format("{0}\n{1}", extraMessage, m1);
		}
		
		string touchMessage = NUtil.Localize("Touch_Screen");
		extraMessage = string.IsNullOrEmpty(extraMessage) ? touchMessage : string.Format("{0}\n{1}", extraMessage, touchMessage);
		// The empty caption leaves m_Caption's current text in place, because the string overload
		// skips the caption when it is empty.
		UpdateMessage(string.Empty, extraMessage);
	}

	public void UpdateMessage(string caption, string message)
	{
		if (m_Caption != null && ! string.IsNullOrEmpty(caption))
			m_Caption.text = caption;

		if (m_Message != null)
			m_Message.text = message;
	}
	
	public void UpdateGui(List<NetRewardData> datas)
	{
		if (m_Grid == null || m_Child == null)
			return;
		
		// Hides every existing row first, so rewards from an earlier call don't stay visible. A
		// null list therefore leaves the grid empty.
		NGuiBase.UnActiveChild(m_Grid);

		if (datas == null)
			return;
		
		// Currency totals accumulate across all rewards. Each becomes a single row only if its sum
		// is above zero.
		uint gold = 0;
		uint ruby = 0;
		uint flag = 0;
		uint crystal = 0;
		uint diamond = 0;
		uint honor = 0;
		uint scales = 0;
		uint seal = 0;
		uint trophy = 0;
		uint lightkey = 0;

		List<RewardItemDataInfo> myItemDataList = new List<RewardItemDataInfo>();

		foreach (NetRewardData reward in datas)
		{
			// There is no default case, so reward types not listed here add nothing to the dialog.
			switch (reward.RewardReposit)
			{
			case NRewardReposit.GoldInven:
				gold += (uint)reward.RewardCount;
				break;
			case NRewardReposit.RubyInven:
				ruby += (uint)reward.RewardCount;
				break;
			case NRewardReposit.FlagInven:
				flag += (uint)reward.RewardCount;
				break;
			case NRewardReposit.CrystalInven:
				crystal += (uint)reward.RewardCount;
				break;
			case NRewardReposit.DiamondInven:
				diamond += (uint)reward.RewardCount;
				break;
			case NRewardReposit.HonorInven:
				honor += (uint)reward.RewardCount;
				break;
			case NRewardReposit.ScalesInven:
				scales += (uint)reward.RewardCount;
				break;
			case NRewardReposit.SealInven:
				seal += (uint)reward.RewardCount;
				break;
			case NRewardReposit.TrophyInven:
				trophy += (uint)reward.RewardCount;
				break;
			case NRewardReposit.LightKeyInven:
				lightkey += (uint)reward.RewardCount;
				break;
			// Stackable items are merged by RewardIndex and shown after the loop; other items get
			// a row right away with their own count. Rewards whose item data can't be found are
			// dropped. E.g. two rewards of the same stackable item with counts 3 and 2 give one
			// row showing 5.
			case NRewardReposit.ItemInven:
			{
				NItemData itemData = null;
				if (NDataManager.sm_Instance != null)
					itemData = NDataManager.sm_Instance.FindItemData(reward.RewardIndex);
				if (itemData != null)
				{
					if (itemData.IsCountItem())
					{
						RewardItemDataInfo findItemData = myItemDataList.Find(s => s.itemIndex == reward.RewardIndex);
						if (findItemData != null)
						{
							findItemData.itemCount += reward.RewardCount;
						}
						else
						{
							RewardItemDataInfo addItemData = new RewardItemDataInfo();
							addItemData.itemIndex = reward.RewardIndex;
							addItemData.itemCount = reward.RewardCount;
							myItemDataList.Add(addItemData);
						}
					}
					else
					{
						AddGui(itemData, reward.RewardCount);
					}
				}

				break;
			}
			case NRewardReposit.CardInven:
			{
				NCardData cardData = null;
				if (NDataManager.sm_Instance != null)
					cardData = NDataManager.sm_Instance.FindCardData(reward.RewardIndex);
				if (cardData != null)
				{
					AddGui(cardData, reward.RewardCount);
				}

				break;
			}
			case NRewardReposit.CostumeInven:
			{
				NCostumeData costumeData = null;
				if (NDataManager.sm_Instance != null)
					costumeData = NDataManager.sm_Instance.FindCostumeData((int)reward.RewardIndex);
				if (costumeData != null)
				{
					AddGui(costumeData, reward.RewardCount);
				}

				break;
			}
			}
		}

		// Only the index and the count were stored, so each merged item's data is looked up again
		// before its row is added.
		if (myItemDataList.Count > 0)
		{
			foreach(RewardItemDataInfo myItem in myItemDataList)
			{
				if (myItem == null)
					continue;

				NItemData itemData = null;
				if (NDataManager.sm_Instance != null)
					itemData = NDataManager.sm_Instance.FindItemData(myItem.itemIndex);
				if (itemData == null)
					continue;

				AddGui(itemData, myItem.itemCount);
			}
		}

		// Currencies follow all item rows, in this fixed order rather than the order in which they
		// arrived.
		if (ruby > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.RubyInven), ruby);
		if (diamond > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.DiamondInven), diamond);
		if (crystal > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.CrystalInven), crystal);
		if (gold > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.GoldInven), gold);
		if (flag > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.FlagInven), flag);
		if (honor > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.HonorInven), honor);
		if (scales > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.ScalesInven), scales);
		if (seal > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.SealInven), seal);
		if (trophy > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.TrophyInven), trophy);
		if (lightkey > 0)
			AddGui(NConstants.GetWealthData(NRewardReposit.LightKeyInven), lightkey);

		// Repositions once, after all rows are active, so the grid lays them out together before
		// the scroll view is reset.
		m_Grid.Reposition();

		if (m_ScrollView != null)
			m_ScrollView.ResetPosition();
	}

	/// <summary>
	/// Reuses the first inactive grid child that has a UITable, or else clones m_Child under the
	/// grid. The label uses the Fomat_Post_002 format with the item name and an amount. Count and
	/// wealth items show count through NUtil.GetMoneyString; every other item shows 1.
	/// </summary>
	void AddGui(NItemData item_data, uint count)
	{
		if (item_data == null || m_Grid == null)
			return;

		GameObject child = NGuiBase.GetUnActiveChild<UITable>(m_Grid.transform);
		if (child == null)
			child = NGuiBase.AddChild(m_Grid.gameObject, m_Child, false);
		child.SetActive(true);

		UISprite Icon = child.GetComponentInChildren<UISprite>();
		UILabel text = child.GetComponentInChildren<UILabel>();
		UITable table = child.GetComponentInChildren<UITable>();

		if(Icon != null)
		{
			Icon.atlas = item_data.GetItemAtlas();
			Icon.spriteName = item_data.GetItemSpriteName();
		}

		if(text != null)
		{
			string str = string.Empty;
			string m_Str = string.Empty;

			bool isCount = (item_data.IsCountItem()) || (item_data.IsWealthItem());

			if(true == isCount)
			{
				m_Str = string.Format(NUtil.Localize("Fomat_Post_002"),
					item_data.GetItemNameNS(),NUtil.GetMoneyString(count.ToString()));
			}
			else
			{
				m_Str = string.Format(NUtil.Localize("Fomat_Post_002"),
					item_data.GetItemNameNS(),"1");
			}

			text.text = m_Str;
		}

		if(table != null)
		{
			table.Reposition();
		}
	}

	/// <summary>
	/// Uses the same row reuse as the item overload. The label shows only the card name, so count
	/// does not appear.
	/// </summary>
	void AddGui(NCardData card_data, uint count)
	{
		if (card_data == null || m_Grid == null)
			return;
		
		GameObject child = NGuiBase.GetUnActiveChild<UITable>(m_Grid.transform);
		if (child == null)
			child = NGuiBase.AddChild(m_Grid.gameObject, m_Child, false);
		child.SetActive(true);
		
		UISprite Icon = child.GetComponentInChildren<UISprite>();
		UILabel text = child.GetComponentInChildren<UILabel>();
		UITable table = child.GetComponentInChildren<UITable>();
		
		if(Icon != null)
		{
			Icon.atlas = card_data.GetCardAtlas();
			Icon.spriteName = card_data.GetCardSpriteName();
		}
		
		if(text != null)
		{
			string str = string.Empty;
			string m_Str = string.Empty;
			
			m_Str = card_data.GetCardNameNS();
			
			text.text = m_Str;
		}
		
		if(table != null)
		{
			table.Reposition();
		}
	}

	/// <summary>
	/// Costume rows follow the card pattern: an icon and a name, with no count shown.
	/// </summary>
	void AddGui(NCostumeData cosutom_data, uint count)
	{
		if (cosutom_data == null || m_Grid == null)
			return;
		
		GameObject child = NGuiBase.GetUnActiveChild<UITable>(m_Grid.transform);
		if (child == null)
			child = NGuiBase.AddChild(m_Grid.gameObject, m_Child, false);
		child.SetActive(true);
		
		UISprite Icon = child.GetComponentInChildren<UISprite>();
		UILabel text = child.GetComponentInChildren<UILabel>();
		UITable table = child.GetComponentInChildren<UITable>();
		
		if(Icon != null)
		{
			Icon.atlas = cosutom_data.GetAtlas();
			Icon.spriteName = cosutom_data.GetSpriteName();
		}
		
		if(text != null)
		{
			string str = string.Empty;
			string m_Str = string.Empty;
			
			m_Str = cosutom_data.GetNameNs();
			
			text.text = m_Str;
		}
		
		if(table != null)
		{
			table.Reposition();
		}
	}
}
