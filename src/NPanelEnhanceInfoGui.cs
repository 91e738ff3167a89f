/*
 * Shows the enhancement target card, the chosen material cards, and the gold cost, success chance
 * and level gain they give. Start looks up the target by the session's selected GUID, fills the
 * base card view and, at end of frame, tells the hero deck inventory to exclude the target. The
 * chosen materials live in m_SelectedCardGuiList. AddSelectCardGui, SetSelectCardGui and
 * RemoveSelectCardGui change that list, toggle each item's selected state, then call
 * UpdateMaterialCharCardGui. That method redraws the slots and recomputes every total from the
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPanelEnhanceInfoGui : NGuiBase
{
    /// <summary>
    /// The target card. UpdatePanelEnhanceInfoGui sets it, GetEnhance reads it, and the add and set
    /// paths compare against it so the target cannot be picked as its own material.
    /// </summary>
    NCardInstance m_CardInst;

    public NUpdateCardInstInfo m_CharCardGuiBase;
    /// <summary>
    /// Display slots, matched by position to entries of m_SelectedCardGuiList.
    /// </summary>
    public List<NUpdateCardInstInfo> m_CharCardGuiMaterialList = new List<NUpdateCardInstInfo>();

    public UILabel m_txEnhace;
    public UILabel m_txEnhaceChance;
    public UILabel m_txGoldPrice;

    public UILabel m_txAddDamage;            // 강화해서 추가되는 공격력
    public UILabel m_txAddArmor;             // 강화해서 추가되는 마법력
    public UILabel m_txAddLife;              // 강화해서 추가되는 포스실드
    public UILabel m_txAddEnhanceChance;     // 강화해서 추가되는 강화성공확률
    
    /// <summary>
    /// The current material selection, in order. Its length is capped by Card_Enhance_Mat_Max in
    /// AddSelectCardGui, and GetNeedGold and GetChance sum over all of it.
    /// </summary>
    List<NUpdateCardInstInfo> m_SelectedCardGuiList = new List<NUpdateCardInstInfo>();

    public static NPanelEnhanceInfoGui sm_Instance = null;
    
    //----------------------------------------------------------------------------------------------
    void Awake()
    {
        NPanelEnhanceInfoGui.sm_Instance = this;
    }
    //----------------------------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        // If no card matches the GUID, UpdatePanelEnhanceInfoGui returns early and the panel stays
        // unfilled.
        NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

        UpdatePanelEnhanceInfoGui(cardInst);
    }
    //----------------------------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();

        NPanelEnhanceInfoGui.sm_Instance = null;
    }
    //----------------------------------------------------------------------------------------------
    void Update()
    {
    }
    //----------------------------------------------------------------------------------------------
    IEnumerator UpdatePanelEnhanceInfoGuiCo(NCardInstance cardInst)
    {
        m_CardInst = cardInst;
        // The card is stored at once, but the refresh waits until the end of the frame.
        yield return new WaitForEndOfFrame();

        UpdatePanelEnhanceInfoGui(cardInst);

        yield return null;
    }
    //----------------------------------------------------------------------------------------------
    void UpdatePanelEnhanceInfoGui(NCardInstance cardInst)
    {
        m_CardInst = cardInst;
        if (m_CardInst == null)
        {
            return; 
        }

        if (m_CharCardGuiBase != null)
        {
            m_CharCardGuiBase.Card_Inst = m_CardInst;
            // The exclusion is put off to end of frame. If no inventory instance exists by then,
            // nothing is excluded.
            StartCoroutine(SetExceptCardGuidCo(m_CardInst.m_CardGuid));
        }

        UpdateMaterialCharCardGui();
    }
    //----------------------------------------------------------------------------------------------
    void UpdateMaterialCharCardGui()
    {
        // Every slot is hidden first, so slots left over from a longer earlier selection do not
        // stay visible.
        for(int i = 0 ; i < m_CharCardGuiMaterialList.Count ; i++)
        {
            m_CharCardGuiMaterialList[i].gameObject.SetActive(false);
        }

        for(int i = 0 ; i < m_SelectedCardGuiList.Count ; i++)
        {
            NUpdateCardInstInfo slot = m_SelectedCardGuiList[i];
            if (slot.Card_Inst == null)   continue;

            // A selection beyond the slot count gets no slot, but it still counts toward gold and
            // chance.
            if (i >= m_CharCardGuiMaterialList.Count)   continue;

            m_CharCardGuiMaterialList[i].gameObject.SetActive(true);
            m_CharCardGuiMaterialList[i].Card_Inst = slot.Card_Inst;
        }

        if (m_txGoldPrice != null)          m_txGoldPrice.text          = NEncoder.Int32ToStr(GetNeedGold());
        // The chance fraction is shown as a percentage, so 0.25 shows as "25%".
        if (m_txEnhaceChance != null)       m_txEnhaceChance.text       = NEncoder.FloatToStr(GetChance() * 100.0f) + "%";
        if (m_txEnhace != null)             m_txEnhace.text             = "+" + NEncoder.Int32ToStr(GetEnhance());
        if (m_txAddArmor != null)           m_txAddArmor.text           = String.Empty;
        if (m_txAddDamage != null)          m_txAddDamage.text          = String.Empty;
        if (m_txAddLife != null)            m_txAddLife.text            = String.Empty;
    }
    // 강화도 추가량
    //----------------------------------------------------------------------------------------------
    public int GetEnhance()
    {
        if (m_CardInst == null)   return 0;
        // The gain is 1 while the card is below MAX_CARD_ENHANCE_LEVEL, and 0 otherwise. For
        // example, with a max of 10, current level 9 gives a space of 1 and a gain of +1, while
        // current level 10 gives 0.
        int enhanceSpace = NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL - m_CardInst.GetCardEnhance();
        if (enhanceSpace <= 0)   return 0;

        return 1;
    }
    // 필요 Gold
    //----------------------------------------------------------------------------------------------
    public int GetNeedGold()
    {
        int needGold = 0;

        for(int i = 0 ; i < m_SelectedCardGuiList.Count ; i++)
        {
            NUpdateCardInstInfo slot = m_SelectedCardGuiList[i];
            if (slot.Card_Inst == null)   continue;

            // Each material costs level × 1200 plus enhance × 2400. Level 5 at enhance 2 gives
            // 6000 + 4800 = 10800. An empty selection costs 0.
            needGold += slot.Card_Inst.Level * 1200;
            needGold += slot.Card_Inst.GetCardEnhance() * 2400;
        }

        return needGold;
    }
    // 강화도 추가 성공 확률
    //----------------------------------------------------------------------------------------------
    public float GetChance()
    {
        float nChance = 0.0f;

        for (int i = 0 ; i < m_SelectedCardGuiList.Count ; i++)
        {
            NUpdateCardInstInfo slot = m_SelectedCardGuiList[i];
            if (slot.Card_Inst == null)   continue;

            // Each material adds level × 0.01 plus enhance × 0.015. Level 5 at enhance 2 adds 0.05
            // + 0.03 = 0.08.
            nChance += slot.Card_Inst.Level * 0.01f;
            nChance += slot.Card_Inst.GetCardEnhance() * 0.015f;
        }

        // The sum is capped, so a total of 0.75 becomes 0.6 and shows as 60%.
        if (nChance > 0.6f)   nChance = 0.6f;

        return nChance;
    }

    //----------------------------------------------------------------------------------------------
    public IEnumerator SetExceptCardGuidCo(string cardGuid)
    {
        yield return new WaitForEndOfFrame();

        if (NHeroDeckInvenGui.sm_Instance != null)
        {
            NHeroDeckInvenGui.sm_Instance.SetExceptCardGuid(cardGuid);
        }

        yield return null;
    }
    //----------------------------------------------------------------------------------------------
    private bool ExistSelectCardGui(NUpdateCardInstInfo selectedCardGui)
    {
        foreach (NUpdateCardInstInfo slot in m_SelectedCardGuiList)
        {
            // Matching is by card GUID, not by reference, so two different GUI items for the same
            // card count as one selection.
            if (slot.Card_Inst.m_CardGuid == selectedCardGui.Card_Inst.m_CardGuid)
            {
                return true;
            }
        }

        return false;
    }
    //----------------------------------------------------------------------------------------------
    public bool RemoveSelectCardGui(NUpdateCardInstInfo selectedCardGui)
    {
        if (selectedCardGui == null)    return false;

        for (int i = 0; i < m_SelectedCardGuiList.Count; i++)
        {
            // Matching is by GUID. The item passed in, not the stored one, is the one that gets
            // deselected.
            if (m_SelectedCardGuiList[i].Card_Inst.m_CardGuid == selectedCardGui.Card_Inst.m_CardGuid)
            {
                selectedCardGui.SetSelected(false, true);
                m_SelectedCardGuiList.RemoveAt(i);

                UpdateMaterialCharCardGui();

                return true;
            }
        }

        return false;
    }
    //----------------------------------------------------------------------------------------------
    public bool AddSelectCardGui(NUpdateCardInstInfo selectedCardGui)
    {
        if (selectedCardGui == null)    return false;
        
        // An item that is already selected returns true with no change, so repeat calls are
        // harmless.
        if (ExistSelectCardGui(selectedCardGui))    return true;

        // The target is compared by reference against m_CardInst and refused with false.
        if (selectedCardGui != null && m_CardInst == selectedCardGui.Card_Inst)         return false;
    
        // At the limit, a message box opens, the list stays unchanged and false is returned.
        if (m_SelectedCardGuiList.Count >= NConstants.sm_Instance.Card_Enhance_Mat_Max)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellSelectErr_Name"), NUtil.Localize("Message_Hero_SellSelectErr"), null, String.Empty);
            
            return false;
        }

        m_SelectedCardGuiList.Add(selectedCardGui);
        selectedCardGui.SetSelected(true, true);

        UpdateMaterialCharCardGui();
        
        return true;
    }
    //----------------------------------------------------------------------------------------------
    public bool SetSelectCardGui(NUpdateCardInstInfo selectedCardGui)
    {
        if (selectedCardGui == null)    return false;
        
        if (ExistSelectCardGui(selectedCardGui))    return true;

        if (selectedCardGui != null && m_CardInst == selectedCardGui.Card_Inst)       return false;

        // The loop has no increment. RemoveAt(0) shrinks the list on each pass until it is empty,
        // and every removed item is deselected first.
        for (int i = 0 ; i < m_SelectedCardGuiList.Count ; )
        {
            m_SelectedCardGuiList[i].SetSelected(false, true);
            m_SelectedCardGuiList.RemoveAt(i);
        }

        // This path always leaves exactly one selected material.
        m_SelectedCardGuiList.Add(selectedCardGui);
        selectedCardGui.SetSelected(true, true);

        UpdateMaterialCharCardGui();
        
        return true;
    }
}
