/*
 * Fills the epic dungeon result screen from the stage's result data. Set_Result first closes any
 * open game-clear panel, hides the main camera, plays the result music and sets the timer view,
 * then calls Set_EpicDungeonGui. That method splits the result's reward list by repository into
 * card, ruby and item groups, shows the gold and ruby totals, and spawns one icon per item and per
 * card into scrollable grids, each with a scale-in tween. The button container is switched on at
 * the end, and OnClick_RewardNext acts only while that container is active.
 */
using UnityEngine;
using System.Collections.Generic;


public class NPanelEpicDungeonRewardGui : NPanelRewardGui
{
	public GameObject m_GoldRenderObj;
	public GameObject m_RubyRenderObj;
	public UIScrollView m_ScrollViewCard;
	public UIGrid m_GridCard;
	public GameObject m_CardPrefab;
	public UIScrollView m_ScrollViewItem;
	public UIGrid m_GridItem;
	public GameObject m_ItemPrefab;
	public UIGrid m_GridReward;
	public NUINumberCounter m_DropGoldCount;
	public NUINumberCounter m_TxRubyCount;

	public AudioClip m_ResultSound;

	/// <summary>
	/// Closing the game-clear panel first enables its auto-destruct components (see
	/// NPanelGameClearGui.OnClick_Close) before the reward view is built.
	/// </summary>
	protected override void Set_Result()
	{
		if(NPanelGameClearGui.sm_Instance != null)
		{
			NPanelGameClearGui.sm_Instance.OnClick_Close();
		}

		if(NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_MainCamera != null)
		{
			NGameManager.sm_GameManager.m_MainCamera.gameObject.SetActive(false);
		}

		if(NAudioManager.sm_Instance != null && m_ResultSound != null)
		{
			NAudioManager.sm_Instance.PlayMusic(m_ResultSound);
		}

		Set_GameTimerGui();
		Set_EpicDungeonGui();
	}

	public void Set_EpicDungeonGui()
	{
		List<NetRewardData> cardRewardList = null;
		List<NetRewardData> itemRewardList = null;
		List<NetRewardData> rubyRewardList = null;
		int getMaxGoldCount = 0;
		int randomGoldCount = 0;

		string strResult = System.String.Empty;

		// If any link in this chain is null, every list stays null and both gold values stay 0, so
		// the stage label is set empty and no reward icons are created.
		if(NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.ResultGameData != null && NStageInstance.sm_Instance.ResultGameData.baseInfo != null)
		{
			// The localized format receives the cleared wave count, so 7 cleared waves puts 7 into
			// the stage label text.
			strResult = System.String.Format(NUtil.Localize("EpicDungeonReward"), NStageInstance.sm_Instance.ResultGameData.m_ClearWaveCount);
			if(NStageInstance.sm_Instance.ResultGameData.baseInfo.reward_data_list != null)
			{
				cardRewardList = NStageInstance.sm_Instance.ResultGameData.baseInfo.reward_data_list.FindAll(delegate (NetRewardData s) { return s.RewardReposit == NRewardReposit.CardInven; });
				rubyRewardList = NStageInstance.sm_Instance.ResultGameData.baseInfo.reward_data_list.FindAll(delegate (NetRewardData s) { return s.RewardReposit == NRewardReposit.RubyInven; });
				// Item, honor, crystal and diamond rewards all share the item grid; a repository
				// outside the card, ruby and these four groups is not shown anywhere on this
				// panel.
				itemRewardList = NStageInstance.sm_Instance.ResultGameData.baseInfo.reward_data_list.FindAll(
					delegate (NetRewardData s) { return s.RewardReposit == NRewardReposit.ItemInven ||
													s.RewardReposit == NRewardReposit.HonorInven || 
													s.RewardReposit == NRewardReposit.CrystalInven || 
													s.RewardReposit == NRewardReposit.DiamondInven; });
			}
			NStageInstance.sm_Instance.ResultGameData.GetResultGold(out getMaxGoldCount, out randomGoldCount);
		}

		if(m_StageName != null)
		{
			m_StageName.text = strResult;
		}

		// This only logs; the method still goes on to hide the gold and ruby objects and enable
		// the buttons.
		if(randomGoldCount == 0 && (itemRewardList == null || itemRewardList.Count == 0) && (rubyRewardList == null || rubyRewardList.Count == 0) && (cardRewardList == null || cardRewardList.Count == 0))
		{
			Debug.LogError("NGameRewardDirectGui::ShowRewardCard:: reward none.");
		}

		// Sums RewardCount over every non-null ruby entry, so entries of 10 and 5 give 15; a total
		// above int.MaxValue turns negative in the cast below.
		uint nRewardRubyCount = 0;

		if(rubyRewardList != null)
		{
			for(int i = 0 ; i < rubyRewardList.Count ; ++i)
			{
				if(rubyRewardList[i] == null)
					continue;

				nRewardRubyCount += rubyRewardList[i].RewardCount;
			}
		}

		if(m_GoldRenderObj != null)
		{
			// Gold shows only for a positive count, while ruby below shows whenever any ruby entry
			// exists, even if the counts sum to 0.
			m_GoldRenderObj.SetActive(randomGoldCount > 0);
		}

		if(m_RubyRenderObj != null)
		{
			m_RubyRenderObj.SetActive(rubyRewardList != null && rubyRewardList.Count > 0);
		}

		if(m_GridReward != null)
		{
			// Repositioning after the toggles lays out the reward grid with the new active states.
			m_GridReward.Reposition();
		}

		if(m_DropGoldCount != null)
		{
			m_DropGoldCount.Number = randomGoldCount;
		}

		if(m_TxRubyCount != null)
		{
			m_TxRubyCount.Number = (int)nRewardRubyCount;
		}



		if(itemRewardList != null && itemRewardList.Count > 0 && m_ScrollViewItem != null && m_GridItem != null && m_ItemPrefab != null)
		{
			for (int i = 0 ; i < itemRewardList.Count ; i++)
			{
				NetRewardData rewardData = itemRewardList[i];

				if (rewardData == null)
					continue;

				// Entries whose RewardIndex has no item data are skipped, so the grid can hold
				// fewer icons than the list has entries.
				NItemData itemData = NDataManager.sm_Instance.FindItemData(rewardData.RewardIndex);

				if (itemData == null)
					continue;

				NItemInstance tempItem = new NItemInstance(itemData);
				// The count is narrowed to ushort, so 70000 would become 4464.
				tempItem.m_ItemCount = (ushort)rewardData.RewardCount;

				GameObject itemIconObj = NGuiBase.AddChild(m_GridItem.gameObject, m_ItemPrefab, false);
				NUpdateItemInfo itemInfo = itemIconObj.GetComponent<NUpdateItemInfo>();

				if (itemInfo != null)
					itemInfo.Item_Inst = tempItem;

				UIDragScrollView dragScroll = itemIconObj.GetComponent<UIDragScrollView>();
				
				if(dragScroll != null)
					dragScroll.scrollView = m_ScrollViewItem;

				// A fresh TweenScale shrinks each icon from 1.4 times to normal size over 0.3
				// seconds; tweenFactor 0 starts it at the from value.
				TweenScale tw = itemIconObj.AddComponent<TweenScale>();
				if (tw != null)
				{
					tw.from = Vector3.one * 1.4f;
					tw.to = Vector3.one;
					tw.duration = 0.3f;
					tw.tweenFactor = 0;
					tw.enabled = true;
				}

				// Repositioning inside the loop re-lays the grid after each new icon.
				m_GridItem.Reposition();
			}
		}

		if(cardRewardList != null && cardRewardList.Count > 0 && m_ScrollViewCard != null && m_GridCard != null && m_CardPrefab != null)
		{
			for (int i = 0 ; i < cardRewardList.Count ; i++)
			{
				NetRewardData rewardData = cardRewardList[i];

				if (rewardData == null)
					continue;

				// Cards follow the same rules as items, but without a count and with a 1.2 times
				// starting scale.
				NCardData nCardData = NDataManager.sm_Instance.FindCardData(rewardData.RewardIndex);

				if (nCardData == null)
					continue;

				GameObject cardObj = NGuiBase.AddChild(m_GridCard.gameObject, m_CardPrefab, false);
				NUpdateCardInstInfo cardInfo = cardObj.GetComponent<NUpdateCardInstInfo>();

				if (cardInfo != null)
					cardInfo.Card_Data = nCardData;

				UIDragScrollView dragScroll = cardObj.GetComponent<UIDragScrollView>();

				if(dragScroll != null)
					dragScroll.scrollView = m_ScrollViewCard;

				TweenScale tw = cardObj.AddComponent<TweenScale>();
				if (tw != null)
				{
					tw.from = Vector3.one * 1.2f;
					tw.to = Vector3.one;
					tw.duration = 0.3f;
					tw.tweenFactor = 0;
					tw.enabled = true;
				}

				m_GridCard.Reposition();
			}
		}

		// Turning the buttons on is what lets OnClick_RewardNext act.
		SetActive_ButtonContainer(true);
	}

	public override void OnClick_RewardNext()
	{
		// Clicks made while the button container is hidden are ignored.
		if (m_ButtonContainer != null && m_ButtonContainer.gameObject.activeSelf && NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.ChangePreStage();
		}
	}
}
