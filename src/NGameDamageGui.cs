using UnityEngine;

/// <summary>
/// Floating number over a unit for damage or healing. NGameManager.AddVitalDeal merges a new deal
/// of the same kind into one shown less than 0.2 s ago, so the total is kept here.
/// </summary>
public class NGameDamageGui : NGuiAttachment
{
	public UILabel m_TxDamage = null;
	// Seconds until the number removes itself.
	public float m_LifeTime = 1.0f;

	protected NAttribute m_Attr = NAttribute.None;
	public NAttribute Attr { get { return m_Attr; } set { m_Attr = value; } }

	protected bool m_Synastry = false;
	public bool Synastry { get { return m_Synastry; } set { m_Synastry = value; } }

	protected NVitalDealType m_VitalDealType = NVitalDealType.None;
	public NVitalDealType VitalDealType { get { return m_VitalDealType; } set { m_VitalDealType = value; } }

	protected int m_Damage = 0;
	public int Damage
	{
		get { return m_Damage; }
		set
		{
			m_Damage = value;
			// Healing comes in negative; the number is shown without its sign.
			if (m_TxDamage != null)
				m_TxDamage.text = Mathf.Abs(m_Damage).ToString();
		}
	}

	protected float m_LiveTime = 0.0f;

	public override void Update()
	{
		base.Update();

		m_LiveTime += Time.unscaledDeltaTime;
		if (m_LiveTime >= m_LifeTime)
			DestroySelf();
	}
}
