/*
 * Shows one daily-attendance package from the shop's daily page and lets the player buy it or
 * claim its daily reward. Init finds the product by index, picks the control set for its
 * attendance type through GetControlType, and resets the buttons with InitButton. When attendance
 * info exists it then swaps Buy for Get and fills in the remaining days, progress out of seven and
 * the next step's reward. Update runs UpdateDay about once per second and UpdateTime every frame,
 * keeping the Get button and remaining-days text in step with the attendance info Init stored.
 * OnClick_Buy opens the purchase dialog and OnClick_Get sends the claim; both depend on Init
 * having found a product.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPackageRubyGui : MonoBehaviour
{
	public GameObject		m_ObjRuby;
	public GameObject       m_ObjGold;
    public GameObject       m_ObjExpGold;
    public GameObject       m_ObjAdApBuff;
	public UILabel			m_TxPackageDesc;
	public UILabel			m_TxRewardDesc;
	public UILabel			m_TxRewardCount;
	public UISlider			m_slRewardProgress;
    public UILabel          m_TxPolicy;
    public GameObject       m_PrefabProductContainer;
    /// <summary>
    /// Instance of the product's prefab created under m_PrefabProductContainer; Init destroys the
    /// previous one before creating a new one, so at most one icon exists at a time.
    /// </summary>
    private GameObject      m_ObjProductIcon = null;

    /// <summary>
    /// Product Init last matched; if several daily products share the index, the last one in the
    /// list wins because each match overwrites it.
    /// </summary>
    private NProductData	m_ProductData;
	/// <summary>
	/// Matched against m_ProductIndex and also used as the key for the shop's product instance and
	/// cash info lookups.
	/// </summary>
	private int				m_Index;

	// 출석 이벤트
	private NetAttendenceInfo m_NetAttendenceInfo = null;
	/// <summary>
	/// Seconds left until UpdateDay runs again; starting at zero makes the first Update call run it
	/// at once.
	/// </summary>
	private float m_LastUpdateTime = 0f;

	// Package Type Controls
	public List< NPackageRubyControlType > m_ControlTypeList = new List<NPackageRubyControlType>( );
    public int  Index{ get{return m_Index;} }

	/// <summary>
	/// Rebuilds the whole panel for the product with this index and registers this component as the
	/// package root's PackageRuvyGui.
	/// </summary>
	public void Init( int index )
	{
        NSceneShopPackageRootGui.sm_Instance.PackageRuvyGui	= this;
		m_Index		= index;
        
        if (NShopInven.sm_Instance != null && m_TxPolicy != null)
        {
            NShopInven.sm_Instance.UpdatePolicyGui(m_TxPolicy);
        }   

		// Only products of the daily shop page are searched; a null list leaves the panel
		// unchanged.
		List< NProductData > productList = NDataManager.sm_Instance.FindProductDataList( NShopPage.ShopPage_Daily );
		if( productList != null )
		{
			foreach( NProductData productData in productList )
			{
				if( productData == null )
					continue;

				if(productData.m_SellingState == NSellingState.SoldOut)
					continue;

				if( productData.m_ProductIndex != m_Index )
					continue;

				m_ProductData = productData;
				// Cleared here so UpdateTime and the Get checks see no leftover attendance info
				// when the lookup further down finds none for this product.
				m_NetAttendenceInfo = null;

				// Disable all
				if( m_ObjRuby != null )
					m_ObjRuby.SetActive( false );

                if (m_ObjGold != null)
                    m_ObjGold.SetActive(false);

                if (m_ObjExpGold != null )
                    m_ObjExpGold.SetActive( false );

                if( m_ObjAdApBuff != null)
                    m_ObjAdApBuff.SetActive( false );


				// May be null when m_ControlTypeList has too few entries for this type; the product
				// is then not drawn.
				NPackageRubyControlType controlType	= GetControlType( productData );
				if( controlType == null )
					continue;

				// Package Type Gui Setting
				switch( NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct( productData ) )
				{
				case NAttendanceData.NAttendanceType.DailyRuby:
					if( m_ObjRuby != null )
						m_ObjRuby.SetActive( true );
					break;

			    case NAttendanceData.NAttendanceType.DailyGold:
					if( m_ObjGold != null )
						m_ObjGold.SetActive( true );
					break;
                case NAttendanceData.NAttendanceType.DailyExpGoldBuff:
					if( m_ObjExpGold != null )
						m_ObjExpGold.SetActive( true );
					break;
                case NAttendanceData.NAttendanceType.DailyAdApBuff:
                    if (m_ObjAdApBuff != null)
                        m_ObjAdApBuff.SetActive(true);
                    break;
				}

				// Common Gui Setting
				m_TxRewardCount.text			= string.Format( "{0}/{1}", 0, 7 );
				if( controlType != null )
					controlType.m_TxCount.text	= string.Empty;
				m_TxRewardDesc.text				= string.Empty;

				// 버튼 초기화
				InitButton( productData );

                if (controlType.m_TxName != null)
                {
                    controlType.m_TxName.text       = NUtil.Localize(productData.GetProductNameNS());
                }
                if (controlType.m_TxDesc != null)
                {
                    controlType.m_TxDesc.text       = NUtil.Localize(productData.m_ProductDesc);
                }
                if (controlType.m_TxDesc_Detail != null)
                {
                    controlType.m_TxDesc_Detail.text   = NUtil.Localize(productData.m_ProductDetailDesc);
                }

                // 패키지 구매 후 최대 보상 가능 일자 수 정보
                int maxAttendence = NConstants.sm_Instance.GetDailyRubyDayMax();
				// The step count overrides the constant maximum when step data exists; UpdateTime
				// and OnClick_Get derive maxAttendence the same way, so they must be changed
				// together.
				NAttendanceData attendanceData = NDataManager.sm_Instance.FindAttendanceDataMap( ( uint )m_ProductData.m_Attendence );
				if( attendanceData != null )
				{
					if( attendanceData.m_Step != null )
						maxAttendence = attendanceData.m_Step.Count;

					// 누적 다이아 표시
					if( attendanceData.m_Bonus.ContainsKey( (ushort)7 ) )
					{
						int rewardCount	= 0;
						// Only the first reward of the day-7 bonus is read, and its text is shown
						// only when it goes to the diamond inventory.
						NRewardData.NRewardBase rewardBase = attendanceData.m_Bonus[ ( ushort )7 ].m_RewardData.m_Rewards[0];

						if(rewardBase.Reposit == NRewardReposit.DiamondInven)
						{
							rewardCount	= rewardBase.GetCount( NRewardData.NRewardBase.CountType.Min );
							m_TxRewardDesc.text	= string.Format( NUtil.Localize( "Product_Desc_Diamond_Bonus" ), rewardCount );
						}
					}
				}
						

				// 현재 진행되고 있는 패키지 이벤트의 진행 정보
				NProductInstance	productInst							= NShopInven.sm_Instance.FindProductInst( m_Index );
				NetCashProductInfo	netCashProductInfo					= NShopInven.sm_Instance.FindCashProductInfo( m_Index );

				// Attendance info is looked up only when the shop holds both an instance and cash
				// info for this index; otherwise the Buy state set by InitButton remains.
				if( productInst != null && netCashProductInfo != null )
				{
					m_NetAttendenceInfo		= NUserInstance.sm_Instance.FindAttendenceInfo( ( uint )m_ProductData.m_Attendence );

					if( m_NetAttendenceInfo != null )
					{
						controlType.m_BtnBuy.gameObject.SetActive(false);
						controlType.m_wgBtnGet.SetActive(true);
						
						if(m_NetAttendenceInfo.TodayRewarded)
						{
                            controlType.m_BtnGet.enabled = false;
                            controlType.m_BtnGet.SetState(UIButtonColor.State.Disabled, true);
						}
						else
						{
                            controlType.m_BtnGet.enabled = true;
                            controlType.m_BtnGet.SetState(UIButtonColor.State.Normal, true);
						}

                        // Days still claimable, counting today: with 7 steps and Day 3 this is 7 -
                        // 3 + 1 = 5 before today's claim and 7 - 3 = 4 after it.
                        int attendenceCount = 0;

                        if (m_NetAttendenceInfo.TodayRewarded)
                            attendenceCount = maxAttendence - m_NetAttendenceInfo.Day;
                        else
                            attendenceCount = maxAttendence - m_NetAttendenceInfo.Day + 1;

                        // Before the last day the count is shown; on the last day the text depends
                        // on whether today is claimed; past it the period-end text is shown.
                        if (m_NetAttendenceInfo.Day < maxAttendence)
						{
							controlType.m_TxRemainTime.text		= string.Format( NUtil.Localize( "FormatShopDaily_PeriodTime" ), attendenceCount );
						}
						else if( m_NetAttendenceInfo.Day == maxAttendence )
						{
							if( m_NetAttendenceInfo.TodayRewarded )
							{
								controlType.m_TxRemainTime.text		= NUtil.Localize( "FormatShopDaily_PeriodComplete" );
							}
							else
							{
								controlType.m_TxRemainTime.text		= string.Format( NUtil.Localize( "FormatShopDaily_PeriodTime" ), attendenceCount );
							}
						}
						else
						{
							controlType.m_TxRemainTime.text		= NUtil.Localize( "FormatShopDaily_PeriodEnd" );
						}

						// Progress and counter always use seven claims, not the step count; for
						// example 3 claims gives a slider value of about 0.43 and the text 3/7.
						m_slRewardProgress.value				= Mathf.Clamp( (float)m_NetAttendenceInfo.GetRewardedCnt / 7f, 0.0f, 1.0f );
                        m_TxRewardCount.text					= string.Format( "{0}/{1}", NUtil.GetMoneyString( m_NetAttendenceInfo.GetRewardedCnt.ToString() ), 7 );

						if( attendanceData != null )
						{
							// The step shown is the one to claim next: Attendence, plus one once
							// today is claimed, wrapping to 1 past the last step. With 7 steps,
							// Attendence 7 already claimed gives 8, which wraps to 1.
							ushort stepIndex		= ( ushort )m_NetAttendenceInfo.Attendence;

							if( m_NetAttendenceInfo.TodayRewarded )
								stepIndex			+= 1;

							if( stepIndex > attendanceData.m_Step.Count )
								stepIndex			= 1;


							if( attendanceData.m_Step.ContainsKey( stepIndex ) )
							{
								if( attendanceData.m_Step[ stepIndex ].m_RewardData.m_Rewards.Count > 0 )
								{
									
									NItemData			itemData			= null;
									int					rewardCount			= 0;

									NRewardData.NRewardBase rewardBase = attendanceData.m_Step[ stepIndex ].m_RewardData.m_Rewards[0];
									if( rewardBase != null )
									{
										if( rewardBase.Reposit == NRewardReposit.RubyInven ||
                                           rewardBase.Reposit == NRewardReposit.GoldInven )
										{
											itemData		= NConstants.GetWealthData( rewardBase.Reposit );
											rewardCount		= rewardBase.GetCount( NRewardData.NRewardBase.CountType.Min );


                                            // Ruby and gold sprites are set only while fewer than
                                            // seven rewards are counted; from then on the bonus
                                            // block below sets the diamond sprite instead.
                                            if (IsRewardDiamon() == false)
                                            {
                                                if (rewardBase.Reposit == NRewardReposit.RubyInven)
                                                {
                                                    controlType.m_SpRewardImage.spriteName = "jewel";
                                                }
                                                else if (rewardBase.Reposit == NRewardReposit.GoldInven)
                                                {
                                                    controlType.m_SpRewardImage.spriteName = "gold";
                                                }
                                            }
 											controlType.m_TxCount.text = string.Format(NUtil.Localize("Event_Package_Get"), NUtil.GetMoneyString(rewardCount.ToString()));                                       
                                        }
                                        else
                                        {
                                            rewardCount = rewardBase.GetCount(NRewardData.NRewardBase.CountType.Min);
                                            // A count above one shows the amount; a single item
                                            // shows the plain receipt label instead.
                                            if (rewardCount > 1)
                                            {
                                                controlType.m_TxCount.text = string.Format(NUtil.Localize("Event_Package_Get"), NUtil.GetMoneyString(rewardCount.ToString()));
                                            }
                                            else
                                            {
                                                controlType.m_TxCount.text = NUtil.Localize("Label_Receipt");
                                            }
                                        }
                                    }


								}
							}
							else
							{
								// 만료
								controlType.m_BtnBuy.gameObject.SetActive(false);
								// No data for the computed step, so Get is shown but disabled.
								controlType.m_wgBtnGet.SetActive(true);

			                    controlType.m_BtnGet.enabled = false;
			                    controlType.m_BtnGet.SetState(UIButtonColor.State.Disabled, true);
							}


							//다이아
							if( attendanceData.m_Bonus.ContainsKey( (ushort)7 ) )
							{
									NItemData			itemData			= null;
									int					rewardCount			= 0;
									NRewardData.NRewardBase		rewardBase			= attendanceData.m_Bonus[ ( ushort )7 ].m_RewardData.m_Rewards[0];

                                    if (rewardBase.Reposit == NRewardReposit.DiamondInven)
									{
										itemData		= NConstants.GetWealthData( rewardBase.Reposit );
										rewardCount		= rewardBase.GetCount( NRewardData.NRewardBase.CountType.Min );

                                        // Once seven claims are counted, Get is re-enabled even if
                                        // today was already claimed, matching the exception in
                                        // OnClick_Get.
                                        if (IsRewardDiamon() == true)
                                        {
                                            controlType.m_SpRewardImage.spriteName = "diamond";
											controlType.m_TxCount.text = string.Format(NUtil.Localize("Event_Package_Get"), NUtil.GetMoneyString(rewardCount.ToString()));

											controlType.m_BtnBuy.gameObject.SetActive(false);
											controlType.m_wgBtnGet.SetActive(true);

                                            controlType.m_BtnGet.enabled = true;
                                            controlType.m_BtnGet.SetState(UIButtonColor.State.Normal, true);
                                        }
									}
							}
						}
					}
				}

				if( m_PrefabProductContainer != null )
				{
					//Destroy existing item_icon
					if( m_ObjProductIcon != null )
					{
						// Destroy takes effect at the end of the frame; clearing the field right
						// away stops a second Init in the same frame from destroying it again.
						Destroy( m_ObjProductIcon );
						m_ObjProductIcon = null;
					}

					//create new item_icon
					if( productData != null )
						m_ObjProductIcon = NManagerBase.sm_BaseInstance.CreateGui( productData.m_ProductPrefabPath, m_PrefabProductContainer, GameLoad.CachingType.Mortality_LoadStep );
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the attendance type to a fixed slot of m_ControlTypeList: DailyRuby 0, DailyGold 1,
	/// DailyExpGoldBuff 2, DailyAdApBuff 3. Any other type, or a list too short for the slot, gives
	/// null.
	/// </summary>
	private NPackageRubyControlType GetControlType( NProductData productData )
	{
		NPackageRubyControlType controlType		= null;

		switch( NShopPackageInven.sm_Instance.GetAttenceTypeFromProduct( productData ) )
		{
		case NAttendanceData.NAttendanceType.DailyRuby:
			if( m_ControlTypeList.Count > 0 )
				controlType = m_ControlTypeList[0];
			break;

	    case NAttendanceData.NAttendanceType.DailyGold:
			if( m_ControlTypeList.Count > 1 )
				controlType	= m_ControlTypeList[1];
			break;

		case NAttendanceData.NAttendanceType.DailyExpGoldBuff:
			if( m_ControlTypeList.Count > 2 )
				controlType	= m_ControlTypeList[2];
			break;

        case NAttendanceData.NAttendanceType.DailyAdApBuff:
            if( m_ControlTypeList.Count > 3 )
                controlType = m_ControlTypeList[3];
            break;
        }

		return controlType;
	}

    /// <summary>
    /// Puts the control set into the not-yet-bought state: Buy shown and enabled, Get hidden,
    /// progress zero, and the price label filled from the jewel price or the cash price. Returns
    /// early when GetControlType gives null.
    /// </summary>
    private void InitButton(NProductData productData)
    {
        NPackageRubyControlType packageRubyControlType = GetControlType(productData);
        if (packageRubyControlType == null)
        {
            return;
        }

        packageRubyControlType.m_BtnBuy.gameObject.SetActive(true);
        packageRubyControlType.m_wgBtnGet.SetActive(false);


        packageRubyControlType.m_BtnBuy.enabled = true;
        packageRubyControlType.m_BtnBuy.SetState(UIButtonColor.State.Normal, true);

        m_slRewardProgress.value = 0.0f;
        m_TxRewardCount.text = string.Format("{0}/{1}", 0, 7);

        // 다이아 
        if (productData.GetJewelPrice(true) > 0)
        {
            float fIconOffset = 0;
            if (packageRubyControlType.m_spPriceIcon != null)
            {
                packageRubyControlType.m_spPriceIcon.gameObject.SetActive(true);
                // The price text is moved right by half the icon width; for example a 40-wide icon
                // puts the text at x 20.
                fIconOffset = packageRubyControlType.m_spPriceIcon.localSize.x * 0.5f;
            }
            if (packageRubyControlType.m_TxPrice)
            {
                Vector3 vTxPos = packageRubyControlType.m_TxPrice.transform.localPosition;
                vTxPos.x = fIconOffset;
                packageRubyControlType.m_TxPrice.transform.localPosition = vTxPos;
                packageRubyControlType.m_TxPrice.text = string.Format(NUtil.Localize("Label_Purchase_Price"), NUtil.GetMoneyString(productData.GetJewelPrice(true).ToString()));
            }
        }

        // 현금 표시일 경우만....
        else
        {
            if (packageRubyControlType.m_spPriceIcon != null)
            {
                packageRubyControlType.m_spPriceIcon.gameObject.SetActive(false);
            }

            if (packageRubyControlType.m_TxPrice)
            {
                Vector3 vTxPos = packageRubyControlType.m_TxPrice.transform.localPosition;
                // Reset to zero so an offset left over from a jewel-priced product does not
                // remain.
                vTxPos.x = 0;
                packageRubyControlType.m_TxPrice.transform.localPosition = vTxPos;
            }

            // The cash price string comes from the shop inventory by product index, not from the
            // product data.
            if (packageRubyControlType.m_TxPrice)
                packageRubyControlType.m_TxPrice.text = NShopInven.sm_Instance.GetCashPrice(productData.m_ProductIndex);
        }

    }

    /// <summary>
    /// m_LastUpdateTime counts down by NUtil.UnscaledDeltaTime and is refilled to one second each
    /// time UpdateDay runs, while UpdateTime runs every frame.
    /// </summary>
    private void Update()
	{
		if( m_LastUpdateTime <= 0.0f )
		{
			m_LastUpdateTime	= 1.0f;
			UpdateDay();

		}
		m_LastUpdateTime		-= NUtil.UnscaledDeltaTime();
		UpdateTime();
	}

	/// <summary>
	/// Refreshes the login time and, when the package inventory flags a day change, records this
	/// product as the tab to return to, then asks the inventory to process attendance.
	/// </summary>
	private void UpdateDay()
	{
		if(NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.UpdateChangeLoginTime();
		}

		if( NShopPackageInven.sm_Instance != null && NShopPackageInven.sm_Instance.DirtyDay )
		{
			if(m_ProductData != null)
			{
				// TabIndex 변경
				NShopPackageInven.sm_Instance.LastTabIndex = m_ProductData.m_ProductIndex;
			}
		}

		NShopPackageInven.sm_Instance.ProcessAttendenceUpdate();
	}

	/// <summary>
	/// Does nothing until Init has stored attendance info. Applies the state to every control set
	/// in the list, not just the one for this product.
	/// </summary>
	private void UpdateTime()
	{
		if( m_NetAttendenceInfo != null )
		{
			int maxAttendence = NConstants.sm_Instance.GetDailyRubyDayMax();
			NAttendanceData attendanceData = NDataManager.sm_Instance.FindAttendanceDataMap( ( uint )m_ProductData.m_Attendence );
			if( attendanceData != null )
			{
				if( attendanceData.m_Step != null )
					maxAttendence = attendanceData.m_Step.Count;
			}

            int attendenceCount = 0;

            if (m_NetAttendenceInfo.TodayRewarded)
                attendenceCount = maxAttendence - m_NetAttendenceInfo.Day;
            else
                attendenceCount = maxAttendence - m_NetAttendenceInfo.Day + 1;

            if (IsRewardDiamon() == false)
            {
                // 상세페이지 구독 갱신
                for (int nIdx = 0; nIdx < m_ControlTypeList.Count; nIdx++)
                {
                    NPackageRubyControlType vControlType = m_ControlTypeList[nIdx];
                    if (vControlType == null)
                        continue;

                    if (m_NetAttendenceInfo.TodayRewarded == true)
                    {
                        vControlType.m_BtnGet.enabled = false;
                        vControlType.m_BtnGet.SetState(UIButtonColor.State.Disabled, true);
                    }
                    else
                    {
                        vControlType.m_BtnGet.enabled = true;
                        vControlType.m_BtnGet.SetState(UIButtonColor.State.Normal, true);
                    }


                    // 상세페이지 갱신
                    if (m_NetAttendenceInfo.Day < maxAttendence)
                    {
                        vControlType.m_TxRemainTime.text = string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), attendenceCount);
                    }
                    else if (m_NetAttendenceInfo.Day == maxAttendence)
                    {
                        if (m_NetAttendenceInfo.TodayRewarded)
                        {
                            vControlType.m_TxRemainTime.text = NUtil.Localize("FormatShopDaily_PeriodComplete");
                        }
                        else
                        {
                            // On the last unclaimed day this pass writes max minus Day, which is
                            // zero; the block below then overwrites it with attendenceCount, which
                            // is one.
                            vControlType.m_TxRemainTime.text = string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"),(maxAttendence - m_NetAttendenceInfo.Day));
                        }
                    }
                    else
                    {
                        vControlType.m_TxRemainTime.text = NUtil.Localize("FormatShopDaily_PeriodEnd");
                    }
                }

                
            }



            // 패키지 진행상황 데이터 갱신
            if ( m_NetAttendenceInfo.Day >= maxAttendence )
            {
			    for( int nIdx = 0; nIdx < m_ControlTypeList.Count; nIdx++ )
			    {
				    NPackageRubyControlType vControlType = m_ControlTypeList[nIdx];
				    if( vControlType == null )
					    continue;

                    // 만료 지났음
                    if (m_NetAttendenceInfo.Day > maxAttendence)
                    {
                        if (vControlType.m_BtnGet.enabled == true)
                        {
                            vControlType.m_BtnGet.enabled = false;
                            vControlType.m_BtnGet.SetState(UIButtonColor.State.Disabled, true);
                        }
                    }
                    else if (m_NetAttendenceInfo.Day == maxAttendence)
                    {
                        // 만료 전
                        if (m_NetAttendenceInfo.TodayRewarded)
                        {
                            vControlType.m_TxRemainTime.text = NUtil.Localize("FormatShopDaily_PeriodComplete");
                        }
                        else
                        {

                            vControlType.m_TxRemainTime.text = string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), attendenceCount);
                        }
                    }
                    else
                    {
                        vControlType.m_TxRemainTime.text = NUtil.Localize("FormatShopDaily_PeriodEnd");
                    }
                }
            } // m_NetAttendenceInfo.Day >= maxAttendence 

        }

	}

    public void UpdateGui()
    {
    }

    /// <summary>
    /// Opens the purchase dialog with a new product instance for selling states; sold-out and ready
    /// states show a message, and any other state does nothing. No dialog opens when the package
    /// root scene instance is absent.
    /// </summary>
    public void OnClick_Buy()
    {
        if (m_ProductData == null)
        {
            Debug.LogError("OnClick_Purchase::m_ProductData is null.");
            return;
        }

        if (m_ProductData.m_SellingState == NSellingState.Selling || m_ProductData.m_SellingState == NSellingState.ApproachingSoldOut)
        {
	        NProductInstance pProductInstance = new NProductInstance(m_ProductData);

            if (NSceneShopPackageRootGui.sm_Instance != null)
            {
				var obj		= NManagerBase.sm_BaseInstance.PushDialog( "bundle/gui/shop/NPurchaseGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep );
				if( obj != null )
				{
					NPanelProductPurchaseGui	productPurchaseGui	= obj.GetComponent< NPanelProductPurchaseGui >( );
					if( productPurchaseGui != null )
					{
						productPurchaseGui.InitProductPurchaseGui( pProductInstance, true );
					}
				}
			}
        }
        else if( m_ProductData.m_SellingState == NSellingState.SoldOut )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "Message_Shop_SoldOut" ) );
		}
		else if( m_ProductData.m_SellingState == NSellingState.Ready )
		{
			NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize( "Message_Shop_Ready" ) );
		}
	}

    /// <summary>
    /// True once seven or more rewards are counted. Reads m_NetAttendenceInfo without a check, so
    /// it must be set; every caller here checks it first.
    /// </summary>
    private bool IsRewardDiamon()
    {
        if (m_NetAttendenceInfo.GetRewardedCnt >= 7 )
            return true;

        return false;
    }

	/// <summary>
	/// The claim is sent only while today is unclaimed, or the diamond bonus is due after 7
	/// claims, and Day has not passed the step count; on the last day it is still allowed.
	/// </summary>
	public void OnClick_Get()
	{
		// Same derivation of maxAttendence as in Init and UpdateTime.
		int maxAttendence = NConstants.sm_Instance.GetDailyRubyDayMax();
		NAttendanceData attendanceData = NDataManager.sm_Instance.FindAttendanceDataMap( ( uint )m_ProductData.m_Attendence );
		if( attendanceData != null )
		{
			if( attendanceData.m_Step != null )
				maxAttendence = attendanceData.m_Step.Count;
		}

		if( m_NetAttendenceInfo != null )
		{
			// 오늘 보상 받았으면 수령불가, except for the diamond bonus after 7 claims
			if( m_NetAttendenceInfo.TodayRewarded && IsRewardDiamon() == false )
				return;

			// 만기되었으면 수령불가
			if( m_NetAttendenceInfo.Day > maxAttendence )
				return;

			// The claim is sent by the session coroutine run on this component, keyed by the
			// attendance index.
			StartCoroutine( NSession.sm_Session.Process_AttendenceCheck( m_NetAttendenceInfo.AttendenceIndex ) );
		}
	}
}
