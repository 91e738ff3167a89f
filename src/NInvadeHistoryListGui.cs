/*
 * Lists invade history rows in a scrolling grid. On start it asks NInvadeInven for the history
 * list. UpdateList reads NInvadeInven's InvadeHistoryList and toggles the empty-record object. It
 * then hides the grid's children and, for each entry, reuses an inactive row or instantiates
 * m_Child. Each row is anchored to the scroll view's sides and then detached, and finally the grid
 * and scroll position are reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class NInvadeHistoryListGui : MonoBehaviour
{
    public static NInvadeHistoryListGui sm_Instance = null;
    // --------------------------------------------------------------------
    public GameObject   m_NotExistRecord = null;
    public UIScrollView m_Scroll         = null;
    public UIGrid       m_Grid           = null;
    public GameObject   m_Child          = null;
    // --------------------------------------------------------------------
	void Awake()
	{
        // This static handle is set on Awake and cleared in OnDestroy, so it is null whenever no
        // list panel exists.
        sm_Instance = this;
	}

    protected void Start()
    {
        if (NInvadeInven.sm_Instance != null)
        {
            NInvadeInven.sm_Instance.Request_InvadeHistoryList();
        }
    }

    protected void OnDestroy()
    {
        sm_Instance = null;
    }

    public void UpdateList()
    {
        // Without an inventory the empty list makes the loop skip, and the empty-record object is
        // shown.
        List<NetInvadeHistory> list = new List<NetInvadeHistory>();
        
        if (NInvadeInven.sm_Instance != null)
        {
            list = NInvadeInven.sm_Instance.InvadeHistoryList;
        }

        bool isGreaterZero = (list.Count > 0);

        if (m_NotExistRecord != null)
        {
            m_NotExistRecord.SetActive(!isGreaterZero);
        }

        NGuiBase.UnActiveChild(m_Grid);

        for (int i = 0; i < list.Count; i++)
        {
            // Rows hidden by the call above are reused before any new child is instantiated.
            GameObject go = NGuiBase.GetUnActiveChild<NInvadeHistoryGui>(m_Grid.transform);

            if (go == null)
            {
                go = NGuiBase.AddChild(m_Grid.gameObject, m_Child, false);
            }
            
            go.SetActive(true);
            
            NInvadeHistoryGui nihg = go.GetComponent<NInvadeHistoryGui>();
            
            if (nihg == null)
            {
                continue;
            }

            nihg.NetHistory = list[i];
            UIRect rect = nihg.GetComponent<UIRect>();
            rect.leftAnchor.target = m_Scroll.transform;
            rect.rightAnchor.target = m_Scroll.transform;
            rect.ResetAnchors();
            rect.UpdateAnchors();
            // Anchoring once and then clearing the anchor gives the row the scroll view's width
            // without keeping it bound.
            rect.SetAnchor((Transform)null);
        }
        
        m_Grid.Reposition();
        m_Scroll.ResetPosition();
    }
}
