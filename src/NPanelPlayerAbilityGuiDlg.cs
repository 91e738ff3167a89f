/*
 * Fills a pop-up that shows one player's card name, equipped items and active buffs, and pauses
 * the session clock while it is open. UpdatePlayerAbilityGuiDlg stores the player and then
 * rebuilds the equipment list, which is this object's own scroll view, and the buff list, which is
 * m_BuffScrollViewItem. OnClick_CheckAllBuff flips whether buffs that come from items are listed,
 * then rebuilds only the buff list. The private builders read m_Player, so they depend on
 * UpdatePlayerAbilityGuiDlg having run with a valid player first.
 */
using UnityEngine;

public class NPanelPlayerAbilityGuiDlg : NAddScrollViewItem
{
    public UILabel m_TxCardName;
    public NAddScrollViewItem m_BuffScrollViewItem;
    public GameObject m_AllBuffCheck;    // active : display all

    /// <summary>
    /// Set only by UpdatePlayerAbilityGuiDlg, and only when the player and its CardInst are both
    /// non-null.
    /// </summary>
    protected NPlayer m_Player = null;
    /// <summary>
    /// Starts false, so Start hides m_AllBuffCheck and item-sourced buffs are filtered out until
    /// the toggle is clicked.
    /// </summary>
    protected bool    m_AllBuffCheckFlag = false;

    protected override void Start()
    {
        base.Start();

        NSession.TimeScale = 0.0f;  // pause

        if ( m_AllBuffCheck != null )
        {
            m_AllBuffCheck.SetActive( m_AllBuffCheckFlag );            
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // When there is no tactical system instance, the time scale is left untouched here.
        if ( NTacticalSystemGui.sm_Instance != null )
        {
            if ( NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem( ) == false )
            {
                NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration( ); // speed 
            }
        }

    }

    public void UpdatePlayerAbilityGuiDlg( NPlayer  nPlayer )
    {
        // On bad input it returns before any field changes, so the previous player's contents stay
        // on screen.
        if ( nPlayer == null || nPlayer.CardInst == null )
        {
            return;
        }

        m_Player = nPlayer;
        if ( m_TxCardName != null )
        {
            // The label is the card name and team joined by an underscore, for example
            // "Knight_User" for a card named Knight on the User team.
            string strName = string.Format( "{0}_{1}", m_Player.CardInst.GetCardName( ), m_Player.TeamFlag.ToString( ) );
            m_TxCardName.text = strName;
            if ( m_Player.TeamFlag == NTeamFlag.User )
            {
                m_TxCardName.color = Color.yellow;
            }
            else
            {
                m_TxCardName.color = Color.red;
            }
        }

        UpdatePlayerEquip( );

        UpdatePlayerBuff( );
    }

    private void UpdatePlayerEquip( )
    {
        // The list is cleared before the null check, so a card with no equip list shows an empty
        // list rather than stale rows.
        ClearScrollView( );

        if ( m_Player.CardInst.m_EquipItems == null )
        {
            return;
        }

        for ( int i = 0; i < m_Player.CardInst.m_EquipItems.Count; i++ )
        {
            NItemInstance InstItem = m_Player.CardInst.m_EquipItems[i];
            // Only items that have item data and a non-null buff list get a row.
            if ( InstItem == null || InstItem.ItemData == null || InstItem.ItemData.m_BuffList == null )
            {
                continue;
            }

            GameObject added = AddItemSelf( );
            if ( added != null )
            {
                NUpdateItemInfo OptDescGui = added.GetComponent<NUpdateItemInfo>( );
                if ( OptDescGui != null )
                {
                    OptDescGui.Item_Inst = InstItem;
                }
            }
        }

        StartCoroutine( ResetPositionCo( ) );
    }

    private void UpdatePlayerBuff( )
    {
        if ( m_BuffScrollViewItem == null )
        {
            return;
        }

        m_BuffScrollViewItem.ClearScrollView( );

        // Filters run in order: buffs from base-type skills are skipped even when all buffs are
        // shown, and item-sourced buffs are skipped while the flag is false.
        foreach ( NBuffInstance buffInst in m_Player.m_Ability.BuffInstList )
        {
            if ( buffInst == null )
            {
                continue;
            }

            if ( buffInst.BySkillData != null )
            {
                if ( buffInst.BySkillData.m_SkillType == NSkillType.Base )
                {
                    continue;   // base skill buff not print
                }
            }


            if ( m_AllBuffCheckFlag == false )
            {
                if ( buffInst.ByItemInst != null )
                {
                    continue;       // item buff not print
                }
            }

            // These defaults go to buffs that have no item and no skill source.
            int    nSkillLev  = 1;
            float  RateAmp    = 1.0f;
            int    nDurEnh    = 0;
            int    nDurAmp    = 0;
            int    ItemAmp    = 0;

            // For example, a buff from a level 3 skill with no item passes RateAmp 1.0, enhance 0,
            // amplify 0, level 3 and ItemAmp 0.
            if ( buffInst.ByItemInst != null )
            {
                RateAmp = buffInst.ByItemInst.GetRandAmp( );
                nDurEnh = buffInst.ByItemInst.GetItemEnhance( );
                nDurAmp = buffInst.ByItemInst.GetItemAmplify( );
                // ItemAmp is 1 only when the buff's item type is Item_Amp; otherwise it is 0.
                ItemAmp = (buffInst.ItemBuffType == NItemBuffType.Item_Amp) ? 1 : 0;
            }
            if ( buffInst.BySkillInst != null )
            {
                nSkillLev = (int) buffInst.BySkillInst.m_SkillLevel;
            }

            GameObject added = m_BuffScrollViewItem.AddItemSelf( );
            if ( added != null )
            {
                NItemOptDescGui OptDescGui = added.GetComponent<NItemOptDescGui>( ) ;
                if ( OptDescGui != null )
                {
                    StartCoroutine( OptDescGui.UpdateItemOptDescGuiCo( buffInst.BuffData, RateAmp, nDurEnh, nDurAmp, nSkillLev, ItemAmp ) );
                }
            }
        }

        StartCoroutine( m_BuffScrollViewItem.ResetPositionCo( ) );
    }

    public void OnClick_CheckAllBuff( )
    {
        if ( m_AllBuffCheck != null )
        {
            // The new flag is the inverse of the check object's current active state, so the
            // object and the flag stay in step; if the object is null, the flag keeps its value
            // and the list is still rebuilt.
            m_AllBuffCheckFlag = !m_AllBuffCheck.active;
            m_AllBuffCheck.SetActive( m_AllBuffCheckFlag );
        }

        UpdatePlayerBuff( );
    }
}
