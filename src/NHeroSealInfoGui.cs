/*
 * Tracks the hero cards chosen for sealing as scroll-view copies, capped at
 * NConstantsCS.Restriction.HeroSellCount. Adding creates a selected copy that shares the card
 * instance. Removing hides the matching copy, deselects the original in the hero inventory GUI and
 * drops the copy from the list; all matching is by card GUID. OnClick_StartHeroSeal asks for
 * confirmation and names SendPacketHeroSeal as the confirm callback, which gathers the selected
 * GUIDs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NHeroSealInfoGui : NAddScrollViewItem
{
    public static NHeroSealInfoGui sm_Instance = null;

    private List<NUpdateCardInstInfo> m_SelectedCardInstList;

    public UIGrid mGradeGrid;
    
    public Vector3 m_CardLocalScale = Vector3.one;

    public UILabel m_seal_count = null;     // 절삭 재료 갯수
    public UILabel m_rune_count = null;     // 절삭 후 획득 가능한 룬 갯수

    private void Awake()
    {
        sm_Instance = this;
        // Created in Awake so that UpdateCount in Start, and adds from other objects after Awake,
        // find a list.
        m_SelectedCardInstList = new List<NUpdateCardInstInfo>();
    }

    protected override void Start()
    {
        base.Start();
        UpdateCount();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    /// <summary>
    /// 절삭 갯수 표시 업데이트
    /// 드래그 앤 드랍 후 영역에 따라 총 절삭 갯수, 획득 가능한 파편 갯수를 표시.
    /// </summary>
    private void UpdateCount()
    {
        if (m_seal_count != null)
            m_seal_count.text = string.Format("{0} / {1}", m_SelectedCardInstList.Count, NConstantsCS.Restriction.HeroSellCount);

        if (m_rune_count != null)
            m_rune_count.text = m_SelectedCardInstList.Count.ToString();
    }

    public bool AddSealCardInfo(NUpdateCardInstInfo cardInfo)
    {
        // Returns false at the cap without adding. Otherwise it returns true, even when
        // AddItemSelf yields no object.
        if (m_SelectedCardInstList.Count >= NConstantsCS.Restriction.HeroSellCount)
            return false;

        GameObject obj = AddItemSelf();
        if (obj)
        {
            obj.transform.localScale = m_CardLocalScale;
            NUpdateCardInstInfo charSealInfo = obj.GetComponent<NUpdateCardInstInfo>();
            // The copy is shown as selected and points at the same card instance as the source.
            charSealInfo.SetSelected(true, true);
            charSealInfo.Card_Inst = cardInfo.Card_Inst;
            m_SelectedCardInstList.Add(charSealInfo);
        }

        ResetPosition();

        UpdateCount();

        return true;
    }

    public void RemoveSealCardInfo(NUpdateCardInstInfo cardInfo)
    {
        // Only the first copy with a matching GUID is deactivated, not destroyed.
        NUpdateCardInstInfo[] selectCardInfo = mGrid.GetComponentsInChildren<NUpdateCardInstInfo>();
        for (int i = 0; i < selectCardInfo.Length; i++)
        {
            if (selectCardInfo[i].Card_Inst.m_CardGuid == cardInfo.Card_Inst.m_CardGuid)
            {
                selectCardInfo[i].gameObject.SetActive(false);
                break;
            }
        }

        if (NHeroDeckInvenGui.sm_Instance != null)
        {
            NUpdateCardInstInfo charInvenInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGui(cardInfo.Card_Inst.m_CardGuid);
            // The inventory original is deselected unless it is the very item passed in.
            if (charInvenInfo != null && charInvenInfo != cardInfo)
                charInvenInfo.SetSelected(false, true);
        }

        for (int i = 0; i < m_SelectedCardInstList.Count; i++)
        {
            // Removes only the first entry with that GUID.
            if (m_SelectedCardInstList[i].Card_Inst.m_CardGuid == cardInfo.Card_Inst.m_CardGuid)
            {
                m_SelectedCardInstList.RemoveAt(i);
                break;
            }
        }

        ResetPosition();

        UpdateCount();
    }

    public bool IsContainCard(NUpdateCardInstInfo cardInfo)
    {
        for (int i = 0; i < m_SelectedCardInstList.Count; i++)
        {
            if (m_SelectedCardInstList[i].Card_Inst.m_CardGuid == cardInfo.Card_Inst.m_CardGuid)
            {
                return true;
            }
        }

        return false;
    }

    public int GetCardCount()
    {
        return m_SelectedCardInstList.Count;
    }

    public override void OnClick_Close()
    {
        // Closing deselects each inventory original that is still selected, so no selection
        // outlives the panel.
        foreach (NUpdateCardInstInfo gui in m_SelectedCardInstList)
        {
            if (NHeroDeckInvenGui.sm_Instance != null)
            {
                NUpdateCardInstInfo charInvenInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGui(gui.Card_Inst.m_CardGuid);
                if (charInvenInfo != null && charInvenInfo.Selected)
                    charInvenInfo.SetSelected(false, true);
            }
        }

        base.OnClick_Close();
    }

    #region 영웅 봉인

    public void OnClick_StartHeroSeal()
    {
        // An empty selection shows an error and opens no confirmation.
        if (m_SelectedCardInstList.Count == 0)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"), null, string.Empty);
            return;
        }

        bool isHighGrade = false;

        if (NCardTroopInven.sm_Instance)
        {
            for (int i = 0; i < m_SelectedCardInstList.Count; i++)
            {
                NUpdateCardInstInfo info = m_SelectedCardInstList[i];
                if (info)
                {
                    NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(info.Card_Inst.CardGuid);

                    // One card with an initial grade of 5 or more is enough for the stronger
                    // warning. Cards not found in the troop inventory do not count.
                    if (card != null && card.m_CardData != null && card.m_CardData.m_InitGrade >= 5)
                    {
                        isHighGrade = true;
                    }
                }
            }
        }

        if (isHighGrade)
        {
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("봉인대상영웅5성"), this, "SendPacketHeroSeal", null, string.Empty);
        }
        else
        {
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("영웅봉인여부"), this, "SendPacketHeroSeal", null, string.Empty);
        }
    }

    public void SendPacketHeroSeal()
    {
        // Builds an array of the selected cards' GUIDs in the order they were added; an empty
        // selection returns first.
        if (m_SelectedCardInstList.Count == 0)
            return;

        string [] cardGuidArray = new string[ m_SelectedCardInstList.Count];
        for (int i=0; i<m_SelectedCardInstList.Count; ++i)
        {
            cardGuidArray[i] = m_SelectedCardInstList[i].Card_Inst.m_CardGuid;
        }
    }
    #endregion
}
