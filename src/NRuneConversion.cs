/*
 * Drives the rune conversion panel with the same steps as the combine panel. Enabling it resets
 * the slots and the price label, fills the material slots from NRuneManager's list and shows the
 * conversion price of the first material.
 */
using UnityEngine;

public class NRuneConversion : MonoBehaviour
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
			// Only the result instance is cleared here. UpdateGui, called right after in OnEnable,
			// drops its data once it sees the instance is null.
			runeRuseltItem.Item_Inst = null;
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
				// For example, with two materials and four slots, slots 0 and 1 show them. Slots 2
				// and 3 get null instance and data before ReflashItem.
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
				// Shows the conversion price of the first material only; otherwise the label shows
				// 0.
				sNeedGoldPrice = string.Format("{0}", NRuneManager.GetRuneConversionNeedPrice(NRuneManager.sm_Instance.m_MaterialItems[0]));
			}
			m_TxNeedPrice.text = sNeedGoldPrice;
		}

	}


}
