/*
 * Shows the rewards collected in a repeat game run: the summed gold, a grid of item rewards and a
 * grid of card rewards. sm_Instance points at the live panel from Awake until OnDestroy, and Start
 * draws the panel once. UpdateGui reads NRepeatGameInven's reward list, splits it by the inventory
 * it targets, and fills each grid by reusing a child found through GetUnActiveChild or adding one
 * from the prefab. Each grid is skipped if its grid or prefab is unset.
 */
using UnityEngine;

public class NPanelRepeatRewardGui : NGuiBase
{
    public static NPanelRepeatRewardGui sm_Instance = null;

    public UILabel m_lbGetGold;
    public UIScrollView m_ItemScrollView;
    public UIGrid m_ItemGrid;
    public GameObject m_ItemPrefab;
    public UIScrollView m_CardScrollView;
    public UIGrid m_CardGrid;
    public GameObject m_CardPrefab;

    protected void Awake()
    {
        sm_Instance = this;
    }
    protected override void Start()
    {
        base.Start();
        UpdateGui( );
    }

    protected override void OnDestroy()
    {
        base.OnDestroy( );
        sm_Instance = null;
    }

    public void UpdateGui()
    {
        // Without a repeat inventory it returns before the gold label is written, so the label
        // keeps whatever it showed before.
        if ( NRepeatGameInven.sm_Instance == null )
            return;
        uint nTotalGetGold = 0;
        var rewards = NRepeatGameInven.sm_Instance.RepeatRewards;
        if ( rewards.Count > 0 )
        {
            // Gold rewards add their RewardCount to the total; for example, two gold rewards of
            // 100 and 250 show 350.
            var golds=rewards.FindAll( s => s != null && s.RewardReposit == NRewardReposit.GoldInven );
            for ( int i = 0; i < golds.Count; i++ )
            {
                if ( golds[i] == null ) continue;
                nTotalGetGold += golds[i].RewardCount;
            }
            if ( m_ItemGrid != null && m_ItemPrefab != null)
            {
                UnActiveChild( m_ItemGrid );
                var items = rewards.FindAll( s => s != null && s.RewardReposit == NRewardReposit.ItemInven );
                for ( int i = 0; i < items.Count; i++ )
                {
                    if ( items[i] == null )
                        continue;
                    NItemData itemData = null;
                    if ( NDataManager.sm_Instance != null )
                    {
                        itemData = NDataManager.sm_Instance.FindItemData( items[i].RewardIndex );
                    }
                    // Rewards whose index has no item data, including those met while NDataManager
                    // is missing, get no row.
                    if ( itemData == null )
                        continue;
                    GameObject newObj = GetUnActiveChild<NUpdateItemInfo>( m_ItemGrid.transform);
                    // A new child is made from the prefab only when GetUnActiveChild returns none.
                    if(newObj == null )
                        newObj=AddChild( m_ItemGrid.gameObject, m_ItemPrefab, false );
                    newObj.SetActive( true );
                    NUpdateItemInfo update=newObj.GetComponent<NUpdateItemInfo>();
                    if ( update != null )
                    {
                        // A new instance is built for display only, carrying the reward count,
                        // which is cast to int, and set to always show its count.
                        NItemInstance inst=new NItemInstance(itemData);
                        inst.m_ItemCount = (int)items[i].RewardCount;
                        update.m_CountType = NUpdateItemInfo.CountPrintType.Always;
                        update.Item_Inst = inst;
                    }
                }
                if(m_ItemScrollView != null )
                {
                    m_ItemScrollView.ResetPosition( );
                }
            }
            if ( m_CardGrid != null && m_CardPrefab != null )
            {
                UnActiveChild( m_CardGrid );
                var items = rewards.FindAll( s => s != null && s.RewardReposit == NRewardReposit.CardInven );
                for ( int i = 0; i < items.Count; i++ )
                {
                    if ( items[i] == null )
                        continue;
                    NCardData cardData = null;
                    if ( NDataManager.sm_Instance != null )
                    {
                        cardData = NDataManager.sm_Instance.FindCardData( items[i].RewardIndex );
                    }
                    if ( cardData == null )
                        continue;
                    GameObject newObj = GetUnActiveChild<NUpdateCardInstInfo>( m_CardGrid.transform );
                    if ( newObj == null )
                        newObj =AddChild( m_CardGrid.gameObject, m_CardPrefab, false );
                    
                    newObj.SetActive( true );
                    NUpdateCardInstInfo update= newObj.GetComponent<NUpdateCardInstInfo>( );
                    if ( update != null )
                    {
                        // The card row shows a count taken from RewardCount cast to int; Card_Data
                        // is assigned after the count settings.
                        update.m_bShwoCardCnt = true;
                        update.CardCnt = ( int ) items[i].RewardCount;
                        update.Card_Data = cardData;
                    }
                }
                if ( m_CardScrollView != null )
                {
                    m_CardScrollView.ResetPosition( );
                }
            }
        }
        //골드
        if ( m_lbGetGold != null )
        {
            // The total is turned into a string and formatted by NUtil.GetMoneyString; with no
            // gold rewards, or an empty list, it shows the formatting of 0.
            m_lbGetGold.text = NUtil.GetMoneyString( nTotalGetGold.ToString() );
        }

    }
}
