/*
 * Confirmation dialog for sending troops. Confirming forwards to the open castle dialog's
 * OnClick_SendTroop when one exists, and the dialog closes either way.
 */
using UnityEngine;

public class NPanelGuildTroopSendHelpDlg : NGuiBase
{
	public static NPanelGuildTroopSendHelpDlg	sm_Instance = null;




	#region Monobehaviour methods

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}

	#endregion //Monobehaviour methods







	#region ClickEvent
	//! 공성 길드 파견 시작 //
	public void OnClick_TroopSend()
	{
		if (NPanelGuildCastleDlg.sm_Instance)
		{
			NPanelGuildCastleDlg.sm_Instance.OnClick_SendTroop();
		}

		OnClick_Close();
	}
	#endregion //ClickEvent

}
