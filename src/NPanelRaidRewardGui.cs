/*
 * Shows the raid result screen after a raid. Set_Result closes the game clear panel, hides the
 * main camera, plays the result music and fills the timer and raid point labels. The next button
 * leaves the stage only once Set_RaidGui has shown the button container.
 */
using UnityEngine;

public class NPanelRaidRewardGui : NPanelRewardGui
{
	public UILabel			m_lbTotalPoint;
	public NUINumberCounter	m_lbAddPoint;

	public AudioClip m_ResultSound;

	protected override void Set_Result()
	{
		if( NPanelGameClearGui.sm_Instance != null )
			NPanelGameClearGui.sm_Instance.OnClick_Close();

		if( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_MainCamera != null)
		{
			NGameManager.sm_GameManager.m_MainCamera.gameObject.SetActive(false);
		}
		if( NAudioManager.sm_Instance != null && m_ResultSound != null)
		{
			NAudioManager.sm_Instance.PlayMusic(m_ResultSound);
		}

		Set_GameTimerGui();

		Set_RaidGui();
	}

	public void Set_RaidGui()
	{
		if( NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.ResultGameData != null )
		{
			// Raid_LastPoint fills the total label and Raid_CurPoint the counter; a zero or
			// negative gain shows as 0.
			int TotalPoint	= (int)NStageInstance.sm_Instance.ResultGameData.Raid_LastPoint;
			int AddPoint	= (int)NStageInstance.sm_Instance.ResultGameData.Raid_CurPoint;

			if( m_lbTotalPoint )
			{
				m_lbTotalPoint.text = string.Format( "{0}{1}", NUtil.Localize("Label_Raid_Result_Total_Point"), NUtil.GetMoneyString( TotalPoint.ToString() ) );
			}

			if( m_lbAddPoint )
			{
				m_lbAddPoint.m_Prefix = NUtil.Localize("Label_Raid_Result_Point");

				if( AddPoint > 0 )
				{
					m_lbAddPoint.Number = AddPoint;
				}
				else
				{
					m_lbAddPoint.Number = 0;
				}
			}

			// A boss HP of exactly zero adds a notice box on top of the result.
			if( NStageInstance.sm_Instance.ResultGameData.Raid_BossHp == 0 )
			{
				// 보스 진압 끝
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Raid_Boss_Suppress_Complete"), null, string.Empty);
			}
		}

		if( NRaidInven.sm_Instance )
		{
			// The reward component is looked up on this same GameObject.
			GetComponent<NRaidResultRewardGui>().UpdateRewardData();
		}

		SetActive_ButtonContainer( true );
	}

	public override void OnClick_RewardNext()
	{
		// Clicks before Set_RaidGui turns on the button container are ignored.
		if( m_ButtonContainer != null && m_ButtonContainer.gameObject.activeSelf )
		{
			// 레이드 게임에서 결과화면
			if( NGameManager.sm_GameManager != null )	NGameManager.sm_GameManager.ChangePreStage();
		}
	}
}
