/*
 * Lets the player pick one item from the candidates in the chance table of the post attachment
 * held by NPostInven, then confirms the pick and sends it to the session. Start builds a preview
 * object from m_objInfoPrefab, fills the candidate rows through UpdateGui and AddItemInfo, and
 * then relabels the texts if the first candidate was a reborn material. SetSelectItem, given a
 * row, highlights it, writes its list position into NPostInven.m_SelectIdx and refreshes the
 * preview and the buff rows through SetChoiseItemInfo. OnClick_Select and GetPeriodItem send that
 * position with the held post instance, and OnNotify_Close clears both values afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPostItemChoiceGui : NAddScrollViewItem
{
    /// <summary>
    /// Set in Awake to the most recently awakened window and set back to null in OnDestroy.
    /// </summary>
    public static NPostItemChoiceGui sm_Instance = null;

    /// <summary>
    /// Second scroll view, separate from the candidate rows this class holds itself; it lists the
    /// buff and skill description rows of the chosen candidate and is cleared on each selection
    /// change.
    /// </summary>
    public NAddScrollViewItem mItemBuffListView = null;

    public UILabel m_TxNotice = null;
    public GameObject m_spNoneSelect = null;
    public UILabel m_TxTitle = null;
    public UILabel m_TxItemDesc = null;
    public UILabel m_TxItemSelect = null;
    public UILabel m_TxItemSelectWant = null;
    public UILabel m_TxBtnItemSelect = null;
    [HideInInspector]
    public NUpdateItemInfo m_SelectItem = null;
    [HideInInspector]
    public GameObject m_spSelect = null;
    [HideInInspector]
    protected NUpdateItemInfo m_SelectItemInfo = null;
    public GameObject m_wgInfoBase = null;
    public GameObject m_objInfoPrefab = null;
    /// <summary>
    /// Takes the item type of the first candidate that AddItemInfo finds in the item data and keeps
    /// it; Start reads it to pick the label set.
    /// </summary>
    private NItemType m_ItemType = NItemType.None;
    [HideInInspector]
    public List<NUpdateItemInfo> m_ChoiseList = new List<NUpdateItemInfo>();

    public void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // The preview object is created only when both the parent and the prefab are assigned;
        // otherwise m_spSelect and m_SelectItemInfo stay null.
        if (m_wgInfoBase != null && m_objInfoPrefab != null)
        {
            m_spSelect = NGUITools.AddChild(m_wgInfoBase, m_objInfoPrefab);
            if (m_spSelect != null)
            {
                m_SelectItemInfo = m_spSelect.GetComponent<NUpdateItemInfo>();
            }
        }

        if (mItemBuffListView != null)
        {
            mItemBuffListView.ClearScrollView();
        }

        if (m_spNoneSelect != null) m_spNoneSelect.SetActive(true);
        if (m_spSelect != null) m_spSelect.SetActive(false);
        if (m_TxNotice != null) m_TxNotice.gameObject.SetActive(false);
        if(m_TxItemDesc != null) m_TxItemDesc.gameObject.SetActive(false);
        if(m_TxItemDesc != null) m_TxItemDesc.text = NUtil.Localize("Item_Ticket_ItemLottery");
        if(m_TxTitle != null) m_TxTitle.text = NUtil.Localize("Item_Ticket_ItemLottery");
        if(m_TxItemSelect != null) m_TxItemSelect.text = NUtil.Localize("Period_Choice_SelectItem");
        if(m_TxItemSelectWant != null) m_TxItemSelectWant.text = NUtil.Localize("Period_Choice_ChoiceItemPlease");
        if(m_TxBtnItemSelect != null) m_TxBtnItemSelect.text = NUtil.Localize("Label_Item_EquSelect_Btn");

        // UpdateGui has to run before the type check below, because only AddItemInfo sets
        // m_ItemType; SetChoiseItemInfo(null) then shows the empty state and hides the notice.
        UpdateGui();
        SetChoiseItemInfo(null);

        //영혼석 문구 변경
        if ((m_ItemType == NItemType.Weapon)
            || (m_ItemType == NItemType.Armor) 
            || (m_ItemType == NItemType.Gloves) 
            || (m_ItemType == NItemType.Shose) 
            || (m_ItemType == NItemType.Ring) 
            || (m_ItemType == NItemType.Necklace))
        {
            // 장비
        }
        else if (m_ItemType == NItemType.RebornMaterial)
        {
            // Reborn-material candidates replace the title, help, list heading and button texts
            // set above, while equipment types keep the default lottery texts.
            if (m_TxTitle != null) m_TxTitle.text = NUtil.Localize("Label_Item_SoulstoneSelect");
            if (m_TxItemSelect != null) m_TxItemSelect.text = NUtil.Localize("Label_Item_SoulstoneSelect_Help");
            if (m_TxItemSelectWant != null) m_TxItemSelectWant.text = NUtil.Localize("Label_Item_SoulstoneSelect_List");
            if (m_TxBtnItemSelect != null) m_TxBtnItemSelect.text = NUtil.Localize("Label_Item_SoulstoneSelect_Btn");
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (mItemBuffListView != null)
        {
            mItemBuffListView.ClearScrollView();
        }

        sm_Instance = null;
    }

    public override void OnNotify_Close()
    {
        base.OnNotify_Close();

        // Forgets the post and the chosen index held on NPostInven, so the next window does not
        // start from an old selection.
        if (NPostInven.sm_Instance)
        {
            NPostInven.sm_Instance.m_PostInstanace = null;
            NPostInven.sm_Instance.m_SelectIdx = -1;
        }
    }

    /// <summary>
    /// Stores the post in both NPostInven slots; UpdateGui and SetChoiseItemInfo read
    /// m_PostInstanace to find the chance table and the attachment type. The yield only waits for
    /// the end of the current frame.
    /// </summary>
    public IEnumerator UpdateGuiCo(NPostInstance inst)
    {
        if (NPostInven.sm_Instance != null)
        {
            NPostInven.sm_Instance.m_Send_TakeInstance = inst;
            NPostInven.sm_Instance.m_PostInstanace = inst;
        }

        yield return new WaitForEndOfFrame();
    }

    public void UpdateGui()
    {
        bool isShowSelect = false;
        // Here isShowSelect means "show the none-select marker", the reverse of its meaning in
        // SetChoiseItemInfo.
        if (m_SelectItem == null)
            isShowSelect = true;

        m_spNoneSelect.SetActive(isShowSelect);
        m_spSelect.SetActive(!isShowSelect);

        // Starts empty so that, when no chance table is found, the loops below add nothing.
        List<NChanceTable.NChanceInfo> chanceInfo = new List<NChanceTable.NChanceInfo>();
        NChanceTable chance = null;
        if (NPostInven.sm_Instance != null)
        {
            // Lookup path: the attached item's data gives m_ChanceId, the chance table lists info
            // nodes, each node lists data ids, and each id resolves to a chance-table data entry
            // whose m_DataList holds the candidates.
            chance = NDataManager.sm_Instance.FindChanceTable(NPostInven.sm_Instance.m_PostInstanace.m_PostAttachItem.ItemData.m_ChanceId);
        }
        if (chance != null)
            chanceInfo = chance.m_ChanceInfoList;

        for (int i = 0; i < chanceInfo.Count; i++)
        {
            NChanceTable.NChanceInfo node = chanceInfo[i];
            if (node == null)
                continue;

            List<NChanceTable.NChanceInfoData> data_info = node.m_ChanceInfoData;
            if (data_info != null && data_info.Count > 0)
            {
                for (int a = 0; a < data_info.Count; a++)
                {
                    NChanceTable.NChanceInfoData distData = data_info[a];
                    if (distData == null)
                        continue;

                    NChanceTableData chanceData = NDataManager.sm_Instance.FindChanceTableData(distData.m_DataId);

                    if (chanceData != null && chanceData.m_DataList != null && chanceData.m_DataList.Count > 0)
                    {
                        for (int b = 0; b < chanceData.m_DataList.Count; b++)
                        {
                            // Candidates that repeat across nodes are dropped inside AddItemInfo,
                            // so each item index appears once in the list.
                            AddItemInfo(chanceData.m_DataList[b]);
                        }
                    }
                }
            }
        }
    }

    public void SetChoiseItemInfo(NUpdateItemInfo data)
    {
        bool isShowSelect = false;
        if(data != null)
            isShowSelect = true;

        // Here isShowSelect is true when a row is given, so the preview is shown and the
        // none-select marker hidden.
        m_spNoneSelect.SetActive(!isShowSelect);
        m_spSelect.SetActive(isShowSelect);
        m_SelectItem = data;
        var itemInst = (data != null) ? data.Item_Inst : null;
        var itemData = itemInst != null ? itemInst.ItemData : null;

        if (m_SelectItem != null)
        {
            if (m_SelectItemInfo != null)
            {
                // The preview mirrors the row's count display, either a fixed item count or a
                // range prefix text, copied together with the item itself.
                m_SelectItemInfo.PrefixCount = m_SelectItem.PrefixCount;
                m_SelectItemInfo.m_CountType = m_SelectItem.m_CountType;
                m_SelectItemInfo.Item_Inst = m_SelectItem.Item_Inst;
            }
        }
        else
        {
            if (m_SelectItemInfo != null)
            {
                m_SelectItemInfo.Item_Inst = null;
            }
        }

        if (mItemBuffListView != null)
        {
            // Old rows are removed before each fill, so changing the selection does not stack buff
            // or skill rows.
            mItemBuffListView.ClearScrollView();

            if (itemData != null)
            {
                // Non-material items get one option row per buff and hide the free text; materials
                // show only the free text.
                if (itemData.IsMaterial() == false)
                {
                    if (m_TxItemDesc != null)
                        m_TxItemDesc.gameObject.SetActive(false);

                    if(m_TxItemDesc != null)
                        m_TxItemDesc.text = string.Empty;

                    if (itemData.m_BuffList != null)
                    {
                        foreach (NBuffData buffData in itemData.m_BuffList)
                        {
                            GameObject buffDescItem = mItemBuffListView.AddItemSelf();
                            if (buffDescItem != null)
                            {
                                NItemOptDescGui optDescGui = buffDescItem.GetComponent<NItemOptDescGui>();
                                if (optDescGui != null)
                                {
                                    // Each buff row is filled by its own coroutine started on this
                                    // component, so its text can appear after this method has
                                    // returned.
                                    StartCoroutine(optDescGui.UpdateItemOptDescGuiCo(buffData, 1.0f, 0, 0, 1, 0));
                                }
                            }
                        }
                    }

                    mItemBuffListView.ResetPosition();
                }
                else
                {
                    if (m_TxItemDesc != null)
                        m_TxItemDesc.gameObject.SetActive(true);

                    // Devil crystals show their skill description, called with 1, instead of the
                    // item's description text.
                    if (itemData.IsDevilCrystal)
                    {
                        if (itemData.m_SkillData != null && m_TxItemDesc != null)
                            m_TxItemDesc.text = itemData.m_SkillData.GetSkillDesc(null, 1);
                    }
                    else
                    {
                        if (m_TxItemDesc != null)
                            m_TxItemDesc.text = itemData.GetItemDescNS();
                    }
                }
            }
        }

        // 스킬
        if (itemData != null && itemData.m_SkillData != null)
        {
            // The three excluded types get no extra skill row; any other item with skill data gets
            // one more row after its buff rows, with the description built for optAbil 1.
            if (itemData.m_ItemType != NItemType.DevilCrystal && 
                itemData.m_ItemType != NItemType.Material && 
                itemData.m_ItemType != NItemType.RebornMaterial)
            {
                GameObject skillDescItem = mItemBuffListView.AddItemSelf();
                if (skillDescItem != null)
                {
                    int optAbil = 1;
                    skillDescItem.SetActive(true);
                    NItemOptDescGui optDescGui = skillDescItem.GetComponent<NItemOptDescGui>();
                    if (optDescGui != null)
                    {
                        if (optDescGui.m_txItemOptDesc != null)
                        {
                            optDescGui.m_txItemOptDesc.text = itemData.m_SkillData.GetSkillDesc(null, optAbil);
                        }
                    }
                }
            }
        }

        if (m_TxNotice != null)
        {
            // The notice is hidden first; for a PeriodChoiceItemLottery attachment it is shown
            // whenever an item is chosen, and only weapons, armor pieces and accessories rewrite
            // its text.
            m_TxNotice.gameObject.SetActive(false);
            //기간제 아이템 선택권 텍스트 변경
            if (NPostInven.sm_Instance.m_PostInstanace.m_PostAttachItem.GetItemType() == NItemType.PeriodChoiceItemLottery)
            {
                // Integer division by 60 and then by 24: a constant of 43200 gives 720 and then
                // 30, and remainders are dropped, so 1500 gives 25 and then 1.
                int PeriodDay = (NConstantsCS.RemovePeriodDefine.ChoiceItemLotteryPeriod / 60 / 24);
                if (itemData != null)
                {
                    m_TxNotice.gameObject.SetActive(true);

                    switch (itemData.m_ItemType)
                    {
                        case NItemType.Weapon:
                            // PeriodDay fills {0} and the localized category name fills {1} of the
                            // Label_PeriodChoice pattern.
                            m_TxNotice.text = string.Format(NUtil.Localize("Label_PeriodChoice"), PeriodDay, NUtil.Localize("Label_Item_Category_Weapon"));
                            break;
                        case NItemType.Armor:
                        case NItemType.Gloves:
                        case NItemType.Shose:
                            m_TxNotice.text = string.Format(NUtil.Localize("Label_PeriodChoice"), PeriodDay, NUtil.Localize("Label_Item_Category_Armors"));
                            break;
                        case NItemType.Ring:
                        case NItemType.Necklace:
                            m_TxNotice.text = string.Format(NUtil.Localize("Label_PeriodChoice"), PeriodDay, NUtil.Localize("Label_Item_Category_Accessory"));
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    public void OnClick_Select()
    {
        // Needs a chosen row; the yes button refers to GetPeriodItem by its name as a string, so
        // renaming that method means updating this string too.
        if (null != m_SelectItem && NItemInven.sm_Instance != null)
        {
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("PERIOD_ITEM_CHOICE"), new NEventDelegate(this, "GetPeriodItem"), null);
        }
    }

    public void GetPeriodItem()
    {
        if (NPostInven.sm_Instance != null)
        {
            // The post and the index are read here before OnNotify_Close clears them; swapping the
            // two steps would pass the cleared values.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostTakelottery(NPostInven.sm_Instance.m_PostInstanace,
                                                                              (byte)NPostInven.sm_Instance.m_SelectIdx,
                                                                              true));
        }
        OnNotify_Close();
    }

    public void AddItemInfo(NChanceTableDataInfo data_info )
    {
        // Ids of zero or less are ignored.
        if (data_info == null || data_info.m_DataID <= 0) return;

        // Skips an item index already present in m_ChoiseList.
        if (m_ChoiseList.Find(item => 
            item.Item_Inst != null && item.Item_Inst.GetItemIndex() == data_info.m_DataID) != null) 
            return;

        if (NDataManager.sm_Instance != null)
        {
            NItemData data = NDataManager.sm_Instance.FindItemData(data_info.m_DataID);
            if(data != null)
            {
                GameObject addObject = AddItemSelf();
                if (addObject == null)
                {
                    Debug.Log("Not Find Object");
                }
                else
                {
                    NUpdateItemInfo updateGui = addObject.GetComponent<NUpdateItemInfo>();
                    if(updateGui != null)
                    {
                        NItemInstance clone_item = new NItemInstance(data);
                        updateGui.IsPostCheck = true;

                        // Equal bounds show a plain count, e.g. min 3 and max 3 set m_ItemCount to
                        // 3; otherwise the row shows a range such as "x1~5" for min 1 and max 5,
                        // or "1~5" without the x mark, and the item keeps its default count.
                        if (data_info.m_Min == data_info.m_Max)
                        {
                            updateGui.m_CountType = NUpdateItemInfo.CountPrintType.MoreOne;
                            clone_item.m_ItemCount = (ushort)data_info.m_Min;
                        }
                        else
                        {
                            updateGui.m_CountType = NUpdateItemInfo.CountPrintType.Prefix;
                            if (updateGui.m_IsXmark)
                                updateGui.PrefixCount = string.Format("x{0}~{1}", data_info.m_Min, data_info.m_Max);
                            else
                                updateGui.PrefixCount = string.Format("{0}~{1}", data_info.m_Min, data_info.m_Max);
                        }

                        updateGui.Item_Inst = clone_item;
                        m_ChoiseList.Add(updateGui);
                    }
                }

                // The type is taken from the first item found in the item data, even if no row
                // could be created for it, and later candidates do not change it.
                if (m_ItemType == NItemType.None)
                    m_ItemType = data.m_ItemType;
            }

            ResetPosition();
        }
    }

    public void SetSelectItem(NUpdateItemInfo data)
    {
        if (data == null || data.Item_Inst == null)
            return;

        if (m_ChoiseList != null)
        {
            // m_SelectItem is set even when no entry matches; then every row is unhighlighted and
            // m_SelectIdx keeps its previous value.
            m_SelectItem = data;

            for (int i = 0; i < m_ChoiseList.Count; ++i)
            {
                bool isSelected = false;
                // Rows match by item index, not by object; entries added only through AddItemInfo
                // have distinct indices, so one row at most is highlighted.
                if (m_ChoiseList[i].Item_Inst != null &&
                    data.Item_Inst.GetItemIndex() == m_ChoiseList[i].Item_Inst.GetItemIndex())
                {
                    isSelected = true;
                    if (NPostInven.sm_Instance)
                        NPostInven.sm_Instance.m_SelectIdx = i;
                }
                else
                {
                    isSelected = false;
                }

                m_ChoiseList[i].SetSelected(isSelected);
            }
        }

        if (m_SelectItem != null)
        {
            SetChoiseItemInfo(m_SelectItem);
        }
    }
}
