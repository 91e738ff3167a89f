/*
 * Fills a scroll grid with one NMercenaryRankGui row per entry of NMercenaryInven's rank list.
 * Existing rows are deactivated and reused before new ones are made from the prefab, and the grid
 * and scroll view are reset after filling.
 */
using System.Collections.Generic;
using UnityEngine;
using WebPacket;

public class NMercenaryRankInvenGui : MonoBehaviour
{
    public UIScrollView m_UIScrollView;
    public UIGrid m_UIGrid;
    public GameObject m_Prefab;

    List<NMercenaryRankGui> m_NMercenaryRankGuis = new List<NMercenaryRankGui>();
	void Start ()
    {
	}

	void Update ()
    {
	}

    public void UpdateGui()
    {
        NGuiBase.UnActiveChild(m_UIGrid);
        m_NMercenaryRankGuis.Clear();

        if (m_UIGrid == null || m_Prefab == null)
            return;

        List<NetMercenaryRankInfo> list = null;

        if (NMercenaryInven.sm_Instance)
        {
            list = NMercenaryInven.sm_Instance.RankList;
        }

        if (list == null)
            return;

        // Rank numbers come from the list index, so an entry skipped for null or unknown card data
        // leaves a gap: if the second entry is skipped, the rows read 1 and 3.
        for (int i = 0; i < list.Count; i++)
        {
            NetMercenaryRankInfo info = list[i];
            if (info == null)
                continue;

            NCardData card_data = null;
            if (NDataManager.sm_Instance)
            {
                card_data = NDataManager.sm_Instance.FindCardData(info.mercenary_card_index);
            }
            if (card_data == null)
                continue;

            // An inactive row is reused before a new one is instantiated.
            GameObject child = NGuiBase.GetUnActiveChild<NMercenaryRankGui>(m_UIGrid.transform);
            if (child == null)
                child = NGuiBase.AddChild(m_UIGrid.gameObject, m_Prefab, false);

            if (child == null)
                continue;

            NMercenaryRankGui rankGui = child.GetComponent<NMercenaryRankGui>();
            if (rankGui != null)
            {
                rankGui.RankInfo = info;
                rankGui.RankNum = i+1;
                m_NMercenaryRankGuis.Add(rankGui);
            }
        }
        m_UIGrid.Reposition();

        if (m_UIScrollView)
            m_UIScrollView.ResetPosition();
    }

}
