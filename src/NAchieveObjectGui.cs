/*
 * Displays one achievement step in a Unity row and handles its buttons. UpdateGui runs on each
 * enable. It looks up the achievement data by the unit's Data_ID and fills the texts, icon,
 * progress bar and count. It then picks one item or card to preview as the reward and sets the
 * buttons by state. A take-reward click sends a request for a Complete unit. Any other click
 * resolves a target scene through GetTargetSceneStage, and CloseDlgByTryShortCut then switches
 * tabs, opens dialogs or changes scene. The clicks rely on the AchieveData that UpdateGui cached,
 * so that data must be loaded before a click acts.
 */
using UnityEngine;

public class NAchieveObjectGui : MonoBehaviour
{
	public UISprite m_AchieveIcon;
	public UILabel m_AchieveName;
	public UILabel m_AchieveTitle;
	public UILabel m_AchieveTarget;
	public UILabel m_AchieveDesc;
	public UISlider m_CountSlider;
	public UILabel m_Count;
	public UIButton m_Shortcut;
	public UIButton m_RewardTake;
	public GameObject m_RewardObject;
	public GameObject m_Clear;	
	/// <summary>
	/// Reward preview widgets. UpdateReward enables at most one of the two and clears and disables
	/// the other.
	/// </summary>
	public NUpdateItemInfo m_RewardItem;
	public NUpdateCardInstInfo m_RewardCard;
	
	/// <summary>
	/// When true, the None state hides the take button. When false, it shows the button disabled.
	/// </summary>
	public bool m_TakeUserVislble = true;
	
	/// <summary>
	/// The achievement instance this row shows. Every key, step and click reads from it.
	/// </summary>
	public NAchieveInven.AchieveInstance Unit { get; set; }
	/// <summary>
	/// Set only in UpdateGui, where it decides whether the shortcut button is enabled. Clicks
	/// recompute the target through GetTargetSceneStage instead of reading this value.
	/// </summary>
	protected NSceneStage ShortCutStage { get; set; }
	/// <summary>
	/// Cached lookup made by UpdateGui. While it is null, State reports None and both shortcut
	/// methods resolve to no scene.
	/// </summary>
	protected NAchieveData AchieveData { get; set; }

	/// <summary>
	/// Falls back to 0 when no unit is set. The setter ignores writes, so only an override can
	/// change the key.
	/// </summary>
	public virtual int DataKey { get { return (int)(Unit != null ? Unit.Data_ID : 0); } set { } }
	public virtual ushort Step { get { return (Unit != null ? Unit.Step : (ushort)0); } set { } }
	/// <summary>
	/// Asks the data for progress and throws the counts away. It returns None when the unit or the
	/// cached data is missing, so it reads None until UpdateGui has loaded the data.
	/// </summary>
	public virtual NAchieveState State
	{
		get
		{
			if(Unit != null && AchieveData != null)
			{
				uint currency = 0, max = 0;
				return AchieveData.GetAchieveProgress(Unit, out currency, out max);
			}

			return NAchieveState.None;
		}
	}

	void Start ()
	{
	}

	/// <summary>
	/// Refreshes the row each time the object is activated. Reset has no body, so UpdateGui does
	/// all the work.
	/// </summary>
	protected virtual void OnEnable()
	{
		Reset();
		UpdateGui();
	}
	
	public void Reset()
	{
	}

	/// <summary>
	/// If the data lookup fails, the name keeps its default text, the other labels stay empty, the
	/// shortcut stays None and no reward is previewed.
	/// </summary>
	public virtual void UpdateGui ()
	{
		uint currency = 0, max = 0;
		
		string strAchieveName = "Unkown Detail Step";
		string strDetailTabName = string.Empty;
		string strStepGoal = string.Empty;
		string strAchieveDesc = string.Empty;
		
		// Cleared first so that a lookup from an earlier Unit cannot survive when the manager is
		// missing or the new key is not found.
		AchieveData = null;
		NRewardData rewardData = null;
		
		if(NDataManager.sm_Instance != null)
		{
			AchieveData = NDataManager.sm_Instance.FindAchieveDataMap(DataKey);
		}
		
		ShortCutStage = NSceneStage.SceneStage_None;

		if(AchieveData != null)
		{
			strAchieveName = NUtil.Localize(AchieveData.m_NameNs);
			strDetailTabName = AchieveData.GetAchieveDetailTitle(Step);
			strStepGoal = AchieveData.GetAchieveTarget(Step);
			strAchieveDesc = AchieveData.GetAchieveDesc(Step);

			ShortCutStage = AchieveData.GetShortCutSceneType(Step);
			rewardData = AchieveData.GetRewardData(Step);		
			// Fills currency and max, which drive the slider and the count label below.
			AchieveData.GetAchieveProgress(Unit, out currency, out max);
			
			NAchieveData.DetailStep detail = AchieveData.GetDetail(Step);

			// The icon is set only when a detail exists and its type falls in one of these groups.
			// For any other type the sprite keeps whatever name it had before.
			if(detail != null)
			{
				switch(detail.DetailType)
				{
				case NAchieveDetailType.Hero_Get:
				case NAchieveDetailType.Hero_Enhance:
				case NAchieveDetailType.Hero_Enhance_Level:
				case NAchieveDetailType.Hero_Transcend:
				case NAchieveDetailType.Hero_Promote:
				case NAchieveDetailType.Hero_Promote_Grade:
				case NAchieveDetailType.Hero_SystemFirstMaxLevel:
				case NAchieveDetailType.Hero_SystemMaxLevel:
				case NAchieveDetailType.Hero_MaxLevel:
				case NAchieveDetailType.Hero_Get_Lottery:
				case NAchieveDetailType.Hero_Enhance_Grade:
				case NAchieveDetailType.Hero_Compose:
				case NAchieveDetailType.Hero_Compose_Special:
				case NAchieveDetailType.Hero_Enhance_Job:
				case NAchieveDetailType.Hero_Change_Leader:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spRaviLv1";
					break;
				case NAchieveDetailType.Skill_Enhance:
				case NAchieveDetailType.Troop_Arrange:
				case NAchieveDetailType.Troop_Enhance:
				case NAchieveDetailType.Troop_Enhance_Level:
				case NAchieveDetailType.Troop_Change:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spRaviLv2";
					break;

				case NAchieveDetailType.Item_Get:
				case NAchieveDetailType.Item_Equip:
				case NAchieveDetailType.Item_Enhance:
				case NAchieveDetailType.Item_Enhance_Level:
				case NAchieveDetailType.Item_Combine:
				case NAchieveDetailType.Item_Combine_Count:
				case NAchieveDetailType.Item_DevilContract:
				case NAchieveDetailType.Item_Amplify:
				case NAchieveDetailType.Item_RunEnhance:
				case NAchieveDetailType.Item_Get_Lottery:
				case NAchieveDetailType.Item_Combine_Grade:
				case NAchieveDetailType.Item_BuffAttach:
				case NAchieveDetailType.Item_Sell:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spTaoLv3";
					break;

				case NAchieveDetailType.Adven_StageClear:
				case NAchieveDetailType.Adven_PerfectChapterClear_Easy:
				case NAchieveDetailType.Adven_PerfectChapterClear_Normal:
				case NAchieveDetailType.Adven_PerfectChapterClear_Epic:
				case NAchieveDetailType.Adven_MobKill:
				case NAchieveDetailType.Adven_BossKill:
				case NAchieveDetailType.Adven_GoldGet:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spRipuLv1";
					break;

				case NAchieveDetailType.Epic_StageClear:
				case NAchieveDetailType.Infi_StageClear:
				case NAchieveDetailType.Daily_StageClear:
				case NAchieveDetailType.Raid_StageClear:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spGoblinWarriorLv3";
					break;

				case NAchieveDetailType.Pvp_Complete:
				case NAchieveDetailType.Pvp_Win:
				case NAchieveDetailType.Invade_Complete:
				case NAchieveDetailType.Invade_GoldSteal:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spBlakeLv1";
					break;

				case NAchieveDetailType.Account_Interlock:
				case NAchieveDetailType.Account_LevelUp:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spChloeLv1";
					break;

				case NAchieveDetailType.Achieve_Clear:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spChloeLv1";
					break;

				case NAchieveDetailType.Guild_Join:
				case NAchieveDetailType.Guild_Send_Troop:
					if(m_AchieveIcon != null) m_AchieveIcon.spriteName = "spLinaLv1";
					break;
				}
			}
		}
	
		// Queries progress again through the property, so the state comes from the same data just
		// loaded.
		NAchieveState state = State;
		
		// Any state past None shows a full count. For example, Complete with currency 12 and max
		// 10 is displayed as "10 / 10" with a full slider.
		if(state != NAchieveState.None)
			currency = max;

		if(m_AchieveName != null)
			m_AchieveName.text = strAchieveName;
			
		if(m_AchieveTitle != null)
			m_AchieveTitle.text = strDetailTabName;

		if(m_AchieveTarget != null)
			m_AchieveTarget.text = strStepGoal;

		if(m_AchieveDesc != null)
			m_AchieveDesc.text = strAchieveDesc;
			
		// Clamped into 0 to 1, so a count above max still fills the bar exactly. For example, 3 of
		// 10 gives 0.3.
		if(m_CountSlider != null)
			m_CountSlider.value = Mathf.Clamp((float)currency / (float)max, 0.0f, 1.0f);
			
		if(m_Count != null)
			m_Count.text = string.Format("{0} / {1}", currency, max);
		
		// Runs after all texts are set. A null reward returns early and leaves both preview
		// widgets as they were.
		UpdateReward(rewardData);
		UpdateButton(state);
	}
	
	/// <summary>
	/// Sets the visibility of every button for one of three states. Any other state value changes
	/// nothing.
	/// </summary>
	protected void UpdateButton(NAchieveState state)
	{
		// 보상 받음버튼, Shortcut버튼, 완료버튼(보여만줌)
		switch(state)
		{
		// Not finished yet. The shortcut button is always shown, but it is clickable only when
		// UpdateGui found a shortcut scene.
		case NAchieveState.None:
			if(m_RewardTake != null)
			{
				if(m_TakeUserVislble)
				{
					m_RewardTake.gameObject.SetActive(false);
				}
				else
				{
					m_RewardTake.isEnabled = false;
					m_RewardTake.gameObject.SetActive(true);
				}
			}
			
			if(m_Shortcut != null)
			{
				m_Shortcut.isEnabled = (ShortCutStage != NSceneStage.SceneStage_None);
				m_Shortcut.gameObject.SetActive(true);
			}

			if(m_Clear != null)
				m_Clear.SetActive(false);
				
			if(m_RewardObject != null)
				m_RewardObject.SetActive(false);
			
			break;
		// Claimable. The take button is enabled and the reward preview is shown, while the
		// shortcut and the clear marker are hidden.
		case NAchieveState.Complete:
			if(m_RewardTake != null)
			{
				m_RewardTake.gameObject.SetActive(true);
				m_RewardTake.isEnabled = true;
			}
			
			if(m_Shortcut != null)
				m_Shortcut.gameObject.SetActive(false);

			if(m_Clear != null)
				m_Clear.SetActive(false);
				
			if(m_RewardObject != null)
				m_RewardObject.SetActive(true);
			
			break;
		// Already claimed. The take button stays visible but disabled, and the clear marker
		// replaces the reward preview.
		case NAchieveState.Rewarded:
			if(m_RewardTake != null)
			{
				m_RewardTake.gameObject.SetActive(true);
				m_RewardTake.isEnabled = false;
			}
			
			if(m_Shortcut != null)
				m_Shortcut.gameObject.SetActive(false);

			if(m_Clear != null)
				m_Clear.SetActive(true);
				
			if(m_RewardObject != null)
				m_RewardObject.SetActive(false);
				
			break;
		}
	}
	
	/// <summary>
	/// Chooses a single reward to preview. A representative item comes first, then the first reward
	/// entry's item, card or currency. An item always wins over a card.
	/// </summary>
	protected void UpdateReward(NRewardData rewardData)
	{
		if(rewardData == null)
			return;

		NCardData cardData = null;
		NItemData itemData = null;
		
		int count = 1;

		// A representative item index above 0 wins, and the count then stays 1.
		if(rewardData.m_RepresentativeItemIndex > 0)
		{
			itemData = NDataManager.sm_Instance.FindItemData((int)rewardData.m_RepresentativeItemIndex);
		}
		else
		{	
			NRewardData.NRewardBase reward = null;
		
			// Only the first reward entry is considered. An empty list leads to the branch that
			// clears both widgets.
			if(rewardData.m_Rewards.Count > 0)
				reward = rewardData.m_Rewards[0];
				
			if(reward != null)
			{
				switch(reward.Reposit)
				{
				case NRewardReposit.ItemInven:
					NItemData[] items = reward.GetItems();
					
					if(items != null  && items.Length > 0)
						itemData = items[0];
					break;
				case NRewardReposit.CardInven:
					NCardData[] cards = reward.GetCards();
					
					if(cards != null && cards.Length > 0)
						cardData = cards[0];
					break;
				case NRewardReposit.GoldInven:
				case NRewardReposit.RubyInven:
				case NRewardReposit.FlagInven:
				case NRewardReposit.CrystalInven:
				case NRewardReposit.DiamondInven:
				case NRewardReposit.HonorInven:
				case NRewardReposit.LightKeyInven:
				case NRewardReposit.ScalesInven:
				case NRewardReposit.SealInven:
				case NRewardReposit.TrophyInven:
					itemData = NConstants.GetWealthData(reward.Reposit);
					break;
				}	
			
				// Uses the minimum of a ranged count. This runs for every entry, including stores
				// that matched no case above.
				count = reward.GetCount(NRewardData.NRewardBase.CountType.Min);
			}
		}
		
		if(itemData != null)
		{
			// Unity's bool conversion of a component: true only while it exists and has not been
			// destroyed.
			if(m_RewardCard)
			{
				m_RewardCard.InitCardInfo();
				m_RewardCard.enabled = false;
			}
			
			if(m_RewardItem)
			{
				NItemInstance itemInstance = new NItemInstance(itemData);
				
				itemInstance.m_ItemCount = count;
				
				// Chooses the label format by item type. Currencies show only the count, lottery
				// tickets only the name, enhance materials a grade name, and all other types the
				// name plus the count.
				switch(itemInstance.GetItemType())
				{
				case NItemType.Crystal:
				case NItemType.Dagger:
				case NItemType.Flag:
				case NItemType.Gold:
				case NItemType.Ruby: 
				case NItemType.Diamond:
				case NItemType.Medal:
				case NItemType.LightKey:
				case NItemType.Portal:
				case NItemType.Skull: 
				case NItemType.DailyDungeon:
				case NItemType.Honor:
				case NItemType.Scales:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.Count;
					break;
				case NItemType.PeriodCardLottery:
				case NItemType.PeriodItemLottery:
				case NItemType.GoodsLottery:
				case NItemType.HighCardLottery:
				case NItemType.HighItemLottery:
				case NItemType.NorCardLottery:
				case NItemType.NorItemLottery:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.NameOnly;
					break;

				case NItemType.MaterialEnhance:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.GradeName;
					break;
				default:
					m_RewardItem.m_NameType = NUpdateItemInfo.NamePrintType.NameCount;
					break;
				}
				
				m_RewardItem.enabled = true;
				m_RewardItem.m_bTextValue = true;
				m_RewardItem.Item_Inst = itemInstance;
			}
		}
		else if(cardData != null)
		{
			if(m_RewardItem != null)
			{
				m_RewardItem.InitItemInfo();
				m_RewardItem.enabled = false;
			}
			
			if(m_RewardCard != null)
			{
				m_RewardCard.enabled = true;
				m_RewardCard.Card_Data = cardData;
			}
		}
		else
		{
			if(m_RewardItem != null)
			{
				m_RewardItem.InitItemInfo();
				m_RewardItem.enabled = false;
			}
			
			if(m_RewardCard != null)
			{
				m_RewardCard.InitCardInfo();
				m_RewardCard.enabled = false;
			}
		}		
	}

	/// <summary>
	/// Reads Unit.State directly, not the State property. Any state other than Complete goes to the
	/// shortcut, and the achievement dialog closes only when CloseDlgByTryShortCut returns true.
	/// </summary>
	public void OnClick_Reward()
	{
		if(Unit.State != NAchieveState.Complete)
		{
			if(CloseDlgByTryShortCut())
				if(NAchieveDlgGui.sm_Instance != null) NAchieveDlgGui.sm_Instance.OnClick_Close();
		}
		else
		{
			OnClick_TakeReward();
		}
	}

	/// <summary>
	/// Sends a request only for a Complete unit. The single unit is wrapped in an array for the
	/// batch request.
	/// </summary>
	public void OnClick_TakeReward()
	{
		if(Unit == null)
			return;
			
		if(Unit.State != NAchieveState.Complete)
			return;
		
		if(NAchieveInven.sm_Instance != null)
		{		
			NAchieveInven.sm_Instance.Request_TakeAchievementReward(new NAchieveInven.AchieveInstance[] { Unit });
		}
	}
	
	/// <summary>
	/// Returns false only when an Achieve_Clear step was sent to another achievement tab, which
	/// keeps the achievement dialog open. Every other path returns true, including early exits when
	/// the data is missing.
	/// </summary>
	protected bool CloseDlgByTryShortCut()
	{
		if(AchieveData == null)
			return true;

		NAchieveData.DetailStep detail = AchieveData.GetDetail(Step);

		if(detail == null)
			return true;

		// Called with message boxes on. It may therefore show a notice, store stage or shop
		// targets, or start a post list request before returning None.
		NSceneStage sceneType = GetTargetSceneStage();

		// With no scene, only an Achieve_Clear step can be redirected. Its first condition value
		// is the index of another achievement, and that achievement's period type picks the tab.
		if(sceneType == NSceneStage.SceneStage_None)
		{
			switch(detail.DetailType)
			{
			case NAchieveDetailType.Achieve_Clear:
				NAchieveData clearData = null;
				
				if(NDataManager.sm_Instance != null)
				{
					// An empty or null condition array gives index 0. If that lookup finds
					// nothing, the method returns true.
					uint achieveIndex = (detail.m_Condition != null && detail.m_Condition.Length > 0) ? detail.m_Condition[0] : 0;			

					clearData = NDataManager.sm_Instance.FindAchieveDataMap((int)achieveIndex);
				}
			
				if(clearData == null)
					return true;
			
				NAchieveDlgGui.AchieveTab tab = (NAchieveInven.sm_Instance != null) ? NAchieveInven.sm_Instance.TryAchievePage : NAchieveDlgGui.AchieveTab.Day;
			
				// Daily, weekly and monthly types, each with its "All" variant, map to the three
				// tabs. Any other type returns true without navigating.
				switch(clearData.m_AchieveType)
				{
				case NAchieveType.Daily:
				case NAchieveType.DailyAll:
					tab = NAchieveDlgGui.AchieveTab.Day;
					break;
				case NAchieveType.Weekly:
				case NAchieveType.WeeklyAll:
					tab = NAchieveDlgGui.AchieveTab.Weeks;
					break;
				case NAchieveType.Monthly:
				case NAchieveType.MonthlyAll:
					tab = NAchieveDlgGui.AchieveTab.Month;
					break;
				default:
					return true;
				}
			
				// If the achievement dialog is open, it just switches tabs. Otherwise the tab is
				// stored in TryAchievePage before the achievement dialog prefab is pushed.
				if(NAchieveDlgGui.sm_Instance != null)
				{
					NAchieveDlgGui.sm_Instance.SetTryToggle((int)tab);
				}
				else if(NManagerBase.sm_BaseInstance != null)
				{
					if(NAchieveInven.sm_Instance != null)
						NAchieveInven.sm_Instance.TryAchievePage = tab;
					
					NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchievementDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
				}
				break;
			default:
				return true;
			}
		
			return false;
		}
		else 
		{
			// If there is no session, nothing happens and the method returns true.
			if(NSession.sm_Session != null)
			{
				// Already in the target scene, so only overlays change. For hero and item
				// acquisition steps, the post box opens on its lottery group.
				if(sceneType == NSession.sm_Session.CurrentStage)
				{
					if(NAdventureSchoolDlgGui.sm_Instance != null)
						NAdventureSchoolDlgGui.sm_Instance.OnClick_Close();

					switch(detail.DetailType)
					{
					case	NAchieveDetailType.Hero_Get:
					case	NAchieveDetailType.Item_Get:
					case	NAchieveDetailType.Hero_Get_Grade:
							if(NPostInven.sm_Instance != null)
								NPostInven.sm_Instance.TryGroupToInt32 = (int)(POST_GROUP.LOTTERY);

							if(NManagerBase.sm_BaseInstance)
								NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostBoxPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
							break;
					}
				}
				else
				{
					// The scene stack is reduced to the lobby, and the hero-detail action and
					// compose card selection are cleared. These changes run before the level
					// checks, so they stay in effect even when a lock returns early.
					NSession.sm_Session.ClearSceneStage();
					NSession.sm_Session.PushSceneStage(NSceneStage.SceneStage_Lobby);

					if(NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail)
					{
						NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
					}
								
					if(sceneType == NSceneStage.SceneStage_Compose ||
						sceneType == NSceneStage.SceneStage_SpecialCompose)
					{
						NSession.sm_Session.SelectCardGuid = null;
					}

					// Level locks apply only to users below Test. A true result from
					// UserLevelMessage returns before ChangeSceneNotify, so no scene change is
					// requested.
					if(NUserInstance.sm_Instance.m_UserType < UserType.Test)
					{
						switch(sceneType)
						{
						case NSceneStage.SceneStage_InfiniteSelect:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Infinity"), NConstantsCS.ContentsLock.infiTowerUserLevel) == true)
								return true;
							break;
						case NSceneStage.SceneStage_Challenge:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_PvP"), NConstantsCS.ContentsLock.pvpUserLevel) == true)
								return true;
							break;
						case NSceneStage.SceneStage_Daily:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Daily"), NConstantsCS.ContentsLock.dailyUserLevel) == true)
								return true;
							break;
						case NSceneStage.SceneStage_Invade:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Invade"), NConstantsCS.ContentsLock.invadeUserLevel) == true)
								return true;
							break;
						case NSceneStage.SceneStage_Survival:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Temple"), NConstantsCS.ContentsLock.deathTowerUserLevel) == true)
								return true;
							break;
						case NSceneStage.SceneStage_Raid:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_BattleMenu_Raid"), NConstantsCS.ContentsLock.raidUserLevel) == true)
								return true;
							break;
						case NSceneStage.SceneStage_Guild:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_Lobby_Menu_Guild"), NConstantsCS.ContentsLock.guildCreateUserLevel) == true)
								return true;
							break;
						case NSceneStage.SceneStage_RoadTrial:
							if(NUserInstance.sm_Instance.UserLevelMessage(NUtil.Localize("Label_RoadTrial_Mode"), NConstantsCS.ContentsLock.roadTrialLevel) == true)
								return true;
							break;
						}
					}

					if(NManagerBase.sm_BaseInstance != null)
					{
						// Reached only when the user is exempt from the level locks or no lock
						// refused the target.
						NManagerBase.sm_BaseInstance.ChangeSceneNotify(sceneType);
					}
				}
			}
		}
		
		return true;
	}


	/// <summary>
	/// Discards the result, so a shortcut from this button never closes the achievement dialog
	/// itself.
	/// </summary>
	virtual public void OnClick_ShortCut()
	{
		CloseDlgByTryShortCut();
	}
	
	/// <summary>
	/// With showMessageBox false it shows no notices, skips writing the stage target to the user
	/// and sends no post list request. Hero_Get_Lottery, the Hero_Get fallback and Shop_Buy still
	/// set the shop page fields.
	/// </summary>
	public NSceneStage GetTargetSceneStage(bool showMessageBox = true)
	{
		if(AchieveData == null)
			return NSceneStage.SceneStage_None;
			
		NAchieveData.DetailStep detail = AchieveData.GetDetail(Step);
		
		if(detail == null)
			return NSceneStage.SceneStage_None;
		
		NSceneStage sceneType = NSceneStage.SceneStage_None;
		
		switch(detail.DetailType)
		{
		// Picks the first listed stage whose difficulty is no higher than the user's current one.
		// For example, with conditions for a Normal stage then an Easy stage and the user at Easy,
		// the Easy stage is chosen. A Count method or an empty list goes to the adventure scene
		// with no stage target.
		case NAchieveDetailType.Adven_StageClear:
			uint maxDepth = 0;
			NLevelOfDifficulty curDiff = NLevelOfDifficulty.Easy;
			
			if(NUserInstance.sm_Instance != null)
			{
				curDiff = NUserInstance.sm_Instance.GetLevelOfDifficulty(NStageDepth.Adventure);
				maxDepth = (uint)NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			}
			
			if(detail.m_Condition != null && detail.m_MethodType != NAchieveMethod.Count && detail.m_Condition.Length > 0)
			{
				NStageData targetStage = null;
				
				for(int i=0; i<detail.m_Condition.Length; i++)
				{
					uint stageIndex = detail.m_Condition[i];
					
					NStageData stgData = NDataManager.sm_Instance.FindStageData((int)stageIndex);
					
					if(stgData == null)
						continue;
						
					if((int)curDiff >= (int)stgData.m_LevelOfDifficulty)					
					{
						targetStage = stgData;
						break;	
					}
				}			
				
				// No listed stage is reachable at the current difficulty, so the user is told and
				// no scene is returned.
				if(targetStage == null)
				{
					if(showMessageBox)
						NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_Solve_Prep"), null, string.Empty);
					
					return NSceneStage.SceneStage_None;
				}
				
				// The chosen stage's difficulty, world and chapter, plus a move flag, are stored
				// on the user instance only in interactive mode.
				if(showMessageBox)
				{
					NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)targetStage.m_LevelOfDifficulty;
					NUserInstance.sm_Instance.LastAdvWorld = (int)targetStage.m_World;
					NUserInstance.sm_Instance.LastChapter = (int)targetStage.m_Chapter;
					NUserInstance.sm_Instance.AdvMoveStageData = targetStage;
					NUserInstance.sm_Instance.AdvMoveStage = true;
				}
			}
			
			sceneType = NSceneStage.SceneStage_Aventure;
			break;
		case NAchieveDetailType.Adven_PerfectChapterClear_Easy:
		case NAchieveDetailType.Adven_PerfectChapterClear_Normal:
		case NAchieveDetailType.Adven_PerfectChapterClear_Epic:
		case NAchieveDetailType.Epic_StageClear:
			// Gets the difficulty as an offset from Adven_PerfectChapterClear_Easy, so the result
			// depends on these detail types being declared right after it. For example, the type
			// one value past Easy gives offset 1, which is cast to a difficulty.
			int diff = (int)detail.DetailType - (int)NAchieveDetailType.Adven_PerfectChapterClear_Easy;
		
			NLevelOfDifficulty targetDiff = (NLevelOfDifficulty)diff;
			
			NLevelOfDifficulty detailDiff = NLevelOfDifficulty.Easy;
			
			if(NUserInstance.sm_Instance != null)
			{
				detailDiff = NUserInstance.sm_Instance.GetLevelOfDifficulty(NStageDepth.Adventure);
			}				
		
			// A target above the user's current adventure difficulty cannot be reached yet, so the
			// user gets the same notice and no scene is returned.
			if((int)targetDiff > (int)detailDiff)
			{
				if(showMessageBox)
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_Solve_Prep"), null, string.Empty);
		
				return NSceneStage.SceneStage_None;
			}
			
			if(showMessageBox)
			{
				NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)targetDiff;
			}
			
			sceneType = NSceneStage.SceneStage_Aventure;
			break;
		// Preselects the card lottery page before the summon shop scene is returned.
		case NAchieveDetailType.Hero_Get_Lottery:
			NShopInven.sm_Instance.TrySummonShopPage = NShopPage.ShopPage_CardLottery;
			sceneType = NSceneStage.SceneStage_SummonShop;
			break;
		// No shortcut: the scene stays None.
		case NAchieveDetailType.Item_Get_Lottery:
			break;
		// Posts the card can be claimed from lead to the lobby, where CloseDlgByTryShortCut opens
		// the post box. Otherwise the card lottery in the summon shop is the target.
		case NAchieveDetailType.Hero_Get:
		case NAchieveDetailType.Hero_Get_Grade:
            {
                bool hasTargetPost = false;

                if(NPostInven.sm_Instance != null)
				{
					// A stale post list is refreshed first. This row is registered for the reply,
					// and None is returned so no navigation happens yet. In query-only mode a
					// stale list falls through to the summon shop.
					if(NPostInven.sm_Instance.PostDirty)
					{
						if(showMessageBox)
						{
							if(NAchieveInven.sm_Instance != null)
								NAchieveInven.sm_Instance.AchieveObjectGuiForShortCut = this;

							NPostInven.sm_Instance.Request_GetPostList(false);
							return NSceneStage.SceneStage_None;
						}
					}
					else
					{
	                    NPostInstance[] infos = NPostInven.sm_Instance.GetPostInstance(POST_GROUP.LOTTERY);
	                    if(infos != null)
	                    {
	                        // A post counts only if its attached item has a chance table whose
	                        // rewards go to the card inventory. The first match ends the scan.
	                        foreach(NPostInstance info in infos)
	                        {
	                            if(info == null)
	                                continue;

	                            if(info.m_PostAttachItem == null)
	                                continue;

	                            if(info.m_PostAttachItem.ItemData == null)
	                                continue;

	                            if(info.m_PostAttachItem.ItemData.m_ChanceId <= 0)
	                                continue;

	                            NChanceTable chanceTable = null;

	                            if(NDataManager.sm_Instance != null)
	                            {
	                                chanceTable = NDataManager.sm_Instance.FindChanceTable(info.m_PostAttachItem.ItemData.m_ChanceId);
	                            }

	                            if(chanceTable == null)
	                                continue;

	                            if(chanceTable.m_RewardReposit != NRewardReposit.CardInven)
	                                continue;

	                            hasTargetPost = true;
	                            break;
	                        }
	                    }
					}
                }

                if(hasTargetPost)
                {
                    sceneType = NSceneStage.SceneStage_Lobby;
                }
                else
                {
                    NShopInven.sm_Instance.TrySummonShopPage = NShopPage.ShopPage_CardLottery;
                    sceneType = NSceneStage.SceneStage_SummonShop;
                }
            }
            break;
        case NAchieveDetailType.Item_Get:
            sceneType = NSceneStage.SceneStage_Lobby;
            break;
		// The first condition value is a product index, and its shop page chooses between the shop
		// and the summon shop. A missing product or an unlisted page leaves the scene as None.
		case NAchieveDetailType.Shop_Buy:
			NShopPage shopPage = NShopPage.ShopPage_None;
			
			if(detail.m_Condition != null && detail.m_Condition.Length > 0)
			{
				NProductData productData = null;
				
				if(NDataManager.sm_Instance != null)
				{
					productData = NDataManager.sm_Instance.FindProductData((int)detail.m_Condition[0]);
				}
				
				if(productData != null)
				{
					shopPage = productData.m_ShopPage;
				}
			}
			
			switch(shopPage)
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
				NShopInven.sm_Instance.TryShopPage = shopPage;
				sceneType = NSceneStage.SceneStage_Shop;
				break;
			case NShopPage.ShopPage_CardLottery:
			case NShopPage.ShopPage_ItemLottery:
			case NShopPage.ShopPage_DevilLottery:
				NShopInven.sm_Instance.TrySummonShopPage = shopPage;
				sceneType = NSceneStage.SceneStage_SummonShop;
				break;
			}
			break;
		// Any other detail type uses the shortcut scene configured in the achievement data for
		// this step.
		default:
			sceneType = AchieveData.GetShortCutSceneType(Step);
			break;
		}		
	
		return sceneType;
	}
}
