/*
 * Decides when package-offer popups appear, and works out whether attendance, achievement and
 * 7-day packages can be bought or should show a notice. Show_CRM runs on every scene-stage change
 * and from the typed Show_CRM_* entry points. It filters the product table through
 * Effective_CRMDatas, which tests each entry with CheckCondition and GetDetail. It then queues new
 * products on OpenDataStack and pushes the package dialog if none exists. The remaining queries
 * combine product table data, owned purchase counts and the user's attendance check list; many of
 * them reach this component through sm_Instance, which Awake sets and OnDestroy clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NShopPackageInven : MonoBehaviour 
{
	public const int DRUBY_ATTEN_INDEX = 100;
	public const int DRUBY_BIG_ATTEN_INDEX = 101;

	/// <summary>
	/// Attendance table indices, cast to uint as keys for FindAttendanceDataMap and
	/// FindAttendenceInfo and compared with AttendenceIndex on check-list entries.
	/// </summary>
	public static readonly int ATTENDENCE_7DAY_EVENT = 5;
	public static readonly int ATTENDENCE_7DAY_RUBY = 6;

	public List<string> VAR_TODAY_TIME_LIST = new List<string>();

	/// <summary>
	/// Set in Awake and nulled in OnDestroy; the 7-day and archive queries call through it instead
	/// of this, so they need a live component.
	/// </summary>
	public static NShopPackageInven sm_Instance = null;

	/// <summary>
	/// Pairs a popup product with a step index into its details. Detail returns null when data is
	/// null or step is out of range, e.g. step 2 on a product with two details.
	/// </summary>
	public class NCRMInstance
	{
		public NCRMProductData data = null;
		public int step = 0;
		public NCRMProductData.NCRMProductDetail Detail
		{
			get 
			{
				if (data == null || step < 0)
					return null;
				if (step < data.m_Details.Count)
					return data.m_Details[step];
				return null;
			}
		}
		public NCRMInstance(NCRMProductData d) { data = d; }
	}

	/// <summary>
	/// Start true, and Clear sets them back to true.
	/// </summary>
	bool m_Dirty7DayEvent = true;
	public bool Dirty7DayEvent
	{
		get { return m_Dirty7DayEvent; }
		set { m_Dirty7DayEvent = value; }
	}
	bool m_Dirty7DayRuby = true;
	public bool Dirty7DayRuby
	{
		get { return m_Dirty7DayRuby; }
		set { m_Dirty7DayRuby = value; }
	}
	/// <summary>
	/// Day-change flags read and reset together by ProcessAttendenceUpdate; any one of them being
	/// set starts a single attendance update.
	/// </summary>
	private bool m_DirtyDay_7DayEvent = false;
	public bool DirtyDay_7DayEvent
	{
		get { return m_DirtyDay_7DayEvent; }
		set { m_DirtyDay_7DayEvent = value; }
	}
	private bool m_DirtyDay_7DayRuby = false;
	public bool DirtyDay_7DayRuby
	{
		get { return m_DirtyDay_7DayRuby; }
		set { m_DirtyDay_7DayRuby = value; }
	}
	private bool m_DirtyDay = false;
	public bool DirtyDay
	{
		get { return m_DirtyDay; }
		set { m_DirtyDay = value; }
	}

	private int m_LastTabIndex = 0;
	public int LastTabIndex
	{
		get { return m_LastTabIndex; }
		set { m_LastTabIndex = value; }
	}

	/// <summary>
	/// When false, Effective_CRMDatas returns null, so no popup is queued from any trigger.
	/// </summary>
	bool	m_EnablePopup = true;
	public bool EnablePopup
	{
		get { return m_EnablePopup; }
		set { m_EnablePopup = value; }
	}

	/// <summary>
	/// Set once ReadEnableData has filled m_EnableProductDatas; Clear resets both so the next
	/// EnableProductDatas read rebuilds the list instead of appending duplicates.
	/// </summary>
	protected bool m_ReadEnableData = false;
	protected List<NCRMProductData> m_EnableProductDatas = new List<NCRMProductData>();
	public List<NCRMProductData> EnableProductDatas
	{
		get
		{
			ReadEnableData();
			return m_EnableProductDatas;
		}
	}

	/// <summary>
	/// Ensures Update adds the scene-stage handler only once.
	/// </summary>
	protected bool m_RegistNotifyChangeSceneStage = false;
	/// <summary>
	/// Products waiting to be shown, in insertion order; Show_CRM skips any product whose data is
	/// already queued by reference.
	/// </summary>
	protected List<NCRMInstance> m_OpenDataStack = new List<NCRMInstance>();
	public List<NCRMInstance> OpenDataStack
	{
		get { return m_OpenDataStack; }
	}

	void Awake()
	{
		sm_Instance = this;
	}

	void Start()
	{
	}

	/// <summary>
	/// Delegate equality compares target and method, so this newly built delegate removes the one
	/// Update added; removing one that was never added does nothing.
	/// </summary>
	void OnDestroy()
	{
		sm_Instance = null;
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.NotifyChangeSceneStage -= new NSession.OnChangeSceneStage(OnNotifyChangeSceneStage);
		}
	}

	/// <summary>
	/// Polls each frame until the session exists, because the session may appear after this
	/// component; once subscribed, every later frame returns at the first check.
	/// </summary>
	void Update()
	{
		if (m_RegistNotifyChangeSceneStage)
			return;
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.NotifyChangeSceneStage += new NSession.OnChangeSceneStage(OnNotifyChangeSceneStage);
			m_RegistNotifyChangeSceneStage = true;
		}
	}

	/// <summary>
	/// Resets the popup caches only; the DirtyDay flags, LastTabIndex and the event subscription
	/// are left as they are.
	/// </summary>
	public void Clear()
	{
		m_Dirty7DayEvent = true;
		m_Dirty7DayRuby = true;
		m_EnableProductDatas.Clear();
		m_ReadEnableData = false;
		m_OpenDataStack.Clear();
	}

	/// <summary>
	/// The read flag is set only after the data manager reports LoadComplete, so an early call
	/// leaves the list empty and the next call tries again. Null products and products with no
	/// details are left out.
	/// </summary>
	protected void ReadEnableData()
	{
		if (m_ReadEnableData)
			return;
		if (NDataManager.sm_Instance != null && NDataManager.sm_Instance.LoadComplete)
		{
			Dictionary<int, NCRMProductData> list = NDataManager.sm_Instance.DATA_CRM_PRODUCT_MAP;
			foreach (KeyValuePair<int, NCRMProductData> kvp in list)
			{
				NCRMProductData data = kvp.Value;
				if (data == null)
					continue;
				if (data.m_Details.Count <= 0)
					continue;
				m_EnableProductDatas.Add(data);
			}
			m_ReadEnableData = true;
		}
	}

	/// <summary>
	/// Called with the defaults (None type, null params), so CheckCondition tests scene and
	/// scene-level conditions only.
	/// </summary>
	public void OnNotifyChangeSceneStage()
	{
		Show_CRM();
	}

	/// <summary>
	/// The mode name becomes the single parameter that Enter_Game conditions compare against.
	/// </summary>
	public void Show_CRM_Enter_Game(NGameMode mode)
	{
		if (mode == NGameMode.None)
			return;
		Show_CRM(NCRMProductData.CONDITION_TYPE.Enter_Game, new string[] { mode.ToString() });
	}

	public void Show_CRM_ShortOfWealth(WealthType shortage_wealth)
	{
		if (shortage_wealth == WealthType.None)
			return;
		Show_CRM(NCRMProductData.CONDITION_TYPE.ShortOfWealth, new string[] { shortage_wealth.ToString() });
	}

	/// <summary>
	/// Builds Touch_Item parameters as [has-item flag "1"/"0", item type name]. With only table
	/// data the flag stays "0", and with both arguments null nothing is checked.
	/// </summary>
	public void Show_CRM_Touch_Item(NItemInstance inst, NItemData data)
	{
		string type_string = string.Empty;
		string has_item = "0";
		if (inst != null)
		{
			type_string = inst.GetItemType().ToString();
			// The flag is "1" only when the item's sequence number is positive and the inventory
			// still holds an item with that sequence.
			if (NItemInven.sm_Instance != null && inst.ItemSeq > 0)
				has_item = (NItemInven.sm_Instance.FindItemInst(inst.ItemSeq.ToString()) != null ? "1" : "0");
		}
		else if (data != null)
		{
			type_string = data.m_ItemType.ToString();
		}
		if (!string.IsNullOrEmpty(type_string))
			Show_CRM(NCRMProductData.CONDITION_TYPE.Touch_Item, new string[] { has_item, type_string });
	}

	public void Show_CRM_From_Lottery()
	{
		string from_string = string.Empty;
		// The None origin yields no string, so no From_Lottery check runs for it.
		if (NShopInven.sm_Instance != null && NShopInven.sm_Instance.LotteryFrom != NShopInven.InLotteryForm.None)
			from_string = NShopInven.sm_Instance.LotteryFrom.ToString();
		if (!string.IsNullOrEmpty(from_string))
			Show_CRM(NCRMProductData.CONDITION_TYPE.From_Lottery, new string[] { from_string });
	}

	/// <summary>
	/// No session or a SceneStage_None stage ends the call before any filtering.
	/// </summary>
	public void Show_CRM(NCRMProductData.CONDITION_TYPE	sct = NCRMProductData.CONDITION_TYPE.None, string[] ctparams = null)
	{
		NSceneStage stage = (NSession.sm_Session != null) ? NSession.sm_Session.CurrentStage : NSceneStage.SceneStage_None;
		if (stage == NSceneStage.SceneStage_None)
			return;

		List<NCRMProductData> effective_datas = Effective_CRMDatas(stage, sct, ctparams);
		if (effective_datas == null || effective_datas.Count <= 0)
			return;

		for (int i = 0; i < effective_datas.Count; i++)
		{
			if (effective_datas[i] == null)
				continue;
			// Skips a product whose data reference is already on the stack, so repeated triggers
			// such as several stage changes do not queue it twice.
			if (m_OpenDataStack.Find(s => s != null && (object)s.data == (object)effective_datas[i]) != null)
				continue;
			NCRMInstance inst = new NCRMInstance(effective_datas[i]);
			m_OpenDataStack.Add(inst);
		}

		// The dialog is pushed only when none exists; otherwise the new entries are only added to
		// the stack.
		if (NPackageDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shopPackage/NPackageDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}

	/// <summary>
	/// Gates run in order: stage, EnablePopup, tutorial playing, data loaded, shop inventory
	/// present and not dirty. Any failed gate returns null rather than an empty list; Show_CRM
	/// treats both alike.
	/// </summary>
	public List<NCRMProductData> Effective_CRMDatas(NSceneStage stage, NCRMProductData.CONDITION_TYPE sct, string[] ctparams)
	{
		if (stage == NSceneStage.SceneStage_None)
			return null;
		if (EnablePopup == false)
			return null;
		if (NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying())
			return null;
		if (NDataManager.sm_Instance == null || NDataManager.sm_Instance.LoadComplete == false)
			return null;
		if (NShopInven.sm_Instance == null || NShopInven.sm_Instance.DirtyFlag)
			return null;

		List<NCRMProductData> list_ret = new List<NCRMProductData>();
		Dictionary<int, NCRMProductData> list = NDataManager.sm_Instance.DATA_CRM_PRODUCT_MAP;
		foreach (KeyValuePair<int, NCRMProductData> kvp in list)
		{
			NCRMProductData data = kvp.Value;
			if (CheckCondition(data, stage, sct, ctparams) == false)
				continue;

			// GetDetail serves here only as a yes/no availability test; the detail it chose is not
			// kept, and Show_CRM builds each queued instance with step 0.
			if (GetDetail(data) == null)
				continue;

			list_ret.Add(data);
		}
		return list_ret;
	}

	/// <summary>
	/// Returns true only when the product may show in this stage and its conditions match the
	/// trigger type sct and the caller's ctparams.
	/// </summary>
	public bool CheckCondition(NCRMProductData data, NSceneStage stage, NCRMProductData.CONDITION_TYPE sct, string[] ctparams)
	{
		if (data == null)
			return false;
		if (data.ShowScene(stage) == false)
			return false;

		// Scene-level mode: the first StageClearIndex condition decides the result outright, and
		// an Enter_Game condition decides it only while the current stage is the game scene. Any
		// other condition is passed over, and the product then shows only if it has no conditions
		// at all.
		if (sct == NCRMProductData.CONDITION_TYPE.None)
		{
			// show scene 조건을 제외한 player condition이 없이 통과(ex. Lobby)
			for (int i = 0; i < data.m_ShowConditions.Count; i++)
			{
				NCRMProductData.CRMCondition player_condition = data.m_ShowConditions[i];
				if (player_condition == null)
					continue;
				switch (player_condition.condition)
				{
				case NCRMProductData.CONDITION_TYPE.StageClearIndex:
					{
						int stage_depth = 0;
						if (NUserInstance.sm_Instance)
							stage_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
						int gameLimit_depth_min = 0;
						if (player_condition.condition_param.Count > 0 && !string.IsNullOrEmpty(player_condition.condition_param[0]))
							gameLimit_depth_min = System.Convert.ToInt32(player_condition.condition_param[0]);
						int gameLimit_depth_max = 0;
						if (player_condition.condition_param.Count > 1 && !string.IsNullOrEmpty(player_condition.condition_param[1]))
							gameLimit_depth_max = System.Convert.ToInt32(player_condition.condition_param[1]);

						// The max bound counts only when positive and above the min. Example:
						// params "5","10" with depth 7 gives true; params "5","3" ignore the max,
						// so depth 7 still gives true. Missing or empty params read as 0, and
						// non-numeric text makes Convert.ToInt32 throw.
						if (gameLimit_depth_max > 0 && gameLimit_depth_max > gameLimit_depth_min)
							return (stage_depth >= gameLimit_depth_min && stage_depth <= gameLimit_depth_max);
						return (stage_depth >= gameLimit_depth_min);
					}
				case NCRMProductData.CONDITION_TYPE.Enter_Game:
					{
						NSceneStage cur_stage = (NSession.sm_Session != null) ? NSession.sm_Session.CurrentStage : NSceneStage.SceneStage_None;
						if (cur_stage == NSceneStage.SceneStage_Game)
						{
							NGameMode mode = NGameMode.None;
							if (NGameManager.sm_GameManager)
								mode = NGameManager.sm_GameManager.GetGameMode();
							// True when any condition parameter equals the running game mode's
							// name.
							return (player_condition.condition_param.FindIndex(s => string.Equals(s, mode.ToString())) >= 0);
						}
					}
					break;
				}
			}
			return (data.m_ShowConditions.Count <= 0);
		}

		// Typed mode: only conditions of the trigger's type are considered, and any one of them
		// matching is enough.
		List<NCRMProductData.CRMCondition> curr = data.m_ShowConditions.FindAll(s => s.condition == sct);
		if (curr == null || curr.Count <= 0)
			return false;
		
		// ret starts false for each condition, because a true result returns at once at the end of
		// the loop body.
		bool ret = false;
		for (int i = 0; i < curr.Count; i++)
		{
			NCRMProductData.CRMCondition player_condition = curr[i];
			if (player_condition == null)
				continue;
			if (player_condition.condition_param.Count <= 0)
				return true; // show scene 조건을 제외한 player condition이 없이 통과(ex. Lobby)

			// show scene  + player condition
			switch (sct)
			{
			case NCRMProductData.CONDITION_TYPE.StageClearIndex:
				{
					int stage_depth = 0;
					if (NUserInstance.sm_Instance)
						stage_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
					int gameLimit_depth_min = 0;
					if (player_condition.condition_param.Count > 0 && !string.IsNullOrEmpty(player_condition.condition_param[0]))
						gameLimit_depth_min = System.Convert.ToInt32(player_condition.condition_param[0]);
					int gameLimit_depth_max = 0;
					if (player_condition.condition_param.Count > 1 && !string.IsNullOrEmpty(player_condition.condition_param[1]))
						gameLimit_depth_max = System.Convert.ToInt32(player_condition.condition_param[1]);

					if (gameLimit_depth_max > 0 && gameLimit_depth_max > gameLimit_depth_min)
						ret = (stage_depth >= gameLimit_depth_min && stage_depth <= gameLimit_depth_max);
					else ret = (stage_depth >= gameLimit_depth_min);
				}
				break;
			// Param 0 must name the current mode. Adventure compares the tried stage index and
			// CrystalDungeon the tried chapter against the range in params 1 and 2, with the same
			// max rule as above. Other modes pass once the name matches. Without try data, ret
			// stays false.
			case NCRMProductData.CONDITION_TYPE.Lose_Game:
				{
					NGameMode mode = NGameMode.None;
					if (NGameManager.sm_GameManager)
						mode = NGameManager.sm_GameManager.GetGameMode();
					if (string.Equals(player_condition.condition_param[0], mode.ToString()))
					{
						switch(mode)
						{
						case NGameMode.Adventure:
						case NGameMode.CrystalDungeon:
							{
								if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
								{
									int var_level = (int)((mode == NGameMode.Adventure) ? NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex : NStageInstance.sm_Instance.TryGameData.TryStageData.m_Chapter);
									int var_level_min = 0;
									if (player_condition.condition_param.Count > 1 && !string.IsNullOrEmpty(player_condition.condition_param[1]))
										var_level_min = System.Convert.ToInt32(player_condition.condition_param[1]);
									int var_level_max = 0;
									if (player_condition.condition_param.Count > 2 && !string.IsNullOrEmpty(player_condition.condition_param[2]))
										var_level_max = System.Convert.ToInt32(player_condition.condition_param[2]);

									if (var_level_max > 0 && var_level_max > var_level_min)
										ret = (var_level >= var_level_min && var_level <= var_level_max);
									else ret = (var_level >= var_level_min);
								}
							}
							break;
						default:
							ret = true;
							break;
						}
					}
				}
				break;
			// If the condition's param 0 is "1", the player must hold the touched item (caller
			// flag "1"); otherwise ownership is not required. Then the item type must appear among
			// the condition params. Example: condition ["1","Weapon"] with caller ["0","Weapon"]
			// fails the ownership test and stays false.
			case NCRMProductData.CONDITION_TYPE.Touch_Item:
				{
					bool item_has_check = true;
					if (ctparams != null && ctparams.Length > 0)
					{
						if (!string.IsNullOrEmpty(ctparams[0]) && player_condition.condition_param.Count > 0)
							item_has_check = (string.Equals(player_condition.condition_param[0], "1")) ? string.Equals(ctparams[0], "1") : true;
						if (item_has_check && ctparams.Length > 1 && !string.IsNullOrEmpty(ctparams[1]))
							ret = (player_condition.condition_param.FindIndex(s => string.Equals(s, ctparams[1])) >= 0);
					}
				}
				break;
			// These types match when the caller's single string equals any condition parameter.
			case NCRMProductData.CONDITION_TYPE.From_Lottery:
			case NCRMProductData.CONDITION_TYPE.Enter_Game:
			case NCRMProductData.CONDITION_TYPE.ShortOfWealth:
				{
					if (ctparams != null && ctparams.Length > 0 && !string.IsNullOrEmpty(ctparams[0]))
						ret = (player_condition.condition_param.FindIndex(s => string.Equals(s, ctparams[0])) >= 0);
				}
				break;
			}
			if (ret)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Looks only at the first detail's product and reports true when that product's m_needGroup is
	/// positive.
	/// </summary>
	public bool IsLinkProductCRM(NCRMProductData data)
	{
		if (data == null)
			return false;
		if (data.m_Details.Count > 0 && data.m_Details[0] != null)
		{
			NProductData product_data = null;
			if (NDataManager.sm_Instance != null)
				product_data = NDataManager.sm_Instance.FindProductData(data.m_Details[0].m_ProductId);

			return (product_data != null && product_data.m_needGroup > 0);
		}
		return false;
	}

	/// <summary>
	/// A valid detail_index returns that detail with no checks. Otherwise the details are scanned
	/// in order, and ones with zero chance, hidden by IsNotWatchToday, past their buy limit,
	/// outside their purchase window, or not on sale are skipped.
	/// </summary>
	public NCRMProductData.NCRMProductDetail GetDetail(NCRMProductData data, int detail_index = -1)
	{
		if (data == null)
			return null;
		if (NShopInven.sm_Instance == null)
			return null;

		if (0 <= detail_index && detail_index < data.m_Details.Count)
			return data.m_Details[detail_index];

		NCRMProductData.NCRMProductDetail RET = null;
		for (int i = 0; i < data.m_Details.Count; i++)
		{
			NCRMProductData.NCRMProductDetail detail = data.m_Details[i];
			if (detail == null || detail.m_ShowChance <= 0f)
				continue;
			if (data.IsNotWatchToday(detail) == false)
				continue;

			NProductInstance inst_check = null;
			NetCashProductInfo netcash_for_check = NShopInven.sm_Instance.FindCashProductInfo(detail.m_ProductId);
			if (netcash_for_check != null)
			{
				inst_check = NShopInven.sm_Instance.FindProductInst((int)netcash_for_check.shop_index);
				// Cash products use the server's sell_restrict_cnt limit, applied only when
				// sell_restrict is positive and the product is owned.
				if (inst_check != null && netcash_for_check.sell_restrict > 0 && inst_check.BaseInfo.BuyCount >= netcash_for_check.sell_restrict_cnt)
					continue;

				DateTime possible_start = DateTime.MinValue;
				DateTime possible_end = DateTime.MaxValue;
				if (NProductInstance.GetProductPossibleBuy(netcash_for_check, ref possible_start, ref possible_end) == false)
					continue;
			}
			else
			{
				inst_check = NShopInven.sm_Instance.FindProductInst(detail.m_ProductId);
				if (inst_check != null)
				{
					NProductData check_data = NDataManager.sm_Instance.FindProductData(detail.m_ProductId);
					// Non-cash owned products are limited by the table's m_maxBuy when it is
					// positive.
					if (check_data != null && check_data.m_maxBuy > 0 && inst_check.BaseInfo.BuyCount >= check_data.m_maxBuy)
						continue;
				}
			}

			if (inst_check == null)
			{
				NProductData product_data = null;
				if (NDataManager.sm_Instance != null)
					product_data = NDataManager.sm_Instance.FindProductData(detail.m_ProductId);
				if (product_data == null)
					continue;
				// A product the player does not own must be Selling or ApproachingSoldOut, and if
				// it has a prerequisite product, that product must have been bought at least once.
				if (product_data.m_SellingState != NSellingState.Selling && product_data.m_SellingState != NSellingState.ApproachingSoldOut)
					continue;

				if (product_data.m_needProduct > 0)
				{
					NProductInstance inst = null;
					if (NShopInven.sm_Instance != null)
						inst = NShopInven.sm_Instance.FindProductInst(product_data.m_needProduct);
					if (inst == null || inst.BaseInfo == null || inst.BaseInfo.BuyCount <= 0)
						continue;
				}
			}

			// The first eligible detail is kept as a fallback, so the roll only picks which detail
			// is returned, never whether one is. Example: A (chance 0.3) rolls 0.6 and fails, B
			// (0.5) rolls 0.4 and is returned; if both fail, A is returned.
			if (RET == null)
				RET = detail;
			// Random.Range with floats includes both ends, so a chance of 1 always passes.
			float checkvalue = UnityEngine.Random.Range(0f, 1f);
			if (checkvalue > detail.m_ShowChance)
				continue;
			return detail;
		}
		return RET;
	}

	/// <summary>
	/// Prefers the owned instance. Otherwise it builds a fresh, unowned NProductInstance from table
	/// data when the product is on sale, and returns null when neither applies.
	/// </summary>
	public NProductInstance FindProduct(int productIndex)
	{
		NProductInstance ret = null;
		
		if (NShopInven.sm_Instance != null)
			ret = NShopInven.sm_Instance.FindProductInst(productIndex);
		if (ret == null)
		{
			NProductData data = NDataManager.sm_Instance.FindProductData(productIndex);
			if (data != null && data.m_ProductIndex == productIndex)
			{
				if (data.m_SellingState == NSellingState.Selling || data.m_SellingState == NSellingState.ApproachingSoldOut)
				{
					NProductInstance inst = new NProductInstance(data);
					if (inst != null)
						return inst;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// True when the check list holds at least one entry per step of attendance 5 and the final-day
	/// entry was registered before today's server date. Example: 7 steps, 7 entries, last one
	/// registered yesterday gives true; registered today gives false. Without a session, the local
	/// clock is used.
	/// </summary>
	private bool IsAllCheck7Day()
	{
		uint att_index = (uint)ATTENDENCE_7DAY_EVENT;
		int attended_count = 0;
		NAttendanceData data = null;

		data = NDataManager.sm_Instance.FindAttendanceDataMap(att_index);
		if (data != null)
		{
			foreach (KeyValuePair<ushort, NAttendanceData.NAttendanceStepData> step in data.m_Step)
			{
				int stepIndex = step.Key - 1;
				// Each matching entry adds one, so two entries for the same day count twice toward
				// the step total.
				foreach (NetAttendenceCheckInfo info in NUserInstance.sm_Instance.m_AttendenceCheckList)
				{
					if (att_index == info.AttendenceIndex && step.Value.m_Day == info.Day)
						attended_count++;
				}
			}

			bool check_today = false;
			DateTime serverNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			NetAttendenceCheckInfo info_l = null;
			foreach (NetAttendenceCheckInfo info in NUserInstance.sm_Instance.m_AttendenceCheckList)
			{
				if (info.AttendenceIndex == att_index && info.Day == data.m_Step.Count)
				{
					info_l = info;
					break;
				}
			}
			if (info_l != null)
			{
				if (serverNow.Date >= info_l.reg_dt.AddDays(1).Date)
					check_today = true;
			}

			if (attended_count >= data.m_Step.Count && check_today == true)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Needs the event inventory. An owned package stays enabled until all its days are checked; an
	/// unowned one also needs GetEnableEvent to return a StageClearAttendence event for the
	/// argument 10.
	/// </summary>
	public bool IsEnable7Day()
	{
		if (NEventInven.sm_Instance != null)
		{
			NProductInstance inst = null;
			NProductData productData = sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7Event);
			if (productData != null)
				inst = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);
			if (inst != null)
			{
				if (IsAllCheck7Day() == false)
					return true;
			}
			else
			{
				NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.StageClearAttendence, 10);
				if (eventInfo != null)
				{
					if (IsAllCheck7Day() == false)
						return true;
				}
			}

		}
		return false;
	}

	/// <summary>
	/// Adds the rule that the highest cleared adventure stage index is at least 10.
	/// </summary>
	public bool IsEnablePurchase7Day()
	{
		if (IsEnable7Day() == true)
		{
			if (NUserInstance.sm_Instance.BaseInfo.highest_clear_advstage_index >= 10)
				return true;
		}
		return false;
	}

	/// <summary>
	/// A purchasable package the player does not own always notifies. An owned one notifies while
	/// today's reward is untaken, except when Attendence exceeds Day; missing data or info gives
	/// false.
	/// </summary>
	public bool IsNotify7Day()
	{
		if (IsEnablePurchase7Day() == true)
		{
			NProductInstance inst = null;
			NProductData productData = sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7Event);
			if (productData != null)
				inst = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);
			if (inst == null)
				return true;

			NAttendanceData data = null;
			if (NDataManager.sm_Instance != null)
				data = NDataManager.sm_Instance.FindAttendanceDataMap((uint)ATTENDENCE_7DAY_EVENT);
			NetAttendenceInfo info = null;
			if (NUserInstance.sm_Instance != null)
				info = NUserInstance.sm_Instance.FindAttendenceInfo((uint)ATTENDENCE_7DAY_EVENT);
			if (info != null && data != null)
			{
				if (info.Attendence > info.Day)
					return false;
				if (info.TodayRewarded == false)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every non-null product on both pages counts as tried, but only owned products of the four
	/// listed types count as successes. Any product of another type therefore makes the result
	/// false, and empty pages give 0 &gt;= 0, true.
	/// </summary>
	public bool IsBuyArchivePackage()
	{
		int try_cnt = 0;
		int success_cnt = 0;
		List<NProductData> progress_list = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Achievement);
		for (int i = 0; i < progress_list.Count; i++)
		{
			NProductData data = progress_list[i];
			if (data == null)
				continue;

			try_cnt++;
			NAchieveType achieve_type = NAchieveType.None;
			achieve_type = sm_Instance.GetArchiveTypeFromProduct(data);
			if (achieve_type == NAchieveType.AdventurePackage)
			{
				NProductInstance inst = NShopInven.sm_Instance.FindProductInst(data.m_ProductIndex);
				if (inst != null)
				{
					success_cnt++;
					continue;
				}
			}
			else if (achieve_type == NAchieveType.LevelPackage)
			{
				NProductInstance inst = NShopInven.sm_Instance.FindProductInst(data.m_ProductIndex);
				if (inst != null)
				{
					success_cnt++;
					continue;
				}
			}
		}

		progress_list = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Daily);
		for (int i = 0; i < progress_list.Count; i++)
		{
			NProductData data = progress_list[i];
			if (data == null)
				continue;

			try_cnt++;
			NAttendanceData.NAttendanceType attend_type = NAttendanceData.NAttendanceType.Default;
			attend_type = sm_Instance.GetAttenceTypeFromProduct(data);
			if (attend_type == NAttendanceData.NAttendanceType.DailyRuby)
			{
				NProductInstance inst = NShopInven.sm_Instance.FindProductInst(data.m_ProductIndex);
				if (inst != null)
				{
					success_cnt++;
					continue;
				}
			}
			else if (attend_type == NAttendanceData.NAttendanceType.DailyGold)
			{
				NProductInstance inst = NShopInven.sm_Instance.FindProductInst(data.m_ProductIndex);
				if (inst != null)
				{
					success_cnt++;
					continue;
				}
			}
		}

		return (success_cnt >= try_cnt);
	}

	/// <summary>
	/// Achievement page: an unowned cash product never notifies; otherwise the product notifies
	/// when any linked achievement is Complete.
	/// </summary>
	public bool IsNotifyArchivePackage(NProductData productData)
	{
		if (productData.m_ShopPage == NShopPage.ShopPage_Achievement)
		{
			NetCashProductInfo netcash_check = NShopInven.sm_Instance.FindCashProductInfo(productData.m_ProductIndex);
			if (netcash_check != null)
			{
				NProductInstance inst_check = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);
				if (inst_check == null)
					return false;
			}

			for (int i = 0; i < productData.m_AchieveList.Count; i++)
			{
				int achieveIndex = productData.m_AchieveList[i];
				NAchieveData data = NDataManager.sm_Instance.FindAchieveDataMap(achieveIndex);
				if (data != null)
				{
					NAchieveInven.AchieveInstance inst = null;
					if (NAchieveInven.sm_Instance != null)
						inst = NAchieveInven.sm_Instance.FindAchieveInstances(data.m_AchieveDataIndex);
					if (inst != null && inst.State == NAchieveState.Complete)
						return true;
				}
			}
		}
		else if (productData.m_ShopPage == NShopPage.ShopPage_Daily)
		{
			NAttendanceData.NAttendanceType attendType = NAttendanceData.NAttendanceType.Default;
			attendType = sm_Instance.GetAttenceTypeFromProduct(productData);
			// PackageDay7 notifies when the step for today's attendance count has a day within
			// info.Day, has no check entry yet, and today's reward is untaken.
			if (attendType == NAttendanceData.NAttendanceType.PackageDay7)
			{
				NAttendanceData data = null;
				NetAttendenceInfo info = null;
				if (NDataManager.sm_Instance != null)
					data = NDataManager.sm_Instance.FindAttendanceDataMap((uint)ATTENDENCE_7DAY_RUBY);
				if (NUserInstance.sm_Instance != null)
					info = NUserInstance.sm_Instance.FindAttendenceInfo((uint)ATTENDENCE_7DAY_RUBY);
				if (data != null && info != null)
				{
					foreach (KeyValuePair<ushort, NAttendanceData.NAttendanceStepData> step in data.m_Step)
					{
						if (step.Value.m_Day <= info.Day)
						{
							bool itemget_already = false;
							// itemget_already ends true only when some attendance 6 entry has this
							// step's day, because the loop breaks on that match.
							foreach (NetAttendenceCheckInfo check in NUserInstance.sm_Instance.m_AttendenceCheckList)
							{
								if (ATTENDENCE_7DAY_RUBY == check.AttendenceIndex)
								{
									itemget_already = false;
									if (step.Value.m_Day == check.Day)
									{
										itemget_already = true;
										break;
									}
								}
							}
							if (itemget_already == false && step.Value.m_Day == info.Attendence && info.TodayRewarded == false)
								return true;
						}
					}
				}
			}
			else
			{
				// Other daily products must be owned when a cash product exists. They notify while
				// today's reward is untaken, and after it is taken, only when bonus key 7 exists,
				// its first reward goes to DiamondInven, and GetRewardedCnt is at least 7.
				NAttendanceData data = NDataManager.sm_Instance.FindAttendanceDataMap((uint)productData.m_Attendence);
				NetCashProductInfo netcash_check = NShopInven.sm_Instance.FindCashProductInfo(productData.m_ProductIndex);
				if (netcash_check != null)
				{
					NProductInstance inst_check = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);
					if (inst_check == null)
						return false;

					NetAttendenceInfo info = NUserInstance.sm_Instance.FindAttendenceInfo((uint)productData.m_Attendence);
					if (info != null)
					{
						// A Day beyond GetAttendenceDayMax never notifies, whatever the reward
						// state.
						if (info.Day > NConstants.sm_Instance.GetAttendenceDayMax())
							return false;
						if (info.TodayRewarded == false)
							return true;
						else
						{
							if (data.m_Bonus.ContainsKey(7))
							{
								NItemData wealth = null;
								int count = 0;
								NRewardData.NRewardBase rwd = data.m_Bonus[7].m_RewardData.m_Rewards[0];
								if (rwd.Reposit == NRewardReposit.DiamondInven)
								{
									wealth = NConstants.GetWealthData(rwd.Reposit);
									count = rwd.GetCount(NRewardData.NRewardBase.CountType.Min);
									if(info.GetRewardedCnt >= 7)
										return true;
								}
							}
						}
					}
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Scans achievement-page Adventure and Level packages, then daily-page DailyRuby, DailyGold
	/// and PackageDay7 products, skipping Ready ones, and stops at the first that notifies.
	/// </summary>
	public bool IsNotifyArchivePackage()
	{
		bool ret = false;

		List<NProductData> progress_list = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Achievement);
		if (progress_list != null)
		{
			foreach (NProductData data in progress_list)
			{
				if (data == null)
					continue;
				if (data.m_SellingState == NSellingState.Ready)
					continue;

				NAchieveType achieve_type = sm_Instance.GetArchiveTypeFromProduct(data);
				if (achieve_type != NAchieveType.AdventurePackage && achieve_type != NAchieveType.LevelPackage)
					continue;

				ret = IsNotifyArchivePackage(data);
				if (ret == true)
					return true;
			}
		}
		
		progress_list = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Daily);
		if (progress_list != null)
		{
			foreach (NProductData data in progress_list)
			{
				if (data == null)
					continue;
				if (data.m_SellingState == NSellingState.Ready)
					continue;

				NAttendanceData.NAttendanceType attend_type = NAttendanceData.NAttendanceType.Default;
				attend_type = sm_Instance.GetAttenceTypeFromProduct(data);
				if (attend_type != NAttendanceData.NAttendanceType.DailyRuby
					&& attend_type != NAttendanceData.NAttendanceType.DailyGold
					&& attend_type != NAttendanceData.NAttendanceType.PackageDay7)
					continue;

				ret = IsNotifyArchivePackage(data);
				if (ret == true)
					return true;
			}
		}
		return ret;
	}

	/// <summary>
	/// All three flags are cleared before the coroutine starts, so a second call before they are
	/// set again starts no second update. A set flag needs NSession.sm_Session to exist.
	/// </summary>
	public void ProcessAttendenceUpdate()
	{
		if (sm_Instance.DirtyDay_7DayEvent == true ||
			sm_Instance.DirtyDay_7DayRuby == true ||
			sm_Instance.DirtyDay == true)
		{
			sm_Instance.DirtyDay_7DayEvent = false;
			sm_Instance.DirtyDay_7DayRuby = false;
			sm_Instance.DirtyDay = false;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AttendenceUpdate());
		}
	}

	/// <summary>
	/// Matches are collected first and removed afterwards, because removing from a List inside its
	/// own foreach throws InvalidOperationException.
	/// </summary>
	public void RemoveAttendenceList(int attendenceIndex)
	{
		List<NetAttendenceCheckInfo> removeAttendenceList = new List<NetAttendenceCheckInfo>();
		removeAttendenceList.Clear();
		foreach (NetAttendenceCheckInfo info in NUserInstance.sm_Instance.m_AttendenceCheckList)
		{
			if (info.AttendenceIndex == attendenceIndex)
				removeAttendenceList.Add(info);
		}
		for (int i = 0; i < removeAttendenceList.Count; i++)
		{
			NetAttendenceCheckInfo info = removeAttendenceList[i];
			if (info == null)
				continue;
			NUserInstance.sm_Instance.m_AttendenceCheckList.Remove(info);
		}
	}

	/// <summary>
	/// An unowned package is always buyable. An owned one is refused at its buy limit, when the
	/// final-day check entry is missing, or when that entry was registered on today's server date
	/// or later; it becomes buyable again the day after the final check.
	/// </summary>
	public bool IsEnableBuyAttendence7DayRuby(int index)
	{
		NProductInstance inst = NShopInven.sm_Instance.FindProductInst(index);
		if (inst == null)
			return true;

		NetAttendenceCheckInfo info = null;
		uint att_index = (uint)ATTENDENCE_7DAY_RUBY;
		NAttendanceData data = NDataManager.sm_Instance.FindAttendanceDataMap(att_index);
		if (data != null)
		{
			foreach (NetAttendenceCheckInfo check in NUserInstance.sm_Instance.m_AttendenceCheckList)
			{
				if (check.AttendenceIndex == NShopPackageInven.ATTENDENCE_7DAY_RUBY && check.Day == data.m_Step.Count)
				{
					info = check;
					break;
				}
			}
		}

		DateTime serverNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;

		if (inst != null && inst.ProductData.m_maxBuy > 0 && inst.BaseInfo.BuyCount >= inst.ProductData.m_maxBuy)
			return false;

		if (info == null)
			return false;
		if (info != null)
		{
			if (serverNow.Date < info.reg_dt.AddDays(1).Date)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Same test as IsAllCheck7Day, applied to attendance 6.
	/// </summary>
	private bool IsAllCheck7DayRuby()
	{
		uint att_index = (uint)ATTENDENCE_7DAY_RUBY;
		int attended_count = 0;
		NAttendanceData data = null;

		data = NDataManager.sm_Instance.FindAttendanceDataMap(att_index);
		if (data != null)
		{
			foreach (KeyValuePair<ushort, NAttendanceData.NAttendanceStepData> step in data.m_Step)
			{
				int stepIndex = step.Key - 1;
				foreach (NetAttendenceCheckInfo info in NUserInstance.sm_Instance.m_AttendenceCheckList)
				{
					if (att_index == info.AttendenceIndex && step.Value.m_Day == info.Day)
						attended_count++;
				}
			}

			bool check_today = false;
			DateTime serverNow = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			NetAttendenceCheckInfo info_l = null;
			foreach (NetAttendenceCheckInfo info in NUserInstance.sm_Instance.m_AttendenceCheckList)
			{
				if (info.AttendenceIndex == att_index && info.Day == data.m_Step.Count)
				{
					info_l = info;
					break;
				}
			}
			if (info_l != null)
			{
				if (serverNow.Date >= info_l.reg_dt.AddDays(1).Date)
					check_today = true;
			}

			if (attended_count >= data.m_Step.Count && check_today == true)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Without a selling PackageDay7 product this returns false; unowned returns true. Owned and
	/// under a positive m_maxBuy returns true; at the limit, or with no limit, it stays enabled
	/// until every day is checked.
	/// </summary>
	public bool IsEnable7DayRuby()
	{
		NProductInstance inst = null;
		NProductData productData = sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7);
		if (productData != null)
			inst = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);

		if (productData == null)
			return false;

		int current_buy = 0;
		if (inst != null)
			current_buy = inst.BaseInfo.BuyCount;

		if (inst == null)
			return true;
		else if (inst != null)
		{
			if (productData.m_maxBuy > 0)
			{
				if (current_buy >= productData.m_maxBuy)
				{
					if (IsAllCheck7DayRuby() == false)
						return true;
					else return false;
				}
				else return true;
			}
			else
			{
				if (IsAllCheck7DayRuby() == false)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Starts from IsNotifyArchivePackage. An unowned package then notifies once the highest
	/// cleared adventure stage reaches the policy threshold, 13 when policy data is missing. This
	/// override can only turn the result on, never off.
	/// </summary>
	public bool IsNotify7DayRuby()
	{
		bool ret = false;

		NProductInstance inst = null;
		NProductData productData = sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7);
		if (productData != null)
			inst = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);

		if (productData != null)
			ret = IsNotifyArchivePackage(productData);

		if (inst == null)
		{
			int limitStageIndex = 13;
			if (NDataManager.sm_Instance != null && NDataManager.sm_Instance.PolicyData != null)
				limitStageIndex = NDataManager.sm_Instance.PolicyData.m_NeedStage7DayPackage;
			if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.BaseInfo.highest_clear_advstage_index >= limitStageIndex)
				ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Collects distinct deck cards that are not in a troop, not the master card, not sent, not
	/// locked, not at max grade and without either period flag. Returns true when at least two
	/// remain.
	/// </summary>
	private bool IsExistTransendence()
	{
		List<NCardInstance> checkCards = new List<NCardInstance>();
		List<NCardInstance> troopCards = null;
		if (NCardTroopInven.sm_Instance != null)
			troopCards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
		if (troopCards == null)
			return false;
		for (int i = 0; i < troopCards.Count; i++)
		{
			NCardInstance ci = troopCards[i];
			if (ci == null || ci.m_CardData == null)
				continue;
			// Contains stops the same instance from being counted twice if the deck list repeats
			// it.
			if (checkCards.Contains(ci) == true)
				continue;

			bool isTroop = ci.BaseInfo.InTroopCheck();
			if (isTroop == true)
				continue;
			if (ci.IsMasterCard())
				continue;
			if (ci.IsSendTroop)
				continue;
			if (ci.IsSendTraining)
				continue;
			if (ci.IsLock)
				continue;
			if (ci.GetCardGrade() == (int)NConstantsCS.Restriction.MaxCardGrade)
				continue;
			if(ci.GetPeriodCheck())
				continue;
			if(ci.GetPeriodEndCheck())
				continue;
			checkCards.Add(ci);
		}
		if (checkCards.Count > 1)
			return true;
		return false;
	}

	/// <summary>
	/// Only the first linked achievement decides the type. A product that is not Selling, or has no
	/// achievements, yields None.
	/// </summary>
	public NAchieveType GetArchiveTypeFromProduct(NProductData productData)
	{
		if (productData != null && productData.m_AchieveList.Count > 0)
		{
			if (productData.m_SellingState != NSellingState.Selling)
				return NAchieveType.None;

			int achieveIndex = productData.m_AchieveList[0];
			NAchieveData data = NDataManager.sm_Instance.FindAchieveDataMap(achieveIndex);
			if (data != null)
				return data.m_AchieveType;
		}
		return NAchieveType.None;
	}

	/// <summary>
	/// A non-Selling product, a zero or negative m_Attendence, or a missing attendance entry all
	/// yield Default.
	/// </summary>
	public NAttendanceData.NAttendanceType GetAttenceTypeFromProduct(NProductData productData)
	{
		if (productData != null && productData.m_Attendence > 0)
		{
			if (productData.m_SellingState != NSellingState.Selling)
				return NAttendanceData.NAttendanceType.Default;

			int attendenceIndex = productData.m_Attendence;
			NAttendanceData data = NDataManager.sm_Instance.FindAttendanceDataMap((uint)attendenceIndex);
			if (data != null)
				return data.m_AttendanceType;
		}
		return NAttendanceData.NAttendanceType.Default;
	}

	/// <summary>
	/// Returns the first Selling daily product bound to this attendance index, and only when that
	/// attendance entry exists in the table.
	/// </summary>
	public NProductData GetProductDataFromAttenceIndex(int att_index)
	{
		if (att_index <= 0)
			return null;

		List<NProductData> progress_list = null;
		progress_list = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Daily);
		for (int i = 0; i < progress_list.Count; i++)
		{
			NProductData data = progress_list[i];
			if (data == null)
				continue;

			if (data.m_SellingState != NSellingState.Selling)
				continue;

			if (data.m_Attendence == att_index)
			{
				if (NDataManager.sm_Instance.FindAttendanceDataMap((uint)att_index) != null)
					return data;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first match in list order. Asking for Default also matches selling daily
	/// products whose attendance is unset or missing from the table.
	/// </summary>
	public NProductData GetProductDataFromAttenceType(NAttendanceData.NAttendanceType attendanceType)
	{
		List<NProductData> progress_list = NDataManager.sm_Instance.FindProductDataList(NShopPage.ShopPage_Daily);
		for (int i = 0; i < progress_list.Count; i++)
		{
			NProductData data = progress_list[i];
			if (data == null)
				continue;

			if (data.m_SellingState != NSellingState.Selling)
				continue;

			NAttendanceData.NAttendanceType attend_type = sm_Instance.GetAttenceTypeFromProduct(data);
			if (attend_type == attendanceType)
				return data;
		}
		return null;
	}
}
