using UnityEngine;

/// <summary>
/// One slot of a collection group: a required hero card or a required job, greyed until it is
/// achieved.
/// </summary>
public class NCollectObjGui : MonoBehaviour
{
	public NUpdateCardInstInfo	m_CardInfo;
	public UISprite				m_SpJob;
	public GameObject			m_Achieve;
	public GameObject			m_NotAchieve;

	/// <summary>
	/// A card slot passes the card and NJobType.None; a job slot passes null and the job.
	/// </summary>
	public void UpdateGui(NCardData cardData, NJobType jobType, bool isAchieve)
	{
		if (m_CardInfo != null)
		{
			m_CardInfo.gameObject.SetActive(cardData != null);
			if (cardData != null)
				m_CardInfo.Card_Data = cardData;
		}

		if (m_SpJob != null)
		{
			m_SpJob.gameObject.SetActive(cardData == null && jobType != NJobType.None);
			m_SpJob.spriteName = string.Format("icon_job_{0}", jobType);
		}

		if (m_Achieve != null)
			m_Achieve.SetActive(isAchieve);
		if (m_NotAchieve != null)
			m_NotAchieve.SetActive(!isAchieve);
	}
}
