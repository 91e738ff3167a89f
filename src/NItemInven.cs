/// <summary>
/// Keeps the owned item instances in a list and exposes them through a static sm_Instance, and on
/// top of that list builds the material selection for an item combine recipe and a list of recipes
/// the inventory can currently make. Awake publishes the instance and creates both lists. The other
/// methods add, remove, count and look up instances, matching by sequence number, item index, type
/// or material key. Assigning SelectCombineData re-runs automatic material picking into a
/// dictionary keyed by item sequence; SelectMaterial and UnSelectMaterial edit that dictionary, and
/// CombineCheck validates it before handing back the recipe index and the chosen materials.
/// UpdateItemCombinePossibleList rebuilds the possible-recipe list from the data manager's recipe
/// map, and the category and notify queries read that list.
/// </summary>
public class NItemInven : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so it is null before the component wakes and
    /// after it is destroyed.
    /// </summary>
    public static NItemInven sm_Instance = null;
    /// <summary>
    /// One entry of the possible-recipe list: the recipe plus two flags, both set to false when
    /// UpdateItemCombinePossibleList adds the entry.
    /// </summary>
    public class NItemCombineNotify
    {
        public NItemCombineData m_ItemCombine;
        /// <summary>
        /// Read by IsItemCombinePossibleLobbyNotify, where an entry still false makes that property
        /// return true; nothing in this class sets it to true.
        /// </summary>
        public bool m_LobbyNotify;
        /// <summary>
        /// Set to false on creation and not read anywhere in this class.
        /// </summary>
        public bool m_Notify;

        public NItemCombineNotify()
        {
        }
    }

    /// <summary>
    /// Raised in Start and Clear; apart from the Dirty property, this class never reads it.
    /// </summary>
    protected bool m_Dirty;
    /// <summary>
    /// The four filter fields are stored and returned by their properties below, and no method in
    /// this class uses them.
    /// </summary>
    protected NCombineCategory m_TryCombinePage;
    protected NCombineFilter m_TryCombineFilter;
    protected NCombineGrade m_TryCombineGrade;
    protected MakeItemSort m_TryCombineAbility;
    /// <summary>
    /// Recipe whose materials are being picked, assigned through SelectCombineData so that the
    /// selection is rebuilt. IsCanSelectMaterial reads it without a null check, so it must be set
    /// before that call.
    /// </summary>
    protected NItemCombineData m_SelectCombineData;
    /// <summary>
    /// Chosen materials keyed by item sequence. Each key appears once, so one stack can be chosen
    /// only once, and the value records how many units of that stack to spend.
    /// </summary>
    protected System.Collections.Generic.Dictionary<System.UInt64, NetUseMaterial> m_SelectCombineMaterial = new System.Collections.Generic.Dictionary<System.UInt64, NetUseMaterial>();
    /// <summary>
    /// Recipes the inventory can make, in the order they were first found possible; only
    /// UpdateItemCombinePossibleList adds or removes entries.
    /// </summary>
    protected System.Collections.Generic.List<NItemInven.NItemCombineNotify> m_ItemCombinePossibleList;
    /// <summary>
    /// All owned item instances. It is a plain list, so AddItemInst does not reject duplicates and
    /// every lookup is a linear scan.
    /// </summary>
    [UnityEngine.HideInInspector]
    public System.Collections.Generic.List<NItemInstance> m_ItemMap;

    public bool Dirty
    {
        get
        {
            return m_Dirty;
        }
        set
        {
            m_Dirty = value;
        }
    }

    public NCombineCategory TryCombinePage
    {
        get
        {
            return m_TryCombinePage;
        }
        set
        {
            m_TryCombinePage = value;
        }
    }

    public NCombineFilter TryCombineFilter
    {
        get
        {
            return m_TryCombineFilter;
        }
        set
        {
            m_TryCombineFilter = value;
        }
    }

    public NCombineGrade TryCombineGrade
    {
        get
        {
            return m_TryCombineGrade;
        }
        set
        {
            m_TryCombineGrade = value;
        }
    }

    public MakeItemSort TryCombineAbility
    {
        get
        {
            return m_TryCombineAbility;
        }
        set
        {
            m_TryCombineAbility = value;
        }
    }

    /// <summary>
    /// Setting it always clears the current selection and auto-picks materials for the new recipe,
    /// even when the same recipe is assigned again. Assigning null leaves the selection empty.
    /// </summary>
    public NItemCombineData SelectCombineData
    {
        get
        {
            return m_SelectCombineData;
        }
        set
        {
            m_SelectCombineData = value;
            AutoSelectMaterial();
        }
    }

    /// <summary>
    /// Plain auto-property that no method in this class reads or writes.
    /// </summary>
    public int SelectCombineCnt { get; set; }

    public void ClearSelectCombineMaterial()
    {
        m_SelectCombineMaterial.Clear();
    }

    /// <summary>
    /// Refills the selection greedily for each material line of the selected recipe, taking stacks
    /// of the matching item index until the line's required count is covered.
    /// </summary>
    public void AutoSelectMaterial()
    {
        ClearSelectCombineMaterial();
        if (m_SelectCombineData == null || m_ItemMap == null)
        {
            return;
        }
        for (int i = 0; i < m_SelectCombineData.m_ItemCombineMaterialList.Count; i++)
        {
            NItemCombineData.NItemCombineMaterialData materialData = m_SelectCombineData.m_ItemCombineMaterialList[i];
            if (materialData == null || materialData.m_MaterialItemData == null)
            {
                continue;
            }
            // Candidates are matched on ItemIndex against the material line's item index.
            System.Collections.Generic.List<NItemInstance> materialItemList = m_ItemMap.FindAll(delegate(NItemInstance s)
            {
                return( s.ItemIndex == materialData.m_MaterialItemData.m_ItemIndex );
            });
            if (materialItemList == null || materialItemList.Count <= 0)
            {
                continue;
            }
            // Equipment candidates are sorted ascending by EnhancePoint, then AmpPoint, so the
            // least-upgraded pieces are spent first; other items keep inventory order.
            if (materialData.m_MaterialItemData.IsEquipmentItem() == true)
            {
                materialItemList.Sort(delegate(NItemInstance s1, NItemInstance s2)
                {
                    if (s1.EnhancePoint > s2.EnhancePoint)
                    {
                        return 1;
                    }
                    else if (s1.EnhancePoint < s2.EnhancePoint)
                    {
                        return -1;
                    }
                    if (s1.AmpPoint > s2.AmpPoint)
                    {
                        return 1;
                    }
                    else if (s1.AmpPoint < s2.AmpPoint)
                    {
                        return -1;
                    }
                    return 0;
                });
            }
            int materialCountToCheck = materialData.m_MaterialItemCount;
            for (int j = 0; j < materialItemList.Count; j++)
            {
                // Stops as soon as the line's required count is covered, leaving later stacks
                // unselected.
                if (materialCountToCheck <= 0)
                {
                    break;
                }
                NItemInstance materialItem = materialItemList[j];
                if (materialItem == null)
                {
                    continue;
                }
                // Locked items and items for which GetPeriodCheck is true are never auto-picked,
                // even if that leaves the line short.
                if (materialItem.IsLock == true || materialItem.GetPeriodCheck() == true)
                {
                    continue;
                }
                // A stack already chosen, for example by an earlier material line with the same
                // item index, is not picked twice.
                if (m_SelectCombineMaterial.ContainsKey(materialItem.ItemSeq) == false)
                {
                    // Takes the smaller of what is still needed and the stack size. Needing 5 with
                    // stacks of 3 and 4 takes 3 from the first, leaving 2, then 2 from the second,
                    // ending at 0.
                    int useItemCount = (materialCountToCheck > materialItem.m_ItemCount) ?  materialItem.m_ItemCount : materialCountToCheck;
                    materialCountToCheck -= useItemCount;
                    NetUseMaterial selectItem = new NetUseMaterial();
                    selectItem.ItemSeq = materialItem.ItemSeq;
                    selectItem.UseCount = (uint)useItemCount;
                    m_SelectCombineMaterial.Add(materialItem.ItemSeq, selectItem);
                }
            }
        }
    }

    /// <summary>
    /// Runs the same checks as SelectMaterial without changing the selection. It returns false if
    /// the stack is already chosen, is unknown, is not a material of the recipe, or if chosen
    /// stacks of its item index already reach the required count.
    /// </summary>
    public bool IsCanSelectMaterial(System.UInt64 seq)
    {
        if (m_SelectCombineMaterial.ContainsKey(seq) == true)
        {
            return false;
        }
        NItemInstance itemInst = m_ItemMap.Find(delegate(NItemInstance s)
        {
            return s.ItemSeq == seq;
        });
        if (itemInst == null || itemInst.ItemData == null)
        {
            return false;
        }
        int reqCount = m_SelectCombineData.GetMaterialCount(itemInst.ItemData.m_ItemIndex);
        if (reqCount <= 0)
        {
            return false;
        }
        int selectCount = 0;
        foreach (System.Collections.Generic.KeyValuePair<ulong, NetUseMaterial> pair in m_SelectCombineMaterial)
        {
            NItemInstance selectInst = m_ItemMap.Find(delegate(NItemInstance s)
            {
                return s.ItemSeq == pair.Key;
            });
            if (selectInst == null || selectInst.ItemData == null)
            {
                continue;
            }
            if (selectInst.ItemData.m_ItemIndex != itemInst.ItemData.m_ItemIndex)
            {
                continue;
            }
            // Adds the full size of each chosen stack, not its UseCount. With 5 required and a
            // chosen stack of 3, selectCount is 3 and another stack can still be picked.
            selectCount += selectInst.m_ItemCount;
        }
        if (selectCount >= reqCount)
        {
            return false;
        }
        return true;
    }

    public bool IsSelectMaterial(System.UInt64 seq)
    {
        return m_SelectCombineMaterial.ContainsKey(seq);
    }

    /// <summary>
    /// Adds one stack by hand and returns true only when it was added.
    /// </summary>
    public bool SelectMaterial(System.UInt64 seq)
    {
        // Unlike IsCanSelectMaterial, this guards against having no recipe and against an empty
        // inventory.
        if (m_SelectCombineData == null || m_ItemMap == null || m_ItemMap.Count <= 0)
        {
            return false;
        }
        if (m_SelectCombineMaterial.ContainsKey(seq) == true)
        {
            return false;
        }
        NItemInstance itemInst = m_ItemMap.Find(delegate(NItemInstance s)
        {
            return s.ItemSeq == seq;
        });
        if (itemInst == null || itemInst.ItemData == null)
        {
            return false;
        }
        int reqCount = m_SelectCombineData.GetMaterialCount(itemInst.ItemData.m_ItemIndex);
        if (reqCount <= 0)
        {
            return false;
        }
        int selectCount = 0;
        foreach (System.Collections.Generic.KeyValuePair<ulong, NetUseMaterial> pair in m_SelectCombineMaterial)
        {
            NItemInstance selectInst = m_ItemMap.Find(delegate(NItemInstance s)
            {
                return s.ItemSeq == pair.Key;
            });
            if (selectInst == null || selectInst.ItemData == null)
            {
                continue;
            }
            if (selectInst.ItemData.m_ItemIndex != itemInst.ItemData.m_ItemIndex)
            {
                continue;
            }
            selectCount += selectInst.m_ItemCount;
        }
        if (selectCount >= reqCount)
        {
            return false;
        }
        // Takes only what is still missing. With 5 required and chosen stacks totalling 3, a new
        // stack of 4 gets UseCount 2 and a stack of 1 gets 1.
        int materialCountToCheck = reqCount - selectCount;
        NetUseMaterial selectItem = new NetUseMaterial();
        selectItem.ItemSeq = seq;
        selectItem.UseCount = (uint)((materialCountToCheck > itemInst.m_ItemCount) ? itemInst.m_ItemCount : materialCountToCheck);
        m_SelectCombineMaterial.Add(seq, selectItem);
        return true;
    }

    /// <summary>
    /// Removing a sequence that is not selected does nothing.
    /// </summary>
    public void UnSelectMaterial(System.UInt64 seq)
    {
        if (m_SelectCombineMaterial.ContainsKey(seq) == true)
        {
            m_SelectCombineMaterial.Remove(seq);
        }
    }

    /// <summary>
    /// Adds to the caller's counters rather than resetting them, so select and total must start at
    /// zero; an empty inventory leaves them untouched. Matching is on ItemData.m_ItemIndex.
    /// </summary>
    public void CombineMaterialCount(int index, ref int select, ref int total)
    {
        if (m_ItemMap == null || m_ItemMap.Count <= 0)
        {
            return;
        }
        System.Collections.Generic.List<NItemInstance> materialItemList = m_ItemMap.FindAll(delegate(NItemInstance s)
        {
            return s.ItemData.m_ItemIndex == index;
        });
        for (int i = 0; i < materialItemList.Count; i++)
        {
            NItemInstance materialItem = materialItemList[i];
            if (materialItem == null)
            {
                continue;
            }
            // Total sums every stack of the index. Select sums the full size of chosen stacks, not
            // their UseCount.
            total += materialItem.m_ItemCount;
            if (m_SelectCombineMaterial.ContainsKey(materialItem.ItemSeq) == true)
            {
                select += materialItem.m_ItemCount;
            }
        }
    }

    /// <summary>
    /// Final check before a combine request. The output parameters are written only on success, and
    /// both material failures open a notice box before returning false.
    /// </summary>
    public bool CombineCheck(ref int index, ref System.Collections.Generic.List<NetUseMaterial> mat_seq_list, ref int needGold)
    {

        if (m_SelectCombineData == null)
        {
            return false;
        }
        // Checks the whole inventory first. If it does not hold the recipe's materials, a
        // localized notice opens and nothing else is checked.
        if (m_ItemMap == null || m_SelectCombineData.CheckPossible_Material(m_ItemMap) == false)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_HeroEvo_NeedMaterialErr"));
            return false;
        }
        System.Collections.Generic.List<NItemInstance> itemInstList = new System.Collections.Generic.List<NItemInstance>();
        // Maps each chosen sequence back to its instance through BaseInfo.item_seq. Chosen
        // sequences that are no longer in the inventory are left out of this list.
        foreach (System.Collections.Generic.KeyValuePair<ulong, NetUseMaterial> pair in m_SelectCombineMaterial)
        {
            NItemInstance selectInst = m_ItemMap.Find(delegate(NItemInstance s)
            {
                return(ulong)s.BaseInfo.item_seq == pair.Key;
            });
            if (selectInst != null)
            {
                itemInstList.Add(selectInst);
            }
        }
        // CheckPossible_Material_Gold gets the chosen instances and needGold by reference. On
        // success, index gets the recipe's combine index and mat_seq_list gets a new list of the
        // chosen entries in dictionary enumeration order.
        if (m_SelectCombineData.CheckPossible_Material_Gold(itemInstList, ref needGold) == true)
        {
            index = m_SelectCombineData.m_ItemCombineIndex;
            mat_seq_list = System.Linq.Enumerable.ToList(m_SelectCombineMaterial.Values);
            return true;
        }
        // The chosen materials failed the gold-and-material check, so a second localized notice
        // opens.
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemForge_ChangeMaterial"));
        return false;
    }

    public System.Collections.Generic.List<NItemInven.NItemCombineNotify> ItemCombinePossibleList
    {
        get
        {
            return m_ItemCombinePossibleList;
        }
    }
    
    public bool IsItemCombinePossible
    {
         get {
             // True when at least one recipe is in the possible list.
             return (m_ItemCombinePossibleList.Count > 0) ? true : false;
         }
    }

    //  아이템 레드냅,  로비 레드냅
    public bool IsItemCombinePossibleLobbyNotify
    {
        get
        {

            // Returns true at the first entry whose lobby flag is still false, so every newly
            // added entry counts until its flag is set elsewhere.
            foreach (NItemInven.NItemCombineNotify data in m_ItemCombinePossibleList)
            {
                if (data.m_LobbyNotify == false)
                {
                    return true;
                }
            }

            return false;
        }
    }
    // Use this for initialization
    private void Awake()
    {
        // The lists are created here, so any member that reads m_ItemMap or the possible list
        // needs Awake to have run first.
        sm_Instance = this;
        m_ItemMap = new System.Collections.Generic.List<NItemInstance>();
        m_ItemCombinePossibleList = new System.Collections.Generic.List<NItemInven.NItemCombineNotify>();
    }

    private void Start()
    {
        // Marks the newly created inventory dirty.
        m_Dirty = true;
    }

    private void OnDestroy()
    {
        sm_Instance = null;
    }

    /// <summary>
    /// Empties the items and chosen materials and marks the inventory dirty. The selected recipe
    /// and the possible-recipe list are left as they are, so UpdateItemCombinePossibleList must be
    /// rerun to match.
    /// </summary>
    public void Clear()
    {
        m_Dirty = true;
        m_ItemMap.Clear();
        ClearSelectCombineMaterial();
    }

    public void AddItemInst(NItemInstance itemInst)
    {
        if (itemInst == null)
        {
            // A null instance is logged and ignored.
            UnityEngine.Debug.Log("AddItem::itemInst is null.");
            return;
        }

        m_ItemMap.Add(itemInst);
    }

    /// <summary>
    /// The string is parsed as an unsigned sequence number inside FindItemInst, so a non-numeric
    /// string throws there when the list is not empty.
    /// </summary>
    public void RemoveItem(string itemGuid)
    {
        NItemInstance itemInst = null;
        if (FindItemInst(itemGuid, out itemInst))
        {
            RemoveItem(itemInst);
        }
    }

    /// <summary>
    /// Subtracts count from the stack and drops the instance once it reaches zero or below; a stack
    /// of 3 with count 5 ends at -2 and is removed. The chosen-material dictionary is not updated.
    /// </summary>
    public void RemoveItem(ulong itemGuid, int count)
    {
        NItemInstance itemInst = null;
        if (FindItemInst(itemGuid, out itemInst))
        {
            itemInst.m_ItemCount -= count;
            if (itemInst.m_ItemCount <= 0)
            {
                RemoveItem(itemInst);
            }
        }
    }

    /// <summary>
    /// String form of the overload above, with the same parsing as FindItemInst.
    /// </summary>
    public void RemoveItem(string itemGuid, int count)
    {
        NItemInstance itemInst = null;
        if (FindItemInst(itemGuid, out itemInst))
        {
            itemInst.m_ItemCount -= count;
            if (itemInst.m_ItemCount <= 0)
            {
                RemoveItem(itemInst);
            }
        }
    }

    /// <summary>
    /// List.Remove drops only the first reference equal to itemInst.
    /// </summary>
    public void RemoveItem(NItemInstance itemInst)
    {
        if (itemInst != null)
        {
            m_ItemMap.Remove(itemInst);
        }
    }

    /// <summary>
    /// Returns the first listed recipe, which is the earliest found that is still possible. It
    /// returns null when the list is empty or that first entry has no recipe.
    /// </summary>
    public NItemCombineData GetFirstCombinePossibleData()
    {
        if (m_ItemCombinePossibleList == null || m_ItemCombinePossibleList.Count <= 0 ||
            m_ItemCombinePossibleList[0] == null || m_ItemCombinePossibleList[0].m_ItemCombine == null)
        {
            return null;
        }
        return m_ItemCombinePossibleList[0].m_ItemCombine;
    }

    /// <summary>
    /// Rescans every recipe in the data manager's map against the whole inventory, adding newly
    /// possible recipes and removing ones that are no longer possible.
    /// </summary>
    public void UpdateItemCombinePossibleList()
    {
        System.Collections.Generic.Dictionary<int, NItemCombineData> itemCombineDataMap = NDataManager.sm_Instance.DATA_ITEMCOMBINE_MAP;
        // Scratch output for CombineCheck_All_G, cleared for each recipe; its contents and
        // selectCount are discarded after each check.
        System.Collections.Generic.Dictionary<ulong, int> selectMaterialMap = new System.Collections.Generic.Dictionary<ulong, int>();

        foreach (System.Collections.Generic.KeyValuePair<int, NItemCombineData> pair in itemCombineDataMap)
        {
            int selectCount = 0;
            selectMaterialMap.Clear();
            bool checkPossible = false;

            NItemCombineData itemCombineData = pair.Value;
            if (itemCombineData.CombineCheck_All_G(m_ItemMap, ref selectMaterialMap, ref selectCount))
            {
                checkPossible = true;
            }

            if (checkPossible == true)
            {
                // Entries are matched by reference to the recipe object. A recipe already listed
                // keeps its entry and flags, so it is not flagged as new again.
                if (null == m_ItemCombinePossibleList.Find(delegate(NItemCombineNotify s){
                    return( s.m_ItemCombine == itemCombineData );
                }) )
                {
                    NItemCombineNotify notifyInst = new NItemCombineNotify();
                    notifyInst.m_ItemCombine = itemCombineData;
                    notifyInst.m_Notify = false;
                    notifyInst.m_LobbyNotify = false;
                    m_ItemCombinePossibleList.Add(notifyInst);
                }
            }
            else
            {
                // Removes at most one entry, the first that refers to this recipe.
                for (int i = 0; i < m_ItemCombinePossibleList.Count; i++)
                {
                    NItemCombineNotify notifyInst = m_ItemCombinePossibleList[i];
                    if (notifyInst.m_ItemCombine == itemCombineData)
                    {
                        m_ItemCombinePossibleList.Remove(notifyInst);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True if any listed recipe's output type maps to the category. Weapon maps to Weapons; Armor,
    /// Gloves and Shose map to Armors; Ring and Necklace map to Accessory; the two lottery box
    /// types map to Etc.
    /// </summary>
    public bool IsPossibleItemCombineCategory(NCombineCategory combineCategory)
    {
        bool isPossible = false;
        for (int i = 0; i < m_ItemCombinePossibleList.Count; i++)
        {
            NItemCombineNotify notifyInst = m_ItemCombinePossibleList[i];
            if (notifyInst.m_ItemCombine == null || notifyInst.m_ItemCombine.m_ItemData == null)
            {
                continue;
            }
            // Other item types leave isPossible unchanged, and it is still false there because the
            // loop stops at the first true.
            switch (notifyInst.m_ItemCombine.m_ItemData.m_ItemType)
            {
                case NItemType.Weapon:
                    isPossible = (combineCategory == NCombineCategory.Weapons);
                    break;
                case NItemType.Armor:
                case NItemType.Gloves:
                case NItemType.Shose:
                    isPossible = (combineCategory == NCombineCategory.Armors);
                    break;
                case NItemType.Ring:
                case NItemType.Necklace:
                    isPossible = (combineCategory == NCombineCategory.Accessory);
                    break;
                case NItemType.HBoxLottery:
                case NItemType.DBoxLottery:
                    isPossible = (combineCategory == NCombineCategory.Etc);
                    break;
            }
            if (isPossible == true)
            {
                break;
            }
        }
        return isPossible;
    }

    /// <summary>
    /// Uses the same type-to-category mapping, but the recipe's output grade from GetItemGrade must
    /// also equal gradeName; a Weapon recipe of another grade does not count for Weapons.
    /// </summary>
    public bool IsPossibleItemCombineCategory(NCombineCategory combineCategory, NItemGradeName gradeName)
    {
        bool isPossible = false;
        for (int i = 0; i < m_ItemCombinePossibleList.Count; i++)
        {
            NItemCombineNotify notifyInst = m_ItemCombinePossibleList[i];
            if (notifyInst.m_ItemCombine == null)
            {
                continue;
            }
            NItemData itemData = notifyInst.m_ItemCombine.m_ItemData;
            if (itemData == null)
            {
                continue;
            }
            switch (itemData.m_ItemType)
            {
                case NItemType.Weapon:
                    isPossible = ((combineCategory == NCombineCategory.Weapons) && (gradeName == itemData.GetItemGrade()));
                    break;
                case NItemType.Armor:
                case NItemType.Gloves:
                case NItemType.Shose:
                    isPossible = ((combineCategory == NCombineCategory.Armors) && (gradeName == itemData.GetItemGrade()));
                    break;
                case NItemType.Ring:
                case NItemType.Necklace:
                    isPossible = ((combineCategory == NCombineCategory.Accessory) && (gradeName == itemData.GetItemGrade()));
                    break;
                case NItemType.HBoxLottery:
                case NItemType.DBoxLottery:
                    isPossible = ((combineCategory == NCombineCategory.Etc) && (gradeName == itemData.GetItemGrade()));
                    break;
            }
            if (isPossible == true)
            {
                break;
            }
        }
        return isPossible;
    }

    // 아이템 리스트 갱신
    public void UpdateItemInven(UnityEngine.MonoBehaviour monoObj, string methodName)
    {
        // Both parameters are ignored. This only starts the session's full item-list coroutine and
        // does nothing when Unity's object check says the session is null or destroyed.
        if (NSession.sm_Session)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());
        }
    }

    /// <summary>
    /// Sets an absolute count, unlike RemoveItem, which subtracts. A count of zero or less removes
    /// the instance.
    /// </summary>
    public void UpdateItemCount(string itemGuid, int count)
    {
        NItemInstance itemInst = null;
        if (FindItemInst(itemGuid, out itemInst))
        {
            itemInst.m_ItemCount = count;
            if (itemInst.m_ItemCount <= 0)
            {
                RemoveItem(itemInst);
            }
        }
    }

    /// <summary>
    /// Returns the instance even after it was removed for dropping to zero, so callers can read its
    /// final count. It returns null when the sequence is unknown.
    /// </summary>
    public NItemInstance UpdateItemSubCount(string itemGuid, int count)
    {
        NItemInstance itemInst = null;
        if (FindItemInst(itemGuid, out itemInst))
        {
            itemInst.m_ItemCount -= count;
            if (itemInst.m_ItemCount <= 0)
            {
                RemoveItem(itemInst);
            }
        }

        return itemInst;
    }

    /// <summary>
    /// Counts owned units of an item index; when enhance is positive, only instances enhanced to at
    /// least that level count. Count-type stacks of 10 and 5 give 15, while two instances of any
    /// other use type give 2.
    /// </summary>
    public int GetItemInstCount(int itemIndex, int enhance)
    {
        int itemCount = 0;
        foreach (NItemInstance itemInst in m_ItemMap)
        {
            if (itemIndex == itemInst.m_ItemIndex)
            {
                if(enhance > 0 && itemInst.GetItemEnhance() < enhance)
                {
                    continue;
                }
            }
            else
            {
                continue;
            }
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.ItemData.m_ItemUseType == NItemUseType.Count)
            {
                itemCount += itemInst.m_ItemCount;
            }
            else
            {
                itemCount++;
            }
        }
        return itemCount;
    }

    /// <summary>
    /// Same counting rule, matched on the item data's material key instead of the index.
    /// </summary>
    public int GetItemInstCountByMtrl(int materialKey, int enhance)
    {
        int itemCount = 0;
        foreach (NItemInstance itemInst in m_ItemMap)
        {
            if (itemInst != null && itemInst.ItemData != null && itemInst.ItemData.m_MaterialKey == materialKey)
            {
                if (enhance > 0 && itemInst.GetItemEnhance() < enhance)
                {
                    continue;
                }
            }
            else
            {
                continue;
            }
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.ItemData.m_ItemUseType == NItemUseType.Count)
            {
                itemCount += itemInst.m_ItemCount;
            }
            else
            {
                itemCount++;
            }
        }
        return itemCount;
    }

    /// <summary>
    /// Same counting rule, matched on GetItemType. The default enhance of 0 means no enhance
    /// filter.
    /// </summary>
    public int GetItemInstCountByType(NItemType itemType, int enhance = 0)
    {
        int itemCount = 0;
        foreach (NItemInstance itemInst in m_ItemMap)
        {
            if (itemInst != null && itemInst.ItemData != null && itemInst.GetItemType() == itemType)
            {
                if (enhance > 0 && itemInst.GetItemEnhance() < enhance)
                {
                    continue;
                }
            }
            else
            {
                continue;
            }
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.ItemData.m_ItemUseType == NItemUseType.Count)
            {
                itemCount += itemInst.m_ItemCount;
            }
            else
            {
                itemCount++;
            }
        }
        return itemCount;
    }

    /// <summary>
    /// Matches BaseInfo.item_seq against the parsed string. A null string returns false, but an
    /// unparsable one throws from ulong.Parse, which runs once for each element scanned.
    /// </summary>
    public bool FindItemInst(string guid, out NItemInstance itemInst)
    {
        itemInst = null;
        if (guid == null)
        {
            return false;
        }

        itemInst = m_ItemMap.Find(delegate(NItemInstance item)
        {
            return (ulong)item.BaseInfo.item_seq == ulong.Parse(guid);
        });

        if (itemInst != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Numeric form: true with the first instance whose sequence matches, otherwise false with
    /// itemInst null.
    /// </summary>
    public bool FindItemInst(ulong guid, out NItemInstance itemInst)
    {
        itemInst = null;

        itemInst = m_ItemMap.Find(delegate(NItemInstance item)
        {
            return (ulong)item.BaseInfo.item_seq == guid;
        });

        if (itemInst != null)
        {
            return true;
        }

        return false;
    }

    public NItemInstance FindItemInst(ulong guid)
    {
        // Returns the first instance with that sequence, or null.
        return m_ItemMap.Find(delegate(NItemInstance item)
        {
            return (ulong)item.BaseInfo.item_seq == guid;
        });
    }

    public NItemInstance FindItemInst(string guid)
    {
        // Parses before searching, so a null or non-numeric string throws here, unlike the out
        // overload, which returns false for null.
        return FindItemInst(ulong.Parse(guid));
    }

    /// <summary>
    /// Returns the first instance of the index, skipping instances with no item data.
    /// </summary>
    public NItemInstance FindItemInstByIndex(int index)
    {
        foreach (NItemInstance itemInst in m_ItemMap)
        {
            if (itemInst.ItemData == null)
            {
                continue;
            }
            if (itemInst.ItemData.m_ItemIndex == index)
            {
                return itemInst;
            }
        }
        return null;
    }
        
     /// <summary>
     /// Returns null rather than an empty list when nothing matches, so callers must check for
     /// null.
     /// </summary>
     public System.Collections.Generic.List<NItemInstance> FindItemInstListByIndex(int index)
    {
            System.Collections.Generic.List<NItemInstance> retList = new System.Collections.Generic.List<NItemInstance>();

            foreach (NItemInstance itemInst in m_ItemMap)
            {
                if (itemInst.ItemData.m_ItemIndex == index)
                {
                    retList.Add(itemInst);
                }
            }

            if (retList.Count > 0)
            {
                return retList;
            }
            return null;
        }

        /// <summary>
        /// Same null-when-empty rule, matched on item type.
        /// </summary>
        public System.Collections.Generic.List<NItemInstance> FindItemInstListByType(NItemType type)
        {
            System.Collections.Generic.List<NItemInstance> retList = new System.Collections.Generic.List<NItemInstance>();

            foreach (NItemInstance itemInst in m_ItemMap)
            {
                if (itemInst.ItemData.m_ItemType == type)
                {
                    retList.Add(itemInst);
                }
            }
            if (retList.Count > 0)
            {
                return retList;
            }
            return null;
        }

    /// <summary>
    /// Finds a count-type stack of the index that still has room, meaning its count is below
    /// m_ItemCountMax. A null result means every stack is full or none exists.
    /// </summary>
    public NItemInstance FindCountItemInstByIndexNoMax(int index)
    {
        foreach (NItemInstance itemInst in m_ItemMap)
        {
            if (itemInst.ItemData == null || itemInst.ItemData.IsCountItem() == false)
            {
                continue;
            }
            if (itemInst.ItemData.m_ItemIndex == index && itemInst.m_ItemCount < itemInst.ItemData.m_ItemCountMax)
            {
                return itemInst;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first instance of the type, skipping instances with no item data.
    /// </summary>
    public NItemInstance FindItemInstByType(NItemType type)
    {
        foreach (NItemInstance itemInst in m_ItemMap)
        {
            if (itemInst.ItemData == null)
            {
                continue;
            }
            if (itemInst.ItemData.m_ItemType == type)
            {
                return itemInst;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the equipment list of the card that NCardTroopInven's troop dictionary finds for
    /// cardGuid, not this inventory's list. It returns null if the card or its list is missing or
    /// nothing matches.
    /// </summary>
    public NItemInstance FindItemByEquipGuid(string cardGuid, string itemGuid)
    {
        NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
        if (cardInst != null && null != cardInst.EquipList)
        {
            for (int i = 0; i < cardInst.EquipList.Count; i++)
            {
                if (cardInst.EquipList[i].m_ItemGuid == itemGuid)
                {
                    return cardInst.EquipList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same card lookup, returning the first equipped item of the given type.
    /// </summary>
    public NItemInstance FindItemByEquipType(string cardGuid, NItemType type)
    {
        NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
        if (cardInst != null && null != cardInst.EquipList)
        {
            for (int i = 0; i < cardInst.EquipList.Count; i++)
            {
                if (cardInst.EquipList[i].GetItemType() == type)
                {
                    return cardInst.EquipList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same card lookup, matching on item sequence.
    /// </summary>
    public NItemInstance FindItemByEquipSeq(string cardGuid, ulong itemSeq)
    {
        NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
        if (cardInst != null && null != cardInst.EquipList)
        {
            for (int i = 0; i < cardInst.EquipList.Count; i++)
            {
                if (cardInst.EquipList[i].ItemSeq == itemSeq)
                {
                    return cardInst.EquipList[i];
                }
            }
        }
        return null;
    }

    public bool UpdateCardEquip(NCardInstance cardInst)
    {
        return false;
    }

    /// <summary>
    /// For count-type items that are not wealth items, converts a reward amount into the number of
    /// stack boundaries it crosses; otherwise the amount is returned unchanged.
    /// </summary>
    public long GetHaveItemCountByCountType(NItemInstance itemInst, long itemCount)
    {
        // 카운트 타입 or 재화 아이템이 아니면 기존 보상 카운트로,
        if(null == itemInst ||  !itemInst.IsCountItem() || itemInst.IsWealthItem())
        {
            return itemCount;
        }

        // 카운트 타입인 경우만 정확하게 수량 체크 진행
        long haveItemCount = this.GetHaveItemCount(itemInst.GetItemIndex());

        // Integer division counts boundaries crossed. With m_ItemCountMax 99, holding 90 and
        // receiving 20 gives 110/99 - 90/99 = 1 - 0 = 1, while holding 0 and receiving 50 gives 0.
        long retCount = ((haveItemCount + itemCount) / itemInst.ItemData.m_ItemCountMax) - ((haveItemCount) / itemInst.ItemData.m_ItemCountMax); 
        return retCount;
    }

    /// <summary>
    /// Sums stack sizes over every instance of the index, regardless of use type or lock state.
    /// </summary>
    public int GetHaveItemCount(int itemIndex)
    {
        int totalCount = 0;
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return 0;
        }
        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.ItemIndex != itemIndex)
            {
                continue;
            }
            totalCount += itemInst.m_ItemCount;
        }
        return totalCount;
    }

    /// <summary>
    /// Returns the number of instances in the list, not units held, so each stack counts once.
    /// </summary>
    public int GetItemTotalCount()
    {
        int totalCount = 0;
        if (m_ItemMap != null)
        {
            totalCount = m_ItemMap.Count;
        }
        return totalCount;            
    }

    /// <summary>
    /// Uses only the index of the first instance found of that type, so other indexes of the same
    /// type are not counted. It returns 0 when the type is absent.
    /// </summary>
    public int GetNetUseMaterialsCount(NItemType type)
    {
        NItemInstance itemInst = FindItemInstByType(type);
        if (itemInst != null)
        {
            return GetNetUseMaterialsCount(itemInst.m_ItemIndex);
        }
        return 0;
    }

    /// <summary>
    /// Gives the same total as GetHaveItemCount.
    /// </summary>
    public int GetNetUseMaterialsCount(int itemIndex)
    {
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return 0;
        }
        int totalCount = 0;
        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.ItemIndex != itemIndex)
            {
                continue;
            }
            totalCount += itemInst.m_ItemCount;
        }
        return totalCount;
    }

    public System.Collections.Generic.List<NetUseMaterial> GetNetUseMaterials(NItemType type, int materialCost)
    {
        // Looks up through sm_Instance rather than this, then uses the first matching instance's
        // index. It returns null when the type is absent.
        NItemInstance itemInst = sm_Instance.FindItemInstByType(type);
        if (itemInst != null)
        {
            return GetNetUseMaterials(itemInst.m_ItemIndex, materialCost);
        }
        return null;
    }

    /// <summary>
    /// Builds the stacks to spend for materialCost units of an index, using the smallest stacks
    /// first.
    /// </summary>
    public System.Collections.Generic.List<NetUseMaterial> GetNetUseMaterials(int itemIndex, int materialCost)
    {
        System.Collections.Generic.List<NetUseMaterial> listMaterial = new System.Collections.Generic.List<NetUseMaterial>();
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return null;
        }
        System.Collections.Generic.List<NItemInstance> itemSortIn = new System.Collections.Generic.List<NItemInstance>();

        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.ItemIndex != itemIndex)
            {
                continue;
            }
            itemSortIn.Add(itemInst);
        }
        // Ascending by stack size, so small stacks are emptied before larger ones are split.
        itemSortIn.Sort(delegate(NItemInstance a, NItemInstance b)
        {
            if (a != null && b != null)
            {
                if (a.m_ItemCount > b.m_ItemCount)
                {
                    return 1;
                }
                else if (a.m_ItemCount < b.m_ItemCount)
                {
                    return -1;
                }
            }
            return 0;
        });

        int tmpCount = materialCost;
        foreach (NItemInstance itemInst in itemSortIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            // Takes whole stacks while each is smaller than what remains, then takes the rest from
            // the next stack and stops. For a cost of 10 with stacks 3, 4 and 8: 3 leaves 7, 4
            // leaves 3, and 3 comes from the 8. If the stacks run out first, the list covers only
            // what exists and shows no shortfall; a cost of 0 yields one entry with UseCount 0
            // when any stack exists.
            if (itemInst.m_ItemCount < tmpCount)
            {
                NetUseMaterial net = new NetUseMaterial();
                net.ItemSeq = itemInst.ItemSeq;
                net.UseCount = (uint)itemInst.m_ItemCount;
                listMaterial.Add(net);
                tmpCount -= itemInst.m_ItemCount;
            }
            else
            {
                NetUseMaterial net = new NetUseMaterial();
                net.ItemSeq = itemInst.ItemSeq;
                net.UseCount = (uint)tmpCount;
                listMaterial.Add(net);
                break;
            }
        }
        return listMaterial;
    }

    /// <summary>
    /// Clears the new flag on every instance.
    /// </summary>
    public void ClearNewItem()
    {
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return;
        }
        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            itemInst.newItem = false;
        }
    }

    /// <summary>
    /// Clears the new flag only on instances for which IsDevilCrystal is true.
    /// </summary>
    public void ClearNewDevilItem()
    {
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return;
        }
        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null || itemInst.IsDevilCrystal() == false )
            {
                continue;
            }
            itemInst.newItem = false;
        }
    }

    /// <summary>
    /// Returns true as soon as any instance has the new flag.
    /// </summary>
    public bool IsNewItemInItemInven()
    {
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return false;
        }
        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.newItem == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true as soon as an instance of the given type has the new flag.
    /// </summary>
    public bool IsNewItemByType(NItemType itemType)
    {
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return false;
        }
        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.GetItemType() != itemType)
            {
                continue;
            }
            if (itemInst.newItem == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Weapon, Armor, Gloves, Shose, Ring, Necklace, DevilCrystal and MaterialEnhance are skipped;
    /// any instance of another type with the new flag returns true.
    /// </summary>
    public bool IsNewItemCategoryEtc()
    {
        System.Collections.Generic.List<NItemInstance> itemIn = m_ItemMap;
        if (itemIn == null)
        {
            return false;
        }
        foreach (NItemInstance itemInst in itemIn)
        {
            if (itemInst == null)
            {
                continue;
            }
            if (itemInst.GetItemType() == NItemType.Weapon || itemInst.GetItemType() == NItemType.Armor || itemInst.GetItemType() == NItemType.Gloves
                || itemInst.GetItemType() == NItemType.Shose || itemInst.GetItemType() == NItemType.Ring || itemInst.GetItemType() == NItemType.Necklace
                || itemInst.GetItemType() == NItemType.DevilCrystal || itemInst.GetItemType() == NItemType.MaterialEnhance)
            {
                continue;
            }
            if (itemInst.newItem == true)
            {
                return true;
            }
        }
        return false;
    }
}
