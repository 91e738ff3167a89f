using UnityEngine;

/// <summary>
/// Destroys its GameObject once it has lived m_LifeTime seconds. With m_RealTime the time runs
/// unscaled, so a slowed or paused game does not keep the object alive.
/// </summary>
public class NDestory : MonoBehaviour
{
	public bool m_RealTime = false;
	public float m_LifeTime = 0.0f;

	protected float m_ProcTime = 0.0f;
	public float ProcTime
	{
		get { return m_ProcTime; }
		set { m_ProcTime = value; }
	}

	void Update()
	{
		m_ProcTime += m_RealTime ? Time.unscaledDeltaTime : Time.deltaTime;

		if (m_ProcTime >= m_LifeTime)
		{
			Destroy(gameObject);
		}
	}
}
