/*
 * Builds the list of road trial rewards and sends the request to claim them. Start runs the build
 * only when rewards are not yet claimed. The build sums the rewards from either every cleared
 * stage or the single stage of the current match gate. Non-card amounts are scaled by each stage's
 * difficulty and merged by kind. UpdateReward switches the buttons depending on whether the post
 * box can hold the list. Cards are sorted first and the grid is filled by reusing inactive item
 * slots. A claim runs as a session coroutine, started from OnClick_GetReward or from OnClick_Close
 * when the close button is hidden.
 */
using System;
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class NPanelRoadTrialRewardDlg : NAddScrollViewItem
{
    public static NPanelRoadTrialRewardDlg sm_Instance = null;

    /// <summary>
    /// When set, Awake leaves sm_Instance alone, so this instance never replaces or owns the static
    /// reference.
    /// </summary>
    public bool m_ForGui = false;

    public UISprite m_SpBtnReward;
    public GameObject m_BtnClose;
    public GameObject m_BtnLobby;
    public UILabel m_TxHelp;

    public GameObject m_ItemInfoPrefab;

    public NRewardWay[] m_RewardWayTags;

    public NRewardReposit[] m_RewardRepositTags;

    /// <summary>
    /// Written only through IsReward. When true, Start refreshes a dirty post list, and
    /// UpdateReward hides the close button so that closing also claims.
    /// </summary>
    bool m_IsReward = false;

    /// <summary>
    /// True lists every cleared stage; false lists only the stage of the current match gate.
    /// </summary>
    protected bool m_Accumulate = true;

    /// <summary>
    /// Rebuilt on every run of UpdateRoadTrialItemCo; non-card entries are fresh copies, so merging
    /// never alters stage data.
    /// </summary>
    List<NRewardData.RewardInfo> m_RewardList = new List<NRewardData.RewardInfo>();

    public bool Accumulate
    {
        get
        {
            return m_Accumulate;
        }
        set
        {
            m_Accumulate = value;
        }
    }

    public bool IsReward
    {
        set
        {
            m_IsReward = value;
        }
    }

    void Awake()
    {
        if (m_ForGui == false)
        {
            sm_Instance = this;
        }
    }

    protected override void Start()
    {
        base.Start();

        // The list is not built when rewards are already claimed or the info is missing, so the
        // grid keeps its prefab contents.
        if ( NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward == false)
        {
            UpdateRoadTrialRewardDlg();

            if( m_IsReward == true )
            {
                if (NPostInven.sm_Instance != null && NPostInven.sm_Instance.PostDirty == true)
                {
                    NPostInven.sm_Instance.Request_GetPostList();
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void UpdateRoadTrialRewardDlg()
    {
        StopCoroutine("UpdateRoadTrialItemCo");

        // Each run rebuilds the grid from scratch, because the coroutine begins with
        // ClearScrollView.
        StartCoroutine( UpdateRoadTrialItemCo() );
    }

    IEnumerator UpdateRoadTrialItemCo()
    {
        // The view is cleared before the null checks, so missing data leaves an empty list rather
        // than stale slots.
        ClearScrollView();

        if ( NRoadTrialInven.sm_Instance == null || NRoadTrialInven.sm_Instance.RoadTrialInfo == null || NDataManager.sm_Instance == null )
        {
            yield break;
        }

        if (m_SpBtnReward != null)
        {
            // The button is only dimmed here; OnClick_GetReward repeats the checks and explains
            // the refusal.
            bool able = GetRewardAble();
            if (able == true)
            {
                m_SpBtnReward.alpha = 1.0f;
            }
            else
            {
                m_SpBtnReward.alpha = 0.5f;
            }
        }

        // 스테이지 정보 계산
        int start = NConstantsCS.RoadTrialDefine.START_STAGE_INDEX;
        if( NRoadTrialInven.sm_Instance.RoadTrialMatchInfo != null )
        {
            // m_Gate is 1-based and clamped to 0 through MAX_STAGE_INDEX-1; m_Gate 3 gives
            // START_STAGE_INDEX+2, and m_Gate 0 stays at START_STAGE_INDEX.
            start += Mathf.Clamp( NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Gate - 1, 0, NConstantsCS.RoadTrialDefine.MAX_STAGE_INDEX - 1 );
        }
            
        // gate advances with i and selects the difficulty used for each stage's amounts.
        int gate = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
        // Without accumulation the loop covers exactly one stage.
        int max = start + 1;

        if( m_Accumulate == true )
        {
            gate = 0;
            start = NConstantsCS.RoadTrialDefine.START_STAGE_INDEX;
            // Accumulating covers stageClearIndex stages from the first one, with gate 0, 1, 2…
            // For example, stageClearIndex 3 gives three stages; 0 gives an empty list.
            max = NConstantsCS.RoadTrialDefine.START_STAGE_INDEX + NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;
        }

        // 리스트 정리
        m_RewardList.Clear();

        // gate is incremented in the loop header, so stages skipped by continue still advance it
        // and keep it aligned with i.
        for (int i = start; i < max; ++i, ++gate)
        {
            NStageData stageData = NDataManager.sm_Instance.FindStageData(i);
            if (stageData == null)
            {
                continue;
            }

            NRewardData reward_data = stageData.m_RewardData;
            if (reward_data == null)
            {
                continue;
            }

            NRewardData.RewardInfo[] rewards = reward_data.GetRewards( m_RewardWayTags, m_RewardRepositTags );
            if (rewards == null)
            {
                continue;
            }

            ushort lod = NRoadTrialInven.sm_Instance.GetLevelOfDifficulty( gate );
            // The ratio is lod/10 clamped to 0..1; lod 4 gives 0.4, lod 0 gives 0, and lod 10 or
            // more gives 1.
            float lod_ratio = ( lod > 0 ) ? Mathf.Clamp( ( float )lod / 10.0f, 0.0f, 1.0f ) : 0.0f;

            foreach( NRewardData.RewardInfo reward in rewards )
            {
                // 승리 보상
                if( reward.reposit == NRewardReposit.CardInven )
                {
                    // Card rewards are added as they are, unscaled and unmerged, so a card from
                    // two stages appears twice.
                    m_RewardList.Add( reward );
                }
                else
                {
                    bool is_exist = false;

                    // Non-card rewards with the same reposit and index collapse into one entry.
                    NRewardData.RewardInfo find = m_RewardList.Find( ( r ) =>
                    {
                        return ( r.reposit == reward.reposit && r.index == reward.index );
                    } );

                    if( find != null )
                    {
                        // Adds the scaled amount, truncated and clamped to 0..min; for example,
                        // min 25 at ratio 0.4 adds 10. The first entry's max and obtain stay as
                        // they were.
                        find.min += Mathf.Clamp( ( int )( reward.min * lod_ratio ), 0, reward.min );
                    }
                    else
                    {
                        // Copies the reward so the scaled min is not written back into the stage's
                        // RewardInfo.
                        NRewardData.RewardInfo reward_info = new NRewardData.RewardInfo();

                        reward_info.obtain = reward.obtain;
                        reward_info.reposit = reward.reposit;
                        reward_info.index = reward.index;
                        reward_info.min = Mathf.Clamp( ( int )( reward.min * lod_ratio ), 0, reward.min );
                        reward_info.max = reward.max;

                        m_RewardList.Add( reward_info );
                    }
                }
            }
        }

        // 상시 보상
        UpdateReward();

        // 카드 정렬
        NRewardData.RewardInfo[] rewardInfoArray = m_RewardList.ToArray();
        // Before sorting, UpdateReward has already set the buttons for the full list. Cards are
        // moved ahead of other rewards; Array.Sort is not stable, so order within each group may
        // change.
        Array.Sort( rewardInfoArray, ( r1, r2 ) =>
        {
            if( r2.reposit == NRewardReposit.CardInven )
            {
                return 1;
            }

            if( r1.reposit == NRewardReposit.CardInven )
            {
                return -1;
            }

            return 0;
        } );

        foreach( NRewardData.RewardInfo reward in rewardInfoArray )
        {
            if( reward.reposit == NRewardReposit.CardInven )
            {
                NCardData cardData = NDataManager.sm_Instance.FindCardData( reward.index );
                if( cardData == null )
                {
                    continue;
                }

                // Cards whose data is missing get no slot.
                GameObject card_slot = AddItemSelf();
                if( card_slot != null )
                {
                    NUpdateCardInstInfo updateCardInfo = card_slot.GetComponent<NUpdateCardInstInfo>();
                    if( updateCardInfo != null )
                    {
                        updateCardInfo.Card_Data = cardData;
                    }
                }
            }
            else
            {
                NItemData itemData = NDataManager.sm_Instance.FindItemData( reward.index );
                if (itemData == null)
                {
                    continue;
                }

                NItemInstance instance = new NItemInstance( itemData );
                // The displayed count is the accumulated scaled min; max is not shown.
                instance.m_ItemCount = reward.min;

                // Inactive item slots already under the grid are reused before m_ItemInfoPrefab is
                // instantiated.
                GameObject slotClone = NGuiBase.GetUnActiveChild<NUpdateItemInfo>(mGrid.transform);
                if (slotClone == null)
                {
                    slotClone = NGuiBase.AddChild(mGrid.gameObject, m_ItemInfoPrefab, false);
                }

                if (slotClone != null)
                {
                    NUpdateItemInfo updateItemInfo = slotClone.GetComponent<NUpdateItemInfo>();
                    if (updateItemInfo != null)
                    {
                        updateItemInfo.Item_Inst = instance;
                    }
                }
            }
        }

        // Called once, after all slots are added, so the layout reflects the final grid.
        ResetPosition();
    }

    void UpdateReward()
    {
        // Stays true while the post box has room. It turns false once posts plus list entries
        // reach PostMaxCnt; for example, 95 posts plus 5 rewards against a limit of 100.
        bool item_full = true;

        // Every list entry counts toward the limit, card entries included.
        int cardInvenCnt = NPostInven.sm_Instance.PostMap.Count;
        if ( cardInvenCnt + m_RewardList.Count >= ( int )NConstantsCS.Restriction.PostMaxCnt ) 
        {
            item_full = false;
        }

        if( item_full == true )
        {
            // 받기 : 닫기
            if (m_SpBtnReward != null)
            {
                m_SpBtnReward.gameObject.SetActive(true);
            }

            if (m_BtnClose != null)
            {
                // When m_IsReward is set the close button is hidden, which makes OnClick_Close
                // start the claim.
                m_BtnClose.SetActive(!m_IsReward);
            }

            if (m_BtnLobby != null)
            {
                m_BtnLobby.SetActive(false);
            }

            if (m_TxHelp != null)
            {
                m_TxHelp.text = NUtil.Localize("Label_RoadTrial_Reward_Help_Get");
            }
        }
        else
        {
            // 가방 꽉참 알림 : 로비로
            if (m_SpBtnReward != null)
            {
                // With the post box full, only the lobby button stays visible and the help text
                // switches.
                m_SpBtnReward.gameObject.SetActive(false);
            }

            if (m_BtnClose != null)
            {
                m_BtnClose.SetActive(false);
            }

            if (m_BtnLobby != null)
            {
                m_BtnLobby.SetActive(true);
            }

            if (m_TxHelp != null)
            {
                m_TxHelp.text = NUtil.Localize("Label_RoadTrial_Reward_Help_FullInven");
            }
        }
    }

    bool GetRewardAble()
    {
        // Returns false when rewards are already claimed or no stage was cleared; returns true
        // when the inventory or its info is null.
        if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward == true)
        {
            return false;
        }

        if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex == 0)
        {
            return false;
        }

        return true;
    }

    public void OnClick_GetReward()
    {
        if( NRoadTrialInven.sm_Instance == null )
        {
            return;
        }

        // Same two conditions as GetRewardAble, each with its own message.
        if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward == true)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_RoadTrial_Already_Reward"));
            return;
        }

        if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex == 0)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_RoadTrial_NotContinue"));
            return;
        }

        // The claim runs on the session's coroutine, and the dialog closes without waiting for the
        // result.
        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialReward());
        }

        base.OnClick_Close();
    }

    public void OnClick_Lobby()
    {
        // 로비로 이동
        OnNotify_Close();

        // The dialog is closed first, then the manager changes to the previous stage if it exists.
        if (NRoadTrialManager.sm_Instance != null)
        {
            NRoadTrialManager.sm_Instance.ChangeToPreStage();
        }
    }

    public override void OnClick_Close()
    {
        // With no inventory the dialog stays open.
        if( NRoadTrialInven.sm_Instance == null )
        {
            return;
        }

        // When m_BtnClose exists and is hidden, which UpdateReward does in both the m_IsReward
        // layout and the full-post layout, closing runs the same checks and claim as
        // OnClick_GetReward. Otherwise it only closes.
        if (m_BtnClose != null && m_BtnClose.activeSelf == false)
        {
            if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward == true)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_RoadTrial_Already_Reward"));
                return;
            }

            if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex == 0)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_RoadTrial_NotContinue"));
                return;
            }

            if (NSession.sm_Session != null)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RoadTrialReward());
            }
        }

        base.OnClick_Close();
    }
}
