using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Troop panel of the hero screen: the troop (1 to 3) whose deck is shown on the field, its
/// formation, and the troop-in buttons that place the selected hero into a deck slot. The layout
/// for another troop type derives from it and overrides GetTroopType.
/// </summary>
public class NHeroDeckInfoGui : NGuiBase
{
	public static NHeroDeckInfoGui	sm_Instance = null;

	// Troop 1 is index 0.
	public UIToggle[]	m_TogglesTroopNo;
	public UILabel		m_TxCampName;
	// The part hidden while the hero detail is open; the whole panel when unset.
	public GameObject	m_DeckInfoRoot;
	public GameObject	m_HeroTroopInGuiPrefab;

	protected List<GameObject>	m_TroopInGuiList = new List<GameObject>();

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		ClearTroopInGuiList();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public virtual TroopType GetTroopType()
	{
		return NHeroManager.sm_Instance != null ? NHeroManager.sm_Instance.GetTroopType() : TroopType.Troop_Base;
	}

	static NTroopsNo GetSelectedTroopsNo()
	{
		NTroopsNo troopsNo = NCardTroopInven.sm_Instance != null ? NCardTroopInven.sm_Instance.SelectedTroopsNo : NTroopsNo.TroopsNo_1;
		return troopsNo == NTroopsNo.TroopsNo_None ? NTroopsNo.TroopsNo_1 : troopsNo;
	}

	public void OpneHeroDeckInfoGui(bool open)
	{
		GameObject root = m_DeckInfoRoot != null ? m_DeckInfoRoot : gameObject;
		root.SetActive(open);

		if (open == false)
			ClearTroopInGuiList();
	}

	/// <summary>
	/// The troop toggle handler; the troop's deck is asked from the server when it is not held
	/// yet, and the reply shows it.
	/// </summary>
	public void OnChange_TroopNo(int troopNo)
	{
		NTroopsNo troopsNo = (NTroopsNo)troopNo;
		if (troopsNo == NTroopsNo.TroopsNo_None)
			troopsNo = NTroopsNo.TroopsNo_1;
		if (troopsNo > NTroopsNo.TroopsNo_3)
			return;

		if (NCardTroopInven.sm_Instance == null)
			return;

		NCardTroopInven.sm_Instance.SelectedTroopsNo = troopsNo;
		SetToggles(troopsNo);
		ClearTroopInGuiList();

		if (NCardTroopInven.sm_Instance.Request_TroopsInfo(GetTroopType()) == false)
			SetDeckInfoGui(troopsNo);
	}

	void SetToggles(NTroopsNo troopsNo)
	{
		if (m_TogglesTroopNo == null)
			return;

		for (int i = 0; i < m_TogglesTroopNo.Length; ++i)
		{
			if (m_TogglesTroopNo[i] != null)
				m_TogglesTroopNo[i].Set(i == (int)troopsNo - 1, false);
		}
	}

	/// <summary>
	/// Called when the troop's deck info has arrived.
	/// </summary>
	public void UpdateChangeTroopNo(NTroopsNo troopsNo)
	{
		if (troopsNo == NTroopsNo.TroopsNo_None)
			troopsNo = NTroopsNo.TroopsNo_1;

		if (NCardTroopInven.sm_Instance != null)
			NCardTroopInven.sm_Instance.SelectedTroopsNo = troopsNo;

		SetToggles(troopsNo);
		SetDeckInfoGui(troopsNo);
	}

	/// <summary>
	/// Spawns the troop's deck on the field and shows its formation; deckSlot is the slot the
	/// spawn focuses on (0 for none).
	/// </summary>
	public void SetDeckInfoGui(NTroopsNo troopsNo, int deckSlot = 0)
	{
		if (troopsNo == NTroopsNo.TroopsNo_None)
			troopsNo = NTroopsNo.TroopsNo_1;

		if (NHeroManager.sm_Instance != null)
			NHeroManager.sm_Instance.SetSpawnDeckList(troopsNo, (byte)deckSlot);

		if (m_TxCampName != null && NCardTroopInven.sm_Instance != null)
		{
			NFormationType campType = NCardTroopInven.sm_Instance.GetCampFormation(GetTroopType(), troopsNo);
			if (campType == NFormationType.FormationType_None)
				campType = NFormationType.FormationType_32;
			m_TxCampName.text = NConstants.GetCampName(campType);
		}
	}

	public void UpdateTroop()
	{
		SetDeckInfoGui(GetSelectedTroopsNo());
	}

	/// <summary>
	/// After a troop change the troop-in buttons go away and the deck is shown again.
	/// </summary>
	public void ChangeTroopIn()
	{
		ClearTroopInGuiList();
		SetDeckInfoGui(GetSelectedTroopsNo());
	}

	public void ClearTroopInGuiList()
	{
		foreach (GameObject obj in m_TroopInGuiList)
		{
			if (obj != null)
				Destroy(obj);
		}
		m_TroopInGuiList.Clear();
	}

	/// <summary>
	/// Puts a troop-in button over every deck slot of the troop's formation on the field.
	/// </summary>
	public void UpdateTroopIn()
	{
		ClearTroopInGuiList();

		if (m_HeroTroopInGuiPrefab == null || NHeroManager.sm_Instance == null || NCardTroopInven.sm_Instance == null)
			return;

		NTroopsNo troopsNo = GetSelectedTroopsNo();
		NFormationType campType = NCardTroopInven.sm_Instance.GetCampFormation(GetTroopType(), troopsNo);
		GameObject[] slotObjs = NHeroManager.sm_Instance.GetCampObjList(campType);
		if (slotObjs == null)
			return;

		for (int i = 0; i < slotObjs.Length; ++i)
		{
			if (slotObjs[i] == null)
				continue;

			GameObject child = AddChild(gameObject, m_HeroTroopInGuiPrefab, false);
			if (child == null)
				continue;

			NHeroTroopInGui troopIn = child.GetComponent<NHeroTroopInGui>();
			if (troopIn != null)
			{
				// Deck slots are numbered from 1.
				troopIn.m_AttachObj = slotObjs[i];
				troopIn.InitTroopIn(i + 1, troopsNo);
			}
			m_TroopInGuiList.Add(child);
		}
	}
}
