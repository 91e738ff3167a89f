/*
 * Lists the guild storage items in a scroll view, sorted, with a count shown against the slot
 * maximum. UpdateGuiCheckSession asks the guild inventory for storage data and redraws immediately
 * only when no request went out. UpdateGui hides the existing rows, sorts the shared
 * StorageItemMap list in place with ItemSort, then adds one row for each non-null item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPanelGuildStorageInvenGui : NAddScrollViewItem
{
	public static NPanelGuildStorageInvenGui sm_Instance;

	public UILabel m_lbCount;

	/// <summary>
	/// Static sort direction read by ItemSort; when true, higher values sort first.
	/// </summary>
	public static bool m_IsLow = true;

	#region Monobehaviour methods

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateGuiCheckSession();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	#endregion //Monobehaviour methods

	public void UpdateGuiCheckSession()
	{
		bool req_sent = false;

		if (NGuildInven.sm_Instance != null)
		{
			// A true result means a request went out, and this method then skips the redraw.
			req_sent = NGuildInven.sm_Instance.Request_StorageInven();
		}

		// Not Session (Taken data)
		if (false == req_sent)
		{
			UpdateGui();
		}
	}

	public void UpdateGui()
	{
		UnActiveChild();

		int count = 0;
		List<NItemInstance> items = null;

		if (NGuildInven.sm_Instance != null)
		{
			items = NGuildInven.sm_Instance.StorageItemMap;
		}

		if( items != null )
		{
			// 아이템 정렬
			count = items.Count;
			// The count shown includes null entries, which get no row in AddItemGui.
			if( count > 1 )
			{
				items.Sort( ItemSort );
			}
		}

		AddItemGui(items);
		
		ResetPosition();

		if (m_lbCount != null)
		{
			m_lbCount.text = string.Format("{0} / {1}", count, NConstantsCS.GuildInven.MAX_INVEN_SLOT);
		}
	}

	[HideInInspector]
	private List<NUpdateItemInfo> m_UpdateItemInfoList = new List<NUpdateItemInfo>();

	private void AddItemGui(List<NItemInstance> items)
	{
		if( items == null || items.Count <= 0 )
			return;
		
		for( int i=0; i < items.Count; ++i)
		{
			NItemInstance itemInst = items[i];
			if( itemInst == null )	continue;
			
			GameObject newGo = AddItemSelf();
			if( newGo == null )	continue;
			
			newGo.gameObject.SetActive(true);

			NUpdateItemInfo itemUp = newGo.GetComponent<NUpdateItemInfo>();
			if( itemUp != null )
			{
				itemUp.Item_Inst = itemInst;
				m_UpdateItemInfoList.Add(itemUp);
			}
		}
	}

	/// <summary>
	/// Compares by grade, then AmpPoint, then AwakenCount, then enhance level, then item index, and
	/// stops at the first difference. With m_IsLow true, grade 5 against grade 3 returns -1, so the
	/// grade-5 item comes first; false reverses every step. If either item or its item data is
	/// null, the two compare equal.
	/// </summary>
	public static int ItemSort(NItemInstance i1, NItemInstance i2) 
	{  
		if (i1 == null || i1.ItemData == null || i2 == null || i2.ItemData == null)
			return 0;
			
		// 아이템 정렬 순서는 등급 > 제련 > 각성 > 강화 > 종류 순으로 정렬한다.
		        	
		if (i1.ItemData.m_ItemGrade > i2.ItemData.m_ItemGrade)
		{
			return m_IsLow ? -1 : 1;
		}

		if (i1.ItemData.m_ItemGrade < i2.ItemData.m_ItemGrade)
		{
			return m_IsLow ? 1 : -1;
		}

		if (i1.AmpPoint > i2.AmpPoint)
		{
			return m_IsLow ? -1 : 1;
		}

		if (i1.AmpPoint < i2.AmpPoint)
		{
			return m_IsLow ? 1 : -1;
		}

		if (i1.AwakenCount > i2.AwakenCount)
		{
			return m_IsLow ? -1 : 1;
		}

		if (i1.AwakenCount < i2.AwakenCount)
		{
			return m_IsLow ? 1 : -1;
		}

		if (i1.GetItemEnhance() > i2.GetItemEnhance())
		{
			return m_IsLow ? -1 : 1;
		}

		if (i1.GetItemEnhance() < i2.GetItemEnhance())
		{
			return m_IsLow ? 1 : -1;
		}

		if (i1.ItemData.m_ItemIndex > i2.ItemData.m_ItemIndex)
		{
			return m_IsLow ? -1 : 1;
		}

		if (i1.ItemData.m_ItemIndex < i2.ItemData.m_ItemIndex)
		{
			return m_IsLow ? 1 : -1;
		}

		return 0;
	}
}
