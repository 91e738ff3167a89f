/*
 * Shows an item-information dialog with one item alone, or beside a second item found through the
 * selected card's guid and the item's type. UpdateGui decides which instance goes to the Equip
 * side and which to the Comp side. It clones an item-info child under each side's parent and wires
 * that child to the side's widgets. It then sets button states from the item's kind flags and
 * finishes with UpdateItemLock and UpdateCompareInfo. UpdateCompareInfo merges buff totals built
 * by GetBuffCompare into two grids, one for elemental resistances and one for all other buffs. The
 * sell, period-unlock and swap handlers act on the two stored instances, and a static field points
 * at the live dialog between Awake and OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPanelItemInfoComparisonDlgGui : NPanelItemInfoBaseGui
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no dialog is alive.
    /// </summary>
    public static NPanelItemInfoComparisonDlgGui sm_NPanelItemInfoComparisonDlgGui;

    /// <summary>
    /// Prefab that UpdateGui clones under m_Parent_Equip and m_Parent_Comp; the NUpdateItemInfo
    /// component on each clone becomes m_UpdateItemInfo_Equip or m_UpdateItemInfo_Comp.
    /// </summary>
    public GameObject m_ItemInfoObject;
    public UIGrid m_UIGrid;

    [HideInInspector]
    public NItemInstance m_Item_Equip;
    [HideInInspector]
    public NItemInstance m_Item_Comp;

    [HideInInspector]
    public NUpdateItemInfo m_UpdateItemInfo_Equip;
    public GameObject m_EquipRoot;
    public GameObject m_Parent_Equip;
    public NAddScrollViewItem m_AScroll_Equip;
    public UITable m_TableOption_Equip;
    public UIScrollView m_ScrollViewOption_Equip;
    public GameObject m_PrefabOption_Equip;
    public UILabel m_Name_Equip;
    public UILabel m_SellPrice_Equip;
    public UISprite m_Lock_Equip;
    public UISprite m_UnLock_Equip;
    /// <summary>
    /// Shown only while the Equip-side item can be locked, which is the same condition that allows
    /// the lock or unlock sprite to appear.
    /// </summary>
    public GameObject m_LockUnlockEffect;
    public UILabel m_PriodTimer_Equip;
    public GameObject m_PriodCover_Equip;
    public GameObject m_PriodFrame_Equip;
    public UILabel m_Desc_Equip;

    [HideInInspector]
    public NUpdateItemInfo m_UpdateItemInfo_Comp;
    public GameObject m_CompRoot;
    public GameObject m_Parent_Comp;
    public NAddScrollViewItem m_AScroll_Comp;
    public UITable m_TableOption_Comp;
    public UIScrollView m_ScrollViewOption_Comp;
    public GameObject m_PrefabOption_Comp;
    public UILabel m_Name_Comp;
    public UILabel m_SellPrice_Comp;
    public UISprite m_Lock_Comp;
    public UISprite m_UnLock_Comp;
    public UILabel m_PriodTimer_Comp;
    public GameObject m_PriodCover_Comp;
    public GameObject m_PriodFrame_Comp;
    public UILabel m_Desc_Comp;

    /// <summary>
    /// These buttons are configured only from m_Item_Equip; nothing in UpdateGui looks at the Comp
    /// item when setting them.
    /// </summary>
    public UIButton m_btnCombine;
    public UIButton m_btnEnhance;
    public UIButton m_btnAwaken;
    public UIButton m_btnSell;
    public UIButton m_btnEquip;
    public UIButton m_btnUnEquip;
    public UIButton m_btnCollect;

    public UILabel m_TxEquipLabel;
    public UILabel m_TxUnEquipLabel;

    public UISprite m_SpEquip;
    public UISprite m_SpUnEquip;

    public UISprite m_SpDevil;
    public UISprite m_SpUnDevil;

    /// <summary>
    /// Grid1 receives every compared buff except the six elemental resistances, which go to Grid2;
    /// each grid has its own scroll view, reset after filling.
    /// </summary>
    public UIScrollView m_CompareScrollView1;
    public UIGrid m_CompareGrid1;
    public UIScrollView m_CompareScrollView2;
    public UIGrid m_CompareGrid2;

    /// <summary>
    /// Row prefab for the compare grids; it is only instantiated when a grid has no inactive
    /// NCompareBuffObjGui child left to reuse.
    /// </summary>
    public GameObject m_BuffDetail;

    public override void Awake()
    {
        base.Awake();

        // Registers after base.Awake so the static reference appears only once base setup has run.
        sm_NPanelItemInfoComparisonDlgGui = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Cleared after base teardown so nothing reaches a destroyed dialog through the static
        // field.
        sm_NPanelItemInfoComparisonDlgGui = null;
    }

    // 아이템 잠금
    public override void UpdateItemLock()
    {
        // A missing Equip item counts as unlocked.
        bool lock_1 = (m_Item_Equip != null) ? m_Item_Equip.IsLock : false;
        // Locking is possible unless the item carries a non-empty m_EquipCardGuid; a null item
        // also counts as lockable, so a worn item hides both the lock and the unlock sprite.
        bool isPossibleLock_1 = (m_Item_Equip != null && !string.IsNullOrEmpty(m_Item_Equip.m_EquipCardGuid)) ? false : true;

        if (m_Lock_Equip != null) m_Lock_Equip.gameObject.SetActive(lock_1 && isPossibleLock_1);
        if (m_UnLock_Equip != null) m_UnLock_Equip.gameObject.SetActive(!lock_1 && isPossibleLock_1);
        if (m_LockUnlockEffect != null) m_LockUnlockEffect.SetActive(isPossibleLock_1);

        if (m_UpdateItemInfo_Equip != null)
            m_UpdateItemInfo_Equip.UpdateItemLock();

        // The Comp side has no m_EquipCardGuid check, because UpdateGui only fills m_Item_Comp
        // with an item whose m_EquipCardGuid is empty.
        bool lock_2 = (m_Item_Comp != null) ? m_Item_Comp.IsLock : false;

        if (m_Lock_Comp != null) m_Lock_Comp.gameObject.SetActive(lock_2);
        if (m_UnLock_Comp != null) m_UnLock_Comp.gameObject.SetActive(!lock_2);

        if (m_UpdateItemInfo_Comp != null)
            m_UpdateItemInfo_Comp.UpdateItemLock();
    }

    // 기간제 표시
    public override void UpdatePriodTime()
    {
        // Each side is handled on its own; a null item returns early and leaves that side's timer,
        // cover and frame exactly as they were.
        UpdatePriodTime(m_Item_Equip, m_PriodTimer_Equip, m_PriodCover_Equip, m_PriodFrame_Equip);
        UpdatePriodTime(m_Item_Comp, m_PriodTimer_Comp, m_PriodCover_Comp, m_PriodFrame_Comp);
    }

    /// <summary>
    /// Asks each cloned item-info child to refresh itself through ReflashItem, instead of setting
    /// the dialog's own timer widgets.
    /// </summary>
    public void RefreshPriodTime()
    {
        if (m_UpdateItemInfo_Equip != null)
            m_UpdateItemInfo_Equip.ReflashItem();

        if (m_UpdateItemInfo_Comp != null)
            m_UpdateItemInfo_Comp.ReflashItem();
    }

    private void UpdatePriodTime(NItemInstance inst, UILabel timer, GameObject cover, GameObject frame)
    {
        if (inst == null)
            return;

        // The frame is hidden first and turned back on only for an expired period item further
        // down.
        if (frame != null) frame.SetActive(false);

        double spanSeconds = inst.GetPeriodSpareTimeSeconds();
        // Any positive remaining time counts as an active period; zero or negative falls through
        // to the expiry check.
        bool lock_2 = (spanSeconds > 0) ? true : false;

        if (lock_2)
        {
            string strTime = string.Empty;
            TimeSpan span = inst.GetPeriodSpareTimeSpan();
            // Shows the two largest units that are nonzero; for example 1 day 5 hours uses
            // Fomat_Time_D_H with (1, 5), and 0 hours 3 minutes 20 seconds uses Fomat_Time_M_S
            // with (3, 20). Under one whole second, strTime stays empty.
            if (span.Days > 0)
            {
                strTime = string.Format(NUtil.Localize("Fomat_Time_D_H"), span.Days, span.Hours);
            }
            else if (span.Hours > 0)
            {
                strTime = string.Format(NUtil.Localize("Fomat_Time_H_M"), span.Hours, span.Minutes);
            }
            else if (span.Minutes > 0)
            {
                strTime = string.Format(NUtil.Localize("Fomat_Time_M_S"), span.Minutes, span.Seconds);
            }
            else if (span.Seconds > 0)
            {
                strTime = string.Format(NUtil.Localize("Fomat_Time_S"), span.Seconds);
            }

            // Unity's implicit bool check, so a destroyed label counts as missing as well as a
            // null one.
            if (timer)
            {
                // The localized period caption and the formatted time are written on two lines.
                timer.text = string.Format("{0}\n{1}", NUtil.Localize("Fomat_PeriodTime"), strTime);
            }
        }
        else if (inst.GetPeriodCheck())
        {
            // There is no time left but the item is a period item, so it has expired: the frame is
            // shown and the cover stays hidden.
            if (frame != null) frame.SetActive(true);

            // 기간제인경우 만료표기
            lock_2 = false;
        }

        // The cover is visible only while time remains; it is hidden for expired items and for
        // items without a period.
        if (cover != null) cover.SetActive(lock_2);
    }

    public void UpdateGui(NItemInstance inst)
    {
        // A null item closes the dialog instead of showing an empty one.
        if (inst == null)
        {
            OnClick_Close();
            return;
        }

        m_Item_Comp = null;

        // 기존 정보를 무장하고 있는 경우.
        if (string.IsNullOrEmpty(inst.m_EquipCardGuid) == false)
        {
            // An item that already has an m_EquipCardGuid is shown alone on the Equip side.
            m_Item_Equip = inst;
        }
        else
        {
            if (NItemInven.sm_Instance != null)
            {
                // Looks for an item matching the session's selected card guid and the passed
                // item's type; if one is found, the passed item moves to the Comp side.
                m_Item_Equip = NItemInven.sm_Instance.FindItemByEquipType(NSession.sm_Session.SelectCardGuid, inst.GetItemType());
            }

            if (m_Item_Equip != null)
            {
                // 착용하고 있는 아이템이 있으니 비교 정보를 할당해준다.
                m_Item_Comp = inst;
            }
            else
            {
                // 착용하고 있지 않으니, 일단 거기다 넣어버리고
                m_Item_Equip = inst;
            }
        }

        bool c_equip = (m_Item_Equip != null) ? true : false;
        bool c_comp = (m_Item_Comp != null) ? true : false;

        if (m_ItemInfoObject != null)
        {
            if (c_equip && m_Parent_Equip != null)
            {
                // Clones the info prefab as a child of the side's parent; the result is kept only
                // when the clone carries an NUpdateItemInfo.
                GameObject item_info_equip = NGUITools.AddChild(m_Parent_Equip, m_ItemInfoObject);
                if (item_info_equip != null)
                {
                    m_UpdateItemInfo_Equip = item_info_equip.GetComponent<NUpdateItemInfo>();
                }
            }

            if (c_comp && m_Parent_Comp != null)
            {
                GameObject item_info_comp = NGUITools.AddChild(m_Parent_Comp, m_ItemInfoObject);
                if (item_info_comp != null)
                {
                    m_UpdateItemInfo_Comp = item_info_comp.GetComponent<NUpdateItemInfo>();
                }
            }
        }

        // The Comp root stays hidden whenever only one item is shown.
        if (m_EquipRoot != null) m_EquipRoot.SetActive(c_equip);
        if (m_CompRoot != null) m_CompRoot.SetActive(c_comp);

        if (m_UpdateItemInfo_Equip != null)
        {
            // Gives the Equip child this side's option table, scroll view, option prefab, price
            // and description labels, then assigns Item_Inst last, after the widgets.
            m_UpdateItemInfo_Equip.m_TableOption = m_TableOption_Equip;
            m_UpdateItemInfo_Equip.m_ScrollViewOption = m_ScrollViewOption_Equip;
            m_UpdateItemInfo_Equip.m_PrefabOption = m_PrefabOption_Equip;
            m_UpdateItemInfo_Equip.m_TxSellPrice = m_SellPrice_Equip;
            m_UpdateItemInfo_Equip.m_TxItemSkillDesc = m_Desc_Equip;
            m_UpdateItemInfo_Equip.Item_Inst = m_Item_Equip;
        }

        if (m_UpdateItemInfo_Comp != null)
        {
            m_UpdateItemInfo_Comp.m_TableOption = m_TableOption_Comp;
            m_UpdateItemInfo_Comp.m_ScrollViewOption = m_ScrollViewOption_Comp;
            m_UpdateItemInfo_Comp.m_PrefabOption = m_PrefabOption_Comp;
            m_UpdateItemInfo_Comp.m_TxSellPrice = m_SellPrice_Comp;
            m_UpdateItemInfo_Comp.m_TxItemSkillDesc = m_Desc_Comp;
            m_UpdateItemInfo_Comp.Item_Inst = m_Item_Comp;
        }

        // The Comp name is set here; the Equip name is set inside the m_Item_Equip block below.
        if (m_Item_Comp != null && m_Name_Comp != null)
        {
            m_Name_Comp.text = m_Item_Comp.GetItemName();
        }

        // Repositions after the roots are toggled so the layout matches which sides are visible.
        if (m_UIGrid != null)
            m_UIGrid.Reposition();


        if (m_Item_Equip != null)
        {
            //무장할수있는 아이템인지 확인.
            bool isEquipCard = false;
            if (NCardTroopInven.sm_Instance != null)
            {
                // isEquipCard decides between the equip and unequip buttons and disables selling.
                isEquipCard = NCardTroopInven.sm_Instance.IsEquipItem(m_Item_Equip);
            }

            //무장할수있는지확인
            bool isEquipPermission = true;

            //무장할수있는 아이템인가
            bool isEquipItem = m_Item_Equip.IsEquipmentItem() || m_Item_Equip.IsDevilCrystal();
            bool isCollectItem = m_Item_Equip.IsMaterial();

            //조합할수있는 재료인가
            bool isCombineItem = isEquipItem;

            //강화할수있는 재료인가
            bool isEnhanceItem = (!m_Item_Equip.IsEnhanceMaterial()) ||
                                (!m_Item_Equip.IsDevilCrystal() && !m_Item_Equip.IsRuneItem() && !m_Item_Equip.IsWealthItem() && !m_Item_Equip.IsMaterial());

            //도감에 등록할수있는 아이템인가
            bool isMaterialItem = true;

            // isEnhanceItem only drives the combine button below; it is false only for an enhance
            // material that is also a devil crystal, rune, wealth item or material, and any item
            // of type Material is forced back to true.
            if (m_Item_Equip.GetItemType() == NItemType.Material)
                isEnhanceItem = true;

            // Inventory-extend items, information boxes, reborn tickets and account-exp items
            // always leave the combine button disabled.
            if (m_Item_Equip.IsInvenExtend() || m_Item_Equip.IsInformationBox() ||
                m_Item_Equip.IsRebornTicket || m_Item_Equip.IsAccountExpItem())
            {
                isEnhanceItem = false;
            }

            if (m_Name_Equip != null)
            {
                m_Name_Equip.text = m_Item_Equip.GetItemName();
            }

            if (m_btnEquip)
            {
                // Enabled for equipment and devil crystals, and shown only when the item is not on
                // a card.
                m_btnEquip.isEnabled = (isEquipItem && isEquipPermission);
                m_btnEquip.gameObject.SetActive(!isEquipCard);

                // 착용버튼(+추가버튼)
                if (m_Item_Equip.IsMaterial() || m_Item_Equip.IsInvenExtend() || m_Item_Equip.IsInformationBox() || m_Item_Equip.IsRebornTicket ||
                    m_Item_Equip.IsAccountExpItem())
                {
                    m_btnEquip.gameObject.SetActive(false);
                }
            }

            if (m_btnUnEquip)
            {
                m_btnUnEquip.isEnabled = (isEquipItem && isEquipPermission);
                // Shown only when the item is on a card; enhance materials are hidden as well, in
                // addition to the kinds hidden for the equip button.
                m_btnUnEquip.gameObject.SetActive(isEquipCard);

                // 해제버튼
                if (m_Item_Equip.IsEnhanceMaterial() || m_Item_Equip.IsMaterial() || m_Item_Equip.IsInvenExtend() || m_Item_Equip.IsInformationBox() ||
                    m_Item_Equip.IsRebornTicket || m_Item_Equip.IsAccountExpItem())
                {
                    m_btnUnEquip.gameObject.SetActive(false);
                }
            }

            if (m_btnCombine)
            {
                // Combine is always made visible here; whether it is usable is decided later from
                // isEnhanceItem.
                m_btnCombine.gameObject.SetActive(true);
            }

            if (m_btnCollect)
            {
                m_btnCollect.gameObject.SetActive(true);
            }

            // Both buttons must be present or neither is touched.
            if (m_btnEnhance && m_btnAwaken)
            {
                bool isEnhance = false;
                bool isEnhanceStatus = false;

                if (isEquipItem)
                {
                    // A devil crystal can be enhanced only while it is on a card and below
                    // MAX_SKILL_LEVEL, and its awaken button stays off.
                    if (m_Item_Equip.IsDevilCrystal()) //V4_00_수정됨 - 스킬 레밸 강화 조건 수정
                    {
                        if (isEquipCard &&
                             m_Item_Equip.GetItemEnhance() < NConstantsCS.SkillDefine.MAX_SKILL_LEVEL)
                        {
                            isEnhance = true; //스킬만 착용한 상태에서 강화버튼 가능
                        }
                    }
                    else
                    {
                        // Other equipment can be enhanced below MAX_ITEM_ENHANCE_LEVEL, and awaken
                        // is always allowed; for example, an item at the max level gets a disabled
                        // enhance button but an enabled awaken button.
                        if (m_Item_Equip.GetItemEnhance() < NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)
                        {
                            isEnhance = true;
                        }
                        isEnhanceStatus = true;
                    }
                }

                // Besides isEnabled, the component's enabled flag and its color state are set
                // below with an immediate SetState, so the button looks the same as its logic.
                m_btnEnhance.isEnabled = isEnhance;
                m_btnAwaken.isEnabled = isEnhanceStatus;

                if (m_btnEnhance != null)
                {
                    if (isEnhance)
                    {
                        m_btnEnhance.enabled = true;
                        m_btnEnhance.SetState(UIButtonColor.State.Normal, true);
                    }
                    else
                    {
                        m_btnEnhance.enabled = false;
                        m_btnEnhance.SetState(UIButtonColor.State.Disabled, true);
                    }
                }

                if (m_btnAwaken != null)
                {
                    if (isEnhanceStatus)
                    {
                        m_btnAwaken.enabled = true;
                        m_btnAwaken.SetState(UIButtonColor.State.Normal, true);
                    }
                    else
                    {
                        m_btnAwaken.enabled = false;
                        m_btnAwaken.SetState(UIButtonColor.State.Disabled, true);
                    }
                }
            }

            if (m_btnCombine)
            {
                // The combine button's state follows isEnhanceItem.
                if (isEnhanceItem)
                {
                    m_btnCombine.enabled = true;
                    m_btnCombine.SetState(UIButtonColor.State.Normal, true);
                }
                else
                {
                    m_btnCombine.enabled = false;
                    m_btnCombine.SetState(UIButtonColor.State.Disabled, true);
                }
            }

            if (m_btnCollect)
            {
                // isMaterialItem is always true here, so the collect button stays shown.
                m_btnCollect.gameObject.SetActive(isMaterialItem);
            }

            if (m_btnSell)
            {
                // An item on a card cannot be sold from this dialog.
                m_btnSell.isEnabled = !isEquipCard;
            }

            // A devil crystal swaps the equip and unequip captions for the contract texts and
            // shows the devil sprites in place of the equip sprites.
            bool isDevil = m_Item_Equip.IsDevilCrystal();

            if (m_TxEquipLabel)
            {
                m_TxEquipLabel.text = isDevil ? NUtil.Localize("Label_Devil_Contract") : NUtil.Localize("Label_Item_Equip");
            }

            if (m_TxUnEquipLabel)
            {
                m_TxUnEquipLabel.text = isDevil ? NUtil.Localize("Label_Devil_Contract_Cancel") : NUtil.Localize("Label_Item_UnEquip");
            }

            if (m_SpEquip != null)
            {
                m_SpEquip.gameObject.SetActive(!isDevil);
            }

            if (m_SpUnEquip != null)
            {
                m_SpUnEquip.gameObject.SetActive(!isDevil);
            }
            if (m_SpDevil != null)
            {
                m_SpDevil.gameObject.SetActive(isDevil);
            }

            if (m_SpUnDevil != null)
            {
                m_SpUnDevil.gameObject.SetActive(isDevil);
            }
        }


        // Runs after both item fields and both children are set, because UpdateItemLock and
        // UpdateCompareInfo read them.
        UpdateItemLock();

        UpdateCompareInfo();
    }



    public void UpdateCompareInfo()
    {
        // The comparison exists only when both items are present; a single item leaves the grids
        // untouched.
        if (m_Item_Equip == null || m_Item_Comp == null)
            return;

        if (m_CompareGrid1 == null || m_CompareGrid2 == null || m_BuffDetail == null)
            return;

        // Hides the existing rows so they can be picked up again by GetUnActiveChild instead of
        // being destroyed.
        NGuiBase.UnActiveChild(m_CompareGrid1);
        NGuiBase.UnActiveChild(m_CompareGrid2);

        List<NBuffCompare> base_compare = GetBuffCompare(m_Item_Equip);
        List<NBuffCompare> compareItemValue = GetBuffCompare(m_Item_Comp);

        List<NBuffCompare> finalValue = new List<NBuffCompare>();

        if (base_compare != null)
        {
            for (int i = 0; i < base_compare.Count; ++i)
            {
                if (base_compare[i] == null)
                    continue;

                // Each buff of the Equip item starts as a copy reset by SetZero, so a buff the
                // Comp item lacks stays at that reset value as the next value.
                NBuffCompare newvalue = new NBuffCompare();
                newvalue.SetOverride(base_compare[i]);
                newvalue.SetZero();

                finalValue.Add(newvalue);
            }
        }

        if (compareItemValue != null)
        {
            for (int i = 0; i < compareItemValue.Count; ++i)
            {
                if (compareItemValue[i] == null)
                    continue;

                // Entries are matched by buff type: a match takes the Comp item's values through
                // SetOverride, and a buff only the Comp item has is appended as the same object
                // from compareItemValue.
                NBuffCompare compare = finalValue.Find(delegate (NBuffCompare s) { return s.buff == compareItemValue[i].buff; });
                if (compare != null)
                {
                    compare.SetOverride(compareItemValue[i]);
                }
                else
                {
                    finalValue.Add(compareItemValue[i]);
                }
            }
        }

        for (int i = 0; i < finalValue.Count; ++i)
        {
            if (finalValue[i] == null)
                continue;

            // Elemental resistances go to Grid2 and everything else to Grid1.
            UIGrid grid = m_CompareGrid1;

            switch (finalValue[i].buff)
            {
                case NBuffType.Resist_Fire:
                case NBuffType.Resist_Wind:
                case NBuffType.Resist_Water:
                case NBuffType.Resist_Earth:
                case NBuffType.Resist_Dark:
                case NBuffType.Resist_Light:
                    {
                        grid = m_CompareGrid2;
                    }
                    break;
                default:
                    {
                        grid = m_CompareGrid1;
                    }
                    break;
            }

            // Reuses a hidden row when one is available, otherwise adds a new one from
            // m_BuffDetail.
            GameObject buff = NGuiBase.GetUnActiveChild<NCompareBuffObjGui>(grid.transform);
            if (buff == null)
            {
                buff = NGuiBase.AddChild(grid.gameObject, m_BuffDetail, false);
            }

            if (buff == null)
                continue;

            NCompareBuffObjGui buff_obj = buff.GetComponent<NCompareBuffObjGui>();
            if (buff_obj != null)
            {
                // Origin is the Equip item's entry for the same buff type, which is null for buffs
                // only the Comp item has; Next is the merged entry.
                buff_obj.Origin = base_compare.Find(delegate (NBuffCompare s) { return s.buff == finalValue[i].buff; });
                buff_obj.Next = finalValue[i];
            }
        }

        // Repositions both grids and resets the scroll views once all rows are filled.
        m_CompareGrid1.Reposition();
        m_CompareGrid2.Reposition();

        if (m_CompareScrollView1)
            m_CompareScrollView1.ResetPosition();

        if (m_CompareScrollView2)
            m_CompareScrollView2.ResetPosition();
    }

    /// <summary>
    /// Returns one entry per comparable buff type, summed from ItemData.m_BuffList and from
    /// BaseInfo.buffs; it never returns null, and the list is empty when the item or NDataManager
    /// is missing.
    /// </summary>
    public List<NBuffCompare> GetBuffCompare(NItemInstance itemInst)
    {
        List<NBuffCompare> result = new List<NBuffCompare>();
        if (itemInst != null && NDataManager.sm_Instance != null)
        {
            if (itemInst.ItemData != null && itemInst.ItemData.m_BuffList != null)
            {
                for (int i = 0; i < itemInst.ItemData.m_BuffList.Count; ++i)
                {
                    if (itemInst.ItemData.m_BuffList[i] == null)
                        continue;

                    NBuffType buffType = itemInst.ItemData.m_BuffList[i].GetBuffType();
                    if (NBuffCompare.IsCompareBuff(buffType) == false)
                        continue;

                    // Duplicates merge into one entry; two list entries of the same type plus one
                    // base-info entry give one NBuffCompare with three SetAdd calls.
                    NBuffCompare compareBuff = result.Find(delegate (NBuffCompare s) { return s.buff == buffType; });
                    if (compareBuff == null)
                    {
                        compareBuff = new NBuffCompare();
                        compareBuff.buff = buffType;
                        result.Add(compareBuff);
                    }

                    // Each addition uses the item's random amp, enhance level and amplify level,
                    // with 0 as the final argument.
                    compareBuff.SetAdd(itemInst.ItemData.m_BuffList[i], itemInst.GetRandAmp(), itemInst.GetItemEnhance(), itemInst.GetItemAmplify(), 0);
                }
            }

            if (itemInst.BaseInfo != null && itemInst.BaseInfo.buffs != null)
            {
                int itemAmpFactor = itemInst.GetItemAmplify();
                for (int i = 0; i < itemInst.BaseInfo.buffs.Count; ++i)
                {
                    // Base-info buffs are looked up by index, and unknown indexes are skipped.
                    NBuffData buffInfo = NDataManager.sm_Instance.FindBuffData((int)itemInst.BaseInfo.buffs[i].buffIdx);
                    if (buffInfo == null)
                        continue;

                    NBuffType buffType = buffInfo.GetBuffType();
                    if (NBuffCompare.IsCompareBuff(buffType) == false)
                        continue;

                    NBuffCompare compareBuff = result.Find(delegate (NBuffCompare s) { return s.buff == buffType; });
                    if (compareBuff == null)
                    {
                        compareBuff = new NBuffCompare();
                        compareBuff.buff = buffType;
                        result.Add(compareBuff);
                    }

                    compareBuff.SetAdd(buffInfo, itemInst.GetRandAmp(), itemInst.GetItemEnhance(), itemInst.GetItemAmplify(), 0);
                }
            }
        }

        return result;
    }

    // 아이템 기간 해제
    public void OnClick_PeriodUnLock_Equip()
    {
        // Both sides share Try_PeriodUnLock and differ only in which stored item they pass.
        Try_PeriodUnLock(m_Item_Equip);
    }

    public void OnClick_PeriodUnLock_Comp()
    {
        Try_PeriodUnLock(m_Item_Comp);
    }

    // 아이템 판매
    public void OnClick_SellEquip()
    {
        if (m_Item_Equip != null)
        {
            // At or above ITEM_WARNING_GRADE a yes/no box opens, naming Try_Sell_Equip as its
            // confirm callback; that string must keep matching the method name.
            if (m_Item_Equip.ItemData.m_ItemGrade >= NConstants.ITEM_WARNING_GRADE)
            {
                NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_Are_you_sell_over_grade"), this, "Try_Sell_Equip", null);
            }
            else
            {
                Try_Sell_Equip();
            }
        }
    }

    public void Try_Sell_Equip()
    {
        Try_Sell(m_Item_Equip);
    }

    public void OnClick_SellComp()
    {
        if (m_Item_Comp != null)
        {
            if (m_Item_Comp.ItemData.m_ItemGrade >= NConstants.ITEM_WARNING_GRADE)
            {
                // Same grade check for the Comp side, with Try_Sell_Comp named as the confirm
                // callback.
                NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_Are_you_sell_over_grade"), this, "Try_Sell_Comp", null);
            }
            else
            {
                Try_Sell(m_Item_Comp);
            }
        }
    }

    public void Try_Sell_Comp()
    {
        Try_Sell(m_Item_Comp);
    }

    public override void Try_ItemSwap(NItemInstance item_inst)
    {
        if (item_inst == null)
        {
            NOkMessageBox.OpenMessageBox("Error", "Try_ItemSwap::no ItemInstance.");
            return;
        }

        // With no session the stage defaults to SceneStage_Item, which takes the card-swap path.
        NSceneStage sceneStage = NSceneStage.SceneStage_Item;

        if (NSession.sm_Session != null)
        {
            sceneStage = NSession.sm_Session.CurrentStage;
        }

        // Deck, hero and item stages go through the card permission check, the devil-crystal stage
        // asks for a contract, and any other stage does nothing.
        switch (sceneStage)
        {
            case NSceneStage.SceneStage_Hero:
            case NSceneStage.SceneStage_Detail:
            case NSceneStage.SceneStage_HeroItem:
            case NSceneStage.SceneStage_Promote:
            case NSceneStage.SceneStage_SurvivalDeck:
            case NSceneStage.SceneStage_ChallengeDeck:
            case NSceneStage.SceneStage_Item:
            case NSceneStage.SceneStage_Rune:
            case NSceneStage.SceneStage_GuildDeck:                
            case NSceneStage.SceneStage_RaidDeck:
            case NSceneStage.SceneStage_RoadTrialDeck:
            case NSceneStage.SceneStage_InfinityDeck:
                {
                    if (NSession.sm_Session != null)
                    {
                        NCardInstance cardinst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
                        if (cardinst != null)
                        {
                            // The item guid is stored on the session before either message box
                            // opens; the confirm box names SendItemSwap as its callback.
                            NSession.sm_Session.m_SelectItemGuid = item_inst.m_ItemGuid;
                            if (cardinst.EquipItemPermission(item_inst))
                            {
                                NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_Equip_0002"), this, "SendItemSwap");
                            }
                            else
                            {
                                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_Equip_0003"));
                            }
                        }
                    }
                }
                break;
            case NSceneStage.SceneStage_DevilCrystal:
                {
                    if (NDevilCrystalManager.sm_Instance != null)
                    {
                        NDevilCrystalManager.sm_Instance.AskContract(item_inst);
                    }

                    // Closes the dialog after the contract request, even when the manager is
                    // missing.
                    OnClick_Close();
                }
                break;
        }
    }
}
