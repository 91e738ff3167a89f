/*
 * Collects the heroes the player has picked for selling as a list of card guids, and keeps the
 * count label and the gold display in step with it. Picks come in through AddSellHeroInfo, or
 * through OnAddSelHeroInfo after the gold-full dialog. They leave through the remove and unselect
 * methods, which also clear the highlight on the matching deck inventory entries.
 * OnClick_StartHeroSell confirms with a dialog that calls StartCardSell by name. The sale itself
 * runs as a session coroutine limited to NConstantsCS.Restriction.HeroSellCount guids per call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NHeroSellInfoGui : NGuiBase 
{
	/// <summary>
	/// Guids of the heroes picked for sale; additions skip duplicates, so each guid appears only
	/// once.
	/// </summary>
	List<UInt64> m_SelectedHeroList;
	/// <summary>
	/// Holds the first batch when the selection exceeds the per-sale limit, and is rebuilt on each
	/// sale.
	/// </summary>
	List<UInt64> m_splitheroList;
	public static NHeroSellInfoGui sm_Instance = null;

	public UILabel m_sell_HeroMsg;
	public UILabel m_sell_count;
	public NNumberToNumber m_sell_gold;

	/// <summary>
	/// Card held back while the gold-full dialog is open, so that OnAddSelHeroInfo can add it
	/// afterwards.
	/// </summary>
	NCardInstance m_AddSellCard;

	private void Awake()
	{
		sm_Instance = this;

		m_SelectedHeroList = new List<ulong>();

		m_splitheroList = new List<ulong>();
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();

		UpdateCount();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;

		if(NCardTroopInven.sm_Instance != null)
		{
			// Leaving the panel also clears the troop inventory's selection list.
			NCardTroopInven.sm_Instance.ClearSelectionCardList();
		}
	}

	void UpdateCount()
	{
		if (m_sell_count != null)
		{
			m_sell_count.text = string.Format("{0}", m_SelectedHeroList.Count);
		}

		if (m_sell_gold != null)
		{
			m_sell_gold.Target = GetTotalSellPrice();
		}
	}

	// 영웅 판매정보 추가.
	public bool AddSellHeroInfo(NCardInstance card_inst, bool bSaleByBulk = false)
	{
		if (card_inst == null)
		{
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_SellSelectErr"), null);					
            return false;
		}

		if( !bSaleByBulk )
		{
			int userGold = (int)NUserInstance.sm_Instance.Gold;
			// The check compares the cards already picked, not counting card_inst, against
			// GOLD_CNT_MAX. With 900 gold, 100 already picked and a cap of 1000, the sum reaches
			// the cap, so the dialog opens instead. Bulk sales skip this check.
			if( userGold + TotalSellPrice() >= (int)NConstantsCS.WealthDefine.GOLD_CNT_MAX )
			{
				m_AddSellCard = card_inst;

				NSkipWealthDlg.OpenMessageBox( WealthType.Gold, this, "OnAddSelHeroInfo" );	//골드가 가득 찼습니다
	            return false;
	        }	
		}
		
		UInt64 heroSeq = System.Convert.ToUInt64(card_inst.CardGuid);

		if (!m_SelectedHeroList.Contains(heroSeq))
		{
			m_SelectedHeroList.Add(heroSeq);
		}

		UpdateCount();

		return true;
	}

	public void OnAddSelHeroInfo()
	{
		if( m_AddSellCard == null )
		{
			return;
		}
		else
		{
			UInt64 heroSeq = System.Convert.ToUInt64(m_AddSellCard.CardGuid);

			if (!m_SelectedHeroList.Contains(heroSeq))
			{
				m_SelectedHeroList.Add(heroSeq);
			}

			UpdateCount();

			NUpdateCardInstInfo newInfo = null;
			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				newInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGui(m_AddSellCard);
			}

			if (newInfo != null)
			{
				// Both the entry's flag and its visual state are set, so the deck shows the card
				// as picked.
				newInfo.Selected = true;
				newInfo.SetSelected(true, true); // instant
			}
		}
	}

	// 영웅 판매정보 전부 제거.
	public void RemoveAllSellHeroInfo()
	{
		for (int i = 0; i < m_SelectedHeroList.Count; ++i)
		{
			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NUpdateCardInstInfo deselectedInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid(m_SelectedHeroList[i]);

				if (deselectedInfo != null)
				{
					deselectedInfo.SetSelected(false, true); // instant
				}
			}
		}

		m_SelectedHeroList.Clear();
	}

	// 영웅 판매정보 제거.
	public void RemoveSellHeroInfo(UInt64 cardSeq)
	{
		if (NHeroDeckInvenGui.sm_Instance != null)
		{
			NUpdateCardInstInfo deselectedInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid(cardSeq);

			if (deselectedInfo != null)
			{
				deselectedInfo.SetSelected(false, true); // instant
			}
		}

		if (m_SelectedHeroList != null)
		{
			m_SelectedHeroList.Remove(cardSeq);
		}

		UpdateCount();
	}

	// 영웅 선택 여부.
	public bool IsSelectedCard(UInt64 heroSeq)
	{
		if (m_SelectedHeroList.Contains(heroSeq))
		{
			return true;
		}

		return false;
	}

	// 영웅 판매 시작.
	public void OnClick_StartHeroSell()
	{
		if (m_SelectedHeroList.Count == 0)
		{
			// 아예 판매 창조차 뜨지 않도록.
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellNoneHeroErr_Name"), NUtil.Localize("Message_Hero_SellNoneHeroErr"), null);
			return;
		}

		bool bHighGradeCheck = false;
		for (int i = 0; i < m_SelectedHeroList.Count; ++i)
		{
			NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(m_SelectedHeroList[i]);
			if (cardInst != null && cardInst.CardData != null)
			{
				// If any picked hero has an initial grade of 5 or more, a warning dialog is shown
				// instead of the price dialog.
				if(cardInst.CardData.m_InitGrade >= 5)
				{
					bHighGradeCheck = true;
				}
			}
		}

		if(bHighGradeCheck)
		{
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_0001"), this, "StartCardSell", null, string.Empty);
		}
		else
		{
			string subMsg = NUtil.Localize("Message_Hero_SellChk");
			NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("Message_Hero_SellChk_Name"), subMsg, NUtil.Localize("Label_Common_Sell"), WealthType.Gold, GetTotalSellPrice(), this, "StartCardSell");	        
		}
	}

	public void UnSelectedHeroListAll()
	{
		foreach(UInt64 heroSeq in m_SelectedHeroList)
		{
			if (NHeroDeckInvenGui.sm_Instance != null)
			{
				NUpdateCardInstInfo newInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid(heroSeq);

				if (newInfo != null)
				{
					if (newInfo.Selected == true)
					{
						newInfo.SetSelected(false, true);
					}
				}
			}
		}

		m_SelectedHeroList.Clear();
	}

	public override void OnClick_Close()
	{
		UnSelectedHeroListAll();

		base.OnClick_Close();
	}

	public void StartCardSell()
	{
		StartCoroutine(StartCardSellCo());
	}

	public IEnumerator StartCardSellCo()
	{
        NPopupMessageBoxScreenCover.OpenPopupMessageBox( NUtil.Localize("SystemMSG_WaitForServer"), true, false );        
        yield return new WaitForSeconds(1.0f);

		m_splitheroList.Clear();
		// Only the first HeroSellCount guids go into one call: with a limit of 20 and 45 picked,
		// guids 0 to 19 are sent. The coroutine runs on the session object, so it keeps running if
		// this panel closes.
		if(m_SelectedHeroList.Count > NConstantsCS.Restriction.HeroSellCount)
		{
			for(int index = 0;index < m_SelectedHeroList.Count;index++)
			{
				m_splitheroList.Add(m_SelectedHeroList[index]);
				if(m_splitheroList.Count >= NConstantsCS.Restriction.HeroSellCount)
				{					
					break;
				}
			}

			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardListSell(m_splitheroList));			
		}
		else
        {
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardListSell(m_SelectedHeroList));			
		}
    }

	int GetTotalSellPrice()
	{		
		int total_sell_price = TotalSellPrice();

		int sell_price = total_sell_price;
		int user_gold = (int)NUserInstance.sm_Instance.Gold;
		{
			NItemData itemData = NDataManager.sm_Instance.FindItemDataByType( NItemType.Gold );
			// The shown price is cut so that gold cannot pass the gold item's m_ItemCountMax. With
			// 950 gold, a raw price of 200 and a max of 1000, the overflow of 150 leaves 50. With
			// 1200 gold and a raw price of 100, the result drops to -200 and is clamped to 0.
			if(itemData != null && (user_gold + sell_price) > itemData.m_ItemCountMax)
			{
				total_sell_price -= ((user_gold + sell_price) - itemData.m_ItemCountMax);
			}		
		}

		return total_sell_price < 0 ? 0 : total_sell_price;
	}

	/// <summary>
	/// Sums each picked hero's sell price from its grade and enhance level. Guids no longer in the
	/// troop inventory, or without card data, are skipped. An empty selection or a missing
	/// inventory gives 0.
	/// </summary>
	public int TotalSellPrice()
	{
		int price = 0;
        foreach (UInt64 heroSeq in m_SelectedHeroList)
		{
			if (NCardTroopInven.sm_Instance != null)
			{
				NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(heroSeq);

				if (cardInst != null && cardInst.CardData != null)
				{
					price += NDataManager.GetPriceHeroSellGold(cardInst.GetCardGrade(), cardInst.GetCardEnhance());
				}
			}
		}
		
		return price;
	}

	public void OnClick_SelectGrade()
	{
		// Picking by grade always starts from an empty selection.
		UnSelectedHeroListAll();

		NHeroGradeSelectDlg.Mode = NHeroGradeSelectDlg.SelectMode.Sell;
		
		if(NHeroManager.sm_Instance != null)
		{
			NHeroManager.sm_Instance.PushDialog("bundle/gui/hero/NHeroGradeDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

	public bool IsEmptySelect()
	{
		return (m_SelectedHeroList.Count == 0 ? true : false);
	}
}
