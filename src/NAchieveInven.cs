/*
 * Tracks the player's achievement progress on the client: one component instance holds a list of
 * AchieveInstance wrappers built from server units, advances them when game code reports events,
 * and queues notices or popups when they complete. Server data enters through Recv_AchieveList,
 * which creates or refreshes wrappers. Game code calls UpdateAchieveCondition with a detail type
 * and condition values; these are merged into AchieveCondition arrays and passed to AchieveUpdate
 * on every wrapper. Reward claims leave through Request_TakeAchievementReward and return through
 * Recv_TakeAchievementReward, which marks wrappers rewarded and moves them to their next step.
 * Dirty flags hold back a repeat list or reward request until Clear runs, the server-time day
 * changes or the reward reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NAchieveInven : MonoBehaviour
{
	/// <summary>
	/// One reported condition value paired with how many times it occurred; the one-argument
	/// constructor counts it once.
	/// </summary>
	public struct AchieveCondition
	{
		public uint condition;

		public uint count;

		public AchieveCondition(uint _condition)
			: this(_condition, 1u)
		{
		}

		public AchieveCondition(uint _condition, uint _count)
		{
			condition = _condition;
			count = _count;
		}
	}

	/// <summary>
	/// Pairs a server unit, which holds the mutable id, step, state, count and outstanding
	/// condition list, with the static definition found by that id. Setters write through to the
	/// unit and do nothing while it is null; getters then return 0 or None.
	/// </summary>
	public class AchieveInstance
	{
		public NAchieveData m_Data;

		public AchievementParser.Achievement.Unit Unit { get; set; }

		public NAchieveType AchieveType
		{
			get
			{
				if (m_Data != null)
				{
					return m_Data.m_AchieveType;
				}
				return NAchieveType.None;
			}
		}

		public bool IsAchieve
		{
			get
			{
				if ((int)AchieveType >= 1 && (int)AchieveType <= 9)
				{
					return true;
				}
				return false;
			}
		}

		public bool IsEventMissionAchieve => AchieveType == NAchieveType.Event_Mission;

		public bool IsEventBingGoAchieve => AchieveType == NAchieveType.Event_Bingo;

		public bool IsEventAppointTargetAchieve => AchieveType == NAchieveType.Event_AppointTarget;

		public bool IsEventReturnMissionAchieve => AchieveType == NAchieveType.Event_ReturnMission;

		public bool IsAdvSchoolAchieve
		{
			get
			{
				if ((int)AchieveType >= 15 && (int)AchieveType <= 20)
				{
					return true;
				}
				return false;
			}
		}

		public ushort Step
		{
			get
			{
				if (Unit != null)
				{
					return Unit.step;
				}
				return 0;
			}
			set
			{
				if (Unit != null)
				{
					Unit.step = value;
				}
			}
		}

		public uint Data_ID
		{
			get
			{
				if (Unit != null)
				{
					return Unit.id;
				}
				return 0u;
			}
		}

		public NAchieveState State
		{
			get
			{
				if (Unit != null)
				{
					return Unit.state;
				}
				return NAchieveState.None;
			}
			set
			{
				if (Unit != null)
				{
					Unit.state = value;
				}
			}
		}

		public uint Count
		{
			get
			{
				if (Unit != null)
				{
					return Unit.count;
				}
				return 0u;
			}
			set
			{
				if (Unit != null)
				{
					Unit.count = value;
				}
			}
		}

		/// <summary>
		/// Number of conditions still outstanding in the current step, because CheckCondition
		/// removes each satisfied one from this list.
		/// </summary>
		public uint ListCount
		{
			get
			{
				if (Unit != null && Unit.conditionList != null)
				{
					return (uint)Unit.conditionList.Count;
				}
				return 0u;
			}
		}

		/// <summary>
		/// Step is a zero-based index, so with StepMax 3 the steps are 0, 1 and 2, and step 2 is
		/// the last. Step + 1 is computed as int, so step 65535 does not wrap to 0.
		/// </summary>
		public bool IsLastStep
		{
			get
			{
				if (m_Data == null)
				{
					return false;
				}
				if (Step + 1 >= m_Data.StepMax)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True only on the last step once its state has left None.
		/// </summary>
		public bool IsCompleteAll
		{
			get
			{
				if (IsLastStep)
				{
					return State != NAchieveState.None;
				}
				return false;
			}
		}

		public bool IsCompleteAllReward
		{
			get
			{
				if (IsLastStep)
				{
					return State == NAchieveState.Rewarded;
				}
				return false;
			}
		}

		public bool IsLocalObject { get; set; }

		/// <summary>
		/// m_Data stays null when there is no data manager or no definition for the id; the type
		/// checks above then report None or false. unit must not be null because its id is read
		/// here.
		/// </summary>
		public AchieveInstance(AchievementParser.Achievement.Unit unit)
		{
			Unit = unit;
			if (NDataManager.sm_Instance != null)
			{
				m_Data = NDataManager.sm_Instance.FindAchieveDataMap((int)unit.id);
			}
		}

		public void RemoveList(uint con)
		{
			if (Unit != null && Unit.conditionList != null && Unit.conditionList.Contains(con))
			{
				Unit.conditionList.Remove(con);
			}
		}

		public NAchieveData.DetailStep DetailStep
		{
			get
			{
				if (m_Data != null)
				{
					return m_Data.GetDetail(Step);
				}
				return null;
			}
		}

		public NAchieveData.DetailStep NextDetailStep
		{
			get
			{
				if (m_Data != null)
				{
					return m_Data.GetDetail(Step + 1);
				}
				return null;
			}
		}

		/// <summary>
		/// Tests each outstanding condition against live game state or against the reported
		/// conditions, and removes the ones that are met. Returns true once none remain. cnt is the
		/// number met so far and max is the step's total: with 3 defined conditions and 1 left, cnt
		/// is 2, max is 3 and the result is false. detail must be non-null. An empty definition or
		/// an already empty list returns true with cnt and max left at 0.
		/// </summary>
		public bool CheckCondition(NAchieveData.DetailStep detail, AchieveCondition[] conditions, out uint cnt, out uint max)
		{
			cnt = 0u;
			max = 0u;
			if (NAchieveInven.sm_Instance == null || Unit == null || Unit.conditionList == null)
			{
				return false;
			}
			if (detail.m_Condition == null || detail.m_Condition.Length == 0 || Unit.conditionList.Count <= 0)
			{
				return true;
			}
			// Iterates over a copy because RemoveList changes Unit.conditionList during the loop.
			List<uint> list = new List<uint>(Unit.conditionList);
			foreach (uint item in list)
			{
				// Zero values are dropped without being tested.
				if (item == 0)
				{
					RemoveList(item);
					continue;
				}
				switch (detail.DetailType)
				{
				case NAchieveDetailType.Account_LevelUp:
				{
					int num = 0;
					if (NUserInstance.sm_Instance != null)
					{
						num = NUserInstance.sm_Instance.UserLevel;
					}
					// item is a required level; the long casts keep a uint above int range from
					// turning negative in the comparison.
					if ((long)num >= (long)(ulong)item)
					{
						RemoveList(item);
					}
					break;
				}
				case NAchieveDetailType.Achieve_Clear:
				{
					// item is another achievement's id, met once that achievement's state leaves
					// None. An unknown id ends the whole check with false, and cnt and max stay 0.
					AchieveInstance achieveInstance = NAchieveInven.sm_Instance.m_AchieveInstances.Find((AchieveInstance s) => s.Data_ID == item);
					if (achieveInstance == null)
					{
						return false;
					}
					if (achieveInstance.State != NAchieveState.None)
					{
						RemoveList(item);
					}
					break;
				}
				case NAchieveDetailType.Infi_StageClear:
				case NAchieveDetailType.Dragon_StageClear:
					if (conditions == null || conditions.Length <= 0)
					{
						return false;
					}
					// Met when any reported value is at least item; reporting 12 satisfies a
					// required 10.
					if (Array.FindIndex(conditions, (AchieveCondition s) => s.condition >= item) >= 0)
					{
						RemoveList(item);
					}
					break;
				case NAchieveDetailType.Adven_StageClear:
				{
					int stageDepth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
					// Met when item is no deeper than the player's current adventure stage depth.
					if ((long)(ulong)item <= (long)stageDepth)
					{
						RemoveList(item);
					}
					break;
				}
				case NAchieveDetailType.Adven_PerfectChapterClear_Easy:
				case NAchieveDetailType.Adven_PerfectChapterClear_Normal:
				case NAchieveDetailType.Adven_PerfectChapterClear_Epic:
				{
					uint num2 = item;
					// item is a chapter id. Subtracting a fixed offset from the detail type gives
					// the stage-list index passed to GetStagetList. The condition is met when the
					// last stage in that list is cleared.
					int num3 = (int)(detail.DetailType - 29);
					bool flag = false;
					if (NDataManager.sm_Instance != null)
					{
						List<NStageData> list2 = null;
						NChapterData nChapterData = NDataManager.sm_Instance.FindChapterData((int)num2);
						if (nChapterData != null)
						{
							list2 = nChapterData.GetStagetList(num3);
						}
						NStageData nStageData = null;
						if (list2 != null && list2.Count > 0)
						{
							nStageData = list2[list2.Count - 1];
						}
						if (nStageData != null && (bool)NUserInstance.sm_Instance)
						{
							flag = NUserInstance.sm_Instance.IsClearStage(NStageDepth.Adventure, (int)nStageData.m_StageIndex);
						}
					}
					if (flag)
					{
						RemoveList(item);
					}
					break;
				}
				case NAchieveDetailType.Deck_Strength:
				{
					// Checks base troop numbers 1 to 3 and is met if any of these decks reaches
					// item in total battle ability. If several decks pass, the repeated RemoveList
					// calls do no harm because RemoveList checks Contains first.
					for (int i = 1; i < 4; i++)
					{
						NTroopsNo num4 = (NTroopsNo)i;
						NCardInstance[] deckCardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, num4);
						if (deckCardArray != null)
						{
							int totalDeckBattleAbility = NCardManager.GetTotalDeckBattleAbility(deckCardArray, null, withMonster: true, NTeamFlag.User);
							if (totalDeckBattleAbility >= (long)(ulong)item)
							{
								RemoveList(item);
							}
						}
					}
					break;
				}
				default:
					// Other detail types need an exact match among the reported conditions;
					// without reported conditions the check fails outright.
					if (conditions == null || conditions.Length <= 0)
					{
						return false;
					}
					if (Array.FindIndex(conditions, (AchieveCondition s) => s.condition == item) >= 0)
					{
						RemoveList(item);
					}
					break;
				}
			}
			// Computed after the loop, so conditions removed on earlier calls still count toward
			// cnt.
			cnt = (uint)(detail.m_Condition.Length - Unit.conditionList.Count);
			max = (uint)detail.m_Condition.Length;
			return Unit.conditionList.Count <= 0;
		}

		/// <summary>
		/// Acts only on the current step, only while its state is None and only when the reported
		/// detail type matches that step's type. Returns UpdateNext's result once the step
		/// completes, otherwise false.
		/// </summary>
		public bool AchieveUpdate(NAchieveDetailType achieveType, AchieveCondition[] conditions)
		{
			NAchieveData.DetailStep detailStep = DetailStep;
			if (detailStep == null)
			{
				return false;
			}
			if (State != NAchieveState.None)
			{
				return false;
			}
			if (detailStep.DetailType != achieveType)
			{
				return false;
			}
			switch (detailStep.m_MethodType)
			{
			case NAchieveMethod.Condition:
			{
				uint cnt2 = 0u;
				uint max2 = 0u;
				// Count is updated even on failure, so partial progress is kept.
				if (!CheckCondition(DetailStep, conditions, out cnt2, out max2))
				{
					Count = cnt2;
					return false;
				}
				Count = cnt2;
				State = NAchieveState.Complete;
				break;
			}
			// Adds up the counts of reported conditions listed by the step, or of all reported
			// conditions when the step lists none. Example: needing 5 with Count 3, a report of
			// two matching events gives 5, so Count is clamped to 5 and the state becomes
			// Complete.
			case NAchieveMethod.ConditionCount:
			{
				if (conditions == null)
				{
					return false;
				}
				uint num2 = 0u;
				AchieveCondition[] array2 = conditions;
				for (int i = 0; i < array2.Length; i++)
				{
					AchieveCondition condition = array2[i];
					if (detailStep.m_Condition != null && Array.FindIndex(detailStep.m_Condition, (uint s) => s == condition.condition) < 0)
					{
						continue;
					}
					num2 += condition.count;
				}
				Count += num2;
				if (Count >= detailStep.m_ConditionCount)
				{
					Count = detailStep.m_ConditionCount;
					State = NAchieveState.Complete;
				}
				break;
			}
			// This method only checks the threshold; Count must already have been raised
			// elsewhere.
			case NAchieveMethod.Count:
				if (Count >= detailStep.m_ConditionCount)
				{
					Count = detailStep.m_ConditionCount;
					State = NAchieveState.Complete;
				}
				break;
			}
			if (State == NAchieveState.None)
			{
				return false;
			}
			return UpdateNext();
		}

		/// <summary>
		/// Moves past completed steps. The loop stops at a None step (waiting for progress) and at
		/// a Complete step of a non-System type (waiting for a reward claim). Rewarded steps, and
		/// Complete steps of System types, advance: the next step's condition list is rebuilt
		/// without zeros or duplicates and checked without reported conditions, so only conditions
		/// met by live state can complete it at once. Returns whether the last step was reached.
		/// </summary>
		public bool UpdateNext()
		{
			if (m_Data == null || Unit == null)
			{
				return false;
			}
			while (!IsLastStep)
			{
				if (State == NAchieveState.None)
				{
					return false;
				}
				if (State == NAchieveState.Complete && m_Data.m_AchieveType != NAchieveType.System)
				{
					return true;
				}
				NAchieveData.DetailStep nextDetailStep = NextDetailStep;
				if (nextDetailStep == null)
				{
					return false;
				}
				if (nextDetailStep.m_MethodType == NAchieveMethod.Condition)
				{
					// Conditions from the previous step are discarded, so ListCount and
					// CheckCondition see only the new step's conditions.
					Unit.conditionList.Clear();
					uint[] condition = nextDetailStep.m_Condition;
					foreach (uint num in condition)
					{
						if (num != 0 && !Unit.conditionList.Contains(num))
						{
							Unit.conditionList.Add(num);
						}
					}
				}
				uint cnt = 0u;
				uint max = 0u;
				bool flag = nextDetailStep.m_MethodType == NAchieveMethod.Condition && CheckCondition(nextDetailStep, null, out cnt, out max);
				// Step is incremented after these reads, so DetailStep and NextDetailStep shift to
				// the new step only from here on.
				Count = cnt;
				Step++;
				State = flag ? NAchieveState.Complete : NAchieveState.None;
			}
			// Read before any repeat reset, so a repeating achievement that restarts still reports
			// that it reached the last step.
			bool result = IsLastStep;
			if (m_Data.m_Repeat && IsLastStep && State == NAchieveState.Rewarded)
			{
				Step = 0;
				Count = 0u;
				State = NAchieveState.None;
			}
			return result;
		}

		/// <summary>
		/// True only for Count or ConditionCount steps with a positive target.
		/// </summary>
		public bool IsCountType()
		{
			NAchieveData.DetailStep detailStep = DetailStep;
			if (detailStep == null)
			{
				return false;
			}
			bool result = false;
			switch (detailStep.m_MethodType)
			{
			case NAchieveMethod.Count:
			case NAchieveMethod.ConditionCount:
				if (detailStep.m_ConditionCount > 0)
				{
					result = true;
				}
				break;
			}
			return result;
		}

		public bool IsContainDetailType(NAchieveDetailType detailType)
		{
			if (m_Data != null)
			{
				return m_Data.IsContainDetailType(detailType);
			}
			return false;
		}
	}

	/// <summary>
	/// True means the list must be fetched again from the server.
	/// </summary>
	protected bool m_DirtyList;

	/// <summary>
	/// Static, so the requested tab keeps its value when the component is destroyed and created
	/// again.
	/// </summary>
	private static NAchieveDlgGui.AchieveTab m_TryAchievePage;

	[HideInInspector]
	public List<AchieveInstance> m_AchieveInstances;

	[HideInInspector]
	public List<AchieveInstance> m_AchieveNotifyList;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other members reach the inventory through it,
	/// including the Achieve_Clear lookup in CheckCondition.
	/// </summary>
	public static NAchieveInven sm_Instance = null;

	public List<AchieveInstance> m_SchoolNotifyList;

	private bool m_NewAchievementFromServer;

	private bool m_NewAchievementSchoolFromServer;

	/// <summary>
	/// One list of completed ids per achievement-type value, indexed by the enum's int value. It
	/// lets TryPushCompleteAchieve queue each completion for notification only once.
	/// </summary>
	[HideInInspector]
	public List<uint>[] m_CompleteAchieveInstances;

	protected NAchieveObjectGui m_AchieveObjectGuiForShortCut;

	/// <summary>
	/// Clearing the flag stamps the time, using server time when a session exists;
	/// Request_AchieveList compares this stamp with the current day.
	/// </summary>
	public bool Dirty_List
	{
		get
		{
			return m_DirtyList;
		}
		protected set
		{
			m_DirtyList = value;
			if (!value)
			{
				Dirty_DataTime = DateTime.Now;
				if (NSession.sm_Session != null)
				{
					Dirty_DataTime = NSession.sm_Session.GetServerTimeNow();
				}
			}
		}
	}

	public DateTime Dirty_DataTime { get; protected set; }

	public NAchieveDlgGui.AchieveTab TryAchievePage
	{
		get
		{
			return m_TryAchievePage;
		}
		set
		{
			m_TryAchievePage = value;
		}
	}

	public bool IsRemainAchieveComplete => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.State == NAchieveState.Complete && s.IsAchieve && (int)s.AchieveType < 15) != null;

	public bool IsRemainEventMissionComplete => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.State == NAchieveState.Complete && s.IsEventMissionAchieve) != null;

	public bool IsRemainBingGoComplete => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.State == NAchieveState.Complete && s.IsEventBingGoAchieve) != null;

	public bool IsRemainAppointTargetComplete => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.State == NAchieveState.Complete && s.IsEventAppointTargetAchieve) != null;

	public bool IsEventReturnMissionComplete => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.State == NAchieveState.Complete && s.IsEventReturnMissionAchieve) != null;

	public bool IsRemainAdvSchoolComplete => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.State == NAchieveState.Complete && s.IsAdvSchoolAchieve) != null;

	public bool IsRemainAdvSchool => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.State == NAchieveState.None && s.IsAdvSchoolAchieve) != null;

	public bool IsAdvSchoolEnd => m_AchieveInstances.Find((AchieveInstance s) => s != null && s.IsCompleteAllReward && s.AchieveType == NAchieveType.Master) != null;

	public bool IsRemainAchieveNotify
	{
		get
		{
			return m_AchieveNotifyList.Count > 0;
		}
	}

	public bool IsRemainSchoolNotify
	{
		get
		{
			return m_SchoolNotifyList.Count > 0;
		}
	}

	public bool IsRemainNotify
	{
		get
		{
			if (m_AchieveNotifyList.Count <= 0)
			{
				return m_SchoolNotifyList.Count > 0;
			}
			return true;
		}
	}

	public bool NewAchievementFromServer
	{
		get
		{
			return m_NewAchievementFromServer;
		}
		set
		{
			m_NewAchievementFromServer = value;
		}
	}

	public bool NewAchievementSchoolFromServer
	{
		get
		{
			return m_NewAchievementSchoolFromServer;
		}
		set
		{
			m_NewAchievementSchoolFromServer = value;
		}
	}

	public bool Dirty_Reward { get; set; }

	public NAchieveObjectGui AchieveObjectGuiForShortCut
	{
		get
		{
			return m_AchieveObjectGuiForShortCut;
		}
		set
		{
			m_AchieveObjectGuiForShortCut = value;
		}
	}

	/// <summary>
	/// The lists are created before Clear, which resets the dirty flags and allocates the
	/// completion lists.
	/// </summary>
	private void Awake()
	{
		sm_Instance = this;
		m_AchieveInstances = new List<AchieveInstance>();
		m_AchieveNotifyList = new List<AchieveInstance>();
		m_SchoolNotifyList = new List<AchieveInstance>();
		Clear();
	}

	private void Start()
	{
	}

	protected void OnDestroy()
	{
		Clear();
		sm_Instance = null;
	}

	protected void Update()
	{
		PushPopupFromAdvSchool();
	}

	/// <summary>
	/// Dirty_DataTime is reset after Dirty_List is set, because the setter stamps the time only
	/// when the flag becomes false.
	/// </summary>
	public void Clear()
	{
		Dirty_List = true;
		Dirty_Reward = true;
		Dirty_DataTime = DateTime.MinValue;
		if (m_AchieveInstances != null)
		{
			m_AchieveInstances.Clear();
		}
		ClearCompleteAchieve();
	}

	/// <summary>
	/// System types react only once Rewarded and may open a grow-strong image; a gui type with
	/// numeric value 3 opens "reward_02". Other types leave both notify lists when not Complete. On
	/// completion, the id is recorded once per type, types below 10 join the achievement notify
	/// list, achievements add a text notice, and school achievements not already in the school list
	/// push a popup.
	/// </summary>
	public void TryPushCompleteAchieve(AchieveInstance inst)
	{
		if (inst == null || inst.m_Data == null)
		{
			return;
		}
		NAchieveType achieveType = inst.AchieveType;
		if (achieveType == NAchieveType.System)
		{
			if (inst.State != NAchieveState.Rewarded)
			{
				return;
			}
			switch (inst.m_Data.m_GuiType)
			{
			case NAchieveData.NoticeGuiType.GrowStrong_01:
			case NAchieveData.NoticeGuiType.GrowStrong_02:
			case NAchieveData.NoticeGuiType.GrowStrong_03:
			case NAchieveData.NoticeGuiType.GrowStrong_04:
			{
				int num = (int)inst.m_Data.m_GuiType - 2 + 1;
				NPanelGrowStrongImgGui.Open($"reward_0{num}");
				break;
			}
			}
			return;
		}
		if (inst.State != NAchieveState.Complete)
		{
			if (m_AchieveNotifyList.Find((AchieveInstance s) => s == inst) != null)
			{
				m_AchieveNotifyList.Remove(inst);
			}
			if (m_SchoolNotifyList.Find((AchieveInstance s) => s == inst) != null)
			{
				m_SchoolNotifyList.Remove(inst);
			}
			return;
		}
		// Type values at or beyond the array length (24 slots) are not recorded and are not
		// queued.
		int achieveType2 = (int)inst.m_Data.m_AchieveType;
		if (achieveType2 < m_CompleteAchieveInstances.Length && m_CompleteAchieveInstances[achieveType2] != null && !m_CompleteAchieveInstances[achieveType2].Contains(inst.Data_ID))
		{
			m_CompleteAchieveInstances[achieveType2].Add(inst.Data_ID);
			if ((int)inst.AchieveType < 10 && m_AchieveNotifyList.Find((AchieveInstance s) => s == inst) == null)
			{
				m_AchieveNotifyList.Add(inst);
			}
		}
		if (inst.State != NAchieveState.Complete)
		{
			return;
		}
		if (inst.IsAchieve)
		{
			string text = string.Empty;
			if (inst.m_Data != null)
			{
				text = $"{NUtil.Localize(inst.m_Data.m_NameNs)} {NUtil.Localize("Tag_Achieve_Clear")}";
			}
			if (!string.IsNullOrEmpty(text))
			{
				NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.Achievement, text);
			}
		}
		else if (inst.IsAdvSchoolAchieve && m_SchoolNotifyList.Find((AchieveInstance s) => s == inst) == null && NPopupManager.sm_Instance != null)
		{
			NPopupManager.sm_Instance.Add_AdvSchool("bundle/gui/achievement/NPanelAdvSchoolDlgPrefab.prefab", 0.2f);
			NPopupManager.sm_Instance.PushPopup();
		}
	}

	public void PushPopupFromAdvSchool()
	{
	}

	/// <summary>
	/// Allocates the slots on first use and then empties each list in place.
	/// </summary>
	public void ClearCompleteAchieve()
	{
		if (m_CompleteAchieveInstances == null)
		{
			m_CompleteAchieveInstances = new List<uint>[24];
		}
		for (int i = 0; i < m_CompleteAchieveInstances.Length; i++)
		{
			if (m_CompleteAchieveInstances[i] == null)
			{
				m_CompleteAchieveInstances[i] = new List<uint>();
			}
			m_CompleteAchieveInstances[i].Clear();
		}
	}

	/// <summary>
	/// When the list is clean, a new day by server time forces Clear; only the Day component of the
	/// two dates is compared. Returns true whenever a fetch was due, even when there is no session
	/// to send it through.
	/// </summary>
	public bool Request_AchieveList(bool bForeTuto = false)
	{
		if (!Dirty_List)
		{
			DateTime a = DateTime.Now;
			if (NSession.sm_Session != null)
			{
				a = NSession.sm_Session.GetServerTimeNow();
			}
			if (Dirty_DataTime.Day != a.Day)
			{
				Clear();
			}
		}
		if (Dirty_List)
		{
			Dirty_List = false;
			if (NSession.sm_Session != null)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AchieveList(bForeTuto));
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Existing wrappers get the new unit and are checked for notices. New wrappers are kept only
	/// when their definition exists and is active, and they are not checked on this pass.
	/// </summary>
	public void Recv_AchieveList(AchievementParser.Achievement achievement)
	{
		if (achievement != null)
		{
			foreach (KeyValuePair<uint, AchievementParser.Achievement.Unit> data in achievement.datas)
			{
				AchievementParser.Achievement.Unit value = data.Value;
				if (value == null)
				{
					continue;
				}
				bool bPush = false;
				AchieveInstance achieveInstance = m_AchieveInstances.Find((AchieveInstance s) => s.Data_ID == value.id);
				if (achieveInstance == null)
				{
					achieveInstance = new AchieveInstance(data.Value);
					if (achieveInstance.m_Data != null && achieveInstance.m_Data.m_Active)
					{
						m_AchieveInstances.Add(achieveInstance);
					}
					bPush = true;
				}
				else
				{
					achieveInstance.Unit = value;
				}
				if (!bPush)
				{
					TryPushCompleteAchieve(achieveInstance);
				}
			}
		}
		NSession sm_Session = NSession.sm_Session;
		if (sm_Session != null)
		{
			if (IsArchiveComplete(NAchieveDetailType.Survey))
			{
				sm_Session.SurvayEventflag = false;
			}
			else if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.UserLevel >= 10)
			{
				sm_Session.SurvayEventflag = false;
			}
			else
			{
				sm_Session.SurvayEventflag = false;
			}
			sm_Session.AdvSchoolflag = true;
		}
	}

	public void AchieveInstanceChangeRewardedNotice(List<AchieveInstance> list)
	{
	}

	/// <summary>
	/// List.FindAll returns an empty list rather than null, so the result is null only when the
	/// list itself is missing.
	/// </summary>
	public AchieveInstance[] FindAll(NAchieveType searchFlag)
	{
		if (m_AchieveInstances == null)
		{
			return null;
		}
		List<AchieveInstance> list = m_AchieveInstances.FindAll((AchieveInstance s) => s.m_Data != null && s.m_Data.m_AchieveType == searchFlag);
		if (list != null)
		{
			return list.ToArray();
		}
		return null;
	}

	/// <summary>
	/// Direct rewards for the current step must fit in storage. Failing entries are skipped and the
	/// last failure code is kept. If nothing qualifies, that code is shown, with the two
	/// inventory-full codes offering a jump to the matching inventory. An OK code with nothing to
	/// send shows nothing. Otherwise the ids go out in one batch, and Dirty_Reward blocks another
	/// batch until the reply.
	/// </summary>
	public void Request_TakeAchievementReward(AchieveInstance[] array)
	{
		if (array == null)
		{
			return;
		}
		WebResultCode webResultCode = WebResultCode.OK;
		string text = string.Empty;
		List<uint> list = new List<uint>();
		foreach (AchieveInstance inst in array)
		{
			if (inst == null)
			{
				continue;
			}
			NAchieveData nAchieveData = null;
			if (NDataManager.sm_Instance != null)
			{
				nAchieveData = NDataManager.sm_Instance.FindAchieveDataMap((int)inst.Data_ID);
			}
			if (nAchieveData == null)
			{
				continue;
			}
			if (nAchieveData.m_RewardWay == NAchieveRewardWay.Direct)
			{
				NRewardData rewardData = nAchieveData.GetRewardData(inst.Step);
				if (rewardData == null)
				{
					continue;
				}
				WebResultCode webResultCode2 = NUserInstance.CheckRepositAvailableSpace(rewardData);
				if (webResultCode2 != WebResultCode.OK)
				{
					webResultCode = webResultCode2;
					continue;
				}
			}
			list.Add(inst.Data_ID);
		}
		if (list.Count <= 0)
		{
			switch (webResultCode)
			{
			case WebResultCode.ERROR_NOT_ENOUGH_CARD_INVENTORY:
				// The handler is given as a string, so it has to stay identical to the
				// GoToCardInven and GoToItemInven method names below.
				NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize(webResultCode.ToString()), new NEventDelegate(this, "GoToCardInven"), null);
				break;
			case WebResultCode.ERROR_NOT_ENOUGH_ITEM_INVENTORY:
				NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize(webResultCode.ToString()), new NEventDelegate(this, "GoToItemInven"), null);
				break;
			default:
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize(webResultCode.ToString()), null, string.Empty);
				break;
			case WebResultCode.OK:
				break;
			}
		}
		else if (Dirty_Reward)
		{
			Dirty_Reward = false;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TakeAchievementReward(list.ToArray(), !string.IsNullOrEmpty(text)));
		}
	}

	/// <summary>
	/// Sets the target scene first so that LoadToSceneStage loads it.
	/// </summary>
	public void GoToItemInven()
	{
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Item;
		}
		if (NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
	}

	public void GoToCardInven()
	{
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
		}
		if (NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
	}

	/// <summary>
	/// Reopens reward requests, marks each returned id Rewarded and advances it. A next step that
	/// completes at once, such as a Deck_Strength step already met, is reported to the server.
	/// </summary>
	public void Recv_TakeAchievementReward(uint[] array)
	{
		if (array != null && array.Length > 0)
		{
			Dirty_Reward = true;
			uint[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				uint id = array2[i];
				AchieveInstance achieveInstance = m_AchieveInstances.Find((AchieveInstance s) => s.Data_ID == id);
				if (achieveInstance != null)
				{
					achieveInstance.State = NAchieveState.Rewarded;
					achieveInstance.UpdateNext();
					TrySend_AchievementForceComplete(achieveInstance);
				}
			}
		}
	}

	/// <summary>
	/// Unknown ids are ignored; each known id removes its first matching wrapper.
	/// </summary>
	public void Recv_RemoveAchievement(uint[] array)
	{
		if (array == null)
		{
			return;
		}
		if (array.Length <= 0)
		{
			return;
		}
		uint[] array2 = array;
		foreach (uint id in array2)
		{
			AchieveInstance achieveInstance = m_AchieveInstances.Find((AchieveInstance s) => s.Data_ID == id);
			if (achieveInstance != null)
			{
				m_AchieveInstances.Remove(achieveInstance);
			}
		}
	}

	public AchieveCondition[] MakeAchieveCondition(List<uint> conditions)
	{
		if (conditions != null)
		{
			return MakeAchieveCondition(conditions.ToArray(), null);
		}
		return null;
	}

	/// <summary>
	/// Merges repeated values and adds up their counts; a missing or zero count counts as 1.
	/// Example: conditions {7, 7, 9} with counts {2} give 7 with 3 (2 + 1) and 9 with 1. An empty
	/// input returns null.
	/// </summary>
	public AchieveCondition[] MakeAchieveCondition(uint[] conditions, uint[] counts)
	{
		if (conditions == null)
		{
			return null;
		}
		Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
		for (int i = 0; i < conditions.Length; i++)
		{
			uint num = 0u;
			if (counts != null && i < counts.Length)
			{
				num = counts[i];
			}
			if (num < 1)
			{
				num = 1u;
			}
			if (!dictionary.ContainsKey(conditions[i]))
			{
				dictionary.Add(conditions[i], 0u);
			}
			dictionary[conditions[i]] += num;
		}
		if (dictionary.Count <= 0)
		{
			return null;
		}
		return MakeAchieveCondition(dictionary);
	}

	public AchieveCondition[] MakeAchieveCondition(Dictionary<uint, uint> condition_count)
	{
		List<AchieveCondition> list = new List<AchieveCondition>();
		foreach (KeyValuePair<uint, uint> item in condition_count)
		{
			list.Add(new AchieveCondition(item.Key, item.Value));
		}
		if (list.Count <= 0)
		{
			return null;
		}
		return list.ToArray();
	}

	public void UpdateAchieveCondition(NAchieveDetailType achieveType, Dictionary<uint, uint> condition_count)
	{
		if (condition_count != null)
		{
			UpdateAchieveCondition(achieveType, MakeAchieveCondition(condition_count));
		}
	}

	public void UpdateAchieveCondition(NAchieveDetailType achieveType, uint condition, uint count = 1u)
	{
		UpdateAchieveCondition(achieveType, new uint[1] { condition }, new uint[1] { count });
	}

	public void UpdateAchieveCondition(NAchieveDetailType achieveType, uint[] conditions = null, uint[] counts = null)
	{
		UpdateAchieveCondition(achieveType, MakeAchieveCondition(conditions, counts));
	}

	/// <summary>
	/// Runs the report through every wrapper. For each wrapper that reaches Complete, it adds a
	/// notice, sends the force-complete request where required and records the id. The recorded ids
	/// are then reported again as Achieve_Clear so that achievements depending on others can
	/// advance. This recursion ends on a pass that completes nothing, because a completed wrapper's
	/// state is no longer None and it ignores later reports.
	/// </summary>
	public void UpdateAchieveCondition(NAchieveDetailType achieveType, AchieveCondition[] conditions)
	{
		List<uint> list = new List<uint>();
		foreach (AchieveInstance achieveInstance in m_AchieveInstances)
		{
			if (achieveInstance == null)
			{
				continue;
			}
			if (achieveInstance.AchieveUpdate(achieveType, conditions))
			{
				TryPushCompleteAchieve(achieveInstance);
				list.Add(achieveInstance.Data_ID);
				TrySend_AchievementForceComplete(achieveInstance);
				if (achieveInstance.State == NAchieveState.Complete && NNotifyInven.sm_Instance != null)
				{
					string text = string.Empty;
					if (achieveInstance.m_Data != null)
					{
						text = $"{NUtil.Localize(achieveInstance.m_Data.m_NameNs)} {NUtil.Localize("Tag_Achieve_Clear")}";
					}
					NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.Achievement, text);
				}
			}
		}
		bool num = list.Count > 0;
		if (num)
		{
			UpdateAchieveCondition(NAchieveDetailType.Achieve_Clear, list.ToArray(), null);
		}
		if (NSceneLobbyRootGui.sm_Instance != null)
		{
			NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
		}
		if (NEventDlg.sm_Instance != null)
		{
			NEventDlg.sm_Instance.UpdateNewMark();
		}
	}

	/// <summary>
	/// Only Deck_Strength and Survey steps in the Complete state are reported to the server this
	/// way.
	/// </summary>
	private void TrySend_AchievementForceComplete(AchieveInstance inst)
	{
		if (inst == null)
		{
			return;
		}
		if (inst.State != NAchieveState.Complete || inst.DetailStep == null)
		{
			return;
		}
		switch (inst.DetailStep.DetailType)
		{
		case NAchieveDetailType.Deck_Strength:
		case NAchieveDetailType.Survey:
			if (!(NSession.sm_Session == null))
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AchievementForceComplete(inst.Data_ID));
			}
			break;
		}
	}

	/// <summary>
	/// True if any wrapper whose definition includes this detail type in some step has completed
	/// every step.
	/// </summary>
	public bool IsArchiveComplete(NAchieveDetailType detailType)
	{
		foreach (AchieveInstance achieveInstance in m_AchieveInstances)
		{
			if (achieveInstance != null && achieveInstance.IsContainDetailType(detailType) && achieveInstance.IsCompleteAll)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the achievement is past the step, or on that step and Rewarded; being on step 2
	/// answers true for step 1.
	/// </summary>
	public bool IsArchiveRewarded(int ArchiveIndex, ushort step)
	{
		AchieveInstance achieveInstance = m_AchieveInstances.Find((AchieveInstance s) => s.m_Data.m_AchieveDataIndex == ArchiveIndex);
		if (achieveInstance != null && (achieveInstance.Step > step || (achieveInstance.Step == step && achieveInstance.State == NAchieveState.Rewarded)))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same test as IsArchiveRewarded, but requires Complete on an equal step.
	/// </summary>
	public bool IsArchiveComplete(int ArchiveIndex, ushort step)
	{
		AchieveInstance achieveInstance = m_AchieveInstances.Find((AchieveInstance s) => s.m_Data.m_AchieveDataIndex == ArchiveIndex);
		if (achieveInstance != null && (achieveInstance.Step > step || (achieveInstance.Step == step && achieveInstance.State == NAchieveState.Complete)))
		{
			return true;
		}
		return false;
	}

	public AchieveInstance FindAchieveInstances(int ArchiveIndex)
	{
		AchieveInstance achieveInstance = m_AchieveInstances.Find((AchieveInstance s) => s.m_Data.m_AchieveDataIndex == ArchiveIndex);
		if (achieveInstance != null)
		{
			return achieveInstance;
		}
		return null;
	}

	/// <summary>
	/// Picks the scene that a shortcut for this step should open, or SceneStage_None when the
	/// player cannot act on it yet. Some branches also set the shop page to open, as a side effect.
	/// </summary>
	public NSceneStage GetTargetSceneStage(NAchieveData AchieveData, ushort Step)
	{
		if (AchieveData == null)
		{
			return NSceneStage.SceneStage_None;
		}
		NAchieveData.DetailStep detail = AchieveData.GetDetail(Step);
		if (detail == null)
		{
			return NSceneStage.SceneStage_None;
		}
		NSceneStage nSceneStage = NSceneStage.SceneStage_None;
		switch (detail.DetailType)
		{
		case NAchieveDetailType.Adven_StageClear:
		{
			uint num = 0u;
			NLevelOfDifficulty nLevelOfDifficulty = NLevelOfDifficulty.Easy;
			if (NUserInstance.sm_Instance != null)
			{
				nLevelOfDifficulty = NUserInstance.sm_Instance.GetLevelOfDifficulty(NStageDepth.Adventure);
				num = (uint)NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			}
			// Unless the step is a Count type, at least one listed stage must be at a difficulty
			// the player has reached; otherwise no shortcut is given.
			if (detail.m_Condition != null && detail.m_MethodType != NAchieveMethod.Count && detail.m_Condition.Length > 0)
			{
				NStageData nStageData = null;
				for (int i = 0; i < detail.m_Condition.Length; i++)
				{
					uint key = detail.m_Condition[i];
					NStageData nStageData2 = NDataManager.sm_Instance.FindStageData((int)key);
					if (nStageData2 != null && nLevelOfDifficulty >= nStageData2.m_LevelOfDifficulty)
					{
						nStageData = nStageData2;
						break;
					}
				}
				if (nStageData == null)
				{
					return NSceneStage.SceneStage_None;
				}
			}
			nSceneStage = NSceneStage.SceneStage_Aventure;
			break;
		}
		case NAchieveDetailType.Adven_PerfectChapterClear_Easy:
		case NAchieveDetailType.Adven_PerfectChapterClear_Normal:
		case NAchieveDetailType.Adven_PerfectChapterClear_Epic:
		case NAchieveDetailType.Epic_StageClear:
		{
			// Turns the detail type into a difficulty with the same fixed offset used in
			// CheckCondition; that difficulty must not exceed the player's current one.
			int num2 = (int)(detail.DetailType - 29);
			NLevelOfDifficulty nLevelOfDifficulty2 = (NLevelOfDifficulty)num2;
			NLevelOfDifficulty nLevelOfDifficulty3 = NLevelOfDifficulty.Easy;
			if (NUserInstance.sm_Instance != null)
			{
				nLevelOfDifficulty3 = NUserInstance.sm_Instance.GetLevelOfDifficulty(NStageDepth.Adventure);
			}
			if (nLevelOfDifficulty2 > nLevelOfDifficulty3)
			{
				return NSceneStage.SceneStage_None;
			}
			nSceneStage = NSceneStage.SceneStage_Aventure;
			break;
		}
		case NAchieveDetailType.Hero_Get_Lottery:
			NShopInven.sm_Instance.TrySummonShopPage = NShopPage.ShopPage_CardLottery;
			nSceneStage = NSceneStage.SceneStage_SummonShop;
			break;
		case NAchieveDetailType.Item_Get_Lottery:
			break;
		case NAchieveDetailType.Shop_Buy:
		{
			NShopPage nShopPage = NShopPage.ShopPage_None;
			// The first condition is a product id, and the product's shop page decides between the
			// shop and the summon shop; any other page leaves the result at None.
			if (detail.m_Condition != null && detail.m_Condition.Length > 0)
			{
				NProductData nProductData = null;
				if (NDataManager.sm_Instance != null)
				{
					nProductData = NDataManager.sm_Instance.FindProductData((int)detail.m_Condition[0]);
				}
				if (nProductData != null)
				{
					nShopPage = nProductData.m_ShopPage;
				}
			}
			switch (nShopPage)
			{
			case NShopPage.ShopPage_Package:
			case NShopPage.ShopPage_Ticket:
			case NShopPage.ShopPage_Jewel:
			case NShopPage.ShopPage_Honor:
			case NShopPage.ShopPage_Coin:
			case NShopPage.ShopPage_Gold:
			case NShopPage.ShopPage_Event:
			case NShopPage.ShopPage_Guild:
			case NShopPage.ShopPage_Special:
			case NShopPage.ShopPage_Diamond:
			case NShopPage.ShopPage_Raid:
				NShopInven.sm_Instance.TryShopPage = nShopPage;
				nSceneStage = NSceneStage.SceneStage_Shop;
				break;
			case NShopPage.ShopPage_CardLottery:
			case NShopPage.ShopPage_ItemLottery:
			case NShopPage.ShopPage_DevilLottery:
				NShopInven.sm_Instance.TrySummonShopPage = nShopPage;
				nSceneStage = NSceneStage.SceneStage_SummonShop;
				break;
			}
			break;
		}
		default:
			// Other types use the shortcut scene stored in the definition.
			nSceneStage = AchieveData.GetShortCutSceneType(Step);
			break;
		}
		return nSceneStage;
	}
}
