/*
 * One row of the combine list, showing either a recipe or one material slot of a recipe. A recipe
 * update shows the result item, checks whether the inventory can build it now, and fills
 * m_ChildListGui with the recipe's materials. A material update shows the owned and required
 * counts and, when the material is itself craftable, calls back into the recipe update, so recipe
 * rows and material rows can nest. Update highlights the row each frame while it matches the
 * inventory's selected recipe, and the click handlers pass combine_data or item_data on to other
 * dialogs.
 */
using System.Collections.Generic;
using UnityEngine;

public class NItemCombineObject : MonoBehaviour
{
    public NUpdateItemInfo m_ItemInfo = null;
    public GameObject m_PossibleIcon = null;
    public UILabel m_ItemNameNeedCount;
    public UIButton m_CombineRefreshButton = null;
    public UIButton m_CollectButton = null;
    public UIButton m_DecomPositionButton = null;

    public NItemCombineListGui m_ChildListGui = null;
    public UILabel m_ItemDesc = null;

    /// <summary>
    /// Only SetMatList writes this; it keeps the first non-empty dictionary it receives and ignores
    /// later ones while that dictionary is non-empty.
    /// </summary>
    protected Dictionary<ulong, int> m_MatItmeList = null;
    public Dictionary<ulong, int> MatItmeList
    {
        get { return m_MatItmeList; }
    }

    public GameObject m_objSelect;

    /// <summary>
    /// Recipe this row currently shows; compared by reference here and in the list's UpdateCOC to
    /// find the selected row.
    /// </summary>
    public NItemCombineData combine_data
    {
        get;
        set;
    }
    public NItemData item_data
    {
        get;
        set;
    }

    [HideInInspector]
    protected NItemCombineData.NItemCombineMaterialData m_matData;
    public NItemCombineData.NItemCombineMaterialData MatData
    {
        get { return m_matData; }
    }

    //-------------------------------------------------------------------------------
    private void Awake()
    {
        m_matData = null;
    }


    //-------------------------------------------------------------------------------
    // Init.
    private void Start()
    {
    }


    //-------------------------------------------------------------------------------
    // Frame마다 갱신.
    public void Update()
    {
        // The highlight needs both the shown item and the shown recipe to be the same instances as
        // the inventory selection; a missing inventory or selection leaves it off.
        bool isShowSelect = false;
        if (NItemInven.sm_Instance && NItemInven.sm_Instance.SelectCombineData != null &&
            item_data != null && item_data == NItemInven.sm_Instance.SelectCombineData.m_ItemData &&
            combine_data != null && combine_data == NItemInven.sm_Instance.SelectCombineData)
        {
            isShowSelect = true;
        }

        if (m_objSelect)
        {
            m_objSelect.SetActive(isShowSelect);
        }
    }

    //-------------------------------------------------------------------------------
    bool m_bPossible = false;
    /// <summary>
    /// Result of the inventory check made during the last recipe update; a material update that
    /// shows only an item leaves it unchanged.
    /// </summary>
    public bool isPossible
    {
        get { return m_bPossible; }
    }
    public void UpdateGui(NItemCombineData.NItemCombineMaterialData matData, bool refresh = false)
    {
        bool unActive = true;

        if (matData == null)
        {
            return;
        }

        // Stored so the parameterless UpdateGui can redraw the count label later.
        m_matData = matData;

        // A positive m_MaterialCombineIndex marks a material that is itself a recipe; the refresh
        // button is enabled only when that recipe is found and active, and the recipe overload
        // then shows it along with its own material list.
        if (matData.m_MaterialCombineIndex > 0)
        {
            NItemCombineData combine = null;
            if (NDataManager.sm_Instance != null)
            {
                combine = NDataManager.sm_Instance.FindItemCombineDataMap(matData.m_MaterialCombineIndex);
            }

            if (m_CombineRefreshButton != null)
            {
                m_CombineRefreshButton.isEnabled = (combine != null && combine.m_Activity == unActive) ? true : false;
            }

            UpdateGui(combine, refresh);
        }
        else if (matData.m_MaterialItemData != null)
        {
            // A plain material has no recipe of its own, so the refresh button is disabled and
            // only the item is shown.
            if (m_CombineRefreshButton != null)
            {
                m_CombineRefreshButton.isEnabled = false;
            }
            UpdateGui(matData.m_MaterialItemData);
        }

        if (m_ItemNameNeedCount != null && matData.m_MaterialItemData != null)
        {
            int haveUnactiveItemCnt = 0;
            int haveitemCnt = 0;
            if (NItemInven.sm_Instance != null)
            {
                int itemIndex = matData.m_MaterialItemData != null ? matData.m_MaterialItemData.m_ItemIndex : matData.m_MaterialItemData.m_ItemCombineIndex;
                NItemInven.sm_Instance.CombineMaterialCount(itemIndex, ref haveitemCnt, ref haveUnactiveItemCnt);
            }

            // The owned count is capped at the required count, so owning 7 of 5 shows "5/5"; when
            // haveUnactiveItemCnt is above zero the localized text is appended after the counts.
            if (haveitemCnt > matData.m_MaterialItemCount)
            {
                haveitemCnt = matData.m_MaterialItemCount;
            }

            string strUnActiveItems = string.Format(NUtil.Localize("Label_Enhance_KeepItem"), haveUnactiveItemCnt);
            if (haveUnactiveItemCnt > 0)
            {
                m_ItemNameNeedCount.text = string.Format("{0}/{1}{2}", haveitemCnt, matData.m_MaterialItemCount, strUnActiveItems);
            }
            else
            {
                m_ItemNameNeedCount.text = string.Format("{0}/{1}", haveitemCnt, matData.m_MaterialItemCount);
            }
        }

        // Plain-item rows get their owning recipe here, so the selection highlight and click
        // handlers still have a recipe; a row already holding one keeps it.
        if (combine_data == null)
        {
            combine_data = matData.m_OwnerData;
        }
    }

    /// <summary>
    /// Redraws only the count label from the stored material data; it does nothing before a
    /// material update has run.
    /// </summary>
    public void UpdateGui()
    {
        if (m_matData != null)
        {
            if (m_ItemNameNeedCount != null && m_matData.m_MaterialItemData != null)
            {
                int haveUnactiveItemCnt = 0;
                int haveitemCnt = 0;
                if (NItemInven.sm_Instance != null)
                {
                    int itemIndex = m_matData.m_MaterialItemData != null ? m_matData.m_MaterialItemData.m_ItemIndex : m_matData.m_MaterialItemData.m_ItemCombineIndex;
                    NItemInven.sm_Instance.CombineMaterialCount(itemIndex, ref haveitemCnt, ref haveUnactiveItemCnt);
                }

                if (haveitemCnt > m_matData.m_MaterialItemCount)
                {
                    haveitemCnt = m_matData.m_MaterialItemCount;
                }

                string strUnActiveItems = string.Format(NUtil.Localize("Label_Enhance_KeepItem"), haveUnactiveItemCnt);
                if (haveUnactiveItemCnt > 0)
                {
                    m_ItemNameNeedCount.text = string.Format("{0}/{1}{2}", haveitemCnt, m_matData.m_MaterialItemCount, strUnActiveItems);
                }
                else
                {
                    m_ItemNameNeedCount.text = string.Format("{0}/{1}", haveitemCnt, m_matData.m_MaterialItemCount);
                }
            }
        }
    }

    public void UpdateGui(NItemCombineData combine, bool refresh = false)
    {
        // Skips all work when the same recipe instance is shown again, unless refresh forces a
        // redraw.
        if (!refresh && combine_data != null && combine_data == combine)
        {
            return;
        }

        combine_data = combine;

        NItemData itemData = null;
        if (combine_data != null)
        {
            itemData = combine_data.m_ItemData;
        }

        UpdateGui(itemData);

        // The temporary dictionary and the subval count are discarded; only the true or false
        // result of CombineCheck_I_G is kept.
        m_bPossible = false;
        if (NItemInven.sm_Instance != null && combine_data != null)
        {
            Dictionary<ulong, int> tmpLists = new Dictionary<ulong, int>();
            int subval = 0;
            if (combine_data.CombineCheck_I_G(NItemInven.sm_Instance.m_ItemMap, ref tmpLists, ref subval) == true)
            {
                m_bPossible = true;
            }
        }

        if (m_PossibleIcon != null)
        {
            m_PossibleIcon.SetActive(m_bPossible);
        }

        NItemType matItemType = NItemType.None;
        NItemGradeName matItemGrade = NItemGradeName.None;
        if (combine_data != null && combine_data.m_ItemData != null)
        {
            matItemType = combine_data.m_ItemData.m_ItemType;
            matItemGrade = combine_data.m_ItemData.GetItemGrade();
        }

        if (m_ChildListGui != null)
        {
            // The child list gets the recipe's materials together with its item type, which picks
            // collect or decomposition buttons in the child rows; with no recipe it is passed null
            // and is left with no active rows.
            m_ChildListGui.UpdateGui(combine_data != null ? combine.m_ItemCombineMaterialList.ToArray() : null, matItemType, refresh);
        }
    }

    public void UpdateGui(NItemData item)
    {
        item_data = item;
        if (m_ItemInfo != null)
        {
            m_ItemInfo.Item_Data = item;
        }

        if (m_ItemDesc != null && item_data != null)
        {
            // Only lottery box items set the description; for other types m_ItemDesc keeps
            // whatever text it had.
            switch (item_data.m_ItemType)
            {
                case NItemType.HBoxLottery:
                case NItemType.DBoxLottery:
                    {
                        m_ItemDesc.text = NUtil.Localize(item_data.m_ItemDesc);
                    }
                    break;
            }
        }
    }


    //===============================================================================
    public void OnClick_Show()
    {
        if (NSceneItemMakeRootGuiV3.sm_Instance != null)
        {
            NSceneItemMakeRootGuiV3.sm_Instance.SetCombineData(combine_data);
        }
    }

    public void OnClick_ShowMat()
    {
        if (NSceneItemMakeRootGuiV3.sm_Instance != null)
        {
            // Same as OnClick_Show except that false is passed as SetCombineData's second
            // argument.
            NSceneItemMakeRootGuiV3.sm_Instance.SetCombineData(combine_data, false);
        }
    }

    public void OnClick_ShowItemInfo()
    {
        if (m_ItemInfo != null)
        {
            if (NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui != null)
            {
                // Any open item info dialog is closed before a new one is pushed.
                NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui.Close();
            }
            GameObject panelItemInfo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);

            if (panelItemInfo != null)
            {
                NPanelItemInfoDlgGui panelScript = panelItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                if (panelScript != null)
                {
                    // The coroutine runs on this row, so Unity stops it if this row is deactivated
                    // before it finishes.
                    StartCoroutine(panelScript.UpdateItemDataCo(m_ItemInfo.Item_Data));
                }
            }
        }

        if (NItemCombineInfoDlg.sm_Instance != null)
        {
            NItemCombineInfoDlg.sm_Instance.OnClick_Close();
        }
    }

    public void OnClick_TryCollect()
    {
        string errorMessage = string.Empty;
        if (NCollectDlg.OpenColletDlg(item_data, out errorMessage) == false)
        {
            // On failure the combine info dialog stays open and the message shows the error text
            // returned by OpenColletDlg.
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Collection_Item"), errorMessage);
            return;
        }		

        if (NItemCombineInfoDlg.sm_Instance != null)
        {
            NItemCombineInfoDlg.sm_Instance.OnClick_Close();
        }
    }

    protected void SetMatList(Dictionary<ulong, int> items)
    {
        if (items == null || items.Count <= 0)
        {
            return;
        }

        if (m_MatItmeList == null || m_MatItmeList.Count == 0)
        {
            m_MatItmeList = items;
        }
    }

    /// <summary>
    /// Material-type items always get a fixed message; other items open the use-material dialog
    /// only when the inventory holds an instance with that item index, and otherwise a "not owned"
    /// message is shown. Nothing happens when the inventory or its item map is missing.
    /// </summary>
    public void Onclick_UseMaterialCheck()
    {
        bool isCheck = false;

        if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.m_ItemMap != null)
        {
            if (m_ItemInfo != null)
            {
                if (m_ItemInfo.Item_Data.m_ItemType == NItemType.Material)
                {
                    isCheck = true;
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Item_Combine_Name"), NUtil.Localize("Message_Item_Combine_Stone"));
                }			
				else
				{                    
					NItemInstance find = NItemInven.sm_Instance.FindItemInstByIndex(m_ItemInfo.Item_Data.m_ItemIndex);
					if (find != null)
					{
						isCheck = true;
						GameObject objMat = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/itemmake/NItemCombineUseMaterialGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
						if (objMat != null)
						{
							NItemCombineUseMaterialGui useMatGui = objMat.GetComponent<NItemCombineUseMaterialGui>();
							if (useMatGui != null)
							{
								useMatGui.UpdateGui(this, m_ItemInfo.Item_Data);
							}
						}
					}
                }
            }            

            if (!isCheck)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Item_Combine_Name"), NUtil.Localize("Message_Item_Combine_NogetItem"));
            }
        }
    }

    //===============================================================================
    public void OnClick_Decomposition()
    {
        // GoDecompostion is looked up by name through NEventDelegate, so renaming that method
        // breaks the confirmation callback.
        NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Item_Decomposition_MoveHelp"),
            new NEventDelegate(this, "GoDecompostion"), null);
    }

    public void GoDecompostion()
    {
        // The category is set before ChangeToItem switches screens; with no item_data it keeps its
        // previous value.
        if (item_data != null)
        {
            if (item_data.m_ItemType == NItemType.MaterialDevilStone)
            {
                NConfigManager.ItemCategory = 2; // 악성 재료로 이동
            }
            else
            {
                NConfigManager.ItemCategory = 0;
            }
        }
        if (NItemMakeManager.sm_Instance != null)
        {
            NItemMakeManager.sm_Instance.ChangeToItem();
        }
    }

    public void UpdateDecompositionButton(NItemType type)
    {
        bool isDecom = false;
        // Lottery box recipes show the decomposition button and every other type shows the collect
        // button, so exactly one of the two is active when both buttons exist.
        if (type == NItemType.DBoxLottery || type == NItemType.HBoxLottery)
        {
            isDecom = true;
        }

        if (m_CollectButton)
        {
            m_CollectButton.gameObject.SetActive(!isDecom);
        }
        if (m_DecomPositionButton)
        {
            m_DecomPositionButton.gameObject.SetActive(isDecom);
        }
    }    
}
