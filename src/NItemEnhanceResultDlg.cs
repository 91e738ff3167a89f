/*
 * Fills the dialog that reports an item's enhancement result: the item view, the old and new
 * enhance levels, the level gain, and a table with one compare row per comparable buff. Rows are
 * pooled children. All table children are first moved back to the inactive container. Then a row
 * is taken for each buff in the item data's buff list and each buff in the instance's base buffs.
 * Each row gets an Origin computed at the old level and a Next at the new level. Destroying the
 * dialog clears the manager's presentation flag.
 */
using UnityEngine;

public class NItemEnhanceResultDlg : NGuiBase
{
    public NUpdateItemInfo m_ItemInfo;
    public UILabel m_BaseEnhance;
    public UILabel m_ToEnhance;
    public UILabel m_PlusEnhance;

    public Transform m_UnActiveContainer = null;
    public UIScrollView m_Scroll;

    public UITable m_Table;
    public GameObject m_Prefab;

    protected int m_optionnum = 0;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(NManagerBase.sm_BaseInstance != null)
            NManagerBase.sm_BaseInstance.IsScenePresentation = false;
    }
    public void InitItemEnhanceResult(NItemInstance itemInst, int baseEnhance, int toEnhance)
    {
        if (m_ItemInfo != null)
            m_ItemInfo.Item_Inst = itemInst;

        if (m_BaseEnhance != null)
            m_BaseEnhance.text = baseEnhance.ToString();

        if (m_ToEnhance != null)
            m_ToEnhance.text = toEnhance.ToString();

        if(m_PlusEnhance != null)
        {
            // Example: going from 3 to 5 shows "(+2)". With no gain, as from 5 to 5, the label is
            // hidden.
            int nResultLevel = toEnhance - baseEnhance;

            m_PlusEnhance.gameObject.SetActive(nResultLevel > 0);
            m_PlusEnhance.text = string.Format("(+{0})", nResultLevel);
        }




        // Rows need the table, the pool container and the prefab. If any of them is missing, only
        // the header labels are filled.
        if (m_Table == null || m_UnActiveContainer == null || m_Prefab == null)
            return;

        // Returns earlier rows to the pool before rebuilding, so calling this again does not stack
        // old rows.
        NGuiBase.UnActiveChildAll(m_UnActiveContainer, m_Table.transform);

        NItemData itemData = null;
        if(itemInst != null)
            itemData = itemInst.ItemData;

        if (itemData == null)
            return;

        // The same amplify value goes into the before and after rows, so only the enhance level
        // differs between them.
        int amp = itemInst.GetItemAmplify();

        foreach(var list in itemData.m_BuffList)
        {
            GameObject option = GetUnActiveChild(m_UnActiveContainer, m_Prefab);

            if (option == null)
                continue;

            AddOption(list, baseEnhance, toEnhance, amp);
        }


        if(itemInst != null && itemInst.BaseInfo != null && itemInst.BaseInfo.buffs != null)
        {
            for (int i = 0; i < itemInst.BaseInfo.buffs.Count; ++i)
            {
                // Base buff entries hold only an index, and entries not found in the buff data
                // table are skipped.
                NBuffData data = NDataManager.sm_Instance.FindBuffData((int)itemInst.BaseInfo.buffs[i].buffIdx);

                if (data == null)
                    continue;

                AddOption(data, baseEnhance, toEnhance, amp);
            }
        }

        // Lays out the newly parented rows and returns the scroll view to its start.
        m_Table.Reposition();

        if(m_Scroll != null)
            m_Scroll.ResetPosition();
    }

    private void AddOption(NBuffData buff_data, int baseEnhance, int toEnhance, int amp)
    {
        if (m_Table == null || m_UnActiveContainer == null || m_Prefab == null || buff_data == null)
            return;

        // Buff types the compare row cannot show are left out.
        if (NBuffCompare.IsCompareBuff(buff_data.GetBuffType()) == false)
            return;

        GameObject option = GetUnActiveChild(m_UnActiveContainer, m_Prefab);

        if (option == null)
            return;

        option.SetActive(true);

        option.transform.parent = m_Table.transform;
        // A running counter gives each row a distinct name, such as "0Option" or "1Option".
        option.name = string.Format("{0}Option", m_optionnum++);

        // Tells the row's widgets that their parent changed, so they pick up the table's panel.
        NGUITools.MarkParentAsChanged(option);

        NEnhanceCompareBuffObjGui gui = option.GetComponent<NEnhanceCompareBuffObjGui>();
        if (gui == null)
            return;

        // 초기 버프 넣기..
        NBuffCompare obj1 = new NBuffCompare();
        obj1.buff = buff_data.GetBuffType();
        // Both compares are built from the same buff data with a scale of 1. Only the level passed
        // in differs: baseEnhance here and toEnhance for the result.
        obj1.SetAdd(buff_data, 1.0f, baseEnhance, amp, 0);
        gui.Origin = obj1;

        // 결과 버프 넣기..
        NBuffCompare obj2 = new NBuffCompare();
        obj2.buff = buff_data.GetBuffType();
        obj2.SetAdd(buff_data, 1.0f, toEnhance, amp, 0);
        gui.Next = obj2;
    }
}
