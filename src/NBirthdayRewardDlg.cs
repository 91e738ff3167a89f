/*
 * Shows the first reward of a birthday package as a single item in m_ItemInfo. The opener fills
 * m_Packages, and Start launches UpdateGuiCo, which turns that reward into an NItemInstance
 * carrying its count. OnClick_Ok turns on the auto-destruct component and then closes the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NBirthdayRewardDlg : NGuiBase
{
	public static NBirthdayRewardDlg sm_Instance = null;

	public NUpdateItemInfo m_ItemInfo;
	public NcAutoDestruct m_CloseAutoDestruct;

	[HideInInspector]
	public List<NetRewardData> m_Packages;

	private void Awake() 
	{ 
		sm_Instance = this; 
	}

	protected override void Start()
	{
		base.Start();
		StartCoroutine(UpdateGuiCo());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void OnClick_Ok()
	{
		if (m_CloseAutoDestruct != null)
		{
			// The auto-destruct is enabled only on the OK path, and before the base close runs.
			m_CloseAutoDestruct.enabled = true;
		}
		OnClick_Close();
	}

	IEnumerator UpdateGuiCo()
	{
		// m_Packages is read only after the frame ends. Only element 0 is shown, and any further
		// packages are ignored.
		yield return new WaitForEndOfFrame();

		if (m_Packages != null && m_Packages.Count > 0)
		{
			NetRewardData data = m_Packages[0];
			if (data != null)
			{
				uint index = 0;
				// Currency repositories map to the item index of their wealth type. Any other
				// repository uses the reward's own index, so an item reward with RewardIndex 1234
				// looks up item 1234.
				switch (data.RewardReposit)
				{
					case NRewardReposit.GoldInven:
						index = (uint)NConstants.GetWealthDataIndex(WealthType.Gold);
						break;
					case NRewardReposit.RubyInven:
						index = (uint)NConstants.GetWealthDataIndex(WealthType.Ruby);
						break;
					case NRewardReposit.CrystalInven:
						index = (uint)NConstants.GetWealthDataIndex(WealthType.Crystal);
						break;
					case NRewardReposit.HonorInven:
						index = (uint)NConstants.GetWealthDataIndex(WealthType.Honor);
						break;
					case NRewardReposit.ScalesInven:
						index = (uint)NConstants.GetWealthDataIndex(WealthType.DragonScales);
						break;
					case NRewardReposit.SealInven:
						index = (uint)NConstants.GetWealthDataIndex(WealthType.Seal);
						break;
					case NRewardReposit.TrophyInven:
						index = (uint)NConstants.GetWealthDataIndex(WealthType.Trophy);
						break;
					default:
						index = data.RewardIndex;
						break;
				}

				// Card rewards build no item, so m_ItemInfo keeps whatever it showed before.
				if (data.RewardReposit != NRewardReposit.CardInven)
				{
					NItemData itemData = NDataManager.sm_Instance.FindItemData(index);
					if (itemData != null)
					{
						NItemInstance newInst = new NItemInstance(itemData);
						newInst.m_ItemCount = (int)data.RewardCount;
						if (m_ItemInfo != null)
						{
							m_ItemInfo.Item_Inst = newInst;
						}
					}
				}
			}
		}

		yield return null;
	}
}
