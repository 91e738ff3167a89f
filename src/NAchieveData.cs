using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One achievement of the achievement table: its type, how it is rewarded and its steps. Each step
/// names a detail type, how progress is counted (method), the conditions and count to reach and
/// the reward.
/// </summary>
[Serializable]
public class NAchieveData
{
	/// <summary>
	/// The popup shown for a rewarded system achievement. The GrowStrong values are consecutive and
	/// pick the numbered reward images.
	/// </summary>
	public enum NoticeGuiType
	{
		None = 0,
		GrowStrong_01 = 2,
		GrowStrong_02 = 3,
		GrowStrong_03 = 4,
		GrowStrong_04 = 5,
	}

	[Serializable]
	public class DetailStep
	{
		public NAchieveDetailData m_DetailData;
		public NAchieveMethod m_MethodType;
		public uint[] m_Condition;
		public uint m_ConditionCount;
		public NRewardData m_RewardData;
		public uint m_OverrideTarget;			// 1부터, 0은 기본 문구
		public uint m_OverrideDesc;				// 1부터, 0은 기본 문구

		public NAchieveDetailType DetailType
		{
			get { return m_DetailData != null ? m_DetailData.m_DetailType : NAchieveDetailType.None; }
		}
	}

	public int m_AchieveDataIndex;
	public bool m_Active;
	public bool m_UsePostFormat;
	public string m_NameNs;
	public NAchieveType m_AchieveType;
	public NoticeGuiType m_GuiType;
	public int m_Group;
	public NAchieveRewardWay m_RewardWay;
	public bool m_Repeat;
	public uint m_Prerequisite;					// 선행 업적
	public List<DetailStep> m_DetailStep = new List<DetailStep>();

	public int StepMax
	{
		get { return m_DetailStep.Count; }
	}

	public NAchieveType StrToAchieveType(string str)
	{
		try
		{
			return (NAchieveType)Enum.Parse(typeof(NAchieveType), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToAchieveType Error, Can not find {0}", str);
			return NAchieveType.None;
		}
	}

	public NoticeGuiType StrToNoticeGuiType(string str)
	{
		if (string.IsNullOrEmpty(str))
			return NoticeGuiType.None;

		try
		{
			return (NoticeGuiType)Enum.Parse(typeof(NoticeGuiType), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToNoticeGuiType Error, Can not find {0}", str);
			return NoticeGuiType.None;
		}
	}

	public NAchieveRewardWay StrToAchieveRewardWayType(string str)
	{
		try
		{
			return (NAchieveRewardWay)Enum.Parse(typeof(NAchieveRewardWay), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToAchieveRewardWayType Error, Can not find {0}", str);
			return NAchieveRewardWay.None;
		}
	}

	public static NAchieveMethod StrToAchieveMethod(string str)
	{
		try
		{
			return (NAchieveMethod)Enum.Parse(typeof(NAchieveMethod), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToAchieveMethod Error, Can not find {0}", str);
			return NAchieveMethod.None;
		}
	}

	public DetailStep GetDetail(int step)
	{
		if (step < 0 || step >= m_DetailStep.Count)
			return null;

		return m_DetailStep[step];
	}

	/// <summary>
	/// The first step of that detail type.
	/// </summary>
	public DetailStep GetDetail(NAchieveDetailType detailType)
	{
		return m_DetailStep.Find(s => s != null && s.DetailType == detailType);
	}

	public bool IsContainDetailType(NAchieveDetailType detailType)
	{
		return GetDetail(detailType) != null;
	}

	public NRewardData GetRewardData(int step)
	{
		DetailStep detail = GetDetail(step);
		return detail != null ? detail.m_RewardData : null;
	}

	/// <summary>
	/// Progress of the instance's current step: for Count and ConditionCount steps the count
	/// against m_ConditionCount, for Condition steps the conditions met against all of them. A
	/// completed or rewarded step reads as full. Returns the instance's state.
	/// </summary>
	public NAchieveState GetAchieveProgress(NAchieveInven.AchieveInstance inst, out uint current, out uint max)
	{
		current = 0;
		max = 0;

		if (inst == null)
			return NAchieveState.None;

		DetailStep detail = GetDetail(inst.Step);
		if (detail == null)
			return inst.State;

		switch (detail.m_MethodType)
		{
			case NAchieveMethod.Count:
			case NAchieveMethod.ConditionCount:
				max = detail.m_ConditionCount;
				current = inst.Count;
				break;
			case NAchieveMethod.Condition:
				max = detail.m_Condition != null ? (uint)detail.m_Condition.Length : 0;
				current = max > inst.ListCount ? max - inst.ListCount : 0;
				break;
		}

		if (inst.State != NAchieveState.None || current > max)
			current = max;

		return inst.State;
	}

	public string GetAchieveDetailTitle(int step)
	{
		DetailStep detail = GetDetail(step);
		if (detail == null || detail.m_DetailData == null)
			return string.Empty;

		return NUtil.Localize(detail.m_DetailData.m_DetailTitleNs);
	}

	/// <summary>
	/// The goal text of the step: the override the step names, otherwise the detail's target text
	/// for the step's method.
	/// </summary>
	public string GetAchieveTarget(int step)
	{
		DetailStep detail = GetDetail(step);
		if (detail == null || detail.m_DetailData == null)
			return string.Empty;

		return GetStepText(detail, detail.m_DetailData.m_TargetNs, detail.m_DetailData.m_OverrideTarget, detail.m_OverrideTarget);
	}

	public string GetAchieveDesc(int step)
	{
		DetailStep detail = GetDetail(step);
		if (detail == null || detail.m_DetailData == null)
			return string.Empty;

		return GetStepText(detail, detail.m_DetailData.m_DescNs, detail.m_DetailData.m_OverrideDesc, detail.m_OverrideDesc);
	}

	/// <summary>
	/// Override number n (1-based) takes the n-th override and fills it the way its method says.
	/// Otherwise the texts are read by method (Count, Condition, ConditionCount in that order),
	/// falling back to the first one.
	/// </summary>
	static string GetStepText(DetailStep detail, List<string> texts, List<NAchieveDetailData.OverrideFormat> overrides, uint overrideNo)
	{
		if (overrideNo > 0 && overrides != null && overrideNo <= overrides.Count && overrides[(int)overrideNo - 1] != null)
		{
			NAchieveDetailData.OverrideFormat format = overrides[(int)overrideNo - 1];
			NAchieveMethod method = format.method != NAchieveMethod.None ? format.method : detail.m_MethodType;
			return FormatStepText(format.desc, method, detail);
		}

		if (texts == null || texts.Count == 0)
			return string.Empty;

		int index = (int)detail.m_MethodType - 1;
		if (index < 0 || index >= texts.Count)
			index = 0;

		return FormatStepText(texts[index], detail.m_MethodType, detail);
	}

	/// <summary>
	/// A Count text gets the count as {0}; the others get the conditions as {0} and the count as
	/// {1}.
	/// </summary>
	static string FormatStepText(string ns, NAchieveMethod method, DetailStep detail)
	{
		string text = NUtil.Localize(ns);
		if (string.IsNullOrEmpty(text))
			return string.Empty;

		string conditions = string.Empty;
		if (detail.m_Condition != null)
		{
			conditions = string.Join(", ", Array.ConvertAll(detail.m_Condition, c => c.ToString()));
		}

		if (method == NAchieveMethod.Count)
			return string.Format(text, detail.m_ConditionCount, conditions);

		return string.Format(text, conditions, detail.m_ConditionCount);
	}

	/// <summary>
	/// The screen where the step's goal is worked on; SceneStage_None when there is no place to
	/// send the player.
	/// </summary>
	public NSceneStage GetShortCutSceneType(int step)
	{
		DetailStep detail = GetDetail(step);
		if (detail == null)
			return NSceneStage.SceneStage_None;

		switch (detail.DetailType)
		{
			case NAchieveDetailType.Hero_Get:
			case NAchieveDetailType.Hero_Get_Grade:
			case NAchieveDetailType.Hero_Get_Lottery:
			case NAchieveDetailType.Item_Get:
			case NAchieveDetailType.Item_Get_Lottery:
				return NSceneStage.SceneStage_SummonShop;

			case NAchieveDetailType.Hero_Enhance:
			case NAchieveDetailType.Hero_Enhance_Level:
			case NAchieveDetailType.Hero_Enhance_Grade:
			case NAchieveDetailType.Hero_Enhance_Job:
				return NSceneStage.SceneStage_Enhance;

			case NAchieveDetailType.Hero_Transcend:
			case NAchieveDetailType.Hero_Transcend_Target:
				return NSceneStage.SceneStage_Transcend;

			case NAchieveDetailType.Hero_Promote:
			case NAchieveDetailType.Hero_Promote_Grade:
				return NSceneStage.SceneStage_Promote;

			case NAchieveDetailType.Hero_Compose:
				return NSceneStage.SceneStage_Compose;

			case NAchieveDetailType.Hero_Compose_Special:
				return NSceneStage.SceneStage_SpecialCompose;

			case NAchieveDetailType.Hero_SystemFirstMaxLevel:
			case NAchieveDetailType.Hero_SystemMaxLevel:
			case NAchieveDetailType.Hero_MaxLevel:
			case NAchieveDetailType.Hero_MaxLevel_Job:
			case NAchieveDetailType.Hero_Change_Leader:
			case NAchieveDetailType.Deck_Strength:
			case NAchieveDetailType.Skill_Enhance:
			case NAchieveDetailType.Troop_Arrange:
			case NAchieveDetailType.Troop_Enhance:
			case NAchieveDetailType.Troop_Enhance_Level:
			case NAchieveDetailType.Troop_Change:
			case NAchieveDetailType.Troop_Death:
				return NSceneStage.SceneStage_Hero;

			case NAchieveDetailType.Item_Equip:
				return NSceneStage.SceneStage_HeroItem;

			case NAchieveDetailType.Item_Enhance:
			case NAchieveDetailType.Item_Enhance_Level:
				return NSceneStage.SceneStage_ItemEnhance;

			case NAchieveDetailType.Item_Combine:
			case NAchieveDetailType.Item_Combine_Count:
			case NAchieveDetailType.Item_Combine_Grade:
				return NSceneStage.SceneStage_ItemCombine;

			case NAchieveDetailType.Item_DevilContract:
				return NSceneStage.SceneStage_DevilCrystal;

			case NAchieveDetailType.Item_RunEnhance:
				return NSceneStage.SceneStage_Rune;

			case NAchieveDetailType.Item_Amplify:
			case NAchieveDetailType.Item_BuffAttach:
			case NAchieveDetailType.Item_Sell:
			case NAchieveDetailType.Item_Decomposition:
				return NSceneStage.SceneStage_Item;

			case NAchieveDetailType.Adven_StageClear:
			case NAchieveDetailType.Adven_PerfectChapterClear_Easy:
			case NAchieveDetailType.Adven_PerfectChapterClear_Normal:
			case NAchieveDetailType.Adven_PerfectChapterClear_Epic:
			case NAchieveDetailType.Adven_MobKill:
			case NAchieveDetailType.Adven_BossKill:
			case NAchieveDetailType.Adven_GoldGet:
			case NAchieveDetailType.Adven_Fail_Difficulty:
			case NAchieveDetailType.Epic_StageClear:
				return NSceneStage.SceneStage_Aventure;

			case NAchieveDetailType.Infi_StageClear:
			case NAchieveDetailType.Dragon_StageClear:
				return NSceneStage.SceneStage_InfiniteSelect;

			case NAchieveDetailType.Pvp_Complete:
			case NAchieveDetailType.Pvp_Win:
				return NSceneStage.SceneStage_Challenge;

			case NAchieveDetailType.Invade_Complete:
			case NAchieveDetailType.Invade_GoldSteal:
				return NSceneStage.SceneStage_Invade;

			case NAchieveDetailType.Daily_StageClear:
				return NSceneStage.SceneStage_Daily;

			case NAchieveDetailType.Raid_StageClear:
				return NSceneStage.SceneStage_Raid;

			case NAchieveDetailType.DeathTemple_Clear:
				return NSceneStage.SceneStage_Survival;

			case NAchieveDetailType.Trial_Road:
				return NSceneStage.SceneStage_RoadTrial;

			case NAchieveDetailType.Guild_Join:
			case NAchieveDetailType.Guild_Send_Troop:
			case NAchieveDetailType.Guild_Training:
				return NSceneStage.SceneStage_Guild;

			case NAchieveDetailType.Shop_Buy:
				return NSceneStage.SceneStage_Shop;
		}

		return NSceneStage.SceneStage_None;
	}
}
