/*
 * Builds and runs the event dialog: a column of tabs, one for each enabled tab-type event that is
 * alive, and a content page for the selected tab. Start registers a prefab path, tab name and
 * caption for each event type through AddPage, sorts the enabled events by type, creates a toggle
 * for each, and switches the first one on. OnClick_Tab creates a page from its registered prefab
 * the first time it is needed, caches it in m_PageList, and hides every other page. UpdateGui and
 * Send pass refreshes and messages only to pages that are active. sm_Instance exposes the dialog
 * from Awake until OnDestroy so pages can reach it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NEventDlg : NGuiBase
{
	/// <summary>
	/// Searched in list order by FindTabSpriteName.
	/// </summary>
	public List<NEventIcon> m_TabIconNameList = new List<NEventIcon>();
	public UIGrid m_TabParent;
	public GameObject m_TabPrefab;
	public UIScrollView m_TabScrollView;
	/// <summary>
	/// Filled once in Start, keyed by event type; ActiveTab, OnClick_Tab and UpdateNewMark all look
	/// tabs up here.
	/// </summary>
	private Dictionary<NEventType, UIToggle> m_TabList = new Dictionary<NEventType, UIToggle>();//탭
	
	public Transform m_PageParent;
	/// <summary>
	/// Pages are added only by OnClick_Tab and are kept for the dialog's lifetime, so switching
	/// back to a tab reuses its page and its state.
	/// </summary>
	private Dictionary<NEventType, GameObject> m_PageList = new Dictionary<NEventType, GameObject>();//캐싱된 페이지
	
	/// <summary>
	/// These three maps are filled together by AddPage and share the same keys.
	/// </summary>
	private Dictionary<NEventType, string> m_PrefabName = new Dictionary<NEventType, string>();
	private Dictionary<NEventType, string> m_TabName = new Dictionary<NEventType, string>();
	private Dictionary<NEventType, string> m_PageName = new Dictionary<NEventType, string>();//각 타이틀	
	public UILabel m_TxCaption;
	
	public GameObject m_BtnHelp;
	public static NEventDlg sm_Instance = null;


	/// <summary>
	/// Loads the prefab only to check that the path resolves and logs an error if it does not. The
	/// names are registered either way, so the tab still gets a label.
	/// </summary>
	void AddPage(NEventType eventType,string prefab,string tabName,string pageName)
	{
		GameObject pagePrefab = AssetLoader.LoadAsset<GameObject>(prefab, true, GameLoad.CachingType.Mortality_LoadStep);
		if(pagePrefab == null)
		{
			Debug.LogError("event page res cant find "+prefab);
		}
		// Dictionary.Add throws on a repeated key, so each event type may be registered only once.
		m_PrefabName.Add(eventType,prefab);
		m_TabName.Add(eventType,tabName);
		m_PageName.Add(eventType,pageName);
	}


	/// <summary>
	/// Returns default(T) when the page has not been opened yet, its object is gone, or it lacks a
	/// T component.
	/// </summary>
	public T GetPage<T>(NEventType eventType)
	{
		if(m_PageList.ContainsKey(eventType))
		{
			GameObject obj = m_PageList[eventType];
			if(obj != null)
			{
				T tt = obj.GetComponent<T>();
				if(tt != null)
				{
					return tt;
				}
			}
		}
		return default(T);
	}

	protected void Awake()
    {
		// Pages such as NEventFirstRubyPurchase reach the dialog through this static.
		sm_Instance = this;
    }
    
	protected override void Start()
    {
		base.Start();
		
		if(m_TxCaption != null)
			m_TxCaption.text = string.Empty;
		if(m_TabPrefab != null)
		{
			m_TabPrefab.SetActive(false);
		}
		// Tabs are built only when the event inventory exists and the tab grid has no children
		// yet.
		if(NEventInven.sm_Instance == null)
			return;
		if(m_TabParent != null && m_TabParent.transform.childCount > 0)
			return;
		AddPage(NEventType.ShopRepurchaseDiscount, "bundle/gui/event/NEventSaleAgainSummon.prefab", NUtil.Localize("Event_RepurchaseDiscount_Tab"),NUtil.Localize("Event_RepurchaseDiscount"));
		AddPage(NEventType.MultipleReward, "bundle/gui/event/NEventBurning.prefab", NUtil.Localize("Event_MultipleReward"), NUtil.Localize("Event_MultipleReward"));
		AddPage(NEventType.ExchangeObject, "bundle/gui/event/NEventCollection.prefab", NUtil.Localize("Event_Exchange"), NUtil.Localize("Event_Exchange"));
		AddPage(NEventType.ShopFirstRubyPurchase, "bundle/gui/event/NEventFirstRubyPurchase.prefab", NUtil.Localize("Event_FirstRubyPurchase_Tab"), NUtil.Localize("Event_FirstRubyPurchase"));
		AddPage(NEventType.RubyChargeBonus, "bundle/gui/event/NEventChargeBonus.prefab", NUtil.Localize("Event_RubyChargeBonus"), NUtil.Localize("Event_RubyChargeBonus"));
		AddPage(NEventType.LoginTimeReward, "bundle/gui/event/NEventJoin.prefab", NUtil.Localize("Event_LoginTimeReward"), NUtil.Localize("Event_LoginTimeReward"));
		AddPage(NEventType.DiceGame, "bundle/gui/event/NEventDiceGui.prefab", NUtil.Localize("Event_DiceGame"), NUtil.Localize("Event_DiceGame"));
		AddPage(NEventType.RouletteGame, "bundle/gui/event/NEventRouletteGui.prefab", NUtil.Localize("Event_RouletteGame"), NUtil.Localize("Event_RouletteGame"));
		AddPage(NEventType.Expedition, "bundle/gui/event/NEventExpeditionGui.prefab", NUtil.Localize("Event_Expdition"), NUtil.Localize("Event_Expdition"));
		AddPage(NEventType.ExpeditionReturnUser, "bundle/gui/event/NEventExpeditionGui.prefab", NUtil.Localize("Event_ExpditionReturnUser"), NUtil.Localize("Event_ExpditionReturnUser"));
		AddPage(NEventType.PurchaseStep, "bundle/gui/event/NEventChargeStep.prefab", NUtil.Localize("Event_PurchaseStep"), NUtil.Localize("Event_PurchaseStep"));
		AddPage(NEventType.ShopRateUp, "bundle/gui/event/NEventShopRateUp.prefab", NUtil.Localize("Event_ShopRateUp_Tab"), NUtil.Localize("Event_ShopRateUp"));
		AddPage(NEventType.ShopPlusOne, "bundle/gui/event/NEventShopPlusOne.prefab", NUtil.Localize("Event_ShopPlusOne"), NUtil.Localize("Event_ShopPlusOne"));
		AddPage(NEventType.Attendence, "bundle/gui/event/NEventAttendanceGui.prefab", NUtil.Localize("Event_Attendence"), NUtil.Localize("Event_Attendence"));
		AddPage(NEventType.WeekAttribute, "bundle/gui/event/NEventWeekAttributeGui.prefab", NUtil.Localize("Event_WeekAttribute"), NUtil.Localize("Event_WeekAttribute"));
		AddPage(NEventType.AppointTarget, "bundle/gui/event/NEventIntentionPointGui.prefab", NUtil.Localize("Event_IntentionPoint"), NUtil.Localize("Event_IntentionPoint"));
		AddPage(NEventType.BingoGame, "bundle/gui/event/NEventBingGoGui.prefab", NUtil.Localize("Event_BingoGame"), NUtil.Localize("Event_BingoGame"));
		AddPage(NEventType.CoinDozer, "bundle/gui/event/NEventCoinDozerGui.prefab", NUtil.Localize("Event_CoinDozer"), NUtil.Localize("Event_CoinDozer"));
		// The enabled events are sorted in ascending order of eventType, so types 5, 2, 9 become
		// 2, 5, 9. That order sets both the tab order and which tab starts selected.
		List<NetEventInfo> eventList = NEventInven.sm_Instance.GetEnableEventListByType();
		////이벤트가 E0,E1,E2 이런식으로 타입순으로 와야됨
		eventList.Sort((NetEventInfo i1,NetEventInfo i2)=>
		{
			if(i1.eventType > i2.eventType)
				return 1;
			else if(i1.eventType < i2.eventType)
				return -1;
			return 0;
		});
		
		// Creates one tab for each event that is both a tab event and alive. A second event of the
		// same type would throw on m_TabList.Add.
		for(int i=0;i<eventList.Count;++i)
		{
			NetEventInfo eventInfo = eventList[i];
			if(!NEventInven.sm_Instance.IsEventTab(eventInfo))
				continue;
			if(!NEventInven.sm_Instance.IsAlive(eventInfo))
				continue;
			GameObject prefab = AddChild(m_TabParent.gameObject, m_TabPrefab, false);
			if(prefab == null)
				continue;
			UIToggle toggle = prefab.GetComponent<UIToggle>();
			if(toggle != null)
			{
				m_TabList.Add(eventInfo.eventType,toggle);
			}
		}
		
		bool first = false;
		// The second pass activates each created tab. Only the first one in sorted order is
		// switched on through value; the rest are set off through Set(false, false).
		for(int i=0;i<eventList.Count;++i)
		{
			NetEventInfo eventInfo = eventList[i];
			if(eventInfo == null)
				continue;
			if(!NEventInven.sm_Instance.IsEventTab(eventInfo))
				continue;
			if(!m_TabList.ContainsKey(eventInfo.eventType))
				continue;
			UIToggle toggle = m_TabList[eventInfo.eventType];
			if(toggle==null)
				continue;
			toggle.gameObject.SetActive(true);

			if(first == false)
			{
				first = true;
				toggle.value = true;
			}
			else
			{
				toggle.Set(false, false);
			}
			
			NEventTab tab = toggle.GetComponent<NEventTab>();
			if(tab == null)
				continue;
			// OnClick_Tab casts its int argument back to NEventType, so Index must hold the enum
			// value for its lookup in m_TabList to match.
			tab.Index = (int)eventInfo.eventType;
			tab.EventType = eventInfo.eventType;//이것을 이용해서 탭선택해야됨
			
			if(m_TabName.ContainsKey(eventInfo.eventType))
				tab.SetName(m_TabName[eventInfo.eventType]);
			else
				tab.SetName(string.Empty);
		}
		// Tabs were added above, so the grid is laid out again and the scroll view is reset to
		// show the first tab.
		if(m_TabParent != null)
		{
			m_TabParent.repositionNow = false;
			m_TabParent.Reposition();
		}
		if(m_TabScrollView != null)
		{
			m_TabScrollView.ResetPosition();
			if(m_TabScrollView.panel!=null)
			{
				m_TabScrollView.panel.Refresh();
			}
		}
		if(NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.Account1stDone(NAccount1st.Event);
		}
    }
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
	/// <summary>
	/// Shows or hides one event's tab and hides every cached page. If the event inventory is
	/// missing, the tab-event check is skipped rather than failing. A tab without NEventTab returns
	/// before the grid is laid out again.
	/// </summary>
	public void ActiveTab(NetEventInfo eventInfo,bool active)
	{
		if(NEventInven.sm_Instance != null && !NEventInven.sm_Instance.IsEventTab(eventInfo))
			return;
		
		if(!m_TabList.ContainsKey(eventInfo.eventType))
			return;
		UIToggle toggle = m_TabList[eventInfo.eventType];
		if(toggle==null)
			return;
		
		toggle.gameObject.SetActive(active);
		foreach(KeyValuePair<NEventType,GameObject> kvp in m_PageList)
		{
			GameObject go = kvp.Value;
			if(go == null)
				continue;
			go.SetActive(false);
		}
		
		NEventTab tab = toggle.GetComponent<NEventTab>();
		if(tab == null)
			return;

		if(m_TabParent != null)
		{
			m_TabParent.repositionNow = false;
			m_TabParent.Reposition();
		}
		if(m_TabScrollView != null)
		{
			m_TabScrollView.ResetPosition();
			if(m_TabScrollView.panel!=null)
			{
				m_TabScrollView.panel.Refresh();
			}
		}
	}
    
    void Update()
    {
		// Runs every frame while the dialog exists.
		if(NUserInstance.sm_Instance != null)
		{
			NUserInstance.sm_Instance.UpdateChangeLoginTime();
		}
    }
	/// <summary>
	/// Refreshes only pages whose own active flag is set, then lets every tab recompute its new
	/// mark.
	/// </summary>
	public void UpdateGui()
	{
		foreach(KeyValuePair<NEventType,GameObject> kvp in m_PageList)
		{
			GameObject go = kvp.Value;
			if(go == null)
				continue;
			if(go!=null && !go.activeSelf)
			{
				continue;
			}
			NEventPage pageRoot = go.GetComponent<NEventPage>();
			if(pageRoot != null)
			{
				pageRoot.UpdateGui();
			}
		}
		UpdateNewMark();
	}
	/// <summary>
	/// Calls the named method by SendMessage on each active cached page. DontRequireReceiver lets
	/// pages without that method ignore it.
	/// </summary>
	public void Send(string method)
	{
		if(string.IsNullOrEmpty(method))
			return;
		
		foreach(KeyValuePair<NEventType,GameObject> kvp in m_PageList)
		{
			GameObject go = kvp.Value;
			if(go == null)
				continue;
			if(go!=null && !go.activeSelf)
			{
				continue;
			}
			NEventPage pageRoot = go.GetComponent<NEventPage>();
			if(pageRoot != null)
			{
				if(pageRoot.gameObject.activeSelf)
				{
					pageRoot.SendMessage(method, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	/// <summary>
	/// The help button is hidden first and shown again at the end only for DiceGame.
	/// </summary>
	public void OnClick_Tab(int tagPage)
	{
		if(m_BtnHelp!=null)
			m_BtnHelp.SetActive(false);
		if(!m_TabList.ContainsKey((NEventType)tagPage))
			return;
		// Returns when the toggle is off, so only the tab that is now selected loads a page.
		if(m_TabList[(NEventType)tagPage].value==false)
			return;
		
		NEventTab tab = m_TabList[(NEventType)tagPage].GetComponent<NEventTab>();
		if(tab==null)
			return;
		if(NEventInven.sm_Instance != null)
		{
			// OnClick_Help reads LastEventType later.
			NEventInven.sm_Instance.LastEventType = tab.EventType;
		}
		if(m_PageName.ContainsKey(tab.EventType))
		{
			m_TxCaption.text = m_PageName[tab.EventType];
		}
		else
			m_TxCaption.text = string.Empty;

		foreach(KeyValuePair<NEventType,GameObject> kvp in m_PageList)
		{
			if(kvp.Value == null)
				continue;
			kvp.Value.SetActive(false);
		}
		// The first visit creates the page from its registered prefab, activates it, caches it,
		// and sets its m_EventType. Expedition and ExpeditionReturnUser share one prefab, and this
		// field tells the two instances apart.
		if(!m_PageList.ContainsKey(tab.EventType))
		{
			if(!m_PrefabName.ContainsKey(tab.EventType)||string.IsNullOrEmpty(m_PrefabName[tab.EventType]))
				return;
			
			GameObject pagePrefab = AssetLoader.LoadAsset<GameObject>(m_PrefabName[tab.EventType], true, GameLoad.CachingType.Mortality_LoadStep);
			if(pagePrefab == null)
			{
				Debug.LogError("event page res cant find "+m_PrefabName[tab.EventType]);
				return;
			}
			NEventPage pageRoot = null;
			GameObject obj = AddChild(m_PageParent.gameObject,pagePrefab, false);
			if(obj != null)
			{
				obj.SetActive(true);
				m_PageList.Add(tab.EventType,obj);
				pageRoot = obj.GetComponent<NEventPage>();
			}
			if(pageRoot!=null)
			{
				pageRoot.m_EventType = tab.EventType;
			}
		}
		GameObject activeObj = m_PageList[tab.EventType];
		if(activeObj!=null)
		{
			activeObj.SetActive(true);
		}
		if(tab.EventType == NEventType.DiceGame && m_BtnHelp!=null)
		{
			m_BtnHelp.SetActive(true);
		}
	}
	/// <summary>
	/// Each tab works out its own mark. The dialog only walks over the tabs.
	/// </summary>
	public void UpdateNewMark()
	{
		if(m_TabList == null || m_TabList.Count <= 0)
			return;
		foreach(KeyValuePair<NEventType,UIToggle> kvp in m_TabList)
		{
			if(kvp.Value == null)
				continue;
			NEventTab tab = kvp.Value.GetComponent<NEventTab>();
			if(tab==null)
				continue;
			tab.UpdateNewMark();
		}
	}






	/// <summary>
	/// Returns the sprite of the first entry whose type matches, or an empty string when none does.
	/// </summary>
	public string FindTabSpriteName(NEventType eventType)
	{
		foreach(NEventIcon eventIcon in m_TabIconNameList)
		{
			if(eventIcon == null)
				continue;
			if(eventIcon.m_EventType == eventType)
			{
				return eventIcon.m_SpriteName;
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Opens the dice help dialog only when the last selected tab was DiceGame.
	/// </summary>
	public void OnClick_Help()
	{
		if(NEventInven.sm_Instance.LastEventType == NEventType.DiceGame)
		{
			if(NManagerBase.sm_BaseInstance != null)
			{
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/event/NEventDiceHelp.prefab", GameLoad.CachingType.Mortality_LoadStep);
			}
		}
	}
}
