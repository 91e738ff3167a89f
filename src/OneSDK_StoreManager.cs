/*
 * Holds the store product list. Init fills a fixed list of SKUs, and LoadStore joins them into one
 * comma-separated string and sends it to the Android proxy once. OnPurchaseProducts parses the
 * returned pipe-delimited records, six fields each, into Products, updating existing entries by
 * SKU. GetProductDetails looks up a parsed product by SKU.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Common.Pattern;

public class OneSDK_StoreManager : Singleton<OneSDK_StoreManager> 
{
	
	/// <summary>
	/// Filled only by OnPurchaseProducts; it stays empty until that data arrives.
	/// </summary>
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();

	private List<string> m_listProductList = new List<string> ();
	/// <summary>
	/// Set on the first LoadStore, so later calls return at once even if Init adds SKUs afterwards.
	/// </summary>
	private bool m_IsLoadStored = false;
	
	void Awake()
	{
		GameObject.DontDestroyOnLoad (this.gameObject);
		Debug.Log ("OneSDK_RalletixManager Awake");
	}
	
	// 初始化
	public void Init()
	{
		// Init must run before LoadStore for a non-empty string to be sent; calling Init again
		// appends the same SKUs a second time.
		m_listProductList.Add ("tw.com.ralletix.fk.ruby30");
		m_listProductList.Add ("tw.com.ralletix.fk.ruby55");
		m_listProductList.Add ("tw.com.ralletix.fk.ruby110");
		m_listProductList.Add ("tw.com.ralletix.fk.ruby330");
		m_listProductList.Add ("tw.com.ralletix.fk.ruby560");
		m_listProductList.Add ("tw.com.ralletix.fk.ruby1200");
		m_listProductList.Add ("tw.com.ralletix.fk.bb300");
		m_listProductList.Add ("tw.com.ralletix.fk.jlb300");
		m_listProductList.Add ("tw.com.ralletix.fk.jlb500");
		m_listProductList.Add ("tw.com.ralletix.fk.jlb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.zbqlb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.eblb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.sqlb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.yxqlb300");
		m_listProductList.Add ("tw.com.ralletix.fk.yzlb500");
		m_listProductList.Add ("tw.com.ralletix.fk.tzlb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.tplb100");
		m_listProductList.Add ("tw.com.ralletix.fk.tplb300");
		m_listProductList.Add ("tw.com.ralletix.fk.tplb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.jblb100");
		m_listProductList.Add ("tw.com.ralletix.fk.xslb50");
		m_listProductList.Add ("tw.com.ralletix.fk.mylb100");
		m_listProductList.Add ("tw.com.ralletix.fk.zzlb500");
		m_listProductList.Add ("tw.com.ralletix.fk.zzlb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.zylb500");
		m_listProductList.Add ("tw.com.ralletix.fk.zylb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.jqlb100");
		m_listProductList.Add ("tw.com.ralletix.fk.sjlb30");
		m_listProductList.Add ("tw.com.ralletix.fk.sjlb100");
		m_listProductList.Add ("tw.com.ralletix.fk.zxg1000");
		m_listProductList.Add ("tw.com.ralletix.fk.wcslb1000");
		m_listProductList.Add ("tw.com.ralletix.fk.lhcslb500");
		m_listProductList.Add ("tw.com.ralletix.fk.mxlb300");
		m_listProductList.Add ("tw.com.ralletix.fk.yzlb300");
		m_listProductList.Add ("tw.com.ralletix.fk.thruby300");
		m_listProductList.Add ("tw.com.ralletix.fk.thjb100");
		Debug.LogFormat ("OneSDK Product Count : {0}", m_listProductList.Count);
	}

	public void LoadStore()
	{
		Debug.Log ("LoadStore");
		if (m_IsLoadStored) 
		{
			return;
		}
		m_IsLoadStored = true;

		// One Store API 連接到GooglePlay不能傳空字串，直接閃退。
		string sendStr = string.Empty;
		int iCount = m_listProductList.Count;
		// Example: with SKUs a, b, c the loop builds "a,b,c", with a comma before every item
		// except the first.
		for(int i = 0; i < iCount; i++)
		{
			if(i != 0)
			{
				sendStr += ",";
			}
			sendStr += m_listProductList[i];
		}

		OneSDK_FiveXignCodeActivityProxy.LoadStore (sendStr);
	}

	public bool IsGuestLogin() 
	{
		if (OneSDK_FiveXignCodeActivityProxy.GetLoginType () == "ge") 
		{
			return true;
		}
		return false; 
	}
	
	public void OnLoadStoreFailed() 
	{
		Debug.Log ("OneSDK_StoreManager, OnLoadStoreFailed.");
	}
	
	
	public GoogleProductTemplate GetProductDetails(string SKU) 
	{
		foreach(GoogleProductTemplate prod in Products) 
		{
			// The comparison is exact and case-sensitive, and the first match wins.
			if(prod.SKU.Equals(SKU)) 
			{
				return prod;
			}
		}
		
		return null;
	}
	
	public void OnPurchaseProducts(string data) 
	{
		Debug.Log ("OneSDK_StoreManager, OnPurchaseProducts.");
		
		// An empty string leaves Products unchanged.
		if(data.Equals(string.Empty)) 
		{
			Debug.Log("InAppPurchaseManager, no products avaiable");
			return;
		}
		

		// Record layout per product: SKU, localized price, title, description, price micros,
		// currency code. The loop steps by 6, so a trailing partial record throws on the index
		// access.
		string[] v = data.Split ("|"[0]);
		Debug.Log ("storeData Length : " + v.Length);
		for(int i = 0; i < v.Length; i+=6) 
		{
			GoogleProductTemplate tpl = GetProductDetails(v[i]);
			
			if(tpl == null) 
			{
				tpl = new GoogleProductTemplate();
				tpl.SKU = v[i];
				// New SKUs are appended, and known ones are updated in place, so repeated loads do
				// not create duplicates.
				Products.Add(tpl);
			}
			
			tpl.LocalizedPrice = v[i+1];
			tpl.Title = v[i+2];
			tpl.Description = v[i+3];
			tpl.PriceCurrencyCode = v[i+5];
			long aMicros = 0L;
			// If the micros field does not parse as a long, 990000 is stored instead.
			if(!long.TryParse(v[i+4], out aMicros))
			{
				aMicros = 990000L;
			}
			tpl.PriceAmountMicros = aMicros;
		}
		
		Debug.Log("OneSDK_StoreManager, total products loaded: " + Products.Count);
	}
	
	public void OnPurchaseProductsFinish() 
	{
		Debug.Log ("OneSDK_StoreManager, OnPurchaseProductsFinish.");
	}
}
