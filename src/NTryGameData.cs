using System.Collections.Generic;

/// <summary>
/// Settings of the stage run being tried: the stage data, the run state, the game key and check
/// flag from the server, and the drops the server assigned to the waves and traps.
/// </summary>
public class NTryGameData
{
	public enum NTryGameState
	{
		TryGameState_None = 0,
		TryGameState_StartCutScene,
		TryGameState_Game,
		TryGameState_ClearCutScene,
		TryGameState_Fail,
	}

	/// <summary>
	/// Drops of one kind (wave or trap). Each list has a flag array of the same length that is set
	/// once the drop has been handed to a spawned enemy.
	/// </summary>
	public class NDropInfo
	{
		public bool m_DropGold = false;
		public bool m_DropGoldFlag = false;
		public bool m_DropRuby = false;

		public int[] m_DropCardList = null;
		public bool[] m_DropCardFlagList = null;

		public int[] m_DropItemList = null;
		public bool[] m_DropItemFlagList = null;
	}

	protected NStageData m_TryStageData = null;
	public NStageData TryStageData
	{
		get { return m_TryStageData; }
		set { m_TryStageData = value; }
	}

	public NTryGameState m_TryGameState = NTryGameState.TryGameState_None;

	public string m_GameKey = string.Empty;
	public bool m_HackCheck = false;

	// 스토리(컷씬, 대사) 표시 여부
	public bool m_ShowStory = true;

	// 랜덤 스테이지 씬 번호
	public int m_RandStageIdx = 0;

	public List<uint> m_RewardCardIndexList = null;
	public List<int> m_WaveTrapList = null;

	public NDropInfo m_DropInfo = new NDropInfo();
	public NDropInfo m_EpicDropInfo = new NDropInfo();

	/// <summary>
	/// Drops the drop lists and their flags of the previous run before a new list is applied.
	/// </summary>
	public void ClearDropFlag()
	{
		m_DropInfo = new NDropInfo();
		m_EpicDropInfo = new NDropInfo();
	}
}
