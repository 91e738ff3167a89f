using UnityEngine;

/// <summary>
/// Overlay on a skill icon of the deck info: the cooling fill with the seconds left, or the
/// reserve mark while the skill is queued. Both overlays keep the press handler of the icon.
/// </summary>
public class NSkillCoolGui : MonoBehaviour
{
	[HideInInspector]
	public NSkillData m_SkillData = null;

	public NOnPressSkillGui m_SkillCool = null;
	public NOnPressSkillGui m_SkillReserve = null;

	public UISprite m_SpCoolFill = null;
	public UILabel m_TxCoolTime = null;

	protected void ShowCool(bool show)
	{
		if (m_SkillCool != null && m_SkillCool.gameObject.activeSelf != show)
			m_SkillCool.gameObject.SetActive(show);
	}

	protected void ShowReserve(bool show)
	{
		if (m_SkillReserve != null && m_SkillReserve.gameObject.activeSelf != show)
			m_SkillReserve.gameObject.SetActive(show);
	}

	/// <summary>
	/// The fill shows the part of the cool time still to run, e.g. 3 s of 12 s run leaves 0.75.
	/// </summary>
	public void SetCoolActive(float coolProcTime, float coolTime)
	{
		ShowCool(true);
		ShowReserve(false);

		float remain = Mathf.Max(coolTime - coolProcTime, 0.0f);

		if (m_SpCoolFill != null)
			m_SpCoolFill.fillAmount = (coolTime > 0.0f) ? Mathf.Clamp01(remain / coolTime) : 0.0f;

		if (m_TxCoolTime != null)
			m_TxCoolTime.text = Mathf.CeilToInt(remain).ToString();
	}

	public void SetReserveActive()
	{
		ShowCool(false);
		ShowReserve(true);
	}

	public void SetDisable()
	{
		ShowCool(false);
		ShowReserve(false);
	}
}
