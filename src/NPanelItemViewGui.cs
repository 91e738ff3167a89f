/*
 * Shows the equipment slots of each hero in the selected troop and drives equipping from that
 * view. m_ItemInvens holds one slot per deck position, and UpdatePanelItemView fills them from the
 * deck of the chosen troop. TryItemEquip adds a selection panel to each hero that may take an
 * item; these panels are tracked in a list that is destroyed and emptied before each new attempt.
 * Troop toggles change NCardTroopInven's selected troop, and the troop selected at Start is put
 * back when the scene goes from the item stage to the lobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPanelItemViewGui : MonoBehaviour
{
  public static NPanelItemViewGui sm_Instance = null;

  public enum ItemViewAction
  {
    ItemViewAction_None     = 0,
    ItemViewAction_Equip    = 1,
  }

  public NItemInvenGui[]    m_ItemInvens           = null;

  /// <summary>
  /// Troop that was selected when the view opened, restored in OnDestroy.
  /// </summary>
  private NTroopsNo         m_RestoreTroopNo       = NTroopsNo.TroopsNo_None;

  public NAddScrollViewItem m_ScrollView           = null;

  public ItemViewAction     m_TryItemViewAction    = ItemViewAction.ItemViewAction_None;

  private List<NPanelEquipSelectGui> m_PanelEquipSelectGuiList    = null;
  public List<NPanelEquipSelectGui> PanelEquipSelectGuiList { get { return m_PanelEquipSelectGuiList; } }

  public UIToggle[] m_Toggles                      = null;

  void Awake()
  {
    sm_Instance = this;

    m_PanelEquipSelectGuiList = new List<NPanelEquipSelectGui>();
  }

  // Use this for initialization
  protected virtual void Start()
  {
    m_RestoreTroopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;


    // Troop number 1 maps to toggle 0, and a troop number of 0 also gives 0 because of the clamp.
    int TroopIdx = Mathf.Clamp((int)NCardTroopInven.sm_Instance.SelectedTroopsNo - 1, 0, (int)NCardTroopInven.sm_Instance.SelectedTroopsNo);
    if (m_Toggles != null && TroopIdx < m_Toggles.Length &&
        m_Toggles[TroopIdx] != null && m_Toggles[TroopIdx].value == false)
    {
      m_Toggles[TroopIdx].value = true; // update
    }

    if(m_ScrollView != null)
    {
      m_ScrollView.ResetPosition();
    }
  }

  protected virtual void OnDestroy()
  {
    // Only a change from the item stage to the lobby restores the troop; any other destination
    // keeps the selection made here.
    if (NSession.sm_Session != null && 
      NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Item &&
      NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Lobby)
    {
      NCardTroopInven.sm_Instance.SelectedTroopsNo = m_RestoreTroopNo;
    }

    sm_Instance = null;
  }

  public void ClearPanelEquipSelectGuiList()
  {
    for (int i = 0; i < m_PanelEquipSelectGuiList.Count; ++i)
    {
      Destroy(m_PanelEquipSelectGuiList[i].gameObject);
    }
    m_PanelEquipSelectGuiList.Clear();
  }

  public void OnChange_Troop(int TroopNo)
  {
    int TroopIdx = Mathf.Clamp(TroopNo - 1, 0, TroopNo);
    // Acts only for the toggle that is now on.
    if(m_Toggles != null && TroopIdx < m_Toggles.Length && m_Toggles[TroopIdx] != null && m_Toggles[TroopIdx].value == true)
    {
      NTroopsNo selTroopNo = (NTroopsNo)TroopNo;
      // A troop number of 0 is treated as the first troop, and numbers past TroopsNo_Max are
      // logged and ignored.
      if( selTroopNo == NTroopsNo.TroopsNo_None )
      {
        selTroopNo = NTroopsNo.TroopsNo_1;
      }
      if(selTroopNo > NTroopsNo.TroopsNo_Max)
      {
        Debug.Log("OnChange_Troop::troopIdxs(" + TroopNo + ") over limit.");
        return ;
      }

      bool blsReqTroopInfo = false;
      if(NCardTroopInven.sm_Instance != null)
      {
        NCardTroopInven.sm_Instance.SelectedTroopsNo = selTroopNo;
        blsReqTroopInfo = NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_Base);
      }
      // Only a false return from Request_TroopsInfo refreshes the view here; on true this method
      // leaves the view as it is.
      if(!blsReqTroopInfo)
      {
        UpdateGuiByTroopsInfo();
      }
    }
  }

  public void UpdateGuiByTroopsInfo()
  {
    if(NCardTroopInven.sm_Instance != null)
    {
      NCardTroopInven.sm_Instance.Request_TroopsDetailInfo(TroopType.Troop_Base);
      UpdatePanelItemView((int)NCardTroopInven.sm_Instance.SelectedTroopsNo);
    }
  }

  public void UpdatePanelItemView(int troopIdx)
  {
    // Every slot is emptied first, so a slot with no card in the new deck does not keep the
    // previous troop's card.
    ClearPanelEquipSelectGuiList();

    for (int i = 0; i < m_ItemInvens.Length; ++i )
    {
      NItemInvenGui itemInven = m_ItemInvens[i];
      if (itemInven != null)
      {
        itemInven.CardInst = null;
        itemInven.ReflashItemInven();
        if(itemInven.mCardInfo != null)
        {
          itemInven.mCardInfo.Card_Inst = null;
          itemInven.mCardInfo.UpdateByCardInst();
        }
      }      
    }

    List<NCardInstance> deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Base, (NTroopsNo)troopIdx);

    if (deckList == null || deckList.Count == 0)
      return;

    for (int i = 0; i < deckList.Count; ++i)
    {
      NCardInstance cardInst = deckList[i];
      if (cardInst != null)
      {
        int SlotNo = cardInst.GetDeckSlotPos(TroopType.Troop_Base, (NTroopsNo)troopIdx);
        if (SlotNo > 0) // -1: not found, 0: leader, 1: deck
        {
          // Deck slot 1 fills m_ItemInvens[0] and slot 2 fills [1]; slots beyond the array are
          // skipped.
          int findIdx = SlotNo - 1;
          if (findIdx < m_ItemInvens.Length)
          {
            NItemInvenGui itemInven = m_ItemInvens[findIdx];
            if (itemInven != null)
            {
              itemInven.CardInst = cardInst;
              itemInven.ReflashItemInven();
              if(itemInven.mCardInfo != null) itemInven.mCardInfo.Card_Inst = cardInst;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Refreshes all slots at once, then yields a single frame.
  /// </summary>
  public IEnumerator ReflashPanelItemViewCo()
  {
    for (int i = 0; i < m_ItemInvens.Length; ++i)
    {
      NItemInvenGui itemInven = m_ItemInvens[i];
      if (itemInven != null)
      {
        itemInven.ReflashItemInven();
      }
    }
    yield return null;
  }

  public bool TryItemEquip(NItemInstance itemInst)
  {
    ClearPanelEquipSelectGuiList();

    // Becomes true as soon as one hero's card permits the item, even if its slot returned no
    // panel.
    bool permission = false;
    for (int i = 0; i < m_ItemInvens.Length; ++i)
    {
      NItemInvenGui itemInven = m_ItemInvens[i];
      if (itemInven != null && itemInven.CardInst != null)
      {
        if (!itemInven.CardInst.EquipItemPermission(itemInst))
          continue;

        NPanelEquipSelectGui panel = itemInven.AddPanelEquipSelectGui(itemInst);
        if (panel != null)
        {
          panel.InitInfo(itemInven.CardInst, itemInst, 0);
          m_PanelEquipSelectGuiList.Add(panel);
        }
        permission = true;
      }
    }

    if (!permission)
    {
      NOkMessageBox.OpenMessageBox(
          NUtil.Localize("Label_Common_Notify"),
          NUtil.Localize("Message_Item_EquipErr"),
          null,
          string.Empty);
    }    

    return permission;
  }

  public void CancleItemEquip()
  {
    ClearPanelEquipSelectGuiList();
  }

  public bool OpenHeroSelected()
  {
    // Turns on hero selection for each filled slot and reports whether there was any. With none, a
    // devil contract error message is shown.
    bool permission = false;
    for (int i = 0; i < m_ItemInvens.Length; ++i)
    {
      NItemInvenGui itemInven = m_ItemInvens[i];
      if (itemInven == null)
        continue;

      if (itemInven.CardInst != null)
      {        
        m_ItemInvens[i].HeroSelected(true);
        permission = true;
      }
    }

    if (!permission)
    {
      NOkMessageBox.OpenMessageBox(
          NUtil.Localize("Label_Common_Notify"),
          NUtil.Localize("Message_Devil_ContractErr"),
          null,
          string.Empty);
    }

    return permission;
  }

  public void CloseHeroSelected()
  {
    int len = m_ItemInvens.Length;
    for (int i = 0; i < len; ++i)
    {
      m_ItemInvens[i].HeroSelected(false);
    }
  }
}
