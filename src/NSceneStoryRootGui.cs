using UnityEngine;

/// <summary>
/// Root of the story scene. Choosing a chapter covers the screen with the chapter change
/// presentation and asks the server for the chapter's progress; the reply uncovers it on the new
/// chapter.
/// </summary>
public class NSceneStoryRootGui : NSceneRootGuiBase
{
	public static NSceneStoryRootGui	sm_Instance = null;

	public NWorldChapterChangePresentGui	m_WorldChapterChangePresentGu;
	// One toggle per chapter, chapter 1 first.
	public UIToggle[]						m_ChapterToggles;
	public UILabel							m_TxChapterNo;
	public UILabel							m_TxChapterName;
	public NLevelOfDifficulty				m_Difficulty = NLevelOfDifficulty.Easy;

	protected int	m_SelectedChapter = 0;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (m_WorldChapterChangePresentGu != null)
			m_WorldChapterChangePresentGu.gameObject.SetActive(false);

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GetStorySaveData());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// Turns on the chapter's toggle without notifying and opens the chapter; 0 means none was
	/// saved yet and opens chapter 1.
	/// </summary>
	public void SelectChapterToggle(int chapter)
	{
		if (chapter <= 0)
			chapter = 1;

		if (m_ChapterToggles != null)
		{
			for (int i = 0; i < m_ChapterToggles.Length; ++i)
			{
				if (m_ChapterToggles[i] != null)
					m_ChapterToggles[i].Set(i == chapter - 1, false);
			}
		}

		ChangeChapter(chapter);
	}

	public void OnClick_Chapter(int chapter)
	{
		if (chapter <= 0 || chapter == m_SelectedChapter)
			return;

		if (m_WorldChapterChangePresentGu != null && m_WorldChapterChangePresentGu.Covering)
			return;

		ChangeChapter(chapter);
	}

	/// <summary>
	/// A stage of the shown chapter, by its slot: opens the ready dialog on it, titled with the story's subject; the
	/// dialog's start begins the story.
	/// </summary>
	public void OnClick_Stage(int slot)
	{
		NStageData stageData = NDataManager.sm_Instance.FindStageData((int)NAdvStageDepth.WorldStory1, m_SelectedChapter, slot, m_Difficulty);
		if (stageData == null)
			return;

		NStageInstance.sm_Instance.TryGameData.TryStageData = stageData;
		NStoryData storyData = NDataManager.sm_Instance.FindStoryDataMap((int)stageData.m_StageIndex);
		NPanelGameReadyGui.sm_titleName = storyData != null ? NUtil.Localize(storyData.m_Subject) : string.Empty;
		NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelGameReadyGui_Path, GameLoad.CachingType.Mortality_LoadStep);
	}

	void ChangeChapter(int chapter)
	{
		m_SelectedChapter = chapter;
		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.LastStoryChapter = chapter;

		OnNotify_ChapterChangePresent(false);
	}

	/// <summary>
	/// Called twice per change: with covering false it covers the screen and requests the
	/// chapter; with covering true, once the reply is in, it shows the chapter and uncovers.
	/// </summary>
	public void OnNotify_ChapterChangePresent(bool covering)
	{
		if (covering == false)
		{
			if (m_WorldChapterChangePresentGu != null)
				m_WorldChapterChangePresentGu.SetChapterChangePresent(true);

			if (NSession.sm_Session != null)
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AdventureStoryInfo(m_SelectedChapter, m_Difficulty));
			return;
		}

		if (m_TxChapterNo != null)
			m_TxChapterNo.text = m_SelectedChapter.ToString() + ".";

		if (m_TxChapterName != null)
		{
			NChapterData chapterData = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindChapterData(NAdvStageDepth.WorldStory1, m_SelectedChapter) : null;
			m_TxChapterName.text = chapterData != null ? NUtil.Localize(chapterData.m_ChapterName) : string.Empty;
		}

		if (m_WorldChapterChangePresentGu != null)
		{
			// The presentation takes a zero-based chapter.
			m_WorldChapterChangePresentGu.m_ToChapter = m_SelectedChapter - 1;
			m_WorldChapterChangePresentGu.SetChapterChangePresent(false);
		}
	}
}
