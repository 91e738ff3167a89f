using UnityEngine;

/// <summary>
/// Pause dialog of a battle. The battle stands still while it is open (the game manager and the
/// projectiles check sm_Instance); closing it resumes, giving up ends the battle as a loss.
/// </summary>
public class NGamePauseDlg : NGuiBase
{
	public static NGamePauseDlg	sm_Instance = null;

	protected void Awake()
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
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void OnClick_Resume()
	{
		OnClick_Close();
	}

	/// <summary>
	/// Asks first; the loss is sent by the game-over state.
	/// </summary>
	public void OnClick_GiveUp()
	{
		NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_OffContinue"), this, "GiveUp");
	}

	public void GiveUp()
	{
		OnClick_Close();

		if (NGameManager.sm_GameManager != null)
			NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameOver);
	}
}
