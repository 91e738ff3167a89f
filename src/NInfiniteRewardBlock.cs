/*
 * SetStageData reads only the first reward of the stage and routes it by repository. A card reward
 * shows its first card on the card widget, and an item reward shows its first item. Any other
 * repository is shown as an item through its wealth data. The reward's minimum count goes onto a
 * new item instance and the label, and any widget with nothing to show is hidden.
 */
using UnityEngine;

/// <summary>
/// The reward of one infinity tower floor: the first reward of the stage on a card or item widget,
/// its count, and a mark when the floor was already cleared (reward received).
/// </summary>
public class NInfiniteRewardBlock : MonoBehaviour
{
	public NUpdateCardInstInfo m_RewardCard = null;
	public NUpdateItemInfo m_RewardItem = null;
	public UILabel m_TxCount = null;
	public GameObject m_objReceived = null;

	public void SetStageData(NStageData stageData, bool received = false)
	{
		if (m_objReceived != null)
			m_objReceived.SetActive(received);

		NCardData cardData = null;
		NItemData itemData = null;
		int count = 0;

		// A null stage or a stage with no rewards leaves both widgets hidden and the count label
		// empty.
		NRewardData rewardData = stageData != null ? stageData.m_RewardData : null;
		if (rewardData != null && rewardData.m_Rewards != null && rewardData.m_Rewards.Count > 0)
		{
			NRewardData.NRewardBase reward = rewardData.m_Rewards[0];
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
			// Uses the lower bound of the reward's count for both the item and the label.
			count = reward.GetCount(NRewardData.NRewardBase.CountType.Min);
		}

		if (m_RewardCard != null)
		{
			m_RewardCard.gameObject.SetActive(cardData != null);
			if (cardData != null)
				m_RewardCard.Card_Data = cardData;
		}

		if (m_RewardItem != null)
		{
			m_RewardItem.gameObject.SetActive(itemData != null);
			if (itemData != null)
			{
				// The count is carried on a new instance built from the table data, so the item
				// widget shows it.
				NItemInstance itemInst = new NItemInstance(itemData);
				itemInst.m_ItemCount = count;
				m_RewardItem.Item_Inst = itemInst;
			}
		}

		// A zero count leaves the label empty instead of showing 0.
		if (m_TxCount != null)
			m_TxCount.text = count > 0 ? NUtil.GetMoneyString(count.ToString()) : string.Empty;
	}
}
