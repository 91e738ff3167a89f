/*
 * Dialog for repeating Challenge games. ChanllengeContinue warns with a yes/no box when trophies
 * are at the cap, and passes "StartGame" as the callback so that confirming still starts play.
 * StartGame registers Challenge repeat mode, adds a repeat-count stop option plus one option per
 * ticked toggle, sends the start request and closes the dialog.
 */
using UnityEngine;

public class NChallengeContinueDlg : NGuiBase
{
	public UILabel m_txCost; //!< 비용

	public UIToggle m_checkLose;
	public UIToggle m_checkRankUp;
	public UIToggle m_checkRankDown;
	public UIToggle m_checkHonorMax;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		// m_txCost must be assigned in the inspector, or Start throws.
		m_txCost.text = NConstantsCS.FiveDefine.DaggerDecreaseCount.ToString();
	}

	public void OnToggle_Lose()
	{
	}

	public void OnToggle_RankUp()
	{
	}

	public void OnToggle_RankDown()
	{
	}

	public void ChanllengeContinue()
	{
		// At or above the trophy cap, play continues only if the message box calls StartGame.
		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Trophy >= NConstantsCS.WealthDefine.TROPHY_CNT_MAX)
		{
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challange_MaxTrophy"),
										this, "StartGame", null, string.Empty);

			return;
		}

		StartGame();
	}

	public void StartGame()
	{
		// repeatoption 설정
		if (NRepeatGameInven.sm_Instance != null)
		{
			NRepeatGameInven.sm_Instance.SetRepeatGame(NGameMode.Challenge);
			// The repeat-count stop option is always added, whatever the toggles say.
			NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, NConstants.CHALLENGE_REPEAT_COUNT_MAX, 0, string.Empty);

			if (m_checkLose != null && m_checkLose.value == true)
			{
				NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.Defeat, NConstants.CHALLENGE_REPEAT_FAILED_COUNT, 0, string.Empty);
			}

			if (m_checkRankUp != null && m_checkRankUp.value == true)
			{
				NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.PromotionPvp, 1, 0, string.Empty);
			}

			if (m_checkRankDown != null && m_checkRankDown.value == true)
			{
				NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.DemotionPvp, 1, 0, string.Empty);
			}

			if (m_checkHonorMax != null && m_checkHonorMax.value == true)
			{
				NRepeatGameInven.sm_Instance.AddStopOption(NRepeatGameInven.RepeatStopOption.StopOption.WealthMax, 19, 0, string.Empty);
			}

			// The start request is sent only when NRepeatGameInven exists; otherwise the dialog
			// only closes.
			if (NStageInstance.sm_Instance != null)
			{
				NStageInstance.sm_Instance.SendStartPvpGame(true);
			}
		}

		OnClick_Close();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public override void OnClick_Close()
	{
		base.OnClick_Close();
	}
}
