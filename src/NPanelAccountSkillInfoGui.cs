/*
 * Detail panel for one account skill. Set passes the skill data and type to the embedded info
 * widget, and the activate button runs that widget's activation before closing. The static
 * instance is cleared on destroy; NUpdateAccountSkillInfoGui opens a new panel only while it is
 * null.
 */
using UnityEngine;

public class NPanelAccountSkillInfoGui : NGuiBase
{
	public static NPanelAccountSkillInfoGui sm_Instance;

	public NUpdateAccountSkillInfoGui m_AccountSkillInfo;

	public NPanelAccountSkillInfoGui()
	{
		return;
	}

	protected void Awake()
	{
		sm_Instance = this;
		return;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
		return;
	}

	public void OnClick_SkillActive()
	{
		if (this.m_AccountSkillInfo != null)
		{
			this.m_AccountSkillInfo.OnClick_SkillActive();
		}
		base.OnClick_Close();
		return;
	}

	public void Set(NAccountSkillData data, byte skill_type)
	{
		if (this.m_AccountSkillInfo != null)
		{
			this.m_AccountSkillInfo.Set(data, skill_type);
		}
		return;
	}

	protected override void Start()
	{
		base.Start();
		return;
	}
}
