/*
 * Asks the player to confirm unequipping an item, or cancelling a devil crystal contract, and
 * offers two ways to pay: a free ticket or a currency price. OpenUnEquipPopup loads the prefab,
 * pushes it as a dialog and fills m_target and m_call_obj. UpdateGui then draws the caption,
 * ticket icons, owned ticket count and price. UpdateGui and each action branch on whether the
 * target is a DevilCrystal: devil items go through NDevilCrystalManager and are priced in Ruby,
 * while other items go back to the calling item info panel and use the grade price table. Each
 * confirm box calls back into this component by method name, and both finishing methods close the
 * popup.
 */
using UnityEngine;

public class NPanelItemUnEquipPopup : NGuiBase
{
  public static NPanelItemUnEquipPopup sm_Instance = null;

  public UILabel            m_lbCaption         = null;

  public UILabel            m_lbUnEquipMessage  = null; // 장착해제 물어보는 메세지
  public UISprite[]         m_TicketIcons       = null; // 티켓 아이콘
  public UILabel            m_lbHaveTicketMessage = null;
  public UILabel            m_lbTicketCount     = null;
  public UILabel            m_lbTicketName      = null;
  public UILabel            m_lbUseTicket       = null;
  public GameObject[]       m_WealthIcons       = null;
  public UILabel            m_TxPrice           = null;
  // Local Value
  private int               m_MyTicketCount     = 0;

  // Script Support Value
  [HideInInspector]
  public NPanelItemInfoBaseGui m_call_obj       = null;
  [HideInInspector]
  public NItemInstance      m_target            = null;

  /// <summary>
  /// Gives up without a message when either argument or the base manager is missing, and logs only
  /// when the prefab cannot be loaded.
  /// </summary>
  public static void OpenUnEquipPopup(NItemInstance target, NPanelItemInfoBaseGui call_obj)
  {
    if(target == null || call_obj == null) return ;
    if(NManagerBase.sm_BaseInstance == null) return ;

    GameObject dlgObj = AssetLoader.LoadAsset<GameObject>("bundle/gui/item/NPanelItemUnEquipPopup.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
    if(dlgObj == null) { Debug.Log("OpenUnEquipPopup:: bundle/gui/item/NPanelItemUnEquipPopup.prefab not found."); return ; }

    GameObject newdlgObj = NManagerBase.sm_BaseInstance.PushDialog(dlgObj);
    NPanelItemUnEquipPopup dlgUnEquip = null;
    if(newdlgObj != null)
    {
      dlgUnEquip = newdlgObj.GetComponent<NPanelItemUnEquipPopup>();
    }

    // Start also calls UpdateGui, which returns on a null target, so a popup created any other way
    // draws nothing until m_target is set.
    if(dlgUnEquip != null)
    {
      dlgUnEquip.m_target = target;
      dlgUnEquip.m_call_obj = call_obj;
      dlgUnEquip.UpdateGui();
    }
  }

  public void Awake()
  {
    sm_Instance = this;
  }

  protected override void Start()
  {
    base.Start();

    UpdateGui();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    sm_Instance = null;
  }

  /// <summary>
  /// Shows only the icon whose array index equals the currency's enum value, so m_WealthIcons must
  /// be ordered like WealthType. Null entries are skipped.
  /// </summary>
  private void UpdateWealth(WealthType eWealthType, int Count)
  {
    if(m_WealthIcons != null)
    {
      for(int i=0; i<m_WealthIcons.Length; ++i)
      {
        if(m_WealthIcons[i] == null) continue;
        m_WealthIcons[i].SetActive(i == (int)eWealthType);
      }
    }

    if(m_TxPrice != null)
    {
      m_TxPrice.text = NUtil.GetMoneyString(Count.ToString());
    }
  }

  public void UpdateGui()
  {
    if(m_target == null) return ;

    bool blsDevilItem = (m_target.GetItemType() == NItemType.DevilCrystal);

    if(m_lbCaption != null)
    {
      m_lbCaption.text = blsDevilItem ? NUtil.Localize("Message_DevilJewel_EqClearChk_Name") : 
                                NUtil.Localize("Message_Common_EqClearChk_Name");
    }

    if(m_TicketIcons != null)
    {
      NItemData ticketItemData = null;
      // If the ticket item data cannot be found, the icons keep whatever sprite the prefab had.
      if(NDataManager.sm_Instance != null)
      {
        ticketItemData = NDataManager.sm_Instance.FindItemData(blsDevilItem ? NConstants.DEVIL_UnContract_FREE_DATA_INDEX
                                                                            : NConstants.ITEM_UNEQUIP_FREE_DATA_INDEX);
      }
      for(int i=0; i<m_TicketIcons.Length; ++i)
      {
        if(m_TicketIcons[i] == null) continue;
        if(ticketItemData != null)
        {
          m_TicketIcons[i].atlas = ticketItemData.GetItemAtlas();
          m_TicketIcons[i].spriteName = ticketItemData.GetItemSpriteName();
        }
      }
    }

    if(m_lbUnEquipMessage != null)
    {
      if(blsDevilItem)
      {
        m_lbUnEquipMessage.text = string.Format(NUtil.Localize("Item_ContractCancle_Ask"), m_target.GetItemName());
      }
      else
      {
        m_lbUnEquipMessage.text = string.Format(NUtil.Localize("Item_UnEquip_Ask"), m_target.GetItemName());
      }
    }

    // Reset first so the label shows 0 when there is no item inventory.
    m_MyTicketCount = 0;
    if(NItemInven.sm_Instance != null)
    {
      int useMaterialCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(blsDevilItem ? NItemType.ContractCancleFree : NItemType.UnEquipFree);
      m_MyTicketCount = useMaterialCount;
    }
    if(m_lbTicketCount != null)
    {
      m_lbTicketCount.text = string.Format("X {0}", NUtil.GetMoneyString((m_MyTicketCount).ToString()));
    }

    if(m_lbUseTicket != null)
    {
      // Shows the fixed ticket requirement, the same constant quoted in the free pass confirm
      // text.
      m_lbUseTicket.text = string.Format("{0}", NConstantsCS.ItemUnEquip.NEED_FREE_TICKET_MIN);
    }

    // With no price row found, the type stays None and the amount stays 0. OnClick_NoTicket
    // repeats this lookup, so the price shown and the price checked only agree while both copies
    // stay alike.
    WealthType eWealthType = WealthType.None;
    int Count = 0;
    if(blsDevilItem)
    {
      eWealthType = WealthType.Ruby;
      Count = NDataManager.GetPriceDevilUnContract(m_target.GetItemGrade());
    }
    else
    {
      NPrice price = null;
      NPriceItemUnEquip prices = NDataManager.GetPriceItemUnEquip(m_target.GetItemGrade());
      if(prices != null)
      {
        // Items that belong to a set (m_SetId above 0) use the second price entry, and all others
        // use the first.
        int UnitIdx = ((m_target.ItemData.m_SetId > 0) ? 1 : 0);
        price = prices.GetPrice(UnitIdx);
      }
      if(price != null)
      {
        eWealthType = price.m_Type;
        Count = price.m_Price;
      }
    }
    UpdateWealth(eWealthType, Count);
  }

  public void OnClick_UseTicket()
  {
    if(m_target == null) return;

    // The yes button calls UseTicket through an event delegate by name; nothing is spent until
    // then.
    NMessageBoxYesNo.OpenMessageBoxYesNo(
      string.Format(NUtil.Localize("Item_UnEquip_AskFreePass"), m_target.GetItemName(), NConstantsCS.ItemUnEquip.NEED_FREE_TICKET_MIN),
      new NEventDelegate(this, "UseTicket"),
      null
    );
  }
  /// <summary>
  /// Devil crystals send the free ticket request through the devil crystal manager, and other items
  /// through the item info panel that opened the popup. The popup closes even when the target or
  /// receiver is missing.
  /// </summary>
  public void UseTicket()
  {
    if(m_target != null)
    {
      bool blsDevilItem = (m_target.GetItemType() == NItemType.DevilCrystal);

      if(blsDevilItem)
      {
        if(NDevilCrystalManager.sm_Instance != null)
        {
          NDevilCrystalManager.sm_Instance.SendUnEquipByFreeTicket();
        }
      }
      else
      {
        if(m_call_obj != null)
        {
          m_call_obj.SendUnEquipByFreeTicket();
        }
      }
    }
    OnClick_Close();
  }

  public void OnClick_NoTicket()
  {
    if(m_target == null) return;

    bool blsDevilItem = (m_target.GetItemType() == NItemType.DevilCrystal);

    // Recomputes the same price UpdateGui showed, so the balance check and the price dialog use
    // the amount the player saw.
    WealthType eWealthType = WealthType.None;
    int Count = 0;
    if(blsDevilItem)
    {
      eWealthType = WealthType.Ruby;
      Count = NDataManager.GetPriceDevilUnContract(m_target.GetItemGrade());
      // Stops before the price dialog opens when the balance check fails. Devil contracts are
      // always checked with the shop price dialog (2).
      if(!NUserInstance.CheckWealthBalance(eWealthType, Count, 2))
      {
        return ;
      }
    }
    else
    {
      NPrice price = null;
      NPriceItemUnEquip prices = NDataManager.GetPriceItemUnEquip(m_target.GetItemGrade());
      if(prices != null)
      {
        int UnitIdx = ((m_target.ItemData.m_SetId > 0) ? 1 : 0);
        price = prices.GetPrice(UnitIdx);
      }
      if(price != null)
      {
        eWealthType = price.m_Type;
        Count = price.m_Price;
      }
      
      // Ruby prices are checked with the shop price dialog (2) and all other currencies with a notice (1).
      int revCheck = (eWealthType == WealthType.Ruby) ? 2 : 1;
      if(!NUserInstance.CheckWealthBalance(eWealthType, Count, (int)revCheck))
      {
        return ;
      }
    }
    
    string Caption  = blsDevilItem ? NUtil.Localize("Message_DevilJewel_EqClearChk_Name") : 
                              NUtil.Localize("Message_Common_EqClearChk_Name");
    string CtrlMark = blsDevilItem ? NUtil.Localize("Message_Common_ContractCancleChk") : 
                              NUtil.Localize("Message_Common_EqClearChk");
    string StrFormat = string.Format(CtrlMark, m_target.GetItemName(),
                              NDataManager.GetWealthNs(eWealthType), NUtil.GetMoneyString(Count.ToString()));
    // NYSPriceDlg calls this method name on this component when accepted, so the string must match
    // the NoTicket method.
    string YesFunc = "NoTicket";

    NYSPriceDlg.OpenNYSPriceDlg(
      Caption,
      StrFormat,
      NUtil.Localize("Label_Item_UnEquip"),
      eWealthType,
      Count,
      this,
      YesFunc,
      null,
      string.Empty
    );
  }
  /// <summary>
  /// Devil crystals are uncontracted through the devil crystal manager with the target passed in,
  /// while other items are unequipped by the calling panel. The popup closes in every case.
  /// </summary>
  public void NoTicket()
  {
    if(m_target != null)
    {
      bool blsDevilItem = (m_target.GetItemType() == NItemType.DevilCrystal);

      if(blsDevilItem)
      {
        if(NDevilCrystalManager.sm_Instance != null)
        {
          NDevilCrystalManager.sm_Instance.TryUnContract(m_target);
        }
      }
      else
      {
        if(m_call_obj != null)
        {
          m_call_obj.SendUnEquip();
        }
      }
    }
    OnClick_Close();
  }
}
