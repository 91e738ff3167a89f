/*
 * Two scene root GUIs for a hero book screen. NGameBooksRootGuiV2 builds one card-group row per
 * title entry that falls in the selected category, and keeps the sort and high/low choices in
 * NBookCardListGui statics. NGameBooksRootGuiVer2 fills a grid with single cards for the selected
 * book group and job, reusing hidden pooled objects, and can fade over to a relationship view
 * loaded from an asset path. Both keep their selections in static fields so they survive the scene
 * being rebuilt. When OnDestroy runs after OnClick_PrepStage it resets those statics to defaults;
 * otherwise it saves the scroll position so the next instance can restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;


/// <summary>
/// Category-based book screen. Start restores the saved toggles and popups first, and only then
/// lets UpdateGui rebuild the table.
/// </summary>
public class NGameBooksRootGuiV2 : NSceneRootGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
	/// </summary>
	public static NGameBooksRootGuiV2 sm_Instance;
	
	/// <summary>
	/// Instantiated under m_Table once for each title entry that passes the category filter in
	/// UpdateGuiCo.
	/// </summary>
	public GameObject 		m_CardGroupPrefab;
	public UIScrollView 	m_ScrollView;
	public UIProgressBar 	m_ScrollBar;
	public UITable 			m_Table;
    public UIToggle[] m_ToggleHeroCategory;
    public UIPopupList m_PopupSort;
    public UIToggle m_ToggleHighLow;
    public GameObject m_btnEpicCategory;


    /// <summary>
    /// Indexed by category (sm_SelectIndex). x is the lowest title ID and y the highest title ID
    /// kept, inclusive; for example (100,199) keeps titles 100 to 199. It needs an entry for every
    /// category index that can be selected, or UpdateGuiCo throws.
    /// </summary>
    public List<Vector2> m_SelectIndexMinMax = new List<Vector2>();
	/// <summary>
	/// A title is shown only if its m_TitleID lies in the category's range and its m_PopupIndex
	/// equals the selected category.
	/// </summary>
	public List<NBookTitleIndexValue> m_IndexTitle = new List<NBookTitleIndexValue>();

    /// <summary>
    /// Static so the category survives the scene reload. It defaults to 1 and OnDestroy resets it
    /// to 1 after a prep-stage exit.
    /// </summary>
    public static int sm_SelectIndex = 1;
    /// <summary>
    /// Scroll bar value to restore after the next rebuild. 0 means the list is reset to its top
    /// instead.
    /// </summary>
    public static float sm_LastSelectVertical = 0f;
    
    /// <summary>
    /// Gates UpdateGui and OnClick_Category. It becomes true only near the end of
    /// UpdateHeroCategory, so toggle callbacks fired while state is being restored do not trigger
    /// rebuilds.
    /// </summary>
    public bool UpdateFalg
    {
        get { return m_UpdateFlag; }
        set { m_UpdateFlag = value; }
    }

    private bool m_ExistBooks = false;
    private bool m_UpdateFlag = false;

    private List<NBookCardListGui> m_CardGroupList = new List<NBookCardListGui>();
    /// <summary>
    /// Category last built into the table. The initial -1 forces the first build; later builds
    /// happen only when the category differs.
    /// </summary>
    protected int m_LastSelectIndex = -1;

    protected override void Awake()
    {
        base.Awake();
        NGameBooksRootGuiV2.sm_Instance = this;
    }


    protected override void Start()
    {
        base.Start();
        if(m_btnEpicCategory != null)
        {
            m_btnEpicCategory.SetActive(false);
        }
        StartCoroutine(UpdateHeroCategory());
    }

    public IEnumerator UpdateHeroCategory()
    {
        // Waits a frame so the NGUI toggles and popup are set up before their values are assigned.
        yield return new WaitForEndOfFrame();
        if (sm_SelectIndex > -1)
        {
            // Cases 0 to 6 switch on the matching toggle and any other index falls back to toggle
            // 1. A toggle firing OnClick_Category here is ignored because UpdateFalg is still
            // false.
            switch (sm_SelectIndex)
            {
                case 0:
                    if (m_ToggleHeroCategory != null && 0 < m_ToggleHeroCategory.Length &&
                        m_ToggleHeroCategory[0] != null)
                    {
                        m_ToggleHeroCategory[0].value = true;
                    }
                    break;

                case 1:
                    if (m_ToggleHeroCategory != null && 1 < m_ToggleHeroCategory.Length &&
                        m_ToggleHeroCategory[1] != null)
                    {
                        m_ToggleHeroCategory[1].value = true;
                    }
                    break;

                case 2:
                    if (m_ToggleHeroCategory != null && 2 < m_ToggleHeroCategory.Length && 
                        m_ToggleHeroCategory[2] != null)
                    {
                        m_ToggleHeroCategory[2].value = true;
                    }
                    break;

                case 3:
                    if (m_ToggleHeroCategory != null && 3 < m_ToggleHeroCategory.Length && 
                        m_ToggleHeroCategory[3] != null)
                    {
                        m_ToggleHeroCategory[3].value = true;
                    }
                    break;

                case 4:
                    if (m_ToggleHeroCategory != null && 4 < m_ToggleHeroCategory.Length && 
                        m_ToggleHeroCategory[4] != null)
                    {
                        m_ToggleHeroCategory[4].value = true;
                    }
                    break;

                case 5:
                    if (m_ToggleHeroCategory != null && 5 < m_ToggleHeroCategory.Length &&
                        m_ToggleHeroCategory[5] != null)
                    {
                        m_ToggleHeroCategory[5].value = true;
                    }
                    break;

                case 6:
                    if (m_ToggleHeroCategory != null && 6 < m_ToggleHeroCategory.Length &&
                        m_ToggleHeroCategory[6] != null)
                    {
                        m_ToggleHeroCategory[6].value = true;
                    }
                    break;

                default:
                    if (m_ToggleHeroCategory != null && 1 < m_ToggleHeroCategory.Length &&
                        m_ToggleHeroCategory[1] != null)
                    {
                        m_ToggleHeroCategory[1].value = true;
                    }
                    break;
            }
        }
        if (m_ToggleHighLow)
        {
            m_ToggleHighLow.value = NBookCardListGui.m_IsLow;
        }
        if (m_PopupSort != null)
        {
            // m_SelectAbility is one-based against the popup items, so a value of 3 selects
            // items[2]. UpdateGuiCo reverses this mapping with IndexOf + 1.
            if ((int)NBookCardListGui.m_SelectAbility - 1 < m_PopupSort.items.Count)
            {
                m_PopupSort.value = m_PopupSort.items[(int)NBookCardListGui.m_SelectAbility - 1];
            }
        }
        // Enables updates, then performs the single initial build.
        UpdateFalg = true;
        UpdateGui();
        yield return null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        NGameBooksRootGuiV2.sm_Instance = null;

        // After a prep-stage exit, all static selections go back to defaults: category 1, low
        // order, Grade sort and scroll at the top. Otherwise the scroll bar value is kept for the
        // next visit.
        if (m_ExistBooks == true)
        {
            NGameBooksRootGuiV2.sm_LastSelectVertical = 0f;
            NGameBooksRootGuiV2.sm_SelectIndex = 1;
            NBookCardListGui.m_IsLow = true;
            NBookCardListGui.m_SelectAbility = GameSort.SortType.Grade;
        }
        else if (m_ScrollBar != null)
        {
            NGameBooksRootGuiV2.sm_LastSelectVertical = m_ScrollBar.value;
        }
    }

    /// <summary>
    /// The tab maps to a category only while its toggle is on, so a toggle switching off keeps the
    /// current category. Any change clears the saved scroll so the new list starts at the top.
    /// </summary>
    public void OnClick_Category(int typeTab)
    {
        if (UpdateFalg == false)
            return;
        int idx = NGameBooksRootGuiV2.sm_SelectIndex;
        if ( m_ToggleHeroCategory != null && typeTab < m_ToggleHeroCategory.Length && m_ToggleHeroCategory[typeTab] != null && m_ToggleHeroCategory[typeTab].value)
        {
            switch (typeTab)
            {
                case 0: idx = 0; break;
                case 1: idx = 1; break;
                case 2: idx = 2; break;
                case 3: idx = 3; break;
                case 4: idx = 4; break;
                case 5: idx = 5; break;
                case 6: idx = 6; break;
                default:
                    idx = 1; break;
            }

        }
        if (NGameBooksRootGuiV2.sm_SelectIndex != idx)
        {
            NGameBooksRootGuiV2.sm_LastSelectVertical = 0f;
            NGameBooksRootGuiV2.sm_SelectIndex = idx;
            UpdateGui();
        }
    }

    public void UpdateGui()
    {
        if (m_UpdateFlag)
            StartCoroutine(UpdateGuiCo());
    }

	/// <summary>
	/// Copies the GUI sort state into the NBookCardListGui statics. It rebuilds the group rows only
	/// when the category changed, then refreshes every group and restores the scroll position.
	/// </summary>
	private IEnumerator UpdateGuiCo()
	{
		if (m_CardGroupPrefab == null)
			yield break;
		if (m_Table == null)
			yield break;

        if (m_ToggleHighLow)
        {
            NBookCardListGui.m_IsLow = m_ToggleHighLow.value;
        }
        if (m_PopupSort != null && !string.IsNullOrEmpty(m_PopupSort.value))
        {
            // The popup index is shifted by one so the first item maps to SortType value 1,
            // mirroring UpdateHeroCategory.
            NBookCardListGui.m_SelectAbility = (GameSort.SortType)(m_PopupSort.items.IndexOf(m_PopupSort.value) + 1);
        }
        bool bNeedReposition = false;
        // If only the sort or the order changed, the existing groups are kept and just refreshed
        // below.
        if (NGameBooksRootGuiV2.sm_SelectIndex >= 0 && NGameBooksRootGuiV2.sm_SelectIndex != m_LastSelectIndex)
		{
            int _min = (int)m_SelectIndexMinMax[NGameBooksRootGuiV2.sm_SelectIndex].x;
            int _max = (int)m_SelectIndexMinMax[NGameBooksRootGuiV2.sm_SelectIndex].y;

            int _cout = m_IndexTitle.Count;
			// With no title entries the table is left as it is and m_LastSelectIndex is not
			// updated, so a later call will try again.
			if (_cout > 0)
			{
                m_CardGroupList.Clear();
                // Destroy only takes effect at the end of the frame. DetachChildren therefore
                // removes the old rows from the table at once, so they are not laid out together
                // with the new ones.
                for (int p = 0; p < m_Table.transform.childCount; ++p)
                {
                    Transform child = m_Table.transform.GetChild(p);
                    if (child.gameObject != null)
                        GameObject.Destroy(child.gameObject);
                }
                m_Table.transform.DetachChildren();
				foreach (NBookTitleIndexValue pTileIndexValue in m_IndexTitle)
				{
                    if (pTileIndexValue.m_TitleID >= _min && pTileIndexValue.m_TitleID <= _max &&
                        pTileIndexValue.m_PopupIndex == NGameBooksRootGuiV2.sm_SelectIndex )
                    {
                        NBookCardListGui pBookCardListGui =null;
                        GameObject obj = NGuiBase.AddChild(m_Table.gameObject, m_CardGroupPrefab, false);
                        if( obj != null)
                        {
                            pBookCardListGui = obj.GetComponent<NBookCardListGui>();
                        }
                        obj.name = pTileIndexValue.m_TitleID.ToString();
                        if (pBookCardListGui != null)
                        {
                            pBookCardListGui.m_Title = pTileIndexValue.m_TitleNSKey;
                            pBookCardListGui.m_Index = pTileIndexValue.m_TitleID;
                            m_CardGroupList.Add(pBookCardListGui);
                        }
                    }
				}
                bNeedReposition = true;
				m_LastSelectIndex = NGameBooksRootGuiV2.sm_SelectIndex;
                // Lets the new group objects initialise before their UpdateGui is called.
                yield return new WaitForEndOfFrame();
			}
		}
        // Each group rebuilds its cards using the current m_IsLow and m_SelectAbility statics.
        for(int i = 0; i < m_CardGroupList.Count; ++i)
        {
            if (m_CardGroupList[i] != null)
                m_CardGroupList[i].UpdateGui();
        }
        if (bNeedReposition)
        {
            // Waits a frame after Reposition so the scroll view bounds match the new layout before
            // the saved value is applied; otherwise the value would be clamped against the old
            // size.
            m_Table.Reposition();
            yield return new WaitForEndOfFrame();
            if (NGameBooksRootGuiV2.sm_LastSelectVertical > 0f && m_ScrollBar != null)
            {
                m_ScrollBar.value = NGameBooksRootGuiV2.sm_LastSelectVertical;
            }
            else if (m_ScrollView)
            {
                m_ScrollView.ResetPosition();
            }
        }
    }

    /// <summary>
    /// Walks the table's children directly rather than m_CardGroupList, so every row present in the
    /// table is refreshed.
    /// </summary>
    public void UpdateExistCard()
    {
        for (int i = 0; i < m_Table.transform.childCount; ++i)
        {
            Transform groupChild = m_Table.transform.GetChild(i);
            if (groupChild.gameObject != null)
            {
                NBookCardListGui  pCardGroup = groupChild.gameObject.GetComponent<NBookCardListGui>();
                if (pCardGroup !=null)
                {
                    pCardGroup.UpdateExistCard();
                }
            }
        }
    }

    private int GetIdxCount(int nSelect)
    {
        if(nSelect < m_SelectIndexMinMax.Count)
        {
            int nMin = (int)m_SelectIndexMinMax[nSelect].x;
            int nMax = (int)m_SelectIndexMinMax[nSelect].y+1;
            if (nMin >= nMax )
                nMax = nMin+1;
            return nMax - nMin;
        }
        return 0;
    }

	public void OnClick_PrepStage()
	{
		// Set before the scene change so OnDestroy resets the static selections instead of saving
		// the scroll.
		m_ExistBooks = true;

		if (NGameBooksManager.sm_Instance)
		{
			NGameBooksManager.sm_Instance.ChangeToPreSceneStage();
		}
	}
}

/// <summary>
/// Book screen with group toggles and job toggles. Cards for the chosen group and job are pulled
/// from NDataManager, sorted by initial grade and placed into m_UIGrid.
/// </summary>
public class NGameBooksRootGuiVer2 : NSceneRootGuiBase
{
    public static NGameBooksRootGuiVer2 sm_Instance = null;

    /// <summary>
    /// Values double as indexes into m_Jobs and m_Kinds. The names Warrior to Core are compared as
    /// strings with a card's m_JobType, so they must match exactly.
    /// </summary>
    public enum SortJob
    {
        King = 0,
        Executor = 1,
        Warrior = 2,
        Mage = 3,
        Hunter = 4,
        Epic = 5,
        Core = 6,
        Max
    }
    public enum NBookMode
    {
        Books = 0,
        Relations = 1,
    }

    /// <summary>
    /// Current job filter, shared by all instances. OnChange_Toggle forces it to Core while the
    /// core group is selected.
    /// </summary>
    private static SortJob sm_SortJob = SortJob.King;
    public static SortJob SortJobT
    {
        get { return sm_SortJob; }
        protected set { sm_SortJob = value; }
    }

    /// <summary>
    /// When true, cards with a higher m_InitGrade come first in NextTickUpdate.
    /// </summary>
    public static bool m_HighLow = true;
    public static bool HighLow
    {
        get { return m_HighLow; }
        protected set { m_HighLow = value; }
    }
    /// <summary>
    /// Index of the selected book group toggle. -1 means unset and Start turns it into 0. The book
    /// info ID used is this index + 1.
    /// </summary>
    private static int sm_LastSelected = -1;
    /// <summary>
    /// True when the selected group is the one at m_CoreToggleIndex. In that case the job filter is
    /// ignored and only Core cards are listed.
    /// </summary>
    public bool IsCoreToggle
    {
        get { return m_CoreToggleIndex == sm_LastSelected; }
    }
    public int SortGuiIndex
    {
        get { return IsCoreToggle ? 1 : 0; }
    }
    /// <summary>
    /// Job to restore when leaving the core group, because that group overwrites sm_SortJob with
    /// Core.
    /// </summary>
    private static SortJob m_LastJob = SortJob.King;
    private static float sm_LastScrollVertical = 0f;

    public UIToggle[] m_Toggles;
    public UIToggle[] m_Jobs;
    public int m_CoreToggleIndex;

    public UIScrollView m_UIScrollView;
    public UIGrid m_UIGrid;
    public GameObject m_Child;

    /// <summary>
    /// Inactive card objects are parked under these transforms and taken back for reuse between
    /// rebuilds.
    /// </summary>
    public Transform m_HideGroup;
    public Transform m_HideCard;

    public GameObject m_NotExistHero;

    public UIToggle[] m_ToggleHighLow;
    public UIPopupList[] m_PopupJob;
    public UIPopupList[] m_PopupElem;
    public GameObject[] m_EditorVisible;

    public TweenAlpha m_AlphaCardDlg;
    public TweenAlpha m_AlphaRelationDlgObj;

    public UIScrollView m_SV_Relationship;
    public UILabel m_lbRelationship;
    public TweenScale m_TS_Relationship;
    public string[] m_RelationshipPathList;
    protected GameObject m_RelationshipGuiObj;
    public GameObject m_RelationshipBtnObj;

    /// <summary>
    /// One list of card kinds per SortJob, indexed by the enum value. It is refilled by
    /// RefreshKinds.
    /// </summary>
    private List<int>[] m_Kinds = null;
    private bool m_ExistBooks = false;
    /// <summary>
    /// True until Start has restored the toggles. While it is true, every change handler returns
    /// early so those restorations do not cause rebuilds.
    /// </summary>
    protected bool m_InitFlag = true;
    /// <summary>
    /// -1 makes the first ShowRelationship call always load.
    /// </summary>
    protected int m_RelationshipIdx = -1;
    public NResizeGridOnlyWidth m_ResizeGrid;
    protected NBookMode m_BookMode = NBookMode.Books;
    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        SetEditorGui();

        if (sm_LastSelected < 0)
        {
            sm_LastSelected = 0;
        }
        InitSortGui();
        
        if (m_Toggles != null && sm_LastSelected < m_Toggles.Length && m_Toggles[sm_LastSelected] != null)
        {
            m_Toggles[sm_LastSelected].value = true;
        }
        if (m_Jobs != null && (int)m_LastJob < m_Jobs.Length && m_Jobs[(int)m_LastJob] != null)
        {
            m_Jobs[(int)m_LastJob].value = true;
        }
        // The flag is cleared only after the saved toggles are applied, and then one build runs.
        m_InitFlag = false;
        UpdateGuiByChange();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;

        // Same rule as the other screen: a prep-stage exit resets the group, job and scroll; any
        // other exit keeps the scroll position.
        if (m_ExistBooks)
        {
            sm_LastSelected = -1;
            sm_LastScrollVertical = 0f;
            sm_SortJob = SortJob.King;
            m_LastJob = SortJob.King;
        }
        else if (m_UIScrollView != null && m_UIScrollView.verticalScrollBar != null)
        {
            sm_LastScrollVertical = m_UIScrollView.verticalScrollBar.value;
        }
    }

    /// <summary>
    /// The m_EditorVisible objects are shown in the editor or for users whose type is at least
    /// Test, and hidden otherwise.
    /// </summary>
    private void SetEditorGui()
    {
        if (m_EditorVisible == null)
            return;

        bool _visible = false;
        if (Application.isEditor)
            _visible = true;

        if (NUserInstance.sm_Instance != null)
        {
            if (NUserInstance.sm_Instance.m_UserType >= UserType.Test)
                _visible = true;
        }

        for (int i = 0; i < m_EditorVisible.Length; i++)
        {
            if (m_EditorVisible[i] == null)
                continue;
            m_EditorVisible[i].SetActive(_visible);
        }
    }

    private void InitSortGui()
    {
        int nToggle = SortGuiIndex;
    }

    /// <summary>
    /// Clears every kind list, then fills only the list or lists for the current filter. For
    /// example, group toggle 0 reads book info 1. If the data manager or the book is missing, the
    /// lists stay empty and NextTickUpdate shows the no-hero object.
    /// </summary>
    private void RefreshKinds()
    {
        if (m_Kinds == null)
        {
            m_Kinds = new List<int>[(int)SortJob.Max];
        }
        for (int i = 0; i < (int)SortJob.Max; ++i)
        {
            if (m_Kinds[i] == null)
            {
                m_Kinds[i] = new List<int>();
            }
            m_Kinds[i].Clear();
        }

        if (NDataManager.sm_Instance == null)
            return;

        NBookInfoData _bookData = NDataManager.sm_Instance.FindBookInfoData(sm_LastSelected + 1);
        if (_bookData == null)
            return;

        if (IsCoreToggle == true)
        {
            // For the core group only m_Normal kinds whose job type is named Core are kept,
            // without duplicates.
            foreach (int nCardKind in _bookData.m_Normal)
            {
                NCardData _find = NDataManager.sm_Instance.FindCardDataByKind(nCardKind);
                if (_find == null)
                    continue;

                if (SortJob.Core.ToString() != _find.m_JobType.ToString() )
                    continue;
                if (!m_Kinds[(int)SortJob.Core].Contains(nCardKind))
                {
                    m_Kinds[(int)SortJob.Core].Add(nCardKind);
                }
            }
        }
        else
        {
            // King, Executor and Epic use their own lists in the book data. Warrior, Mage, Hunter
            // and Core are picked from m_Normal by job name.
            switch (sm_SortJob)
            {
                case SortJob.King:
                    if (_bookData.m_King.Count > 0)
                        m_Kinds[(int)sm_SortJob].AddRange(_bookData.m_King);
                    break;
                case SortJob.Executor:
                    if (_bookData.m_Executor.Count > 0)
                        m_Kinds[(int)sm_SortJob].AddRange(_bookData.m_Executor);
                    break;
                case SortJob.Epic:
                    if (_bookData.m_Epic.Count > 0)
                        m_Kinds[(int)sm_SortJob].AddRange(_bookData.m_Epic);
                    break;
                case SortJob.Warrior:
                case SortJob.Mage:
                case SortJob.Hunter:
                case SortJob.Core:
                    foreach (int nCardKind in _bookData.m_Normal)
                    {
                        NCardData _find = NDataManager.sm_Instance.FindCardDataByKind(nCardKind);
                        if (_find == null)
                            continue;

                        if (sm_SortJob.ToString() != _find.m_JobType.ToString())
                            continue;
                        if (!m_Kinds[(int)sm_SortJob].Contains(nCardKind))
                        {
                            m_Kinds[(int)sm_SortJob].Add(nCardKind);
                        }
                    }
                    break;
                // Reached for a value outside the named cases, such as Max. It fills every list,
                // and each normal card goes to the first job from Warrior upward whose name
                // matches its job type.
                default:
                    if (_bookData.m_King.Count > 0)
                        m_Kinds[(int)SortJob.King].AddRange(_bookData.m_King);
                    if (_bookData.m_Executor.Count > 0)
                        m_Kinds[(int)SortJob.Executor].AddRange(_bookData.m_Executor);
                    if (_bookData.m_Epic.Count > 0)
                        m_Kinds[(int)SortJob.Epic].AddRange(_bookData.m_Epic);

                    foreach (int nCardKind in _bookData.m_Normal)
                    {
                        NCardData _find = NDataManager.sm_Instance.FindCardDataByKind(nCardKind);
                        if (_find == null)
                            continue;
                        
                        for (SortJob job = SortJob.Warrior; job < SortJob.Max; ++job)
                        {
                            if (job.ToString() != _find.m_JobType.ToString())
                                continue;
                            if (!m_Kinds[(int)job].Contains(nCardKind))
                            {
                                m_Kinds[(int)job].Add(nCardKind);
                            }
                            break;
                        }
                    }
                    break;
            }
        }
    }

    public void UpdateGuiByChange()
    {
        if (m_InitFlag == true)
            return;

        if (m_UIGrid == null || m_HideGroup == null)
            return;

        // Returns the grid's current cards to the hidden pool before the kind lists are
        // recomputed.
        NGuiBase.UnActiveChildAll(m_HideGroup, m_UIGrid.transform);

        RefreshKinds();

        // The grid is filled on the next frame, after the deactivated children have settled.
        StartCoroutine(NextTickUpdate());
    }

    private IEnumerator NextTickUpdate()
    {
        yield return new WaitForEndOfFrame();

        bool exitst = false;
        List<int> kinds = new List<int>();
        if (IsCoreToggle == true)
        {
            if (sm_SortJob < (SortJob)m_Kinds.Length)
                kinds.AddRange(m_Kinds[(int)SortJob.Core].ToArray());
        }
        else
        {
            if (sm_SortJob < (SortJob)m_Kinds.Length)
                kinds.AddRange(m_Kinds[(int)sm_SortJob].ToArray());
        }
        int childIdx = 0;
        for(int i =0;i<kinds.Count;++i )
        {
            // One kind can map to several card entries, and these are ordered by initial grade.
            NCardData[] _find = NDataManager.sm_Instance.FindCardDatasByKind(kinds[i]);
            if (_find == null)
                continue;
            exitst = true;
            if (_find != null && _find.Length > 1)
                System.Array.Sort(_find, ( NCardData ac,  NCardData bc) => {
                    if (ac.m_InitGrade > bc.m_InitGrade)
                    {
                        if (NGameBooksRootGuiVer2.HighLow)
                            return -1;
                        return 1;
                    }
                    else if (ac.m_InitGrade < bc.m_InitGrade)
                    {
                        if (NGameBooksRootGuiVer2.HighLow)
                            return 1;
                        return -1;
                    }
                    return 0;
                });
            for (int v = 0; v < _find.Length; ++v)
            {
                if (_find[v] == null)
                    continue;
                // Takes an inactive NUpdateCardInstInfo object via m_HideCard and m_Child. The
                // card is skipped if none is returned.
                GameObject _hide = NGuiBase.GetUnActiveChild<NUpdateCardInstInfo>(m_HideCard, m_Child);
                if (_hide == null)
                    continue;

                NUpdateCardInstInfo _child = _hide.GetComponent<NUpdateCardInstInfo>();
                if (_child == null)
                    continue;
                _child.transform.parent = m_UIGrid.transform;

                _child.Card_Data = _find[v];
                // Names run "0card", "1card" and so on across all kinds, in the order the cards
                // are added.
                _child.transform.name = string.Format("{0}card", childIdx++);

                if (NUserInstance.sm_Instance != null)
                {
                    if (NUserInstance.sm_Instance.ExistedCardData != null)
                    {
                        bool _exist = false;
                        // A card counts as owned when its m_CardIndex, converted to uint, is a key
                        // in the user's ExistedCardData.
                        if (NUserInstance.sm_Instance.ExistedCardData.ContainsKey(System.Convert.ToUInt32(_find[v].m_CardIndex)))
                            _exist = true;

                        _child.SetExistCard(_exist);
                    }
                }
            }
        }

        if (m_NotExistHero != null)
        {
            // Shown when no kind produced any card data.
            m_NotExistHero.SetActive(!exitst);
        }
        m_UIGrid.Reposition();
        if (m_UIScrollView != null)
        {
            // Resets the scroll view, then applies the saved scroll and clears it, so later
            // rebuilds start at the top.
            m_UIScrollView.ResetPosition();
            if (m_UIScrollView.verticalScrollBar != null)
            {
                m_UIScrollView.verticalScrollBar.value = NGameBooksRootGuiVer2.sm_LastScrollVertical;
            }
            NGameBooksRootGuiVer2.sm_LastScrollVertical = 0;
        }
        if (m_ResizeGrid != null)
        {
            m_ResizeGrid.OnChangeWidget();
        }
    }

    /// <summary>
    /// Acts only when a group toggle turns on and differs from the current group. The relationship
    /// toggle is read first so the same view mode can be re-applied for the new group.
    /// </summary>
    public void OnChange_Toggle(int index)
    {
        if (m_InitFlag == true)
            return;

        if (m_Toggles != null && 
            index < m_Toggles.Length && m_Toggles[index] != null && 
            m_Toggles[index].value && sm_LastSelected != index)
        {
            bool _bRelationship = false;
            UIToggle _toggle = null;
            if(m_RelationshipBtnObj != null )
            {
                _toggle = m_RelationshipBtnObj.GetComponent<UIToggle>();
            }
            if (_toggle != null )
            {
                _bRelationship = _toggle.value; 
            }

            sm_LastSelected = index;

            // The core group forces the Core filter. Other groups get m_LastJob back, so leaving
            // the core group returns to the job chosen earlier.
            if (IsCoreToggle)
            {
                SortJobT = SortJob.Core;
            }
            else
            {
                SortJobT = m_LastJob;
                if (m_Jobs != null && (int)SortJobT < m_Jobs.Length)
                {
                    m_Jobs[(int)SortJobT].value = true;
                }
            }
            if (m_Jobs != null && (int)SortJobT < m_Jobs.Length)
            {
                m_Jobs[(int)SortJobT].value = true;
            }
            InitSortGui();
            UpdateGuiByChange();

            // Because the group changed, the group index differs and ShowRelationship loads the
            // new group's view if relations are shown.
            UpdateRelationship(_bRelationship);
        }
    }
    
    /// <summary>
    /// Updates both the current job and m_LastJob. While the core group is selected the list
    /// ignores jobs, so no rebuild is done.
    /// </summary>
    public void OnChange_Job(int index)
    {
        if (m_InitFlag == true)
            return;

        if (m_Jobs != null &&
            index < m_Jobs.Length && m_Jobs[index] != null &&
            m_Jobs[index].value)
        {
            SortJob sortJob = (SortJob)index;
            if (sortJob != sm_SortJob)
            {
                sm_SortJob = sortJob;
                m_LastJob = sm_SortJob;
                if (IsCoreToggle == false)
                {
                    UpdateGuiByChange();
                }
            }
        }
    }

    public void OnClick_PrepStage()
    {
        m_ExistBooks = true;
        if (NGameBooksManager.sm_Instance)
        {
            NGameBooksManager.sm_Instance.ChangeToPreSceneStage();
        }
    }


    /// <summary>
    /// Sets the group directly without the toggle checks; any index is accepted and passed on to
    /// RefreshKinds.
    /// </summary>
    public void OnClick_EditorGroup(int index)
    {
        if (m_InitFlag == true)
            return;

        sm_LastSelected = index;
        InitSortGui();
        UpdateGuiByChange();
    }
    public void OnToggle_Relationship(UIToggle tg)
    {
        if(tg != null)
            UpdateRelationship(tg.value);
    }
    /// <summary>
    /// The relationship view uses the first group toggle that is on, or 0 if none is. The label
    /// shows the key for the opposite mode.
    /// </summary>
    public void UpdateRelationship(bool isRelationship)
    {
        if (isRelationship)
        {
            ShowAlphaCardDlg(false);
            ShowRelationDlgObj(true);
            int _groupIdx = 0;
            if (m_Toggles != null)
            {
                for (int i = 0; i < m_Toggles.Length; i++)
                {
                    if (m_Toggles[i].value == true)
                    {
                        _groupIdx = i;
                        break;
                    }
                }
            }
            m_BookMode = NBookMode.Relations;

            ShowRelationship(_groupIdx);
            if (m_lbRelationship != null)
                m_lbRelationship.text = NUtil.Localize("Label_HeroBook");
        }
        else
        {
            m_BookMode = NBookMode.Books;
            ShowAlphaCardDlg(true);
            ShowRelationDlgObj(false);
            if (m_lbRelationship != null)
                m_lbRelationship.text = NUtil.Localize("Label_HeroRelations");
        }
    }
    /// <summary>
    /// The fade starts from the sprite's current alpha, so reversing it mid-fade does not jump.
    /// Setting tweenFactor to 0 and enabling the tween restarts it.
    /// </summary>
    private void ShowAlphaCardDlg(bool show)
    {
        if (m_AlphaCardDlg != null)
        {
            UISprite _tween = m_AlphaCardDlg.GetComponent<UISprite>();
            if (_tween != null)
            {
                m_AlphaCardDlg.from = _tween.alpha;
            }
            else
            {
                m_AlphaCardDlg.from = (show == true) ? 0f : 1f;
            }

            m_AlphaCardDlg.to = (show == true) ? 1f : 0f;
            m_AlphaCardDlg.tweenFactor = 0f;
            m_AlphaCardDlg.enabled = true;
        }
    }
    /// <summary>
    /// Same fade logic as ShowAlphaCardDlg, applied to the relationship panel.
    /// </summary>
    private void ShowRelationDlgObj(bool show)
    {
        if (m_AlphaRelationDlgObj != null)
        {
            UISprite _tween = m_AlphaRelationDlgObj.GetComponent<UISprite>();
            if (_tween != null)
            {
                m_AlphaRelationDlgObj.from = _tween.alpha;
            }
            else
            {
                m_AlphaRelationDlgObj.from = (show == true) ? 0f : 1f;
            }

            m_AlphaRelationDlgObj.to =  (show == true) ? 1f : 0f;
            m_AlphaRelationDlgObj.tweenFactor = 0f;
            m_AlphaRelationDlgObj.enabled = true;
        }
    }
    /// <summary>
    /// Repeating the same index keeps the current instance. Otherwise the old view is destroyed and
    /// the prefab at that index in m_RelationshipPathList is loaded. An index beyond the list
    /// leaves nothing shown but is still recorded.
    /// </summary>
    private void ShowRelationship(int relationshipIdx)
    {
        if (m_RelationshipIdx == relationshipIdx)
            return;
        m_RelationshipIdx = relationshipIdx;
        if (m_RelationshipGuiObj != null)
        {
            GameObject.Destroy(m_RelationshipGuiObj);
            m_RelationshipGuiObj = null;
        }

        if (m_RelationshipPathList == null || relationshipIdx >= m_RelationshipPathList.Length)
            return;
        GameObject _equipGui = AssetLoader.LoadAsset<GameObject>(m_RelationshipPathList[m_RelationshipIdx], true, GameLoad.CachingType.Mortality_LoadStep);
        if (_equipGui == null || m_SV_Relationship == null)
            return;

        m_RelationshipGuiObj = NGuiBase.AddChild(m_SV_Relationship.gameObject, _equipGui, false);
        // Makes drags on the loaded view scroll m_SV_Relationship.
        UIDragScrollView m_DragScrollView = m_RelationshipGuiObj.GetComponent<UIDragScrollView>();
        if (m_DragScrollView != null)
        {
            m_DragScrollView.scrollView = m_SV_Relationship;
        }
        // Places the scroll view at a fixed local offset each time a relationship view is loaded.
        m_SV_Relationship.transform.localPosition = new Vector3(0f,-225f, 0);
    }

}
