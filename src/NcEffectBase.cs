/*
 * Supplies effect code with a clock: with an active zero-time updater it uses unscaled time, which
 * reads zero while the tactical system GUI is open unless forced; otherwise it uses Unity's scaled
 * time.
 */
using UnityEngine;

public class NcEffectBase : MonoBehaviour
{
	protected NZeroTimeUpdater m_ZeroTimeUpdater;

	public NZeroTimeUpdater ZeroTimeUpdater
	{
		get => m_ZeroTimeUpdater;
		set => m_ZeroTimeUpdater = value;
	}

	public float GetEngineTime()
	{
		if (m_ZeroTimeUpdater != null && m_ZeroTimeUpdater.m_ZeroTimeActive)
		{
			if (!m_ZeroTimeUpdater.m_ForceActive && NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
			{
				return 0f;
			}
			return Time.unscaledTime;
		}
		// On the scaled path this returns 1e-06 instead of 0 at startup.
		if (Time.time == 0f)
		{
			return 1e-06f;
		}
		return Time.time;
	}

	public float GetEngineDeltaTime()
	{
		if (m_ZeroTimeUpdater != null && m_ZeroTimeUpdater.m_ZeroTimeActive)
		{
			if (!m_ZeroTimeUpdater.m_ForceActive && NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
			{
				return 0f;
			}
			// A zero or negative scale uses the raw unscaled delta.
			if (m_ZeroTimeUpdater.TimeScale > 0f)
			{
				return NUtil.UnscaledGameDeltaTime() * m_ZeroTimeUpdater.TimeScale;
			}
			return NUtil.UnscaledGameDeltaTime();
		}
		return Time.deltaTime;
	}

	/// <summary>
	/// Empty here; subclasses override it.
	/// </summary>
	public virtual void ResetStartTime()
	{
	}
}
