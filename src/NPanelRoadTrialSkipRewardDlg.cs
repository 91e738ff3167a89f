/*
 * Lists the combined rewards for every stage between the last cleared stage and the root GUI's
 * Gate, filling a scroll view with one entry per card and one per distinct item. Rewards are
 * gathered per stage with the configured reward-way and reposit filters. Item rewards with the
 * same reposit and index are merged by adding their amounts, and cards stay separate. The entries
 * are then sorted so cards come first, drawn, and the scroll view is re-laid out. The work runs in
 * a coroutine restarted by UpdateRoadTrialRewardDlg.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPanelRoadTrialSkipRewardDlg : NAddScrollViewItem
{
	public	GameObject	m_ItemInfoPrefab;				// 보상한 아이템 만드는 Prefab
	public	NRewardWay[]	m_RewardWayTags;			// 보상 조건들
	public	NRewardReposit[]	m_RewardRepositTags;	// 보상 보관 장소들

	protected override void Start()
	{
		base.Start();
		if ( NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null )
		{
			UpdateRoadTrialRewardDlg();
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void UpdateRoadTrialRewardDlg()
	{
		StopCoroutine("UpdateRoadTrialItemCo");
		StartCoroutine(UpdateRoadTrialItemCo());
	}

	IEnumerator UpdateRoadTrialItemCo()
	{
		// The view is cleared before any check, so an early exit leaves it empty instead of
		// showing stale rewards.
		ClearScrollView();

		if ( NRoadTrialInven.sm_Instance == null || NRoadTrialInven.sm_Instance.RoadTrialInfo == null || NDataManager.sm_Instance == null )
		{
			yield break;
		}
		// Nothing is shown when the cleared stage has already reached the Gate, since no stage is
		// left to skip.
		if ( NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex >= NSceneRoadTrialRootGui.sm_Instance.Gate )
		{
			yield break;
		}

		// The loop covers offsets stageClearIndex up to Gate - 1. For example, stageClearIndex 2
		// and Gate 5 read the stages at START_STAGE_INDEX + 2, + 3 and + 4, which is three stages.
		int		cleared_index		=	NConstantsCS.RoadTrialDefine.START_STAGE_INDEX + NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
		int		chekc_index			=	NConstantsCS.RoadTrialDefine.START_STAGE_INDEX + NSceneRoadTrialRootGui.sm_Instance.Gate;
		List<NRewardData.RewardInfo>		rewards_list		=	new List<NRewardData.RewardInfo>();
		for ( int i = cleared_index; i < chekc_index; i++ )
		{
			NStageData		stage_data		=	NDataManager.sm_Instance.FindStageData(i);
			if ( stage_data == null )	{	continue;	}
			NRewardData		reward_data		=	stage_data.m_RewardData;
			if ( reward_data == null )	{	continue;	}

			// 보상 데이터를 먼저 합치고 보상 하자.
			NRewardData.RewardInfo[]		rewards		=	reward_data.GetRewards( m_RewardWayTags, m_RewardRepositTags );
			// A null reward array ends the whole coroutine: no entries are drawn, including those
			// already gathered from earlier stages, and ResetPosition is not called.
			if ( rewards == null )	{	yield break;	}
			for ( int j = 0; j < rewards.Length; j++ )
			{
				NRewardData.RewardInfo		reward_info		=	rewards[j];
				if ( reward_info.reposit == NRewardReposit.CardInven )
				{
					// Cards are never merged, so each card reward becomes its own entry even when
					// the same card repeats.
					rewards_list.Add(reward_info);
				}
				else
				{
					bool		is_exist		=	false;
					for ( int k = 0; k < rewards_list.Count; k++ )
					{
						NRewardData.RewardInfo		src_reward_info		=	rewards_list[k];
						if ( reward_info.reposit == src_reward_info.reposit &&
							reward_info.index == src_reward_info.index )
						{
							is_exist		=	true;
							// Amounts are summed into the first matching entry. For example, 5 of
							// item 100 from one stage and 3 of item 100 from the next become one
							// entry of 8. The entry is then written back into the list.
							src_reward_info.min			+=	reward_info.min;
							rewards_list[k]				=	src_reward_info;
							break;
						}
					}

	
					if ( is_exist == false )
					{
						rewards_list.Add(reward_info);
					}
				}
			}
		}

		// 합친 아이템을 출력하자.
		NRewardData.RewardInfo[]		final_rewards		=	rewards_list.ToArray();
		// The comparer places CardInven rewards ahead of the others. Array.Sort is not stable, so
		// the order within each group is not kept.
		System.Array.Sort(final_rewards, delegate(NRewardData.RewardInfo r1, NRewardData.RewardInfo r2) {
			if ( r2.reposit == NRewardReposit.CardInven ) {	return 1;	}
			else if ( r1.reposit == NRewardReposit.CardInven ) {	return -1;	}
			else {	return 0;	}
		});
		for ( int i = 0; i < final_rewards.Length; i++ )
		{
			NRewardData.RewardInfo		reward		=	final_rewards[i];
			if ( reward.reposit == NRewardReposit.CardInven )
			{
				NCardData		card_data		=	NDataManager.sm_Instance.FindCardData(reward.index);
				// Rewards whose card or item data is missing are skipped without an entry.
				if ( card_data == null )		{	continue;	}
				GameObject		added_card		=	AddItemSelf();
				if ( added_card != null )			// 보상의 카드 정보를 출력하자.
				{
					NUpdateCardInstInfo	card_inst_info		=	added_card.GetComponent<NUpdateCardInstInfo>();
					if ( card_inst_info != null )
					{
						card_inst_info.Card_Data			=	card_data;
					}
				}
			}
			else
			{
				NItemData		item_data		=	NDataManager.sm_Instance.FindItemData(reward.index);
				if ( item_data == null )		{	continue;	}
				NItemInstance		item		=	new NItemInstance(item_data);
				// The merged amount is shown as the item count.
				item.m_ItemCount				=	reward.min;

				// An inactive item slot already under the grid is reused before a new one is
				// instantiated from m_ItemInfoPrefab.
				GameObject		added_item		=	NGuiBase.GetUnActiveChild<NUpdateItemInfo>(this.mGrid.transform);
				if ( added_item == null )			// Pool 에 비활성화 된 놈이 없으니 다시 만들자.
				{
					added_item			=	NGuiBase.AddChild(this.mGrid.gameObject, m_ItemInfoPrefab, false);
				}
				if ( added_item != null )			// 보상의 아이템 정보를 출력하자.
				{
					NUpdateItemInfo		item_info_info		=	added_item.GetComponent<NUpdateItemInfo>();
					if ( item_info_info != null )
					{
						item_info_info.Item_Inst			=	item;
					}
				}
			}
		}

		// 여기까지 처리하면 보상깐이 여러개 만들어졌을 것이다. 여기서부터 정리하자.
		ResetPosition();
	}
}
