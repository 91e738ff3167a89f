/*
 * Popup that offers to pay for a period action on one item or card, either with one ticket or with
 * a diamond cost. A Load_Gui overload stores the target, picks a period type from the item's type,
 * waits for the end of the frame and then runs UpdateGui. UpdateGui looks up the ticket item for
 * that period type, shows its icon, reads how many the player owns and computes the diamond cost
 * from the target's grade. The two click handlers read those cached values and m_PeriodType, start
 * the matching session coroutine with a ticket flag, and close the popup.
 */
using UnityEngine;
using System.Collections;

public class NPeriodCardUnLockPopup : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no popup is alive; a second
    /// popup's Awake would overwrite it.
    /// </summary>
    public static NPeriodCardUnLockPopup sm_Instance = null;

    public UISprite m_spTicketIcon = null;
    public UISprite m_spCostTicketIcon = null;
    public UILabel m_lbNotice = null;
    public UILabel m_lbTicketCount = null;
    public UILabel m_lbDiaCount = null;
    public UILabel m_lbUseTicket = null;
    public UILabel m_lbUseDiaCount = null;

    /// <summary>
    /// Both caches are zeroed and refilled on every UpdateGui, and the click handlers read them, so
    /// they hold the values from the last refresh, not live balances.
    /// </summary>
    private int		m_DiaCost = 0;
    private int		m_MyTicketCount = 0;
    /// <summary>
    /// Chosen by Load_Gui; it decides which ticket item UpdateGui looks up and which session call
    /// the click handlers make.
    /// </summary>
    private PERIODTYPE	m_PeriodType = PERIODTYPE.PT_NONE;
    /// <summary>
    /// Only one of these is set per Load_Gui call; the card overload leaves m_ItemInstance
    /// unchanged and the item overload leaves m_CardInstance unchanged.
    /// </summary>
    private NItemInstance	m_ItemInstance = null;
    private NCardInstance	m_CardInstance = null;
    
    protected int		m_tmpState = 0;
    
    /// <summary>
    /// PT_ITEM is the fallback for item types with no special case. PT_NONE and PT_END have no case
    /// in UpdateGui, so with them it only zeroes the caches and fills the shared labels.
    /// </summary>
    private enum PERIODTYPE
    {
	PT_NONE = 0,
	PT_CARD,
	PT_ITEM,
	PT_WE,
	PT_AR,
	PT_AC,
	PT_END
    }
    
    //------------------------------------------------------------------------------
    //
    // Code
    //
    //------------------------------------------------------------------------------
    
    //------------------------------------------------------------------------------
    public void Awake()
    {
	sm_Instance = this; //< variable for singleton.
    }

    // Use this for initialization
    protected override void Start()
    {
	base.Start();
	m_tmpState = -1;
	
	// Both icons stay hidden until UpdateGui finds data for the ticket item.
	if( m_spTicketIcon != null )
	    m_spTicketIcon.gameObject.SetActive( false );

	if( m_spCostTicketIcon != null )
	    m_spCostTicketIcon.gameObject.SetActive( false );

	// An empty inventory map triggers a full item list request on the session object, so ticket
	// counts can be read later. The coroutine runs on the session, so it keeps going even if this
	// popup is destroyed.
	if( NSession.sm_Session != null && ( NItemInven.sm_Instance.m_ItemMap.Count <= 0 ) )
	{
	    NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_ItemListAll() );
	}
    }

    protected override void OnDestroy()
    {
	base.OnDestroy();
	sm_Instance = null;
    }
	
    
    //------------------------------------------------------------------------------
    public IEnumerator	Load_Gui( NItemInstance data, string Message )
    {
	// A null item logs an error and ends the coroutine without touching the labels or the stored
	// state.
	if( data == null )
	{
	    Debug.LogError( "ItemInst is null" );
	    yield break;
	}
	
	if( m_lbNotice )
	{
	    m_lbNotice.text = Message;
	}
	
	// Starts as PT_ITEM and is overridden for the listed types; for example, Gloves gives PT_AR,
	// so the ArPeriodRemove ticket is used.
	m_PeriodType = PERIODTYPE.PT_ITEM;
	switch( data.GetItemType() )
	{
	    case NItemType.Weapon:
		m_PeriodType = PERIODTYPE.PT_WE;
		break;
	    case NItemType.Armor:
	    case NItemType.Gloves:
	    case NItemType.Shose:
		m_PeriodType = PERIODTYPE.PT_AR;
		break;
	    case NItemType.Ring:
	    case NItemType.Necklace:
		m_PeriodType = PERIODTYPE.PT_AC;
		break;
	}
	m_ItemInstance = data;
	
	// The labels refresh only at the end of this frame. The trailing yield return null makes the
	// coroutine finish one frame later, so a caller yielding on it resumes after the refresh.
	yield return new WaitForEndOfFrame();
	
	UpdateGui( m_PeriodType );
	
	yield return null;
    }

    //------------------------------------------------------------------------------
    public IEnumerator	Load_Gui( NCardInstance data, string Message )
    {
	// Same guard as the item overload; a null card changes nothing.
	if( data == null )
	{
	    Debug.LogError( "CardInst is null" );
	    yield break;
	}
	
	if( m_lbNotice )
	{
	    m_lbNotice.text = Message;
	}
	
	m_PeriodType = PERIODTYPE.PT_CARD;
	m_CardInstance = data;
	
	yield return new WaitForEndOfFrame();
	
	UpdateGui( m_PeriodType );
	
	yield return null;	
    }

    //------------------------------------------------------------------------------
    public void UpdateGui()
    {
	// Public refresh that reuses the stored period type, for example after inventory or diamond
	// counts change.
	UpdateGui( m_PeriodType );
    }
    
    //------------------------------------------------------------------------------
    private void UpdateGui( PERIODTYPE type )
    {
	// Zeroing first means that a missing ticket definition or inventory entry shows 0 tickets, and
	// the cost stays 0 unless it is recomputed below.
	m_DiaCost = 0;
	m_MyTicketCount = 0;
	switch( type )
	{
	    case PERIODTYPE.PT_ITEM:
		{
		    // Each case follows the same steps and differs only in the ticket item type, plus the
		    // grade source for cards: find the ticket definition, copy its atlas and sprite to
		    // both icons, read the owned count, then compute the cost.
		    NItemData findData = NDataManager.sm_Instance.FindItemDataByType(NItemType.ItemPeriodRemove);
		    if ( findData != null )
		    {
			// The icons are updated only when both sprites are assigned.
			if( m_spTicketIcon && m_spCostTicketIcon )
			{
			    m_spTicketIcon.gameObject.SetActive( true );
			    m_spTicketIcon.atlas = findData.GetItemAtlas();
			    m_spTicketIcon.spriteName = findData.GetItemSpriteName();

			    m_spCostTicketIcon.gameObject.SetActive( true );
			    m_spCostTicketIcon.atlas = findData.GetItemAtlas();
			    m_spCostTicketIcon.spriteName = findData.GetItemSpriteName();
			}

			if ( NItemInven.sm_Instance )
			{
			    NItemInstance itemInst = NItemInven.sm_Instance.FindItemInstByType( NItemType.ItemPeriodRemove );
			    if( itemInst != null )
			    {
				// The count comes from the first inventory instance FindItemInstByType returns for
				// this ticket type.
				m_MyTicketCount = itemInst.m_ItemCount;
			    }
			}

			if( m_lbUseDiaCount != null && m_ItemInstance != null )
			{
			    // Cost is grade times DIAMOND_FACTOR, so grade 3 costs three times the factor. It
			    // is computed only inside this label check, and otherwise m_DiaCost stays 0.
			    m_DiaCost = m_ItemInstance.GetItemGrade() * NConstantsCS.RemovePeriodDefine.DIAMOND_FACTOR;
			    m_lbUseDiaCount.text = string.Format( "X {0}", NUtil.GetMoneyString( m_DiaCost.ToString() ) );
			}
		    }
		}
		break;
	    case PERIODTYPE.PT_WE:
		{
		    NItemData findData = NDataManager.sm_Instance.FindItemDataByType(NItemType.WePeriodRemove);
		    if ( findData != null )
		    {
			if( m_spTicketIcon && m_spCostTicketIcon )
			{
			    m_spTicketIcon.gameObject.SetActive( true );
			    m_spTicketIcon.atlas = findData.GetItemAtlas();
			    m_spTicketIcon.spriteName = findData.GetItemSpriteName();

			    m_spCostTicketIcon.gameObject.SetActive( true );
			    m_spCostTicketIcon.atlas = findData.GetItemAtlas();
			    m_spCostTicketIcon.spriteName = findData.GetItemSpriteName();
			}

			if ( NItemInven.sm_Instance )
			{
			    NItemInstance itemInst = NItemInven.sm_Instance.FindItemInstByType( NItemType.WePeriodRemove );
			    if( itemInst != null )
			    {
				m_MyTicketCount = itemInst.m_ItemCount;
			    }
			}

			if( m_lbUseDiaCount != null && m_ItemInstance != null )
			{
			    m_DiaCost = m_ItemInstance.GetItemGrade() * NConstantsCS.RemovePeriodDefine.DIAMOND_FACTOR;
			    m_lbUseDiaCount.text = string.Format( "X {0}", NUtil.GetMoneyString( m_DiaCost.ToString() ) );
			}
		    }
		}
		break;
	    case PERIODTYPE.PT_AR:
		{
		    NItemData findData = NDataManager.sm_Instance.FindItemDataByType(NItemType.ArPeriodRemove);
		    if ( findData != null )
		    {
			if( m_spTicketIcon && m_spCostTicketIcon )
			{
			    m_spTicketIcon.gameObject.SetActive( true );
			    m_spTicketIcon.atlas = findData.GetItemAtlas();
			    m_spTicketIcon.spriteName = findData.GetItemSpriteName();

			    m_spCostTicketIcon.gameObject.SetActive( true );
			    m_spCostTicketIcon.atlas = findData.GetItemAtlas();
			    m_spCostTicketIcon.spriteName = findData.GetItemSpriteName();
			}

			if ( NItemInven.sm_Instance )
			{
			    NItemInstance itemInst = NItemInven.sm_Instance.FindItemInstByType( NItemType.ArPeriodRemove );
			    if( itemInst != null )
			    {
				m_MyTicketCount = itemInst.m_ItemCount;
			    }
			}

			if( m_lbUseDiaCount != null && m_ItemInstance != null )
			{
			    m_DiaCost = m_ItemInstance.GetItemGrade() * NConstantsCS.RemovePeriodDefine.DIAMOND_FACTOR;
			    m_lbUseDiaCount.text = string.Format( "X {0}", NUtil.GetMoneyString( m_DiaCost.ToString() ) );
			}
		    }
		}
		break;
	    case PERIODTYPE.PT_AC:
		{
		    NItemData findData = NDataManager.sm_Instance.FindItemDataByType(NItemType.AcPeriodRemove);
		    if ( findData != null )
		    {
			if( m_spTicketIcon && m_spCostTicketIcon )
			{
			    m_spTicketIcon.gameObject.SetActive( true );
			    m_spTicketIcon.atlas = findData.GetItemAtlas();
			    m_spTicketIcon.spriteName = findData.GetItemSpriteName();

			    m_spCostTicketIcon.gameObject.SetActive( true );
			    m_spCostTicketIcon.atlas = findData.GetItemAtlas();
			    m_spCostTicketIcon.spriteName = findData.GetItemSpriteName();
			}

			if ( NItemInven.sm_Instance )
			{
			    NItemInstance itemInst = NItemInven.sm_Instance.FindItemInstByType( NItemType.AcPeriodRemove );
			    if( itemInst != null )
			    {
				m_MyTicketCount = itemInst.m_ItemCount;
			    }
			}

			if( m_lbUseDiaCount != null && m_ItemInstance != null )
			{
			    m_DiaCost = m_ItemInstance.GetItemGrade() * NConstantsCS.RemovePeriodDefine.DIAMOND_FACTOR;
			    m_lbUseDiaCount.text = string.Format( "X {0}", NUtil.GetMoneyString( m_DiaCost.ToString() ) );
			}
		    }
		}
		break;

	    case PERIODTYPE.PT_CARD:
		{
		    NItemData findData = NDataManager.sm_Instance.FindItemDataByType(NItemType.CardPeriodRemove);
		    if ( findData != null )
		    {
			if( m_spTicketIcon && m_spCostTicketIcon )
			{
			    m_spTicketIcon.gameObject.SetActive( true );
			    m_spTicketIcon.atlas = findData.GetItemAtlas();
			    m_spTicketIcon.spriteName = findData.GetItemSpriteName();

			    m_spCostTicketIcon.gameObject.SetActive( true );
			    m_spCostTicketIcon.atlas = findData.GetItemAtlas();
			    m_spCostTicketIcon.spriteName = findData.GetItemSpriteName();
			}

			if ( NItemInven.sm_Instance )
			{
			    NItemInstance itemInst = NItemInven.sm_Instance.FindItemInstByType( NItemType.CardPeriodRemove );
			    if( itemInst != null )
			    {
				m_MyTicketCount = itemInst.m_ItemCount;
			    }
			}

			if( m_lbUseDiaCount != null && m_CardInstance != null )
			{
			    // The card case takes its grade from m_CardInstance instead of m_ItemInstance,
			    // with the same factor.
			    m_DiaCost = m_CardInstance.GetCardGrade() * NConstantsCS.RemovePeriodDefine.DIAMOND_FACTOR;
			    m_lbUseDiaCount.text = string.Format( "X {0}", NUtil.GetMoneyString( m_DiaCost.ToString() ) );
			}
		    }
		}
		break;
	}
	
	if( NUserInstance.sm_Instance && m_lbDiaCount )
	{
	    // Shows the player's current diamond balance for every period type.
	    m_lbDiaCount.text = string.Format( "X {0}", NUtil.GetMoneyString( NUserInstance.sm_Instance.Diamond.ToString() ) );
	}
	
	if( m_lbTicketCount != null )
	{
	    m_lbTicketCount.text = string.Format( "X {0}", NUtil.GetMoneyString( m_MyTicketCount.ToString() ) );
	}
	
	if( m_lbUseTicket != null )
	{
	    // The ticket cost is always shown as 1, which matches the single-ticket check in
	    // OnClick_UseTicket.
	    m_lbUseTicket.text = "1";
	}
    }
    
    //------------------------------------------------------------------------------
    public void OnClick_UseDia()
    {
	// When the balance check returns false, nothing is sent and the popup stays open.
	if ( NUserInstance.CheckWealthBalance( WealthType.Diamond, m_DiaCost, 1 ) == false )
	    return;
	
	switch( m_PeriodType )
	{
	    case PERIODTYPE.PT_ITEM:
	    case PERIODTYPE.PT_WE:
	    case PERIODTYPE.PT_AR:
	    case PERIODTYPE.PT_AC:
		// All four item period types share Process_PeriodItem; the false flag marks diamond
		// payment.
		if( m_ItemInstance != null )
		{
		    NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PeriodItem( m_ItemInstance, false ) );
		}
		break;
	    case PERIODTYPE.PT_CARD:
		if( m_CardInstance != null )
		{
		    NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PeriodCard( m_CardInstance, false ) );
		}
		break;
	}

	
	// Closes right after starting the request, without waiting for the result; the request runs on
	// the session object, so it outlives the popup.
	OnClick_Close();
    }
    
    //------------------------------------------------------------------------------
    public void OnClick_UseTicket()
    {
	// With no ticket, a localized message box appears and the popup stays open for another choice.
	if( m_MyTicketCount < 1 )
	{
	    NOkMessageBox.OpenMessageBox( NUtil.Localize( "Message_Hero_DurationChk_Name" ), NUtil.Localize( "Period_MSG_NeedTicket" ), null, string.Empty );
	    
	    return;
	}
	
	switch( m_PeriodType )
	{
	    case PERIODTYPE.PT_ITEM:
	    case PERIODTYPE.PT_WE:
	    case PERIODTYPE.PT_AR:
	    case PERIODTYPE.PT_AC:
		if( m_ItemInstance != null )
		{
		    // The true flag marks ticket payment, the only difference from OnClick_UseDia's call.
		    NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PeriodItem( m_ItemInstance, true ) );
		}
		break;
	    case PERIODTYPE.PT_CARD:
		if( m_CardInstance != null )
		{
		    NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PeriodCard( m_CardInstance, true ) );
		}
		break;
	}

	
	OnClick_Close();
    }
}
