/*
 * Runs the card transcendence screen. On start it clones one card prefab into an owner slot and a
 * material slot, and fills the owner slot with the card whose guid the session holds. The material
 * slot starts empty and hidden. A coroutine waits one frame, looks up the reward for the next
 * transcendence step and builds a filtered hero inventory list. SetMaterialCard fills or clears
 * the material slot and refreshes the level, gold and stone-count labels. The static sm_Instance
 * is set in Awake and cleared in OnDestroy, and NTranscendManager reads the two slots through it.
 */
using System.Collections;
using UnityEngine;

public class NSceneTranscendRootGui : NSceneRootGuiBase
{
    /// <summary>
    /// Points at the live screen while it exists; NTranscendManager reads m_OwnerCard,
    /// m_MaterialCard, NeedTransStoneCnt and GetNeedGold through it.
    /// </summary>
    public static NSceneTranscendRootGui sm_Instance = null;

    /// <summary>
    /// The card being transcended, set by UpdateTranscendInfoGui. UpdateGui, GetNeedGold and the
    /// inventory setup read it directly, so it must be set before they run.
    /// </summary>
    NCardInstance m_CardInst = null;

    [HideInInspector]
    public NUpdateCardInstInfo m_OwnerCard = null;

    [HideInInspector]
    public NUpdateCardInstInfo m_MaterialCard = null;

    public GameObject m_CardGuiPrefab = null;

    public GameObject m_OwnerCardParent = null;
    public GameObject m_MaterialCardParent = null;

    /// <summary>
    /// Placeholder kept in the opposite visibility to the material slot: shown while no material is
    /// chosen.
    /// </summary>
    public GameObject m_NoneCardMaterial = null;

    public UILabel m_txGoldPrice = null;

	public UIButton m_BtnTranscendence = null;

	public UILabel m_txbeforeOverLv = null;
	public UILabel m_txafterOverLv = null;

	public GameObject m_HeroDeckInvenGuiPrefab = null;
	public GameObject m_HeroDeckInvenParent = null;

	// 각성에 필요한 아이템 정보
	public NUpdateItemInfo m_NeedTranscendItem;
	public UILabel m_lbNeedTranscendItemCnt;	// 각성에필요한 아이템 개수
	public UILabel m_lbHaveTranscendItemCnt;	// 각성에필요한 아이템 개수(앞에 보유의 문자 추가된것으로 재료 카드 슬롯을 선택시에만 보이도록 처리)

	/// <summary>
	/// Shows the reward for the next transcendence step; hidden when no reward item could be
	/// resolved.
	/// </summary>
	public NUpdateItemInfo m_TranscendReward;

	/// <summary>
	/// 필요한 각성석 전체 개수
	/// </summary>
	public int NeedTransStoneCnt
	{
		get
		{
			// With either slot or its card missing, no stones are needed.
			if (m_OwnerCard == null ||
				m_OwnerCard.Card_Inst == null ||
				m_MaterialCard == null ||
				m_MaterialCard.Card_Inst == null) {
				return 0;
			}

			int ownerGrade = m_OwnerCard.Card_Inst.GetCardGrade();
			int materialGrade = m_MaterialCard.Card_Inst.GetCardGrade();
			// Stones needed equal the grade gap, clamped to zero and the max grade: owner grade 5
			// with material grade 3 needs 2, and a material of grade 6 gives -1, clamped to 0.
			int subGrade = Mathf.Clamp(ownerGrade - materialGrade, 0, (int)NConstantsCS.Restriction.MaxCardGrade);

			return subGrade;
		}
	}

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // 선택 카드 정보
        if (null != m_CardGuiPrefab) {
            if (null != m_OwnerCardParent) {
                // Both slots come from the same prefab; their buttons are disabled so the slots
                // only display cards.
                GameObject go = NGuiBase.AddChild(m_OwnerCardParent, m_CardGuiPrefab, false);

                if (null != go) {
                    m_OwnerCard = go.GetComponent<NUpdateCardInstInfo>();

                    var btn = go.GetComponent<UIButton>();
                    if (null != btn) {
                        btn.enabled = false;
                    }
                }
            }

            if (null != m_MaterialCardParent) {
                GameObject go = NGuiBase.AddChild(m_MaterialCardParent, m_CardGuiPrefab, false);

                if (null != go) {
                    m_MaterialCard = go.GetComponent<NUpdateCardInstInfo>();

                    var btn = go.GetComponent<UIButton>();
                    if (null != btn) {
                        btn.enabled = false;
                    }
                }
            }
        }

        // The selected card is found by the session's guid. If the troop inventory is absent,
        // UpdateTranscendInfoGui is never called and m_CardInst stays null.
        if (null != NCardTroopInven.sm_Instance && null != NCardTroopInven.sm_Instance.TroopDic) {
            NCardInstance itemInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

            UpdateTranscendInfoGui(itemInst);
        }

        // Cleared after the owner slot is filled so the screen opens with no material and the
        // placeholder showing.
        if (null != m_MaterialCard) {
            m_MaterialCard.gameObject.SetActive(false);
            m_MaterialCard.Card_Inst = null;
        }

        if (null != m_NoneCardMaterial) {
            m_NoneCardMaterial.SetActive(true);
        }

        // 각성 아이템
        if (null != m_NeedTranscendItem)
        {
            // 1개 이상 선택되었을때 보이게
            m_NeedTranscendItem.gameObject.SetActive(false);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    /// <summary>
    /// Stores the card first, so a null argument also clears m_CardInst, then returns before
    /// touching the slot or labels.
    /// </summary>
    void UpdateTranscendInfoGui(NCardInstance cardInst)
    {
        m_CardInst = cardInst;

        if (null == m_CardInst)
            return;

        if (null != m_OwnerCard)
            m_OwnerCard.Card_Inst = m_CardInst;

        // UpdateGui runs right away, while the coroutine body only runs after the current frame
        // ends.
        StartCoroutine(InitHeroDeckInven());

        UpdateGui();
    }

    IEnumerator InitHeroDeckInven()
    {
        // Defers the reward lookup and the list creation to the end of the frame.
        yield return new WaitForEndOfFrame();

        // 각성시 보상 갱신
        if ( null != m_TranscendReward )
        {
            NCardData itemCardData = null;
            NItemData itemData = null;
            int iCount = 0;
            // A reward is looked up only for cards of grade 4 or more; otherwise itemData stays
            // null and the reward widget is hidden.
            if (null != m_CardInst && m_CardInst.GetCardGrade() >= 4)
            {
                NAchieveData[] system = null;
                if (null != NDataManager.sm_Instance) {
                    system = NDataManager.sm_Instance.FindAchieveDataMap(NAchieveType.System);
                }

                NRewardData detailReward = null;

                // Targets the next step: a card at transcendence 2 looks for a system achievement
                // whose first detail is Hero_Transcend and lists 3 in its conditions.
                uint trans = m_CardInst.m_CardTranscendence + 1u;
                if (system != null)
                {
                    for (int i = 0; i < system.Length; i++)
                    {
                        if (system[i] == null)
                            continue;

                        // Only the first detail step of each achievement is examined.
                        NAchieveData.DetailStep detail = system[i].GetDetail(0);
                        if (detail == null)
                            continue;

                        if (detail.DetailType != NAchieveDetailType.Hero_Transcend ||
                            detail.m_Condition == null)
                        {
                            continue;
                        }

                        if (System.Array.FindIndex(detail.m_Condition, (s) => s == trans) < 0)
                        {
                            continue;
                        }

                        detailReward = detail.m_RewardData;
                        // The first matching achievement wins.
                        break;
                    }
                }

                if (detailReward != null)
                {
                    // A representative item index above zero takes priority over the reward list;
                    // iCount stays 0 on that path.
                    if (detailReward.m_RepresentativeItemIndex > 0 &&
                        NDataManager.sm_Instance != null)
                    {
                        itemData = NDataManager.sm_Instance.FindItemData(detailReward.m_RepresentativeItemIndex);
                    } else
                    {
                        NRewardData.NRewardBase reward = null;
                        if(detailReward.m_Rewards.Count > 0)
                            reward = detailReward.m_Rewards[0];
                        if (reward != null)
                        {
                            // Item rewards use the first item and card rewards the first card. The
                            // listed currency stores map to a wealth item, and any other store
                            // leaves itemData null.
                            switch(reward.Reposit)
                            {
                                case NRewardReposit.ItemInven:
                                    NItemData[] itemData2 = reward.GetItems();
                                    if (null != itemData2 && itemData2.Length > 0)
                                    {
                                        itemData = itemData2[0];
                                    }
                                    break;

                                case NRewardReposit.CardInven:
                                    NCardData[] cardData = reward.GetCards();
                                    if (null != cardData && cardData.Length > 0)
                                    {
                                        itemCardData = cardData[0];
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
                                    itemData = NConstants.GetWealthData(reward.Reposit);
                                    break;

                            }

                            // The shown count is the reward's minimum amount.
                            iCount = reward.GetCount(NRewardData.NRewardBase.CountType.Min);
                        }
                    }
                }
            }
            NItemInstance reItemInst = null;
            if (null != itemData)
            {
                reItemInst = new NItemInstance(itemData);
                reItemInst.m_ItemCount = iCount;
            }

            // The widget is visible only when an item instance was built.
            m_TranscendReward.gameObject.SetActive(reItemInst != null);
            if (null != itemData) {
                m_TranscendReward.Item_Inst = reItemInst;
            }
        }

        // 카드 목록
        if (null != m_HeroDeckInvenGuiPrefab &&
            null != m_HeroDeckInvenParent &&
            null == NHeroDeckInvenGui.sm_Instance)
        {
            GameObject go = NGuiBase.AddChild(m_HeroDeckInvenParent, m_HeroDeckInvenGuiPrefab, false);
            if (null != go)
            {
                NHeroDeckInvenGui instance = go.GetComponent<NHeroDeckInvenGui>();
                if (null != instance)
                {
                    // Anchors the list's top and bottom to the parent, lays it out once, then
                    // clears the anchor so later layout no longer follows the parent.
                    UIRect rc = instance.GetComponent<UIRect>();
                    rc.topAnchor.target = m_HeroDeckInvenParent.transform;
                    rc.bottomAnchor.target = m_HeroDeckInvenParent.transform;
                    rc.ResetAnchors();
                    rc.UpdateAnchors();
                    rc.SetAnchor((Transform)null);


                    instance.SetPoupList(GameSort.SortTool.CardInvenMaterial);

                    // Master, guild-sent, training and period cards are excluded, as is the card
                    // being transcended; the troop and lock filters are passed false.
                    instance.SetExceptMasterCard(true);
                    instance.SetExceptSendGuild(true);
                    instance.SetExceptSendTraining(true);
					instance.SetExceptPeriod(true);
					instance.SetExceptionTroop(false);
                    instance.SetExceptMasterCard(true);
                    instance.SetExceptLockCard(false);
					instance.SetExceptCardGuid(m_CardInst.CardGuid);			// 선택한 카드를 제외

                    // Group checking is on, and the list is given the owner card's group and then
                    // the fixed transcendence-material group.
                    instance.SetGroupCheck(true);
                    instance.SetSelectCardGroup(m_CardInst.CardData.m_CardGroup);
                    instance.SetSelectCardGroup((int)NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_MATERIAL_GROUP_INDEX);
                    instance.HideTopMenu(NUtil.Localize("Label_Transcend_Material_Hero"));

					instance.UpdateHeroDeckInvenBySession(false);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the level-cap labels, re-enables the button and refreshes the gold price;
    /// m_CardInst must be non-null.
    /// </summary>
    void UpdateGui()
    {
		// 카드 각성 횟수 변경 GUI
		if (m_CardInst.m_CardTranscendence >= NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_MAX_LEVEL) {
			string txt = NUtil.Localize("MAX");

			if (null != m_txbeforeOverLv) {
				m_txbeforeOverLv.text = txt;
			}

			if (null != m_txafterOverLv) {
				m_txafterOverLv.text = txt;
			}
		} else {
			// The cap grows by a fixed step per transcendence: at transcendence 2 the labels read
			// MaxCardLevel + 2×ADD_LEVEL before and MaxCardLevel + 3×ADD_LEVEL after.
			int currTransLv = (int)(NConstantsCS.Restriction.MaxCardLevel + (m_CardInst.m_CardTranscendence * NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL));
			int nextTransLv = (int)(NConstantsCS.Restriction.MaxCardLevel + ((m_CardInst.m_CardTranscendence + 1) * NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL));

			if (null != m_txbeforeOverLv) {
				m_txbeforeOverLv.text = currTransLv.ToString();
			}

			if (null != m_txafterOverLv) {
				m_txafterOverLv.text = nextTransLv.ToString();
			}

		}

        if (null != m_BtnTranscendence)
        {
            // Enabled unconditionally; the checks happen when NTranscendManager.Transcend is
            // called.
            m_BtnTranscendence.isEnabled = true;
        }

        if (null != m_txGoldPrice) {
			// The price depends only on the current transcendence count.
			m_txGoldPrice.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(GetNeedGold()));
		}
    }

	/// <summary>
	/// Looks up the gold price by the current transcendence count; used by the label and by
	/// NTranscendManager before sending.
	/// </summary>
	public int GetNeedGold() {
		return NDataManager.GetPricePriceHeroTranscendenceGold(m_CardInst.m_CardTranscendence);
	}

    /// <summary>
    /// Deselects the previous material in the inventory list by its guid, then fills the slot from
    /// info, or clears it when info is null, and refreshes the labels.
    /// </summary>
    public void SetMaterialCard(NUpdateCardInstInfo info)
    {
        if (null == m_MaterialCard) {
            return;
        }

        if (null != m_MaterialCard.Card_Inst &&
            null != NHeroDeckInvenGui.sm_Instance)
        {
            NUpdateCardInstInfo card_info = NHeroDeckInvenGui.sm_Instance.FindCharCardGui(m_MaterialCard.Card_Inst.m_CardGuid);
            if (null != card_info)
            {
                card_info.SetSelected(false, true);
            }
        }

        if (null != info)
        {
            m_MaterialCard.gameObject.SetActive(true);
            m_MaterialCard.Card_Inst = info.Card_Inst;

            if (null != m_NoneCardMaterial)
            {
                m_NoneCardMaterial.SetActive(false);
            }
        } else {
            m_MaterialCard.Card_Inst = null;
            m_MaterialCard.gameObject.SetActive(false);

            if (null != m_NoneCardMaterial)
            {
                m_NoneCardMaterial.SetActive(true);
            }
        }
		UpdateGui();

        // bCheck is true only while a material card is chosen; the stone widget follows it.
        bool bCheck = (null != m_MaterialCard.Card_Inst);
        if ( null != m_NeedTranscendItem)
        {
            if ( m_NeedTranscendItem.gameObject.activeSelf != bCheck )
            {
                // 1개 이상 선택되었을때 보이게
                m_NeedTranscendItem.gameObject.SetActive(bCheck);
            }

            // 초기값 바인딩
            if( bCheck && null == m_NeedTranscendItem.Item_Data)
            {
                if (null != NDataManager.sm_Instance)
                {
                    m_NeedTranscendItem.Item_Data = NDataManager.sm_Instance.FindItemDataByType(NItemType.TranscendenceStone);
                }
            }
        }

        if (bCheck)
        {
            int nItemCount = 0;
            // Unity's implicit bool test, so a destroyed inventory counts as absent and the held
            // count stays 0.
            if (NItemInven.sm_Instance)
			{
                nItemCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(NItemType.TranscendenceStone);
			}

			if (m_lbNeedTranscendItemCnt)
			{
				int needStoneCnt = NeedTransStoneCnt; // 필요한 카드 각성석 개수
				// The shown count is capped at the need: 5 held with 2 needed shows "2/2", and 1
				// held shows "1/2".
				if (nItemCount > needStoneCnt)
				{
					m_lbNeedTranscendItemCnt.text = string.Format("{0}/{1}", needStoneCnt, needStoneCnt);
				}
				else
				{
					m_lbNeedTranscendItemCnt.text = string.Format("{0}/{1}", nItemCount, needStoneCnt);
				}
			}

			if (m_lbHaveTranscendItemCnt)
			{
				// This label always shows the full held count.
				m_lbHaveTranscendItemCnt.text = string.Format(NUtil.Localize("Label_Enhance_KeepItem"), nItemCount);
			}
        }
    }

	/// <summary>
	/// True only when both slots hold the very same card instance object.
	/// </summary>
	public bool IsSameMaterialCard(NUpdateCardInstInfo info)
	{
		if (m_MaterialCard == null || info == null) {
			return false;
		}

		if (m_MaterialCard.Card_Inst == info.Card_Inst) {
			return true;
		}

		return false;
	}

	public void OnClick_Back()
	{
		// Does nothing when the manager is absent.
		if (null != NTranscendManager.sm_Instance)
		{
			NTranscendManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

    public void OnClick_Transcend()
    {
        if (null != NTranscendManager.sm_Instance)
        {
            NTranscendManager.sm_Instance.Transcend();
        }
    }

    public void OnClick_Help()
    {
        // Help only opens a notice box with a fixed message.
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_ComingSoon"), null);
    }
}
