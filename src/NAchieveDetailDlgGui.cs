/*
 * Dialog that registers itself as the static instance while alive. It passes an achievement record
 * and step into one embedded achievement widget for display.
 */
using UnityEngine;

public class NAchieveDetailDlgGui : NGuiBase
{
	public static NAchieveDetailDlgGui sm_Instance;

	public NAchieveObjectGui m_AchieveObj;

	public NTutoLive3DGui m_NTutoLive3DGui;

	public NAchieveDetailDlgGui()
	{
		return;
	}

	private void Awake()
	{
		NAchieveDetailDlgGui.sm_Instance = this;
		return;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		NAchieveDetailDlgGui.sm_Instance = null;
		return;
	}

	public void OnClick_ShortCut()
	{
		if (this.m_AchieveObj != null)
		{
			this.m_AchieveObj.OnClick_ShortCut();
		}
		// Closing after the shortcut also runs the tutorial 3D view shutdown in OnClick_Close.
		this.OnClick_Close();
		return;
	}

	public override void OnClick_Close()
	{
		base.OnClick_Close();
		if (this.m_NTutoLive3DGui != null)
		{
			this.m_NTutoLive3DGui.CloseLive3DGui();
		}
		return;
	}

	protected override void Start()
	{
		base.Start();
		return;
	}

	public void UpdateGui(NAchieveInven.AchieveInstance Unit, ushort Step)
	{
		if (this.m_AchieveObj == null || Unit == null)
		{
			return;
		}
		// DataKey comes from the record's Data_ID, so the key matches the unit shown. The widget
		// is refreshed only after all three values are set.
		this.m_AchieveObj.Unit = Unit;
		this.m_AchieveObj.DataKey = (int)Unit.Data_ID;
		this.m_AchieveObj.Step = Step;
		this.m_AchieveObj.UpdateGui();
		return;
	}
}
