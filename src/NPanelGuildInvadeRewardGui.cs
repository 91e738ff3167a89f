/*
 * Guild invade reward panel. On Start it shows the result data's damage in a number counter, and
 * its next button calls ChangeToNext(true).
 */
using UnityEngine;

public class NPanelGuildInvadeRewardGui : NGuiBase
{
	public NUINumberCounter m_Damage;

	protected override void Start()
	{
		base.Start();

		UpdateGuildInvadeRewardGui();
	}

	private void Update()
	{
	}

	public void OnClick_NextStage()
	{
		if (NGameManager.sm_GameManager != null)
			NGameManager.sm_GameManager.ChangeToNext(true);
	}

	private void UpdateGuildInvadeRewardGui()
	{
		// Without a session the counter keeps its existing value.
		if (NSession.sm_Session == null)
			return;

		if (m_Damage != null)
			m_Damage.m_Number = NStageInstance.sm_Instance.ResultGameData.Guild_Invade_Damage;
	}
}
