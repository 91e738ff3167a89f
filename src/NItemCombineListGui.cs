/*
 * Fills an NGUI grid with pooled NItemCombineObject rows, either for a list of combine recipes or
 * for the materials of one recipe, then lays out the grid and resets the scroll view. Recipe lists
 * are sorted by the inventory's TryCombineAbility mode and filtered by TryCombineGrade and
 * activity before rows are reused or cloned from m_Object. After a recipe list is shown, and when
 * the width-resize component reports a change, UpdateCOC moves the panel so the row holding the
 * inventory's selected recipe sits at the panel origin. Sorting, filtering and selection all read
 * shared state from the NItemInven singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NItemCombineListGui : NGuiBase
{
    /// <summary>
    /// Template row that is cloned into the grid when no inactive row is free for reuse; when it is
    /// null the material overload of UpdateGui builds no rows.
    /// </summary>
    public NItemCombineObject m_Object;
    /// <summary>
    /// Material rows anchor their width to this scroll view's transform, and UpdateCOC shifts its
    /// panel to bring the selected row into view.
    /// </summary>
    public UIScrollView m_Scroll;
    public UIGrid m_Grid;
    /// <summary>
    /// When true, a recipe-list refresh ends by scrolling to the selected recipe; onChange scrolls
    /// whatever this flag says.
    /// </summary>
    public bool m_UpdateCOC = true;
    /// <summary>
    /// Shown only when the recipe array passed in is null or has no entries; a non-empty array
    /// whose entries are all filtered out still hides it.
    /// </summary>
    public GameObject m_objNotice;

    public NItemCombineListGui()
        : base()
    {
    }


    //-------------------------------------------------------------------------------
    public void Awake()
    {
        // The hook is only installed when the resize component sits on this same GameObject, so
        // width changes re-run the scroll to the selected row.
        NResizeGridOnlyWidth resize = GetComponent<NResizeGridOnlyWidth>();
        if (resize != null)
        {
            resize.onChange = onChange;
        }
    }

    public void onChange()
    {
        UpdateCOC();
    }

    /// <summary>
    /// Counts only active children, so index is a position among visible rows; for children
    /// [active, inactive, active], index 1 returns the third child. Returns null for an index past
    /// the last active row.
    /// </summary>
    public Transform GetActiveChild(int index)
    {
        if (m_Grid == null)
        {
            return null;
        }

        int cnt = 0;
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            Transform child = m_Grid.GetChild(i);
			if (child == null || !child.gameObject.activeSelf)
            {
                continue;
            }

            if(index == cnt)
            {
                return child;
            }
            ++cnt;
        }

        return null;
    }

    /// <summary>
    /// Each material entry takes an inactive row from the grid or clones m_Object when none is
    /// free; itemType is the owning recipe's item type and is forwarded so each row picks its
    /// collect or decomposition button.
    /// </summary>
    public void UpdateGui(NItemCombineData.NItemCombineMaterialData[] matData, NItemType itemType, bool refresh)
    {
        UnActiveChild(m_Grid);

        if (matData != null && m_Object != null)
        {
            for (int i = 0; i < matData.Length; ++i)
            {
                NItemCombineData.NItemCombineMaterialData matItemData = matData[i];

                GameObject child = null;
                child = GetUnActiveChild<NItemCombineObject>(m_Grid.transform);

                if (child == null)
                {
                    child = AddChild(m_Grid.gameObject, m_Object.gameObject, false);
                }

				// A row that can neither be reused nor cloned is skipped, so the grid can end up
				// with fewer rows than entries.
				if (child == null)
				{
					continue;
				}
				child.SetActive(true);
				NItemCombineObject script = child.GetComponent<NItemCombineObject>();
                if (script != null)
                {
                    // Anchors the row's left and right edges to the scroll view and applies them
                    // once so the row takes the view's width, then clears the anchors so the width
                    // stays fixed while the grid moves the row.
                    UIRect rect = script.GetComponent<UIRect>();
                    rect.leftAnchor.target = m_Scroll.transform;
                    rect.rightAnchor.target = m_Scroll.transform;
                    rect.ResetAnchors();
                    rect.UpdateAnchors();
                    rect.SetAnchor((Transform)null);

                    script.UpdateGui(matItemData, refresh);
                    script.UpdateDecompositionButton(itemType);
                }
            }
        }

        // Reposition runs after every row has been activated so the grid lays out only the final
        // set of visible rows.
        if (m_Grid != null)
            m_Grid.Reposition();

        if (m_Scroll != null)
            m_Scroll.ResetPosition();
    }

    public void UpdateGui(NItemCombineData[] datas, bool refresh)
    {
        bool noticeCheck = false;
        // Rows are hidden before the grid null check, so a missing grid returns early without
        // touching the notice or the scroll position.
        UnActiveChild(m_Grid);

        if (m_Grid == null)
        {
            return;
        }

        if (datas != null)
        {
            // Sorts in place, so the caller's array is left in display order after this call.
            SortData(datas);
            for (int i = 0; i < datas.Length; ++i)
            {
                NItemCombineData idata = datas[i];
                bool b_data_Grade = false;

                if (idata.m_ItemData != null)
                {
                    // All lets every recipe through; Myth, Legend, Hero and Rare let through only
                    // recipes whose item grade matches. Any other TryCombineGrade value, and any
                    // recipe with no m_ItemData, leave the flag false and the recipe is skipped.
                    switch (NItemInven.sm_Instance.TryCombineGrade)
                    {
                        case NCombineGrade.Myth:
                            {
                                if(idata.m_ItemData.GetItemGrade() == NItemGradeName.Myth)
                                {
                                    b_data_Grade = true;
                                }
                            }
                            break;
                        case NCombineGrade.Legend:
                            {
                                if(idata.m_ItemData.GetItemGrade() == NItemGradeName.Legend)
                                {
                                    b_data_Grade = true;
                                }
                            }
                            break;
                        case NCombineGrade.Hero:
                            {
                                if(idata.m_ItemData.GetItemGrade() == NItemGradeName.Hero)
                                {
                                    b_data_Grade = true;
                                }
                            }
                            break;
                        case NCombineGrade.Rare:
                            {
                                if(idata.m_ItemData.GetItemGrade() == NItemGradeName.Rare)
                                {
                                    b_data_Grade = true;
                                }
                            }
                            break;
                        case NCombineGrade.All:
                            {
                                b_data_Grade = true;
                            }
                            break;
                    }
                }

                if (b_data_Grade == false)
                {
                    continue;
                }

                // Inactive recipes are dropped after the grade filter and never take a row.
                if (datas[i].m_Activity == false)
                    continue;

                GameObject child = null;
                child = GetUnActiveChild<NItemCombineObject>(m_Grid.transform);

                if (child == null)
                {
                    child = AddChild(m_Grid.gameObject, m_Object.gameObject, false);
                }

				if (child == null)
				{
					continue;
				}

				child.SetActive(true);
                NItemCombineObject script = child.GetComponent<NItemCombineObject>();
                if (script != null)
                {
                    script.UpdateGui(idata, refresh);
                }
            }

            // Only an empty array raises the notice; the grade and activity filters do not affect
            // it.
            if (datas.Length == 0)
            {
                noticeCheck = true;
            }
        }
        else
        {
            noticeCheck = true;
        }

        if(m_objNotice)
        {
            m_objNotice.SetActive(noticeCheck);
        }

        m_Grid.Reposition();

        if (m_Scroll != null)
            m_Scroll.ResetPosition();

        // Scrolling runs after Reposition and ResetPosition so it measures the row at its final
        // grid position.
        if (m_UpdateCOC)
        {
            UpdateCOC();
        }
    }

    //-------------------------------------------------------------------------------
    protected void UpdateCOC()
    {
        // Looks for the first active row whose combine_data is the same instance as the
        // inventory's selected recipe; nothing moves when there is no selection, no grid or no
        // such row.
        NItemCombineData itemData = null;
        if (NItemInven.sm_Instance != null)
        {
            itemData = NItemInven.sm_Instance.SelectCombineData;
        }

        GameObject first = null;
        if (itemData != null && m_Grid != null)
        {
            for (int i = 0; i < m_Grid.transform.childCount; ++i)
            {
                GameObject child = m_Grid.transform.GetChild(i).gameObject;
                NItemCombineObject com = null;
                if (child != null && child.activeSelf)
                {
                    com = child.GetComponent<NItemCombineObject>();
                }

                if (com == null)
                {
                    continue;
                }

                // This is a reference comparison, so an equal but separate NItemCombineData does
                // not count as the selection.
                if (com.combine_data != NItemInven.sm_Instance.SelectCombineData)
                {
                    continue;
                }

                first = child;
                break;
            }
        }

        if (first == null)
        {
            return;
        }

        if (m_Scroll != null && m_Scroll.panel != null)
        {
            // Negates the row's position in the panel's local space, so moving the panel there
            // brings the row to the panel origin; a row at (0, -240) gives (0, 240). Axes the
            // scroll view cannot move keep the panel's current coordinate.
            Vector3 constrain = -m_Scroll.panel.cachedTransform.InverseTransformPoint(first.transform.position);
            if (!m_Scroll.canMoveHorizontally)
            {
                constrain.x = m_Scroll.panel.cachedTransform.localPosition.x;
            }
            if (!m_Scroll.canMoveVertically)
            {
                constrain.y = m_Scroll.panel.cachedTransform.localPosition.y;
            }

            // The panel moves by the displacement and the clip offset moves the opposite way,
            // which keeps the visible window in place on screen while the content shifts; a
            // displacement of +240 in y lowers clip.y by 240.
            Vector3 old_pos = m_Scroll.panel.cachedTransform.localPosition;
            m_Scroll.panel.cachedTransform.localPosition = constrain;
            Vector3 displacement = (constrain - old_pos);

            Vector2 clip = m_Scroll.panel.clipOffset;
            clip.x -= displacement.x;
            clip.y -= displacement.y;
            m_Scroll.panel.clipOffset = clip;

            // Pulls the content back inside its bounds at once, so a selected row near the end
            // does not leave empty space past the last row.
            m_Scroll.RestrictWithinBounds(true, m_Scroll.canMoveHorizontally, m_Scroll.canMoveVertically);
        }
    }

    /// <summary>
    /// Scans every child, active or not, and returns the first whose recipe index equals combineId,
    /// or null when none matches.
    /// </summary>
    public NItemCombineObject FindItemCombineObject(int combineId)
    {
        for (int i = 0; i < m_Grid.transform.childCount; ++i)
        {
            NItemCombineObject script = m_Grid.transform.GetChild(i).GetComponent<NItemCombineObject>();
            if (script != null && script.combine_data != null &&
                script.combine_data.m_ItemCombineIndex == combineId)
            {
                return script;
            }
        }

        return null;
    }

    /// <summary>
    /// The comparer first applies a rule for the current TryCombineAbility mode; when that rule
    /// ties, ascending item type decides.
    /// </summary>
    public void SortData(NItemCombineData[] datas)
    {
        if (datas == null)
        {
            return;
        }

        Array.Sort(datas,
        delegate(NItemCombineData a, NItemCombineData b)
        {
            NItemData item_a = a.m_ItemData;
            NItemData item_b = b.m_ItemData;

            // Recipes without item data sort after all others.
            if (item_a == null || item_b == null)
            {
                return (item_a == null ? 1 : 0) - (item_b == null ? 1 : 0);
            }

            // Grade mode puts higher m_ItemGrade first, then lower m_SortIndex; full ties fall to
            // item type.
            if (NItemInven.sm_Instance.TryCombineAbility == MakeItemSort.Grade)
            {
                if (item_a.m_ItemGrade > item_b.m_ItemGrade)
                {
                    return -1;
                }
                else if (item_a.m_ItemGrade < item_b.m_ItemGrade)
                {
                    return 1;
                }

                if (a.m_SortIndex < b.m_SortIndex)
                {
                    return -1;
                }
                else if (a.m_SortIndex > b.m_SortIndex)
                {
                    return 1;
                }
            }
            else if (NItemInven.sm_Instance.TryCombineAbility == MakeItemSort.DevilCristal)
            {
                // In DevilCristal mode two DBoxLottery items are ordered by lower sort index, then
                // higher grade; a DBoxLottery item always precedes a non-DBoxLottery item, and two
                // others fall through to item type.
                if (item_a.m_ItemType == NItemType.DBoxLottery && item_b.m_ItemType == NItemType.DBoxLottery)
                {
                    if (a.m_SortIndex < b.m_SortIndex)
                    {
                        return -1;
                    }
                    else if (a.m_SortIndex > b.m_SortIndex)
                    {
                        return 1;
                    }

                    if (item_a.m_ItemGrade > item_b.m_ItemGrade)
                    {
                        return -1;
                    }
                    else if (item_a.m_ItemGrade < item_b.m_ItemGrade)
                    {
                        return 1;
                    }
                }

                if (item_a.m_ItemType == NItemType.DBoxLottery && item_b.m_ItemType != NItemType.DBoxLottery)
                {
                    return -1;
                }
                else if (item_a.m_ItemType != NItemType.DBoxLottery && item_b.m_ItemType == NItemType.DBoxLottery)
                {
                    return 1;
                }
            }
            else if (NItemInven.sm_Instance.TryCombineAbility == MakeItemSort.HeroItem)
            {
                // Mirrors the DevilCristal rule for HBoxLottery items in HeroItem mode.
                if (item_a.m_ItemType == NItemType.HBoxLottery && item_b.m_ItemType == NItemType.HBoxLottery)
                {
                    if (a.m_SortIndex < b.m_SortIndex)
                    {
                        return -1;
                    }
                    else if (a.m_SortIndex > b.m_SortIndex)
                    {
                        return 1;
                    }

                    if (item_a.m_ItemGrade > item_b.m_ItemGrade)
                    {
                        return -1;
                    }
                    else if (item_a.m_ItemGrade < item_b.m_ItemGrade)
                    {
                        return 1;
                    }
                }

                if (item_a.m_ItemType == NItemType.HBoxLottery && item_b.m_ItemType != NItemType.HBoxLottery)
                {
                    return -1;
                }
                else if (item_a.m_ItemType != NItemType.HBoxLottery && item_b.m_ItemType == NItemType.HBoxLottery)
                {
                    return 1;
                }
            }
            else if(item_a != null && item_b != null)
            {
                // Each listed stat mode selects one buff type; an unlisted mode leaves the list
                // empty, so both sums stay 0 and only the tie rules apply.
                List<NBuffType> bufftypeList = new List<NBuffType>();

                switch (NItemInven.sm_Instance.TryCombineAbility)
                {
                    case MakeItemSort.Attack:
                        {
                            bufftypeList.Add(NBuffType.AD);
                        }
                        break;
                    case MakeItemSort.Magic:
                        {
                            bufftypeList.Add(NBuffType.AP);
                        }
                        break;
                    case MakeItemSort.Defence:
                        {
                            bufftypeList.Add(NBuffType.Armor);
                        }
                        break;
                    case MakeItemSort.Regist:
                        {
                            bufftypeList.Add(NBuffType.Resist);
                        }
                        break;
                    case MakeItemSort.Life:
                        {
                            bufftypeList.Add(NBuffType.Life);
                        }
                        break;
                    case MakeItemSort.Mana:
                        {
                            bufftypeList.Add(NBuffType.Mana);
                        }
                        break;
                    case MakeItemSort.Critical:
                        {
                            bufftypeList.Add(NBuffType.CriticalChance);
                        }
                        break;
                }

                float buffvalue_a = 0;
                float buffvalue_b = 0;
                // Sums the values of the item's buffs whose type is in the list; null buff entries
                // are skipped and the break counts each buff entry at most once.
                for (int i = 0; i < item_a.m_BuffList.Count; i++)
                {
                    NBuffData buffData = item_a.m_BuffList[i];
                    if (buffData == null)
                        continue;

                    for (int typeA = 0; typeA < bufftypeList.Count; typeA++)
                    {
                        if (buffData.GetBuffType() == bufftypeList[typeA])
                        {
                            buffvalue_a += buffData.m_BuffValue;
                            break;
                        }
                    }
                }

                for (int i = 0; i < item_b.m_BuffList.Count; i++)
                {
                    NBuffData buffData = item_b.m_BuffList[i];
                    if (buffData == null)
                        continue;

                    for (int typeB = 0; typeB < bufftypeList.Count; typeB++)
                    {
                        if (buffData.GetBuffType() == bufftypeList[typeB])
                        {
                            buffvalue_b += buffData.m_BuffValue;
                            break;
                        }
                    }
                }

                // Equal sums, zero or not, are ordered by lower sort index, then higher grade.
                if (buffvalue_a == 0 && buffvalue_b == 0)
                {
                    if (a.m_SortIndex < b.m_SortIndex)
                    {
                        return -1;
                    }
                    else if (a.m_SortIndex > b.m_SortIndex)
                    {
                        return 1;
                    }

                    if (item_a.m_ItemGrade > item_b.m_ItemGrade)
                    {
                        return -1;
                    }
                    else if (item_a.m_ItemGrade < item_b.m_ItemGrade)
                    {
                        return 1;
                    }
                }
                else if (buffvalue_a == buffvalue_b)
                {
                    if (a.m_SortIndex < b.m_SortIndex)
                    {
                        return -1;
                    }
                    else if (a.m_SortIndex > b.m_SortIndex)
                    {
                        return 1;
                    }

                    if (item_a.m_ItemGrade > item_b.m_ItemGrade)
                    {
                        return -1;
                    }
                    else if (item_a.m_ItemGrade < item_b.m_ItemGrade)
                    {
                        return 1;
                    }
                }
                else
                {
                    // Larger stat sums come first: in Attack mode an item with 30 AD sorts before
                    // one with 12 AD.
                    if (buffvalue_a > buffvalue_b)
                    {
                        return -1;
                    }
                    else if (buffvalue_a < buffvalue_b)
                    {
                        return 1;
                    }
                }
            }

            // Final tie-break by ascending item type; Array.Sort is not stable, so entries that
            // compare 0 can appear in any order.
            if (item_a.m_ItemType < item_b.m_ItemType)
            {
                return -1;
            }
            else if (item_a.m_ItemType > item_b.m_ItemType)
            {
                return 1;
            }

            return 0;
        }
        );
    }
}
