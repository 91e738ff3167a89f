/*
 * Dialog that edits the wait value of one skill macro. The macro is handed in through
 * SkillMacroInfo before Start, which records the starting value in m_PreWaitTime. The buttons
 * change macro_wait_sec on that object within 0 to 99 and redraw the label. Apply pushes the value
 * to the matching slot of NPanelSkillMacroDlg, or to every assigned slot when the all-apply toggle
 * is on, and marks that dialog dirty so the change gets saved.
 */
using UnityEngine;

public class NPanelSkillMacroTimeDlg : NGuiBase
{
	public static NPanelSkillMacroTimeDlg sm_Instance;

	public UILabel	m_TxSkillWaitTime;
	public UIToggle	m_TgAllApply;

	protected NetSkillMacroInfo	m_SkillMacroInfo	= null;
	protected byte				m_PreWaitTime		= 0;

	public NetSkillMacroInfo SkillMacroInfo { get { return m_SkillMacroInfo; } set { m_SkillMacroInfo = value; } }

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start() 
	{
		base.Start();

		UpdateSkillMacroTimeDlg();

		if(m_SkillMacroInfo != null)
		{
			m_PreWaitTime = m_SkillMacroInfo.macro_wait_sec;
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	void UpdateSkillMacroTimeDlg()
	{
		if(m_TxSkillWaitTime != null)
		{
			if(m_SkillMacroInfo != null)
			{
				m_TxSkillWaitTime.text = m_SkillMacroInfo.macro_wait_sec.ToString();
			}
			else
			{
				m_TxSkillWaitTime.text = "0";
			}
		}
	}

	public void OnClick_TimeUp()
	{
		if(m_SkillMacroInfo != null)
		{
			// The clamp works on an int before the byte cast: 99+1 gives 100 and stays at 99, and
			// 0-1 gives -1 and stays at 0.
			m_SkillMacroInfo.macro_wait_sec = (byte)Mathf.Clamp(m_SkillMacroInfo.macro_wait_sec + 1, 0, 99);
		}

		UpdateSkillMacroTimeDlg();
	}

	public void OnClick_TimeDn()
	{
		if(m_SkillMacroInfo != null)
		{
			m_SkillMacroInfo.macro_wait_sec = (byte)Mathf.Clamp(m_SkillMacroInfo.macro_wait_sec - 1, 0, 99);
		}

		UpdateSkillMacroTimeDlg();
	}

	public void OnClick_Def()
	{
		if(m_SkillMacroInfo != null)
		{
			m_SkillMacroInfo.macro_wait_sec = 2;
		}

		UpdateSkillMacroTimeDlg();
	}

	public void OnClick_TimeMax()
	{
		if(m_SkillMacroInfo != null)
		{
			m_SkillMacroInfo.macro_wait_sec = 99;
		}

		UpdateSkillMacroTimeDlg();
	}

	/// <summary>
	/// 적용
	/// </summary>
	public void OnClick_Apply()
	{
		// Skips the update when the value is unchanged and the toggle is off; the dialog closes
		// either way.
		if((m_SkillMacroInfo != null && m_SkillMacroInfo.macro_wait_sec != m_PreWaitTime) ||
			(m_TgAllApply != null && m_TgAllApply.value == true))
		{
			if(m_TgAllApply != null && m_TgAllApply.value == true)
			{
				if(NPanelSkillMacroDlg.sm_Instance != null && NPanelSkillMacroDlg.sm_Instance.m_SkillMacroGuiList != null)
				{
					for(int i = 0; i < NPanelSkillMacroDlg.sm_Instance.m_SkillMacroGuiList.Length; ++i)
					{
						NSkillMacroGui macroGui = NPanelSkillMacroDlg.sm_Instance.m_SkillMacroGuiList[i];
						if(macroGui == null)
						{
							continue;
						}

						// Only slots assigned to a card receive the new wait value.
						if(macroGui != null && macroGui.SkillMacroInfo != null && macroGui.SkillMacroInfo.card_group > 0)
						{
							macroGui.SkillMacroInfo.macro_wait_sec = m_SkillMacroInfo.macro_wait_sec;
							macroGui.InitSkillMacroGui(macroGui.SkillMacroInfo.macro_order, macroGui.SkillMacroInfo);
						}
					}
				}
			}
			else
			{
				// macro_order is 1-based, so order 3 addresses slot index 2; an order outside the
				// slot array is ignored.
				if(NPanelSkillMacroDlg.sm_Instance != null && NPanelSkillMacroDlg.sm_Instance.m_SkillMacroGuiList != null && (m_SkillMacroInfo.macro_order - 1) >= 0 && (m_SkillMacroInfo.macro_order - 1) < NPanelSkillMacroDlg.sm_Instance.m_SkillMacroGuiList.Length)
				{
					NSkillMacroGui	macroGui = NPanelSkillMacroDlg.sm_Instance.m_SkillMacroGuiList[(m_SkillMacroInfo.macro_order - 1)];
					if(macroGui != null)
					{
						macroGui.InitSkillMacroGui(m_SkillMacroInfo.macro_order, m_SkillMacroInfo);
					}
				}
			}

			if(NPanelSkillMacroDlg.sm_Instance != null)
			{
				NPanelSkillMacroDlg.sm_Instance.SkillMacroDirty = true;
			}
		}

		OnClick_Close();
	}
}
