// Stand-in for the Camera Path plug-in: CameraPathAnimator, moves an object along its CameraPath over animationTime
// seconds once played.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
	public enum orientationModes
	{
		custom,
		followTransform,
	}

	public Transform animationObject;
	public orientationModes orientationMode = orientationModes.custom;
	public Transform orientationTarget;
	public float animationTime = 10f;

	float m_Percentage = 0f;
	bool m_Playing = false;

	public bool isPlaying
	{
		get { return m_Playing; }
	}

	public void Play()
	{
		m_Playing = true;
	}

	// Stops and rewinds to the start of the path.
	public void Stop()
	{
		m_Playing = false;
		m_Percentage = 0f;
	}

	void Update()
	{
		if (!m_Playing)
			return;

		m_Percentage = animationTime > 0f ? Mathf.Clamp01(m_Percentage + Time.deltaTime / animationTime) : 1f;

		CameraPath path = GetComponent<CameraPath>();
		if (path != null && animationObject != null)
		{
			animationObject.position = path.GetPathPosition(m_Percentage);
			if (orientationMode == orientationModes.followTransform && orientationTarget != null)
				animationObject.LookAt(orientationTarget);
		}

		if (m_Percentage >= 1f)
			m_Playing = false;
	}
}
