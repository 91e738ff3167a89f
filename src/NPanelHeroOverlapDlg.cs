/*
 * Lists the deck cards whose data belongs to CardGroup in a scroll view. It takes the deck
 * inventory GUI's classified list and sorts it with that GUI's CardSort. If that GUI is absent, it
 * uses the troop deck card list in its given order. Each item gets its card, is flagged as opened
 * from a card selector, and receives its selected state from NCardTroopInven.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPanelHeroOverlapDlg : NAddScrollViewItem {
	public static NPanelHeroOverlapDlg sm_Instance = null;

	/// <summary>
	/// Only cards whose m_CardGroup equals this value are listed. Set CardGroup before Start, or
	/// call UpdateGui again after changing it.
	/// </summary>
	protected int						m_CardGroup = 0;
	public int CardGroup
	{
		get {return m_CardGroup;}
		set {m_CardGroup = value;}
	}
	
	protected void Awake()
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

	public void UpdateGui()
	{
		// Clears old items first, so calling UpdateGui again rebuilds the list instead of
		// appending to it.
		ClearScrollView();

		List<NCardInstance> cardInsts = null;

		if(NHeroDeckInvenGui.sm_Instance != null)
		{
			cardInsts = NHeroDeckInvenGui.sm_Instance.GetCardClassifyingList();
		}
		else
		{
			if(NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
			{
				cardInsts = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
			}
		}

		if(cardInsts != null)
		{
			// Sorts the list in place, and only when the deck inventory GUI exists. The fallback
			// list keeps its order.
			if(NHeroDeckInvenGui.sm_Instance != null)
				cardInsts.Sort(NHeroDeckInvenGui.sm_Instance.CardSort);

			for(int i=0; i<cardInsts.Count; ++i)
			{
				NCardInstance inst = cardInsts[i];
				if(inst == null || inst.CardData == null)
					continue;

				if(inst.CardData.m_CardGroup != m_CardGroup)
					continue;

				GameObject itemObj = AddItemSelf();

				if(itemObj != null)
				{	
					NUpdateCardInstInfo cardInstUpdater = itemObj.GetComponent<NUpdateCardInstInfo>();
					
					if(cardInstUpdater != null)
					{
						cardInstUpdater.Card_Inst = inst;
						cardInstUpdater.m_bFromCardSelector = true;
						if(NCardTroopInven.sm_Instance)
							cardInstUpdater.SetSelected(NCardTroopInven.sm_Instance.IsSelectedCard(inst.Card_Seq), false);
					}
				}
			}
		}

		// Resets the scroll position after every item has been added, so the view starts at the
		// top of the new list.
		ResetPosition();
	}
}
