/*
 * Root GUI of the item book scene. A category toggle selects an index from 0 to 6. That index
 * picks the sort options offered by the book list popup and the item type set on m_ListGui, which
 * then rebuilds. sm_LastSelected remembers the open category, so toggle events for the same index
 * do nothing.
 */
using UnityEngine;

public class NSceneItemBookRootGui : NSceneRootGuiBase
{
    public static NSceneItemBookRootGui sm_Instance;

    /// <summary>
    /// Toggle order matches the category indexes 0 to 6 used by SetPopupList and
    /// UpdateItemDataSort.
    /// </summary>
    public UIToggle[] m_tgCategory;
    [HideInInspector]
    protected bool m_bGuiUpdate;

    public NItemBookListGui m_ListGui;

    /// <summary>
    /// Sort options offered per category, each starting with Grade; the armor, gloves and shoe
    /// arrays hold the same options.
    /// </summary>
    private GameSort.SortType[] WeaponsSort = new GameSort.SortType[]
    {
        GameSort.SortType.Grade,
        GameSort.SortType.Attack,
        GameSort.SortType.Magic,
        GameSort.SortType.Critical,
    };

    private GameSort.SortType[] ArmorsSort = new GameSort.SortType[]
    {
        GameSort.SortType.Grade,
        GameSort.SortType.Defence,
        GameSort.SortType.Regist,
        GameSort.SortType.Life,
    };

    private GameSort.SortType[] GlovesSort = new GameSort.SortType[]
    {
        GameSort.SortType.Grade,
        GameSort.SortType.Defence,
        GameSort.SortType.Regist,
        GameSort.SortType.Life,
    };

    private GameSort.SortType[] ShoseSort = new GameSort.SortType[]
    {
        GameSort.SortType.Grade,
        GameSort.SortType.Defence,
        GameSort.SortType.Regist,
        GameSort.SortType.Life,
    };

    private GameSort.SortType[] RingSort = new GameSort.SortType[]
    {
        GameSort.SortType.Grade,
        GameSort.SortType.Attack,
        GameSort.SortType.Magic,
        GameSort.SortType.Defence,
        GameSort.SortType.Regist,
        GameSort.SortType.Life,
        GameSort.SortType.Mana,
        GameSort.SortType.Critical,
    };

    private GameSort.SortType[] NecklaceSort = new GameSort.SortType[]
    {
        GameSort.SortType.Grade,
        GameSort.SortType.Attack,
        GameSort.SortType.Magic,
        GameSort.SortType.Defence,
        GameSort.SortType.Regist,
        GameSort.SortType.Life,
        GameSort.SortType.Mana,
        GameSort.SortType.Critical,
    };

	/// <summary>
	/// The devil core category offers only grade sorting.
	/// </summary>
	private GameSort.SortType[] DevilSort = new GameSort.SortType[]
	{
        GameSort.SortType.Grade,
	};


    /// <summary>
    /// Starts at -1 so the first toggle turned on, whatever its index, passes the check in
    /// OnChange_Count; despite the prefix it is an instance field.
    /// </summary>
    private int sm_LastSelected = -1;

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        // A null selection clears any selected item in the list.
        UpdateItemSelect(null);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }


    void OnEnable()
    {
    }

    public void OnClick_PrepStage()
    {
        if (NItemBookManager.sm_Instance != null)
        {
            NItemBookManager.sm_Instance.ChangeToPreStage();
        }
    }

    /// <summary>
    /// Toggles also report being turned off, so only the toggle that is now on and differs from the
    /// current category triggers a change.
    /// </summary>
    public void OnChange_Category(int index)
    {
        if (m_tgCategory != null &&
            index < m_tgCategory.Length &&
            m_tgCategory[index].value &&
            sm_LastSelected != index)
        {
            sm_LastSelected = index;
            SetPopupList(sm_LastSelected);

            UpdateItemDataSort();
        }
    }

    /// <summary>
    /// Indexes outside 0 to 6, and a missing list instance, leave the popup unchanged.
    /// </summary>
    public void SetPopupList(int itemCategory)
    {
        switch (itemCategory)
        {
            // 무기
            case 0:
                if (NItemBookListGui.sm_Instance != null)
                {
                    NItemBookListGui.sm_Instance.SetPoupList(WeaponsSort);
                }
                break;

            // 갑옷
            case 1:
                if (NItemBookListGui.sm_Instance != null)
                {
                    NItemBookListGui.sm_Instance.SetPoupList(ArmorsSort);
                }
                break;

            // 장갑
            case 2:
                if (NItemBookListGui.sm_Instance != null)
                {
                    NItemBookListGui.sm_Instance.SetPoupList(GlovesSort);
                }
                break;

            // 신발
            case 3:
                if (NItemBookListGui.sm_Instance != null)
                {
                    NItemBookListGui.sm_Instance.SetPoupList(ShoseSort);
                }
                break;

            // 반지
            case 4:
                if (NItemBookListGui.sm_Instance != null)
                {
                    NItemBookListGui.sm_Instance.SetPoupList(RingSort);
                }
                break;

            // 목걸이
            case 5:
                if (NItemBookListGui.sm_Instance != null)
                {
                    NItemBookListGui.sm_Instance.SetPoupList(NecklaceSort);
                }
                break;

            // 악마의 핵
            case 6:
                if (NItemBookListGui.sm_Instance != null)
                {
                    NItemBookListGui.sm_Instance.SetPoupList(DevilSort);
                }
                break;
        }
    }


    public void UpdateItemDataSort()
    {
        // Nothing changes while no inventory instance exists, even though the list itself does not
        // read it here.
        if (NItemInven.sm_Instance == null || m_ListGui == null)
        { return; }

        // An index outside 0 to 6 keeps the previous type but still rebuilds the list.
        switch (sm_LastSelected)
        {
            case 0:
                m_ListGui.m_Type = NItemType.Weapon;
                break;

            case 1:
                m_ListGui.m_Type = NItemType.Armor;
                break;

            case 2:
                m_ListGui.m_Type = NItemType.Gloves;
                break;

			case 3:
				m_ListGui.m_Type = NItemType.Shose;
				break;

            case 4:
                m_ListGui.m_Type = NItemType.Ring;
                break;

            case 5:
                m_ListGui.m_Type = NItemType.Necklace;
                break;

			case 6:
				m_ListGui.m_Type = NItemType.DevilCrystal;
				break;
        }

        if (m_ListGui != null)
        {
            m_ListGui.UpdateGui();
        }
    }

    public void UpdateItemSelect(NUpdateItemInfo selectItemInfo)
    {
        if (m_ListGui != null)
        {
            m_ListGui.UpdateItemSelect(selectItemInfo);
        }
    }
}
