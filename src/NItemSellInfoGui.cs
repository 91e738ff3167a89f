/*
 * Tracks the items picked for selling by numeric item GUID and shows their count and gold total.
 * Adding an item is refused with a dialog when it would push gold to the cap, unless it is a bulk
 * sale. That dialog calls OnAddSelItemInfo to add the remembered item anyway. Removal and reset
 * paths also clear the selection on the matching inventory slot widget. Selling asks for
 * confirmation, with a warning for high-grade items, then waits a second behind a server-wait
 * cover. Finally it hands the list, or its first chunk up to the per-request limit, to the
 * session's sell process.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class NItemSellInfoGui : NGuiBase {

    public static NItemSellInfoGui sm_Instance = null;

    /// <summary>
    /// Holds GUIDs without duplicates, since every add checks Contains first.
    /// </summary>
    private List<ulong> m_SelectedItemList;
    /// <summary>
    /// Reused buffer for the first batch when the selection exceeds the per-request limit.
    /// </summary>
    private List<ulong> m_splititemList;

    public UILabel m_sell_count;
    public NNumberToNumber m_sell_gold;
    /// <summary>
    /// Item remembered while the gold-cap dialog is open; OnAddSelItemInfo adds it later.
    /// </summary>
    private NUpdateItemInfo m_AddSelItemInfo;

    void Awake()
    {
        sm_Instance = this;
        m_SelectedItemList = new List<ulong>();
        m_splititemList = new List<ulong>();
    }

	// Use this for initialization
	protected override void Start () {
        base.Start();
        UpdateCount();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    private void UpdateCount()
    {
        if (m_sell_count != null)
        {
            m_sell_count.text = string.Format("{0}", m_SelectedItemList.Count);            
        }
        if(m_sell_gold != null)
        {
            // The gold display receives the capped price from GetTotalSellPrice, not the raw sum.
            m_sell_gold.Target = GetTotalSellPrice();
        }
    }

    public bool AddSellItemInfo(NUpdateItemInfo itemInfo, bool bSaleByBulk = false)
    {
        if(itemInfo == null  || itemInfo.Item_Inst == null)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemSell_0003"));
            return false;
        }

        // The bulk path skips the gold-cap check entirely.
        if (bSaleByBulk == false)
        {
            int myGold = (int)NUserInstance.sm_Instance.Gold;
            // Uses current gold plus the price of the items already selected, not this item; e.g.
            // 990 gold plus 10 already selected against a cap of 1000 opens the dialog.
            if (myGold + TotalSellPrice() >= NConstantsCS.WealthDefine.GOLD_CNT_MAX)
            {
                m_AddSelItemInfo = itemInfo;
                // The dialog gets this object and the method name to call back; the item is stored
                // but not added yet, and the method returns false.
                NSkipWealthDlg.OpenMessageBox(WealthType.Gold, this, "OnAddSelItemInfo");
                return false;
            }
        }

        // m_ItemGuid is converted to ulong; the list and FindItemInst use that number, while
        // FindItemInfo is called with its string form.
        ulong itemSeq = System.Convert.ToUInt64(itemInfo.Item_Inst.m_ItemGuid);
        if(m_SelectedItemList.Contains(itemSeq) == false)
        {
            m_SelectedItemList.Add(itemSeq);
        }
        UpdateCount();
        return true;
    }

    public void OnAddSelItemInfo()
    {
        if (m_AddSelItemInfo == null)
            return;

        ulong itemSeq = System.Convert.ToUInt64(m_AddSelItemInfo.Item_Inst.m_ItemGuid);
        if (m_SelectedItemList.Contains(itemSeq) == false)
        {
            m_SelectedItemList.Add(itemSeq);
        }
        UpdateCount();
        // The widget is marked selected here because the dialog path returned false from
        // AddSellItemInfo.
        m_AddSelItemInfo.Selected = true;
        m_AddSelItemInfo.SetSelected(true);

    }

    public void RemoveAllSellItemInfo()
    {
        for (int i = 0; i < m_SelectedItemList.Count; ++i )
        {
            if (NPanelItemInvenGui.sm_Instance != null)
            {
                // Slot widgets are looked up by the GUID's decimal string.
                NUpdateItemInfo itemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfo(m_SelectedItemList[i].ToString());
                if(itemInfo != null)
                    itemInfo.SetSelected(false);
            }
        }
        if(m_SelectedItemList != null)
            m_SelectedItemList.Clear();
    }

    public void RemoveSellItemInfo(NUpdateItemInfo itemInfo)
    {
        if (NPanelItemInvenGui.sm_Instance != null)
        {
            NUpdateItemInfo updateItemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfo(itemInfo.Item_Inst.m_ItemGuid);
            // The widget passed in is skipped; only a different widget showing the same item is
            // deselected here.
            if (updateItemInfo != null && updateItemInfo != itemInfo)
            {
                updateItemInfo.SetSelected(false);
            }
        }

        for(int i = 0; i < m_SelectedItemList.Count; ++i)
        {
            if (m_SelectedItemList[i] == System.Convert.ToUInt64(itemInfo.Item_Inst.m_ItemGuid))
            {
                m_SelectedItemList.RemoveAt(i);
                // GUIDs appear at most once in the list, so stopping at the first match removes
                // the item completely.
                break;
            }
        }
        UpdateCount();
    }

    public void RemoveSellItemInfo(ulong itemSeq)
    {
        if (NPanelItemInvenGui.sm_Instance != null)
        {
            NUpdateItemInfo updateItemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfo(itemSeq.ToString());
            if (updateItemInfo != null)
            {
                updateItemInfo.SetSelected(false);
            }
        }

		if(m_SelectedItemList != null)
		{
			m_SelectedItemList.Remove(itemSeq);
		}
        UpdateCount();
    }

    public bool IsSelectedItem(ulong itemSeq)
    {
        if(m_SelectedItemList.Contains(itemSeq))
        {
            return true;
        }
        return false;
    }

    public void OnClick_StartItemSell()
    {
        if (m_SelectedItemList.Count == 0)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Item_NoneItemErr_Name"), NUtil.Localize("Message_Item_NoneItemErr"));
            return;
        }

        // One item at or above the warning grade is enough to show the yes/no warning instead of
        // the price dialog.
        bool isHighGrade = false;
        for(int i = 0; i < m_SelectedItemList.Count; i++)
        {
            NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(m_SelectedItemList[i]);
            if(itemInst != null && itemInst.ItemData != null && itemInst.ItemData.m_ItemGrade >= NConstants.ITEM_WARNING_GRADE)
            {
                isHighGrade = true;
            }
        }

        if(isHighGrade)
        {
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_Are_you_sell_over_grade"), this, "StartItemSell");
        }
        else
        {
            string strSellComment = NUtil.Localize("Message_Item_Are_you_sell");
            // The price dialog shows the capped total; confirming either dialog calls
            // StartItemSell by name.
            NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("Label_Common_Notify"), strSellComment, NUtil.Localize("Label_Common_Sell"), WealthType.Gold, GetTotalSellPrice(), this, "StartItemSell");
        }
    }

    public void OnClick_SelectGrade()
    {
        // The current selection is cleared before the grade dialog opens.
        UnSelectedItemListAll();
        if(NItemManager.sm_Instance != null)
        {
            NItemManager.sm_Instance.PushDialog(@"bundle/gui/item/ItemGradeDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }

    public void StartItemSell()
    {
        StartCoroutine(StartItemSellCo());
    }

    public IEnumerator StartItemSellCo()
    {
        NPopupMessageBoxScreenCover.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true);
        // The one-second wait happens while the server-wait cover is shown, before any request
        // starts.
        yield return new WaitForSeconds(1.0f);

        m_splititemList.Clear();

        // Only the first ItemSellCount GUIDs, in selection order, go out in this call; e.g. with a
        // limit of 50 and 120 selected, items 1 to 50 are sent and the selection list itself is
        // not changed here.
        if (m_SelectedItemList.Count > (long)NConstantsCS.Restriction.ItemSellCount)
        {
            for (int i = 0; i < m_SelectedItemList.Count; ++i)
            {
                m_splititemList.Add(m_SelectedItemList[i]);

                if (m_splititemList.Count >= (long)NConstantsCS.Restriction.ItemSellCount)
                    break;
            }

            // Started on the session object, so the coroutine is not tied to this panel's
            // lifetime.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListSell(m_splititemList));
        }
        else
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListSell(m_SelectedItemList));
        }
    }

    public void UnSelectedItemListAll()
    {
        foreach (ulong itemSeq in m_SelectedItemList)
        {
            if (NPanelItemInvenGui.sm_Instance != null)
            {
                NUpdateItemInfo updateItemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfo(itemSeq.ToString());
                // Only widgets still marked selected are toggled off.
                if (updateItemInfo != null && updateItemInfo.Selected == true)
                {
                    updateItemInfo.SetSelected(false);
                }
            }
        }
        m_SelectedItemList.Clear();
    }

    public override void OnClick_Close()
    {
        UnSelectedItemListAll();
        base.OnClick_Close();
    }

    private int GetTotalSellPrice()
    {
        int totalPrice = TotalSellPrice();
        int orginPrice = totalPrice;
        int myGold = (int)NUserInstance.sm_Instance.Gold;
        NItemData goldItemData = NDataManager.sm_Instance.FindItemDataByType(NItemType.Gold);
        if(goldItemData != null && (myGold + totalPrice) > goldItemData.m_ItemCountMax)
        {
            // Trims the sale so gold does not exceed the gold item's max count: with 900 gold, a
            // 300 sum and a max of 1000, the total becomes 300 - (1200 - 1000) = 100.
            totalPrice -= ((myGold + totalPrice) - goldItemData.m_ItemCountMax);
        }
        
        // A negative result is shown as 0.
        return (totalPrice < 0 ? 0 : totalPrice);
    }

    public int TotalSellPrice()
    {
        int totalPrice = 0;
        foreach (ulong itemSeq in m_SelectedItemList)
        {
            if (NItemInven.sm_Instance != null)
            {
                NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(itemSeq);
                if (itemInst != null && itemInst.ItemData != null)
                {
                    // Items missing from the inventory or without item data add nothing to the
                    // sum.
                    totalPrice += itemInst.GetTotalSellPrice();
                }
            }
        }
        return totalPrice;
    }

    public bool IsEmptySelect()
    {
        return (m_SelectedItemList.Count == 0);
    }
}
