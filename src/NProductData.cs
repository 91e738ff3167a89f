/*
 * Holds shop product definitions and the CRM offers built on them. NProductData keeps prices in
 * eight currencies and applies an optional serial-sale fraction to each. It also builds localized
 * names and detail text, either from a fixed string key or as lines generated from its reward list
 * through NDataManager, and parses its enum fields from strings. NCRMProductData decides whether
 * an offer may appear in a scene and accepts only detail entries whose product is on sale. It also
 * checks dates stored in PlayerPrefs to tell whether a group or a product was already marked for
 * today.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using System.Xml.Serialization;

#region NProductData

public class NProductData
{
	public int m_ProductIndex;
	public int m_productgroup = 0;
	public string m_ProductName;
	public string m_ProductDesc;
	/// <summary>
	/// 0 means GetProductDetailDescNS localizes m_ProductDetailDesc; any other value builds the
	/// text from m_RewardData instead.
	/// </summary>
	public byte m_ProductDetailDescType = 0;
	public string m_ProductDetailDesc;
	/// <summary>
	/// May stay null; then a non-zero detail type yields an empty description.
	/// </summary>
	public NRewardData m_RewardData = null;
	public NShopPage m_ShopPage;
	public int m_PageSlot;
	public NProductType m_ProductType;
	public int m_needGroup = 0;
	public int m_needProduct = 0;
	public int m_waitMin = 0;
	public int m_maxBuy = 0;
	public bool m_GiftAble = false;
	public int m_GoldPrice;
	public int m_JewelPrice;
	public int m_MedalPrice;
	public int m_HonorPrice;
	public int m_DiamondPrice;
	public int m_FlagPrice;
	public int m_DragonScalePrice;
	public int m_TrophyPrice;
	public bool m_IsSaveMileage = false;
	public WealthType m_wealthType;
	public List<int> m_AchieveList = new List<int>();
	public NSellingState m_SellingState;
	/// <summary>
	/// Fraction of the price taken off when a getter is called with serialSale true, e.g. 0.2
	/// removes 20%; the value is not range-checked here, only the getter results are clamped.
	/// </summary>
	public float m_SerialSale;
	public string m_ProductPrefabPath;
	public int m_Attendence;
	public int m_Costume;
	public List<int> m_CostumeSet = new List<int>();
	public NGiveType m_GiveType;
	public bool m_ShowList;

	#region NProductData
	/// <summary>
	/// percent holds the discount amount, price times m_SerialSale truncated toward zero, not a
	/// percentage. The result is clamped to 0..m_JewelPrice. For example, 1000 at 0.3 gives 700,
	/// and 999 at 0.3 gives 999 - 299 = 700. A fraction of 1.5 gives 0 instead of -500, and -0.2
	/// gives 1000 instead of 1200.
	/// </summary>
	public int GetJewelPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_JewelPrice * m_SerialSale);
		return Mathf.Clamp(m_JewelPrice - percent, 0, m_JewelPrice);
	}

	/// <summary>
	/// Same discount and clamping as GetJewelPrice, applied to m_GoldPrice.
	/// </summary>
	public int GetGoldPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_GoldPrice * m_SerialSale);
		return Mathf.Clamp(m_GoldPrice - percent, 0, m_GoldPrice);
	}

	/// <summary>
	/// Same rule for medals; a stored price of zero or below always yields 0, because in
	/// Mathf.Clamp the lower bound check runs first.
	/// </summary>
	public int GetMedalPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_MedalPrice * m_SerialSale);
		return Mathf.Clamp(m_MedalPrice - percent, 0, m_MedalPrice);
	}

	/// <summary>
	/// Same rule for honor.
	/// </summary>
	public int GetHonorPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_HonorPrice * m_SerialSale);
		return Mathf.Clamp(m_HonorPrice - percent, 0, m_HonorPrice);
	}

	/// <summary>
	/// Same rule for trophies.
	/// </summary>
	public int GetTrophyPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_TrophyPrice * m_SerialSale);
		return Mathf.Clamp(m_TrophyPrice - percent, 0, m_TrophyPrice);
	}

	/// <summary>
	/// Same rule for diamonds.
	/// </summary>
	public int GetDiamondPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_DiamondPrice * m_SerialSale);
		return Mathf.Clamp(m_DiamondPrice - percent, 0, m_DiamondPrice);
	}

	/// <summary>
	/// Same rule for flags.
	/// </summary>
	public int GetFlagPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_FlagPrice * m_SerialSale);
		return Mathf.Clamp(m_FlagPrice - percent, 0, m_FlagPrice);
	}

	/// <summary>
	/// Same rule for m_DragonScalePrice.
	/// </summary>
	public int GetDragonScalesPrice(bool serialSale)
	{
		int percent = 0;
		if (serialSale == true)
			percent = (int)((float)m_DragonScalePrice * m_SerialSale);
		return Mathf.Clamp(m_DragonScalePrice - percent, 0, m_DragonScalePrice);
	}

	/// <summary>
	/// Calls every getter with the sale off, so only stored prices matter. Returns true only when
	/// all eight currency prices are zero or negative, and false as soon as any one is positive;
	/// m_wealthType is not consulted.
	/// </summary>
	public bool IsCashProduct()
	{
		if (0 < GetJewelPrice(false) ||
			0 < GetGoldPrice(false) ||
			0 < GetMedalPrice(false) ||
			0 < GetHonorPrice(false) ||
			0 < GetTrophyPrice(false) ||
			0 < GetDiamondPrice(false) ||
			0 < GetFlagPrice(false) ||
			0 < GetDragonScalesPrice(false))
		{
			return false;
		}
		return true;
	}

    public bool IsSaveMileage()
    {
        return m_IsSaveMileage;
    }

	/// <summary>
	/// Both name getters pass the stored value to NUtil.Localize as a key.
	/// </summary>
	public string GetProductNameNS()
	{
		return NUtil.Localize(m_ProductName);
	}

	public string GetProductDescNS()
	{
		return NUtil.Localize(m_ProductDesc);
	}

	/// <summary>
	/// Type 0 returns the localized fixed text. Any other type builds one line per reward, and
	/// needs both NDataManager.sm_Instance and m_RewardData.
	/// </summary>
	public string GetProductDetailDescNS()
	{
		if (0 == m_ProductDetailDescType)
		{
			return NUtil.Localize(m_ProductDetailDesc);
		}

		string shopDetailDescString = string.Empty;

		// 보상 정보로 숍 상품 설명 생성하기 (예 : 나무검 +3, 골드x3)
		if (NDataManager.sm_Instance != null && m_RewardData != null)
		{
			List<NRewardData.RewardInfo> rewardList = m_RewardData.GetRewardAll();
			if (null != rewardList)
			{
				for (int n = 0; n < rewardList.Count; n++)
				{
					NRewardData.RewardInfo rewardData = rewardList[n];
					if (null == rewardData)
						continue;

					string rewardItemName = string.Empty;
					string rewardItemFormat = string.Empty;
					// A missing card or item breaks out of the switch with the name still empty,
					// so the later check skips that reward.
					switch (rewardData.reposit)
					{
						// Cards and gold use the _01 count format; the item inventories below use
						// _02.
						case NRewardReposit.CardInven:	// 기사
							{
								NCardData cardData = NDataManager.sm_Instance.FindCardData(rewardData.index);
								if (null == cardData)
									break;
								rewardItemName = cardData.GetCardNameNS();
								rewardItemFormat = NUtil.Localize("Product_Desc_RewardCount_01");
							}
							break;
						case NRewardReposit.GoldInven:	// 아이템 - 금화
							{
								NItemData itemData = NDataManager.sm_Instance.FindItemData(rewardData.index);
								if (null == itemData)
									break;
								rewardItemName = itemData.GetItemNameNS();
								rewardItemFormat = NUtil.Localize("Product_Desc_RewardCount_01");
							}
							break;
						// Any repository not listed in these cases leaves both strings empty, and
						// the reward is skipped.
						case NRewardReposit.ItemInven:	// 아이템
						case NRewardReposit.RubyInven:	// 아이템 - 루비
						case NRewardReposit.FlagInven:	// 아이템 - 본부 깃발
						case NRewardReposit.CrystalInven:	// 아이템 - 수정
						case NRewardReposit.DiamondInven:	// 아이템 - 다이아
						case NRewardReposit.HonorInven:	// 아이템 - 명예
						case NRewardReposit.DaggerInven:	// 아이템 - 단검
						case NRewardReposit.LightKeyInven:	// 아이템 - 라이트키
						case NRewardReposit.PortalInven:	// 아이템 - 포탈키
						case NRewardReposit.SkullInven:	// 아이템 - 해골
						case NRewardReposit.ScalesInven:	// 아이템 - 금빛 비늘
						case NRewardReposit.SealInven:	// 아이템
						case NRewardReposit.TrophyInven:	// 아이템 - 우승
							{
								NItemData itemData = NDataManager.sm_Instance.FindItemData(rewardData.index);
								if (null == itemData)
									break;
								rewardItemName = itemData.GetItemNameNS();
								rewardItemFormat = NUtil.Localize("Product_Desc_RewardCount_02");
							}
							break;
					}

					// 실제 상품 정보 생성
					if (string.IsNullOrEmpty(rewardItemName) || string.IsNullOrEmpty(rewardItemFormat))
						continue;

					// {0} gets the localized name and {1} the reward's min amount formatted by
					// NUtil.GetMoneyString; max is not shown. Lines are joined with a newline
					// between entries and none at the end.
					string finalDesc = string.Format(rewardItemFormat, rewardItemName, NUtil.GetMoneyString(rewardData.min.ToString()));
					if (string.IsNullOrEmpty(shopDetailDescString))
						shopDetailDescString = finalDesc;
					else
						shopDetailDescString = string.Format("{0}\n{1}", shopDetailDescString, finalDesc);
				}
			}
		}

		// Empty when NDataManager is missing, m_RewardData is null or no reward resolved to a
		// name.
		return shopDetailDescString;
	}

	/// <summary>
	/// Enum.Parse is case-sensitive and throws on null, empty or unknown names; the catch logs the
	/// string and returns ShopPage_None. A numeric string parses even when no named member has that
	/// value.
	/// </summary>
	public static NShopPage StrToShopPage(string str)
	{
		NUtil.StrTrim(str, ' ');

		NShopPage outType = NShopPage.ShopPage_None;
		try
		{
			outType = (NShopPage)Enum.Parse(typeof(NShopPage), str);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("StrToShopPage Error, Can not find {0}", str);
			return NShopPage.ShopPage_None;
		}
		return outType;
	}
	/// <summary>
	/// Same parse-or-default pattern, falling back to NGiveType.Normal.
	/// </summary>
	public static NGiveType StrToGiveType(string str)
	{
		NUtil.StrTrim(str, ' ');

		NGiveType outType = NGiveType.Normal;
		try
		{
			outType = (NGiveType)Enum.Parse(typeof(NGiveType), str);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("StrToGiveType Error, Can not find {0}", str);
			return NGiveType.Normal;
		}
		return outType;
	}

	/// <summary>
	/// Same parse-or-default pattern, falling back to NProductType.Normal.
	/// </summary>
	public static NProductType StrToProductType(string str)
	{
		NUtil.StrTrim(str, ' ');

		NProductType outType = NProductType.Normal;
		try
		{
			outType = (NProductType)Enum.Parse(typeof(NProductType), str);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("StrToAchieveDetailType Error, Can not find {0}", str);
			return NProductType.Normal;
		}
		return outType;
	}

	/// <summary>
	/// Same parse-or-default pattern, falling back to WealthType.None.
	/// </summary>
	public static WealthType StrToWealthType(string str)
	{
		NUtil.StrTrim(str, ' ');

		WealthType outType = WealthType.None;
		try
		{
			outType = (WealthType)Enum.Parse(typeof(WealthType), str);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("StrToAchieveDetailType Error, Can not find {0}", str);
			return WealthType.None;
		}
		return outType;
	}
	#endregion
}

#endregion

#region NCRMProductData
/// <summary>
/// One CRM offer: the scenes it may appear in, its show conditions, an optional group id for the
/// daily check, and the detail entries that passed AddDetailData.
/// </summary>
public class NCRMProductData
{
	public enum CONDITION_TYPE
	{
		None = 0,
		Touch_Item,		// 아이템 최초 획득 1
		From_Lottery,	// 신기사 배출 1
		StageClearIndex, // 특정 스테이지 클리어 2(1회성)
		Enter_Game,	// 특정 횟수 게임참여 1_스테이지 INDEX
		Lose_Game, // N회 패배 1
		ShortOfWealth,	// 재화부족으로 상점 방문
		OpenItemAwaken, // 어빌리티 비기닝 오픈 시
		OpenAccountSkill, // 어카운트 스킬 오픈 시
		Max
	}
	public class CRMCondition
	{
		public CONDITION_TYPE condition;
		/// <summary>
		/// Parameters kept as raw strings; how they are read depends on condition.
		/// </summary>
		public List<string> condition_param = new List<string>();
	}
	public class NCRMProductDetail
	{
		/// <summary>
		/// AddDetailData rejects entries whose value is zero or below.
		/// </summary>
		public float m_ShowChance;
		public int m_ProductId;
		/// <summary>
		/// Must be non-empty for AddDetailData to accept the entry.
		/// </summary>
		public string m_GuiPath;

	}

	public NCRMProductData()
	{
		
	}

	/// <summary>
	/// Keeps m_ShowSceneState free of duplicates; adding the same stage twice does nothing.
	/// </summary>
	public void AddScene(NSceneStage stage)
	{
		if (!m_ShowSceneState.Contains(stage))
		{
			m_ShowSceneState.Add(stage);
		}
	}
	/// <summary>
	/// Loading, logo, patch, title, registration and showcase stages are refused whatever the
	/// configuration. For any other stage, an empty m_ShowSceneState allows it. Otherwise the stage
	/// must be in the list, so a list holding one stage allows that stage and refuses all others.
	/// </summary>
	public bool ShowScene(NSceneStage stage)
	{
		switch (stage)
		{
			case NSceneStage.SceneStage_None:
			case NSceneStage.SceneStage_Logo:
			case NSceneStage.SceneStage_Patch:
			case NSceneStage.SceneStage_Title:
			case NSceneStage.SceneStage_LobbyLoading:
			case NSceneStage.SceneStage_RegistLoading:
			case NSceneStage.SceneStage_Regist:
			case NSceneStage.SceneStage_ShowcaseLoading:
			case NSceneStage.SceneStage_Showcase:
			case NSceneStage.SceneStage_GameLoading:
			case NSceneStage.SceneStage_CutSceneLoading:
			case NSceneStage.SceneStage_GameViewLoading:
				return false;
		}
		if (m_ShowSceneState.Count > 0)
		{
			return m_ShowSceneState.FindIndex((NSceneStage s) => { return s == stage; }) > -1;
		}
		return true;
	}

	/// <summary>
	/// Silently drops the entry when it is null, has no positive chance or has an empty GUI path.
	/// It is also dropped when it names a product NDataManager cannot find, or a product that is
	/// neither Selling nor ApproachingSoldOut. NDataManager.sm_Instance must be set before calling.
	/// The sale state is checked only here, at add time.
	/// </summary>
	public void AddDetailData(NCRMProductDetail data)
	{
		if (data == null)
		{
			return;
		}
		if (data.m_ShowChance <= 0)
		{
			return;
		}
		if (string.IsNullOrEmpty(data.m_GuiPath))
		{
			return;
		}
		NProductData pdata = NDataManager.sm_Instance.FindProductData(data.m_ProductId);
		if (pdata == null)
		{
			return;
		}
		// 현재 판매 중인것만 넣어준다.
		if(pdata.m_SellingState != NSellingState.Selling && pdata.m_SellingState != NSellingState.ApproachingSoldOut)
		{
			return;
		}
		
		m_Details.Add(data);
	}

	/// <summary>
	/// True means the offer may show today. A null detail gives false, and so does a date under the
	/// group key or the product key whose year, month and day match the local DateTime.Now. Stored
	/// values must be strings DateTime.Parse accepts. A date under the group key makes this false
	/// for every detail of any offer sharing m_ShowGroupId.
	/// </summary>
	public bool IsNotWatchToday(NCRMProductDetail detail)
	{
		if(detail == null)
		{
			return false;
		}
		// 공통보기 체크
		string key = WatchTodayKey();
		if(string.IsNullOrEmpty(key) == false)
		{
			string ret = PlayerPrefs.GetString(key, string.Empty);
			if (string.IsNullOrEmpty(ret) == false)
			{
				System.DateTime time = System.DateTime.Parse(ret);
				if (time.Year == System.DateTime.Now.Year && time.Month == System.DateTime.Now.Month && time.Day == System.DateTime.Now.Day)
				{
					return false;
				}
			}
		}
		// 개별 보기 체크
		key = WatchTodayKey(detail);
		if (string.IsNullOrEmpty(key) == false)
		{
			string ret = PlayerPrefs.GetString(key, string.Empty);
			if (string.IsNullOrEmpty(ret) == false)
			{
				System.DateTime time = System.DateTime.Parse(ret);
				if (time.Year == System.DateTime.Now.Year && time.Month == System.DateTime.Now.Month && time.Day == System.DateTime.Now.Day)
				{
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// A group key exists only when m_ShowGroupId is above 0, e.g. 7 gives CRM_VIEW_TIME_GROUP_7;
	/// otherwise the result is empty and the group check is skipped.
	/// </summary>
	public string WatchTodayKey()
	{
		if (m_ShowGroupId > 0)
			return string.Format("CRM_VIEW_TIME_GROUP_{0}", m_ShowGroupId);

		return string.Empty;
	}
	/// <summary>
	/// Per-product key, e.g. product 1201 gives CRM_VIEW_TIME_PRODUCT_1201; empty only for a null
	/// detail.
	/// </summary>
	public string WatchTodayKey(NCRMProductDetail detail)
	{
		if (detail != null)
			return string.Format("CRM_VIEW_TIME_PRODUCT_{0}", detail.m_ProductId);
		return string.Empty;
	}

	public int m_DataId;
	public List<NSceneStage> m_ShowSceneState = new List<NSceneStage>();
	public List<NCRMProductData.CRMCondition> m_ShowConditions = new List<CRMCondition>();
	/// <summary>
	/// 0 or below disables the group-level check in IsNotWatchToday.
	/// </summary>
	public int m_ShowGroupId = 0;
	/// <summary>
	/// Filled through AddDetailData; the list is public, so direct adds skip its filters.
	/// </summary>
	public List<NCRMProductDetail> m_Details = new List<NCRMProductDetail>();
	public bool m_PurchaseClose = false;

}
#endregion
