/*
 * Shows a top bar of currency and counter widgets, picking a different set for each menu type.
 * `OpenTopMenu` creates the panel and assigns `MenuType`. Awake runs first: it closes any older
 * panel and takes the `sm_Instance` slot. Start or `Refresh` then calls `UpdateTopMenuGui`, which
 * looks up a bitmask in `m_TopMenuMask` by the menu's integer value. It activates each matching
 * widget and hands it to `AddWealth`, which fills the `UITable` rows in call order.
 * `UpdatePanelTopMenu` then writes counts read from the user instance into the widgets, and
 * `ClearWealth` undoes the layout by hiding every widget and parking it under `m_UnActiveRoot`.
 */
using UnityEngine;
using System.Collections.Generic;


//---------------------------------------------------------------------------------------------------
// 설명 : 재화 Panel Ui
//---------------------------------------------------------------------------------------------------
public class NPanelTopMenu : NGuiBase
{
    /// <summary>
    /// Points at the live panel. Awake replaces it after closing the previous panel; `CloseTopMenu`
    /// and `OnDestroy` clear it.
    /// </summary>
    public static NPanelTopMenu sm_Instance = null;
    //--------------------------------------------------------------------------------------------------------
    public enum TopeMenuWealthType
    {
        WT_None = 0x00000000,
        WT_Crystal = 0x00000001,
        WT_Dagger = 0x00000002,
        WT_Gcrystal = 0x00000004,
        WT_Flag = 0x00000008,
        WT_LightKey = 0x00000010,
        WT_Skull = 0x00000020,
        WT_Gold = 0x00000040,
        WT_Ruby = 0x00000080,
        WT_Honor = 0x00000100,
        WT_Dia = 0x00000200,
        WT_Stone = 0x00000400,
        WT_DragonScale = 0x00000800,
        WT_RedKey = 0x00001000,
        WT_GuildGold = 0x00002000,
        WT_Seal = 0x00004000,
        WT_Trophy = 0x00008000,
        WT_Chat = 0x00010000,
        WT_Quick = 0x00020000,

		/// <summary>
		/// Every bit defined above lies inside this value, so each bit test passes for it.
		/// `UpdateTopMenuGui` also checks for it explicitly, so it means "show all".
		/// </summary>
		WT_Max = 0x7FFFFFFF,
    };

    /// <summary>
    /// Indexed directly by `(int)m_menuType`, so position matters: a new menu type needs its mask
    /// at the index equal to its enum value. The array holds 23 entries, from index 0 (`WT_None`)
    /// to index 22 (`WT_Max`). For example, index 5 gives Dagger, Gold, Ruby, Honor, Dia, Chat and
    /// Quick. A menu value of 23 or more falls back to `WT_None`, so no widget is shown.
    /// </summary>
    private TopeMenuWealthType[] m_TopMenuMask = new TopeMenuWealthType[] {
        TopeMenuWealthType.WT_None,
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Dagger | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_LightKey | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Skull | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Gcrystal | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Stone | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Flag | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_DragonScale | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_DragonScale | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_RedKey | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_GuildGold | TopeMenuWealthType.WT_Flag | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_DragonScale | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Dagger | TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Trophy | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_DragonScale | TopeMenuWealthType.WT_Trophy | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Crystal | TopeMenuWealthType.WT_Honor | TopeMenuWealthType.WT_DragonScale | TopeMenuWealthType.WT_Trophy | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_Dia | TopeMenuWealthType.WT_Seal | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        ( TopeMenuWealthType.WT_Gold | TopeMenuWealthType.WT_Ruby | TopeMenuWealthType.WT_GuildGold | TopeMenuWealthType.WT_Seal | TopeMenuWealthType.WT_Chat | TopeMenuWealthType.WT_Quick ),
        TopeMenuWealthType.WT_Max,
    };
    //---------------------------------------------------------------------------------------------------
    protected NManagerBase.NTopMenu m_menuType;
    /// <summary>
    /// Setting the type also derives `m_MainWealthType` from the switch below. A type not listed in
    /// any case leaves the previous main wealth unchanged. The setter does not rebuild the widgets:
    /// Start and `Refresh` do that, so a change made after Start needs a call to `Refresh`.
    /// </summary>
    public NManagerBase.NTopMenu MenuType
    {
        // Getter ==========================================================
        get { return m_menuType; }
        // Setter ==========================================================
        set
        {
            m_menuType = value;

            switch (m_menuType)
            {
                case NManagerBase.NTopMenu.TopMenu_AS_G_R_D:
                case NManagerBase.NTopMenu.TopMenu_AS_G_R_D_H__OC:
                case NManagerBase.NTopMenu.TopMenu_AS_G_R_D_H :
                case NManagerBase.NTopMenu.TopMenu_AS_G_R_H:
                case NManagerBase.NTopMenu.TopMenu_AS_G_R_D_DS:
                case NManagerBase.NTopMenu.TopMenu_AS_R_D_H_DS:
                case NManagerBase.NTopMenu.TopMenu_AS_R_D_T_DS:
                case NManagerBase.NTopMenu.TopMenu_AS_R_H_T_DS:
                    /// 주재화
                    m_MainWealthType = WealthType.Crystal;
                    break;
                case NManagerBase.NTopMenu.TopMenu_CS_G_R_D_H:
                case NManagerBase.NTopMenu.TopMenu_Pvp_G_R_D_T:
                    m_MainWealthType = WealthType.Dagger;
                    break;
                case NManagerBase.NTopMenu.TopMenu_TS_G_R_D_H:
                    m_MainWealthType = WealthType.LightKey;
                    break;
                case NManagerBase.NTopMenu.TopMenu_SS_G_R_D_H:
                    m_MainWealthType = WealthType.Skull;
                    break;
                case NManagerBase.NTopMenu.TopMenu_IS_G_R_D_H:
                    m_MainWealthType = WealthType.Gcrystal;
                    break;
                case NManagerBase.NTopMenu.TopMenu_GF_G_R_D__C:
                case NManagerBase.NTopMenu.TopMenu_GuildGold_GF_G_R__C:
                    m_MainWealthType = WealthType.Flag;
                    break;
                // These two menu types have no main currency.
                case NManagerBase.NTopMenu.TopMenu_G_R_D_H:
                case NManagerBase.NTopMenu.TopMenu_G_R_D_H_DS:
                    m_MainWealthType = WealthType.None;
                    break;
            }           
        }
    }
    //---------------------------------------------------------------------------------------------------
    public WealthType MainWealthType
    {
        get { return m_MainWealthType; }
    }

    //--------------------------------------------------------------------------------------------------------
    public static NPanelTopMenu OpenTopMenu( NManagerBase.NTopMenu topMenu )
    {
		if ( NManagerBase.sm_BaseInstance == null )
			return null;
		
		NPanelTopMenu ret = null;
		
		GameObject go = NManagerBase.sm_BaseInstance.CreateGui("bundle/gui/etc/NPanelTopMenu.prefab", null, GameLoad.CachingType.Mortality_LoadStep);
		if( null != go)
		{
			ret = go.GetComponent<NPanelTopMenu>();
		}
		
		if( null != ret)
		{
			ret.MenuType = topMenu;
		}
		
		return ret;
    }
    
    /// <summary>
    /// Tables are filled in list order. Each one takes `m_LindeCnt` widgets before `AddWealth`
    /// moves on to the next.
    /// </summary>
    public List<UITable> m_uiTableList = new List<UITable>();
    
    // 한줄에 있는 컬럼 갯수
    public int m_LindeCnt = 7;
    /// <summary>
    /// Index of the table currently being filled. Start and `ClearWealth` reset it to 0.
    /// </summary>
    protected int m_TableIndex = 0;
    /// <summary>
    /// Number of widgets placed in the current table so far. It wraps to 0 each time it reaches
    /// `m_LindeCnt`.
    /// </summary>
    protected int m_MenuCnt = 0;

    /// <summary>
    /// Parent that `ClearWealth` moves hidden widgets under. When it is null, the panel's own
    /// transform is used instead.
    /// </summary>
    public Transform m_UnActiveRoot = null;

    //---------------------------------------------------------------------------------------------------
    public WealthType m_MainWealthType = WealthType.None;
    /// <summary>
    /// Each widget field is optional: a null field is skipped by building, clearing and updating
    /// alike.
    /// </summary>
    public NTopMenuWealthInfo m_Crystal = null;
    public NTopMenuWealthInfo m_Dagger = null;
    public NTopMenuWealthInfo m_Gcrystal = null;
    public NTopMenuWealthInfo m_LightKey = null;
    public NTopMenuWealthInfo m_Skull = null;
    public NTopMenuWealthInfo m_Gold = null;
    public NTopMenuWealthInfo m_Ruby = null;
    public NTopMenuWealthInfo m_Honor = null;
    //---------------------------------------------------------------------------------------------------
    public NTopMenuWealthInfo m_Dia = null;
    public NTopMenuWealthInfo m_Flag = null;
    public NTopMenuWealthInfo m_Stone = null;
    public NTopMenuWealthInfo m_DragonScale = null;
    public NTopMenuWealthInfo m_RedKey = null;
    public NTopMenuWealthInfo m_Chat = null;
    public NTopMenuWealthInfo m_GuildGold = null;
    public NTopMenuWealthInfo m_GuildSeal = null;
    public NTopMenuWealthInfo m_Trohpy  = null;
    public NTopMenuWealthInfo m_QuickMenu = null;

    //---------------------------------------------------------------------------------------------------
    private void Awake()
    {
        // 중복 생성시 기존 (게임 UI) 제거 후.....
        if (sm_Instance != null)
        {
            // `CloseTopMenu` destroys the older panel's object and nulls the slot, so the
            // assignment below always installs the newest panel.
            sm_Instance.CloseTopMenu();
        }

        sm_Instance = this;
    }
    //---------------------------------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();
        // Counters are reset before the first build, so `AddWealth` starts at the first table's
        // first slot.
        m_TableIndex = 0;
        m_MenuCnt = 0;
        UpdateTopMenuGui();

    }

    //---------------------------------------------------------------------------------------------------
    public void CloseTopMenu()
    {
        if (gameObject != null)
        {
            // `Destroy` is deferred to the end of the frame. `OnDestroy` therefore runs later and
            // checks identity before clearing the slot.
            Destroy(gameObject);
        }
        // Cleared at once, so code that runs before the deferred destroy no longer finds this
        // panel.
        sm_Instance = null;
    }

    //---------------------------------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Runs even after Awake has already put a newer instance into the slot, so only this
        // panel's own reference is cleared.
        if (sm_Instance == this)
            sm_Instance = null;
    }
    //---------------------------------------------------------------------------------------------------
    public void Refresh()
    {
        // Clearing first resets the table counters and hides the old widgets. Without it,
        // `AddWealth` would continue from the previous layout's position and the old widgets would
        // stay visible.
        ClearWealth();
        UpdateTopMenuGui();
    }
    //---------------------------------------------------------------------------------------------------
	private void UpdateTopMenuGui()
	{
		// Menu value 0 shows nothing and leaves the current widgets untouched.
		if( (int)m_menuType == 0 )
			return;
		
		TopeMenuWealthType compare = TopeMenuWealthType.WT_None;

		// Guards the array lookup. Values past the end keep `WT_None`.
		if ( (int)m_menuType < m_TopMenuMask.Length )
		{
			compare = m_TopMenuMask[ (int)m_menuType ];
		}

        // The order of these checks is the order widgets enter the tables, because `AddWealth`
        // appends in call order. Moving a block moves its widget in the bar.
        if (m_Crystal && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Crystal)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Crystal.gameObject.SetActive(true);
            // Only Crystal, Dagger, Skull and Stone have `UseTimeUpdate` switched on here.
            m_Crystal.UseTimeUpdate = true;

            AddWealth(m_Crystal);
		}
        
        if (m_Dagger && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Dagger)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Dagger.gameObject.SetActive(true);
            m_Dagger.UseTimeUpdate = true;
            AddWealth(m_Dagger);
		}

        if (m_LightKey && (((int)compare) & ((int)TopeMenuWealthType.WT_LightKey)) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_LightKey.gameObject.SetActive(true);
            AddWealth(m_LightKey);
        }

        if (m_Skull && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Skull)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Skull.gameObject.SetActive(true);
            m_Skull.UseTimeUpdate = true;
            AddWealth(m_Skull);
		}

        if (m_Gcrystal && (((int)compare) & ((int)TopeMenuWealthType.WT_Gcrystal)) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_Gcrystal.gameObject.SetActive(true);
            AddWealth(m_Gcrystal);
        }

        if (m_Stone && (((int)compare) & ((int)TopeMenuWealthType.WT_Stone)) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_Stone.gameObject.SetActive(true);
            m_Stone.UseTimeUpdate = true;
            AddWealth(m_Stone);
        }

		if( m_GuildGold && ( ( (int) compare ) & ( (int) TopeMenuWealthType.WT_GuildGold) ) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_GuildGold.gameObject.SetActive(true);
            AddWealth(m_GuildGold);
		}

        if ( m_Gold && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Gold)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Gold.gameObject.SetActive(true);
            AddWealth(m_Gold);
		}

        if (m_Ruby && (((int)compare) & ((int)TopeMenuWealthType.WT_Ruby)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Ruby.gameObject.SetActive(true);
            AddWealth(m_Ruby);
		}

        if (m_Dia && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Dia)) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_Dia.gameObject.SetActive(true);
            AddWealth(m_Dia);
        }

        if (m_Honor && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Honor)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Honor.gameObject.SetActive(true);
            AddWealth(m_Honor);
		}

        if (m_Flag && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Flag)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Flag.gameObject.SetActive(true);
            AddWealth(m_Flag);
		}

        if (m_Trohpy && (((int)compare) & ((int)TopeMenuWealthType.WT_Trophy)) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_Trohpy.gameObject.SetActive(true);
            AddWealth(m_Trohpy);
        }

		if( m_DragonScale && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_DragonScale)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{

			m_DragonScale.gameObject.SetActive(true);
            AddWealth(m_DragonScale);
		}

        if (m_RedKey && (((int)compare) & ((int)TopeMenuWealthType.WT_RedKey)) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_RedKey.gameObject.SetActive(true);
            AddWealth(m_RedKey);
        }

        if (m_GuildSeal && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Seal)) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            m_GuildSeal.gameObject.SetActive(true);
            AddWealth(m_GuildSeal);
        }

        if (m_Chat && ( ( (int) compare ) & ((int)TopeMenuWealthType.WT_Chat)) != 0 || compare == TopeMenuWealthType.WT_Max)
		{
            m_Chat.gameObject.SetActive(true);
            AddWealth(m_Chat);
		}

        if ( m_QuickMenu && ( ( (int) compare ) & ( (int) TopeMenuWealthType.WT_Quick ) ) != 0 || compare == TopeMenuWealthType.WT_Max)
        {
            // The quick menu needs a session and a stage other than the lobby. Otherwise it stays
            // hidden and takes no table slot. For example, the index-5 mask places 7 widgets
            // outside the lobby but only 6 inside it.
            if ( NSession.sm_Session != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Lobby )		
            {
                m_QuickMenu.gameObject.SetActive(true);
                AddWealth( m_QuickMenu );
            }
        }
        
        // Counts are written after placement. Widgets filled there but not placed here stay
        // inactive.
        UpdatePanelTopMenu();
        
        // Repositions every table again. This lays out the last, partly filled table, which
        // `AddWealth` only repositions once it is full.
        if(null != m_uiTableList)
        {
	        for( int i = 0; i < m_uiTableList.Count; ++i )
	        {
	            UITable table = m_uiTableList[i];
	            
	            if(null == table)
	                continue;

	            table.Reposition();
	        }
        }
	}
    
    /// <summary>
    /// Moves the widget into the current table with zero local position, identity rotation, unit
    /// scale and the table's layer, then counts it. With `m_LindeCnt` 7, the seventh widget fills
    /// table 0: it is repositioned, `m_TableIndex` becomes 1 and `m_MenuCnt` returns to 0. Once the
    /// index passes the last table, further widgets return early: they stay wherever they are,
    /// though the caller has already activated them.
    /// </summary>
    public void AddWealth(NTopMenuWealthInfo info)
    {
        if(null == m_uiTableList || m_TableIndex >= m_uiTableList.Count || null == info)
            return;

        // The column count is copied from `m_LindeCnt` on every call, so changing that field
        // affects the tables filled after the change.
        m_uiTableList[ m_TableIndex ].columns = m_LindeCnt;

        Transform child = info.gameObject.transform;
        child.parent = m_uiTableList[ m_TableIndex ].gameObject.transform;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
        // The layer is copied so the widget is drawn on the same layer as the table it joins.
        info.gameObject.layer = m_uiTableList[ m_TableIndex ].gameObject.layer;
        ++m_MenuCnt;
        // A full row triggers an immediate reposition and a move to the next table.
        if (m_MenuCnt >= m_LindeCnt)
        {
            m_uiTableList[m_TableIndex].Reposition();
            m_MenuCnt = 0;
            m_TableIndex++;
        }
    }
    
    /// <summary>
    /// Undoes `UpdateTopMenuGui`'s layout, so `Refresh` can rebuild from an empty state.
    /// </summary>
    public void ClearWealth()
    {
        // Counters are reset so the next `AddWealth` writes into the first table again.
        m_TableIndex = 0;
        m_MenuCnt = 0;

        if(null != m_uiTableList)
        {
            for( int i = 0; i < m_uiTableList.Count; ++i )
            {
                UITable table = m_uiTableList[i];

                if(null == table)
                    continue;

                // Empties each table so a later `Reposition` does not lay out the old widgets. The
                // named widgets are then reparented below.
                table.transform.DetachChildren();
            }
        }

        // Every widget in the list below is hidden and moved under the holding parent.
        Transform parent = ( m_UnActiveRoot != null ) ? m_UnActiveRoot : transform;
        
    	// Each assigned widget is hidden whether or not the current mask had shown it.
    	if( m_Crystal != null )
    	{
    		m_Crystal.gameObject.SetActive(false);
            m_Crystal.transform.parent = parent;
    	}
    	if( m_Dagger != null )
    	{
    		m_Dagger.gameObject.SetActive(false);
            m_Dagger.transform.parent = parent;
    	}
    	if( m_Gcrystal != null )
    	{
    		m_Gcrystal.gameObject.SetActive(false);
            m_Gcrystal.transform.parent = parent;
    	}
    	if( m_LightKey != null )
    	{
    		m_LightKey.gameObject.SetActive(false);
            m_LightKey.transform.parent = parent;
    	}
    	if( m_Skull != null )
    	{
    		m_Skull.gameObject.SetActive(false);
            m_Skull.transform.parent = parent;
    	}

    	if( m_GuildGold != null )
    	{
    		m_GuildGold.gameObject.SetActive(false);
            m_GuildGold.transform.parent = parent;
    	}

    	if( m_Gold != null )
    	{
    		m_Gold.gameObject.SetActive(false);
            m_Gold.transform.parent = parent;
    	}
    	
    	if( m_Ruby != null )
    	{
			m_Ruby.gameObject.SetActive(false);
            m_Ruby.transform.parent = parent;
    	}
    	if( m_Honor != null )
    	{
    		m_Honor.gameObject.SetActive(false);
            m_Honor.transform.parent = parent;
    	}
    	
    	if( m_Dia != null )
    	{
    		m_Dia.gameObject.SetActive(false);
            m_Dia.transform.parent = parent;
    	}
    	if( m_Trohpy != null )
    	{
    		m_Trohpy.gameObject.SetActive(false);
            m_Trohpy.transform.parent = parent;
    	}
    	if( m_Flag != null )
    	{
    		m_Flag.gameObject.SetActive(false);
            m_Flag.transform.parent = parent;
    	}    	
    	if( m_GuildSeal != null )
    	{
    		m_GuildSeal.gameObject.SetActive(false);
            m_GuildSeal.transform.parent = parent;
    	}

    	if( m_Stone != null )
    	{
    		m_Stone.gameObject.SetActive(false);
            m_Stone.transform.parent = parent;
    	}
    	if( m_DragonScale != null )
    	{
    		m_DragonScale.gameObject.SetActive(false);
            m_DragonScale.transform.parent = parent;
    	}
    	if( m_Chat != null )
    	{
    		m_Chat.gameObject.SetActive(false);
            m_Chat.transform.parent = parent;
    	}
    	if( m_RedKey != null )
    	{
    		m_RedKey.gameObject.SetActive(false);
            m_RedKey.transform.parent = parent;
    	}
    	if( m_QuickMenu != null )
    	{
    		m_QuickMenu.gameObject.SetActive(false);
            m_QuickMenu.transform.parent = parent;
    	}
    }

    /// <summary>
    /// Stores the requested shop page in `NShopInven`. If the shop scene's root GUI already exists,
    /// only its tab page is refreshed. Otherwise the session's target stage is set to the shop and
    /// a scene load is started. The next two handlers follow the same path and differ only in the
    /// page they request.
    /// </summary>
    public void OnClick_ChangeToShopTicket()
    {
		NShopInven.sm_Instance.TryShopPage = NShopPage.ShopPage_Ticket;
        if (NSceneShopRootGui.m_Instance != null)
        {
            NSceneShopRootGui.m_Instance.UpdateTabPage();
        }
        else if( NManagerBase.sm_BaseInstance != null )
        {
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
    }

    /// <summary>
    /// Requests the Exchange shop page.
    /// </summary>
    public void OnClick_ChangeToShopJewel()
    {
		NShopInven.sm_Instance.TryShopPage = NShopPage.ShopPage_Exchange;
        if (NSceneShopRootGui.m_Instance != null)
        {
            NSceneShopRootGui.m_Instance.UpdateTabPage();
        }
        else if (NManagerBase.sm_BaseInstance != null)
        {
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
    }

    /// <summary>
    /// Requests the Ruby shop page.
    /// </summary>
    public void OnClick_ChangeToShopGold()
    {
		NShopInven.sm_Instance.TryShopPage = NShopPage.ShopPage_Ruby;
        if (NSceneShopRootGui.m_Instance != null)
        {
            NSceneShopRootGui.m_Instance.UpdateTabPage();
        }
        else if (NManagerBase.sm_BaseInstance != null)
        {
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
    }

    //---------------------------------------------------------------------------------------------------
	public void UpdatePanelTopMenu()
	{
		// Writes the current counts into every assigned widget, active or not. It logs a message
		// and returns when there is no session or user instance. Each capped count compares with a
		// strict greater-than, so a value equal to its cap still shows normally. A value above the
		// cap shows "+" followed by the cap.
		NUserInstance userInst = null;
		
        // The user instance is read only when a session exists, so without one the method always
        // takes the early return.
        if(NSession.sm_Session != null)
		    userInst = NUserInstance.sm_Instance;
		
		if(userInst == null)
		{
			Debug.Log("UpdatePanelTopMenu::userInst is null");
			return;
		}
        
        if ( m_Honor != null )
        {
            long honor = userInst.Honor;
            string cnt = NUtil.GetMoneyString(NEncoder.LongToStr(honor));
            // The Honor and Flag caps are put into the "+" text as raw numbers. Gold, Ruby, Dia,
            // Scales, Seal and Trophy pass their caps through `GetMoneyString` first.
            bool isMax = ( userInst.Honor > NConstantsCS.WealthDefine.HONOR_CNT_MAX );
            if (isMax)
            {
                cnt = string.Format("+{0}", NConstantsCS.WealthDefine.HONOR_CNT_MAX);
            }
            m_Honor.UpdateGui(cnt);
        }

        if (m_Flag != null)
        {
            long flag = userInst.Flag;
            // Flag, Gold, Ruby, Scales and Trophy use the overload that takes a long and 1. Honor
            // and Dia first go through `NEncoder.LongToStr` and the string overload.
            string cnt = NUtil.GetMoneyString(flag, 1);
            bool isMax = ( userInst.Flag > NConstantsCS.WealthDefine.FLAG_CNT_MAX);
            if (isMax)
            {
                cnt = string.Format("+{0}", NConstantsCS.WealthDefine.FLAG_CNT_MAX);
            }
            m_Flag.UpdateGui(cnt);
        }

        if (m_GuildGold != null)
        {
            // Shows "0" when there is no guild inventory or no guild of the player's own.
            string guildGold = "0";
            if(NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
                guildGold = NUtil.GetMoneyString(NGuildInven.sm_Instance.MyGuildInst.Gold, 1);
            m_GuildGold.UpdateGui(guildGold);
        }

        if (m_Gold != null)
        {
            long gold = userInst.Gold;
            string cnt = NUtil.GetMoneyString(gold, 1);
            bool isMax = ( userInst.Gold > NConstantsCS.WealthDefine.GOLD_CNT_MAX);
            if (isMax)
            {
                cnt = string.Format("+{0}", NUtil.GetMoneyString(NEncoder.LongToStr(NConstantsCS.WealthDefine.GOLD_CNT_MAX)));
            }
            m_Gold.UpdateGui(cnt);
        }

        if (m_Ruby != null)
        {
            long ruby = userInst.Ruby;
            string cnt = NUtil.GetMoneyString(ruby, 1);
            bool isMax = ( userInst.Ruby > NConstantsCS.WealthDefine.RUBY_CNT_MAX);
            if (isMax)
            {
                cnt = string.Format("+{0}", NUtil.GetMoneyString(NEncoder.LongToStr(NConstantsCS.WealthDefine.RUBY_CNT_MAX)));
            }
            m_Ruby.UpdateGui(cnt);
        }
        
        if (m_Dia != null)
        {
            long dia = userInst.Diamond;
            string cnt = NUtil.GetMoneyString(NEncoder.LongToStr(dia));
            bool isMax = ( userInst.Diamond > NConstantsCS.WealthDefine.DIA_CNT_MAX );
            if (isMax)
            {
                cnt = string.Format("+{0}", NUtil.GetMoneyString(NEncoder.LongToStr(NConstantsCS.WealthDefine.DIA_CNT_MAX)));
            }
            m_Dia.UpdateGui(cnt);
        }

        if( m_DragonScale != null )
        {
            long dragonScale = userInst.Scales;
            string cnt = NUtil.GetMoneyString(dragonScale, 1);
            bool isMax = ( userInst.Scales > NConstantsCS.WealthDefine.SCALES_CNT_MAX );
            if (isMax)
            {
                cnt = string.Format("+{0}", NUtil.GetMoneyString(NEncoder.LongToStr(NConstantsCS.WealthDefine.SCALES_CNT_MAX)));
            }
            m_DragonScale.UpdateGui(cnt);
        }

        if( m_LightKey != null )
        {
            // Shown as "keys/max" with no cap check, so the first number is not clamped to the
            // second.
            string lightKeyCnt = string.Format("{0}/{1}", userInst.TowerKey, (int)NConstantsCS.WealthDefine.LIGHTKEY_AUTO_CHARGE_CNT_MAX);
            m_LightKey.UpdateGui(lightKeyCnt);
        }

		if( m_GuildSeal != null )
		{
			// Seal goes through `ToString` and the string overload of `GetMoneyString`.
			string sealCnt = NUtil.GetMoneyString(userInst.Seal.ToString());
			if(userInst.Seal > NConstantsCS.WealthDefine.SEAL_CNT_MAX)
				sealCnt = string.Format("+{0}", NUtil.GetMoneyString(NEncoder.LongToStr(NConstantsCS.WealthDefine.SEAL_CNT_MAX)));
			m_GuildSeal.UpdateGui(sealCnt);
		}

        if (m_Trohpy != null)
        {
            string trophyCnt = NUtil.GetMoneyString(userInst.Trophy, 1);
            if (userInst.Trophy > NConstantsCS.WealthDefine.TROPHY_CNT_MAX)
                trophyCnt = string.Format("+{0}", NUtil.GetMoneyString(NEncoder.LongToStr(NConstantsCS.WealthDefine.TROPHY_CNT_MAX)));
            m_Trohpy.UpdateGui(trophyCnt);
        }

    }
	
	//---------------------------------------------------------------------------------------------------
    public virtual void UpdateWealtInfo()
    {
        // Lets each widget refresh itself, but only for Crystal, Dagger, LightKey, Skull, RedKey
        // and Stone. Most of these get no count from `UpdatePanelTopMenu`. The `activeSelf` check
        // skips widgets that `ClearWealth` hid or the mask left out.
        if( m_Crystal != null && m_Crystal.gameObject.activeSelf )
        {
            m_Crystal.UpdateWealtInfo();
        }
        if( m_Dagger != null && m_Dagger.gameObject.activeSelf )
        {
            m_Dagger.UpdateWealtInfo();
        }
        if (m_LightKey != null && m_LightKey.gameObject.activeSelf)
        {
            m_LightKey.UpdateWealtInfo();
        }
        if( m_Skull != null && m_Skull.gameObject.activeSelf )
        {
            m_Skull.UpdateWealtInfo();
        }
        if (m_RedKey != null && m_RedKey.gameObject.activeSelf)
        {
            m_RedKey.UpdateWealtInfo();
        } 
        if (m_Stone != null && m_Stone.gameObject.activeSelf)
        {
            m_Stone.UpdateWealtInfo();
        }
    }

	public void OnClick_QuickMenu()
	{
		// Opens the quick menu dialog. Without a manager instance the click does nothing.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NQuickMenuDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}
	
}
