/*
 * Drives the rune combine panel. Each time it is enabled, it clears every material slot, the
 * result slot and the price label. It then refills the material slots from NRuneManager's material
 * list and shows the upgrade price of the first material.
 */
using UnityEngine;

public class NRuneCombine : MonoBehaviour
{
	public NUpdateItemInfo[] runeMaterials;
	public NUpdateItemInfo runeRuseltItem;
	public UILabel m_TxNeedPrice;

	void OnEnable()
	{
		InitGui();
		UpdateGui();
	}

	public void InitGui()
	{
		if (null != runeRuseltItem)
		{
			runeRuseltItem.Item_Inst = null;
			runeRuseltItem.Item_Data = null;
		} // if

		if (null != runeMaterials)
		{
			for (int i = 0; i < runeMaterials.Length; i++)
			{
				if (null != runeMaterials[i])
				{
					runeMaterials[i].Item_Inst = null;
					runeMaterials[i].Item_Data = null;
				}
			}
		} // if
		if (null != m_TxNeedPrice)
		{
			m_TxNeedPrice.text = "0";
		}
	}

	public void UpdateGui()
	{
		if (!this.gameObject.activeSelf)
			return;

		System.Collections.Generic.List<NItemInstance> materials = null;
		if (null != NRuneManager.sm_Instance)
		{
			materials = NRuneManager.sm_Instance.m_MaterialItems;
		}


		if (null != runeMaterials)
		{
			for (int i = 0; i < runeMaterials.Length; i++)
			{
				if (null == runeMaterials[i])
					continue;

				NItemInstance item = null;
				// Slot i shows material i. Slots past the end of the list are emptied, and so is
				// every slot when no rune manager exists.
				if (null != materials && materials.Count > i)
				{
					item = materials[i];
				}

				runeMaterials[i].Item_Inst = item;
				if (runeMaterials[i].Item_Inst == null)
				{
					runeMaterials[i].Item_Data = null;
				}
				runeMaterials[i].ReflashItem();
			}
		}

		if (null != runeRuseltItem)
		{
			// Any selected material clears the result slot's instance, and an empty result
			// instance also loses its data.
			if (null != materials && materials.Count > 0)
			{
				runeRuseltItem.Item_Inst = null;
			}

			if (runeRuseltItem.Item_Inst == null)
			{
				runeRuseltItem.Item_Data = null;
			}
		}
		if (null != m_TxNeedPrice && NRuneManager.sm_Instance != null)
		{
			string sNeedGoldPrice = "0";
			if (null != NRuneManager.sm_Instance && NRuneManager.sm_Instance.m_MaterialItems.Count > 0)
			{
				// The price comes from the first material only; with no materials the label stays
				// at 0.
				sNeedGoldPrice = string.Format("{0}", NRuneManager.GetRuneUpgradeNeedPrice(NRuneManager.sm_Instance.m_MaterialItems[0]));
			}
			m_TxNeedPrice.text = sNeedGoldPrice;
		}
	}
}
