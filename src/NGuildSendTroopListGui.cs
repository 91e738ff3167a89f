/*
 * Fills a scroll-view grid with the guild's sent-troop cards, sorted by a stat picked from a
 * popup, in a direction set by a high/low toggle. SetPoupList loads the popup with the display
 * names of the given sort types. UpdateGuildSendTroopListGui maps the popup text back to a sort
 * type, clears the grid, reads NGuildInven.sm_Instance.SendTroops and adds one NUpdateCardInstInfo
 * item per card in CardSort order. UpdateGuildSendTroopListGuiBySession first asks NGuildInven for
 * the card list and rebuilds at once only when no request was sent. The static m_IsLow and
 * m_SelectSort are set before List.Sort runs, because CardSort reads both on every comparison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuildSendTroopListGui : NAddScrollViewItem
{
	/// <summary>
	/// Assigned in Awake and set back to null in OnDestroy.
	/// </summary>
	public static NGuildSendTroopListGui sm_Instance = null;

	/// 카드 포인트
	public UILabel m_Counter;
	/// <summary>
	/// Its current value is a display name, which UpdateGuildSendTroopListGui matches against
	/// m_SortTypes to choose the sort type.
	/// </summary>
	public UIPopupList m_PopupSort;
	public GameObject m_ToggleParent;
	/// <summary>
	/// Its value is copied into m_IsLow on each rebuild. True makes CardSort put larger values
	/// first.
	/// </summary>
	public UIToggle m_ToggleHighLow;

	/// <summary>
	/// Static, so every instance shares one direction flag.
	/// </summary>
	[HideInInspector]
	public static bool  m_IsLow = false;

	/// <summary>
	/// Display names in popup order. Sort types whose name is empty are not in this list.
	/// </summary>
	[HideInInspector]
	private List<string> m_CardInvenSortName = new List<string>();
	//자식 아이템 참조
	protected GameSort.SortType[] 	m_SortTypes; 
	/// <summary>
	/// The sort type CardSort switches on. It keeps its previous value when the popup text matches
	/// no entry in m_SortTypes.
	/// </summary>
	protected GameSort.SortType   m_SelectSort;

	public NPlayer m_ComparePlayerA; // 카드 비교를 위해서 가상으로 카드의 능력치를 계산.
	/// <summary>
	/// When both compare players are set, CardSort builds each card into one of them and compares
	/// total max stats. Otherwise it falls back to the card's initial ability data.
	/// </summary>
	public NPlayer m_ComparePlayerB;
	public bool	   m_ChildCollitionDisable; // 자식아이템의 Collition 을 비활성화 한다. - 길드 창고에서 Collition 을 비활성화

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	/// 정렬 리스트 등록, 고등 순 부터 시작
	public void SetPoupList(GameSort.SortType[] array)
	{
		// With no popup or no array nothing changes, and m_SortTypes keeps its old value.
		if (m_PopupSort == null || array == null) 
		{
			return;
		}

		// The selected popup item is later mapped back to a sort type by its name in this array.
		m_SortTypes = array;
		// Clear runs even for an empty array, so an empty array leaves an empty popup.
		m_PopupSort.Clear ();

		if (array.Length > 0) 
		{
			// Name-list index of the first sort type that has a display name. Types with no name
			// are left out of the popup.
			int defalut = -1;
			// The name list is rebuilt only for a non-empty array. An empty array keeps the
			// previous names.
			m_CardInvenSortName.Clear();
			for (int i = 0; i < array.Length; i++) 
			{
				string name = GameSort.SortTool.GetSortString(array [i]);
				if(string.IsNullOrEmpty(name))
				{
					continue;
				}
				// Names are only appended, so the first accepted name always lands at index 0:
				// defalut ends as 0, or stays -1 when every name is empty. Example: names "",
				// "Attack", "Job" give a popup of Attack, Job and defalut 0.
				if (defalut < 0) 
				{
					defalut = m_CardInvenSortName.Count;
				}

				m_CardInvenSortName.Add(name);
				m_PopupSort.AddItem (name);
			}

			string defaultString = string.Empty;
			if (defalut >= 0) 
			{
				if(m_CardInvenSortName.Count > defalut)
				{
					defaultString = m_CardInvenSortName[defalut];
				}
			}

			if(!string.IsNullOrEmpty(defaultString))
			{
				// Selects the first listed name as the popup's default.
				m_PopupSort.Set (defaultString, true);
			}
		}
	}

	// 하이.로우 토클.
	public void OnToggleHighLow()
	{
		// The toggle is flipped here, then the list refreshes through the session path.
		if (m_ToggleHighLow != null) 
		{
			m_ToggleHighLow.value = !m_ToggleHighLow.value;
		}

		UpdateGuildSendTroopListGuiBySession();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Restarts the card-info refresh coroutine on every grid child whose card has this sequence,
	/// not just the first match. Children with no card instance are skipped.
	/// </summary>
	public void UpdateGuildSendTroopListGuiByCardSeq(ulong card_seq)
	{
		if(mGrid != null)
		{
			for (int i = 0; i < mGrid.transform.childCount; i++)
			{
				Transform child = mGrid.transform.GetChild(i);
				if (child != null)
				{
					var comp = child.GetComponent<NUpdateCardInstInfo>();
					if (comp.Card_Inst != null)
					{
						if(comp.Card_Inst.Card_Seq == card_seq)
						{
							comp.StartUpdateByCardInstCo();
						}
					}
					
					
				}
			}
		}
	}

	public void UpdateGuildSendTroopListGuiBySession()
	{
		// A true return from Request_GuildCardList means a request went out, and the rebuild is
		// not done here. When it returns false, or NGuildInven is absent, the grid is rebuilt from
		// the data already held.
		bool isSessionSend = false;
		if(NGuildInven.sm_Instance != null)
		{
			isSessionSend = NGuildInven.sm_Instance.Request_GuildCardList(false);
		}

		if(!isSessionSend)
		{
			UpdateGuildSendTroopListGui ();
		}

	}

	/// <summary>
	///길드 카드 업데이트 처리
	///MsgHandler_GetGuildList:
	///MsgHandlerCS.DGS_REP_GETGUILDCARDLIST:
	///Send_CPacket_GuildCardList:
	///Send_CPacket_GuildCardSupport:
	///OnSelectCard:
	///OnCheck_OK_SelectCard:
	/// </summary>
	public void UpdateGuildSendTroopListGui()
	{
		// The toggle state goes into the static flag before sorting, so CardSort sees the current
		// direction.
		if (m_ToggleHighLow != null) {
			m_IsLow = m_ToggleHighLow.value;
		}

		if(m_PopupSort != null && !string.IsNullOrEmpty(m_PopupSort.value))
		{
			// Linear search for the sort type whose display name equals the popup text, taking the
			// first match. If none matches, i stays -1 and m_SelectSort keeps its old value.
			int i = -1;
			if (m_SortTypes != null)
			{
				for (int k = 0; k < m_SortTypes.Length; k++)
				{
					if (GameSort.SortTool.GetSortString(m_SortTypes[k]) == m_PopupSort.value)
					{
						i = k;
						break;
					}
				}
			}
			GameSort.SortType type = m_SelectSort;

			if (i >= 0 && m_SortTypes != null && i < m_SortTypes.Length) 
			{
				type = m_SortTypes [i];

				if(m_SelectSort != type)
				{
					m_SelectSort = type;
				}
			}
		}

		//카드 표시 초기화
		UnActiveChild();
		// The grid is cleared before the card check, so a missing list leaves the grid empty
		// rather than showing stale items.
		NCardInstance[] cards = null;

		if(NGuildInven.sm_Instance != null)
		{
			cards = NGuildInven.sm_Instance.SendTroops;
		}
		if (cards == null) //받아오지 않았으면 리턴
		{
			return;
		}

		//길드 부대원과 세션 카드 카운트 정보
		if (m_Counter != null) 
		{
			// Shows the card count over the configured limit. Example: 7 cards against a limit of
			// 20 reads "7 / 20".
			m_Counter.text = string.Format ("{0} / {1}", cards.Length, NConstantsCS.GuildSetting.SendTroopInvenMax);
		}

		// With zero cards the counter still reads 0 over the limit, but no items are added and the
		// grid is not repositioned.
		if (cards.Length <= 0) {
			return;
		}

		// Sorting a copy leaves NGuildInven's SendTroops array in its own order.
		List<NCardInstance> list = new List<NCardInstance> (cards);
		list.Sort (CardSort);
        if(mGrid != null)
        {
            foreach (NCardInstance card_inst in list)
            {
                // A null item from AddItemSelf skips that card.
                GameObject obj = AddItemSelf();
                if (obj == null)
                {
                    continue;
                }
				// Turns off the item's Collider so the item gets no input.
				if(m_ChildCollitionDisable)
				{
					Collider comp = obj.GetComponent<Collider>();
					if(comp != null)
					{
						comp.enabled = false;
					}
				}

				NUpdateCardInstInfo item = obj.GetComponent<NUpdateCardInstInfo>();
                // An item without NUpdateCardInstInfo cannot show a card, so it is destroyed
                // rather than left blank in the grid.
                if (item == null)
                {
					/// ERROR
					Destroy (obj);
					continue;
                }

				item.m_bFromCardSelector = true; // NUpdateCardInfo에서 바로 디테일 UI가 열리도록 조작 
				item.Card_Inst = card_inst;

            }
            // Lays out all new items once, after the loop.
            mGrid.Reposition();
        }


		if(mScrollView != null)
		{
        	// The scroll position resets after every rebuild.
        	mScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Comparison for List.Sort. The primary key is the stat chosen by m_SelectSort, and ties fall
	/// through initial grade, enhance level, card level and card index. A larger left value returns
	/// 1 when m_IsLow is false (ascending) and -1 when it is true (descending). Example: Attack 120
	/// against 90 with m_IsLow true returns -1, so the 120 card comes first.
	/// </summary>
	public int CardSort(NCardInstance c1, NCardInstance c2)
	{
		// If either card lacks its card data or ability data, the pair compares as equal.
		if (c1 == null ||
			c1.m_CardData == null ||
			c1.m_CardData.m_AbilityData == null ||
			c2 == null ||
			c2.m_CardData == null ||
			c2.m_CardData.m_AbilityData == null) 
		{
			return 0;
		}

		// Both values start at 0, so a sort type not handled below is decided only by the
		// tie-breakers.
		double compareValueL = 0;
		double compareValueR = 0;

		switch(m_SelectSort)
		{
			case GameSort.SortType.Elemental:
			{
				compareValueL = (int)c1.m_CardData.m_Attribute;
				compareValueR = (int)c2.m_CardData.m_Attribute;
			}break;
			case GameSort.SortType.Job:
			{
				compareValueL = (int)c1.m_CardData.m_JobType;
				compareValueR = (int)c2.m_CardData.m_JobType;
			}break;
			case GameSort.SortType.Attack:
			{
				if(m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					// Each comparison rebuilds both shared compare players, so their state only
					// holds for the pair being compared. The work repeats for every comparison the
					// sort makes.
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);

					compareValueL = m_ComparePlayerA.m_Ability.GetTotalAdMax(null);
					compareValueR = m_ComparePlayerB.m_Ability.GetTotalAdMax(null);
				}
				else
				{
					compareValueL = (int)c1.m_CardData.m_AbilityData.m_InitAD;
					compareValueR = (int)c2.m_CardData.m_AbilityData.m_InitAD;
				}
			}break;
			case GameSort.SortType.Magic:
			{
				if(m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);

					compareValueL = m_ComparePlayerA.m_Ability.GetTotalApMax(null);
					compareValueR = m_ComparePlayerB.m_Ability.GetTotalApMax(null);
				}
				else
				{
					compareValueL = (int)c1.m_CardData.m_AbilityData.m_InitAP;
					compareValueR = (int)c2.m_CardData.m_AbilityData.m_InitAP;
				}
				
			}break;
			case GameSort.SortType.Defence:
			{
				if(m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);

					compareValueL = m_ComparePlayerA.m_Ability.GetTotalArmorMax(null);
					compareValueR = m_ComparePlayerB.m_Ability.GetTotalArmorMax(null);
				}
				else
				{
					compareValueL = (int)c1.m_CardData.m_AbilityData.m_InitArmor;
					compareValueR = (int)c2.m_CardData.m_AbilityData.m_InitArmor;
				}
				
			}break;
			case GameSort.SortType.Regist:
			{
				if(m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);

					compareValueL = m_ComparePlayerA.m_Ability.GetTotalResistMax(null);
					compareValueR = m_ComparePlayerB.m_Ability.GetTotalResistMax(null);
				}
				else
				{
					compareValueL = (int)c1.m_CardData.m_AbilityData.m_InitResist;
					compareValueR = (int)c2.m_CardData.m_AbilityData.m_InitResist;
				}
				
			}break;
			case GameSort.SortType.Life:
			{
				if(m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);

					compareValueL = m_ComparePlayerA.m_Ability.GetTotalLifeMax(null);
					compareValueR = m_ComparePlayerB.m_Ability.GetTotalLifeMax(null);
				}
				else
				{
					compareValueL = (int)c1.m_CardData.m_AbilityData.m_InitHP;
					compareValueR = (int)c2.m_CardData.m_AbilityData.m_InitHP;
				}
				
			}break;
			case GameSort.SortType.Mana:
			{
				if(m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);

					compareValueL = m_ComparePlayerA.m_Ability.GetTotalManaMax(null);
					compareValueR = m_ComparePlayerB.m_Ability.GetTotalManaMax(null);
				}
				else
				{
					compareValueL = (int)c1.m_CardData.m_AbilityData.m_InitMana;
					compareValueR = (int)c2.m_CardData.m_AbilityData.m_InitMana;
				}
				
			}break;
			case GameSort.SortType.Critical:
			{
				if(m_ComparePlayerA != null && m_ComparePlayerB != null)
				{
					m_ComparePlayerA.BuildPlayerNoModel(c1);
					m_ComparePlayerB.BuildPlayerNoModel(c2);

					compareValueL = m_ComparePlayerA.m_Ability.GetTotalFatalChanceMax(null);
					compareValueR = m_ComparePlayerB.m_Ability.GetTotalFatalChanceMax(null);
				}
				else
				{
					// Fatal chance is cast to float rather than int, so fractional values still
					// count.
					compareValueL = (float)c1.m_CardData.m_AbilityData.m_InitFatalChance;
					compareValueR = (float)c2.m_CardData.m_AbilityData.m_InitFatalChance;
				}
				
			}break;
		}

		if(compareValueL > compareValueR) 
		{
			return m_IsLow ? -1 : 1;
		}
		if(compareValueL < compareValueR) 
		{
			return m_IsLow ? 1 : -1;
		}

		// 능력치가 같으면 
		// 최대 콜로니 카드 등급순 (예> 카드 a와 b의 최대 콜로니 능력치가 같다면 -> b등급 3성 > a등급 2성 이면 b가 먼저)
		if(c1.m_CardData.m_InitGrade > c2.m_CardData.m_InitGrade) 
		{
			return m_IsLow ? -1 : 1;
		}
		if(c1.m_CardData.m_InitGrade <c2.m_CardData.m_InitGrade) 
		{
			return m_IsLow ? 1 : -1;
		}
		// 최대 강화 단계 순
		if(c1.GetCardEnhance() > c2.GetCardEnhance()) 
		{
			return m_IsLow ? -1 : 1;
		}
		if(c1.GetCardEnhance() < c2.GetCardEnhance()) 
		{
			return m_IsLow ? 1 : -1;
		}
		// 최대 카드 레벨 순
		if(c1.Level > c2.Level) 
		{
			return m_IsLow ? -1 : 1;
		}
		if(c1.Level < c2.Level) 
		{
			return m_IsLow ? 1 : -1;
		}

		// Card index is the last key. Only cards equal on every key return 0.
		if(c1.m_CardData.m_CardIndex > c2.m_CardData.m_CardIndex) 
		{
			return m_IsLow ? -1 : 1;
		}
		if(c1.m_CardData.m_CardIndex < c2.m_CardData.m_CardIndex) 
		{
			return m_IsLow ? 1 : -1;
		}
		//모두 같다면,
		return 0;
	}

}
