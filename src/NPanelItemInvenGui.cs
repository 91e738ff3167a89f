/*
 * Builds and keeps a scrollable grid of inventory item slots from the shared item map, filtering
 * and sorting the items before they are placed. A rebuild runs UpdateGui, then UpdateItemInven,
 * then UpdateItemInvenGuiBySession. When the inventory is dirty it starts the session's
 * Process_ItemListAll coroutine instead of drawing. Otherwise it saves the current selection,
 * resets the grid children through UnActiveChild, and filters the item map through the popup
 * category and the exclusion fields. It then sorts new and other items separately with ItemSort
 * and adds them back with their selection restored. Other methods add, remove or refresh single
 * slots, update the counter labels and extend button, and pass grade-based bulk selection to
 * whichever sell or decomposition panel is open.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NPanelItemInvenGui : NAddScrollViewItem
{
  /// <summary>
  /// Set in Awake and nulled in OnDestroy, so it points at the most recently awakened panel; a
  /// second panel's Awake overwrites it.
  /// </summary>
  public static NPanelItemInvenGui sm_Instance = (NPanelItemInvenGui) null;
  [HideInInspector]
  public static bool m_IsLow = true;
  public UILabel m_txItemCount;
  public UILabel m_txItemMaxCount;
  public UIButton m_BtnExtend;
  public GameObject m_EmptyObject;
  public UIToggle m_ToggleHighLow;
  public UIPopupList m_PopupFilter;
  private bool m_FilterTradeDisable;
  /// <summary>
  /// When non-null and non-empty, only items whose material key appears in this array pass the
  /// rebuild filter.
  /// </summary>
  private int[] m_FilterMaterialKeyList;
  /// <summary>
  /// A value of -1 turns this filter off; any value of 0 or more requires an exact enhance-level
  /// match.
  /// </summary>
  private int m_FilterItemEnhance = -1;
  /// <summary>
  /// When non-empty, only items whose ItemIndex is listed pass. AddFilterItemIndex adds entries
  /// without duplicates.
  /// </summary>
  private List<int> m_FilterItemIndex = new List<int>();
  /// <summary>
  /// Guid of a single item kept out of rebuilds. SetExceptItemGuid replaces it, so only the latest
  /// excluded item is remembered.
  /// </summary>
  private string m_ExceptItemGuid = string.Empty;
  private bool m_ExceptLock;
  private List<NItemType> m_ExceptItemType = new List<NItemType>();
  [HideInInspector]
  private List<NUpdateItemInfo> m_UpdateItemInfoList = new List<NUpdateItemInfo>();
  /// <summary>
  /// Category chosen in the popup. FilterItemType reads it back from the popup, OpenItemInven sets
  /// it directly, and SetFilter resets it to All.
  /// </summary>
  private GameSort.FilterType m_SelectFilterType;
  /// <summary>
  /// Categories offered in the popup. The popup is shown only when there is more than one.
  /// </summary>
  private List<GameSort.FilterType> m_FilterTypes = new List<GameSort.FilterType>();
  protected bool m_bFirstSort = true;

  public GameSort.FilterType SelectFilterType
  {
    get
    {
      return this.m_SelectFilterType;
    }
  }

  private void Awake()
  {
    NPanelItemInvenGui.sm_Instance = this;
  }

  /// <summary>
  /// On the item scene, the saved high/low preference is restored into the toggle before the first
  /// rebuild reads it.
  /// </summary>
  protected override void Start()
  {
    base.Start();
    this.m_bFirstSort = true;
    if (NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Item || !((Object) this.m_ToggleHighLow != (Object) null))
      return;
    this.m_ToggleHighLow.value = NConfigManager.HeroHighLow;
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    NPanelItemInvenGui.sm_Instance = (NPanelItemInvenGui) null;
  }

  /// <summary>
  /// A null list leaves no categories. The popup is then hidden and SetPopupList refreshes the grid
  /// directly.
  /// </summary>
  public void SetFilter(GameSort.FilterType[] filter_list)
  {
    this.m_SelectFilterType = GameSort.FilterType.All;
    this.m_FilterTypes.Clear();
    if (filter_list != null)
      this.m_FilterTypes.AddRange((IEnumerable<GameSort.FilterType>) filter_list);
    this.SetPopupList();
  }

  /// <summary>
  /// Refills the popup from m_FilterTypes. With several categories, it picks the entry to show and
  /// only sets the popup value. With one category or none, it hides the popup and rebuilds the grid
  /// at once.
  /// </summary>
  public void SetPopupList()
  {
    if ((Object) this.m_PopupFilter == (Object) null)
      return;
    this.m_PopupFilter.Clear();
    // When the item root is not on its first category, the saved popup index is discarded, so the
    // first entry gets chosen.
    if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Item && (Object) NSceneItemRootGui.sm_Instance != (Object) null && !NSceneItemRootGui.sm_Instance.IsFirstCatetory())
      NConfigManager.ItemPopFilter = 0;
    bool flag = this.m_FilterTypes.Count > 1;
    this.m_PopupFilter.gameObject.SetActive(flag);
    if (flag)
    {
      string str = string.Empty;
      for (int index = 0; index < this.m_FilterTypes.Count; ++index)
      {
        string filterString = GameSort.SortTool.GetFilterString(this.m_FilterTypes[index]);
        if (!string.IsNullOrEmpty(filterString))
        {
          // The popup's row index is later used as an index into m_FilterTypes, so the rows need
          // to follow the same order as the filter list.
          if (!this.m_PopupFilter.items.Contains(filterString))
            this.m_PopupFilter.items.Add(filterString);
          if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Item)
          {
            // On the item scene, the saved index picks the entry. For example, with ItemPopFilter
            // 2 and three categories, the third category's string is chosen. The index counts
            // every filter type, including those skipped for an empty string.
            if (NConfigManager.ItemPopFilter == index && string.IsNullOrEmpty(str))
              str = filterString;
          }
          else if (string.IsNullOrEmpty(str))
            str = filterString;
        }
      }
      // The saved index is reset here; FilterItemType writes the index actually in use back when
      // the grid is rebuilt.
      if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Item)
        NConfigManager.ItemPopFilter = 0;
      this.m_PopupFilter.Set(str, true);
    }
    else
    {
      if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Item)
        NConfigManager.ItemPopFilter = 0;
      this.UpdateGui();
    }
    this.ResetPosition();
  }

  /// <summary>
  /// Returns the item types a rebuild should accept, and syncs m_SelectFilterType with the popup's
  /// current value first.
  /// </summary>
  public List<NItemType> FilterItemType()
  {
    if ((Object) this.m_PopupFilter != (Object) null && this.m_PopupFilter.gameObject.activeSelf && !string.IsNullOrEmpty(this.m_PopupFilter.value))
    {
      int num = this.m_PopupFilter.items.IndexOf(this.m_PopupFilter.value);
      if (this.m_FilterTypes.Count > num)
      {
        this.m_SelectFilterType = this.m_FilterTypes[num];
        if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Item)
          NConfigManager.ItemPopFilter = num;
      }
    }
    List<NItemType> filterItemTypes = new List<NItemType>();
    // If at least one category other than All is listed, the result comes from the categories. A
    // specific selection converts only that category; selecting All accumulates the conversions of
    // every listed category.
    if (this.m_FilterTypes.FindIndex((System.Predicate<GameSort.FilterType>) (s => s != GameSort.FilterType.All)) >= 0)
    {
      if (this.m_SelectFilterType != GameSort.FilterType.All)
      {
        GameSort.SortTool.ConvertFilterToItem(this.m_SelectFilterType, ref filterItemTypes);
      }
      else
      {
        for (int index = 0; index < this.m_FilterTypes.Count; ++index)
          GameSort.SortTool.ConvertFilterToItem(this.m_FilterTypes[index], ref filterItemTypes);
      }
    }
    else
    {
      // If no category other than All is listed, or the list is empty, every type whose numeric
      // value is below 78 is accepted.
      for (NItemType nitemType = NItemType.None; (int) nitemType < 78; ++nitemType)
        filterItemTypes.Add(nitemType);
    }
    return filterItemTypes;
  }

  public void UpdateGui()
  {
    this.StartCoroutine(this.UpdateGuiCo());
  }

  /// <summary>
  /// Runs without yielding, so the rebuild happens within the StartCoroutine call unless the data
  /// manager is missing.
  /// </summary>
  private IEnumerator UpdateGuiCo()
  {
    if ((Object) NDataManager.sm_Instance == (Object) null)
      yield break;
    this.UpdateItemInven();
  }

  public void UpdateItemInven()
  {
    // A dirty inventory is not drawn from its stale map; the session coroutine is started instead
    // and the grid is not rebuilt here.
    if ((Object) NItemInven.sm_Instance != (Object) null && NItemInven.sm_Instance.Dirty)
      NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());
    else
      this.UpdateItemInvenGuiBySession();
  }

  /// <summary>
  /// Collects the ItemSeq values of active, selected slots, so selection survives a rebuild; each
  /// sequence number is kept once.
  /// </summary>
  protected List<ulong> SelectedObjects()
  {
    List<ulong> numList = new List<ulong>();
    if ((Object) this.mGrid == (Object) null)
      return numList;
    for (int index = 0; index < this.mGrid.transform.childCount; ++index)
    {
      Transform child = this.mGrid.transform.GetChild(index);
      if (!((Object) child == (Object) null) && child.gameObject.activeSelf)
      {
        NUpdateItemInfo component = child.GetComponent<NUpdateItemInfo>();
        if (!((Object) component == (Object) null) && component.Selected && component.Item_Inst != null && !numList.Contains(component.Item_Inst.ItemSeq))
          numList.Add(component.Item_Inst.ItemSeq);
      }
    }
    return numList;
  }

  public void UpdateItemInvenGuiBySession()
  {
    if ((Object) this.m_ToggleHighLow != (Object) null)
    {
      // The toggle is copied into the static m_IsLow before sorting, because ItemSort reads only
      // that field.
      NPanelItemInvenGui.m_IsLow = this.m_ToggleHighLow.value;
      if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Item)
        NConfigManager.HeroHighLow = NPanelItemInvenGui.m_IsLow;
    }
    this.m_UpdateItemInfoList.Clear();
    // The selection must be read before UnActiveChild resets the children, or it would be lost.
    List<ulong> numList = this.SelectedObjects();
    this.UnActiveChild();
    List<NItemInstance> nitemInstanceList = (List<NItemInstance>) null;
    if ((bool) ((Object) NSession.sm_Session) && (bool) ((Object) NItemInven.sm_Instance))
      nitemInstanceList = NItemInven.sm_Instance.m_ItemMap;
    if (nitemInstanceList == null)
      return;
    List<NItemType> filterItemTypes = this.FilterItemType();
    List<NItemInstance> nitemInstanceList1 = new List<NItemInstance>();
    List<NItemInstance> nitemInstanceList2 = new List<NItemInstance>();
    using (List<NItemInstance>.Enumerator enumerator = nitemInstanceList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        NItemInstance itemInst = enumerator.Current;
        // An item passes only if all of these hold. It is non-null and not already collected, so
        // duplicate map entries appear once. It is tradable when m_FilterTradeDisable is set. Its
        // type is accepted and not excluded. It is unlocked when m_ExceptLock is set. Its guid
        // differs from m_ExceptItemGuid. Its index and material key are listed whenever those
        // lists are non-empty. Its enhance level matches when that filter is 0 or more.
        if (itemInst != null && !nitemInstanceList1.Contains(itemInst) && (!nitemInstanceList2.Contains(itemInst) && (!this.m_FilterTradeDisable || (int) itemInst.ItemData.m_Trade != 0)) && (filterItemTypes.Contains(itemInst.GetItemType()) && (this.m_ExceptItemType.Count <= 0 || !this.m_ExceptItemType.Contains(itemInst.GetItemType()))) && ((!this.m_ExceptLock || !itemInst.IsLock) && itemInst.m_ItemGuid != this.m_ExceptItemGuid && ((this.m_FilterItemIndex.Count <= 0 || System.Array.Find<int>(this.m_FilterItemIndex.ToArray(), (System.Predicate<int>) (s => itemInst.ItemIndex == s)) != 0) && ((this.m_FilterMaterialKeyList == null || this.m_FilterMaterialKeyList.Length <= 0 || System.Array.Find<int>(this.m_FilterMaterialKeyList, (System.Predicate<int>) (s => itemInst.ItemData.m_MaterialKey == s)) != 0) && (this.m_FilterItemEnhance < 0 || itemInst.GetItemEnhance() == this.m_FilterItemEnhance)))))
        {
          // New items go into their own list, so they are placed ahead of all other items whatever
          // their sort keys.
          if (itemInst.newItem)
            nitemInstanceList1.Add(itemInst);
          else
            nitemInstanceList2.Add(itemInst);
        }
      }
    }
    this.m_bFirstSort = false;
    if (nitemInstanceList1.Count > 1)
      nitemInstanceList1.Sort(new System.Comparison<NItemInstance>(NPanelItemInvenGui.ItemSort));
    if (nitemInstanceList2.Count > 1)
      nitemInstanceList2.Sort(new System.Comparison<NItemInstance>(NPanelItemInvenGui.ItemSort));
    // New items are added first, then the rest; the same saved selection is used for both lists.
    this.AddItemGui(nitemInstanceList1, ref numList);
    this.AddItemGui(nitemInstanceList2, ref numList);
    // The empty marker is shown only when neither list received an item.
    if ((Object) this.m_EmptyObject != (Object) null)
      this.m_EmptyObject.SetActive(nitemInstanceList1.Count <= 0 && nitemInstanceList2.Count <= 0);
    this.RepositionGrid();
    this.UpdateItemCounter();
  }

  /// <summary>
  /// Takes a slot for each item, binds the item to it and records the slot in m_UpdateItemInfoList.
  /// An open sell panel's selection decides the slot's selected state first, then an open
  /// decomposition panel's selection, then the selection saved before the rebuild.
  /// </summary>
  private void AddItemGui(List<NItemInstance> items, ref List<ulong> selecteds)
  {
    if (items == null || items.Count <= 0)
      return;
    for (int index = 0; index < items.Count; ++index)
    {
      NItemInstance itemInst = items[index];
      if (itemInst != null)
      {
        GameObject gameObject1 = this.AddItemSelf();
        if (!((Object) gameObject1 == (Object) null))
        {
          gameObject1.gameObject.SetActive(true);
          NUpdateItemInfo component = gameObject1.GetComponent<NUpdateItemInfo>();
          if ((Object) component != (Object) null)
          {
            component.Item_Inst = itemInst;
            this.m_UpdateItemInfoList.Add(component);
            if (itemInst != null)
            {
              if ((Object) NItemSellInfoGui.sm_Instance != (Object) null && NItemSellInfoGui.sm_Instance.IsSelectedItem(itemInst.ItemSeq))
                component.SetSelected(true);
              else if ((Object) NItemDecompositionGui.sm_Instance != (Object) null && NItemDecompositionGui.sm_Instance.IsSelectedItem(itemInst.ItemSeq))
                component.SetSelected(true);
              else
                component.SetSelected(selecteds != null && selecteds.FindIndex((System.Predicate<ulong>) (s => s == itemInst.ItemSeq)) >= 0);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns the first grid child whose item data has the given item index, in child order, or
  /// null.
  /// </summary>
  public NUpdateItemInfo FindItemInfoToGrid(int key)
  {
    if ((Object) this.mGrid == (Object) null)
      return (NUpdateItemInfo) null;
    for (int index = 0; index < this.mGrid.transform.childCount; ++index)
    {
      Transform child = this.mGrid.transform.GetChild(index);
      NUpdateItemInfo component = child.GetComponent<NUpdateItemInfo>();
      if (!((Object) component == (Object) null) && component.Item_Inst != null && (component.Item_Inst.ItemData != null && component.Item_Inst.ItemData.m_ItemIndex == key))
        return component;
    }
    return (NUpdateItemInfo) null;
  }

  /// <summary>
  /// Returns the first grid child whose item has the given material key, in child order, or null.
  /// </summary>
  public NUpdateItemInfo FindItemInfoByMaterial(int material)
  {
    if ((Object) this.mGrid == (Object) null)
      return (NUpdateItemInfo) null;
    for (int index = 0; index < this.mGrid.transform.childCount; ++index)
    {
      Transform child = this.mGrid.transform.GetChild(index);
      NUpdateItemInfo component = child.GetComponent<NUpdateItemInfo>();
      if (!((Object) component == (Object) null) && component.Item_Inst != null && component.Item_Inst.ItemData.m_MaterialKey == material)
        return component;
    }
    return (NUpdateItemInfo) null;
  }

  /// <summary>
  /// Returns the first grid child bound to the given guid, or null when the grid is missing or
  /// nothing matches.
  /// </summary>
  public NUpdateItemInfo FindItemInfo(string itemGuid)
  {
    if ((Object) this.mGrid == (Object) null)
      return (NUpdateItemInfo) null;
    for (int index = 0; index < this.mGrid.transform.childCount; ++index)
    {
      Transform child = this.mGrid.transform.GetChild(index);
      NUpdateItemInfo component = child.GetComponent<NUpdateItemInfo>();
      if (!((Object) component == (Object) null) && component.Item_Inst != null && component.Item_Inst.m_ItemGuid == itemGuid)
        return component;
    }
    return (NUpdateItemInfo) null;
  }

  /// <summary>
  /// Adds one slot without a full rebuild. The slot is not recorded in m_UpdateItemInfoList and
  /// gets no selection state, so bulk selection and UpdateItemInfo do not see it until the next
  /// rebuild.
  /// </summary>
  public void AddItemInstToGrid(NItemInstance itemInst)
  {
    if (itemInst == null)
      return;
    GameObject gameObject = this.AddItemSelf();
    if ((Object) gameObject != (Object) null)
    {
      NUpdateItemInfo component = gameObject.GetComponent<NUpdateItemInfo>();
      if ((bool) ((Object) component))
        component.Item_Inst = itemInst;
    }
    this.ResetPosition();
    this.UpdateItemCounter();
  }

  public void RemoveItemInstToGrid(NItemInstance itemInst)
  {
    if (itemInst == null || (Object) this.mGrid == (Object) null)
      return;
    this.RemoveItemInstToGrid(itemInst.m_ItemGuid);
  }

  /// <summary>
  /// Removes only the first slot bound to the guid. The grid is still repositioned and the counter
  /// updated when nothing matches.
  /// </summary>
  public void RemoveItemInstToGrid(string guid)
  {
    if ((Object) this.mGrid == (Object) null)
      return;
    for (int index = 0; index < this.mGrid.transform.childCount; ++index)
    {
      Transform child = this.mGrid.transform.GetChild(index);
      NUpdateItemInfo component = child.GetComponent<NUpdateItemInfo>();
      if ((Object) component != (Object) null && component.Item_Inst != null && component.Item_Inst.m_ItemGuid == guid)
      {
        component.Item_Inst = (NItemInstance) null;
        // The slot is detached before Destroy because Unity destroys objects only at the end of
        // the frame. Detaching drops it from childCount and the reposition straight away.
        component.transform.parent = (Transform) null;
        Object.Destroy((Object) component.gameObject);
        if (this.m_UpdateItemInfoList != null && this.m_UpdateItemInfoList.Contains(component))
          this.m_UpdateItemInfoList.Remove(component);
        break;
      }
    }
    this.RepositionGrid();
    this.UpdateItemCounter();
  }

  /// <summary>
  /// Adds the new item's slot, removes the old one, then calls ReflashItem on every remaining grid
  /// child before yielding once. A removed slot is already detached, so it is not refreshed.
  /// </summary>
  public IEnumerator ReflashItemInvenGuiCo(NItemInstance addItemInst, NItemInstance removeItemInst)
  {
    if (addItemInst != null)
      this.AddItemInstToGrid(addItemInst);
    if (removeItemInst != null)
      this.RemoveItemInstToGrid(removeItemInst);
    if ((Object) this.mGrid != (Object) null)
    {
      for (int index = 0; index < this.mGrid.transform.childCount; ++index)
      {
        Transform child = this.mGrid.transform.GetChild(index);
        NUpdateItemInfo component = child.GetComponent<NUpdateItemInfo>();
        if ((Object) component != (Object) null)
          component.ReflashItem();
      }
    }
    yield return null;
  }

  /// <summary>
  /// Rebinds every recorded slot whose item has the same ItemSeq, so a changed instance replaces
  /// the old one without rebuilding.
  /// </summary>
  public void UpdateItemInfo(NItemInstance inst)
  {
    if (this.m_UpdateItemInfoList == null)
      return;
    using (List<NUpdateItemInfo>.Enumerator enumerator = this.m_UpdateItemInfoList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        NUpdateItemInfo current = enumerator.Current;
        if (current.Item_Inst.ItemSeq == inst.ItemSeq)
          current.Item_Inst = inst;
      }
    }
  }

  public void SetFilterTradeDisable(bool disable = false)
  {
    this.m_FilterTradeDisable = disable;
  }

  public void AddFilterItemIndex(int index)
  {
    if (this.m_FilterItemIndex.Contains(index))
      return;
    this.m_FilterItemIndex.Add(index);
  }

  /// <summary>
  /// Removes the item's slot now and keeps it out of later rebuilds through m_ExceptItemGuid.
  /// </summary>
  public void SetExceptItemGuid(NItemInstance removeItemInst)
  {
    if (removeItemInst == null)
      return;
    this.m_ExceptItemGuid = removeItemInst.m_ItemGuid;
    this.RemoveItemInstToGrid(removeItemInst);
  }

  public void SetExceptLock(bool bLock)
  {
    this.m_ExceptLock = bLock;
  }

  public void SetExceptItemType(NItemType eType)
  {
    if (this.m_ExceptItemType.Contains(eType))
      return;
    this.m_ExceptItemType.Add(eType);
  }

  /// <summary>
  /// The count label shows the full item map size, not the filtered slot count; for example, 120
  /// items with a maximum of 150 show "120" and "/150". The extend button stays enabled only while
  /// the maximum is below MaxInvenItemCount.
  /// </summary>
  public void UpdateItemCounter()
  {
    int num = 0;
    if ((Object) NItemInven.sm_Instance != (Object) null && NItemInven.sm_Instance.m_ItemMap != null)
      num = NItemInven.sm_Instance.m_ItemMap.Count;
    if ((Object) this.m_txItemCount != (Object) null)
      this.m_txItemCount.text = num.ToString();
    if ((Object) this.m_txItemMaxCount != (Object) null)
      this.m_txItemMaxCount.text = string.Format("/{0}", (object) NUserInstance.sm_Instance.BaseInfo.item_inven_max_count);
    if (!((Object) this.m_BtnExtend != (Object) null))
      return;
    bool flag = (long) (uint) NUserInstance.sm_Instance.BaseInfo.item_inven_max_count < NConstantsCS.Restriction.MaxInvenItemCount;
    ((Behaviour) this.m_BtnExtend).enabled = flag;
    this.m_BtnExtend.SetState(flag ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
  }

  /// <summary>
  /// Marks as selected each slot whose guid matches an item in checkItems; a null list deselects
  /// every slot. The loop stops at the first child without a slot component.
  /// </summary>
  public void UpdateCheck(List<NItemInstance> checkItems)
  {
    if (!((Object) this.mGrid != (Object) null))
      return;
    for (int index1 = 0; index1 < this.mGrid.transform.childCount; ++index1)
    {
      Transform child = this.mGrid.transform.GetChild(index1);
      NUpdateItemInfo component = child.GetComponent<NUpdateItemInfo>();
      if ((Object) component == (Object) null)
        break;
      bool select = false;
      if (component.Item_Inst != null && checkItems != null)
      {
        for (int index2 = 0; index2 < checkItems.Count; ++index2)
        {
          if (checkItems[index2] != null && string.Equals(component.Item_Inst.m_ItemGuid, checkItems[index2].m_ItemGuid))
          {
            select = true;
            break;
          }
        }
      }
      component.SetSelected(select);
    }
  }

  /// <summary>
  /// The category's numeric value is used directly as the popup row. When it is out of range, the
  /// popup is left unchanged but m_SelectFilterType is still set.
  /// </summary>
  public void OpenItemInven(GameSort.FilterType filterType)
  {
    int num = (int) (this.m_SelectFilterType = filterType);
    if (!((Object) this.m_PopupFilter != (Object) null) || num >= this.m_PopupFilter.items.Count)
      return;
    this.m_PopupFilter.value = this.m_PopupFilter.items[num];
  }

  /// <summary>
  /// Re-applies the stored category to the popup by the same numeric-value-as-row rule as
  /// OpenItemInven.
  /// </summary>
  public void OnPopupUpdate()
  {
    int index = (int) this.m_SelectFilterType;
    if (!((Object) this.m_PopupFilter != (Object) null) || index >= this.m_PopupFilter.items.Count)
      return;
    this.m_PopupFilter.value = this.m_PopupFilter.items[index];
  }

  public void ItemSelectUnLockAll()
  {
    if (this.m_UpdateItemInfoList == null)
      return;
    for (int index = 0; index < this.m_UpdateItemInfoList.Count; ++index)
      this.m_UpdateItemInfoList[index].SetSelected(false);
  }

  /// <summary>
  /// bGrades[i] stands for grade i + 1; for example, {false, true} selects unlocked grade-2 items.
  /// Enhanced items are included only when bReinforceItem is set. Each match is offered to the sell
  /// panel first and to the decomposition panel otherwise, and the slot is marked selected only
  /// when the panel accepts it.
  /// </summary>
  public void ItemGradeSelect(bool[] bGrades, bool bReinforceItem)
  {
    int length = bGrades.Length;
    int count = this.m_UpdateItemInfoList.Count;
    for (int index = 0; index < length; ++index)
    {
      if (bGrades[index])
      {
        for (int idx = 0; idx < count; ++idx)
        {
          if (!((Object) this.m_UpdateItemInfoList[idx] == (Object) null) && this.m_UpdateItemInfoList[idx].Item_Data != null && (this.m_UpdateItemInfoList[idx].Item_Inst == null || !this.m_UpdateItemInfoList[idx].Item_Inst.IsLock) && this.m_UpdateItemInfoList[idx].Item_Data.m_ItemGrade == index + 1)
          {
            if (bReinforceItem || this.m_UpdateItemInfoList[idx].Item_Inst.GetItemEnhance() <= 0)
            {
              if ((bool) ((Object) NItemSellInfoGui.sm_Instance) && NItemSellInfoGui.sm_Instance.AddSellItemInfo(this.m_UpdateItemInfoList[idx], true))
                this.m_UpdateItemInfoList[idx].SetSelected(true);
              else if ((bool) ((Object) NItemDecompositionGui.sm_Instance) && NItemDecompositionGui.sm_Instance.AddDecompositionItemInfo(this.m_UpdateItemInfoList[idx], true))
                this.m_UpdateItemInfoList[idx].SetSelected(true);
            }
          }
        }
      }
    }
    if ((Object) NItemSellInfoGui.sm_Instance != (Object) null && (Object) NUserInstance.sm_Instance != (Object) null)
    {
      // If current gold plus the total sell price would reach GOLD_CNT_MAX, a dialog asks first.
      // Its confirm and cancel callbacks are the method names StartItemGradeSelect and
      // CancleItemGradeSelect, so renaming those methods breaks the dialog.
      int gold = (int) NUserInstance.sm_Instance.Gold;
      if (gold + NItemSellInfoGui.sm_Instance.TotalSellPrice() >= (long) NConstantsCS.WealthDefine.GOLD_CNT_MAX)
      {
        NSkipWealthDlg.OpenMessageBox(WealthType.Gold, (MonoBehaviour) this, "StartItemGradeSelect", (MonoBehaviour) this, "CancleItemGradeSelect");
        return;
      }
    }
    this.StartItemGradeSelect();
  }

  /// <summary>
  /// Starts selling when a sell panel exists, otherwise decomposition.
  /// </summary>
  public void StartItemGradeSelect()
  {
    if ((bool) ((Object) NItemSellInfoGui.sm_Instance))
      NItemSellInfoGui.sm_Instance.OnClick_StartItemSell();
    else if ((bool) ((Object) NItemDecompositionGui.sm_Instance))
      NItemDecompositionGui.sm_Instance.OnClick_StartItemDecomposition();
  }

  public void CancleItemGradeSelect()
  {
    if (!(bool) ((Object) NItemSellInfoGui.sm_Instance))
      return;
    NItemSellInfoGui.sm_Instance.RemoveAllSellItemInfo();
  }

  /// <summary>
  /// Flips the toggle and rebuilds; the rebuild copies the new value into m_IsLow before sorting.
  /// </summary>
  public void OnToggleHighLow()
  {
    if ((Object) this.m_ToggleHighLow != (Object) null)
      this.m_ToggleHighLow.value = !this.m_ToggleHighLow.value;
    this.UpdateGui();
  }

  /// <summary>
  /// Refuses at the cap. Otherwise it asks for confirmation with a ruby price, and confirming calls
  /// TryExtend by name.
  /// </summary>
  public void OnClick_TryExtend()
  {
    bool flag = false;
    uint num1 = 0;
    if ((Object) NUserInstance.sm_Instance != (Object) null && NUserInstance.sm_Instance.BaseInfo != null)
    {
      num1 = (uint) NUserInstance.sm_Instance.BaseInfo.item_inven_max_count;
      flag = (long) num1 < NConstantsCS.Restriction.MaxInvenItemCount;
    }
    if (!flag)
    {
      NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_BOXEXTEND_MAX_ITEM"), (MonoBehaviour) null, string.Empty);
    }
    else
    {
      uint num2 = 0;
      // Price = (extensions already bought + 1) × EXTEND_RUBY_FACTOR, where extensions = (max −
      // DEFAULT_COUNT) / EXTEND_COUNT, rounded down. For example, with max 25 above the default
      // and EXTEND_COUNT 10, two extensions are counted and the price is 3 × the factor. At or
      // below the default, the price is one factor.
      uint num3 = (uint) ((int) num1 - NConstantsCS.ItemInven.DEFAULT_COUNT);
      if ((int) num3 > 0)
        num2 = (uint) ((int) num3 / NConstantsCS.ItemInven.EXTEND_COUNT);
      int num4 = (int) num2 * NConstantsCS.ItemInven.EXTEND_RUBY_FACTOR + NConstantsCS.ItemInven.EXTEND_RUBY_FACTOR;
      if (!((Object) NManagerBase.sm_BaseInstance != (Object) null))
        return;
      GameObject gameObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
      if (!((Object) gameObject != (Object) null))
        return;
      NOkPriceDlg component = gameObject.GetComponent<NOkPriceDlg>();
      if (!((Object) component != (Object) null))
        return;
      component.SetEvent((MonoBehaviour) this, "TryExtend");
      component.m_strCaption = NUtil.Localize("ItemInven_Extend");
      component.m_strBtnDesc = NUtil.Localize("Extend");
      component.m_strContent = string.Format(NUtil.Localize("ItemInven_Extend_Ask"), (object) NConstantsCS.ItemInven.EXTEND_COUNT, (object) num1, (object) NConstantsCS.Restriction.MaxInvenItemCount);
      component.AddPrice(WealthType.Ruby, num4);
    }
  }

  /// <summary>
  /// Recomputes the same price as OnClick_TryExtend, because the dialog callback passes no
  /// arguments. It starts the extend request only when the ruby balance check passes and a session
  /// exists.
  /// </summary>
  public void TryExtend()
  {
    uint num1 = 0;
    if ((Object) NUserInstance.sm_Instance != (Object) null && NUserInstance.sm_Instance.BaseInfo != null)
      num1 = (uint) NUserInstance.sm_Instance.BaseInfo.item_inven_max_count;
    uint num2 = 0;
    uint num3 = (uint) ((int) num1 - NConstantsCS.ItemInven.DEFAULT_COUNT);
    if ((int) num3 > 0)
      num2 = (uint) ((int) num3 / NConstantsCS.ItemInven.EXTEND_COUNT);
    int huntCount = (int) num2 * NConstantsCS.ItemInven.EXTEND_RUBY_FACTOR + NConstantsCS.ItemInven.EXTEND_RUBY_FACTOR;
    if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, huntCount, 2) || !(bool) ((Object) NSession.sm_Session))
      return;
    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvenExtend(true));
  }

  /// <summary>
  /// Compares by grade, then AmpPoint, then AwakenCount, then enhance level, then item index, each
  /// descending when m_IsLow is true and ascending otherwise. Pairs with a null item or null data
  /// compare as equal.
  /// </summary>
  public static int ItemSort(NItemInstance i1, NItemInstance i2)
  {
    if (i1 == null || i1.ItemData == null || (i2 == null || i2.ItemData == null))
      return 0;
    if ((int) i1.ItemData.m_ItemGrade > (int) i2.ItemData.m_ItemGrade)
      return NPanelItemInvenGui.m_IsLow ? -1 : 1;
    if ((int) i1.ItemData.m_ItemGrade < (int) i2.ItemData.m_ItemGrade)
      return NPanelItemInvenGui.m_IsLow ? 1 : -1;
    if ((int) i1.AmpPoint > (int) i2.AmpPoint)
      return NPanelItemInvenGui.m_IsLow ? -1 : 1;
    if ((int) i1.AmpPoint < (int) i2.AmpPoint)
      return NPanelItemInvenGui.m_IsLow ? 1 : -1;
    if ((int) i1.AwakenCount > (int) i2.AwakenCount)
      return NPanelItemInvenGui.m_IsLow ? -1 : 1;
    if ((int) i1.AwakenCount < (int) i2.AwakenCount)
      return NPanelItemInvenGui.m_IsLow ? 1 : -1;
    if (i1.GetItemEnhance() > i2.GetItemEnhance())
      return NPanelItemInvenGui.m_IsLow ? -1 : 1;
    if (i1.GetItemEnhance() < i2.GetItemEnhance())
      return NPanelItemInvenGui.m_IsLow ? 1 : -1;
    if (i1.ItemData.m_ItemIndex > i2.ItemData.m_ItemIndex)
      return NPanelItemInvenGui.m_IsLow ? -1 : 1;
    return i1.ItemData.m_ItemIndex < i2.ItemData.m_ItemIndex ? (NPanelItemInvenGui.m_IsLow ? 1 : -1) : 0;
  }
}
