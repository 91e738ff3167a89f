/*
 * Builds and maintains the hero card inventory grid. It reads the player's deck card list from
 * NCardTroopInven and drops cards that match the configured exception and selection filters. The
 * remaining cards are split into five buckets, each bucket is sorted with CardSort, and one grid
 * item is added per card in bucket order. Screens set the filters through the setters before
 * calling UpdateGui or UpdateHeroDeckInvenBySession, and the two top-sort flags are cleared after
 * every rebuild. When card overlap is on, only one card per card group is listed, with a count of
 * its extra copies. The same instance also handles single-card updates and removals, bulk
 * grade-based sell or decomposition selection, inventory extension pricing and the panel's fade
 * tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSort;


public class NHeroDeckInvenGui : NAddScrollViewItem
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so only the most recently awakened instance is
	/// reachable and callers must null-check it.
	/// </summary>
	public static  NHeroDeckInvenGui sm_Instance = null ;
	public  UILabel m_lbEmptyMessage;
	public  UILabel m_txTitle;
	public  UILabel m_txHeroCounter;
	public  UILabel m_txHeroCounterMax;
	public	UIButton	m_BtnExtend;
	public  UIPopupList	m_PopupSort;
	public  GameObject  m_ToggleParent;
	public  UIToggle    m_ToggleHighLow;
	public  GameObject  m_HeroSellPrefab;
	public 	GameObject	m_SellButton;
	public	GameObject	m_spSelectBox;
	public	GameObject	m_HeroDecompositionPrefab;
	public 	GameObject	m_DecompositionButton;
	/// <summary>
	/// Two NPlayer objects that CardSort reuses to compute full stat totals for the pair of cards
	/// being compared; when either is unassigned, the cards' initial stats are compared instead.
	/// </summary>
	public  NPlayer m_ComparePlayerA;
	public  NPlayer m_ComparePlayerB;
	/// <summary>
	/// Indicator objects shown or hidden by UpdateToggle_CardOverlap to mirror
	/// NConfigManager.CardOverlap.
	/// </summary>
	public		GameObject	m_UICardOverlapOpenObj;
	public		GameObject	m_UICardOverlapCloseObj;
	public		UIToggle	m_TgCardoverlap;
	/// <summary>
	/// Fade tween driven by ShowHeroDeckInvenGui.
	/// </summary>
	public		TweenAlpha	m_TwAlpha;

	/// <summary>
	/// Guid at which the select box was last placed; ShowSelectBox uses it to skip work when asked
	/// to show the same card again.
	/// </summary>
	protected string m_lastSelectGuid = null;
	[HideInInspector]
	private List<string> m_CardInvenSortName = new List<string>();

	/// <summary>
	/// Sort types last passed to SetPoupList. The popup holds only their display strings, so
	/// UpdateHeroDeckInvenBySession maps the popup value back to a type by comparing strings
	/// against this array.
	/// </summary>
	protected SortType[] m_SortTypes = null;
	/// <summary>
	/// Current ordering key for CardSort. Elemental is also the only sort under which troop and
	/// dispatched cards get their own buckets.
	/// </summary>
	protected SortType m_SelectSort = SortType.Elemental;

	[HideInInspector]
    public static bool m_IsLow = false;
    [HideInInspector]
	public bool m_Equip = true;

	/// <summary>
	/// Both top-sort flags are read during classification and then reset to false by
	/// UpdateHeroDeckInvenBySession. A caller must set them again before every rebuild that should
	/// pull new or enhance-amp cards to the front.
	/// </summary>
	protected bool m_bFirstNewTopSort = false;
	protected bool m_bFirstEnhanceAmpTopSort = false;

	/// <summary>
	/// Exception flags: each true value hides cards with that property in both GetCardClassifying
	/// and GetCardClassifyingList; all start false, so nothing is hidden by default.
	/// </summary>
	protected bool m_ExceptionTroop = false;
	protected bool m_ExceptMasterCard = false;
	protected bool m_ExceptSendGuild = false;
	protected bool m_ExceptSendTraining = false;
	protected bool m_ExceptMercenary = false;
	protected bool m_ExceptLockCard = false;
	protected bool m_ExceptPeriod  = false;
	protected bool m_ExceptEndPeriod = false;
	protected bool m_ExceptMaxGrade = false;
	protected bool m_ExceptionMaxLevel = false;
	/// <summary>
	/// Cards with Level below this are hidden; with the default 0, only a negative level would be
	/// hidden.
	/// </summary>
	protected int m_ExceptUnderLevel = 0;
	protected string m_ExceptCardGuid = string.Empty;
	protected List<NCardClass> m_ExceptCardClass = new List<NCardClass>();
	/// <summary>
	/// When non-empty, only cards whose m_CardIndex is in this list pass the filters.
	/// </summary>
	protected List<uint>	m_SelectCardIndexs = new List<uint>();
	// 그룹 체크 리스트 검색 대신 해당 값 검색으로 변경 2190
	protected bool m_SelectGroupCheck = true;
	/// <summary>
	/// When non-empty and m_SelectGroupCheck is true, only cards of these groups pass the filters.
	/// </summary>
	protected List<int> m_SelectCardGroups = new List<int>();
	/// <summary>
	/// 0 means any grade, and a positive value keeps only that grade; m_SelectCardEnhance works the
	/// same way for enhance.
	/// </summary>
	protected int	m_SelectCardGrade = 0;
	protected int	m_SelectCardEnhance = 0;
	// 스테이지의 히어로일 경우 특정 이벤트에서 업데이트 처리를 막아둔다.
	public bool m_bStageHeroUpdate = false;



	void Awake()
	{
		// The last instance to wake becomes the shared one.
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		// Sell and decomposition buttons are shown or hidden for the current stage before anything
		// else.
		UpdateInvenoGui();
		if (m_spSelectBox)
			m_spSelectBox.SetActive(false);

		// 스테이지의 히어로일 경우 기존의 토글, 팝업 리스트의 UI의 설정값을 기본으로 설정해준다.
		if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Hero)
		{
			// 스테이지의 히어로일경우
			m_bStageHeroUpdate = true;

			// Restoring the saved direction and sort into the UI lets the first rebuild read the
			// persisted choices. UpdateHeroDeckInvenBySession writes them back while in this
			// stage, and setting m_bStageHeroUpdate above is what lets that rebuild run at all.
			if (m_ToggleHighLow != null)
				m_ToggleHighLow.value = NConfigManager.HeroHighLow;

			// The saved sort type is used only when its name is in the popup's items.
			string savedSort = SortTool.GetSortString((SortType)NConfigManager.HeroPopSort);
			if (m_PopupSort != null && m_PopupSort.items.Contains(savedSort))
				m_PopupSort.value = savedSort;
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Clearing the shared selection list means a later inventory view starts with no cards
		// marked selected.
		sm_Instance = null;
		if ( NCardTroopInven.sm_Instance != null )
		{
			NCardTroopInven.sm_Instance.ClearSelectionCardList();
		}
	}

	/// <summary>
	/// Replaces the popup items with the display names of array, skipping types whose name is
	/// empty, and selects the first listed name. For example, with [X, Y, Z] where X has no name,
	/// the popup lists Y and Z and Y is selected. A null array or missing popup changes nothing; an
	/// empty array clears the popup but keeps the old name list.
	/// </summary>
	public void SetPoupList(SortType[] array)
	{
		if (m_PopupSort == null || array == null)
			return;

		m_SortTypes = array;
		m_PopupSort.Clear();
		if (array.Length > 0)
		{
			int nCheckDefaultSortInplex = -1;
			m_CardInvenSortName.Clear();
			for (int i = 0; i < array.Length; ++i)
			{
				// 정렬은 타입으로 하고 해당 정렬이 필요할때 문자열을 가져와서 사용한다. 이유는 현재 기준으로 중간중간 기획적으로 정렬이 빠지기 때문에
				string strSortName = GameSort.SortTool.GetSortString(array[i]);
				if (string.IsNullOrEmpty(strSortName))
					continue;

				// Records the position of the first accepted name; it is taken just before that
				// name is added.
				if (nCheckDefaultSortInplex < 0)
					nCheckDefaultSortInplex = m_CardInvenSortName.Count;

				m_CardInvenSortName.Add( strSortName );
				m_PopupSort.AddItem(strSortName);
			}

			string strSetDefaultSort = string.Empty;
			if (nCheckDefaultSortInplex >= 0 && m_CardInvenSortName.Count > nCheckDefaultSortInplex)
				strSetDefaultSort = m_CardInvenSortName[nCheckDefaultSortInplex];

			if (!string.IsNullOrEmpty(strSetDefaultSort))
				m_PopupSort.Set(strSetDefaultSort, true);
		}
	}

	/// <summary>
	/// Returns the card item at position index, counting only active children that carry
	/// NUpdateCardInstInfo. For children [active, inactive, active, active], index 2 returns the
	/// fourth child. Returns null when index is past the last counted card.
	/// </summary>
	public NUpdateCardInstInfo FindCharCardGuiByArrayIndex(int index = 0)
	{
		if (mGrid == null)
			return null;

		int currentIndex = 0;
		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			if (child == null)
				continue;

			if (child.gameObject.activeInHierarchy == false)
				continue;

			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui == null)
				continue;

			if (currentIndex == index)
				return cardGui;
		
			++currentIndex;
		}
		
		return null;
	}

	/// <summary>
	/// Linear search by Card_Seq; returns the first matching grid item, or null.
	/// </summary>
	public NUpdateCardInstInfo FindCharCardGui(ulong cardSeq)
	{
		if (mGrid == null)
			return null;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui != null && cardGui.Card_Inst.Card_Seq == cardSeq)
			{
				return cardGui;
			}
		}

		return null;
	}

	/// <summary>
	/// Same search as the ulong overload, using the Card_Seq of cardInst.
	/// </summary>
	public NUpdateCardInstInfo FindCharCardGui(NCardInstance cardInst)
	{
		if (mGrid == null)
			return null;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui != null && cardGui.Card_Inst.Card_Seq == cardInst.Card_Seq)
			{
				return cardGui;
			}
		}

		return null;
	}

	public NUpdateCardInstInfo FindCharCardGuiByIndex(int cardIndex)
	{
		if (mGrid == null)
			return null;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui != null && cardGui.Card_Inst != null && cardGui.Card_Inst.m_CardData != null && cardGui.Card_Inst.m_CardData.m_CardIndex == cardIndex)
			{
				return cardGui;
			}
		}

		return null;
	}

	/// <summary>
	/// Converts each item's CardGuid to ulong and compares it numerically with guid.
	/// </summary>
	public NUpdateCardInstInfo FindCharCardGuiByGuid(ulong guid)
	{
		if (mGrid == null)
			return null;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui != null && cardGui.Card_Inst != null)
			{
				ulong itemGuid = System.Convert.ToUInt64(cardGui.Card_Inst.CardGuid);
				if (itemGuid == guid)
				{
					return cardGui;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first item of the group in grid order; with overlap on, that is the group's
	/// single listed card.
	/// </summary>
	public NUpdateCardInstInfo FindCharCardGuiByGroup(int cardGroup)
	{
		if (mGrid == null)
			return null;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui != null && cardGui.Card_Inst != null && cardGui.Card_Inst.m_CardData!= null && cardGui.Card_Inst.m_CardData.m_CardGroup == cardGroup)
			{
				return cardGui;
			}
		}
		return null;
	}

	/// <summary>
	/// Starts the update coroutine of the first item whose m_CardGuid equals cardguid; does nothing
	/// when no item matches.
	/// </summary>
	public void UpdateCharCardGui(string cardguid)
	{
		if (mGrid == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui == null || cardGui.Card_Inst == null)
				continue;

			if (cardGui.Card_Inst.m_CardGuid == cardguid)
			{
				cardGui.StartUpdateByCardInstCo();
				return;
			}
		}
	}

	public NUpdateCardInstInfo FindCharCardGui(string cardguid)
	{
		if (mGrid == null)
			return null;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui == null || cardGui.Card_Inst == null)
				continue;

			if (cardGui.Card_Inst.m_CardGuid == cardguid)
			{
				return cardGui;
			}
		}
		return null;
	}

	public void UpdateGui()
	{
		// StartCoroutine runs UpdateGuiCo up to its first yield at once, and there is none before
		// the rebuild, so the rebuild happens within this call.
		StartCoroutine(UpdateGuiCo());
	}

	private IEnumerator UpdateGuiCo()
	{
		if (NDataManager.sm_Instance == null)
			yield break;

		UpdateHeroDeckInven();
	}

	// 그 Session 처리로 인하여 Virtual로 설정해둔다.
	public virtual void UpdateHeroDeckInven()
	{
		// When the troop inventory is marked dirty, the session reloads card inventory info
		// instead of rebuilding from stale data; otherwise the grid is rebuilt now. Requires
		// NCardTroopInven.sm_Instance to exist.
		if (NCardTroopInven.sm_Instance.DirtyFlag)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardInvenInfo());
		else
			UpdateHeroDeckInvenBySession();
	}

	/// <summary>
	/// Returns the live Card_Seq selection list owned by NCardTroopInven, or null when it is
	/// absent; AddCardGui treats null as nothing selected.
	/// </summary>
	protected List<ulong> SelectedObjects()
	{
		if (NCardTroopInven.sm_Instance != null)
			return NCardTroopInven.sm_Instance.SelectionCardList;

		return null;
	}

	/// <summary>
	/// Applies the same exception and selection filters as GetCardClassifying but returns one flat,
	/// unsorted list, with no bucketing or group merging. Returns null when NCardTroopInven is
	/// missing or the deck list is null or empty, and an empty list when every card is filtered
	/// out.
	/// </summary>
	public List<NCardInstance> GetCardClassifyingList()
	{
		// 리스트 Container를 Class 유무 검사
		if (NCardTroopInven.sm_Instance == null)
			return null;

		// 보유한 리스트를 가져온다.(내가 보유한 카드 전체 리스트)
		List<NCardInstance> inven_cards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
		if (inven_cards == null || inven_cards.Count <= 0)
			return null;

		// Filter 적용해서 리스트 체크
		List<NCardInstance> containerList = new List<NCardInstance>();

		for (int k = 0; k < inven_cards.Count; ++k)
		{
			NCardInstance inven_card_inst = inven_cards[k];
			if (inven_card_inst == null || inven_card_inst.m_CardData == null)
				continue;

			if (inven_card_inst.m_CardGuid == m_ExceptCardGuid)
				continue;

			bool bInTroopCheck = inven_card_inst.BaseInfo.InTroopCheck();

			// 부대에 설정된 영웅은 제외
			if (m_ExceptionTroop && bInTroopCheck)
				continue;

			// 보유카드중에 주인공은 제외해야 한다.
			if (m_ExceptMasterCard && inven_card_inst.IsMasterCard())
				continue;

			// 파견중인 영웅 제외
			if (m_ExceptSendGuild && inven_card_inst.IsSendTroop)
				continue;

			// 파견중인 영웅 제외
			if (m_ExceptSendTraining && inven_card_inst.IsSendTraining)
				continue;

			// Mercenary 
			if (m_ExceptMercenary && inven_card_inst.IsMercenary)
				continue;

			// 리스트에서 잠긴 영웅 제외
			if (m_ExceptLockCard && inven_card_inst.IsLock)
				continue;

			// 리스트에서 최대 등급의 영웅 제외
			if (m_ExceptMaxGrade && inven_card_inst.GetCardGrade() == (int)NConstantsCS.Restriction.MaxCardGrade)
				continue;

			// 리스트에서 기간제 카드 제외
			if (m_ExceptPeriod && inven_card_inst.GetPeriodCheck())
				continue;

			// 리스트에서 기간만료된 카드 제외
			if (m_ExceptEndPeriod && inven_card_inst.GetPeriodEndCheck())
				continue;

			// Card Index로 Select
			if (m_SelectCardIndexs.Count > 0 && m_SelectCardIndexs.FindIndex(s => s == inven_card_inst.m_CardIndex) < 0)
				continue;

			// 특정 등급만 추가
			if (m_SelectCardGrade > 0 && inven_card_inst.GetCardGrade() != m_SelectCardGrade)
				continue;

			// 낮은 레벨의 카드 제외
			if (inven_card_inst.Level < m_ExceptUnderLevel)
				continue;

			// 최대 레벨 카드는 제외
			if (m_ExceptionMaxLevel && inven_card_inst.Level >= inven_card_inst.MaxLevel)
				continue;

			// 특정 개화(1~4) 인것만 추가(-1 일때는 모두 추가)
			if (m_SelectCardEnhance > 0 && inven_card_inst.GetCardEnhance() != m_SelectCardEnhance)
				continue;

			// 여기부터 실제로 넣어야 될 것만 우선적으로 판별 후 리스트에 넣도록 변경
			// 특정 클래스만 제외 처리한다.
			if (m_ExceptCardClass.Count > 0 && m_ExceptCardClass.Contains(inven_card_inst.CardData.m_CardClass))
				continue;

			// The group filter applies only while m_SelectGroupCheck is true; when it is false,
			// the group list is kept but ignored.
			if (m_SelectCardGroups.Count > 0 && m_SelectGroupCheck && !m_SelectCardGroups.Contains(inven_card_inst.m_CardData.m_CardGroup) )
				continue;

			containerList.Add( inven_card_inst );
		}

		return containerList;
	}

	public void UpdateHeroDeckInvenBySession( bool bRefresh = false )
	{
		// Stage에서 Hero State이고 m_bStageHeroUpdate값이 false 인데 업데이트 루틴을 타는 케이스는 제외 처리한다.
		if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Hero && !m_bStageHeroUpdate)
			return;

		// Overlap indicators are synced first so they match the mode used by this rebuild.
		UpdateToggle_CardOverlap();
		if (m_ToggleHighLow != null)
		{
			// m_IsLow is taken from the toggle before sorting because CardSort reads it.
			m_IsLow = m_ToggleHighLow.value;
			if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Hero)
				NConfigManager.HeroHighLow = m_IsLow;
		}

		if (m_PopupSort != null && !string.IsNullOrEmpty(m_PopupSort.value))
		{
			// Maps the popup's display string back to a SortType; an unknown string or a null
			// array leaves m_SelectSort unchanged.
			int index = m_SortTypes == null ? -1 : Array.FindIndex(m_SortTypes, s => GameSort.SortTool.GetSortString(s) == m_PopupSort.value);
			SortType oldSortType = m_SelectSort;
			if (index >= 0 && m_SortTypes != null && index < m_SortTypes.Length)
			{
				SortType newSortType = m_SortTypes[index];
				if (oldSortType != newSortType)
				{
					m_SelectSort = newSortType;

					if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Hero)
						NConfigManager.HeroPopSort = (int)m_SelectSort;
				}
			}
		}

		// Selection is captured before the grid is cleared so AddCardGui can restore the selected
		// state on the new items.
		List<ulong> selecteds = SelectedObjects();
		UnActiveChild();

		List<NCardInstance> amp_cards = new List<NCardInstance>();
		List<NCardInstance> new_cards = new List<NCardInstance>();
		List<NCardInstance> troop_in_cards = new List<NCardInstance>();
		List<NCardInstance> guild_in_cards = new List<NCardInstance>();
		List<NCardInstance> other_cards = new List<NCardInstance>();
		List<NCardInstance> card_all = null;

		// Per card group, the number of extra copies merged away under card overlap; AddBestCard
		// fills it and AddCardGui reads it.
		Dictionary<int, int> cardGroupCountMap = new Dictionary<int, int>();

		// 리스트 Container를 Class 유무 검사
		if (NCardTroopInven.sm_Instance != null)
		{
			// 보유한 리스트를 가져온다.(내가 보유한 카드 전체 리스트)
			card_all = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
		}

		// 보유리스트에서 필터링처리할 수 있도록 처리
		GetCardClassifying(card_all, ref amp_cards, ref new_cards, ref troop_in_cards, ref guild_in_cards, ref other_cards, ref cardGroupCountMap);

		// 정렬처리 
		m_bFirstNewTopSort = false;
		// GetCardClassifying above has already used the top-sort flags; clearing them now makes
		// them apply to one rebuild only.
		m_bFirstEnhanceAmpTopSort = false;

		// Each bucket is sorted separately, so bucket order outranks CardSort: every amp card is
		// listed before every new card, and so on.
		if (amp_cards.Count > 1) amp_cards.Sort(new Comparison<NCardInstance>(CardSort));
		if (new_cards.Count > 1) new_cards.Sort(new Comparison<NCardInstance>(CardSort));
		if (troop_in_cards.Count > 1) troop_in_cards.Sort(new Comparison<NCardInstance>(CardSort));
		if (guild_in_cards.Count > 1) guild_in_cards.Sort(new Comparison<NCardInstance>(CardSort));
		if (other_cards.Count > 1) other_cards.Sort(new Comparison<NCardInstance>(CardSort));

		// Buckets are added in a fixed order: amp, new, troop, guild, then the rest.
		AddCardGui(amp_cards, ref selecteds, ref cardGroupCountMap);
		AddCardGui(new_cards, ref selecteds, ref cardGroupCountMap);
		AddCardGui(troop_in_cards, ref selecteds, ref cardGroupCountMap);
		AddCardGui(guild_in_cards, ref selecteds, ref cardGroupCountMap);
		AddCardGui(other_cards, ref selecteds, ref cardGroupCountMap);

		// 히어로 스테이지 일때만 정렬 처리
		if (NCardTroopInven.sm_Instance != null && NSceneHeroRootGui.sm_Instance != null)
		{
			// SortCardList is rebuilt in the same bucket order as the grid so it matches what is
			// displayed.
			NCardTroopInven.sm_Instance.SortCardList.Clear(); // 이전정보를 지운다
			if (amp_cards.Count > 0)
				NCardTroopInven.sm_Instance.AddSortCard(amp_cards);

			if(new_cards.Count > 0)
				NCardTroopInven.sm_Instance.AddSortCard(new_cards);

			if (troop_in_cards.Count > 0)
				NCardTroopInven.sm_Instance.AddSortCard(troop_in_cards);

			if (guild_in_cards.Count > 0)
				NCardTroopInven.sm_Instance.AddSortCard(guild_in_cards);

			if (other_cards.Count > 0)
				NCardTroopInven.sm_Instance.AddSortCard(other_cards);
		}

		ResetPosition();
		UpdateHeroCounter();
	}

	/// <summary>
	/// Asks every card item to refresh its own emphasis, without filtering or reordering.
	/// </summary>
	public void UpdateHeroDeckEmphasis() // 강조 표현
	{
		if (mGrid == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo cardGui = child.GetComponent<NUpdateCardInstInfo>();
			if (cardGui == null)
				continue;

			cardGui.UpdateEmphasis();
		}
	}

	/// <summary>
	/// Filters card_all and places each surviving card in the first bucket whose rule matches. The
	/// order is enhance-amp (that flag set and m_EnhanceAmp above 1), new (that flag set),
	/// in-troop, dispatched (both only under Elemental sort), then other. Cards already in any
	/// bucket are skipped. A null card_all leaves all buckets untouched.
	/// </summary>
	protected void GetCardClassifying(
		List<NCardInstance> card_all
		, ref List<NCardInstance> amp_cards
		, ref List<NCardInstance> new_cards
		, ref List<NCardInstance> troop_in_cards
		, ref List<NCardInstance> guild_in_cards
		, ref List<NCardInstance> other_cards
		, ref Dictionary<int, int> cardGroupCountMap
		)
	{
		if (card_all == null)
			return;

		// Overlap merging is on when the config flag is set and the stage is not the visit-hero
		// stage. AddCardGui computes the same condition, so both must change together.
		bool bUseCardOverlap = false;
		if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_VisitHero && NConfigManager.CardOverlap)
			bUseCardOverlap = true;

		// Holds one representative card per group across all buckets, which lets AddBestCard find
		// a group's current card whatever bucket it is in.
		List<NCardInstance> card_overlap = null;
		if (bUseCardOverlap)
		{
			card_overlap = new List<NCardInstance>();
		}

		for (int i = 0; i < card_all.Count; ++i)
		{
			NCardInstance inven_card_inst = card_all[i];
			if (inven_card_inst == null || inven_card_inst.m_CardData == null)
				continue;

			if (amp_cards.Contains(inven_card_inst) ||
				new_cards.Contains(inven_card_inst) ||
				troop_in_cards.Contains(inven_card_inst) ||
				guild_in_cards.Contains(inven_card_inst) ||
				other_cards.Contains(inven_card_inst)
				)
				continue;

			if (inven_card_inst.m_CardGuid == m_ExceptCardGuid)
				continue;

			// Computed once because it serves both the troop exception filter and the troop bucket
			// choice.
			bool bInTroopCheck = inven_card_inst.BaseInfo.InTroopCheck();

			// 부대에 설정된 영웅은 제외
			if (m_ExceptionTroop && bInTroopCheck)
				continue;

			// 보유카드중에 주인공은 제외해야 한다.
			if (m_ExceptMasterCard && inven_card_inst.IsMasterCard())
				continue;

			// 파견중인 영웅 제외
			if (m_ExceptSendGuild && inven_card_inst.IsSendTroop)
				continue;

			// 파견중인 영웅 제외
			if (m_ExceptSendTraining && inven_card_inst.IsSendTraining)
				continue;

			// Mercenary 
			if (m_ExceptMercenary && inven_card_inst.IsMercenary)
				continue;

			// 리스트에서 잠긴 영웅 제외
			if (m_ExceptLockCard && inven_card_inst.IsLock)
				continue;

			// 리스트에서 최대 등급의 영웅 제외
			if (m_ExceptMaxGrade && inven_card_inst.GetCardGrade() == (int)NConstantsCS.Restriction.MaxCardGrade)
				continue;

			// 리스트에서 기간제 카드 제외
			if (m_ExceptPeriod && inven_card_inst.GetPeriodCheck())
				continue;

			// 리스트에서 기간만료된 카드 제외
			if (m_ExceptEndPeriod && inven_card_inst.GetPeriodEndCheck())
				continue;

			// Card Index로 Select
			if (m_SelectCardIndexs.Count > 0 && m_SelectCardIndexs.FindIndex(s => s == inven_card_inst.m_CardIndex) < 0)
				continue;

			// 특정 등급만 추가
			if (m_SelectCardGrade > 0 && inven_card_inst.GetCardGrade() != m_SelectCardGrade)
				continue;

			// 낮은 레벨의 카드 제외
			if (inven_card_inst.Level < m_ExceptUnderLevel)
				continue;

			// 최대 레벨 카드는 제외
			if (m_ExceptionMaxLevel && inven_card_inst.Level >= inven_card_inst.MaxLevel )
				continue;

			// 특정 개화(1~4) 인것만 추가(-1 일때는 모두 추가)
			if (m_SelectCardEnhance > 0 && inven_card_inst.GetCardEnhance() != m_SelectCardEnhance)
				continue;

			// 여기부터 실제로 넣어야 될 것만 우선적으로 판별 후 리스트에 넣도록 변경
			// 특정 클래스만 제외 처리한다.
			if (m_ExceptCardClass.Count > 0 && m_ExceptCardClass.Contains(inven_card_inst.CardData.m_CardClass))
				continue;

			if (m_SelectCardGroups.Count > 0 && m_SelectGroupCheck && !m_SelectCardGroups.Contains(inven_card_inst.m_CardData.m_CardGroup))
				continue;

			// Rules are tried in order, so a card that is both new and enhance-amp goes to the amp
			// bucket when both flags are set.
			if (m_bFirstEnhanceAmpTopSort && inven_card_inst.m_CardData.m_EnhanceAmp > 1f)
			{
				if (bUseCardOverlap)
					AddBestCard(ref amp_cards, ref inven_card_inst, ref cardGroupCountMap, ref card_overlap);
				else
					amp_cards.Add(inven_card_inst);
			}
			else if (m_bFirstNewTopSort && inven_card_inst.newCard)
			{
				if (bUseCardOverlap)
					AddBestCard(ref new_cards, ref inven_card_inst, ref cardGroupCountMap, ref card_overlap);
				else
					new_cards.Add(inven_card_inst);
			}
			else if (bInTroopCheck && m_SelectSort == SortType.Elemental)
			{
				if (bUseCardOverlap)
					AddBestCard(ref troop_in_cards, ref inven_card_inst, ref cardGroupCountMap, ref card_overlap);
				else
					troop_in_cards.Add(inven_card_inst);
			}
			else
			{
				// Dispatched cards get their own bucket only under Elemental sort; otherwise they
				// join other_cards.
				if ((inven_card_inst.IsSendTraining || inven_card_inst.IsSendTroop) && m_SelectSort == SortType.Elemental)
				{
					if (bUseCardOverlap)
						AddBestCard(ref guild_in_cards, ref inven_card_inst, ref cardGroupCountMap, ref card_overlap);
					else
						guild_in_cards.Add(inven_card_inst);
				}
				else
				{
					if (bUseCardOverlap)
					{
						// A replacement made from the other bucket can displace a representative
						// held in an earlier bucket, which AddBestCard's Remove on other_cards
						// does not reach. This cascade removes that group's card from the first
						// earlier bucket holding one.
						bool bInserted = AddBestCard(ref other_cards, ref inven_card_inst, ref cardGroupCountMap, ref card_overlap);
						if (bInserted)
						{
							NCardInstance temp = null;
							temp = amp_cards.Find(s => s.CardData.m_CardGroup == inven_card_inst.CardData.m_CardGroup);
							if (temp != null)
							{
								amp_cards.Remove(temp);
							}
							else
							{
								temp = new_cards.Find(s => s.CardData.m_CardGroup == inven_card_inst.CardData.m_CardGroup);
								if (temp != null)
								{
									new_cards.Remove(temp);
								}
								else
								{
									temp = troop_in_cards.Find(s => s.CardData.m_CardGroup == inven_card_inst.CardData.m_CardGroup);
									if (temp != null)
									{
										troop_in_cards.Remove(temp);
									}
									else
									{
										temp = guild_in_cards.Find(s => s.CardData.m_CardGroup == inven_card_inst.CardData.m_CardGroup);
										if (temp != null)
										{
											guild_in_cards.Remove(temp);
										}
									}
								}
							}
						}
					}
					else
					{
						other_cards.Add(inven_card_inst);
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps at most one card per card group across the buckets. The first card of a group is added
	/// to containerList and card_overlap. A later card replaces the kept one only when its
	/// m_InitGrade is higher and the kept card is not in use by the current stage's troop.
	/// bIsReplace becomes true only through the initial-grade comparison. Returns true when a
	/// replacement happened.
	/// </summary>
	private bool AddBestCard( ref List<NCardInstance> containerList, ref NCardInstance newCard, ref Dictionary<int, int> cardGroupCountMap, ref List<NCardInstance> card_overlap)
	{
		bool bIsReplace = false;

		int cardGroup = newCard.CardData.m_CardGroup;
		NCardInstance card_found = card_overlap.Find(s => s.CardData.m_CardGroup == cardGroup);
		if (card_found != null)
		{
			//그룹 아이디로 찾은 카드 등급이 새로 추가하려는 카드의 등급보다 낮으면 새로 추가하려는 카드로 바꾼다.
			if (card_found.CardData.m_InitGrade < newCard.CardData.m_InitGrade)
				bIsReplace = true;

			//그룹 아이디로 찾은 카드 등급, 진급단계, 레벨, 강화 횟수가 새로 추가하려는 카드의 등급, 진급단계, 레벨, 강화 횟수보다 낮으면 새로 추가하려는 카드로 바꾼다.
			if ( card_found.CardData.m_InitGrade < newCard.CardData.m_InitGrade)
				bIsReplace = true;

			if ( bIsReplace && card_found.SuccessorLevel < newCard.SuccessorLevel)
				bIsReplace = true;

			if ( bIsReplace && card_found.Level < newCard.Level)
				bIsReplace = true;

			if ( bIsReplace && card_found.GetCardEnhance() < newCard.GetCardEnhance())
				bIsReplace = true;

			if ( bIsReplace )
			{
				// The stage's troop type decides whether the kept card is in use. For the base
				// troop, only the deck in NConfigManager.LastDeck counts; for Road Trial, the card
				// must also have HP left; None never blocks; any other type blocks on any troop
				// slot.
				TroopType type = TroopType.None;
				if (NSession.sm_Session != null)
					type = NSession.sm_Session.GetStageTroopType();

				//찾은 카드가 스테이지 부대에 이미 섞어져있으면 그룹 아이디가 같은 카드 중 부대에 덜 섞어있는 카드 1장만 보여지도록 한다.
				bool bUseTroop = false;
				switch (type)
				{
					default: 
						{
							// 그 외 부대는 No만 판단처리
							NTroopsNo tempNo = NTroopsNo.TroopsNo_None;
							if (card_found != null)
							{
								tempNo = card_found.GetTroopNo(type);
							}
							if (tempNo != NTroopsNo.TroopsNo_None)
							{
								bUseTroop = true;
							}
						}
						break;
					case TroopType.None:
						{
						}
						break;
					case TroopType.Troop_Base:
						{
							// 기본 부대는 현재 선택된 부대만 검사처리
							NTroopsNo tempNo = NTroopsNo.TroopsNo_None;
							if (card_found != null)
							{
								tempNo = card_found.GetTroopNo(type, (NTroopsNo)NConfigManager.LastDeck);
							}
							if (tempNo != NTroopsNo.TroopsNo_None)
							{
								bUseTroop = true;
							}
						}
						break;
					case TroopType.Troop_RoadTrial:
						{
							// 시련의 길일 경우는 부대의 No와 체력이 0보다 큰지도 처리를 해준다
							NTroopsNo tempNo = NTroopsNo.TroopsNo_None;
							if (card_found != null)
							{
								tempNo = card_found.GetTroopNo(type);
								if (tempNo != NTroopsNo.TroopsNo_None)
								{
									bUseTroop = card_found.BaseInfo.road_trial_hp_rate > 0;
								}
							}
						}
						break;
				}


				// A kept card that sits in the current troop is never replaced, so the listed card
				// stays the one in use.
				if (bUseTroop)
					bIsReplace = false;
			}
			
			if (bIsReplace)
			{
				// The swap is made in both the bucket and card_overlap so later cards of the group
				// compare against the new representative.
				containerList.Remove(card_found);
				containerList.Add(newCard);

				card_overlap.Remove(card_found);
				card_overlap.Add(newCard);
			}

			// Every later card of a group increments the count, whether or not it replaced; the
			// first card adds no entry. Three cards of one group give a count of 2, and a lone
			// card gets no entry, so no count is shown for it.
			if (cardGroupCountMap.ContainsKey( cardGroup))
				++cardGroupCountMap[cardGroup];
			else
				cardGroupCountMap.Add( cardGroup, 1);
		}
		else
		{
			containerList.Add(newCard);
			card_overlap.Add(newCard);
		}

		return bIsReplace;
	}

	/// <summary>
	/// Appends one grid item per non-null card in list order, binds the card, restores selection by
	/// Card_Seq and, when overlap is on, shows the group's extra-copy count. Null or empty lists
	/// add nothing.
	/// </summary>
	protected void AddCardGui(List<NCardInstance> cards, ref List<ulong> selecteds, ref Dictionary<int, int> cardGroupCountMap)
	{
		if (cards == null || cards.Count <= 0)
			return;

		bool bUseCardOverlap = false;
		if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_VisitHero && NConfigManager.CardOverlap)
			bUseCardOverlap = true;

		for (int i = 0; i < cards.Count; ++i)
		{
			if( cards[i] == null || cards[i].m_CardData == null )
				continue;

			GameObject item = AddItemSelf();
			if (item)
			{
				NUpdateCardInstInfo clone = item.GetComponent<NUpdateCardInstInfo>();
				if (clone != null)
				{
					// Count display defaults to off and 0; only groups present in
					// cardGroupCountMap turn it on below.
					clone.m_bShwoCardCnt = false;
					clone.Card_Inst = cards[i];
					clone.CardCnt = 0;
					// Selected when the card's Card_Seq is in the captured selection list; a null
					// list means unselected.
					bool bSelect = ( selecteds == null ? false : (selecteds.FindIndex(s => s == cards[i].Card_Seq)) < 0 ? false : true);
					clone.SetSelected(bSelect, true);

					if (bUseCardOverlap && cardGroupCountMap.ContainsKey(clone.Card_Inst.CardData.m_CardGroup))
					{
						clone.m_bShwoCardCnt = true;
						clone.CardCnt = cardGroupCountMap[clone.Card_Inst.CardData.m_CardGroup];
						clone.UpdateCardCount();
					}
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the matching item in place when one has the same m_CardGuid; otherwise appends a
	/// new item at the end of the grid without sorting or filtering. A missing grid does nothing,
	/// and a null card only logs.
	/// </summary>
	public void UpdateHeroDeckInven(NCardInstance cardInst)
	{
		if (mGrid == null)
			return;

		if (cardInst == null)
		{
			Debug.Log("UpdateHeroDeckInven::cardInst is null.");
			return;
		}

		// 실제 고유 Guid의 정보가 업데이트 되야 되는 경우가 생기게 되어 해당 경우는 따로 업데이트를 함
		// 카드 승급 처리 등..
		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			NUpdateCardInstInfo cardGui = mGrid.transform.GetChild(i).GetComponent<NUpdateCardInstInfo>();
			if (cardGui != null)
			{
				if ( cardGui.Card_Inst == null )
					continue;

				// 고유 인덱스값을 비교함
				if ( cardGui.Card_Inst.m_CardGuid == cardInst.m_CardGuid)
				{
					// 코루틴으로 처리될수 있는 시간을 기다림
					cardGui.StartUpdateByCardInstCo();
					return;
				}
			}
		}

		// Only a newly appended item needs the reposition and counter update; the in-place path
		// has already returned.
		GameObject go = AddItemSelf();
		if (go == null)
		{
			Debug.Log("UpdateHeroDeckInven::NCharCardGui check.");
			return;
		}
		NUpdateCardInstInfo cloneCardInstInfo = go.GetComponent<NUpdateCardInstInfo>();
		if (cloneCardInstInfo != null)
			cloneCardInstInfo.Card_Inst = cardInst;

		ResetPosition();
		UpdateHeroCounter();
	}

	/// <summary>
	/// Shows the full, unfiltered deck count against card_inven_max_count and shows the empty
	/// message only when the deck has no cards. The extend button stays enabled while the max is
	/// below MaxInvenCardCount. Assumes NUserInstance.sm_Instance exists when the max label or
	/// extend button is assigned.
	/// </summary>
	public virtual void UpdateHeroCounter()
	{
		int cardcnt = 0;
		if (NCardTroopInven.sm_Instance != null)
		{
			List<NCardInstance> temp_list = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
			cardcnt = temp_list.Count;
		}

		bool bActive = cardcnt > 0 ? true : false;
		if (m_txHeroCounter != null)
		{
			m_txHeroCounter.gameObject.SetActive(bActive);
			m_txHeroCounter.text = cardcnt.ToString();
		}

		if (m_txHeroCounterMax != null)
		{
			m_txHeroCounterMax.gameObject.SetActive(bActive);
			m_txHeroCounterMax.text = string.Format("/{0}", NUserInstance.sm_Instance.BaseInfo.card_inven_max_count);
		}

		if (m_lbEmptyMessage != null)
		{
			m_lbEmptyMessage.gameObject.SetActive(!bActive);
		}

		if (m_BtnExtend != null)
		{
			bool enable = ((uint)NUserInstance.sm_Instance.BaseInfo.card_inven_max_count < NConstantsCS.Restriction.MaxInvenCardCount);
			m_BtnExtend.enabled = enable;
			m_BtnExtend.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
	}

	/// <summary>
	/// Clears the selected state on every card item; the NCardTroopInven selection list is not
	/// touched here.
	/// </summary>
	public void UpdateHeroUnSelect()
	{
		if (mGrid == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			NUpdateCardInstInfo cardGui = mGrid.transform.GetChild(i).GetComponent<NUpdateCardInstInfo>();
			if (cardGui != null)
				cardGui.SetSelected( false );
		}
	}

	/// <summary>
	/// Applies to the next rebuild only; UpdateHeroDeckInvenBySession resets it afterwards.
	/// </summary>
	public void SetFirstNewTopSort(bool bFirstNewTopSort)
	{
		m_bFirstNewTopSort = bFirstNewTopSort;
	}

	/// <summary>
	/// Applies to the next rebuild only, like SetFirstNewTopSort.
	/// </summary>
	public void SetFirstEnhanceAmpTopSort(bool bFirstEnhanceAmpTopSort)
	{
		m_bFirstEnhanceAmpTopSort = bFirstEnhanceAmpTopSort;
	}

	// 그룹 리스트 체크후 검색 대신 bool 변수로 체크하도록 변경됨 2910
	public void SetGroupCheck(bool bSelectGroupCheck)
	{
		m_SelectGroupCheck = bSelectGroupCheck;
	}

	/// <summary>
	/// Adds each group without duplicates. A null array is ignored and existing groups are kept, so
	/// ClearSelectCardGroup is needed to start over.
	/// </summary>
	public void SetSelectCardGroup(int[] selectCardGroups)
	{
		if (selectCardGroups == null)
			return;

		for (int i = 0; i < selectCardGroups.Length; ++i)
		{
			SetSelectCardGroup(selectCardGroups[i]);
		}
	}

	public void SetSelectCardGroup(int selectCardGroup)
	{
		if (m_SelectCardGroups.Contains(selectCardGroup) == false)
			m_SelectCardGroups.Add(selectCardGroup);
	}

	public void ClearSelectCardGroup()
	{
		m_SelectCardGroups.Clear();
	}

	public void SetExceptionMaxLevel( bool bExceptionMaxLevel)
	{
		m_ExceptionMaxLevel = bExceptionMaxLevel;
	}

	public void SetExceptMaxGrade(bool bSelectMaxGrade)
	{
		m_ExceptMaxGrade = bSelectMaxGrade;
	}

	public void SetExceptPeriod(bool bExceptPeriod)
	{
		m_ExceptPeriod = bExceptPeriod;
	}

	public void SetExceptEndPeriod(bool bExceptEndPeriod)
	{
		m_ExceptEndPeriod = bExceptEndPeriod;
	}

	public void SetExceptionTroop(bool bExceptionTroop)
	{
		m_ExceptionTroop = bExceptionTroop;
	}

	public void SetExceptMasterCard(bool bExceptMasterCard)
	{
		m_ExceptMasterCard = bExceptMasterCard;
	}

	public void SetExceptSendGuild(bool bExceptSendGuild)
	{
		m_ExceptSendGuild = bExceptSendGuild;
	}

	public void SetExceptSendTraining(bool bExceptSendTraining)
	{
		m_ExceptSendTraining = bExceptSendTraining;
	}

	/// <summary>
	/// NCardClass.None and classes already listed are ignored; excluded classes accumulate across
	/// calls.
	/// </summary>
	public void SetExceptCardClass(NCardClass cc)
	{
		if (m_ExceptCardClass.Contains(cc) || cc == NCardClass.None)
			return;

		m_ExceptCardClass.Add(cc);
	}

	public void SetExceptLockCard(bool bExceptDeckCard)
	{
		m_ExceptLockCard = bExceptDeckCard;
	}

	public void SetMercenary(bool bExceptMercenary)
	{
		m_ExceptMercenary = bExceptMercenary;
	}

	/// <summary>
	/// Besides storing the filter, removes an already-listed item at once. RemoveCard parses the
	/// string as a number, so a non-numeric guid throws.
	/// </summary>
	public void SetExceptCardGuid(string exceptCardGuid)
	{
		m_ExceptCardGuid = exceptCardGuid;
		if (string.IsNullOrEmpty(m_ExceptCardGuid) == false)
		{
			RemoveCard(m_ExceptCardGuid);
		}
	}

	public void SetExceptUnderLevel(int bExceptUnderLevel)
	{
		m_ExceptUnderLevel = bExceptUnderLevel;
	}

	/// <summary>
	/// Duplicates are ignored; ClearSelectCardIndex empties the list, which turns the index filter
	/// off.
	/// </summary>
	public void SetSelectCardIndex(uint selectCardIndex)
	{
		if (m_SelectCardIndexs.Contains(selectCardIndex) == false)
			m_SelectCardIndexs.Add(selectCardIndex);
	}
	public void ClearSelectCardIndex()
	{
		m_SelectCardIndexs.Clear();
	}

	public void SetSelectCardGrade(int selectCardGrade)
	{
		m_SelectCardGrade = selectCardGrade;
	}

	public void SetSelectCardEnhance(int selectCardEnhance)
	{
		m_SelectCardEnhance = selectCardEnhance;
	}

	/// <summary>
	/// Sets the sort directly without updating the popup; the next rebuild overwrites it if the
	/// popup value maps to a different type.
	/// </summary>
	public void SetSortType(SortType sortType)
	{
		m_SelectSort = sortType;
	}
	
	/// <summary>
	/// For each Card_Seq, removes the first matching item, then repositions and updates the counter
	/// once. Unmatched sequences are ignored.
	/// </summary>
	public void RemoveCard(List<ulong> removeCardSeqList)
	{
		if (mGrid == null || removeCardSeqList == null)
			return;

		for (int i = 0; i < removeCardSeqList.Count; ++i)
		{
			for (int j = 0; j < mGrid.transform.childCount; ++j)
			{
				NUpdateCardInstInfo gui = mGrid.transform.GetChild(j).GetComponent<NUpdateCardInstInfo>();
				if (gui != null && gui.Card_Inst.Card_Seq == removeCardSeqList[i])
				{
					// Detached before Destroy because Unity destroys objects only after the
					// current frame's update; a still-parented item would be counted by the grid
					// reposition and later child loops.
					gui.gameObject.transform.parent = null;
					GameObject.Destroy(gui.gameObject);
					break;
				}
			}
		}

		RepositionGrid();
		UpdateHeroCounter();
	}

	/// <summary>
	/// ulong.Parse throws on null or non-numeric strings; the parsed value is matched against
	/// Card_Seq.
	/// </summary>
	public void RemoveCard(string cardGuid)
	{
		RemoveCard(ulong.Parse(cardGuid));
	}

	/// <summary>
	/// Removes the first item whose Card_Seq equals the value and, when the hero root GUI exists,
	/// drops its decimal string from SortCardList.
	/// </summary>
	public void RemoveCard(ulong cardGuid)
	{
		if (mGrid == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			NUpdateCardInstInfo gui = mGrid.transform.GetChild(i).GetComponent<NUpdateCardInstInfo>();
			if (gui.Card_Inst != null && gui.Card_Inst.Card_Seq == cardGuid)
			{
				gui.gameObject.transform.parent = null;
				GameObject.Destroy(gui.gameObject);

				// 히어로 스테이지 일때만 정렬 처리
				if (NCardTroopInven.sm_Instance != null && NSceneHeroRootGui.sm_Instance != null)
				{
					// SortCardList stores numbers as strings, so the value is converted before the
					// lookup.
					string guid = cardGuid.ToString();
					if (NCardTroopInven.sm_Instance.SortCardList.Contains(guid))
					{
						NCardTroopInven.sm_Instance.SortCardList.Remove(guid);
					}
				}


				break;
			}
		}
		RepositionGrid();
		UpdateHeroCounter();
	}

	/// <summary>
	/// Marks only the first item with the same CardGuid; inst must not be null.
	/// </summary>
	public void SelectTargetCard(NCardInstance inst)
	{
		if (mGrid == null)
			return;

		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			NUpdateCardInstInfo gui = mGrid.transform.GetChild(i).GetComponent<NUpdateCardInstInfo>();
			if (gui.Card_Inst!= null && gui.Card_Inst.CardGuid == inst.CardGuid)
			{
				gui.SetSelected( true );
				break;
			}
		}
	}

	/// <summary>
	/// Counts deck cards of one group and grade over the whole unfiltered deck, not just the listed
	/// items.
	/// </summary>
	public int GetItemCount(int group, int grade)
	{
		int cnt = 0;

		List<NCardInstance> temp_list = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
		for (int i = 0; i < temp_list.Count; ++i)
		{
			if (temp_list[i].m_CardData.m_CardGroup == group && temp_list[i].GetCardGrade() == grade)
				++cnt;
		}

		return cnt;
	}

	public void OnClick_OnpenHeroSellDlg()
	{
		// Pushes the sell dialog under this panel's parent, only when no sell dialog instance
		// already exists.
		if (NHeroManager.sm_Instance != null && m_HeroSellPrefab != null && NHeroSellInfoGui.sm_Instance == null)
		{
			// 해당 영웅매각 gui
			NHeroManager.sm_Instance.PushDialog(gameObject.transform.parent.gameObject, m_HeroSellPrefab);
		}
	}

	public void OnClick_OpenDecompositionDlg()
	{
		if ( NHeroManager.sm_Instance != null && m_HeroDecompositionPrefab != null && NHeroDecompositionGui.sm_Instance == null)
		{
			NHeroManager.sm_Instance.PushDialog( gameObject.transform.parent.gameObject, m_HeroDecompositionPrefab);
		}
	}

	public void UpdateInvenoGui()
	{
		// Both buttons are hidden first, so any other stage or a missing session leaves them off.
		if (m_SellButton != null)
		{
			m_SellButton.SetActive(false);
		}

		if (m_DecompositionButton != null)
		{
			m_DecompositionButton.SetActive(false);
		}

		if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Hero)
		{
			// 주인공 인벤 일때만 보여지게 처리
			if (m_SellButton != null)
			{
				m_SellButton.SetActive(true);
			}

			if (m_DecompositionButton != null)
			{
				m_DecompositionButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Moves the select box onto the item whose CardGuid equals the session's selected guid and
	/// returns whether such an item exists. Showing the same guid as last time returns false
	/// without change. With no select box or no selected guid, nothing changes and false is
	/// returned; a guid not in the grid hides the box.
	/// </summary>
	public bool ShowSelectBox( bool bShow )
	{
		bool bExisted = false;
		string selectCardGuid = NSession.sm_Session.SelectCardGuid;
		if (string.IsNullOrEmpty(selectCardGuid))
			selectCardGuid = string.Empty;

		if (bShow && m_lastSelectGuid == selectCardGuid)
			return false;

		if (m_spSelectBox != null && selectCardGuid.Length > 0)
		{
			for (int i = 0; i < mGrid.transform.childCount; ++i)
			{
				Transform child = mGrid.transform.GetChild(i);
				NUpdateCardInstInfo inst = child.GetComponent<NUpdateCardInstInfo>();
				if (inst != null && inst.Card_Inst != null && inst.Card_Inst.m_CardData != null && inst.Card_Inst.CardGuid == selectCardGuid)
				{
					m_spSelectBox.transform.position = inst.gameObject.transform.position;
					m_lastSelectGuid = selectCardGuid;
					bExisted = true;
					break;
				}
			}

			// With bShow false, the box is still moved onto the card before it is hidden.
			if (!bExisted)
				bShow = false;

			if (m_spSelectBox)
				m_spSelectBox.SetActive(bShow);
		}

		return bExisted;
	}

	/// <summary>
	/// Keeps only the title: the toggle and sort popup are hidden and not restored here.
	/// </summary>
	public void HideTopMenu(string titleString)
	{
		if (m_txTitle != null)
		{
			m_txTitle.text = titleString;
		}

		if (m_ToggleParent != null)
		{
			m_ToggleParent.gameObject.SetActive(false);
		}

		if (m_PopupSort != null)
		{
			m_PopupSort.gameObject.SetActive(false);
		}
	}

	public void OnToggleHighLow()
	{
		if (m_ToggleHighLow != null)
		{
			// Flipping the toggle first matters because the rebuild copies its value into m_IsLow.
			m_ToggleHighLow.value = !m_ToggleHighLow.value;
		}

		UpdateGui();
	}

	/// <summary>
	/// Comparison for List.Sort. Compares the m_SelectSort value, then initial grade, enhance,
	/// level and card index, stopping at the first difference. With m_IsLow false a larger value
	/// returns 1, giving ascending order; with it true a larger value returns -1 and comes first.
	/// Attack 120 against 80 with m_IsLow true returns -1, so the 120 card is listed first. A null
	/// card or missing data returns 0.
	/// </summary>
	public int CardSort(NCardInstance c1, NCardInstance c2)
	{
		if (c1 == null || c1.m_CardData == null || c1.m_CardData.m_AbilityData == null ||
			c2 == null || c2.m_CardData == null || c2.m_CardData.m_AbilityData == null)
			return 0;

		double valueC1 = 0;
		double valueC2 = 0;
		// A sort type without a case leaves both values at 0, so ordering falls through to the
		// tie-breakers.
		switch (m_SelectSort)
		{
			case SortType.Elemental:
				{
					valueC1 = (int)c1.m_CardData.m_Attribute;
					valueC2 = (int)c2.m_CardData.m_Attribute;
				}
				break;

			case SortType.Job:
				{
					valueC1 = (int)c1.m_CardData.m_JobType;
					valueC2 = (int)c2.m_CardData.m_JobType;
				}
				break;

			// When both compare players are assigned, each comparison builds them from the two
			// cards and uses their computed totals; otherwise the cards' initial stats are
			// compared.
			case SortType.Attack:
				if ( m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);
					valueC1 = m_ComparePlayerA.m_Ability.GetTotalAdMax();
					valueC2 = m_ComparePlayerB.m_Ability.GetTotalAdMax();
				}
				else
				{
					valueC1 = (int)c1.m_CardData.m_AbilityData.m_InitAD;
					valueC2 = (int)c2.m_CardData.m_AbilityData.m_InitAD;
				}
				break;

			case SortType.Magic:
				if (m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);
					valueC1 = m_ComparePlayerA.m_Ability.GetTotalApMax();
					valueC2 = m_ComparePlayerB.m_Ability.GetTotalApMax();
				}
				else
				{
					valueC1 = (int)c1.m_CardData.m_AbilityData.m_InitAP;
					valueC2 = (int)c2.m_CardData.m_AbilityData.m_InitAP;
				}
				break;

			case SortType.Defence:
				if (m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);
					valueC1 = m_ComparePlayerA.m_Ability.GetTotalArmorMax();
					valueC2 = m_ComparePlayerB.m_Ability.GetTotalArmorMax();
				}
				else
				{
					valueC1 = (int)c1.m_CardData.m_AbilityData.m_InitArmor;
					valueC2 = (int)c2.m_CardData.m_AbilityData.m_InitArmor;
				}
				break;

			case SortType.Regist:
				if (m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);
					valueC1 = m_ComparePlayerA.m_Ability.GetTotalResistMax();
					valueC2 = m_ComparePlayerB.m_Ability.GetTotalResistMax();
				}
				else
				{
					valueC1 = (int)c1.m_CardData.m_AbilityData.m_InitResist;
					valueC2 = (int)c2.m_CardData.m_AbilityData.m_InitResist;
				}
				break;

			case SortType.Life:
				if (m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);
					valueC1 = m_ComparePlayerA.m_Ability.GetTotalLifeMax();
					valueC2 = m_ComparePlayerB.m_Ability.GetTotalLifeMax();
				}
				else
				{
					valueC1 = (int)c1.m_CardData.m_AbilityData.m_InitHP;
					valueC2 = (int)c2.m_CardData.m_AbilityData.m_InitHP;
				}
				break;

			case SortType.Mana:
				if (m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);
					valueC1 = m_ComparePlayerA.m_Ability.GetTotalManaMax();
					valueC2 = m_ComparePlayerB.m_Ability.GetTotalManaMax();
				}
				else
				{
					valueC1 = (int)c1.m_CardData.m_AbilityData.m_InitMana;
					valueC2 = (int)c2.m_CardData.m_AbilityData.m_InitMana;
				}
				break;
			case SortType.Critical:
				if (m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);
					valueC1 = m_ComparePlayerA.m_Ability.GetTotalFatalChanceMax();
					valueC2 = m_ComparePlayerB.m_Ability.GetTotalFatalChanceMax();
				}
				else
				{
					// Fatal chance is cast to float rather than int, so fractional values still
					// take part in the comparison.
					valueC1 = (float)c1.m_CardData.m_AbilityData.m_InitFatalChance;
					valueC2 = (float)c2.m_CardData.m_AbilityData.m_InitFatalChance;
				}
				break;
		}

		if (valueC1 > valueC2)
		{
			return m_IsLow ? -1 : 1;
		}
		else if (valueC1 < valueC2)
		{
			return m_IsLow ? 1 : -1;
		}

		// 카드 등급 비교
		if (c1.m_CardData.m_InitGrade > c2.m_CardData.m_InitGrade)
		{
			return m_IsLow ? -1 : 1;
		}
		else if (c1.m_CardData.m_InitGrade < c2.m_CardData.m_InitGrade)
		{
			return m_IsLow ? 1 : -1;
		}

		if (c1.GetCardEnhance() > c2.GetCardEnhance())
		{
			return m_IsLow ? -1 : 1;
		}
		else if (c1.GetCardEnhance() < c2.GetCardEnhance())
		{
			return m_IsLow ? 1 : -1;
		}

		if (c1.Level > c2.Level)
		{
			return m_IsLow ? -1 : 1;
		}
		else if (c1.Level < c2.Level)
		{
			return m_IsLow ? 1 : -1;
		}

		// 카드 인덱스 비교
		if (c1.m_CardData.m_CardIndex > c2.m_CardData.m_CardIndex)
		{
			return m_IsLow ? -1 : 1;
		}
		else if (c1.m_CardData.m_CardIndex < c2.m_CardData.m_CardIndex)
		{
			return m_IsLow ? 1 : -1;
		}

		return 0;
	}

	// ======================================================
	// Hero Grade sell
	// ======================================================
	public void HeroGradeSelect(bool[] bGrades, bool bReinforceHero, bool bUseEnhantHero, bool bCoreHero, bool bSuccessor)
	{
		// Selects every deck card whose grade is marked in bGrades and that passes the skip rules,
		// adding it to whichever of the sell or decomposition dialogs is open. It then starts the
		// operation, or first asks for confirmation when selling would push gold to the cap.
		bool bGradeSelect = true;

		// 리스트 Container를 Class 유무 검사
		List<NCardInstance> inven_cards = null;
		if (NCardTroopInven.sm_Instance != null)
		{
			if (NCardTroopInven.sm_Instance.TroopDic != null)
			{
				// 보유한 리스트를 가져온다.(내가 보유한 카드 전체 리스트)
				inven_cards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
			}
		}

		if (inven_cards == null || inven_cards.Count <= 0)
			return;

		for (int i = 0; i < inven_cards.Count; ++i)
		{
			NCardInstance inven_card_inst = inven_cards[i];
			if (inven_card_inst == null)
				continue;

			// 판매를 해야 하는 영웅 사전처리
			bool bTrySell = false;
			if (bGrades != null)
			{
				// A card's grade maps to bGrades index grade minus 1, clamped to 0..5: grade 3
				// uses index 2, grade 0 uses index 0 and grade 9 uses index 5. A shorter bGrades
				// array leaves the higher grades unselected.
				int sellGradeIndex = Mathf.Clamp(inven_card_inst.GetCardGrade() - 1, 0, 5);
				if (sellGradeIndex < bGrades.Length && bGrades[sellGradeIndex] == bGradeSelect)
					bTrySell = true;
			}
			if (bTrySell == false)
				continue;

			// 이후 부터는 스킵 되는 조건
			if (NUserInstance.sm_Instance.IsMasterCard(inven_card_inst.m_CardGuid))
				continue;

			if (inven_card_inst.IsLock)
				continue;

			// A card assigned to any of these troop types is skipped, as are dispatched cards
			// below.
			if (inven_card_inst.GetTroopNo(TroopType.Troop_Base) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_Pvp) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_Invade) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_Raid) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_DeathTemple) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_RoadTrial) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_Tower) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_Dragon) > 0)
				continue;

			if (inven_card_inst.GetTroopNo(TroopType.Troop_GuildWar) > 0)
				continue;

			if (inven_card_inst.IsSendTroop)
				continue;

			if (inven_card_inst.IsSendTraining)
				continue;

			if (!bReinforceHero)
			{
				// 강화임무 영웅 제외
				if ( inven_card_inst.GetCardEnhance() > 0)
					continue;
			}

			if (!bUseEnhantHero)
			{
				// 강화소모 영웅 제외
				if (inven_card_inst.CardData.m_EnhanceAmp > 1.0f)
					continue;
			}
			
			// 개선 : 셀렉터 보여짐에 있어서 앞에 파견중, 혹은 에픽 카드처럼 이미 필터링 조건으로써 Skip 되는 케이스 이후로 판매 영웅에 진급 체크를 해줘야 함.
			if (!bSuccessor)
			{
				// 진급카드 제외
				if (inven_card_inst.SuccessorLevel > 0 || inven_card_inst.SuccessorPoint > 0)
					continue;
			}

			if (!bCoreHero)
			{
				// 코어 불가능
				if (inven_card_inst.CardData.m_JobType == NJobType.Core)
					continue;
			}

			// 태양의 대장 빨픈은 판매대상에서 제외 처리 - 기획팀 공문 2791
			if (inven_card_inst.CardData.m_CardGroup == 2131)
				continue;

			// 해당 분류가 끝났다면 선택조건에 맞추어 넣어줌
			bool bSelect = false;
			
			// The sell dialog takes precedence when both instances exist; with neither open,
			// bSelect stays false.
			if(NHeroSellInfoGui.sm_Instance)
				bSelect = NHeroSellInfoGui.sm_Instance.AddSellHeroInfo(inven_card_inst, true);
			else if(NHeroDecompositionGui.sm_Instance)
				bSelect = NHeroDecompositionGui.sm_Instance.AddDecompositionHeroInfo(inven_card_inst);

			// Cards not shown in the grid are marked selected in NCardTroopInven by Card_Seq,
			// whatever bSelect returned.
			NUpdateCardInstInfo cardGui = FindCharCardGui(inven_card_inst);
			if (cardGui != null)
			{
				cardGui.SetSelected( bSelect );
			}
			else if (NCardTroopInven.sm_Instance != null)
			{
				NCardTroopInven.sm_Instance.SetSelected(inven_card_inst.Card_Seq, true);
			}
		}

		// 골드초과 경고 부분
		if(NHeroSellInfoGui.sm_Instance != null && NUserInstance.sm_Instance != null)
        {
			// The projected total is current gold plus the dialog's summed sell price. Reaching
			// GOLD_CNT_MAX opens a confirm box whose buttons call StartHeroGradeSelect or
			// CancleHeroGradeSelect by name, so renaming those methods breaks the callbacks.
			int tempgold = (int)NUserInstance.sm_Instance.Gold;
			if(tempgold + NHeroSellInfoGui.sm_Instance.TotalSellPrice() >= NConstantsCS.WealthDefine.GOLD_CNT_MAX)
            {
				NSkipWealthDlg.OpenMessageBox(WealthType.Gold, this, "StartHeroGradeSelect", this, "CancleHeroGradeSelect");
				return; 
            }
        }

		// 최종판매확인함수
		StartHeroGradeSelect();
	}
	
	// 웹에게 실제 판매 명령함수 (각성, 골드초과와 무관하게 호출됨)
	public void StartHeroGradeSelect()
	{
		// The sell dialog wins when both exist, matching the order used when the cards were added.
		if(NHeroSellInfoGui.sm_Instance)
			NHeroSellInfoGui.sm_Instance.OnClick_StartHeroSell();
		else if(NHeroDecompositionGui.sm_Instance)
			NHeroDecompositionGui.sm_Instance.OnClick_StartHeroDecomposition();
		
	}
	
	public void CancleHeroGradeSelect()
	{
		// Declining the gold warning drops all queued sell entries; the decomposition dialog is
		// left as it is.
		if(NHeroSellInfoGui.sm_Instance)
			NHeroSellInfoGui.sm_Instance.RemoveAllSellHeroInfo();
	}

	public void OnClick_TryExtend()
	{
		// Shows a price dialog for one inventory extension, or a notice when the max is already
		// reached. The price grows by one EXTEND_RUBY_FACTOR per full EXTEND_COUNT step above
		// DEFAULT_COUNT. With the max two steps above the default, extendRating is 2 and the price
		// is 3 times the factor; partial steps round down, and a max at or below the default costs
		// one factor.
		bool enable = false;
		uint currentExtendCount = 0;
		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.BaseInfo != null)
		{
			currentExtendCount = (uint)NUserInstance.sm_Instance.BaseInfo.card_inven_max_count;
			enable = currentExtendCount < NConstantsCS.Restriction.MaxInvenCardCount;
		}

		if (enable == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_BOXEXTEND_MAX_CARD"), null);
			return;
		}

		int extendRating = 0;
		int subCount = (int)currentExtendCount - NConstantsCS.CardInven.DEFAULT_COUNT;
		if (subCount > 0)
		{
			extendRating = subCount / NConstantsCS.CardInven.EXTEND_COUNT;
		}

		int rubyPrice = extendRating*NConstantsCS.CardInven.EXTEND_RUBY_FACTOR + NConstantsCS.CardInven.EXTEND_RUBY_FACTOR;
		if (NManagerBase.sm_BaseInstance != null)
		{
			GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (dialog != null)
			{
				NOkPriceDlg okPriceDlg = dialog.GetComponent<NOkPriceDlg>();
				if (okPriceDlg != null)
				{
					// The dialog calls TryExtend by name when confirmed.
					okPriceDlg.SetEvent(this, "TryExtend");

					okPriceDlg.m_strCaption = NUtil.Localize("CardInven_Extend");
					okPriceDlg.m_strBtnDesc = NUtil.Localize("Extend");
					okPriceDlg.m_strContent = string.Format(NUtil.Localize("CardInven_Extend_Ask"), NConstantsCS.CardInven.EXTEND_COUNT, currentExtendCount, NConstantsCS.Restriction.MaxInvenCardCount);

					okPriceDlg.AddPrice(WealthType.Ruby, rubyPrice);
				}
			}
		}
	}

	public void TryExtend()
	{
		// Recomputes the price with the same formula as OnClick_TryExtend, so both must change
		// together. Stops when the ruby balance check fails; otherwise asks the session to run the
		// extension request.
		uint currentExtend = 0;
		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.BaseInfo != null)
		{
			currentExtend = (uint)NUserInstance.sm_Instance.BaseInfo.card_inven_max_count;
		}

		int extendRating = 0;
		int subCount = (int)currentExtend - NConstantsCS.CardInven.DEFAULT_COUNT;
		if (subCount > 0)
		{
			extendRating = subCount / NConstantsCS.CardInven.EXTEND_COUNT;
		}

		int rubyPrice = extendRating * NConstantsCS.CardInven.EXTEND_RUBY_FACTOR + NConstantsCS.CardInven.EXTEND_RUBY_FACTOR;
		if (NUserInstance.CheckWealthBalance(WealthType.Ruby, rubyPrice, 2) == false)
			return;

		// WEB
		if ( NSession.sm_Session )
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvenExtend(false));
	}

	public void OnClick_CardOverlap()
	{
		// Flips the persisted overlap option and rebuilds directly, without the dirty-flag reload
		// that UpdateHeroDeckInven may choose.
		NConfigManager.CardOverlap = !NConfigManager.CardOverlap;
		UpdateHeroDeckInvenBySession();
	}

	public void UpdateToggle_CardOverlap()
	{
		// NGUI 의 Toggle Group으로 ON OFF 설정을 못해주고, 두개의 스프라이트로 온오프 컨트롤 해야되서 수동으로 1/0 조작한다 .
		if (m_UICardOverlapOpenObj != null)
		{
			// Called at the start of every full rebuild, so these two objects always reflect
			// NConfigManager.CardOverlap.
			m_UICardOverlapOpenObj.SetActive(NConfigManager.CardOverlap);
		}
		if (m_UICardOverlapCloseObj != null)
		{
			m_UICardOverlapCloseObj.SetActive(!NConfigManager.CardOverlap);
		}
	}

	public void ShowHeroDeckInvenGui(bool show, bool immediately = false)
	{
		// Restarts the alpha tween from the sprite's current alpha, or from the opposite end when
		// no UISprite is present, so an interrupted fade continues without a jump. Hiding waits
		// 0.4 seconds unless immediately is set; showing starts at once.
		if (m_TwAlpha != null)
		{
			UISprite uiSprite = GetComponent<UISprite>();
			m_TwAlpha.from = uiSprite != null ? uiSprite.alpha : (show ? 0.0f : 1.0f);
			m_TwAlpha.to = show ? 1.0f : 0.0f;

			if ( immediately )
				m_TwAlpha.delay = 0.0f;
			else
				m_TwAlpha.delay = show ? 0.0f : 0.4f;	// 텐위 픽기능을 제거하고 0.4초 delay을 줌

			// Resetting tweenFactor to 0 before enabling replays the tween from its start.
			m_TwAlpha.tweenFactor = 0.0f;

			m_TwAlpha.enabled = true;
		}
	}

}
