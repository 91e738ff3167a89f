/*
 * Keeps a scroll grid of ability rows in step with a list of players, matched by card sequence
 * number. Rows whose player is gone are deactivated rather than destroyed, and new players get
 * rows added through AddItemSelf. Every active row then restarts its update coroutine, and the
 * grid is repositioned only when rows were hidden or added.
 */
using System.Collections.Generic;
using UnityEngine;

public class NDeckAbilityGui : NAddScrollViewItem
{
    private float m_ProcTime;

    protected override void Start()
    {
        base.Start();
        m_ProcTime = 0.0f;
    }

    /// <summary>
    /// Example: active rows for card seqs 10 and 20 with a list of 20 and 30 hides the row for 10,
    /// adds one for 30 and repositions. A list matching the rows exactly only restarts the updates.
    /// Hidden rows stay as children but are never reused, since both lookups skip inactive rows.
    /// </summary>
    public void UpdateDeckAbilityGui(List<NPlayerStateInfo> playerList)
    {
        if (mGrid == null)
            return;

        bool bRefreshGrid = false;
        for (int iIdx = 0; iIdx < mGrid.transform.childCount; ++iIdx)
        {
            NUpdateAbilityInfo updateAbilityInfo = mGrid.transform.GetChild(iIdx).GetComponent<NUpdateAbilityInfo>();
            if (updateAbilityInfo != null && updateAbilityInfo.gameObject.active == true)
            {
                if (updateAbilityInfo.Ability == null || updateAbilityInfo.Ability.m_Player == null)
                {
                    updateAbilityInfo.gameObject.SetActive(false);
                    bRefreshGrid = true;
                }
                else
                {
                    if (FindPlayerInList(updateAbilityInfo.Ability.m_Player.CardInst.Card_Seq, playerList) == null)
                    {
                        updateAbilityInfo.gameObject.SetActive(false);
                        bRefreshGrid = true;
                    }
                }
            }
        }

        for (int ay = 0; ay < playerList.Count; ++ay)
        {
            NPlayerStateInfo playerStateInfo = playerList[ay];
            NUpdateAbilityInfo updateAbilityInfo = FindAbilityInfoInGrid(playerStateInfo.m_Player.CardInst.Card_Seq);
            if(updateAbilityInfo == null)
            {
                // bRefreshGrid is set even if the new item or its component turns out missing.
                GameObject hObj = AddItemSelf();
                if (hObj != null)
                {
                    updateAbilityInfo = hObj.GetComponent<NUpdateAbilityInfo>();
                    if (updateAbilityInfo != null)
                    {
                        updateAbilityInfo.Ability = playerStateInfo.m_Player.m_Ability;
                    }
                }

                bRefreshGrid = true;
            }
        }

        m_ProcTime += Time.deltaTime;
        m_ProcTime = 0.0f;

        for (int iIdx = 0; iIdx < mGrid.transform.childCount; ++iIdx)
        {
            NUpdateAbilityInfo updateAbilityInfo = mGrid.transform.GetChild(iIdx).GetComponent<NUpdateAbilityInfo>();
            if (updateAbilityInfo != null && updateAbilityInfo.gameObject.active == true)
            {
                updateAbilityInfo.StartUpdateGuiCo();
            }
        }

        if (bRefreshGrid == true)
        {
            ResetPosition();
        }
    }

    /// <summary>
    /// Returns the first active row bound to card_seq, or null if there is none.
    /// </summary>
    private NUpdateAbilityInfo FindAbilityInfoInGrid(ulong card_seq)
    {
        for (int iIdx = 0; iIdx < mGrid.transform.childCount; ++iIdx)
        {
            NUpdateAbilityInfo updateAbilityInfo = mGrid.transform.GetChild(iIdx).GetComponent<NUpdateAbilityInfo>();
            if (updateAbilityInfo != null && updateAbilityInfo.gameObject.active == true
                && updateAbilityInfo.Ability != null
                && updateAbilityInfo.Ability.m_Player != null
                && updateAbilityInfo.Ability.m_Player.CardInst.Card_Seq == card_seq)
            {
                return updateAbilityInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans the whole list without stopping, so with duplicate card seqs the last match wins;
    /// returns null when nothing matches or the list is empty.
    /// </summary>
    private NPlayerStateInfo FindPlayerInList(ulong card_seq, List<NPlayerStateInfo> playerList)
    {
        NPlayerStateInfo finderPlayer = null;
        for (int idx = 0; idx < playerList.Count; ++idx)
        {
            if (playerList[idx].m_Player != null && playerList[idx].m_Player.CardInst.Card_Seq == card_seq)
            {
                finderPlayer = playerList[idx];
            }
        }

        return finderPlayer;
    }
}
