/*
 * Holds the player's shop state for the whole session: product instances by index, cash product
 * and mark lists from the network, and the pending purchase or lottery result. Other scenes read
 * this state through the static sm_Instance. DirtyFlag and DirtyInfoFlag mark when the shop data
 * must be fetched again through NSession.Process_ShopInfo. The helpers work out whether a free
 * summon's cooldown has run out, map mileage points to a grade and reward, choose the lottery
 * scene that matches the cards or items just received, and build limit texts and selling states
 * from server limits or local product data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class NShopInven : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the helpers reach other state through it rather than
	/// through this.
	/// </summary>
	public static NShopInven sm_Instance = null;

	public const int m_HighHero_01_Index = 10102;
	public const int m_HighHero_10_Index = 10103;

	public const int m_NormalHero_01_Index = 10105;
	public const int m_NormalHero_10_Index = 10106;

	public const int m_EventHero_10_Index = 10107;

	public const int m_HighItem_01_Index = 10202;
	public const int m_HighItem_10_Index = 10203;

	public const int m_NormalItem_01_Index = 10205;
	public const int m_NormalItem_10_Index = 10206;

	public const int m_HighDevil_01_Index = 10302;
	public const int m_HighDevil_10_Index = 10304;

	public const int m_NormalDevil_01_Index = 10301;

	/// <summary>
	/// The free products checked by the IsFreeSummon methods; their cooldowns decide the free
	/// summon badges.
	/// </summary>
	public const int m_HighHero_1_Free_Index = 10101;
	public const int m_LowHero_1_Free_Index = 10104;
	public const int m_HighItem_1_Free_Index = 10201;
	public const int m_LowItem_1_Free_Index = 10204;
	public const int m_LowDevil_Free_Index = 10305;

	/// <summary>
	/// Records where a lottery result came from; TryLotteryPresent uses it to choose between the
	/// Lottery and LotterySelect scenes.
	/// </summary>
	public enum InLotteryForm
	{
		None = 0,
		Shop = 1,
		Post = 2,
		Achievement = 3,
		AdvSchool = 4,
		Adventrue = 5,
		Binggo = 6,
	}

	private InLotteryForm m_InLotteryFrom = InLotteryForm.None;
	public InLotteryForm LotteryFrom 
	{
		get		{		return m_InLotteryFrom;		}
		set		{		m_InLotteryFrom = value;	}
	}

	protected NShopPage     m_TryShopPage = NShopPage.ShopPage_Package;
	public NShopPage        TryShopPage { get { return m_TryShopPage; } set { m_TryShopPage = value; } }

	protected NShopPage     m_TrySummonShopPage = NShopPage.ShopPage_CardLottery;
	public NShopPage        TrySummonShopPage { get { return m_TrySummonShopPage; } set { m_TrySummonShopPage = value; } }

	/// <summary>
	/// Starts true, so the first Request_ShopInfo or shop scene start fetches the shop data from
	/// the server.
	/// </summary>
	[HideInInspector]
	public bool             DirtyFlag = true;


	/// <summary>
	/// Cards or items just received; TryLotteryPresent chooses its scene by whether these lists are
	/// empty or hold one entry or more.
	/// </summary>
	public List<NCardInstance>   m_TryShopCards = new List<NCardInstance>();
	public List<NItemInstance>   m_TryShopItems = new List<NItemInstance>();

	/// <summary>
	/// A product waiting to be bought; NShopManager.Start opens the purchase dialog for it during a
	/// serial purchase and then clears it.
	/// </summary>
	[HideInInspector]
	public NProductInstance m_TryShopProductInst = null;

	[HideInInspector]
	public bool				m_TrySerialSale = false;

	/// <summary>
	/// Created in Awake, so Clear and FindProductInst rely on Awake having run first.
	/// </summary>
	protected Dictionary<int, NProductInstance> m_ProductInstMap = null;
	public Dictionary<int, NProductInstance> ProductInstMap { get { return m_ProductInstMap; } }

	private List<NetCashProductInfo> m_NetCashProductInfoList = new List<NetCashProductInfo>();
	public List<NetCashProductInfo> NetCashProductInfoList { get { return m_NetCashProductInfoList; } set { m_NetCashProductInfoList = value; } }

	private List<NetCashProductMarkInfo> m_NetProductMarkList = new List<NetCashProductMarkInfo>();
	public List<NetCashProductMarkInfo> NetProductMarkList { get { return m_NetProductMarkList; } set { m_NetProductMarkList = value; } }

	private bool m_dirtyInfoFlag = false;
	public bool DirtyInfoFlag { 
		get	{ return m_dirtyInfoFlag; }
		set{ m_dirtyInfoFlag = value; } 
	}

	private bool 	m_DirtyDay = false;
	public bool DirtyDay {
		get	{ return m_DirtyDay; }
		set{ m_DirtyDay = value; } 
	}

	void Awake() 
	{
		sm_Instance = this;

		m_ProductInstMap = new Dictionary<int, NProductInstance> ();
	}
	
	void Start() 
	{
	}
	
	void OnDestroy() 
	{
		sm_Instance = null;
	}
	
	/// <summary>
	/// Resets the pending lottery and purchase state, but leaves the product map and the server
	/// lists alone.
	/// </summary>
	public void ClearDummy()
	{
		m_TryShopCards.Clear ();
		m_TryShopItems.Clear ();
		m_TryShopProductInst = null;
		m_TrySerialSale = false;
	}
	
	public void Clear()
	{
		m_ProductInstMap.Clear ();
	}
	
	void Update () 
	{
	}

    /// <summary>
    /// Chooses the shop page for a currency: Ruby, Crystal and Honor each have their own page, and
    /// any other type leaves TryShopPage unchanged.
    /// </summary>
    public void TryWealthShopPage(WealthType eType)
    {
        switch(eType)
        {
            case WealthType.Ruby:
		        TryShopPage = NShopPage.ShopPage_Exchange;
                break;
            case WealthType.Crystal:
		        TryShopPage = NShopPage.ShopPage_Ticket;
                break;
            case WealthType.Honor:
                TryShopPage = NShopPage.ShopPage_Honor;
                break;
            default:
                break;
        }

	}

	public NProductInstance FindProductInst(int index)
	{
		NProductInstance productInst = null;
		if (m_ProductInstMap.TryGetValue (index, out productInst))
		{
			return productInst;
		}

		return null;
	}

	/// <summary>
	/// Linear scan that skips null entries and returns the first info whose shop_index matches, or
	/// null if none does.
	/// </summary>
	public NetCashProductInfo FindCashProductInfo(int index)
	{
		for(int i=0; i<m_NetCashProductInfoList.Count; i++)
		{
			NetCashProductInfo info = m_NetCashProductInfoList[i];
			if( info == null )
				continue;
			
			if( info.shop_index == index )
				return info;
		}
		return null;
	}

	/// <summary>
	/// Returns the first mark whose shop_index matches, or null.
	/// </summary>
	public NetCashProductMarkInfo FindProductMarkInfo(int index)
	{
		foreach (NetCashProductMarkInfo info in m_NetProductMarkList)
		{
			if( info.shop_index == index )
				return info;
		}
		return null;
	}

	/// <summary>
	/// Shows the lottery scene for what is in the pending lists, with cards taking priority over
	/// items. A single card goes to the Lottery scene when it came from the shop and to
	/// LotterySelect otherwise. If the player is already in one of those, only a shop source
	/// switches stage, and any other source leaves things as they are. More than one card goes to
	/// LotteryCard_10. Items go to ItemLottery or LotteryItem_10 unless already there. The method
	/// returns true whenever a list held anything, even if no scene change was made.
	/// </summary>
	public bool TryLotteryPresent(InLotteryForm from)
	{
		if (NManagerBase.sm_BaseInstance == null || NSession.sm_Session == null)
			return false;

		// Stored before the lists are checked, so the source is kept even when the method returns
		// false.
		LotteryFrom = from;
		if (m_TryShopCards.Count > 0)
		{
			bool _isSingle = ( m_TryShopCards.Count == 1 );
			if ( _isSingle == true )
			{
				if ( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lottery ||
				     NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_LotterySelect)
				{
					if( LotteryFrom == InLotteryForm.Shop )
						NManagerBase.sm_BaseInstance.ChangeStage(NSceneStage.SceneStage_SummonShop, NSceneStage.SceneStage_Lottery);
				}
				else
				{
					if( LotteryFrom == InLotteryForm.Shop )
						NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lottery);
					else
						NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_LotterySelect);
				}
			}
			else
			{
				// Already in the ten-card scene, the stage is changed in place with SummonShop as
				// the scene to go back to.
				if ( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_LotteryCard_10 )
				{
					NManagerBase.sm_BaseInstance.ChangeStage(NSceneStage.SceneStage_SummonShop, NSceneStage.SceneStage_LotteryCard_10);
				}
				else
				{
					NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_LotteryCard_10);
				}
			}
			
			return true;
		}
		else if (m_TryShopItems.Count > 0)
		{
			bool _isSingle = (m_TryShopItems.Count == 1);
			if ( _isSingle == true )
			{
				// Already in the item lottery scene, nothing more is needed.
				if ( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_ItemLottery)
				{

				}
				else
				{
					NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_ItemLottery);
				}
			}
			else
			{
				if ( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_LotteryItem_10 )
				{
				}
				else
				{
					NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_LotteryItem_10);
				}
			}
			
			return true;
		}

		return false;
	}

    /// <summary>
    /// Starts the shop info fetch only while DirtyFlag is set, so repeated calls on clean data do
    /// nothing.
    /// </summary>
    public void Request_ShopInfo()
    {
        if( NSession.sm_Session != null && NShopInven.sm_Instance.DirtyFlag == true )
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopInfo());
        }
    }

	/// <summary>
	/// Checks the high hero free product first and then the low hero one. A product with no
	/// instance counts as free at once. A CoolTimeFirstBuy product with a positive wait is free
	/// once server time reaches StartCooltime plus m_waitMin minutes. For example, a cooldown
	/// started at 10:00 with 30 minutes of wait is free from 10:30. Any other product type, or a
	/// wait of 0, makes that product not free, and the check moves on to the next product.
	/// </summary>
	public bool IsFreeSummonProduct()
	{
		NProductInstance heroSummon = NShopInven.sm_Instance.FindProductInst ( NShopInven.m_HighHero_1_Free_Index );
		if( heroSummon != null )
		{
			if (heroSummon.ProductData.m_ProductType == NProductType.CoolTimeFirstBuy && heroSummon.ProductData.m_waitMin > 0)
			{
				DateTime _myTime = heroSummon.BaseInfo.StartCooltime;
				DateTime _bugTime = _myTime.AddMinutes((double)heroSummon.ProductData.m_waitMin);
				DateTime _msgTime = NSession.sm_Session.GetServerTimeNow();
				if ( _msgTime >= _bugTime )
				{
					return true;
				}
			}
		}
		else
		{
			return true;
		}

		NProductInstance low_heroSummon = NShopInven.sm_Instance.FindProductInst ( NShopInven.m_LowHero_1_Free_Index );
		if( low_heroSummon != null )
		{
			if (low_heroSummon.ProductData.m_ProductType == NProductType.CoolTimeFirstBuy && low_heroSummon.ProductData.m_waitMin > 0)
			{
				DateTime _myTime = low_heroSummon.BaseInfo.StartCooltime;
				DateTime _bugTime = _myTime.AddMinutes((double)low_heroSummon.ProductData.m_waitMin);
				DateTime _msgTime = NSession.sm_Session.GetServerTimeNow();
				if ( _msgTime >= _bugTime )
				{
					return true;
				}
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule over any list of product indices. A null or empty array gives false, and a missing
	/// instance gives true. An entry with null ProductData is skipped rather than counted as free.
	/// </summary>
	public bool IsFreeSummonProduct(int[] free_product_ids)
	{
		if( free_product_ids == null )
			return false;

		for(int i=0; i<free_product_ids.Length; i++)
		{
			NProductInstance instance = NShopInven.sm_Instance.FindProductInst ( free_product_ids[i] );
			if( instance == null )
			{
				return true;
			}
			if( instance.ProductData != null && instance.ProductData.m_ProductType == NProductType.CoolTimeFirstBuy && instance.ProductData.m_waitMin > 0)
			{
				DateTime _myTime = instance.BaseInfo.StartCooltime;
				DateTime _bugTime = _myTime.AddMinutes((double)instance.ProductData.m_waitMin);
				DateTime _msgTime = NSession.sm_Session.GetServerTimeNow();
				if ( _msgTime >= _bugTime )
				{
					 return true;
				}
			}
		}
		return false;
	}

	public bool IsFreeSummonHeroProduct()
	{
		return IsFreeSummonProduct ( new int[] {NShopInven.m_HighHero_1_Free_Index, NShopInven.m_LowHero_1_Free_Index } );
	}

	public bool IsFreeSummonItemProduct()
	{
		return IsFreeSummonProduct ( new int[] {NShopInven.m_HighItem_1_Free_Index, NShopInven.m_LowItem_1_Free_Index } );
	}

	/// <summary>
	/// Unlike the hero and item checks, a missing devil instance counts as not free; only an
	/// elapsed cooldown gives true.
	/// </summary>
	public bool IsFreeSummonDevilProduct()
	{
		NProductInstance instance = NShopInven.sm_Instance.FindProductInst ( NShopInven.m_LowDevil_Free_Index );
		if( instance != null )
		{
			if (instance.ProductData.m_ProductType == NProductType.CoolTimeFirstBuy && instance.ProductData.m_waitMin > 0)
			{
				DateTime _myTime = instance.BaseInfo.StartCooltime;
				DateTime _bugTime = _myTime.AddMinutes((double)instance.ProductData.m_waitMin);
				DateTime _msgTime = NSession.sm_Session.GetServerTimeNow();
				if ( _msgTime >= _bugTime )
				{
					 return true;
				}
			}
		}
		return false;
	}

	public enum  MileageGrade
	{
		Grade_None = 0,
		Grade_B = 1,
		Grade_A = 2,
		Grade_S = 3,
		Grade_SS = 4,
		Grade_R = 5,
	}

	/// <summary>
	/// The highest grade, which GetMileageGrade checks first.
	/// </summary>
	static public MileageGrade MaxMileage
	{
		get { return MileageGrade.Grade_R; }
	}

	/// <summary>
	/// Tests the thresholds from R down to B, so the first one reached wins. A count at or above
	/// the S threshold but below SS gives Grade_S, and a count below B gives Grade_None.
	/// </summary>
	static public NShopInven.MileageGrade GetMileageGrade( uint mileagepoint) 
	{
		if ( mileagepoint >= NConstantsCS.Shop_Mileage.R_Grade_Mileage)
			return MileageGrade.Grade_R;
		else if ( mileagepoint >= NConstantsCS.Shop_Mileage.SS_Grade_Mileage)
			return MileageGrade.Grade_SS;
		else if ( mileagepoint >= NConstantsCS.Shop_Mileage.S_Grade_Mileage)
			return MileageGrade.Grade_S;
		else if ( mileagepoint >= NConstantsCS.Shop_Mileage.A_Grade_Mileage)
			return MileageGrade.Grade_A;
		else if ( mileagepoint >= NConstantsCS.Shop_Mileage.B_Grade_Mileage)
			return MileageGrade.Grade_B;

		return MileageGrade.Grade_None;
	}

	/// <summary>
	/// Returns the reward product for the grade the points reach. If that grade's product data is
	/// missing, the result is null; it does not drop to a lower grade. Grade_None also gives null.
	/// </summary>
	static public NProductData GetMileageProduct( uint mileagepoint )
	{
		MileageGrade _grade = GetMileageGrade (mileagepoint);
		switch( _grade )
		{
		case MileageGrade.Grade_R:
		{
			NProductData product = NDataManager.sm_Instance.FindProductData(NConstantsCS.Shop_Mileage.R_Grade_Product);
			if( product != null )
				return product;
		}
		break;
		case MileageGrade.Grade_SS:
		{
			NProductData product = NDataManager.sm_Instance.FindProductData(NConstantsCS.Shop_Mileage.SS_Grade_Product);
			if( product != null )
				return product;
		}
		break;
		case MileageGrade.Grade_S:
		{
			NProductData product = NDataManager.sm_Instance.FindProductData(NConstantsCS.Shop_Mileage.S_Grade_Product);
			if( product != null )	
				return product;
		}
		break;
		case MileageGrade.Grade_A:
		{
			NProductData product = NDataManager.sm_Instance.FindProductData(NConstantsCS.Shop_Mileage.A_Grade_Product);
			if( product != null )	
				return product;
		}
		break;
		case MileageGrade.Grade_B:
		{
			NProductData product = NDataManager.sm_Instance.FindProductData(NConstantsCS.Shop_Mileage.B_Grade_Product);
			if( product != null )	
				return product;
		}
		break;
		}

		return null;
	}

	/// <summary>
	/// Marks the shop data dirty and fetches it again only for products with a purchase limit. A
	/// server cash info decides alone whether a limit exists: with a sell_restrict_cnt of 0 it does
	/// not fall back to the local m_maxBuy. Local product data is used only when there is no cash
	/// info.
	/// </summary>
	public void UpdateRestrictCount(int productIndex)
	{
		bool flag = false;
		NetCashProductInfo info = NShopInven.sm_Instance.FindCashProductInfo(productIndex);
		if( info != null )
		{
			if( info.sell_restrict_cnt > 0 )
				flag = true;
		}
		else
		{
			NProductData data = NDataManager.sm_Instance.FindProductData(productIndex);
			if( data != null )
			{
				if( data.m_maxBuy > 0 )
					flag = true;
			}
		}

		if( flag == true )
		{
			// Setting DirtyFlag first is what lets Request_ShopInfo start the fetch.
			NShopInven.sm_Instance.DirtyFlag = true;
			NShopInven.sm_Instance.DirtyInfoFlag = true;
			
			NShopInven.sm_Instance.Request_ShopInfo();
		}
	}

	/// <summary>
	/// Collects the products on the Package page that share the given product's m_needGroup,
	/// leaving out products whose selling state is None. The given product is included when it is
	/// on that page. The result is null for a null product or a missing page list, and otherwise it
	/// may be empty.
	/// </summary>
	public List<NProductData> FindProductListByNeedGroup(NProductData productData)
	{
		if( productData == null )
			return null;
		
		List<NProductData> productList = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Package);
		if( productList == null )
			return null;
		
		int group = productData.m_needGroup;
		
		List<NProductData> dataList = new List<NProductData>();
		dataList.Clear();
		foreach (NProductData data in productList)
		{
			if (data.m_SellingState == NSellingState.None)
				continue;
			
			if( data.m_needGroup == group )
			{
				dataList.Add (data);
			}
		}
		return dataList;
	}

	/// <summary>
	/// Looks the product up by index and searches the given page. The result is null only when the
	/// index is unknown, and a missing page list gives an empty list.
	/// </summary>
	public List<NProductData> FindProductListByNeedGroup(int productIndex, NShopPage shopPage)
	{
		NProductData productData = NDataManager.sm_Instance.FindProductData(productIndex);
		if( productData == null )
			return null;
		
		int group = productData.m_needGroup;

		List<NProductData> dataList = new List<NProductData>();
		dataList.Clear();

		List<NProductData> productList = NDataManager.sm_Instance.FindProductDataList(shopPage);
		if( productList != null )
		{
			foreach (NProductData data in productList)
			{
				if (data.m_SellingState == NSellingState.None )
					continue;
			
				if( data.m_needGroup == group )
				{
					dataList.Add (data);
				}
			}
		}
		return dataList;
	}

	/// <summary>
	/// Fills the limit text with the server limit as both the remaining count and the total, as if
	/// nothing had been bought. Unknown restrict kinds give an empty string.
	/// </summary>
	public string GetLimitCount(NProductData productData, NetCashProductInfo netCashProductInfo)
	{
		string restrictCount = string.Empty;
		
		switch( netCashProductInfo.sell_restrict )
		{
		case 1:	//월
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Month"), netCashProductInfo.sell_restrict_cnt, netCashProductInfo.sell_restrict_cnt);
			break;
		case 2:	//주
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Week"), netCashProductInfo.sell_restrict_cnt, netCashProductInfo.sell_restrict_cnt);
			break;
		case 3:	//일
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Day"), netCashProductInfo.sell_restrict_cnt, netCashProductInfo.sell_restrict_cnt);
			break;
		case 4:	//회
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_One"), netCashProductInfo.sell_restrict_cnt);
			break;
		default:
			restrictCount = string.Empty;
			break;
		}
		
		return restrictCount;
	}

	/// <summary>
	/// The remaining count is the limit minus purchases, never below zero. A limit of 5 with 2
	/// bought shows 3 of 5, and 7 bought shows 0. The per-account form shows only the remaining
	/// count.
	/// </summary>
	public string GetLimitCount(NProductInstance productInst, NetCashProductInfo netCashProductInfo)
	{
		string restrictCount = string.Empty;
		int leftCount = (int)netCashProductInfo.sell_restrict_cnt - productInst.BaseInfo.BuyCount ;
		if( leftCount < 0 )
			leftCount = 0;
		
		switch( netCashProductInfo.sell_restrict )
		{
		case 1:	//월
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Month"), leftCount, netCashProductInfo.sell_restrict_cnt);
			break;
		case 2:	//주
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Week"), leftCount, netCashProductInfo.sell_restrict_cnt);
			break;
		case 3:	//일
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Day"), leftCount, netCashProductInfo.sell_restrict_cnt);
			break;
		case 4:	//회
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_One"), leftCount);
			break;
		default:
			restrictCount = string.Empty;
			break;
		}
		
		return restrictCount;
	}
	
	/// <summary>
	/// Uses local product data instead of server limits. Cash products and product types without a
	/// limit give an empty string, and the remaining count is m_maxBuy minus buyCount, clamped at
	/// zero.
	/// </summary>
	public string GetLimitCount(NProductData productData, int buyCount)
	{
		string restrictCount = string.Empty;
		
		if (productData.m_ProductType == NProductType.Cash ) return string.Empty;
		
		int leftCount = productData.m_maxBuy - buyCount;
		if( leftCount < 0 )
			leftCount = 0;
		
		switch( productData.m_ProductType )
		{
		case NProductType.LimitCountMonth:	//월
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Month"), leftCount, productData.m_maxBuy);
			break;
		case NProductType.LimitCountWeek:	//주
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Week"), leftCount, productData.m_maxBuy);
			break;
		case NProductType.LimitCountDay:	//일
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_Day"), leftCount, productData.m_maxBuy);
			break;
		case NProductType.LimitCountAccount:	//회
			restrictCount = string.Format (NUtil.Localize("Product_Restrict_One"), leftCount);
			break;
		default:
			restrictCount = string.Empty;
			break;
		}
		return restrictCount;
	}
	
	/// <summary>
	/// Pushes the web page dialog and hands it the URL. If the manager, the dialog or its component
	/// is missing, nothing opens.
	/// </summary>
	private void OpenWebPage(string url)
	{
		if(NManagerBase.sm_BaseInstance != null)
		{
			GameObject kObject = NManagerBase.sm_BaseInstance.PushDialog ("bundle/gui/etc/NWebPage.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (kObject != null)
			{
				NWebPage webPage = kObject.GetComponent<NWebPage>();
				if (webPage != null)
				{
					webPage.SetURL(url, false);
				}
			}
		}
	}
	
	public void OpenWebPagePolicy()
	{
		string url = "http://www.shop-policy.example/policy/cancel.html";
		OpenWebPage(url);
	}
	
	/// <summary>
	/// Defaults to visible when no data manager exists; otherwise the policy shows only when
	/// m_Visible is above zero.
	/// </summary>
	public bool IsPolicyGui()
	{
		bool visible = true;
		
		if(NDataManager.sm_Instance != null)
		{
			visible = (NDataManager.sm_Instance.PolicyData.m_Visible > 0) ? true : false;
		}
		return visible;
	}
	
	/// <summary>
	/// Applies the same visibility rule as IsPolicyGui to the given label, and does nothing to a
	/// null label.
	/// </summary>
	public void UpdatePolicyGui(UILabel txPolicy)
	{
		bool visible = true;
		
		if(NDataManager.sm_Instance != null)
		{
			visible = (NDataManager.sm_Instance.PolicyData.m_Visible > 0) ? true : false;
		}		
		
		if(txPolicy != null)
		{
			txPolicy.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Scans every product's rewards obtained through the shop and returns true on the first reward
	/// item with this index. Its cost grows with the number of products and rewards.
	/// </summary>
	public bool IsShopProduct(int itemIndex)
	{
		Dictionary<int, NProductData> productMap = NDataManager.sm_Instance.DATA_PRODUCT_MAP;
		foreach (KeyValuePair<int, NProductData> product in productMap) 
		{
			NProductData productData = product.Value;
			if( productData == null || productData.m_RewardData == null )
				continue;

			List<NRewardData.NRewardBase> rewardList = productData.m_RewardData.m_Rewards.FindAll(s => s.m_RewardObtain == NRewardWay.Shop);
			if( rewardList == null || rewardList.Count <= 0 )
				continue;
			foreach(NRewardData.NRewardBase reward in rewardList)
			{
				if( reward == null )
					continue;

				NItemData[] itemList = reward.GetItems();
				if( itemList == null || itemList.Length <= 0 )
					continue;
				
				if( System.Array.FindIndex(itemList, s => s != null && s.m_ItemIndex == itemIndex ) >= 0 )
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks in order. Missing data, SoldOut or None count as sold out, and Ready stays Ready.
	/// Next comes the purchase limit: a server cash info is used when one exists, with the instance
	/// found by its shop_index, and the local m_maxBuy is used otherwise. For example, a limit
	/// count of 3 with BuyCount 3 gives SoldOut. A product with no instance yet is always Selling.
	/// </summary>
	public NSellingState GetBuyProductState(NProductData data)
	{
		if(data == null || data.m_SellingState == NSellingState.SoldOut || data.m_SellingState == NSellingState.None)
			return NSellingState.SoldOut;
		
		if(data.m_SellingState == NSellingState.Ready)
			return NSellingState.Ready;
		
		NetCashProductInfo netCashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(data.m_ProductIndex);
		if( netCashProductInfo != null )
		{
			NProductInstance productInst = NShopInven.sm_Instance.FindProductInst((int)netCashProductInfo.shop_index);
			if( productInst != null )
			{
				if(netCashProductInfo.sell_restrict > 0 && productInst.BaseInfo.BuyCount >= netCashProductInfo.sell_restrict_cnt )
				{
					return NSellingState.SoldOut;
				}
			}
		}
		else
		{
			NProductInstance productInst = NShopInven.sm_Instance.FindProductInst(data.m_ProductIndex);
			if( productInst != null )
			{
				NProductData productData = NDataManager.sm_Instance.FindProductData(data.m_ProductIndex);
				if(productData != null && productData.m_maxBuy > 0 && productInst.BaseInfo.BuyCount >= productData.m_maxBuy )
				{
					return NSellingState.SoldOut;
				}
			}
		}
		
		return NSellingState.Selling;
	}	
	
	/// <summary>
	/// Runs the limit checks in the same order as GetBuyProductState and returns the matching
	/// localized message, or an empty string when no check applies.
	/// </summary>
	public string GetBuyProductErrorMessage(NProductData data)
	{
		if(data == null || data.m_SellingState == NSellingState.SoldOut)
			return NUtil.Localize("Message_Shop_SoldOut");
		
		if(data.m_SellingState == NSellingState.Ready)
			return NUtil.Localize("Message_Shop_Ready");
		
		NetCashProductInfo netCashProductInfo = NShopInven.sm_Instance.FindCashProductInfo(data.m_ProductIndex);
		if( netCashProductInfo != null )
		{
			NProductInstance productInst = NShopInven.sm_Instance.FindProductInst((int)netCashProductInfo.shop_index);
			if( productInst != null )
			{
				if(netCashProductInfo.sell_restrict > 0 && productInst.BaseInfo.BuyCount >= netCashProductInfo.sell_restrict_cnt )
				{
					return NUtil.Localize("ERROR_SHOP_MAX_BUY_COUNT");
				}
			}
		}
		else
		{
			NProductInstance productInst = NShopInven.sm_Instance.FindProductInst(data.m_ProductIndex);
			if( productInst != null )
			{
				NProductData productData = NDataManager.sm_Instance.FindProductData(data.m_ProductIndex);
				if(productData != null && productData.m_maxBuy > 0 && productInst.BaseInfo.BuyCount >= productData.m_maxBuy )
				{
					return NUtil.Localize("ERROR_SHOP_MAX_BUY_COUNT");
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Formats the server price with a currency symbol and no decimal places, so 4.99 would become
	/// "＄ 5". The result is empty when the product has no cash info.
	/// </summary>
	public string GetCashPrice(int productIndex)
	{
		string price = string.Empty;

		NetCashProductInfo cashInfo = FindCashProductInfo(productIndex);
		if( cashInfo != null )
		{
			price = string.Format("{0} {1:F0}", "＄", cashInfo.price);
		}
		return price;
	}


}
