using UnityEngine;

/// <summary>
/// One face-down item card of the ten-draw presentation. A touch turns it over; the first card
/// of gold grade or better is dressed in the gold material.
/// </summary>
public class NLotteryCardItem : MonoBehaviour
{
	public NUpdateItemInfo m_ItemInfo = null;
	public GameObject m_objBack = null;		// 뒷면
	public GameObject m_objFront = null;	// 앞면
	public Renderer m_CardRenderer = null;
	public Material m_MatNormal = null;
	public Material m_MatGold = null;

	protected NItemInstance m_ItemInst = null;
	protected bool m_OpenClicked = false;

	public NItemInstance Item_Inst
	{
		get { return m_ItemInst; }
		set
		{
			m_ItemInst = value;
			m_OpenClicked = false;

			if (m_ItemInfo != null)
				m_ItemInfo.Item_Inst = value;

			if (m_objBack != null)
				m_objBack.SetActive(true);
			if (m_objFront != null)
				m_objFront.SetActive(false);
		}
	}

	public bool OpenClicked
	{
		get { return m_OpenClicked; }
	}

	public void SetMaterialCard(bool gold)
	{
		if (m_CardRenderer == null)
			return;

		Material material = gold ? m_MatGold : m_MatNormal;
		if (material != null)
			m_CardRenderer.material = material;
	}

	/// <summary>
	/// Turns the card face up; a card already open stays as it is.
	/// </summary>
	public void OpenLotteryCard()
	{
		if (m_OpenClicked)
			return;

		m_OpenClicked = true;

		if (m_objBack != null)
			m_objBack.SetActive(false);
		if (m_objFront != null)
			m_objFront.SetActive(true);
	}

	void OnClick()
	{
		if (m_OpenClicked || m_ItemInst == null)
			return;

		OpenLotteryCard();

		if (NLotteryManager.sm_Instance != null)
		{
			NLotteryManager.sm_Instance.PlayCardOpenSound();
			NLotteryManager.sm_Instance.OnNotify_LotteryItemTouch(this);
		}
	}
}
