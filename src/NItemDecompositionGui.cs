/*
 * Picked inventory items are kept as numeric item seqs parsed from their GUID strings, and the
 * count and both cost labels are refreshed after every add or remove. Starting opens a price
 * dialog that is given this component and a method name, StartDecompositionByGold or
 * StartDecompositionByRuby. That method checks the balance and runs a coroutine that shows a wait
 * cover and hands the first slice of the selection to the session. Closing unmarks every picked
 * row in the inventory panel and empties the selection.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects inventory items picked for decomposition by item GUID, shows their count and the gold
/// or ruby cost, and sends the decomposition in batches of ItemDecompositionCount; the reply of
/// each batch starts the next one.
/// </summary>
public class NItemDecompositionGui : NGuiBase
{
	public static NItemDecompositionGui	sm_Instance = null;

	public UILabel	m_TxCount;
	public UILabel	m_TxGoldCost;
	public UILabel	m_TxRubyCost;

	/// <summary>
	/// Item seqs in pick order. AddDecompositionItemInfo keeps duplicates out, so Count is the
	/// number of distinct items and drives both costs.
	/// </summary>
	private List<ulong>	m_SelectedItemList = new List<ulong>();

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateCount();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	// Each item costs the gold factor, or the ruby factor for a ruby decomposition.
	int GetGoldCost()
	{
		// Example: 3 picked items with a factor of 100 cost 300; an empty selection costs 0.
		return m_SelectedItemList.Count * (int)NConstantsCS.ItemDecomposition.ITEM_DECOMPOSITION_GOLD_FACTOR;
	}

	int GetRubyCost()
	{
		return m_SelectedItemList.Count * (int)NConstantsCS.ItemDecomposition.ITEM_DECOMPOSITION_RUBY_FACTOR;
	}

	private void UpdateCount()
	{
		if (m_TxCount != null)
			m_TxCount.text = string.Format("{0}", m_SelectedItemList.Count);
		if (m_TxGoldCost != null)
			m_TxGoldCost.text = NUtil.GetMoneyString(GetGoldCost().ToString());
		if (m_TxRubyCost != null)
			m_TxRubyCost.text = NUtil.GetMoneyString(GetRubyCost().ToString());
	}

	/// <summary>
	/// bBulk marks a pick by grade, which skips the per-item notice.
	/// </summary>
	public bool AddDecompositionItemInfo(NUpdateItemInfo itemInfo, bool bBulk = false)
	{
		// Both refusals return false and leave the selection and labels unchanged; a bulk pick
		// refuses without a message.
		if (itemInfo == null || itemInfo.Item_Inst == null)
		{
			if (bBulk == false)
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemSell_0003"));
			return false;
		}

		// An equipped item is never decomposed.
		if (string.IsNullOrEmpty(itemInfo.Item_Inst.m_EquipCardGuid) == false)
		{
			if (bBulk == false)
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Cant_SellDecompositionItem"));
			return false;
		}

		// m_ItemGuid is the item seq written in decimal, so parsing gives back the seq. Picking an
		// item already in the list adds nothing, but the labels are still refreshed.
		ulong itemSeq = System.Convert.ToUInt64(itemInfo.Item_Inst.m_ItemGuid);
		if (m_SelectedItemList.Contains(itemSeq) == false)
			m_SelectedItemList.Add(itemSeq);

		UpdateCount();
		return true;
	}

	public void RemoveDecompositionItemInfo(NUpdateItemInfo itemInfo)
	{
		if (itemInfo == null || itemInfo.Item_Inst == null)
			return;

		RemoveDecompositionItemInfo(System.Convert.ToUInt64(itemInfo.Item_Inst.m_ItemGuid));
	}

	public void RemoveDecompositionItemInfo(ulong itemSeq)
	{
		// The inventory panel finds rows by the GUID string, so the seq is turned back into text
		// to clear that row's mark.
		if (NPanelItemInvenGui.sm_Instance != null)
		{
			NUpdateItemInfo updateItemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfo(itemSeq.ToString());
			if (updateItemInfo != null)
				updateItemInfo.SetSelected(false);
		}

		// Removing a seq that was never picked leaves the list as it is; the labels are redrawn
		// anyway.
		m_SelectedItemList.Remove(itemSeq);
		UpdateCount();
	}

	public bool IsSelectedItem(ulong itemSeq)
	{
		return m_SelectedItemList.Contains(itemSeq);
	}

	public bool IsEmptySelect()
	{
		return m_SelectedItemList.Count == 0;
	}

	public void OnClick_StartItemDecomposition()
	{
		if (m_SelectedItemList.Count == 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Item_NoneItemErr_Name"), NUtil.Localize("Message_Item_NoneItemErr"));
			return;
		}

		// This component and the method name are passed so that confirming the dialog can call
		// back into StartDecompositionByGold.
		NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Item_AllDecomposition"), string.Empty, WealthType.Gold, GetGoldCost(), this, "StartDecompositionByGold");
	}

	public void OnClick_StartItemDecompositionByRuby()
	{
		if (m_SelectedItemList.Count == 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Item_NoneItemErr_Name"), NUtil.Localize("Message_Item_NoneItemErr"));
			return;
		}

		NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Item_AllDecomposition"), string.Empty, WealthType.Ruby, GetRubyCost(), this, "StartDecompositionByRuby");
	}

	public void StartDecompositionByGold()
	{
		// The cost is recomputed at confirm time, so the amount checked matches the selection as
		// it stands then.
		if (NUserInstance.CheckWealthBalance(WealthType.Gold, GetGoldCost(), 2))
			StartDecomposition(false);
	}

	public void StartDecompositionByRuby()
	{
		if (NUserInstance.CheckWealthBalance(WealthType.Ruby, GetRubyCost(), 2))
			StartDecomposition(true);
	}

	/// <summary>
	/// Sends the next batch of the selection.
	/// </summary>
	public void StartDecomposition(bool isRuby)
	{
		// With an empty selection or no session, nothing is sent and no wait cover opens.
		if (m_SelectedItemList.Count == 0 || NSession.sm_Session == null)
			return;

		StartCoroutine(StartDecompositionCo(isRuby));
	}

	IEnumerator StartDecompositionCo(bool isRuby)
	{
		NPopupMessageBoxScreenCover.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true);
		// One frame passes after the wait cover opens, before the request is built.
		yield return null;

		// Example: with 25 picked items and a limit of 10, items 0 to 9 go out; with 4 picked, all
		// 4 go. GetRange copies those entries, so later edits to the selection do not change the
		// batch being sent.
		int batchCount = Mathf.Min(m_SelectedItemList.Count, (int)NConstantsCS.Restriction.ItemDecompositionCount);
		List<ulong> batch = m_SelectedItemList.GetRange(0, batchCount);

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemDeCombine(batch, isRuby));
	}

	public override void OnClick_Close()
	{
		// Every picked row still shown in the inventory panel is unmarked before the list is
		// cleared, so closing leaves no marked rows behind.
		foreach (ulong itemSeq in m_SelectedItemList)
		{
			if (NPanelItemInvenGui.sm_Instance != null)
			{
				NUpdateItemInfo updateItemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfo(itemSeq.ToString());
				if (updateItemInfo != null)
					updateItemInfo.SetSelected(false);
			}
		}
		m_SelectedItemList.Clear();

		base.OnClick_Close();
	}
}
