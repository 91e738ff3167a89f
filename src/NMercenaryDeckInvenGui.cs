/*
 * Fills a scrolling grid with one mercenary card entry per friend mercenary record from the
 * mercenary inventory, and marks the selected entry. UpdateGui hides the grid's children and
 * rebuilds the tracked list, reusing hidden children before adding new ones from the prefab, then
 * lays out the grid and resets the scroll view. SetSelect only reaches entries tracked by the last
 * UpdateGui.
 */
using UnityEngine;
using System.Collections.Generic;

public class NMercenaryDeckInvenGui : MonoBehaviour {
    
    public UIScrollView m_UIScrollView;
    public UIGrid m_UIGrid;
    public GameObject m_Prefab;
    /// <summary>
    /// Entries shown by the last UpdateGui, in friend list order.
    /// </summary>
    protected List<NMercenaryCardGui> m_NMercenaryCardGuis = new List<NMercenaryCardGui>();

    protected  void Start()
    {

    }

    public void SetSelect(NMercenaryInven.NMercenaryInfo info)
    {
        if (m_NMercenaryCardGuis == null || m_NMercenaryCardGuis.Count <= 0)
            return;

        for (int ii = 0; ii < m_NMercenaryCardGuis.Count; ii++)
        {
            if (m_NMercenaryCardGuis[ii] == null || m_NMercenaryCardGuis[ii].MercenaryInfo == null)
                continue;

            bool select = false;
            if (info != null)
                select = m_NMercenaryCardGuis[ii].MercenaryInfo.owenr_seq == info.owenr_seq;

            m_NMercenaryCardGuis[ii].Select = select;
        }
    }

    public void UpdateGui()
    {
        // Old entries are hidden and forgotten before the null checks, so an early return leaves
        // an empty grid.
        NGuiBase.UnActiveChild(m_UIGrid);
        m_NMercenaryCardGuis.Clear();

        if (m_UIGrid == null || m_Prefab == null)
            return;

        List<NetFriendMercenaryInfo> netFriendMercenaryInfo = null;
        NMercenaryInven.NMercenaryInfo hireInfo = null;
        if (NMercenaryInven.sm_Instance)
        {
            netFriendMercenaryInfo = NMercenaryInven.sm_Instance.NetFriendInfos;
            hireInfo = NMercenaryInven.sm_Instance.HireInfo;
        }

        if (netFriendMercenaryInfo == null)
            return;

        for (int ii = 0; ii < netFriendMercenaryInfo.Count; ii++)
        {
            NetFriendMercenaryInfo info = netFriendMercenaryInfo[ii];
            if (info == null)
                continue;

            NCardData cardData = null;
            if (NDataManager.sm_Instance)
                cardData = NDataManager.sm_Instance.FindCardData(info.mercenary_card_index);
            // Records whose card index has no card data are skipped, so the grid can hold fewer
            // entries than the friend list.
            if (cardData == null)
                continue;

            // A hidden existing child is tried first; a new copy of the prefab is added only when
            // none comes back.
            GameObject gui_obj = NGuiBase.GetUnActiveChild<NMercenaryCardGui>(m_UIGrid.transform);

            if (gui_obj == null)
            {
                gui_obj = NGuiBase.AddChild(m_UIGrid.gameObject, m_Prefab, false);
            }

            if (gui_obj == null)
                continue;

            NMercenaryCardGui cardGui = gui_obj.GetComponent<NMercenaryCardGui>();
            if (cardGui != null)
            {
                // The card starts from its static data, then takes on the friend's sequence,
                // level, costume and enhancement.
                NCardInstance cardInst = new NCardInstance(cardData);
                cardInst.Card_Seq = info.mercenary_card_seq;
                cardInst.Level = info.mercenary_card_level;
                cardInst.CoustumeIndex = info.mercenary_costume_index;
                cardInst.SetEnchance(info.mercenary_card_enhance);

                // The setters only mark the entry dirty; it redraws on its own next Update.
                cardGui.SetOwner(System.Convert.ToUInt64(info.user_seq));
                cardGui.SetOwner(info.nick_name);
                cardGui.SetCard(cardInst);
                m_NMercenaryCardGuis.Add(cardGui);
            }
        }

        // Runs after every entry is added, so the grid lays them out once.
        m_UIGrid.Reposition();

        if (m_UIScrollView)
            m_UIScrollView.ResetPosition();
    }
}
