// Stand-in for the FXMaker effect plug-in: NcAutoDestruct, destroys its object m_fLifeTime seconds after it is
// enabled, m_fSmoothDestroyTime seconds later when a smooth end is asked.
using UnityEngine;

public class NcAutoDestruct : MonoBehaviour
{
	public float m_fLifeTime = 2f;
	public float m_fSmoothDestroyTime = 0f;

	float m_fStartTime;

	void OnEnable()
	{
		m_fStartTime = Time.time;
	}

	void Update()
	{
		if (Time.time - m_fStartTime >= m_fLifeTime + m_fSmoothDestroyTime)
		{
			enabled = false;
			Destroy(gameObject);
		}
	}
}
