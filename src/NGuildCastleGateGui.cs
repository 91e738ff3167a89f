using UnityEngine;

/// <summary>
/// Label over one gate of a guild castle in the 3D view: the gate's name, level and remaining
/// HP. It follows the gate marker set in m_AttachObj.
/// </summary>
public class NGuildCastleGateGui : NGuiAttachment
{
	public NGuildGate	m_Gate = NGuildGate.GateDoor;
	public UILabel		m_TxGateName;
	public UILabel		m_TxGateLevel;
	public UILabel		m_TxGateHp;
	public UISlider		m_SlGateHp;

	/// <summary>
	/// Draws the gate of the given guild's castle; a guild not in the inventory shows an empty gate.
	/// </summary>
	public void UpdateGuildCastleGateGui(ulong guildSeq)
	{
		RefreshNode();

		NGuildInstance guildInst = NGuildInven.sm_Instance != null ? NGuildInven.sm_Instance.Find_GuildInst(guildSeq) : null;
		NGuildCastleInstance castle = guildInst != null ? guildInst.GuildCastleInst : null;

		long hp = castle != null ? castle.GetGateHP(m_Gate) : 0;
		long hpMax = castle != null ? castle.GetGateHPMax(m_Gate) : 0;

		if (m_TxGateName != null)
			m_TxGateName.text = NUtil.Localize(m_Gate.ToString());
		if (m_TxGateLevel != null)
			m_TxGateLevel.text = string.Format("Lv.{0}", castle != null ? castle.GetGateLevel(m_Gate) : 0);
		if (m_TxGateHp != null)
			m_TxGateHp.text = string.Format("{0}/{1}", NUtil.GetMoneyString(hp.ToString()), NUtil.GetMoneyString(hpMax.ToString()));
		if (m_SlGateHp != null)
			m_SlGateHp.value = hpMax > 0 ? Mathf.Clamp01((float)hp / hpMax) : 0f;
	}
}
