/*
 * Lists the stages where a given card or item can be won and sends the player to the chosen one.
 * An OpenColletDlg overload checks the data, and OpenDlg scans all stage data for Adventure and
 * CrystalDungeon stages whose clear or drop rewards for that inventory contain the index. It sorts
 * them, pushes the dialog prefab and stores its component in sm_Instance. UpdateGui fills the grid
 * with pooled NCollectStageObjGui rows and preselects the first reachable one, SelectedStage moves
 * one shared marker onto a row, and OnClick_Move routes to the selected stage. IsTryStage is the
 * reachability test shared by the sort, the preselection and the move.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NCollectDlg : NGuiBase
{
	/// <summary>
	/// Set by OpenDlg from the pushed prefab and cleared by Close; rows reach the dialog through
	/// this field when clicked.
	/// </summary>
	public static NCollectDlg sm_Instance = null;
	public UILabel m_TitleLabel;
	public Transform m_UnActivePool;	//< 비활성화된것을 모아놓는 풀
	public UIScrollView m_ScrollView;
	public UIGrid m_Grid;
	public GameObject m_Prefab;

	/// <summary>
	/// One marker reused for every selection; SelectedStage reparents it under the chosen row and
	/// hides it when there is none.
	/// </summary>
	public GameObject m_SelectedMark;

	/// <summary>
	/// Stays null until SelectedStage runs; UpdateGui preselects only while it is null, and
	/// OnClick_Move reads it as the target.
	/// </summary>
	NCollectStageObjGui m_LastSelect;	//< 마지막으로 선택된것

	#region Create
	//< 열쇠함 열기
	public static bool OpenColletDlg(NCardData card_data, out string message)
	{
		// An out parameter must be assigned on every path, so it is set before the null check.
		message = string.Empty;
		if(card_data == null)
		{
			message = NUtil.Localize("Message_Hero_SellNoneHeroErr");
			return false;
		}
		
		// Passes CardInven so that only rewards going to the card inventory can match the card
		// index.
		return OpenDlg(card_data.m_CardIndex, NRewardReposit.CardInven, out message);	
	}

	//< 열쇠함 열기
	public static bool OpenColletDlg(NItemData item_data, out string message)
	{
		// Any open dialog is destroyed before validation, so even a null item closes the current
		// one.
		Close();
		message = string.Empty;
		if(item_data == null)
		{
			message = NUtil.Localize("Message_Item_NoneItemErr");
			return false;
		}

		return OpenDlg(item_data.m_ItemIndex, NRewardReposit.ItemInven, out message);
	}

	//< 해당 열쇠나 카드를 얻을수 있는 루트를 가져와서 다이얼로그를 오픈한다.
	static bool OpenDlg(int index, NRewardReposit reposit, out string message)
	{
		message = string.Empty;

		//< 클리어 보상과 드랍 보상. 보유처만...
		NRewardWay find_way = NRewardWay.Clear | NRewardWay.Drop;
		// A one-element array restricts GetRewards to the caller's inventory, while find_way
		// admits both clear and drop rewards.
		NRewardReposit[] check_reposit = new NRewardReposit[] { reposit };

		List<NStageData> find_stages = new List<NStageData>();
		// Without NDataManager no stages are collected, and the call ends on the not-found message
		// below.
		if(NDataManager.sm_Instance != null)
		{
			Dictionary<int, NStageData> stage_datas = NDataManager.sm_Instance.DATA_STAGE_MAP;
			foreach(KeyValuePair<int, NStageData> iter in stage_datas)
			{
				if(iter.Value == null)
					continue;
				if(iter.Value.m_RewardData == null)
					continue;
					
				//< 스테이지 게임 모드 적용
				switch(iter.Value.m_GameMode)
				{
				// Only these two modes are kept; every other game mode is skipped.
				case NGameMode.Adventure:
				case NGameMode.CrystalDungeon:
					break;
				default:
					continue;
				}
				
				// A stage whose world has no data is kept; only a world marked locked excludes its
				// stages.
				NWorldData world_data = NDataManager.sm_Instance.FindWorldDataMap((int)iter.Value.m_World);
				if(world_data != null)
				{
					//< 잠김 스테이지 제거
					if(world_data.m_LockWorkd == true)
						continue;
				}
				
				//< 크리스탈 던전은 이지와 에픽 난이도 제외
				if(iter.Value.m_GameMode == NGameMode.CrystalDungeon)
				{
					// Crystal dungeon stages remain only at difficulties other than Easy and Epic.
					if(	iter.Value.m_LevelOfDifficulty == NLevelOfDifficulty.Easy ||
					   	iter.Value.m_LevelOfDifficulty == NLevelOfDifficulty.Epic)
					{
						continue;
					}
				}
	
				NRewardData.RewardInfo[] reward_info = iter.Value.m_RewardData.GetRewards(find_way, check_reposit);
				if(reward_info == null)
					continue;
	
				// A stage qualifies when any of its filtered rewards has the requested index; the
				// position itself is not used.
				int find_index = Array.FindIndex<NRewardData.RewardInfo>(reward_info, s=> s.index == index);
				if(find_index < 0)
					continue;
	
				find_stages.Add(iter.Value);
			}
		}
		
		if(find_stages.Count <= 0)
		{
			// Only ItemInven and CardInven get a message; any other inventory returns false with
			// an empty message.
			if(reposit == NRewardReposit.ItemInven)
			{
				message = NUtil.Localize("Message_Collection_Item_TakePointErr");
			}
			else if(reposit == NRewardReposit.CardInven)
			{
				message = NUtil.Localize("Message_Collection_Card_TakePointErr");
			}
			return false;
		}
		
		//< sort
		find_stages.Sort((s1, s2) => 
		{
			// A null entry compares equal to everything; UpdateGui skips nulls anyway.
			if(s1 != null && s2 != null)
			{
				//< 시도해볼수 있는가?
				{
					bool t_try = IsTryStage(s1);
					bool r_try = IsTryStage(s2);

					if (t_try == true && r_try == false)
					{						
						return -1;
					}
					else if (t_try == false && r_try == true)
					{						
						return 1;
					}
				}
					

				//< 게임 모드
				if(s1.m_GameMode == s2.m_GameMode)
				{
					//< 크리스탈 던전은 같은 챕터일 때만 난이도 비교
					if(s1.m_GameMode != NGameMode.CrystalDungeon || s1.m_Chapter == s2.m_Chapter)
					{
						//< 이지, 노멀, 익스트림
						if(s1.m_LevelOfDifficulty < s2.m_LevelOfDifficulty)
						{
							return -1;
						}
						else if(s1.m_LevelOfDifficulty > s2.m_LevelOfDifficulty)
						{
							return 1;
						}
					}
					
					//< 챕터순
					if(s1.m_Chapter < s2.m_Chapter)
					{
						return -1;
					}
					else if(s1.m_Chapter > s2.m_Chapter)
					{
						return 1;
					}
					//< 슬롯
					if(s1.m_Slot < s2.m_Slot)
					{
						return -1;
					}
					else if(s1.m_Slot > s2.m_Slot)
					{
						return 1;
					}
				}
				else
				{
					//< 크리스탈 던전은 뒤로
					if(s1.m_GameMode == NGameMode.Adventure && s2.m_GameMode == NGameMode.CrystalDungeon)
					{
						//< 크리스탈 던전의 노말, 익스트림 부터 검사
						if(s1.m_LevelOfDifficulty < NLevelOfDifficulty.Epic)
						{
							return -1;
						}

						if(s1.m_Chapter < s2.m_Chapter)
						{
							return -1;
						}
						else if(s1.m_Chapter > s2.m_Chapter)
						{
							return 1;
						}

						return -1;
					}
					else if(s1.m_GameMode == NGameMode.CrystalDungeon && s2.m_GameMode == NGameMode.Adventure)
					{
						//< 크리스탈 던전의 노말, 익스트림 부터 검사
						if(s2.m_LevelOfDifficulty < NLevelOfDifficulty.Epic)
						{
							return 1;
						}
							
						if(s1.m_Chapter < s2.m_Chapter)
						{
							return -1;
						}
						else if(s1.m_Chapter > s2.m_Chapter)
						{
							return 1;
						}
						
						return 1;
					}
					
				}
				
				//< 스테이지 번호
				if(s1.m_StageIndex < s2.m_StageIndex)
				{
					return -1;
				}
				else if(s1.m_StageIndex > s2.m_StageIndex)
				{
					return 1;
				}
			}
			
			return 0;
		});
		
		//< Create Dlg
		GameObject dlg_obj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NCollectDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if(dlg_obj != null)
		{
			sm_Instance = dlg_obj.GetComponent<NCollectDlg>();
			if(sm_Instance != null)
			{
				// The title is chosen by reposit == ItemInven; any other inventory shows the card
				// title.
				sm_Instance.UpdateGui(find_stages.ToArray(), (reposit == NRewardReposit.ItemInven));
			}
		}
			
		return true;
	}
	#endregion

	//< 시도해볼수 있는가?
	static bool IsTryStage(NStageData data)
	{
		// Adventure stages are reachable up to one past the stored adventure depth, so depth 12
		// allows stage index 13 but not 14. For a crystal stage the lookup uses its chapter, the
		// fixed 9 and Epic, and the stage is reachable once the depth reaches that stage's index;
		// no match means false.
		bool re_val = false;
		if(data != null)
		{
			int last_depth = 0;
			// Without NUserInstance the depth stays 0, so only adventure stages with an index of 1
			// or less count as reachable.
			if(NUserInstance.sm_Instance != null)
			{
				last_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			}
			
			//< 스테이지 게임 모드 적용
			switch(data.m_GameMode)
			{
			case NGameMode.Adventure:
				re_val = data.m_StageIndex <= last_depth+1;
			break;
				
			case NGameMode.CrystalDungeon:
				{
					NStageData data2 = null;
					if(NDataManager.sm_Instance != null)
					{
						data2 = NDataManager.sm_Instance.FindStageData((int)data.m_Chapter,9,NLevelOfDifficulty.Epic);
					}
					
					re_val = (data2 != null) ? last_depth >= (int)data2.m_StageIndex : false;
				}
			break;
			// Any other game mode is never reachable.
			default:{}break;
			}
		}
		
		return re_val;
	}
	
	protected void Awake()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public static void Close()
	{
		// When no dialog is open this only clears the reference.
		if(sm_Instance != null)
		{
			GameObject.Destroy(sm_Instance.gameObject);
		}
		sm_Instance = null;
	}

	public void UpdateGui(NStageData[] find_stages, bool IsItem)
	{
		//< 제목 갱신
		if(m_TitleLabel != null)
		{
			m_TitleLabel.text = NUtil.Localize(IsItem ? "Message_Collection_Item": "Message_Collection_Card");
		}

		NCollectStageObjGui target_gui = null;
		//< 그리드 갱신
		if(m_Grid != null && m_UnActivePool != null)
		{
			// Current grid rows return to the pool first, so rows from an earlier fill are reused
			// and not kept alongside the new ones.
			NGuiBase.UnActiveChildAll(m_UnActivePool, m_Grid.transform);

			if(m_Prefab != null && find_stages != null)
			{				
				foreach(NStageData iter in find_stages)
				{
					if(iter == null)
						continue;
						
					NCollectStageObjGui collect_stage_obj = null;

					// A row is taken from m_UnActivePool with m_Prefab as the template, then moved
					// onto the grid below.
					GameObject child_obj = NGuiBase.GetUnActiveChild<NCollectStageObjGui>(m_UnActivePool, m_Prefab);
					if(child_obj != null)
					{
						collect_stage_obj = child_obj.GetComponent<NCollectStageObjGui>();
						child_obj.SetActive(true);						
						child_obj.transform.parent = m_Grid.transform;
						// After reparenting, NGUI is told the parent changed so the row's widgets
						// bind to the new panel.
						NGUITools.MarkParentAsChanged(child_obj);
					}

					if(collect_stage_obj != null)
					{
						collect_stage_obj.UpdateGui(iter);

						// Rows follow the sorted order, so this keeps the first reachable stage,
						// the top one in the list.
						if(target_gui == null)
						{
							//< 시도해볼수 있는가?
							if(IsTryStage(iter) == true)
							{
								target_gui = collect_stage_obj;
							}
						}
					}
				}
			}
			
			// Layout runs once after all rows are added, and the scroll view is then reset to its
			// start.
			m_Grid.Reposition();
		}

		if(m_ScrollView != null)
		{
			m_ScrollView.ResetPosition();
		}
		
		// Manual choices survive a refill; a null target leaves the marker hidden.
		if(m_LastSelect == null)
		{
			SelectedStage(target_gui);
		}
	}

	public void SelectedStage(NCollectStageObjGui gui)
	{
		// The marker takes the row's transform with zero offset, identity rotation and unit scale
		// so it overlays the row exactly.
		m_LastSelect = gui;
		if(m_LastSelect != null)
		{
			m_SelectedMark.transform.parent = m_LastSelect.transform;
			m_SelectedMark.transform.localPosition = Vector3.zero;
			m_SelectedMark.transform.localRotation = Quaternion.identity;
			m_SelectedMark.transform.localScale = Vector3.one;
		}

		if(m_SelectedMark != null)
		{
			m_SelectedMark.SetActive(m_LastSelect != null);
		}
	}

	//< 아이템 모으기 하러 가기
	public void OnClick_Move()
	{
		// Both this check and the reachability check below show the same notice and leave the
		// dialog open.
		if(m_LastSelect == null || m_LastSelect.m_StageData == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("DoNotFindCollectPlace"), null, string.Empty);
			return;
		}
			
		NStageData stage_data = m_LastSelect.m_StageData;
			
		//< 해당 스테이지 이동
		bool isTry = IsTryStage(stage_data);
		if(isTry == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("DoNotFindCollectPlace"), null, string.Empty);
			return; 			//< isTry 체크
		}
		
		// Crystal stages always aim at Epic; adventure difficulty is clamped to the Easy..Epic
		// range. The world is always World1.
		int next_level_of_diff = stage_data.m_GameMode == NGameMode.CrystalDungeon ? (int)NLevelOfDifficulty.Epic : Mathf.Clamp((int)stage_data.m_LevelOfDifficulty,(int)NLevelOfDifficulty.Easy,(int)NLevelOfDifficulty.Epic);
		int next_advworld = (int)NAdvStageDepth.World1;
		int next_chapter = (int)stage_data.m_Chapter;
			
		// Three routes: outside the adventure scene the target is stored and a scene change
		// requested; in the scene with the same difficulty, world and chapter the start dialogs
		// are used directly; otherwise the root gui changes chapter.
		if(NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Aventure)
		{
			NUserInstance.sm_Instance.LastLevelOfDifficulty = next_level_of_diff;
			NUserInstance.sm_Instance.LastAdvWorld = next_advworld;
			NUserInstance.sm_Instance.LastChapter = (int)stage_data.m_Chapter;
						
			//< 스테이지 이동 요청이 있다면!
			NUserInstance.sm_Instance.CollectMoveStageData = stage_data;
			NUserInstance.sm_Instance.CollectMoveStage = true;
			if(NSession.sm_Session != null)
			{
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_ByGui;
			}
			
			if(NManagerBase.sm_BaseInstance != null)
			{
				NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Aventure);
			}
		}
		else if(next_level_of_diff == NUserInstance.sm_Instance.LastLevelOfDifficulty &&
		        next_advworld == NUserInstance.sm_Instance.LastAdvWorld &&
		        next_chapter == NUserInstance.sm_Instance.LastChapter)
		{
			//< 같은 챕터라면 바로 스테이지 창을 연다
			if(NAdventureManager.sm_Instance != null)
			{
				// For an Adventure stage the crystal dialog is closed. An open start dialog gets
				// the stage as TryStageData and refreshes; otherwise one is opened by chapter and
				// slot.
				if(stage_data.m_GameMode == NGameMode.Adventure)
				{
					if(NStartCrystalDungeonDlg.sm_Instance != null)
					{
						NStartCrystalDungeonDlg.sm_Instance.OnClick_Close();
					}

					if(NStartAdventureGameDlg.sm_Instance != null)
					{
						if(NStageInstance.sm_Instance != null)
						{
							NStageInstance.sm_Instance.TryGameData.TryStageData = stage_data;
						}
						NStartAdventureGameDlg.sm_Instance.UpdateGui();
					}
					else
					{
						NAdventureManager.sm_Instance.OpenStartAdventureGameDlg((int)stage_data.m_Chapter, (int)stage_data.m_Slot);
					}
				}
				else if(stage_data.m_GameMode == NGameMode.CrystalDungeon)
				{
					// The crystal case mirrors the adventure one: it sets the chapter and
					// difficulty toggle on an open dialog, or opens one with the same fixed 9 used
					// in IsTryStage.
					if(NStartAdventureGameDlg.sm_Instance != null)
					{
						NStartAdventureGameDlg.sm_Instance.OnClick_Close();
					}

					if(NStartCrystalDungeonDlg.sm_Instance != null)
					{
						if(NStageInstance.sm_Instance != null)
						{
							NStageInstance.sm_Instance.TryCrystalChapter = next_chapter;
						}
						NStartCrystalDungeonDlg.sm_Instance.SetToggle_CrystalStep((int)stage_data.m_LevelOfDifficulty);
					}
					else
					{
						NAdventureManager.sm_Instance.OpenCrystalDungeonDlg((int)stage_data.m_Chapter, 9, (int)stage_data.m_LevelOfDifficulty);
					}
				}
			}
		}
		else
		{			
			NSceneAdventureRootGui root_gui = NSceneAdventureRootGui.sm_Instance;	//< 열려있던 오픈창은 리셋
			if(root_gui != null)
			{
				if(NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui != null)
				{
					NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui.OnClick_Close();
				}
				
				if(NStartAdventureGameDlg.sm_Instance != null)
				{
					NStartAdventureGameDlg.sm_Instance.OnClick_Close();
				}
				
				// The flag is set before ChangeWorldChapter so that call runs with the move marked
				// as coming from this dialog.
				root_gui.MoveFromCollect = true;
				root_gui.ChangeWorldChapter((NLevelOfDifficulty)next_level_of_diff,(NAdvStageDepth)next_advworld,next_chapter,(int)stage_data.m_StageIndex,false);
			}
		}
		
		// Reached after every route; only the early returns above keep the dialog open.
		OnClick_Close();
	}
}
