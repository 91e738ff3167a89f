/*
 * Runs the reward screen shown after a stage result as a coroutine. ShowRewardCard sorts the
 * result's reward entries by storage type into cards, rubies and one combined item list. It reads
 * clear gold and drop gold from the current stage's result data and sets the gold and ruby
 * counters. It then adds item slots and, after them, card slots to their grids one at a time, each
 * with a scale-in tween and a short pause. When both lists are done it swaps the next button for
 * the button container and runs the follow-up notice and the tutorial step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPanelSimpleRewardDirectGui : NGameRewardDirectGui
{
    /// <summary>
    /// Scroll view, grid and prefab used to lay out card rewards; the card loop runs only when all
    /// three are assigned.
    /// </summary>
    public UIScrollView m_ScrollViewCard = null;
    public UIGrid m_GridCard = null;
    public GameObject m_CardPrefab = null;

    /// <summary>
    /// Scroll view, grid and prefab used to lay out item rewards; the item loop runs only when all
    /// three are assigned.
    /// </summary>
    public UIScrollView m_ScrollViewItem = null;
    public UIGrid m_GridItem = null;
    public GameObject m_ItemPrefab = null;

    /// <summary>
    /// Grid holding the gold and ruby counters; it is repositioned once their visibility has been
    /// set.
    /// </summary>
    public UIGrid m_GridReward = null;

    public NUINumberCounter m_DropGoldCount = null;
	/// <summary>
	/// Shown only when the clear gold amount is above zero.
	/// </summary>
	public GameObject m_ClearGoldRenderObj = null;
	public NUINumberCounter m_ClearGoldCount = null;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override IEnumerator ShowRewardCard(NResultGameData result)
    {
        SetCaptionString(NUtil.Localize("Label_Reward"));

        // A missing result closes the panel and ends the coroutine before anything is shown.
        if (null == result)
        {
            OnNotify_Close();
            yield break;
        }

        // Pause after each slot is added; it equals the 0.3 second tween duration, so each slot
        // finishes scaling in before the next one appears.
        float waitTime = 0.3f;

        List<NetRewardData> cards = new List<NetRewardData>();
        List<NetRewardData> items = new List<NetRewardData>();
        List<NetRewardData> rubys = new List<NetRewardData>();
        if (null != result.result_reward_datas)
        {
            // Card and ruby entries are kept as the original objects; the ruby counts are summed
            // further down.
            NetRewardData[] arrSpecialDropdatas = System.Array.FindAll(result.result_reward_datas, delegate (NetRewardData s) { return s.RewardReposit == NRewardReposit.CardInven; });
            if (null != arrSpecialDropdatas && arrSpecialDropdatas.Length > 0)
            {
                cards.AddRange(arrSpecialDropdatas);
            }

            arrSpecialDropdatas = System.Array.FindAll(result.result_reward_datas, delegate (NetRewardData s) { return s.RewardReposit == NRewardReposit.RubyInven; });
            if (null != arrSpecialDropdatas && arrSpecialDropdatas.Length > 0)
            {
                rubys.AddRange(arrSpecialDropdatas);
            }

            // Item inventory entries are copied rather than shared, so merging counts into the
            // list entries leaves the result's own entries unchanged.
            NetRewardData[] itemArray = System.Array.FindAll(result.result_reward_datas, delegate (NetRewardData s) { return s.RewardReposit == NRewardReposit.ItemInven; });
            if (null != itemArray && itemArray.Length > 0)
            {
                for (int i = 0; i < itemArray.Length; ++i)
                {
                    if (null == itemArray[i])
                        continue;

                    //리워드 카운트 합치기
                    NItemData itemdata = NDataManager.sm_Instance.FindItemData(itemArray[i].RewardIndex);
					// An item index that is missing from the data table is not merged and is
					// skipped when the items are shown.
					if (null != itemdata && itemdata.IsCountItem())
                    {
                        // Looks for an earlier copy with the same item index. For example, two
                        // entries for index 500 with counts 3 and 2 end as one slot showing 5.
                        NetRewardData dummy = items.Find(delegate (NetRewardData s)
                        {
                            return s.RewardIndex == itemArray[i].RewardIndex;
                        });

                        if (null != dummy)
                        {
                            dummy.RewardCount += itemArray[i].RewardCount;

                            continue;
                        }
                    }

                    // Items that are not count items each get their own slot, and so does the
                    // first entry of each count item.
                    NetRewardData reward_data = new NetRewardData();
                    reward_data.RewardReposit = itemArray[i].RewardReposit;
                    reward_data.RewardWay = itemArray[i].RewardWay;
                    reward_data.RewardGuid = itemArray[i].RewardGuid;
                    reward_data.RewardIndex = itemArray[i].RewardIndex;
                    reward_data.RewardCount = itemArray[i].RewardCount;
                    reward_data.FinalCount = itemArray[i].FinalCount;
                    reward_data.expireDate = itemArray[i].expireDate;
                    reward_data.expireType = itemArray[i].expireType;
                    reward_data.is_lock = itemArray[i].is_lock;
                    items.Add(reward_data);
                }
            }

            // Honor, crystal and diamond entries join the item list unchanged, after the inventory
            // items, and are never merged.
            arrSpecialDropdatas = System.Array.FindAll(result.result_reward_datas, delegate (NetRewardData s)
            {
                return s.RewardReposit == NRewardReposit.HonorInven;
            });
            if (null != arrSpecialDropdatas && arrSpecialDropdatas.Length > 0)
            {
                items.AddRange(arrSpecialDropdatas);
            }

            arrSpecialDropdatas = System.Array.FindAll(result.result_reward_datas, delegate (NetRewardData s)
            {
                return s.RewardReposit == NRewardReposit.CrystalInven;
            });
            if (null != arrSpecialDropdatas && arrSpecialDropdatas.Length > 0)
            {
                items.AddRange(arrSpecialDropdatas);
            }

            arrSpecialDropdatas = System.Array.FindAll(result.result_reward_datas, delegate (NetRewardData s)
            {
                return s.RewardReposit == NRewardReposit.DiamondInven;
            });
            if (null != arrSpecialDropdatas && arrSpecialDropdatas.Length > 0)
            {
                items.AddRange(arrSpecialDropdatas);
            }
        }

		// Both values stay zero when there is no stage instance or no result data, which hides
		// both gold counters.
		int nClearGold = 0;
		int nDropGold = 0;
        if (null != NStageInstance.sm_Instance && null != NStageInstance.sm_Instance.ResultGameData)
        {
            NStageInstance.sm_Instance.ResultGameData.GetResultGold(out nClearGold, out nDropGold);
		}

        if (0 == nDropGold && null != items && 0 < items.Count && null != rubys && 0 < rubys.Count && null != cards && 0 < cards.Count)
        {
            Debug.LogError("NGameRewardDirectGui::ShowRewardCard:: reward none.");
        }

        // Total over all ruby entries. For example, entries of 10 and 5 show 15 on the ruby
        // counter.
        uint reward_ruby_count = 0;
        if (null != rubys)
        {
            for (int i = 0; i < rubys.Count; ++i)
            {
                if (null == rubys[i])
                    continue;

                reward_ruby_count += rubys[i].RewardCount;
            }
        }

		// Each counter object is shown only when its amount is above zero; the ruby counter is
		// shown when any ruby entry exists.
		if (null != m_ClearGoldRenderObj)
			m_ClearGoldRenderObj.SetActive(0 < nClearGold);

        if (null != m_GoldRenderObj)
            m_GoldRenderObj.SetActive(0 < nDropGold);
        if (null != m_RubyRenderObj)
            m_RubyRenderObj.SetActive(0 < rubys.Count);

        // Repositioning after the visibility changes lays the counters out again for the ones now
        // shown.
        if (null != m_GridReward)
            m_GridReward.Reposition();

		if (null != m_ClearGoldCount)
			m_ClearGoldCount.Number = nClearGold;

		if (null != m_DropGoldCount)
            m_DropGoldCount.Number = nDropGold;

        if (null != m_TxRubyCount)
            m_TxRubyCount.Number = (int)reward_ruby_count;

        // Items are shown before cards, and an entry that is null or missing from the item table
        // gets no slot.
        if (null != items && 0 < items.Count && null != m_ScrollViewItem && null != m_GridItem && null != m_ItemPrefab)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                NetRewardData reward_data = items[i];
                if (null == reward_data)
                    continue;

                NItemData itemData = NDataManager.sm_Instance.FindItemData(reward_data.RewardIndex);
                if (null == itemData)
                    continue;

                // A new instance built from the table data carries the reward count to the slot's
                // display component.
                NItemInstance dummyInstance = new NItemInstance(itemData);
                dummyInstance.m_ItemCount = (ushort)reward_data.RewardCount;

                GameObject itemObj = NGuiBase.AddChild(m_GridItem.gameObject, m_ItemPrefab);
                NUpdateItemInfo updateItemInfo = itemObj.GetComponent<NUpdateItemInfo>();
                if (null != updateItemInfo)
                    updateItemInfo.Item_Inst = dummyInstance;

                // Lets dragging on the slot scroll the item view.
                UIDragScrollView dragScrollView = itemObj.GetComponent<UIDragScrollView>();
                if (null != dragScrollView)
                    dragScrollView.scrollView = m_ScrollViewItem;

                // Each slot starts at 1.4 times its size and shrinks to normal over 0.3 seconds;
                // setting tweenFactor to 0 makes the tween begin at its start value.
                TweenScale tweenScale = itemObj.AddComponent<TweenScale>();
                if (null != tweenScale)
                {
                    tweenScale.from = Vector3.one * 1.4f;
                    tweenScale.to = Vector3.one;
                    tweenScale.duration = 0.3f;
                    tweenScale.tweenFactor = 0.0f;
                    tweenScale.enabled = true;
                }

                // Repositioning after every addition places the new slot before the pause begins.
                m_GridItem.Reposition();

                yield return new WaitForSeconds(waitTime);
            }
        }

        if (null != cards && 0 < cards.Count && null != m_ScrollViewCard && null != m_GridCard && null != m_CardPrefab)
        {
            for (int i = 0; i < cards.Count; ++i)
            {
                NetRewardData reward_data = cards[i];
                if (null == reward_data)
                    continue;

                // Card entries missing from the card table get no slot.
                NCardData cardData = NDataManager.sm_Instance.FindCardData(reward_data.RewardIndex);
                if (null == cardData)
                    continue;

                GameObject cardObj = NGuiBase.AddChild(m_GridCard.gameObject, m_CardPrefab);
                NUpdateCardInstInfo updateCardInstInfo = cardObj.GetComponent<NUpdateCardInstInfo>();
                if (null != updateCardInstInfo)
                    updateCardInstInfo.Card_Data = cardData;

                UIDragScrollView dragScrollView = cardObj.GetComponent<UIDragScrollView>();
                if (null != dragScrollView)
                    dragScrollView.scrollView = m_ScrollViewCard;

                TweenScale tweenScale = cardObj.AddComponent<TweenScale>();
                if (null != tweenScale)
                {
                    // Cards scale in from 1.2 times their size, a smaller start than the item
                    // slots use.
                    tweenScale.from = Vector3.one * 1.2f;
                    tweenScale.to = Vector3.one;
                    tweenScale.duration = 0.3f;
                    tweenScale.tweenFactor = 0.0f;
                    tweenScale.enabled = true;
                }

                m_GridCard.Reposition();

                yield return new WaitForSeconds(waitTime);
            }
        }

        // The next button is hidden and the buttons are enabled only after every slot has been
        // shown.
        if (null != m_NextSignalButtonObj)
            m_NextSignalButtonObj.SetActive(false);
        if (null != m_ButtonContainer)
        {
            m_ButtonContainer.gameObject.SetActive(true);
            m_ButtonContainer.SetButtonActive(true);
        }

        // The bonus-excess notice from the stage result is opened after all rewards are in place.
        if (null != NStageInstance.sm_Instance && null != NStageInstance.sm_Instance.ResultGameData && NStageInstance.sm_Instance.ResultGameData.m_IsBonusExcess)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_HeroMaxLevelBonusExcess"), null, string.Empty);
        }

        // The tutorial step runs last, after the buttons and any notice are set up.
        if (null != NUserInstance.sm_Instance)
            NUserInstance.sm_Instance.ProcessTutorial();
    }
}
