/*
 * Fills a reward slot with one icon and a count, either from a single reward entry or from a
 * reward set. Both Init overloads pick one item or one card: an item or card inventory entry
 * yields its first item or card, and a currency-type repository maps to its wealth item data. The
 * item widget wins over the card widget, the unused widget is reset and disabled, and both are
 * reset when nothing was found.
 */
using UnityEngine;

public class NPackageRewardGui : MonoBehaviour
{
	public UISprite m_SpRewardIcon;

	public UILabel m_TxRewardCount;

	public NUpdateCardInstInfo m_RewardCard;

	public NUpdateItemInfo m_RewardItem;

	public Color m_ClearColor;

	public void Init(NRewardData.NRewardBase find)
	{
		NCardData nCardData = null;
		NItemData nItemData = null;
		// The count defaults to 1, so a null entry still shows "1" with both widgets cleared.
		int num = 1;
		if (find != null)
		{
			switch (find.Reposit)
			{
			case NRewardReposit.ItemInven:
			{
				NItemData[] items = find.GetItems();
				if (items != null && items.Length > 0)
				{
					nItemData = items[0];
				}
				break;
			}
			case NRewardReposit.CardInven:
			{
				NCardData[] cards = find.GetCards();
				if (cards != null && cards.Length > 0)
				{
					nCardData = cards[0];
				}
				break;
			}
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
				nItemData = NConstants.GetWealthData(find.Reposit);
				break;
			}
			// The minimum count is shown; for example an item entry with items [A, B] and minimum
			// 5 displays A with count 5.
			num = find.GetCount(NRewardData.NRewardBase.CountType.Min);
		}
		// Only this overload writes the count label; the reward-set overload leaves it unchanged.
		m_TxRewardCount.text = $"{num}";
		if (nItemData != null)
		{
			if ((bool)m_RewardCard)
			{
				m_RewardCard.InitCardInfo();
				// The card widget is cleared so only the item widget stays visible.
				m_RewardCard.enabled = false;
			}
			if ((bool)m_RewardItem)
			{
				NItemInstance nItemInstance = new NItemInstance(nItemData);
				nItemInstance.m_ItemCount = num;
				// Currency items show their count, lottery items and None show only the name, and
				// any other item shows a count only when IsCountItem is true.
				switch (nItemInstance.GetItemType())
				{
				case NItemType.Crystal:
				case NItemType.Flag:
				case NItemType.Gold:
				case NItemType.Ruby:
				case NItemType.Diamond:
				case NItemType.Honor:
				case NItemType.Scales:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.Count;
					break;
				case NItemType.HighCardLottery:
				case NItemType.HighItemLottery:
				case NItemType.NorCardLottery:
				case NItemType.NorItemLottery:
				case NItemType.ChoiceItemLottery:
				case NItemType.ChoiceCardLottery:
				case NItemType.PeriodChoiceCardLottery:
				case NItemType.AttendChoiceCardLottery:
				case NItemType.PeriodChoiceItemLottery:
				case NItemType.PeriodCardLottery:
				case NItemType.PeriodItemLottery:
				case NItemType.GoodsLottery:
				case NItemType.None:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.NameOnly;
					break;
				default:
					m_RewardItem.m_NameType = ((!nItemInstance.IsCountItem()) ? NUpdateItemInfo.NamePrintType.NameOnly : NUpdateItemInfo.NamePrintType.Count);
					break;
				}
				m_RewardItem.enabled = true;
				m_RewardItem.Item_Inst = nItemInstance;
			}
		}
		else if (nCardData != null)
		{
			// Card display is reached only when no item data was found.
			if (m_RewardItem != null)
			{
				m_RewardItem.InitItemInfo();
				m_RewardItem.enabled = false;
			}
			if (m_RewardCard != null)
			{
				m_RewardCard.enabled = true;
				m_RewardCard.Card_Data = nCardData;
			}
		}
		else
		{
			// Nothing found, from empty arrays, an unlisted repository or a null entry: both
			// widgets are cleared.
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

	/// <summary>
	/// Same display as the single-entry overload, but the source comes from a reward set; a null
	/// set returns without touching the widgets.
	/// </summary>
	public void Init(NRewardData rewardData)
	{
		if (rewardData == null)
		{
			return;
		}
		NCardData nCardData = null;
		NItemData nItemData = null;
		int num = 1;
		NRewardData.NRewardBase nRewardBase = null;
		// A positive representative item index overrides the reward list; that item is looked up
		// directly and its count stays 1.
		if (rewardData.m_RepresentativeItemIndex > 0 && NDataManager.sm_Instance != null)
		{
			nItemData = NDataManager.sm_Instance.FindItemData(rewardData.m_RepresentativeItemIndex);
		}
		else
		{
			// Otherwise only the first reward entry is used; an empty list leaves nothing chosen,
			// which clears both widgets.
			if (rewardData.m_Rewards.Count > 0)
			{
				nRewardBase = rewardData.m_Rewards[0];
			}
			if (nRewardBase != null)
			{
				switch (nRewardBase.Reposit)
				{
				case NRewardReposit.ItemInven:
				{
					NItemData[] items = nRewardBase.GetItems();
					if (items != null && items.Length > 0)
					{
						nItemData = items[0];
					}
					break;
				}
				case NRewardReposit.CardInven:
				{
					NCardData[] cards = nRewardBase.GetCards();
					if (cards != null && cards.Length > 0)
					{
						nCardData = cards[0];
					}
					break;
				}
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
					nItemData = NConstants.GetWealthData(nRewardBase.Reposit);
					break;
				}
				// Minimum count, as in the single-entry overload.
				num = nRewardBase.GetCount(NRewardData.NRewardBase.CountType.Min);
			}
		}
		if (nItemData != null)
		{
			if ((bool)m_RewardCard)
			{
				m_RewardCard.InitCardInfo();
				m_RewardCard.enabled = false;
			}
			if ((bool)m_RewardItem)
			{
				NItemInstance nItemInstance = new NItemInstance(nItemData);
				nItemInstance.m_ItemCount = num;
				switch (nItemInstance.GetItemType())
				{
				case NItemType.Crystal:
				case NItemType.Flag:
				case NItemType.Gold:
				case NItemType.Ruby:
				case NItemType.Diamond:
				case NItemType.Honor:
				case NItemType.Scales:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.Count;
					break;
				case NItemType.HighCardLottery:
				case NItemType.HighItemLottery:
				case NItemType.NorCardLottery:
				case NItemType.NorItemLottery:
				case NItemType.ChoiceItemLottery:
				case NItemType.ChoiceCardLottery:
				case NItemType.PeriodChoiceCardLottery:
				case NItemType.AttendChoiceCardLottery:
				case NItemType.PeriodChoiceItemLottery:
				case NItemType.PeriodCardLottery:
				case NItemType.PeriodItemLottery:
				case NItemType.GoodsLottery:
				case NItemType.None:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.NameOnly;
					break;
				default:
					m_RewardItem.m_NameType = ((!nItemInstance.IsCountItem()) ? NUpdateItemInfo.NamePrintType.NameOnly : NUpdateItemInfo.NamePrintType.Count);
					break;
				}
				m_RewardItem.enabled = true;
				m_RewardItem.Item_Inst = nItemInstance;
			}
		}
		else if (nCardData != null)
		{
			if (m_RewardItem != null)
			{
				m_RewardItem.InitItemInfo();
				m_RewardItem.enabled = false;
			}
			if (m_RewardCard != null)
			{
				m_RewardCard.enabled = true;
				m_RewardCard.Card_Data = nCardData;
			}
		}
		else
		{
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
