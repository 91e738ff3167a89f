/*
 * Builds a special-books screen: one toggle per special book entry, and a scrolling grid of card
 * slots for the selected book. Start creates the toggles once, selects the saved toggle index and
 * then fills the grid through UpdateGuiByChange. OnChange_Toggle stores a new index and refills
 * the grid. The static sm_LastSelected and sm_LastScrollVertical outlive the instance. OnDestroy
 * either clears them, when the screen is left through OnClick_PrepStage, or saves the scroll
 * position so that the next visit can restore it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGameSpecialBooksRootGui : NSceneRootGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other objects can reach the live screen or see
    /// null when none exists.
    /// </summary>
    public static NGameSpecialBooksRootGui      sm_Instance = null;

	public UIGrid 				m_GridToggles = null;
	public GameObject 			m_GridChildObj = null;
	/// <summary>
	/// One slot per special book entry, where slot i belongs to book type i + 1. A slot stays null
	/// when that book type has no data or its child could not be created, so every reader checks
	/// for null.
	/// </summary>
	private UIToggle[]			m_Toggles = null;

	public UIScrollView 		m_UIScrollView = null;
    public UIGrid               m_UIGrid = null;
    public GameObject           m_Child = null;

    public Transform            m_HideGroup = null;
    public Transform            m_HideCard = null;

    /// <summary>
    /// Static, so it carries over to the next instance. OnDestroy writes it, and the first
    /// UpdateGuiByChange applies it once and sets it back to zero.
    /// </summary>
    private static float        sm_LastScrollVertical = 0.0f;

    private List<int>           m_CardLists = null;

    /// <summary>
    /// Set only by OnClick_PrepStage. OnDestroy reads it to choose between clearing the saved
    /// selection and scroll, and keeping them.
    /// </summary>
    private bool                m_ExistBooks = false;

    /// <summary>
    /// Stays true until the end of Start, so toggle callbacks raised while the toggles are created
    /// and preselected are ignored.
    /// </summary>
    protected bool              m_InitFlag = true;
    protected int               m_RelationshipIdx = -1;
    protected GameObject        m_RelationshipGuiObj = null;
    public NResizeGridOnlyWidth m_ResizeGrid = null;

    public int SortGuiIndex
    {
        get { return 0; }
    }

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // On a first visit the value is -1, so the first book (index 0) is selected.
        if( sm_LastSelected < 0 ) sm_LastSelected = 0;


		if( m_GridToggles != null )
		{
			// The toggles are created only once per instance, even if Start logic runs again.
			if( m_Toggles == null )
			{
				int cnt = NDataManager.sm_Instance.GetSpecialBookInfoDataCnt() ;
				m_Toggles = new UIToggle[cnt];

				for( int i = 0 ; i < cnt; i ++ )
				{
					int charType = i + 1 ;

					NSpecialBookInfoData specialBook = NDataManager.sm_Instance.FindSpecialBookInfoData( charType );
					if( specialBook == null ) continue;

					GameObject obj = NGuiBase.AddChild(m_GridToggles.gameObject, m_GridChildObj, false);
					if( obj != null)
					{
                        obj.SetActive(true);

						m_Toggles[i] = obj.GetComponent<UIToggle>();

						NToggle card_toggle = obj.GetComponent<NToggle>();
						if( card_toggle != null)
						{
							card_toggle.SetName( NUtil.Localize(specialBook.titleNS), i );
						}			
					}
				}
			}
            
			m_GridToggles.Reposition();
		}



        // The index may come from an earlier visit, so it is checked against the current toggle
        // count and for a null slot.
        if(m_Toggles != null && sm_LastSelected < m_Toggles.Length && m_Toggles[sm_LastSelected] != null )
        {
            m_Toggles[sm_LastSelected].value = true;
        }

        m_InitFlag = false;
        UpdateGuiByChange();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;

        // Leaving through the prep stage resets the selection to "none" and the scroll to the top.
        // Any other exit keeps the selection and saves the current scroll value.
        if( m_ExistBooks == true )
        {
            sm_LastSelected = -1;
            sm_LastScrollVertical = 0f;
        }
        else
        {
            if( m_UIScrollView != null && m_UIScrollView.verticalScrollBar != null )
            {
                sm_LastScrollVertical = m_UIScrollView.verticalScrollBar.value;
            }
        }
    }

    public void UpdateGuiByChange()
    {
        // Toggle and Start callbacks can arrive before initialisation ends, and this guard stops
        // them from building a half-set-up grid.
        if( m_InitFlag == true ) return;

        if( m_UIGrid == null || m_HideGroup == null )
        {
            return;
        }

        // Runs before any data check, so the grid's previous children are handed to
        // UnActiveChildAll with m_HideGroup even if the refill below stops early.
        NGuiBase.UnActiveChildAll( m_HideGroup , m_UIGrid.transform ) ;

        if( NDataManager.sm_Instance == null )
        {
            return ;
        }

        // Toggle index 0 maps to book type 1, matching the i + 1 used when the toggles are built.
        NSpecialBookInfoData specialBook = NDataManager.sm_Instance.FindSpecialBookInfoData( sm_LastSelected + 1 );
        if( specialBook == null ) return;

        if( m_CardLists == null ) m_CardLists = new List<int>();

        m_CardLists.Clear();
        m_CardLists.AddRange(specialBook.m_Special);

        int ie = 0;

        for( int i = 0; i < m_CardLists.Count; i++ )
        {
            // Each kind can give several cards. They are ordered by m_InitGrade in the direction
            // set by NGameBooksRootGuiVer2.HighLow: grades 3,5,1 become 5,3,1 when it is true and
            // 1,3,5 when it is false. Array.Sort is unstable, so cards with equal grades keep no
            // fixed order.
            NCardData[] cdata = NDataManager.sm_Instance.FindCardDatasByKind( m_CardLists[i]);
            if( cdata == null ) continue;

            if( cdata != null && cdata.Length > 1 )
            {
                Array.Sort( cdata, delegate( NCardData ac, NCardData bc) {
                    if (ac.m_InitGrade > bc.m_InitGrade)
                    {
                        if (NGameBooksRootGuiVer2.HighLow == true) return -1;
                        else                                   return +1;
                    }
                    else if (ac.m_InitGrade < bc.m_InitGrade)
                    {
                        if (NGameBooksRootGuiVer2.HighLow == true) return +1;
                        else                                   return -1;
                    }
                    return 0;
                });
            }

            for( int j = 0; j < cdata.Length; ++j )
            {
                if( cdata[j] == null ) continue;

                // Takes an inactive NUpdateCardInstInfo object through GetUnActiveChild with
                // m_HideCard and m_Child. The object is then moved under the grid and given this
                // card's data.
                GameObject child_obj = NGuiBase.GetUnActiveChild<NUpdateCardInstInfo>( this.m_HideCard, m_Child );
                if( child_obj == null ) continue;

                NUpdateCardInstInfo updateCardInfo = child_obj.GetComponent<NUpdateCardInstInfo>();
                if( updateCardInfo == null ) continue;

                updateCardInfo.transform.parent = m_UIGrid.transform;
                updateCardInfo.Card_Data = cdata[j];

                // The counter runs across all kinds, so the names are 0card, 1card, 2card and so
                // on, in the order the cards are added.
                updateCardInfo.name = string.Format( "{0}card", ie++);

                if( NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.ExistedCardData != null )
                {
                    // A card is marked as existing if the user has ever owned it. SetExistCard is
                    // skipped entirely when there is no user data.
                    bool check = false;

                    // 한번이라도 가졌었는지 확인
                    if( NUserInstance.sm_Instance.ExistedCardData.ContainsKey( Convert.ToUInt32( cdata[j].m_CardIndex )) == true )
                    {
                        check = true;
                    }

                    updateCardInfo.SetExistCard( check);
                }
            }     
        }

        m_UIGrid.Reposition();

        if( m_UIScrollView != null )
        {
            // The saved scroll value is applied only on the first refill after returning. Because
            // it is then zeroed, later book switches start at the top.
            m_UIScrollView.ResetPosition();

            if( m_UIScrollView.verticalScrollBar != null ) m_UIScrollView.verticalScrollBar.value = sm_LastScrollVertical;
            sm_LastScrollVertical = 0.0f;
        }


        //그린후 카드 갯수 재설정
        if( m_ResizeGrid != null ) m_ResizeGrid.OnChangeWidget();
    }

    public void OnChange_Toggle( int index )
    {
        if( m_InitFlag == true ) return;

		// Only a toggle that is now on reacts. A call for a toggle turning off is ignored, and
		// re-selecting the current book does not rebuild the grid.
		if( m_Toggles != null && index < m_Toggles.Length && m_Toggles[index] != null && m_Toggles[index].value == true )
		{
            if( sm_LastSelected != index )
            {
                sm_LastSelected = index;
                UpdateGuiByChange();
            }
        }
    }

    public void OnClick_PrepStage()
    {
        // Set before the scene change so that OnDestroy clears the saved selection instead of
        // keeping it.
        m_ExistBooks = true;

        if( NSpecialBooksManager.sm_Instance ) NSpecialBooksManager.sm_Instance.ChangeToPreSceneStage();
    }

    /// <summary>
    /// Static selected toggle index shared across instances, where -1 means nothing has been
    /// selected yet.
    /// </summary>
    private static int sm_LastSelected = -1;
}
