/*
 * Fills one costume tile in a costume list and routes its clicks. Assigning CostumeData while the
 * object is active starts UpdateCostumeObjGuiCo. After waiting for the end of the frame, it draws
 * the costume picture, name and effect labels. It then asks the costume inventory, product table
 * and shop inventory whether to show a buy button with ruby and diamond prices or a state label.
 * UpdateCostumeObjGuiByCardDataCo instead draws the card's own look with a null costume, and
 * clicks pass the costume, or index 0 when there is none, to the list, the preview player, the
 * purchase dialog or the costume-set scene.
 */
using UnityEngine;
using System.Collections;//Enumerator를 위해....
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class NCostumeObjGui : MonoBehaviour
{
	public UISprite m_SpCardPic;
	public UILabel m_TxCostumeName;

	public UILabel[] m_TxBuffList;

	public UISprite m_SpSelect;
	
	public UILabel m_lbState;

	public GameObject m_btnBuy;		// 구입버튼
	public UILabel m_PriceRuby;
	public UILabel m_PriceDia;

	/// <summary>
	/// Null stands for the card's own look: the card-data path sets it so, and the selection code
	/// then uses costume index 0 for this tile.
	/// </summary>
	protected NCostumeData m_CostumeData;
	
	//=================================================================================================
	
	public NCostumeData CostumeData
	{
		get { return m_CostumeData; }
		set
		{
			m_CostumeData = value;
			
			// While the object is inactive the setter only stores the value, because Unity cannot
			// start a coroutine on an inactive object, so the tile is not redrawn until it is
			// updated again.
			if (gameObject.activeSelf)
				StartCoroutine(UpdateCostumeObjGuiCo());
		}
	}
	
	// Use this for initialization
	void Start() 
	{	
	}
	
	//=================================================================================================
	//=================================================================================================
	// 특정코스튬이 없을경우(파견나가지않아도있는 코스튬이 있기에..) 사용한다.
	public IEnumerator UpdateCostumeObjGuiByCardDataCo(NCardData cardData)
	{
		// 한프레임쉬고 출력
		yield return new WaitForEndOfFrame();

		// Clearing the costume makes OnClick_Select and SetSelect fall back to index 0 for this
		// tile.
		m_CostumeData = null;

		if (cardData != null && m_SpCardPic != null)
		{
			m_SpCardPic.atlas = cardData.GetCardAtlas();
			m_SpCardPic.spriteName = cardData.GetCardSpriteName();
		}

		// 코스튬 이름
		if (m_TxCostumeName != null)
		{
			m_TxCostumeName.text = NUtil.Localize("COSTUME_Current");
		}

		// Every buff label is blanked, since a reused tile could otherwise still show another
		// costume's effects.
		if (m_TxBuffList != null)
		{
			for (int i = 0; i < m_TxBuffList.Length; ++i)
			{
				if (m_TxBuffList[i] != null)
				{
					m_TxBuffList[i].text = string.Empty;
				}
			}
		}

		if (m_btnBuy != null)
		{
			m_btnBuy.SetActive(false);
		}

		if (m_lbState != null)
		{
			m_lbState.gameObject.SetActive(false);
		}

		//-----------------------------------------------
		yield return null;
	}

	public IEnumerator UpdateCostumeObjGuiCo()
	{
		bool isVaild = true;
		// 한프레임쉬고 출력
		yield return new WaitForEndOfFrame();
		
		// The check runs after the frame wait, so a costume cleared in the meantime leaves the
		// tile as it was.
		if (m_CostumeData == null)
		{
			yield break;
		}

		if (m_CostumeData != null && m_SpCardPic != null)
		{
			m_SpCardPic.atlas = m_CostumeData.GetAtlas();
			m_SpCardPic.spriteName = m_CostumeData.GetSpriteName();
		}

		// 코스튬 이름
		if (m_TxCostumeName != null)
		{
			m_TxCostumeName.text = NUtil.Localize(m_CostumeData.m_CostumeName);
		}

		// 부여효과.
		List<NBuffData> buffList = m_CostumeData.BuffList;
		if (m_TxBuffList != null && buffList != null)
		{
			// Loops over the outfit's effects, stopping at the last label, so effects beyond
			// m_TxBuffList's length are not shown; labels past the effect
			// count keep their old text.
			for (int i = 0; i < buffList.Count && i < m_TxBuffList.Length; ++i)
			{
				NBuffData buff = buffList[i];
				if (m_TxBuffList[i] != null)
				{
					if (buff != null)
					{
						m_TxBuffList[i].text = buff.GetBuffTypeDesc(1.0f, 0, 0, 1);
					}
					else
					{
						m_TxBuffList[i].text = string.Empty;
					}
				}
			}
		}
		
		//----------------------------------------------------------
		// 상점 검사
		bool isExistCostum = false;
		if (NCostumeInven.sm_Instance != null)
		{
			isExistCostum = NCostumeInven.sm_Instance.ExistCostume(CostumeData);
		}

		NProductData costum_product = null;
		if (NDataManager.sm_Instance != null)
		{
			costum_product = NDataManager.sm_Instance.FindProductData(CostumeData.m_ProductId);
		}

		// Without a shop inventory the product counts as on sale, so an unowned costume still gets
		// a buy button.
		NSellingState sell_state = NSellingState.Selling;
		if (NShopInven.sm_Instance != null)
		{
			sell_state = NShopInven.sm_Instance.GetBuyProductState(costum_product);
		}
		// ApproachingSoldOut still counts as buyable; Ready, SoldOut and None do not.
		bool isSellState = (sell_state == NSellingState.Selling || sell_state == NSellingState.ApproachingSoldOut);

		if (m_btnBuy != null)
		{
			// 미보유, 구매가능 - Only 스킬카드보기만 전용 팝업 (구매가능물품)
			bool isVisibleBtnBuy = (isExistCostum == false) && (isSellState == isVaild);

			// isVaild stays true, so the button shows exactly when the costume is not owned and is
			// buyable; for example, an unowned costume whose product is Ready keeps the button
			// hidden.
			m_btnBuy.SetActive(isVisibleBtnBuy);
			if(isVisibleBtnBuy == true)
			{
				if (m_PriceRuby != null)
				{
					// A missing product shows a price of 0 rather than hiding the label.
					int productBasePrice = (costum_product != null) ? costum_product.GetJewelPrice(false) : 0;
					m_PriceRuby.text = NUtil.GetMoneyString(productBasePrice.ToString());
				}
				
				if (m_PriceDia != null)
				{
					int productBasePrice = (costum_product != null) ? costum_product.GetDiamondPrice(false) : 0;
					m_PriceDia.text = NUtil.GetMoneyString(productBasePrice.ToString());
				}
			}
		}

		if (m_lbState != null)
		{
			if (isExistCostum == true)
			{
				m_lbState.gameObject.SetActive(true);
				m_lbState.text = NUtil.Localize("Label_Purchase_Complete");
			}
			else
			{
				// For an unowned costume the label and the buy button are complementary: the label
				// appears only when the product is not buyable, and its text names the reason.
				m_lbState.gameObject.SetActive(!isSellState);

				string str_state = string.Empty;
				switch (sell_state)
				{
				case NSellingState.Selling: // 판매중
				case NSellingState.ApproachingSoldOut: break;// 매진임박(안옴)

				case NSellingState.Ready: // 판매기간까지 
					str_state = NUtil.Localize("Label_Shop_Ready");
					break;

				case NSellingState.SoldOut: // 판매기간경과(안옴)
				case NSellingState.None: // 처리대상아님																						
					str_state = NUtil.Localize("Label_Shop_SoldOut");
					break;
				}
				m_lbState.text = str_state;
			}
		}
		yield return null;
	}

	//-----------------------------------------------------------------------------------
	// NGUI
	public void OnClick_Select() // 선택
	{
		if (NSceneCostumeRootGui.sm_Instance != null &&
			NSceneCostumeRootGui.sm_Instance.m_CostumeListGui != null)
		{
			if (m_CostumeData != null)
			{
				// The list receives the costume index; a tile without costume data selects 0, the
				// card's own look.
				NSceneCostumeRootGui.sm_Instance.m_CostumeListGui.SelectCostume((uint)m_CostumeData.m_CostumeIndex);
			}
			else
			{
				NSceneCostumeRootGui.sm_Instance.m_CostumeListGui.SelectCostume(0);
			}
		}
	}
		
	public void SetSelect(bool select)
	{
		if (m_SpSelect != null)
		{
			m_SpSelect.gameObject.SetActive(select);
		}
		
		if (select == true && NCostumeManager.sm_Instance != null
			 && NCostumeManager.sm_Instance.m_DetailPlayer != null)
		{
			if (m_CostumeData != null)
			{
				// Only the local preview card instance is changed here; OnClick_ApplyCostume later
				// finds this tile through its visible select sprite and decides what to equip.
				NCostumeManager.sm_Instance.m_DetailPlayer.CardInst.BaseInfo.costume_index = (uint)m_CostumeData.m_CostumeIndex;
			}
			else
			{
				NCostumeManager.sm_Instance.m_DetailPlayer.CardInst.BaseInfo.costume_index = 0;
			}

			// The player is rebuilt from the changed instance before the detail coroutine
			// refreshes the view, so the preview wears the newly chosen costume.
			NCostumeManager.sm_Instance.m_DetailPlayer.BuildPlayer(NCostumeManager.sm_Instance.m_DetailPlayer.CardInst);
			NCostumeManager.sm_Instance.StartCoroutine(NCostumeManager.sm_Instance.UpdateDetailPlayerCo());
		}
	}

	public void OnClick_Buy()
	{
		NProductData costum_product = null;
		if (NDataManager.sm_Instance != null)
		{
			// The product is looked up again at click time, and any non-empty error message from
			// the shop inventory shows a notice instead of opening the purchase dialog.
			costum_product = NDataManager.sm_Instance.FindProductData(CostumeData.m_ProductId);
		}

		if (costum_product == null)
		{
			Debug.LogError("OnClick_Buy::costum_product is null.");
			return;
		}

		string error_message = string.Empty;
		if (NShopInven.sm_Instance != null)
		{
			error_message = NShopInven.sm_Instance.GetBuyProductErrorMessage(costum_product);
		}

		if (string.IsNullOrEmpty(error_message) == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), error_message);
			return;
		}

		if (NManagerBase.sm_BaseInstance != null)
		{
			string path = "bundle/gui/shop/NPurchaseV2GuiPreFab.prefab";

			NProductInstance productInst = new NProductInstance(costum_product);

			// The purchase dialog prefab is pushed and initialised with a new product instance
			// wrapping the costume's product.
			GameObject guiObj = NManagerBase.sm_BaseInstance.PushDialog(path, GameLoad.CachingType.Mortality_LoadStep);
			if (guiObj != null)
			{
				NPanelProductPurchaseGui panelProductGui = guiObj.GetComponent<NPanelProductPurchaseGui>();

				if (panelProductGui != null)
				{
					panelProductGui.InitProductPurchaseGui(productInst, true);
				}
			}
		}
	}

	public void OnClick_SelectSet() // 선택
	{
		//코스튬 장착
		//선택 만 해주고. 적용을 누를때 보낸다.
		if (NSceneCostumeSetRootGui.sm_Instance != null)	
		{
			NSceneCostumeSetRootGui.sm_Instance.SetSelectCostumData(CostumeData);
		}
	}
}
