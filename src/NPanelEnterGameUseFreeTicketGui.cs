/*
 * Entry dialog for Raid and DailyDungeon that lets the player start a run by spending free tickets
 * or by paying Ruby. OpenUseFreeTicketGui loads the prefab, pushes it as a dialog, sets
 * SelectGameMode and refreshes the display; Start refreshes it again when Unity starts the
 * component. The ticket button re-reads the inventory and asks for confirmation in a yes/no box,
 * and on yes UseTicket starts the run. The pay button checks the daily limit and the wealth
 * balance, then opens a price dialog whose confirm calls NoTicket. Both confirm paths reach their
 * handlers by method-name string, so renaming UseTicket or NoTicket breaks them.
 */
using UnityEngine;

public class NPanelEnterGameUseFreeTicketGui : NGuiBase
{
    public static NPanelEnterGameUseFreeTicketGui sm_Instance;

    public UILabel m_lbCaption;
    public UILabel m_lbGameModeMessage;
    public UISprite[] m_TicketIcons;
    public UILabel m_lbHaveTicketMessage;
    public UILabel m_lbTicketCount;
    public UILabel m_lbTicketName;
    public UILabel m_lbUseTicket;

    /// <summary>
    /// Indexed by the integer value of WealthType, so the element order must follow that enum.
    /// </summary>
    public GameObject[] m_WealthIcons = null;
    public UILabel m_TxPrice = null;

    /// <summary>
    /// Drives every switch in this class; only Raid and DailyDungeon have cases, and any other mode
    /// leaves all values at their defaults.
    /// </summary>
    public NGameMode SelectGameMode { get; set; }

    /// <summary>
    /// Refreshed from the inventory in both UpdateGui and OnClick_UseTicket.
    /// </summary>
    private int m_MyTicketCount;

    public static void OpenUseFreeTicketGui(NGameMode game_mode)
    {
        // Without a manager no dialog can be pushed, so nothing opens.
        if(NManagerBase.sm_BaseInstance == null)
            return;

        var obj = AssetLoader.LoadAsset<GameObject>("bundle/gui/etc/NPanelEnterGameUseFreeTicketGui.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        if(obj == null) {
            Debug.Log("OpenUseFreeTicketGui:: bundle/gui/etc/NPanelEnterGameUseFreeTicketGui.prefab not found.");
            return;
        }

        var new_obj = NManagerBase.sm_BaseInstance.PushDialog(obj);
        NPanelEnterGameUseFreeTicketGui script = null;
        if(new_obj != null)
            script = new_obj.GetComponent<NPanelEnterGameUseFreeTicketGui>();
        
        if(script != null) {
            // The mode is set before the refresh so the labels match it right away, not only after
            // Start.
            script.SelectGameMode = game_mode;
            script.UpdateGui();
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

    void UpdateWealth(WealthType eWealthType, int Count)
    {
        if (m_WealthIcons != null)
        {
            for (var i = 0; i < m_WealthIcons.Length; i++)
            {
                if (m_WealthIcons[i] == null)
                {
                    continue;
                }
                // Shows only the icon whose index equals the enum's value and hides the rest; a
                // type with no matching index hides them all.
                m_WealthIcons[i].SetActive(i == (int)(eWealthType));               
            }

        }

        if(m_TxPrice != null){
            m_TxPrice.text = NUtil.GetMoneyString(Count.ToString());
        }
    }

    public void UpdateGui()
    {
        NItemType ticket_type = NItemType.None;
        string game_mode_explain = string.Empty;
        int use_ticket_count = 0;
        WealthType eWealthType = WealthType.None;
        int Count = 0;
        string strTitle = string.Empty;
        
        switch(SelectGameMode) {
        case NGameMode.Raid:
            ticket_type = NItemType.FreeTicketRaid;
            eWealthType = WealthType.Ruby;
            Count = (int)NConstantsCS.Raid.NEED_RUBY;
            use_ticket_count = (int)NConstantsCS.Raid.NEED_TICKET;
            game_mode_explain = NUtil.Localize("Raid_MSG_RubyStart");
            strTitle = NUtil.Localize("Label_BattleMenu_Raid");
            break;
        case NGameMode.DailyDungeon:
            ticket_type = NItemType.FreeTicketDailyDungeon;
            eWealthType = WealthType.Ruby;

            if(NDailyDungeonManager.sm_Instance != null)
            {
                // The DailyDungeon Ruby cost is read from the manager at refresh time; without the
                // manager it stays 0.
                Count = NDailyDungeonManager.sm_Instance.GetUseRuby();
            }
            use_ticket_count = (int)NConstantsCS.DailyDungeon.NEED_TICKET;
            game_mode_explain = NUtil.Localize("Message_Daily_EntranceChk");
            strTitle = NUtil.Localize("Label_InGame_To_Day");
            break;
        }

        if(m_lbCaption)
        {
            m_lbCaption.text = strTitle;
        }

        if (m_TicketIcons != null)
        {
            NItemData itemData = null;
            // Ticket icons keep their prefab sprite when no item data is found, including for
            // modes that have no ticket type.
            if (NDataManager.sm_Instance != null && ticket_type != NItemType.None) {
                itemData = NDataManager.sm_Instance.FindItemDataByType(ticket_type);
            }

            for (var i = 0; i < m_TicketIcons.Length; i++)
            {
                if (m_TicketIcons[i] == null)
                {
                    continue;
                }
                if (itemData != null) {
                    m_TicketIcons[i].atlas = itemData.GetItemAtlas();
                    m_TicketIcons[i].spriteName = itemData.GetItemSpriteName();
                }
            }
        }                
        if(m_lbGameModeMessage != null) {
            m_lbGameModeMessage.text = game_mode_explain;
        } 
        m_MyTicketCount = 0;
        if (NItemInven.sm_Instance != null)
        {
            int iTicketCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(ticket_type);
            m_MyTicketCount = iTicketCount;
        }
        if (m_lbTicketCount != null)
        {
            m_lbTicketCount.text = string.Format("X {0}",NUtil.GetMoneyString(m_MyTicketCount.ToString()));
        }

        if (m_lbUseTicket != null)
        {
            // Displays the NEED_FREE_TICKET_MIN constant for every mode.
            m_lbUseTicket.text = string.Format("{0}", NConstantsCS.ItemUnEquip.NEED_FREE_TICKET_MIN);
        }

        UpdateWealth(eWealthType, Count);
    }

    public void OnClick_UseTicket()
    {
        NItemType ticket_type = NItemType.None;
        int use_ticket_count = 0;
        string strTitle = string.Empty;
        
        switch(SelectGameMode) {
        case NGameMode.Raid:
            ticket_type = NItemType.FreeTicketRaid;
            use_ticket_count = (int)NConstantsCS.Raid.NEED_TICKET;
            strTitle = NUtil.Localize("Label_BattleMenu_Raid");
            
            break;
        case NGameMode.DailyDungeon:
            ticket_type = NItemType.FreeTicketDailyDungeon;
            use_ticket_count = (int)NConstantsCS.DailyDungeon.NEED_TICKET;
            strTitle = NUtil.Localize("Label_InGame_To_Day");
            
            break;
        }

        // The count is re-read at click time, so the check uses the current inventory rather than
        // the count that was displayed.
        m_MyTicketCount = 0;
        if (NItemInven.sm_Instance != null) {
            int iTicketCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(ticket_type);
            m_MyTicketCount = iTicketCount;
        }        
        
        // Example: Raid needs NEED_TICKET tickets. With fewer than that in the inventory, a notice
        // box opens and no confirmation is offered.
        if(m_MyTicketCount < use_ticket_count) {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("GameEnter_ShotFreePass"), null, string.Empty);
            return;
        }

        NItemData itemData = null;
        if (NDataManager.sm_Instance != null && ticket_type != NItemType.None) {
            itemData = NDataManager.sm_Instance.FindItemDataByType(ticket_type);
        }

        // Missing item data gives an empty name. The format receives the name as its first
        // argument and the required count as its second.
        string ticket_name = itemData != null ? itemData.GetItemNameNS() : string.Empty;

        string strMsg = string.Format(NUtil.Localize("GameEnter_AskUse"), ticket_name, use_ticket_count);
        
        // If the player answers yes, UseTicket is called on this component by name.
        NMessageBoxYesNo.OpenMessageBoxYesNo(strTitle, strMsg, new NEventDelegate(this,"UseTicket"), null);
    }

    public void UseTicket()
    {
        switch(SelectGameMode)
        {
            case NGameMode.Raid:
                if (NStageInstance.sm_Instance != null)
                {
                    NStageInstance.sm_Instance.StartRaidGameByTicket();
                }
                break;
            case NGameMode.DailyDungeon:
                if (NStageInstance.sm_Instance != null)
                {
                    NStageInstance.sm_Instance.StartDailyDungeonGameByTicket();
                }
                break;
        }

        // The dialog closes even when no stage instance exists to start the run.
        OnClick_Close();
    }

    public void OnClick_NoTicket()
    {
        string strTitle = string.Empty;
        WealthType eWealthType = WealthType.None;
        int Count = 0;
        switch(SelectGameMode) {
        case NGameMode.Raid:
            eWealthType = WealthType.Ruby;
            Count = (int)NConstantsCS.Raid.NEED_RUBY;
            strTitle = NUtil.Localize("Label_BattleMenu_Raid");
            break;
        case NGameMode.DailyDungeon:
            eWealthType = WealthType.Ruby;
            if(NDailyDungeonManager.sm_Instance != null)
            {
                Count = NDailyDungeonManager.sm_Instance.GetUseRuby();
            }          
            strTitle = NUtil.Localize("Label_InGame_To_Day");

            // The daily play limit is checked only for DailyDungeon, and only when the manager
            // exists; at or above DAILY_MAX_START_COUNT a notice opens instead.
            if(NDailyDungeonManager.sm_Instance != null && NDailyDungeonManager.sm_Instance.PlayCount >= NConstantsCS.DailyDungeon.DAILY_MAX_START_COUNT)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Daily_EntranceChk_Limit"), null, string.Empty);
                return;
            }
            break;
        }

        // When CheckWealthBalance returns false, the method stops without opening the price
        // dialog.
        if(!NUserInstance.CheckWealthBalance(eWealthType, Count, 2)) {
            return ;
        }

        string strFormat = NUtil.Localize("GameEnter_AskUse");
        string strCallFunc = "NoTicket";
        // The confirmation text gets the wealth name and the formatted amount, reusing the same
        // format string as the ticket path.
        string strPriceDlgMsg = string.Format(strFormat,  NDataManager.GetWealthNs(eWealthType), NUtil.GetMoneyString(Count.ToString()));
        // The price dialog shows the cost with its wealth type and calls NoTicket on this
        // component when confirmed.
        NYSPriceDlg.OpenNYSPriceDlg(strTitle, strPriceDlgMsg, NUtil.Localize("GameEnter"), eWealthType, Count, this, strCallFunc, null, string.Empty);
    }
    
    public void NoTicket()
    {
        switch(SelectGameMode)
        {
            case NGameMode.Raid:
                if(NStageInstance.sm_Instance != null)
                {
                    NStageInstance.sm_Instance.StartRaidGameByRuby();
                }
                break;
            case NGameMode.DailyDungeon:
                if(NStageInstance.sm_Instance != null)
                {
                    NStageInstance.sm_Instance.StartDailyDungeonGameByRuby();
                }
                break;
        }

        OnClick_Close();
    }
} // class NPanelEnterGameUseFreeTicketGui
