/*
 * Pairs a daily dungeon stage id with its difficulty and turns difficulty names from data text
 * into the enum, falling back to Easy.
 */
using System;
using UnityEngine;

public class NDailyDungeonStageData
{
	public NLevelOfDifficulty difficulty;
	public int stageId;

	//////////////////////////////////////////////////////////////////////
	public string GetDifficultyNs()
	{
		// The enum name builds the key, so Easy looks up Difficulty_Easy.
		return NUtil.Localize("Difficulty_" + difficulty);
	}

	public static NLevelOfDifficulty StrToNDifficultyType(string str)
	{
		NUtil.StrTrim(str, ' ');

		NLevelOfDifficulty ndifficultyType = NLevelOfDifficulty.Easy;
		// Case-sensitive parse; any failure, null text included, is logged and gives Easy.
		try { ndifficultyType = (NLevelOfDifficulty)Enum.Parse(typeof(NLevelOfDifficulty), str); }
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToNDifficultytType Error, Can not find {0}", str);
			return NLevelOfDifficulty.Easy;
		}
		return ndifficultyType;
	}
}
