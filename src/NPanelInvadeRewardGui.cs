/*
 * End-of-invasion result screen that plays win or lose music. It then fills the timer, invade
 * points and gold, and starts the reward list and next-step coroutines from the base result panel.
 */
using UnityEngine;

public class NPanelInvadeRewardGui : NPanelRewardGui
{
	public NUINumberCounter			m_InvadeProgress;
	public NUINumberCounter			m_InvadeGoldOre;
	public NUINumberCounter			m_InvadeFlag;
	public UILabel					m_TxInvadeDesc;

	// sound
	public AudioClip				m_WinSound;
	public AudioClip				m_LoseSound;

	protected override void Set_Result()
	{
		if (NStageInstance.sm_Instance.ResultGameData.Success)
		{
			if (NAudioManager.sm_Instance != null && m_WinSound != null)
				NAudioManager.sm_Instance.PlayMusic(this.m_WinSound);
		}
		else
		{
			if (NAudioManager.sm_Instance != null && m_LoseSound != null)
				NAudioManager.sm_Instance.PlayMusic(this.m_LoseSound);
		}

		Set_GameTimerGui();
		Set_InvadePointGui();
		Set_RewardGoldGui();
		StartCoroutine(Set_RewardListGui());
		StartCoroutine(Set_Next());
	}

	protected virtual void Set_InvadePointGui()
	{
		// Counters take their numbers from the stage's result data. The description is cleared
		// first and set only when the run earned no gold ore while stored ore already meets the
		// storage cap.
		if (m_InvadeProgress != null)			m_InvadeProgress.m_Number		= NStageInstance.sm_Instance.ResultGameData.InvadeClearStep; 
		if (m_InvadeGoldOre != null)			m_InvadeGoldOre.m_Number		= NStageInstance.sm_Instance.ResultGameData.InvadeLastPoint;
		if (m_TxInvadeDesc != null)				m_TxInvadeDesc.text				= string.Empty;

		if (NStageInstance.sm_Instance.ResultGameData.InvadeLastPoint == 0 && NInvadeInven.sm_Instance.m_Gold_Ore >= NInvadeInven.sm_Instance.GetGoldOreStorageMax())
		{
			if (m_TxInvadeDesc != null)			m_TxInvadeDesc.text				= NUtil.Localize("Label_Invade_Already_GoldOre_Max");
		}
	}
}
