/*
 * Builds a grid of item entries for one item type and grade. It reads the entries from the data
 * manager's item map and keeps only the first item found for each material key. It sorts them with
 * a sort choice and direction shared by every instance, then creates one prefab child per item.
 * The filtered list is cached and rebuilt only when the type or grade changes, but the grid's
 * children are destroyed and re-created on every UpdateGui call. If nothing matches, the whole
 * GameObject destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NItemListGui : NGuiBase
{
    [HideInInspector]
    public static GameSort.SortType m_SelectAbility;
    [HideInInspector]
    public NItemType m_Type;
    /// <summary>
    /// Grades 1 to 6 have a title in GetItemGroupTitle and any other grade gets an empty title; it
    /// is also the filter used when the list is built.
    /// </summary>
    public int m_Grade;
    [HideInInspector]
    public string m_Title = string.Empty;

    public UILabel m_txListTitle;
    public UIGrid m_Grid;
    public GameObject m_ItemPrefab;

    /// <summary>
    /// Filtered list cached between calls; it is reused as long as m_Type and m_Grade match
    /// m_LastType and m_LastGrade.
    /// </summary>
    private List<NItemData> m_List = new List<NItemData>();

    private NItemType m_LastType;
    private int m_LastGrade;
    /// <summary>
    /// Forces the first build even when m_Type and m_Grade still equal the default values held in
    /// m_LastType and m_LastGrade.
    /// </summary>
    private bool m_bListBuilt = false;

    /// <summary>
    /// Maps grades 1 to 6 to fixed labels; every other value, including 0, falls through to an
    /// empty string.
    /// </summary>
    public string GetItemGroupTitle()
    {
        switch (m_Grade)
        {
            case 1:
                return "일반";

            case 2:
                return "고급";

            case 3:
                return "희귀";

            case 4:
                return "영웅";

            case 5:
                return "전설";

            case 6:
                return "신화";
        }
        return string.Empty;
    }

    public void UpdateGui()
    {
        if (m_txListTitle != null)
        {
            m_txListTitle.text = GetItemGroupTitle();
        }

        if (m_Grid == null || m_ItemPrefab == null)
        { return; }

        bool bUpdate = false;
        // Destroy only takes effect after the current frame, so the children are also detached
        // right away; otherwise Reposition below would still lay out the old entries next to the
        // new ones.
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        m_Grid.transform.DetachChildren();

        // The list is built on the first pass and rebuilt when the type or the grade changes.
        if (!m_bListBuilt || m_LastType != m_Type || m_LastGrade != m_Grade)
        {
            m_List.Clear();

            Dictionary<int, NItemData> dicMap = NDataManager.sm_Instance.DATA_ITEM_MAP;
            // Material keys already taken. Only the first item met for each key is kept, in the
            // dictionary's enumeration order; for example, of two matching items that share
            // material key 10, only the one enumerated first is listed.
            List<int> countList = new List<int>();
            foreach (KeyValuePair<int, NItemData> pair in dicMap)
            {
                if (pair.Value == null)
                    continue;
                if (pair.Value.m_ItemType != m_Type)
                    continue;

                if (pair.Value.m_ItemGrade != m_Grade)
                    continue;

                if (countList.Contains(pair.Value.m_MaterialKey) == false)
                {
                    countList.Add(pair.Value.m_MaterialKey);
                    m_List.Add(pair.Value);
                }
            }
            countList.Clear();

            m_LastType = m_Type;
            m_LastGrade = m_Grade;
            m_bListBuilt = true;
            bUpdate = true;
        }

        // With no matching item the whole object is removed, not just hidden, so an empty type and
        // grade leaves no section behind.
        if (m_List.Count <= 0)
        {
            Destroy(gameObject);
            return;
        }

        // Primary key depends on m_SelectAbility, and m_IsLow flips the direction (true gives
        // ascending, false descending). For example, with Attack selected, item a with AD buffs 10
        // and 5 totals 15 against b's 12, so a sorts first when m_IsLow is false. Ties fall
        // through to the fixed keys at the end.
        m_List.Sort((a, b) =>
        {
            if (a != null && b != null)
            {
                if ((int)m_SelectAbility == 0 || m_SelectAbility == GameSort.SortType.Grade)
                {
                    if (a.m_ItemGrade > b.m_ItemGrade) { return m_IsLow ? 1 : -1; }
                    if (a.m_ItemGrade < b.m_ItemGrade) { return m_IsLow ? -1 : 1; }
                }
                else
                {
                    // Holds one buff type per sort choice; a sort choice not listed leaves it
                    // empty, so both totals stay 0 and the fixed keys decide the order.
                    List<NBuffType> aBuffType = new List<NBuffType>();
                    switch (m_SelectAbility)
                    {
                        case GameSort.SortType.Attack: aBuffType.Add(NBuffType.AD); break;
                        case GameSort.SortType.Magic: aBuffType.Add(NBuffType.AP); break;
                        case GameSort.SortType.Defence: aBuffType.Add(NBuffType.Armor); break;
                        case GameSort.SortType.Regist: aBuffType.Add(NBuffType.Resist); break;
                        case GameSort.SortType.Life: aBuffType.Add(NBuffType.Life); break;
                        case GameSort.SortType.Mana: aBuffType.Add(NBuffType.Mana); break;
                        case GameSort.SortType.Critical: aBuffType.Add(NBuffType.CriticalChance); break;
                    }

                    float aBuffValue = 0f;
                    float bBuffValue = 0f;

                    for (int i = 0; i < a.m_BuffList.Count; i++)
                    {
                        NBuffData buff = a.m_BuffList[i];
                        if (buff == null)
                        { continue; }
                        for (int j = 0; j < aBuffType.Count; j++)
                        {
                            if (buff.GetBuffType() == aBuffType[j])
                            {
                                aBuffValue += (float)buff.m_BuffValue;
                                // Stops at the first matching type so each buff entry is added
                                // only once.
                                break;
                            }
                        }
                    }
                    for (int i = 0; i < b.m_BuffList.Count; i++)
                    {
                        NBuffData buff = b.m_BuffList[i];
                        if (buff == null)
                        { continue; }
                        for (int j = 0; j < aBuffType.Count; j++)
                        {
                            if (buff.GetBuffType() == aBuffType[j])
                            {
                                bBuffValue += (float)buff.m_BuffValue;
                                break;
                            }
                        }
                    }

                    if (aBuffValue > bBuffValue) { return m_IsLow ? 1 : -1; }
                    if (aBuffValue < bBuffValue) { return m_IsLow ? -1 : 1; }
                }

                // The list holds only one type and one grade, so the grade and type comparisons
                // always tie here and the job type decides; items equal on all keys return 0.
                if (a.m_ItemGrade > b.m_ItemGrade)
                { return -1; }
                if (a.m_ItemGrade < b.m_ItemGrade)
                { return 1; }

                if (a.m_ItemType > b.m_ItemType)
                { return 1; }
                if (a.m_ItemType < b.m_ItemType)
                { return -1; }

                if (a.m_JobType > b.m_JobType)
                { return 1; }
                if (a.m_JobType < b.m_JobType)
                { return -1; }
            }
            return 0;
        });

        for (int i = 0; i < m_List.Count; i++)
        {
            NItemData item = m_List[i];
            if (item == null)
            { continue; }

            // One prefab instance per item, activated in case the prefab is stored inactive; the
            // item data is handed to its NUpdateItemInfo, which fills the entry.
            GameObject child = AddChild(m_Grid.gameObject, m_ItemPrefab);
            if (child == null)
            { continue; }

            child.gameObject.SetActive(true);
            NUpdateItemInfo updateItem = child.GetComponent<NUpdateItemInfo>();
            if (updateItem != null)
            {
                updateItem.Item_Data = item;
            }
        }

        // Lays out only the new children, because the old ones were detached above.
        m_Grid.Reposition();
    }
    /// <summary>
    /// Static sort direction shared by every list; true sorts the chosen key ascending.
    /// </summary>
    [HideInInspector]
    public static bool m_IsLow = false;
}
