using System.Collections.Generic;

/// <summary>
/// A story cut scene: its steps, each with a duration, the dialogue texts shown in the step's
/// cut GUI, the syncs the actors play and the music. Path ids are keys of the string table.
/// </summary>
[System.Serializable]
public class NCutSceneData
{
	/// <summary>
	/// One line of dialogue. m_CutGuiStep is the speaker slot highlighted in the cut GUI.
	/// </summary>
	[System.Serializable]
	public class NCutText
	{
		public string m_Text = string.Empty;
		public string m_CardNameNs = string.Empty;
		public float m_StartTime = 0.0f;
		public float m_Duration = 0.0f;
		public int m_CutGuiStep = -1;
		public int m_VoicePath = 0;
	}

	/// <summary>
	/// A sync played by an actor: the unit of m_CardGroup (or the scene object m_ObjName) plays
	/// m_SyncPath, or sets the animator integer named by m_MecanimPath to m_Mecanim.
	/// </summary>
	[System.Serializable]
	public class NCutSync
	{
		public string m_ObjName = string.Empty;
		public int m_CardGroup = 0;
		public string m_SyncPath = string.Empty;
		public float m_StartTime = 0.0f;
		public int m_Mecanim = 0;
		public int m_MecanimPath = 0;
	}

	[System.Serializable]
	public class NCutStep
	{
		public float m_Duration = 0.0f;
		public int m_BgmPathId = 0;
		public int m_AmbiencePathId = 0;
		public int m_CutGuiPath = 0;

		// 다음 스텝 번호 (0 이면 순서대로)
		public int m_GotoStepId = 0;

		// 대사가 모두 넘어갈 때까지 대기
		public bool m_WaitStep = false;

		public List<NCutText> m_CutTextList = new List<NCutText>();
		public List<NCutSync> m_CutSyncList = new List<NCutSync>();
	}

	public int m_Index = 0;
	public string m_Subject = string.Empty;
	public string m_BaseSyncPath = string.Empty;
	public bool m_RecoverBgm = false;
	public int m_ScenePathId = 0;

	// 컷씬에 나와야 하는 영웅 카드그룹
	public int[] m_CardGroupList = null;

	public bool m_HideDeck = false;
	public bool m_GoGame = false;

	public List<NCutStep> m_CutStepList = new List<NCutStep>();
}
