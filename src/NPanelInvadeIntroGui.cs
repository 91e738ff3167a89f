/*
 * Sets the intro label from the enemy manager's wave index: waves 0 to 2 each get their own troop
 * text and any other index gets the general invade text. With no manager the index stays 0, so the
 * first troop text is used. Start does not call the text update.
 */
using UnityEngine;

public class NPanelInvadeIntroGui : NPanelGuiBase
{
	public UILabel m_txInvadeIntro;

	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{
	}

	public override void UpdatePanelGuiText()
	{
		int nWave = 0;

		if(NEnemyManager.sm_Instance != null)
		{
			nWave = NEnemyManager.sm_Instance.m_WaveIndex;
		}

		if(m_txInvadeIntro != null)
		{
			switch(nWave)
			{
				case 0:
					m_txInvadeIntro.text = NUtil.Localize("Label_Invade_Troop_1");
					break;
				case 1:
					m_txInvadeIntro.text = NUtil.Localize("Label_Invade_Troop_2");
					break;
				case 2:
					m_txInvadeIntro.text = NUtil.Localize("Label_Invade_Troop_3");
					break;

				default:
					m_txInvadeIntro.text = NUtil.Localize("Label_Invade");
					break;
			}
		}
	}
}
