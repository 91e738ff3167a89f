/*
 * Shows one reward item: the icon comes from the item's atlas and sprite, and the label reads
 * "name x count", such as "name x 3". A null item leaves both widgets unchanged.
 */
using UnityEngine;

public class NRaidRewardInfo : MonoBehaviour
{
	public UISprite m_icon;

	public UILabel m_itemValue;

	protected NItemData m_item;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void InitInfo(NItemData item, int nCount)
	{
		if (item == null)
		{
			return;
		}
		if (m_icon)
		{
			m_icon.gameObject.SetActive(true);
			m_icon.atlas = item.GetItemAtlas();
			m_icon.spriteName = item.GetItemSpriteName();
		}
		if (this.m_itemValue != null)
		{
			this.m_itemValue.text = item.GetItemNameNS() + " x " + nCount;
		}
	}
}
