/*
 * Holds inspector references for a package slot's buy and get buttons, price, count, remaining
 * time, reward image and text labels.
 */
using UnityEngine;

public class NPackageRubyControlType : MonoBehaviour
{
	public UIButton m_BtnBuy;

	public UILabel m_TxPrice;

	public UISprite m_spPriceIcon;

	public GameObject m_wgBtnGet;

	public UIButton m_BtnGet;

	public UILabel m_TxCount;

	public UILabel m_TxRemainTime;

	public UISprite m_SpRewardImage;

	public UILabel m_TxName;

	public UILabel m_TxDesc;

	public UILabel m_TxDesc_Detail;
}
