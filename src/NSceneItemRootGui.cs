/*
 * Root of the item scene: it switches item categories, keeps a new-item mark per category, and
 * opens the sell, devil crystal, equip, sell reward, decomposition and help dialogs. The chosen
 * category is stored in NConfigManager.ItemCategory. Awake uses it to switch on the matching
 * toggle, and GetCategoryItem falls back to it for a null item. OnChange_Category maps the
 * category to one of four filter arrays and hands that to the inventory panel. Start hides every
 * new mark, and UpdateNewMark then turns on those whose category holds new items.
 */
using UnityEngine;

public class NSceneItemRootGui : NSceneRootGuiBase
{
  public static NSceneItemRootGui sm_Instance                 = null;

  /// <summary>
  /// The values double as indexes into m_tgCategory and m_newItemCategory; Max is the count, not a
  /// category.
  /// </summary>
  public enum CategoryItem
  {
    Gear                 = 0,
    Accessory            = 1,
    DevilCristal         = 2,
    Etc                  = 3,

    Max                  = 4,
  };

  public GameObject m_ItemSellPrefab                          = null;
  public GameObject m_ItemDevilcristalPrefab                  = null;
  public GameObject m_ItemEquipPrefab                         = null;
  public GameObject m_ItemSellRewardGui                       = null;

  public NPanelItemInvenGui m_ItemInvenGui                    = null;    
      
  public NItemInvenGui[] m_HeroEquipInvenGuis                 = null;

  protected CategoryItem m_SelectCategory                     = CategoryItem.Gear;

  public  UIToggle[]          m_tgCategory                    = null;
  public  GameObject[]        m_newItemCategory;

  [HideInInspector]
  public GameSort.FilterType[] GearFilter                 = { GameSort.FilterType.All, GameSort.FilterType.Weapon, GameSort.FilterType.Armor,
                                                              GameSort.FilterType.Gloves, GameSort.FilterType.Shose };
  [HideInInspector]
  public GameSort.FilterType[] AccessoryFilter            = { GameSort.FilterType.All, GameSort.FilterType.Ring, GameSort.FilterType.Necklace };
  [HideInInspector]
  public GameSort.FilterType[] DevilFilter                = { GameSort.FilterType.Devil };
  [HideInInspector]
  public GameSort.FilterType[] EtcFilter                  = { GameSort.FilterType.Etc };

  /// <summary>
  /// Stays true until the first OnChange_Category call that finds its toggle on.
  /// </summary>
  private bool bFirstCategory                                 = true;

  public CategoryItem SelectCategory { get { return m_SelectCategory; } set { m_SelectCategory = value; } }

  public bool IsFirstCatetory()
  {
    return bFirstCategory;
  }

  public static int GetCategoryItem(NItemInstance inst)
  {
    // A null item or null item data returns the last chosen category rather than a fixed one.
    if(inst == null || inst.ItemData == null) return NConfigManager.ItemCategory;

    return GetCategoryItem(inst.ItemData);
  }

  public static int GetCategoryItem(NItemData data)
  {
    if(data == null) return NConfigManager.ItemCategory;

    switch(data.m_ItemType)
    {
      case NItemType.Weapon :
      case NItemType.Armor :
      case NItemType.Gloves :
      case NItemType.Shose :  return (int)CategoryItem.Gear; 
      case NItemType.Ring :
      case NItemType.Necklace : return (int)CategoryItem.Accessory;
      case NItemType.DevilCrystal : return (int)CategoryItem.DevilCristal;
     }
    // Every item type not named above falls into Etc.
    return (int)CategoryItem.Etc;
  }

  // Use this for initialization
  protected override void Awake()
  {
    base.Awake();

    sm_Instance = this;    

    // The saved category's toggle is switched on only when the index fits the toggle array;
    // otherwise the prefab's toggle state stays.
    if (m_tgCategory != null && NConfigManager.ItemCategory < m_tgCategory.Length)
    {
      m_tgCategory[NConfigManager.ItemCategory].value = true;
    }
  }

  protected override void Start()
  {
    base.Start();

    for(int i = 0; i < m_newItemCategory.Length; ++i)
    {
      if(m_newItemCategory[i] != null) m_newItemCategory[i].SetActive(false);
    }

    UpdateNewMark();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    sm_Instance = null;
  }

  public void RefreshHeroInven()
  {
    if (m_HeroEquipInvenGuis == null)
      return;

    for (int i = 0; i < m_HeroEquipInvenGuis.Length; i++)
    {
      if (m_HeroEquipInvenGuis[i] == null)
        continue;
      
      m_HeroEquipInvenGuis[i].ReflashHeroInfo();
      m_HeroEquipInvenGuis[i].ReflashItemInven();
    }
  }

  public void OnChange_Category(int index)
  {
    // Runs only for the toggle that is now on. For example, index 1 saves 1, selects Accessory and
    // filters All, Ring and Necklace.
    if(m_tgCategory != null && index < m_tgCategory.Length && m_tgCategory[index].value == true)
    {
      NConfigManager.ItemCategory = index;

      m_SelectCategory = (CategoryItem)index;

      GameSort.FilterType[] filter = null;
      switch (m_SelectCategory)
      {
      case CategoryItem.Gear:
        filter = GearFilter;
        break;
      case CategoryItem.Accessory:
        filter = AccessoryFilter;
        break;
      case CategoryItem.DevilCristal:
        filter = DevilFilter;
        break;
      case CategoryItem.Etc:
        filter = EtcFilter;
        break;
      }

      if(m_ItemInvenGui != null)
      {
        m_ItemInvenGui.SetFilter(filter);
      } //end_of_" if (m_ItemInvenGui != null) {"

      bFirstCategory = false;
    }
  }

  public void OnClick_ChangeToLobby()
  {
    if (NItemManager.sm_Instance != null)
    {
      NItemManager.sm_Instance.ChangeToLobby();
    }
  }

  public void OnClick_OpenItemSellDlg()
  {
    if (NItemManager.sm_Instance != null && m_ItemSellPrefab != null)
    {
      // Checking the dialog's instance first keeps a second copy from being pushed; the devil
      // crystal and equip openers below do the same.
      if (NItemSellInfoGui.sm_Instance == null)
      {
        NItemManager.sm_Instance.PushDialog(m_ItemSellPrefab);
        // Item selections are unlocked when the sell dialog opens, and the decomposition dialog
        // does the same below.
        if (NPanelItemInvenGui.sm_Instance)
          NPanelItemInvenGui.sm_Instance.ItemSelectUnLockAll();
      }
    }
  }

  public void OnClick_OpenItemDevilcristalDlg()
  {
    if (NItemManager.sm_Instance != null && m_ItemDevilcristalPrefab != null)
    {
      if (NItemDevilCristal.sm_Instance == null)
      {
        NItemManager.sm_Instance.PushDialog(m_ItemDevilcristalPrefab);        
      }
    }
  }

  public void OnClick_OpenItemEquipDlg()
  {
    if (NItemManager.sm_Instance != null && m_ItemEquipPrefab != null)
    {
      if (NItemEquipGui.sm_Instance == null)
      {
        NItemManager.sm_Instance.PushDialog(m_ItemEquipPrefab);
      }
    }
  }

  public void OpenSellRewardGui(long oldGold, long newGold)
  {
    if (NItemManager.sm_Instance != null && m_ItemSellRewardGui != null)
    {
      GameObject popup = NItemManager.sm_Instance.PushDialog(m_ItemSellRewardGui);
      if (popup != null)
      {
        NSellRewardGui popupSellRewardGui = popup.GetComponent<NSellRewardGui>();
        if (popupSellRewardGui != null)
        {
          popupSellRewardGui.UpdateSellItemResult(oldGold, newGold);
        }
      }
    }
  }

  public void OnClick_OpenDecompositionDlg()
  {
    // Unlike the other dialogs, this one is loaded by asset path through the base manager and has
    // no already-open check.
    GameObject popup = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NItemDecompositionGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);

    if (popup != null && NPanelItemInvenGui.sm_Instance)
     NPanelItemInvenGui.sm_Instance.ItemSelectUnLockAll();
  }

  public void OnClick_OpenHelp()
  {
    if(NHelpInven.sm_Instance != null)
    {
      NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Equip, 0);
    }
  }

  public void UpdateNewMark()
  {
    // Only switches marks on; clearing them is left to Start, which hides every mark before the
    // first call.
    if(m_newItemCategory != null && NItemInven.sm_Instance != null && NItemInven.sm_Instance.IsNewItemInItemInven())
    {
      if(NItemInven.sm_Instance.IsNewItemByType(NItemType.Weapon)
      || NItemInven.sm_Instance.IsNewItemByType(NItemType.Armor)
      || NItemInven.sm_Instance.IsNewItemByType(NItemType.Gloves)
      || NItemInven.sm_Instance.IsNewItemByType(NItemType.Shose))
      {
        // Each mark is set only when the array holds at least four entries, one per category in
        // enum order.
        if(m_newItemCategory.Length >= (int)CategoryItem.Max && m_newItemCategory[0] != null)
        {
          m_newItemCategory[0].SetActive(true);
        }
      }
      if(NItemInven.sm_Instance.IsNewItemByType(NItemType.Ring)
      || NItemInven.sm_Instance.IsNewItemByType(NItemType.Necklace))
      {
        if(m_newItemCategory.Length >= (int)CategoryItem.Max && m_newItemCategory[1] != null)
        {
          m_newItemCategory[1].SetActive(true);
        }
      }
      if(NItemInven.sm_Instance.IsNewItemByType(NItemType.DevilCrystal))
      {
        if(m_newItemCategory.Length >= (int)CategoryItem.Max && m_newItemCategory[2] != null)
        {
          m_newItemCategory[2].SetActive(true);
        }
      }
      if(NItemInven.sm_Instance.IsNewItemCategoryEtc())
      {
        if(m_newItemCategory.Length >= (int)CategoryItem.Max && m_newItemCategory[3] != null)
        {
          m_newItemCategory[3].SetActive(true);
        }
      }
    }
  }
}
