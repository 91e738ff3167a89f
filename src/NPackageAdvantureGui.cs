/*
 * Fills the adventure or level package page for one product index. Init registers this object as
 * the root's PackageAdvantureGui and clears the scroll list. It then runs UpdateProduct on every
 * achievement-page product and on each daily-page product whose attendance type is PackageDay7,
 * and only products whose index equals the stored index pass its filter. UpdateProduct shows the
 * matching section, sets the price or purchased state on that section's buy button, adds one
 * condition row per achievement and loads the product icon. Init then scrolls toward the first
 * active row whose achievement is Complete, and OnClick_Buy checks the selling state before
 * opening the purchase dialog for the stored product.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public	class		NPackageAdvantureGui : MonoBehaviour
{
	/// <summary>
	/// Product index that selects which product this page shows; condition rows read it back
	/// through the root's PackageAdvantureGui.Index.
	/// </summary>
	private	int	m_Index;

	/// <summary>
	/// Scroll list holding the condition rows; UpdateProduct adds rows with AddItemSelf.
	/// </summary>
	public	NAddScrollViewItem	m_FrameReward;
	public	NPackageAdvantureConditionGui	m_ConditionPrefab;

    public UILabel m_TxName;
    public UILabel m_TxAdvDesc;
    public UILabel m_TxAdvDesc_Detail;
    public UILabel m_TxLvDesc;
    public UILabel m_TxLvDesc_Detail;
    public UIButton m_BtnBuy_Advanture;
    public UILabel m_TxPrice_Advanture;
    public UISprite m_spJewel_Advanture;

    public UIButton m_BtnBuy_Level;
    public UILabel m_TxPrice_Level;
    public UISprite m_spJewel_Level;

    public GameObject m_ObjAdvanture;
    public GameObject m_ObjLevel;

    public UILabel m_TxPolicy;

    public GameObject m_PrefabProductContainer;
    /// <summary>
    /// UpdateProduct destroys the current icon before creating the next one, so the container holds
    /// at most one icon made here.
    /// </summary>
    private GameObject m_ObjProductIcon;            // PrefabProductContainer에서 생성된 prefab

    /// <summary>
    /// Last product accepted by UpdateProduct; the name label and OnClick_Buy read it.
    /// </summary>
    NProductData m_ProductData;

	List<NPackageAdvantureConditionGui>		m_ConditionGuiList = new List<NPackageAdvantureConditionGui>();

	public	int		Index
	{
		get
		{
			return m_Index;
		}
	}

	public void Init( int index )
    {
        // Registration comes first because each condition row's Init reads this object's Index
        // through the root while the rows are being built.
        NSceneShopPackageRootGui.sm_Instance.PackageAdvantureGui = this;

        // The index must be set before UpdateProduct runs, since it filters products by this
        // value.
        m_Index = index;

        if (NShopInven.sm_Instance != null && m_TxPolicy != null)
        {
            NShopInven.sm_Instance.UpdatePolicyGui(m_TxPolicy);
        }
		if( m_ConditionPrefab != null )
		{
			m_ConditionPrefab.gameObject.SetActive( false );
		}
		// Rows from an earlier Init are cleared from the scroll view before any new ones are
		// added.
		if( m_FrameReward != null )
		{
			m_FrameReward.ClearScrollView();
		}

		m_ConditionGuiList.Clear();

		if( m_FrameReward != null )
		{
			m_FrameReward.UnActiveChild();
		}

        // Without a data manager no product is processed, and the scroll position below is not
        // updated.
        if (NDataManager.sm_Instance == null)
            return;


        List<NProductData> productDataList = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Achievement);
        if (productDataList != null)
        {
            foreach (NProductData productData in productDataList)
            {
                UpdateProduct(productData);
            }
        }

        // Daily products take part only when their attendance type is PackageDay7; the index
        // filter in UpdateProduct still applies to them.
        List<NProductData> productDataDailyList = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Daily);
        if (productDataDailyList != null)
        {
            foreach (NProductData productData in productDataDailyList)
            {
                NAttendanceData.NAttendanceType attendType = NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct(productData);
                if (attendType != NAttendanceData.NAttendanceType.PackageDay7)
                    continue;

                UpdateProduct(productData);
            }
        }

		// Scans the grid's children in order for the first active row whose achievement instance
		// is Complete. Rows without data, without an instance, or in any other state are skipped,
		// and objScroll stays null when none match.
		GameObject objScroll = null;
		if( m_FrameReward.mGrid != null )
		{
			for( int i = 0; i < m_FrameReward.mGrid.transform.childCount; ++i )
			{
				GameObject obj = m_FrameReward.mGrid.transform.GetChild(i).gameObject;
				if( obj == null || obj.activeSelf == false )
					continue;

				NPackageAdvantureConditionGui conditionGui = obj.GetComponent<NPackageAdvantureConditionGui>();
				if( conditionGui == null || conditionGui.ArchiveData == null )					
					continue;

				NAchieveInven.AchieveInstance achieveInst = NAchieveInven.sm_Instance.FindAchieveInstances( conditionGui.ArchiveData.m_AchieveDataIndex );
				if( achieveInst == null )
					continue;

				if( achieveInst.State != NAchieveState.Complete )
					continue;

				objScroll = obj;
				break;
			}
		}

		// The view is reset first, and UpdateCOC then receives the chosen row or null.
		m_FrameReward.ResetPosition();
		m_FrameReward.UpdateCOC( objScroll );
    }

    /// <summary>
    /// A null product, a None selling state or an index other than m_Index returns before anything
    /// changes. If several products pass the filter, each one adds its own rows, and the last sets
    /// m_ProductData and the name.
    /// </summary>
    private	void	UpdateProduct(NProductData productData)
    {
        if (productData == null)
            return;

        if (productData.m_SellingState == NSellingState.None)
            return;

        if (productData.m_ProductIndex != m_Index)
        {
            return;
        }

        m_ProductData = productData;

        // Both sections are hidden first so that only the one matching the achieve type is shown
        // afterwards.
        if (m_ObjAdvanture != null)
        {
            m_ObjAdvanture.SetActive(false);
        }
        if (m_ObjLevel != null)
        {
            m_ObjLevel.SetActive(false);
        }

        UIButton targetBuyButton = null;
        UILabel targetPriceTx = null;
        UISprite targetJewelSp = null;

        NAchieveType achieveType = NShopPackageInven.sm_Instance.GetArchiveTypeFromProduct(productData);
        // Any type other than AdventurePackage or LevelPackage leaves both sections hidden and the
        // target controls null, so the button, price and jewel updates below are skipped.
        if (achieveType == NAchieveType.AdventurePackage)
        {
            if (m_ObjAdvanture != null)
            {
                m_ObjAdvanture.SetActive(true);
            }
            targetBuyButton = m_BtnBuy_Advanture;
            targetPriceTx = m_TxPrice_Advanture;
            targetJewelSp = m_spJewel_Advanture;
        
            if (m_TxAdvDesc != null)
            {
                m_TxAdvDesc.text = NUtil.Localize(productData.m_ProductDesc);
            }
            if (m_TxAdvDesc_Detail != null)
            {
                m_TxAdvDesc_Detail.text = NUtil.Localize(productData.m_ProductDetailDesc);
            }
        }
        else if (achieveType == NAchieveType.LevelPackage)
        {
            if (m_ObjLevel != null)
            {
                m_ObjLevel.SetActive(true);
            }
            targetBuyButton = m_BtnBuy_Level;
            targetPriceTx = m_TxPrice_Level;
            targetJewelSp = m_spJewel_Level;

            if (m_TxLvDesc != null)
            {
                m_TxLvDesc.text = NUtil.Localize(productData.m_ProductDesc);
            }
            if (m_TxLvDesc_Detail != null)
            {
                m_TxLvDesc_Detail.text = NUtil.Localize(productData.m_ProductDetailDesc);
            }
        }

        // isRealCash is true for every GetJewelPrice call below.
        bool isRealCash = true;
        // There are two paths, depending on whether cash product info exists for m_Index. In each
        // path, an existing product instance disables the button and shows the
        // Label_Purchase_Complete text.
        NetCashProductInfo netInfo = NShopInven.sm_Instance.FindCashProductInfo(m_Index);
        if (netInfo != null)
        {
            NProductInstance instance = NShopInven.sm_Instance.FindProductInst(m_Index);
            if (instance != null)
            {
                if (targetBuyButton != null)
                {
                    targetBuyButton.enabled = false;
                    targetBuyButton.SetState(UIButtonColor.State.Disabled, true);
                }

                if (targetPriceTx != null)
                {
                    // The price label is centred here because the jewel icon is hidden in this
                    // case.
                    targetPriceTx.transform.localPosition = Vector3.zero;
                    targetPriceTx.text = NUtil.Localize("Label_Purchase_Complete");
                }

                if (targetJewelSp != null)
                {
                    targetJewelSp.gameObject.SetActive(false);
                }
            }
            else
            {
                if (targetBuyButton != null)
                {
                    targetBuyButton.enabled = true;
                    targetBuyButton.SetState(UIButtonColor.State.Normal, true);
                }

                // With a positive jewel price, the icon is shown and the label is moved right by
                // half the icon width, e.g. a 40-unit-wide icon gives x = 20. Without the icon
                // sprite, the offset stays 0.
                if (productData.GetJewelPrice(isRealCash) > 0)
                {
                    float posX = 0.0f;
                    if (targetJewelSp != null)
                    {
                        targetJewelSp.gameObject.SetActive(true);
                        posX = targetJewelSp.localSize.x * 0.5f;
                    }

                    if (targetPriceTx)
                    {
                        Vector3 pos = targetPriceTx.transform.localPosition;
                        pos.x = posX;
                        targetPriceTx.transform.localPosition = pos;

                        targetPriceTx.text = NUtil.GetMoneyString(productData.GetJewelPrice(isRealCash).ToString());
                    }
                }
                else
                {
                    // With a jewel price of zero or less, the icon is hidden, the label is
                    // centred, and it shows the cash price string from the shop inventory.
                    if (targetJewelSp != null)
                    {
                        targetJewelSp.gameObject.SetActive(false);
                    }
                    if (targetPriceTx)
                    {
                        Vector3 pos = targetPriceTx.transform.localPosition;
                        pos.x = 0.0f;
                        targetPriceTx.transform.localPosition = pos;
                    }


                    if (targetPriceTx)
                    {
                        targetPriceTx.text = NShopInven.sm_Instance.GetCashPrice(m_Index);
                    }
                }
            }
        }
        else
        {
            // Without cash product info, the purchased case changes only the button and the label
            // text; the label position and the jewel icon stay as they were.
            NProductInstance instance = NShopInven.sm_Instance.FindProductInst(m_Index);
            if (instance != null)
            {
                if (targetBuyButton != null)
                {
                    targetBuyButton.enabled = false;
                    targetBuyButton.SetState(UIButtonColor.State.Disabled, true);
                }

                if (targetPriceTx != null)
                {
                    targetPriceTx.text = NUtil.Localize("Label_Purchase_Complete");
                }
            }
            else
            {
                if (targetBuyButton != null)
                {
                    targetBuyButton.enabled = true;
                    targetBuyButton.SetState(UIButtonColor.State.Normal, true);
                }

                // In this path the price text is the formatted Label_Purchase_Price string. When
                // the jewel price is not positive, the label text is not set here.
                if (productData.GetJewelPrice(isRealCash) > 0)
                {
                    float posX = 0.0f;
                    if (targetJewelSp != null)
                    {
                        targetJewelSp.gameObject.SetActive(true);
                        posX = targetJewelSp.localSize.x * 0.5f;
                    }

                    if (targetPriceTx)
                    {
                        Vector3 pos = targetPriceTx.transform.localPosition;
                        pos.x = posX;
                        targetPriceTx.transform.localPosition = pos;

                        targetPriceTx.text = string.Format(NUtil.Localize("Label_Purchase_Price"), NUtil.GetMoneyString(productData.GetJewelPrice(isRealCash).ToString()));
                    }
                }
            }
        }

        // One row is added per achievement index whose data is found; indices without data produce
        // no row.
        for (int i = 0; i < productData.m_AchieveList.Count; i++)
        {
            int achieveIndex = productData.m_AchieveList[i];

            NAchieveData achieveData = NDataManager.sm_Instance.FindAchieveDataMap(achieveIndex);

            if (achieveData != null)
            {
                // Each row's Init reads the root's Index, which Init set before any product was
                // processed.
                GameObject conditionObj = m_FrameReward.AddItemSelf();
                if (conditionObj == null)   
                    continue;

                conditionObj.SetActive(true);
                NPackageAdvantureConditionGui conditionGui = conditionObj.GetComponent<NPackageAdvantureConditionGui>();
                if (conditionGui != null)
                {
                    conditionGui.Init(achieveData);
                    // SetName has to follow Init, because Init blanks the name label.
                    conditionGui.SetName(NUtil.Localize(achieveData.m_NameNs));
                }

                UIRect uiRect = conditionObj.GetComponent<UIRect>();
                if (uiRect != null)
                {
                    // Both horizontal anchors are pointed at the scroll frame and applied once,
                    // then cleared with SetAnchor(null), so the row takes the frame's width but no
                    // longer follows it.
                    uiRect.leftAnchor.target = m_FrameReward.transform;
                    uiRect.rightAnchor.target = m_FrameReward.transform;
                    uiRect.ResetAnchors();
                    uiRect.UpdateAnchors();
                    uiRect.SetAnchor((Transform)null);
                }
            }
        }

        if (m_TxName != null)
        {
            // m_ProductData was just set to this product, so the name always matches the rows
            // built above.
            m_TxName.text = m_ProductData.GetProductNameNS();
        }

        if (m_PrefabProductContainer != null)
        {
            // The icon from an earlier product is destroyed before the new prefab is created in
            // the container.
            if (m_ObjProductIcon != null)
            {
                GameObject.Destroy(m_ObjProductIcon);
                m_ObjProductIcon = null;
            }

            if (productData != null)
            {
                m_ObjProductIcon = NManagerBase.sm_BaseInstance.CreateGui(productData.m_ProductPrefabPath, m_PrefabProductContainer, GameLoad.CachingType.Mortality_LoadStep);
            }
        }
    }

	public	void	UpdateGui()
	{

	}

    public void OnClick_Buy()
    {
        if (m_ProductData == null)
        {
            Debug.LogError("OnClick_Purchase::m_ProductData is null.");
            return;
        }

        // Only Selling and ApproachingSoldOut continue to the purchase dialog. SoldOut and Ready
        // each show a notice, and any other state returns without a message.
        if (m_ProductData.m_SellingState != NSellingState.Selling && m_ProductData.m_SellingState != NSellingState.ApproachingSoldOut)
        {
            if (m_ProductData.m_SellingState == NSellingState.SoldOut)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_SoldOut"));
            }
            else if (m_ProductData.m_SellingState == NSellingState.Ready)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Shop_Ready"));
            }
            return;
        }

        // A new product instance wraps the stored data for the dialog; the dialog is pushed only
        // while the package root exists.
        NProductInstance instace = new NProductInstance(m_ProductData);
        NPanelProductPurchaseGui purchaseGUI;
        GameObject gameObject;

        if (NSceneShopPackageRootGui.sm_Instance != null)
        {
            gameObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NPurchaseGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (gameObject != null)
            {
                purchaseGUI = gameObject.GetComponent<NPanelProductPurchaseGui>();
                if (purchaseGUI != null)
                {
                    purchaseGUI.InitProductPurchaseGui(instace, true);
                }
            }
        }
    }
}
