/*
 * Lets the player choose how many items from one stack to sell, and keeps a clamped count, a
 * slider and two labels in step. ContinueCount is always clamped to 1 through the item count, or 0
 * through 0 when there is no item. The buttons change the count and push it to the slider.
 * OnChange_Count reads the slider back and redraws the count and gold labels. Items at or above
 * the warning grade go through a confirm box before TryItemSell hands the count to the item info
 * panel.
 */
using UnityEngine;

public class NPanelItemSellCountGui : NGuiBase
{
  public static NPanelItemSellCountGui sm_Instance = null;

  protected NItemInstance m_Item                     = null;
  /// <summary>
  /// Assigning an item resets the count to 1 and flags the next Update to move the slider once.
  /// </summary>
  public NItemInstance ItemInstance { get { return m_Item; } set { m_Item = value; ContinueCount = 1; m_Update = true; } }

  private int  m_Count                               = 1;
  public  int  ContinueCount { get { return m_Count; } set { m_Count = Mathf.Clamp(value, CountMin, CountMax); } }
  public  int  CountMin      { get { return ItemInstance == null ? 0 : 1; } }
  public  int  CountMax      { get { return ItemInstance == null ? 0 : ItemInstance.m_ItemCount; } }

  //  reference value
  public UILabel m_lbCount                           = null;
  public UISlider m_Slider                           = null;
  public UILabel m_lbGold                            = null;

  // script support vars
  private bool m_UpdateSlider                        = false;
  private bool m_Update                              = true;

  private void Awake()
  {
    sm_Instance = this;
  }
  // Use this for initialization
  protected override void Start()
  {
    base.Start();
  }

  // Update is called once per frame
  void Update()
  {
    if(m_Update == false) return;
    m_Update = false;

    UpdateSlider();
  }
  protected override void OnDestroy()
  {
    base.OnDestroy();

    sm_Instance = null;
  }
  public void UpdateSlider()
  {
    if (m_Slider == null) return;
    
    // Marks the slider change as coming from code, so the next OnChange_Count keeps ContinueCount
    // instead of rebuilding it from the slider value. For example, 3 of 10 sets the value to 0.3.
    m_UpdateSlider = true;
    m_Slider.value = (float)(ContinueCount)/(float)(CountMax);
  }
  public void OnClick_Up()
  {
    ++ContinueCount;
    UpdateSlider();
  }

  public void OnClick_Dn()
  {
    --ContinueCount;
    UpdateSlider();
  }

  public void OnClick_Min()
  {
    ContinueCount = CountMin;
    UpdateSlider();
  }

  public void OnClick_Max()
  {
    ContinueCount = CountMax;
    UpdateSlider();
  }

  public void OnChange_Count()
  {
    if (m_UpdateSlider == false)
    {
      float SliderValue = (m_Slider != null) ? m_Slider.value : 0.0f;
      // The value is truncated, then clamped by the setter. With 10 items a value of 0.55 gives 5,
      // and a value of 0 gives 0, which is raised to 1.
      ContinueCount = (int)(SliderValue * CountMax);
    }
    m_UpdateSlider = false;

    if (m_lbCount != null)
    {
      m_lbCount.text = string.Format("{0}/{1}", ContinueCount, CountMax);
    }

    if (m_lbGold)
    {
      int sellGold = m_Item.GetSellPrice( ContinueCount );
      m_lbGold.text = NUtil.GetMoneyString( sellGold.ToString() ); 
    }
  }

  public void OnClick_Sell()
  {
    if( m_Item.ItemData.m_ItemGrade >= NConstants.ITEM_WARNING_GRADE)
    { // 등급확인 물어봐야 해. 
      // This passes the component and the method name TryItemSell, so that name must stay in step
      // with the method below.
      NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
        NUtil.Localize("Message_Item_Are_you_sell_over_grade"),
        this,
        "TryItemSell",
        null,
        string.Empty);
      return;
    }
    TryItemSell();
  }

  public void OnClick_Cancle()
  {
    OnClick_Close();
  }

  public void TryItemSell()
  {
    if(NPanelItemInfoBaseGui.sm_Instance != null)
    {
      // The count is sent as uint. The send is skipped when no item info panel exists, but the
      // dialog closes either way.
      NPanelItemInfoBaseGui.sm_Instance.Try_SellCount(m_Item, (uint)ContinueCount);
    }

    OnClick_Close();
  }
}
