/*
 * Stage definition record plus lookup helpers. Reward, cut-scene, chapter and scene-path values
 * are ids, resolved on each access through NDataManager.sm_Instance, which must already be loaded;
 * scene paths are string-table ids. The list properties build a fresh list on every read and drop
 * empty slots, so their indexes are compacted. Display helpers combine chapter, difficulty and
 * slot into localized names for each game mode. GetDeckTroopType maps the mode to a troop type.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

#region NStageData

[System.Serializable]
public class NStageData
{
	public ObscuredInt m_StageIndex;
	public ObscuredInt m_NeedCrystal;
	public ObscuredInt m_InvadeEpicStage;
	public ObscuredInt m_InvadeStage;
	public ObscuredInt m_ClearEXP;
	public ObscuredInt m_ClearUserEXP;
	public ObscuredInt m_ClearGold;
	public ObscuredInt m_ClearJewel;
	public ObscuredInt m_StageScenePath0;
	public ObscuredInt m_StageScenePath1;
	public ObscuredInt m_StageScenePath2;
	public ObscuredInt m_StageScenePath3;
	public ObscuredInt m_StageScenePath4;
	public NAdvStageDepth m_World;
	public ObscuredInt m_Chapter;
	public ObscuredInt m_Slot;
	public NLevelOfDifficulty m_LevelOfDifficulty;
	public ObscuredInt m_RewardDataId;
	public int m_WaveRewardId1;
	public int m_WaveRewardId2;
	public int m_WaveRewardId3;
	public int m_WaveRewardId4;
	public ObscuredInt m_StartCutSceneId;
	public ObscuredInt m_WaveClearCutSceneId;
	public ObscuredInt m_StageLevel;
	public ObscuredInt m_SkillLevel;
	public ObscuredInt m_StagePower;

	public NGameMode m_GameMode;
	public NSpawnTroopData m_SpawnWaveTroop0;
	public NSpawnTroopData m_SpawnWaveTroop1;
	public NSpawnTroopData m_SpawnWaveTroop2;
	public NOverrideDeck m_OverrideDeck0;
	public NOverrideDeck m_OverrideDeck1;
	public NOverrideDeck m_OverrideDeck2;
	public NOverrideDeck m_OverrideDeck3;
	public NOverrideDeck m_OverrideDeck4;

	#region NStageData

	/// <summary>
	/// Not cached: every read calls FindRewardData and needs NDataManager.sm_Instance set, while
	/// WaveRewardData returns null without it.
	/// </summary>
	public NRewardData m_RewardData
	{
		get
		{
			return NDataManager.sm_Instance.FindRewardData(m_RewardDataId);
		}
	}

	/// <summary>
	/// wave is zero-based: 0 reads m_WaveRewardId1, up to 3 for m_WaveRewardId4. Any other wave, or
	/// an id of 0 or less, returns null without a lookup.
	/// </summary>
	public NRewardData WaveRewardData(int wave)
	{
		if (NDataManager.sm_Instance == null)
			return null;

		int rewardId = 0;
		switch (wave)
		{
			case 0: rewardId = m_WaveRewardId1; break;
			case 1: rewardId = m_WaveRewardId2; break;
			case 2: rewardId = m_WaveRewardId3; break;
			case 3: rewardId = m_WaveRewardId4; break;
		}

		if (rewardId <= 0)
			return null;

		return NDataManager.sm_Instance.FindRewardData(rewardId);
	}

	/// <summary>
	/// Resolved through FindCutSceneData on every read, like the wave-clear property below.
	/// </summary>
	public NCutSceneData m_StartCutScene
	{
		get
		{
			return NDataManager.sm_Instance.FindCutSceneData(m_StartCutSceneId);
		}
	}

	public NCutSceneData m_WaveClearCutScene
	{
		get
		{
			return NDataManager.sm_Instance.FindCutSceneData(m_WaveClearCutSceneId);
		}
	}
    

	/// <summary>
	/// Builds a new list on each read with null slots skipped, so positions shift: with deck 1
	/// null, deck 2 lands at index 1.
	/// </summary>
	public List<NOverrideDeck> m_OverrideDeckIdxList
	{
		get
		{
			List<NOverrideDeck> arList = new List<NOverrideDeck>();
			if(m_OverrideDeck0 != null)
				arList.Add(m_OverrideDeck0);

			if(m_OverrideDeck1 != null)
				arList.Add(m_OverrideDeck1);

			if(m_OverrideDeck2 != null)
				arList.Add(m_OverrideDeck2);

			if(m_OverrideDeck3 != null)
				arList.Add(m_OverrideDeck3);

			if(m_OverrideDeck4 != null)
				arList.Add(m_OverrideDeck4);

			return arList;
		}
	}

	/// <summary>
	/// Same compaction as the deck list, with at most three entries; each read allocates a new
	/// list.
	/// </summary>
	public List<NSpawnTroopData> m_SpawnWaveTroopList
	{
		get
		{
			List<NSpawnTroopData> arList = new List<NSpawnTroopData>();
			if(m_SpawnWaveTroop0 != null)
				arList.Add(m_SpawnWaveTroop0);

			if(m_SpawnWaveTroop1 != null)
				arList.Add(m_SpawnWaveTroop1);

			if(m_SpawnWaveTroop2 != null)
				arList.Add(m_SpawnWaveTroop2);

			return arList;
		}
	}

	/// <summary>
	/// Keeps only positive string ids, in slot order; e.g. slots 0, 12, 0, 15, 0 give [12, 15].
	/// GetStageScenePath and GetLoadType index into this compacted list.
	/// </summary>
	public List<int> m_StageScenePathList
	{
		get
		{
			List<int> arList = new List<int>();
			if(m_StageScenePath0 > 0)
				arList.Add(m_StageScenePath0);

			if(m_StageScenePath1 > 0)
				arList.Add(m_StageScenePath1);

			if(m_StageScenePath2 > 0)
				arList.Add(m_StageScenePath2);
			
			if(m_StageScenePath3 > 0)
				arList.Add(m_StageScenePath3);

			if(m_StageScenePath4 > 0)
				arList.Add(m_StageScenePath4);

			return arList;
		}
	}

	/// <summary>
	/// Same parse-or-default shape as the product parsers, returning NGameMode.None on failure, but
	/// declared as an instance method.
	/// </summary>
	public NGameMode StrToGameMode(string str)
	{
		NUtil.StrTrim(str, ' ');

		NGameMode outType = NGameMode.None;
		try
		{
			outType = (NGameMode)Enum.Parse(typeof(NGameMode), str);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("StrToGameMode Error, Can not find {0}", str);
			return NGameMode.None;
		}
		return outType;
	}

	/// <summary>
	/// idx counts within the compacted list, so 0 is the first positive path slot. An idx at or
	/// past the count gives an empty string, while a missing NDataManager gives null. Each use of
	/// m_StageScenePathList builds the list again.
	/// </summary>
	public string GetStageScenePath(int idx)
	{
		if (m_StageScenePathList == null)
			return string.Empty;
		if (idx >= m_StageScenePathList.Count)
			return string.Empty;
		if (NDataManager.sm_Instance != null)
			return NDataManager.sm_Instance.FindStringDataMap(m_StageScenePathList[idx]);
		return null;
	}

	/// <summary>
	/// Reduces the resolved path to its file name, e.g. Maps/Stage_01.unity gives Stage_01; a null
	/// or empty path is returned as is.
	/// </summary>
	public string GetLoadType(int idx)
	{
		if (m_StageScenePathList == null)
			return string.Empty;
		if (idx >= m_StageScenePathList.Count)
			return string.Empty;

		string path = GetStageScenePath(idx);

		if (string.IsNullOrEmpty(path) == false)
			path = Path.GetFileNameWithoutExtension(path);
		return path;
	}

	/// <summary>
	/// Looks up chapter data by m_Chapter and localizes its name key; empty when no chapter is
	/// found.
	/// </summary>
	public string GetChapterName()
	{
		NChapterData chapterData = NDataManager.sm_Instance.FindChapterData(m_Chapter);
		if (chapterData != null)
			return NUtil.Localize(chapterData.m_ChapterName);
		return string.Empty;
	}

	/// <summary>
	/// true selects the colored difficulty labels, where Epic uses the Hard key. false selects
	/// chapter labels, where Epic and Hell share Label_Chapter_3. A difficulty outside these four
	/// cases yields an empty string.
	/// </summary>
	public string GetLevelOfDifficultyName(bool levelOfDifficulty = false)
	{
		string outString = string.Empty;
		if (levelOfDifficulty)
		{
			switch (m_LevelOfDifficulty)
			{
			case NLevelOfDifficulty.Easy: outString = NUtil.Localize("Label_Difficulty_Easy_Color"); break;
			case NLevelOfDifficulty.Normal: outString = NUtil.Localize("Label_Difficulty_Normal_Color"); break;
			case NLevelOfDifficulty.Epic: outString = NUtil.Localize("Label_Difficulty_Hard_Color"); break;
			case NLevelOfDifficulty.Hell: outString = NUtil.Localize("Label_Difficulty_Hell_Color"); break;
			}
		}
		else
		{
			switch (m_LevelOfDifficulty)
			{
			case NLevelOfDifficulty.Easy: outString = NUtil.Localize("Label_Chapter_1"); break;
			case NLevelOfDifficulty.Normal: outString = NUtil.Localize("Label_Chapter_2"); break;
			case NLevelOfDifficulty.Epic: outString = NUtil.Localize("Label_Chapter_3"); break;
			case NLevelOfDifficulty.Hell: outString = NUtil.Localize("Label_Chapter_3"); break;
			}
		}
		return outString;

	}

	/// <summary>
	/// Only the two dungeon modes get the colored labels; every other mode gets the chapter label.
	/// </summary>
	public string GetLevelOfDifficultyName(NGameMode gameMode)
	{
		bool isDungeon = false;
		switch (gameMode)
		{
		case NGameMode.CrystalDungeon:
		case NGameMode.DailyDungeon: isDungeon = true; break;
		}
		return GetLevelOfDifficultyName(isDungeon);
	}

    /// <summary>
    /// Adventure at chapter 2, slot 5 gives Name[Label]2-5. Infinity and Dragon put m_Slot into a
    /// localized floor format. Story localizes a key of world and chapter, such as World_3.
    /// Unlisted modes fall back to the chapter name alone.
    /// </summary>
    public string GetStageName()
    {
        string strName = string.Empty;
        switch (m_GameMode)
        {
            case NGameMode.Adventure:
                strName = string.Format("{0}[{1}]{2}-{3}", GetChapterName(), GetLevelOfDifficultyName(), m_Chapter, m_Slot);
                break;
            case NGameMode.CrystalDungeon:
                // Crystal dungeon names always use the colored difficulty label.
                strName = string.Format("{0} {1}[{2}]", GetChapterName(), NUtil.Localize("Message_EpicDungeon"), GetLevelOfDifficultyName(true));
                break;
            case NGameMode.DailyDungeon:
				DayOfWeek week = DayOfWeek.Monday;
				// This reads this instance's stage. Four stages per
				// weekday: offset 0..3 is Monday, 4..7 Tuesday, up to 24..27 Sunday; anything else
				// falls back to Monday.
				switch ((m_StageIndex-NConstantsCS.DailyDungeon.START_STAGE_INDEX) / 4)
				{
					case 0:	week = DayOfWeek.Monday; break;
					case 1:	week = DayOfWeek.Tuesday; break;
					case 2:	week = DayOfWeek.Wednesday; break;
					case 3:	week = DayOfWeek.Thursday; break;
					case 4:	week = DayOfWeek.Friday; break;
					case 5:	week = DayOfWeek.Saturday; break;
					case 6:	week = DayOfWeek.Sunday; break;
				}
				// The key uses Hard for Epic, matching GetLevelOfDifficultyName(true); other
				// values use their enum name, e.g. Normal gives Label_Difficulty_Normal_Color.
				string difficult = m_LevelOfDifficulty.ToString();
				if( m_LevelOfDifficulty == NLevelOfDifficulty.Epic )
					difficult = "Hard";
				string difficultyString = NUtil.Localize(string.Format("Label_Difficulty_{0}_Color", difficult));
				// The weekday forms a key such as ChapterMonday; the name reads weekday text, a
				// hyphen, then the difficulty label.
				strName = string.Format("{0}-{1}", NUtil.Localize(string.Format("Chapter{0}",week.ToString())), difficultyString);
                break;
            case NGameMode.Infinity:
                strName = string.Format(NUtil.Localize("Fomat_Infi_AngelTower_Floor"), m_Slot);
                break;
            case NGameMode.Dragon:
                strName = string.Format(NUtil.Localize("Fomat_Infi_DragonTower_Floor"), m_Slot);
                break;
			case NGameMode.Story:
				strName = NUtil.Localize(string.Format("{0}_{1}", m_World.ToString(), m_Chapter));
				break;
            default:
                strName = GetChapterName();
                break;
        }

        return strName;
    }

	/// <summary>
	/// Scans the waves in order and returns true on the first whose FindCardDataByClass finds the
	/// class; waves with a null m_TroopList are skipped. The wave list is rebuilt on every loop
	/// access.
	/// </summary>
	public bool ExistPlayerClass(int playerClass)
	{
		if(m_SpawnWaveTroopList == null)
			return false;

		for (int i=0; i<m_SpawnWaveTroopList.Count; ++i)
		{
			if(m_SpawnWaveTroopList[i].m_TroopList != null)
			{
				// 맵에 소환한 귀족에서 검색
				if( m_SpawnWaveTroopList[i].FindCardDataByClass(playerClass) != null )
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Inclusive at both ends: 3000 and 4000 are true, 2999 and 4001 are false. Only the index is
	/// checked, not m_GameMode or m_LevelOfDifficulty.
	/// </summary>
	public bool CheckEpic()
	{
		// CrystalDungeon과 기사단실습 던전임.
		if( 3000 <= m_StageIndex && m_StageIndex <= 4000 )
			return true;
		return false;
	}
	#endregion

	/// <summary>
	/// Several modes share Troop_Base, and Challenge and PvPFriend both use Troop_Pvp; GameView and
	/// any mode not listed return None.
	/// </summary>
	public TroopType GetDeckTroopType()
	{
		TroopType troopType = TroopType.None;

		switch (m_GameMode)
		{
		case NGameMode.Adventure:
			troopType = TroopType.Troop_Base;
			break;
		case NGameMode.CrystalDungeon:
			troopType = TroopType.Troop_Base;
			break;
		case NGameMode.Invade:
			troopType = TroopType.Troop_Invade;
			break;
		case NGameMode.Infinity:
			troopType = TroopType.Troop_Tower;
			break;
		case NGameMode.Dragon:
			troopType = TroopType.Troop_Dragon;
			break;
		case NGameMode.GuildWar:
			troopType = TroopType.Troop_GuildWar;
			break;
		case NGameMode.DeathTemple:
			troopType = TroopType.Troop_DeathTemple;
			break;
		case NGameMode.RoadTrial:
			troopType = TroopType.Troop_RoadTrial;
			break;
		case NGameMode.Challenge:
			troopType = TroopType.Troop_Pvp;
			break;
		case NGameMode.Quest:
			troopType = TroopType.Troop_Base;
			break;
		case NGameMode.GameView:
			troopType = TroopType.None;
			break;
		case NGameMode.DailyDungeon:
			troopType = TroopType.Troop_Base;
			break;
		case NGameMode.Event:
			troopType = TroopType.Troop_Base;
			break;
		case NGameMode.Raid:
			troopType = TroopType.Troop_Raid;
			break;
		case NGameMode.PvPFriend:
			troopType = TroopType.Troop_Pvp;
			break;
		case NGameMode.Story:
			troopType = TroopType.Troop_Base;
			break;
		}

		return troopType;
	}

}

#endregion
