using UnityEngine;
using System.Collections;

/// <summary>
/// Screen cover played while the adventure or story map changes chapter. Covering fades it in;
/// once it covers the screen the adventure root rebuilds its map (the story root waits for its
/// server reply instead). Uncovering shows the new chapter's name and fades it out.
/// </summary>
public class NWorldChapterChangePresentGui : MonoBehaviour
{
	public TweenAlpha	m_TwAlpha;
	public UILabel		m_TxChapterNo;
	public UILabel		m_TxChapterName;
	public float		m_CoverTime = 0.5f;
	public float		m_UncoverTime = 1.0f;

	// Zero-based chapter shown when uncovering.
	[HideInInspector]
	public int			m_ToChapter = 0;

	protected bool		m_Covering = false;
	protected Coroutine	m_PresentCo = null;

	public bool Covering
	{
		get { return m_Covering; }
	}

	/// <summary>
	/// skipIn covers the screen at once, without the fade.
	/// </summary>
	public void SetChapterChangePresent(bool covering, bool skipIn = false)
	{
		gameObject.SetActive(true);

		if (m_PresentCo != null)
		{
			StopCoroutine(m_PresentCo);
			m_PresentCo = null;
		}

		if (covering)
		{
			m_Covering = true;
			PlayAlpha(0f, 1f, skipIn);
			// With no wait the cover ends inside StartCoroutine and may have started the uncover: keep the running one's handle.
			Coroutine cover = StartCoroutine(CoverCo(skipIn ? 0.0f : m_CoverTime));
			if (m_PresentCo == null)
				m_PresentCo = cover;
		}
		else
		{
			m_Covering = false;
			UpdateChapterName();
			PlayAlpha(1f, 0f, false);
			m_PresentCo = StartCoroutine(UncoverCo(m_UncoverTime));
		}
	}

	void PlayAlpha(float from, float to, bool skip)
	{
		if (m_TwAlpha == null)
			return;

		m_TwAlpha.from = from;
		m_TwAlpha.to = to;
		m_TwAlpha.tweenFactor = skip ? 1f : 0f;
		m_TwAlpha.enabled = true;
	}

	void UpdateChapterName()
	{
		int chapter = m_ToChapter + 1;

		if (m_TxChapterNo != null)
			m_TxChapterNo.text = chapter.ToString() + ".";

		if (m_TxChapterName != null)
		{
			NChapterData chapterData = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindChapterData(chapter) : null;
			m_TxChapterName.text = chapterData != null ? NUtil.Localize(chapterData.m_ChapterName) : string.Empty;
		}
	}

	IEnumerator CoverCo(float waitTime)
	{
		if (waitTime > 0.0f)
			yield return new WaitForSeconds(waitTime);

		m_PresentCo = null;

		if (NSceneAdventureRootGui.sm_Instance != null)
			NSceneAdventureRootGui.sm_Instance.OnNotify_ChapterChangePresent(true);
	}

	IEnumerator UncoverCo(float waitTime)
	{
		if (waitTime > 0.0f)
			yield return new WaitForSeconds(waitTime);

		m_PresentCo = null;
		gameObject.SetActive(false);
	}
}
