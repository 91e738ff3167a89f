using System;
using UnityEngine;

///////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////

////////////////////////////////////////////////
// NRaidInfoData
////////////////////////////
[Serializable]
public class NRaidInfoData
{
	public int						m_Id;
	public int						m_Level;			// 난이도
	public NAttribute				m_Attribute;		// 속성(최근 레이드 클리어)
	public int						m_StageIdx;			// 스테이지 정보
	public string					m_AbilityDesc;		// 능력치 정보
	public string					m_ExplanationDesc;	// 기믹 정보

	/// <summary>
	/// Difficulty comes from the linked stage, not from m_Level; a missing stage falls back to
	/// Easy.
	/// </summary>
	public NLevelOfDifficulty GetLevelOfDifficulty()
	{
		var StageData = NDataManager.sm_Instance.FindStageData(m_StageIdx);
		if (StageData != null)
			return StageData.m_LevelOfDifficulty;
		return NLevelOfDifficulty.Easy;
	}
}

///////////////////////////////////////////////////////////////
///////////////////////////// RaidRewardData //////////////////////////////
//////////////////////////////////////////////////////////////////
[Serializable]
public class NRaidRewardData
{
	/// <summary>
	/// Plain int codes; the list gives the meaning of each value 1 to 12.
	/// </summary>
	public int				m_RewardType;			// 보상 타입, 1 : 골드, 2 : 캐쉬, 3 : 영웅 조각, 4 : 골드 카드, 5 : 캔디 100% 성공 카드(웅보), 6 : 캔디 75% 성공 카드(덜단데요), 7: 캔디 50% 성공 카드(둘이서), 8 : 캔디 25% 성공 카드(카드(125%강화), 9 : 캔디 30% 성공 카드(뽀로롱), 10: 캔디 10% 성공 카드(목장갑), 11: 011 시크릿 재료 상자, 12 : 012 전설 인장
	public uint				m_ValueMin;				// 보상 최소값
	public uint				m_ValueMax;				// 보상 최대값
	/// <summary>
	/// Factors are percentages with two decimals, for example 1.50 is 1.50%.
	/// </summary>
	public float			m_JoinRewardFactor;		// 참여 시 보상값 보정값 - 00.00% 단위
	public float			m_ClearRewardFactor;	// 클리어 시 보상값 보정값 - 00.00% 단위

	/// <summary>
	/// Parsing ignores case, so "easy" and "EASY" both match; any other failure logs and returns
	/// Easy.
	/// </summary>
	public static NLevelOfDifficulty StrToNDifficultyType(string str) 
	{
		// Result unused, so padding spaces still make the parse fail.
		NUtil.StrTrim(str, ' ');

		var DifficultyType = NLevelOfDifficulty.Easy;
		try
		{
		 DifficultyType = (NLevelOfDifficulty)System.Enum.Parse(typeof(NLevelOfDifficulty), str, true);
		} catch (Exception e) {
			Debug.LogErrorFormat("StrToNDifficultytType Error, Can not find {0}", str);
			return NLevelOfDifficulty.Easy;
		}
		return DifficultyType;
	}
}
