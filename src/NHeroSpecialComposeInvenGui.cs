/*
 * Lists the special job-fragment compose recipes as a sortable, paged grid of hero cards, and
 * answers whether a recipe's materials are on hand. Start picks the first page, builds
 * m_composeCardList from the data manager's rebirth table, fills the sort popup, then rebuilds the
 * grid. After Start, UpdateHeroDeckInvenBySession runs on every refresh: it reads the sort popup
 * and high/low toggle, sorts the shared list with CmpInstList, and adds one grid item per entry on
 * the selected page. ComposeMakeCheck finds a card's recipe through GetCardRebirthInfo and checks
 * it against the troop inventory, item inventory and the user's currency.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/////////////////////////////////////////////////////////////////////////////////////
// 영웅인벤 특화 직업조각 합성
public class NHeroSpecialComposeInvenGui : NAddScrollViewItem
{
	public class SpecialRebirthInfo
	{ 
		/// <summary>
		/// The card shown in the grid; CmpInstList orders by its grade and initial stats.
		/// </summary>
		public NCardData CardData;
		/// <summary>
		/// The recipe row: its m_Page picks the tab, its m_SortIndex breaks sort ties, and its
		/// material lists drive ComposeMakeCheck.
		/// </summary>
		public NCardSpecialRebirth info;
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
	/// </summary>
	public static NHeroSpecialComposeInvenGui sm_Instance = null;

	/// <summary>
	/// Static, so every instance and CmpInstList share it; true makes larger stat values sort
	/// first.
	/// </summary>
	[HideInInspector] public static bool m_IsLow;

	public UIToggle m_ToggleHighLow;

	public UIPopupList m_PopupSort;
	protected GameSort.SortType[] m_SortTypes;
	protected GameSort.SortType m_SelectSort;

	public UILabel m_txHeroCounter;

	public GameObject m_objEmptyMessage;

	public UIToggle[] m_ToggleSort;
	private bool bInitStart = false;
	/// <summary>
	/// The recipe page (m_Page) whose entries are shown; also indexes m_ToggleSort.
	/// </summary>
	protected int m_SelectToggleIndex = 0;

	[HideInInspector] private List<string> m_CardInvenSortName = new List<string>();

	/// <summary>
	/// Built by InitComposeData and sorted in place on each refresh; lookup methods rebuild it when
	/// it is empty.
	/// </summary>
	List<SpecialRebirthInfo> m_composeCardList = new List<SpecialRebirthInfo>();

	void Awake()
	{
		sm_Instance = this;
		// Blocks UpdateHeroDeckInvenBySession until Start has built the data and the popup.
		bInitStart = false;
	}

	protected override void Start()
	{
		base.Start();
		if (NSession.sm_Session != null && NSession.sm_Session.m_SelectCardDataIndex > 0)
		{
			if (NDataManager.sm_Instance != null)
			{
				// Preselect the tab holding the session's selected card: look up its card index,
				// and if that index has no recipe, fall back to the first card in the same group
				// that does.
				Dictionary<int, NCardSpecialRebirth> info = NDataManager.sm_Instance.DATA_CARDPECIALREBIRTHDATA_MAP;
				if (info != null)
				{
					NCardSpecialRebirth findInfo = null;

					// TryGetValue sets findInfo to null on a miss, so findInfo is non-null below
					// only when some lookup succeeded.
					if (!info.TryGetValue(NSession.sm_Session.m_SelectCardDataIndex, out findInfo))
					{
						List<NCardData> data = null;
						NCardData card = NDataManager.sm_Instance.FindCardData(NSession.sm_Session.m_SelectCardDataIndex);
						if (card != null)
							data = NDataManager.sm_Instance.FindCardGroupList(card.m_CardGroup, true);

						if (data != null)
						{
							for (int i = 0; i < data.Count; ++i)
							{
								if(data[i] == null)
									continue;

								if (info.TryGetValue(data[i].m_CardIndex, out findInfo))
									break;
							}
						}
					}

					if (findInfo != null)
					{
						m_SelectToggleIndex = findInfo.m_Page;
					}
				}
			}
		}

		//초기 Data 생성
		InitComposeData();

		// Set before SetPoupList and UpdateGui, because the refresh returns early while it is
		// false.
		bInitStart = true;
		SetPoupList(GameSort.SortTool.CardInvenSpecial);
		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// m_composeCardList is created at field initialisation and never reassigned, so this check
		// always passes.
		if(m_composeCardList != null)
			m_composeCardList.Clear();

		sm_Instance = null;
	}
	
	/// <summary>
	/// Skips sort types with no display string, so popup item positions can differ from array
	/// positions. m_CardInvenSortName is cleared first, so it holds only this call's names.
	/// </summary>
	public void SetPoupList(GameSort.SortType[] array)
	{
		if (m_PopupSort == null || array == null)
		{
			return;
		}
		m_SortTypes = array;
		m_PopupSort.Clear();
		if (array.Length > 0)
		{
			int selectIndex = -1;
			m_CardInvenSortName.Clear();
			for (int i = 0; i < array.Length; i++)
			{
				string arrayString = GameSort.SortTool.GetSortString(array[i]);
				if (string.IsNullOrEmpty(arrayString))
				{
					continue;
				}
				if (selectIndex < 0)
				{
					selectIndex = m_CardInvenSortName.Count;
				}
				m_CardInvenSortName.Add(arrayString);
				m_PopupSort.AddItem(arrayString);
			}
			string selectString = string.Empty;
			// Picks the first named entry by its position in the name list.
			if (selectIndex >= 0 && m_CardInvenSortName.Count > selectIndex)
			{
				selectString = m_CardInvenSortName[selectIndex];
			}
			if (!string.IsNullOrEmpty(selectString))
			{
				m_PopupSort.Set(selectString, true);
			}
		}
	}

	public void UpdateGui()
	{
		// Coroutine that never yields before its work, so the rebuild runs at once and only skips
		// when the data manager is missing.
		StartCoroutine(UpdateGuiCo());
	}

	IEnumerator UpdateGuiCo()
	{
		if (NDataManager.sm_Instance == null)
		{
			yield break;
		}
		UpdateHeroDeckInven();
	}

	public void UpdateHeroDeckInven()
	{
		UpdateHeroDeckInvenBySession();
	}

	public void UpdateHeroDeckInvenBySession(bool bRefresh = false)
	{
		if (!bInitStart)
		{
			return;
		}
		if (m_ToggleHighLow != null)
		{
			// The toggle's value sets the sort direction for CmpInstList.
			m_IsLow = m_ToggleHighLow.value;
		}

		// 정렬
		if (m_PopupSort != null && !string.IsNullOrEmpty(m_PopupSort.value))
		{
			// Maps the popup value back onto m_SortTypes by the sort type's name.
			int index = m_SortTypes == null ? -1 : Array.FindIndex(m_SortTypes, s => GameSort.SortTool.GetSortString(s) == m_PopupSort.value);
			// If the popup value matches no sort name, m_SelectSort keeps its previous value.
			GameSort.SortType preSelectSort = m_SelectSort;
			if (index >= 0 && m_SortTypes != null && index < m_SortTypes.Length)
			{
				GameSort.SortType sort = m_SortTypes[index];
				if (preSelectSort != sort)
				{
					m_SelectSort = sort;
				}
			}
		}

		// Clears the old grid items before the visible page is rebuilt, so each refresh starts
		// from an empty grid.
		UnActiveChild();
		UpdateToggleGui();

		if (m_composeCardList == null)
		{
			return;
		}
		// Sorting happens before filtering by page, so each page keeps the same relative order.
		m_composeCardList.Sort(CmpInstList);

		for (int i = 0; i < m_composeCardList.Count; ++i)
		{
			if(m_composeCardList[i] == null)
				continue;

			if(m_composeCardList[i].CardData == null || m_composeCardList[i].info == null)
				continue;

			// Only entries on the selected tab get a grid item; the others stay in the list.
			if(m_composeCardList[i].info.m_Page != m_SelectToggleIndex)
				continue;

			GameObject other = AddItemSelf();
			if ((bool)other)
			{
				NUpdateCardInstInfo info = other.GetComponent<NUpdateCardInstInfo>();
				if (info != null)
				{
					other.SetActive(true);
					info.Card_Data = m_composeCardList[i].CardData;

					// Marks the item with whether all its materials are currently owned, as
					// computed by ComposeMakeCheck.
					info.SetMakeCheck(ComposeMakeCheck(info.Card_Data));
				}
			}
		}

		// Reapplies the highlight for the card the compose scene has selected, because the rebuilt
		// items start unselected.
		ShowSelectBox(NSceneHeroSpecialComposeGui.sm_Instance.SelectCardData, true);

		// Counts only after ResetPosition, so the counter matches the grid that was just built.
		ResetPosition();
		UpdateHeroCounter();
	}

	public void UpdateHeroCounter()
	{
		int activeCardCount = 0;
		if (mGrid != null)
		{
			// Counts active children only, which skips items that UnActiveChild left inactive;
			// zero active cards shows the empty message.
			for (int i = 0; i < mGrid.transform.childCount; ++i)
			{
				NUpdateCardInstInfo card = mGrid.transform.GetChild(i).GetComponent<NUpdateCardInstInfo>();
				if (card != null && card.gameObject != null && card.gameObject.activeSelf)
				{
					activeCardCount++;
				}
			}
		}

		if (m_txHeroCounter != null)
		{
			m_txHeroCounter.text = activeCardCount.ToString();
		}

		bool bEmpty = true;
		if (m_objEmptyMessage != null)
		{
			if (activeCardCount > 0)
			{
				bEmpty = false;
			}
			m_objEmptyMessage.SetActive(bEmpty);
		}
	}

	public void ShowSelectBox(NCardData cardData, bool check)
	{
		if (cardData == null)
		{
			return;
		}
		// Only active items are considered; the item with the matching card index gets the check
		// state and every other selected item is cleared.
		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			Transform child = mGrid.transform.GetChild(i);
			NUpdateCardInstInfo card = child.GetComponent<NUpdateCardInstInfo>();
			if (card != null && card.gameObject.activeSelf)
			{
				card.gameObject.SetActive(true);
				if (cardData.m_CardIndex == card.Card_Data.m_CardIndex)
				{
					card.SetSelected(check, true);
				}
				else if (card.Selected)
				{
					card.SetSelected(false, true);
				}
			}
		}
	}

	public NCardSpecialRebirth GetCardRebirthInfo(NCardData cardData)
	{
		// Lazily builds the list when it is empty, so this works even before Start has run.
		if (m_composeCardList.Count <= 0)
			InitComposeData();

		if (m_composeCardList != null)
		{
			// Linear search by card index that returns the first matching recipe, or null if none
			// matches.
			foreach (var item in m_composeCardList)
			{
				if (cardData.m_CardIndex == item.CardData.m_CardIndex)
					return item.info;
			}
		}
		return null;
	}

	public void InitComposeData()
	{
		// The list order follows dictionary enumeration; callers that display it sort it
		// afterwards.
		m_composeCardList.Clear();

		if (NDataManager.sm_Instance != null && NDataManager.sm_Instance.DATA_CARDPECIALREBIRTHDATA_MAP != null)
		{
			foreach (var item in NDataManager.sm_Instance.DATA_CARDPECIALREBIRTHDATA_MAP)
			{
				if(item.Value != null)
				{
					// The card is resolved from the recipe's m_Index field, not from the
					// dictionary key.
					var cardData = NDataManager.sm_Instance.FindCardData(item.Value.m_Index);
					if (cardData == null)
						continue;	//테이블에 있지만 NDataManager에서 삭제된 데이터

					if (m_composeCardList != null)
						m_composeCardList.Add(new SpecialRebirthInfo() { CardData = cardData, info = item.Value });
				}
			}
		}
	}

	/// <summary>
	/// True when any recipe produces the card with this index; builds the list lazily like
	/// GetCardRebirthInfo.
	/// </summary>
	public bool CheckComposeInst (int index)
	{
		if (m_composeCardList.Count <= 0) {
			InitComposeData();
		}

		if(m_composeCardList != null)
		{
			foreach (var item in m_composeCardList)
			{
				if (item.CardData.m_CardIndex == index) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// True only when every material requirement with a nonzero count is met; a null card or a card
	/// with no recipe gives false.
	/// </summary>
	public bool ComposeMakeCheck(NCardData cardData)
	{
		if (cardData != null)
		{
			NCardSpecialRebirth upInfo = GetCardRebirthInfo(cardData);
			if (upInfo != null)
			{
				// The card-material check is skipped when the recipe has no card list or the troop
				// inventory is absent; otherwise each nonzero entry needs that many instances,
				// e.g. count 3 with only 2 owned returns false.
				if (upInfo.m_MatCardList != null && NCardTroopInven.sm_Instance)
				{
					if(NCardTroopInven.sm_Instance.TroopDic != null)
					{
						for (int m = 0; m < upInfo.m_MatCardList.Count; ++m)
						{
							NCardSpecialRebirth.ComposeMatInfo cardMatInfo = upInfo.m_MatCardList[m];
							if (cardMatInfo.count == 0)
								continue;

							var instList = NCardTroopInven.sm_Instance.TroopDic.FindCardInstList(cardMatInfo.index);

							if (!(instList != null && instList.Count >= cardMatInfo.count))
							{
								return false;
							}
						}
					}
				}

				// Unlike the card check, a missing item list or item inventory returns false.
				if (upInfo.m_MatItemList != null && NItemInven.sm_Instance != null)
				{
					for (int m = 0; m < upInfo.m_MatItemList.Count; ++m)
					{
						NCardSpecialRebirth.ComposeMatInfo itemMatInfo = upInfo.m_MatItemList[m];
						if (itemMatInfo.count == 0)
							continue;

						var itemInst = NItemInven.sm_Instance.FindItemInstListByIndex(itemMatInfo.index);

						if (!(itemInst != null && itemInst.Count >= itemMatInfo.count))
						{
							return false;
						}
					}
				}
				else
				{
					return false;
				}

				// Only the first goods entry is read; Ruby and Diamond compare against the user's
				// balance, any other type leaves the balance at 0, and unknown item data skips the
				// check.
				if (upInfo.m_MatGoodsList != null)
				{
					NItemData item = NDataManager.sm_Instance.FindItemData(upInfo.m_MatGoodsList[0].index);
					if (item != null)
					{
						uint uCurrMat = 0;
						switch (item.m_ItemType)
						{
						case NItemType.Ruby: uCurrMat = NUserInstance.sm_Instance.Ruby; break;
						case NItemType.Diamond: uCurrMat = NUserInstance.sm_Instance.Diamond; break;
						}

						if (uCurrMat < upInfo.m_MatGoodsList[0].count)
						{
							return false;
						}
					}
				}
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		return true;
	}

	public void OnClick_ToggleSort(int index)
	{
		// Negative indexes and reselecting the current tab are ignored, so the grid rebuilds only
		// when the page changes.
		if (m_SelectToggleIndex != index && index >= 0)
		{
			m_SelectToggleIndex = index;
			UpdateHeroDeckInven();
		}
	}

	void UpdateToggleGui()
	{
		if (m_SelectToggleIndex < 0)
		{
			return;
		}
		if (m_ToggleSort != null)
		{
			// Only turns the selected toggle on; an index past the toggle array is ignored.
			if (m_SelectToggleIndex < m_ToggleSort.Length && m_ToggleSort[m_SelectToggleIndex] != null)
			{
				m_ToggleSort[m_SelectToggleIndex].value = true;
			}
		}
	}

	/// <summary>
	/// Comparator for List.Sort, used on each refresh. With m_IsLow false, smaller stats go first;
	/// with m_IsLow true, grade 5 against grade 3 returns -1, so 5 goes first. Stat ties fall back
	/// to ascending info.m_SortIndex in either direction, and entries with a null card compare as
	/// equal.
	/// </summary>
	int CmpInstList(SpecialRebirthInfo a, SpecialRebirthInfo b)
	{
		if (a != null && a.CardData != null && b != null && b.CardData != null)
		{
			switch (m_SelectSort)
			{
			// None and Grade, like the default case, order by the card's initial grade.
			case GameSort.SortType.None:
			case GameSort.SortType.Grade:
				if (a.CardData.m_InitGrade > b.CardData.m_InitGrade)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_InitGrade < b.CardData.m_InitGrade)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			case GameSort.SortType.Attack:
				if (a.CardData.m_AbilityData.m_InitAD > b.CardData.m_AbilityData.m_InitAD)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_AbilityData.m_InitAD < b.CardData.m_AbilityData.m_InitAD)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			case GameSort.SortType.Magic:
				if (a.CardData.m_AbilityData.m_InitAP > b.CardData.m_AbilityData.m_InitAP)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_AbilityData.m_InitAP < b.CardData.m_AbilityData.m_InitAP)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			case GameSort.SortType.Defence:
				if (a.CardData.m_AbilityData.m_InitArmor > b.CardData.m_AbilityData.m_InitArmor)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_AbilityData.m_InitArmor < b.CardData.m_AbilityData.m_InitArmor)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			case GameSort.SortType.Regist:
				if (a.CardData.m_AbilityData.m_InitResist > b.CardData.m_AbilityData.m_InitResist)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_AbilityData.m_InitResist < b.CardData.m_AbilityData.m_InitResist)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			case GameSort.SortType.Life:
				if (a.CardData.m_AbilityData.m_InitHP > b.CardData.m_AbilityData.m_InitHP)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_AbilityData.m_InitHP < b.CardData.m_AbilityData.m_InitHP)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			case GameSort.SortType.Mana:
				if (a.CardData.m_AbilityData.m_InitMana > b.CardData.m_AbilityData.m_InitMana)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_AbilityData.m_InitMana < b.CardData.m_AbilityData.m_InitMana)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;

			case GameSort.SortType.Critical:
				if (a.CardData.m_AbilityData.m_InitFatalChance > b.CardData.m_AbilityData.m_InitFatalChance)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_AbilityData.m_InitFatalChance < b.CardData.m_AbilityData.m_InitFatalChance)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			default:
				if (a.CardData.m_InitGrade > b.CardData.m_InitGrade)
				{
					return m_IsLow ? -1 : 1;
				}
				if (a.CardData.m_InitGrade < b.CardData.m_InitGrade)
				{
					return m_IsLow ? 1 : -1;
				}
				if (a.info.m_SortIndex > b.info.m_SortIndex)
				{
					return 1;
				}
				if (a.info.m_SortIndex < b.info.m_SortIndex)
				{
					return -1;
				}
				break;
			}
		}
		return 0;
	}
}
