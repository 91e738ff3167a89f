using UnityEngine;

/// <summary>
/// Shows one sprite at a time, running from first to last over m_Duration, then repeating.
/// </summary>
public class NSequenceSpriteGui : MonoBehaviour
{
	public float m_Duration;
	public UISprite[] m_Sprites;
	private float m_ToPosTime;

	// Use this for initialization
	void Start()
	{
		UpdateToPos();
	}

	// Update is called once per frame
	void Update()
	{
		m_ToPosTime += Time.deltaTime;
		UpdateToPos();
	}

	private void UpdateToPos()
	{
		if (m_Duration <= 0.0f || m_Sprites == null || m_Sprites.Length == 0)
			return;

		float fPecent = Mathf.Clamp(m_ToPosTime / m_Duration, 0.0f, 1.0f);
		// Each sprite gets an equal share of the duration, e.g. 4 sprites at 0.99 give index 3.
		int idx = Mathf.Min((int)(fPecent * m_Sprites.Length), m_Sprites.Length - 1);
		for (int i = 0; i < m_Sprites.Length; ++i)
		{
			if (m_Sprites[i] == null)
				continue;

			if (i == idx)
			{
				m_Sprites[i].gameObject.SetActive(true);
			}
			else
			{
				m_Sprites[i].gameObject.SetActive(false);
			}
		}

		if (fPecent >= 1.0f)
		{
			// Wraps time back within one duration so the sequence restarts after long frames.
			while (m_ToPosTime > m_Duration)
				m_ToPosTime -= m_Duration;
		}
	}
}
