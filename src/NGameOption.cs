using UnityEngine;

/// <summary>
/// Battle options of the running game: speed, auto skill, pause and repeat. Speed and auto skill
/// are the player's choices and are kept in PlayerPrefs through NConfigManager.
/// </summary>
public class NGameOption : MonoBehaviour
{
	public static NGameOption sm_Instance = null;

	protected bool m_Acceleration = false;
	protected bool m_AutoSkill = true;
	protected bool m_GamePause = false;

	protected void Awake()
	{
		sm_Instance = this;

		m_Acceleration = NConfigManager.GameAcceleration;
		m_AutoSkill = NConfigManager.GameAuto;
	}

	protected void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Fast play. Saved at once, and applied to the time scale unless game time stands still
	/// (paused, or frozen by the tactical view).
	/// </summary>
	public bool Acceleration
	{
		get { return m_Acceleration; }
		set
		{
			m_Acceleration = value;
			NConfigManager.GameAcceleration = value;

			if (!m_GamePause && NSession.TimeScale > 0.0f)
				NSession.TimeScale = GameAcceleration();
		}
	}

	/// <summary>
	/// Heroes cast their skills by themselves. Saved at once.
	/// </summary>
	public bool AutoSkill
	{
		get { return m_AutoSkill; }
		set
		{
			SetAutoSkill(value);
			NConfigManager.GameAuto = value;
		}
	}

	/// <summary>
	/// Sets auto skill for this game only, leaving the saved choice as it is (modes that force
	/// auto battle).
	/// </summary>
	public void SetAutoSkill(bool autoSkill)
	{
		m_AutoSkill = autoSkill;
	}

	/// <summary>
	/// Pausing stops game time; resuming returns to the option's speed.
	/// </summary>
	public bool GamePause
	{
		get { return m_GamePause; }
		set
		{
			m_GamePause = value;
			NSession.TimeScale = m_GamePause ? 0.0f : GameAcceleration();
		}
	}

	/// <summary>
	/// True while the current game mode is being replayed in a repeat run.
	/// </summary>
	public bool GameRepeat
	{
		get
		{
			if (NRepeatGameInven.sm_Instance == null || NGameManager.sm_GameManager == null)
				return false;

			return NRepeatGameInven.sm_Instance.IsRepeatGame(NGameManager.sm_GameManager.GetGameMode());
		}
	}

	// Base time scale for the speed option.
	public float GameAcceleration()
	{
		return m_Acceleration ? NConstantsCS.GameSetting.Acceleration : NConstantsCS.GameSetting.DefAcceleration;
	}
}
