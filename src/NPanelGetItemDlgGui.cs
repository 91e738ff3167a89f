/*
 * Shows a dialog announcing an obtained item. The static opener pushes the dialog prefab, stores
 * the item on its component and starts a coroutine that fills the item info widget and the
 * localized message one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPanelGetItemDlgGui : NGuiBase
{
	public	UILabel			m_TxMessage				= null;
	public	NUpdateItemInfo	m_UpdateItemInfo		= null;
	[HideInInspector]
	public	NItemInstance	m_ItemInst				= null;

	//---------------------------------------------------------------------
	// static
	//---------------------------------------------------------------------
	public static void OpenItemGetDlg( NItemInstance item_inst )
	{
		GameObject go = NManagerBase.sm_BaseInstance.PushDialog(
			 "bundle/gui/item/NPanelItemGetDlg.prefab",
			 GameLoad.CachingType.Mortality_LoadStep
			 );

		if (go != null)
		{
			NPanelGetItemDlgGui dlg = go.GetComponent<NPanelGetItemDlgGui>();
			if (dlg != null)
			{
				// The item must be set before StartUpdateGui, because the coroutine reads it after
				// its wait.
				dlg.m_ItemInst = item_inst;
				dlg.StartUpdateGui();
			}
		}
	}

	//---------------------------------------------------------------------
	// custom function
	//---------------------------------------------------------------------
	public void StartUpdateGui()
	{
		StopCoroutine("UpdateGuiCo");
		StartCoroutine(UpdateGuiCo());
	}

	IEnumerator UpdateGuiCo()
	{
		// 몇몇 컴포넌트들은 다음 함수 한 루틴이 지나야 데이터가 갱신되는 경우가 있다. 
		// 구조적으로 변경할 수 있다면 변경토록하지만 그렇지않으면 다음과 같이 대기한다.
		yield return new WaitForEndOfFrame();

		// 정보 갱신.
		if (m_UpdateItemInfo != null)
		{
			m_UpdateItemInfo.Item_Inst = m_ItemInst;
		}
		if (m_TxMessage != null && m_ItemInst != null)
		{
			// The item name fills the format placeholder and an exclamation mark is appended; with
			// no item set the label is left as it was.
			m_TxMessage.text = String.Format(NUtil.Localize("Label_Item_Get"), m_ItemInst.GetItemName()) + "!";
		}
	}
}
