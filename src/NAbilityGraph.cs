using UnityEngine;

/// <summary>
/// Bar graph of a hero's combat abilities on the book detail screen (attack, magic power, defence,
/// magic resistance); each bar shows one total against the largest of the four, so the graph tells
/// what the hero is strong in.
/// </summary>
public class NAbilityGraph : MonoBehaviour
{
	public UISlider m_Attack = null;
	public UISlider m_MagicPower = null;
	public UISlider m_Defence = null;
	public UISlider m_MagicReg = null;

	protected NAbilityBase m_Ability = null;

	public NAbilityBase Ability
	{
		get { return m_Ability; }
		set
		{
			m_Ability = value;
			UpdateGraph();
		}
	}

	void UpdateGraph()
	{
		if (m_Ability == null)
			return;

		float attack = m_Ability.GetTotalAdMax(null);
		float magicPower = m_Ability.GetTotalApMax(null);
		float defence = m_Ability.GetTotalArmorMax(null);
		float magicReg = m_Ability.GetTotalResistMax(null);

		float max = Mathf.Max(Mathf.Max(attack, magicPower), Mathf.Max(defence, magicReg));
		if (max <= 0f)
			max = 1f;

		SetBar(m_Attack, attack / max);
		SetBar(m_MagicPower, magicPower / max);
		SetBar(m_Defence, defence / max);
		SetBar(m_MagicReg, magicReg / max);
	}

	static void SetBar(UISlider bar, float value)
	{
		if (bar != null)
			bar.value = Mathf.Clamp01(value);
	}
}
