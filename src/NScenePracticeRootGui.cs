/*
 * Handles the practice scene's HUD buttons: open the enemy pick dialog, reset the current
 * practice, and start a team battle. Each of these three buttons is refused while any unit on
 * either side has a positive AI lock time, which the code treats as an ultimate skill in progress.
 * Reset and team battle clear play time and both damage totals, then hand off to the practice
 * manager's SpawnInitCo to respawn both decks. Team battle first refills the session's selected
 * card list from the enemy deck.
 */
using System.Collections.Generic;
using UnityEngine;

public class NScenePracticeRootGui : NSceneGameRootGui
{  

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Scans the player deck first and checks the enemy deck only when nothing was found there; the
	/// first unit with LockAiTime above zero makes it return true.
	/// </summary>
	bool IsUltimateSkill()
	{
		bool find = false;

		if(NDeckManager.sm_Instance != null)
		{
			foreach(NPlayerStateInfo item in NDeckManager.sm_Instance.m_PlayerList)
			{
				if(item.m_Player.m_Ai.LockAiTime > 0)
				{
					find = true;
					break;
				}
			}
		}

		if(!find && NEnemyManager.sm_Instance != null)
		{
			foreach(NPlayerStateInfo item in NEnemyManager.sm_Instance.m_PlayerList)
			{
				if(item.m_Player.m_Ai.LockAiTime > 0)
				{
					find = true;
					break;
				}
			}
		}

		return find;
	}

	//연습 타겟 픽터 팝업 버튼
	public void OnClick_OpenPracticeTaget()
	{
		if (IsUltimateSkill())
		{
			if (NGameManager.sm_GameManager)
			{
				NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Message_Pratice_Doing_UltimateSkill"));
			}
			return;
		}

		if ((NSceneGameRootGui.sm_Instance != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical.value == true))
		{
			NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
			
		}

		// Any pending skill is cancelled before the pick dialog opens.
		if (NGameManager.sm_GameManager)
			NGameManager.sm_GameManager.CancelSkill();

		if (NPracticeManager.sm_Instance != null)
		{
			NPracticeManager.sm_Instance.OpenPracticeTagetPickDlg();
		}
	}


	//초기화 및 재시작 
	public void OnClick_InitPractical()
	{
		if (IsUltimateSkill())
		{
			if (NGameManager.sm_GameManager)
			{
				NGameManager.sm_GameManager.AddGameLog("궁극기 사용중 입니다.");
			}
			return;
		}

		if ((NSceneGameRootGui.sm_Instance != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical.value == true))
		{
			NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;

		}

		//게임 진행 중 라운드가 지난거 였다면 
		if (NGameManager.sm_GameManager)
		{
			NGameManager.sm_GameManager.CancelSkill();
			NGameManager.sm_GameManager.m_fPlayTime = 0;
			NGameManager.sm_GameManager.ShowStageProb(true);
		}

		if (NDeckManager.sm_Instance != null)
		{
			NDeckManager.sm_Instance.DeckTotalDamage = 0;
		}

		if (NEnemyManager.sm_Instance != null)
		{
			NEnemyManager.sm_Instance.DeckTotalDamage = 0;
		}

		// Reset clears every child of the cinematic spawn root before respawning, while team
		// battle does not.
		if (NCineConfig.sm_Instance != null)
		{
			GameObject SpawnRoot = NCineConfig.sm_Instance.m_SpawnRoot;
			if (SpawnRoot != null)
			{
				NGUITools.DestroyChildren(SpawnRoot.transform);
			}
		}
		
		if (NPracticeManager.sm_Instance != null)
		{
			NPracticeManager.sm_Instance.StartCoroutine(NPracticeManager.sm_Instance.SpawnInitCo());
		}
	}


	// 팀 배틀 진행 
	public void OnClick_TeamMath()
	{
		if (IsUltimateSkill())
		{
			if (NGameManager.sm_GameManager)
			{
				NGameManager.sm_GameManager.AddGameLog("궁극기 사용중 입니다.");
			}
			return;
		}

		if ((NSceneGameRootGui.sm_Instance != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical.value == true))
		{
			NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;

		}

		//게임 진행 중 라운드가 지난거 였다면 
		if (NGameManager.sm_GameManager)
		{
			NGameManager.sm_GameManager.CancelSkill();
			NGameManager.sm_GameManager.m_fPlayTime = 0;
			NGameManager.sm_GameManager.ShowStageProb(true);
		}

		if (NDeckManager.sm_Instance != null)
		{
			NDeckManager.sm_Instance.DeckTotalDamage = 0;
		}

		if (NEnemyManager.sm_Instance != null)
		{
			NEnemyManager.sm_Instance.DeckTotalDamage = 0;
		}


		//플레이어 셋팅 
		NTroopsNo CurSelectedTroopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(TroopType.Troop_Base);
		// The session's selected card list is cleared in place and then refilled from the enemy
		// deck.
		List<NCardInstance> clearPlayerList = NSession.sm_Session.m_SelectCardInstList;
		
		//플레이어 클리어 
		clearPlayerList.Clear();

		//적 카드 인스턴스 리스트
		List<NCardInstance> pTestCardInstList = NPracticeManager.sm_Instance.EnemyDeckList;

		//적 카드 셋팅
		for (int i = 0; i < pTestCardInstList.Count; i++)
		{
			// An enemy card is skipped when an entry with the same card data was already added, so
			// a card listed twice is added once.
			bool exist = false;
			foreach (NCardInstance inst in clearPlayerList)
			{
				if (inst.CardData == pTestCardInstList[i].CardData)
				{
					//이미 적 카드셋에 존재 함으로 설정 안함
					exist = true;
					break;
				}
			}

			if (exist == false)
			{
				//덱이 실제 아군 인벤이기 때문에 변화를 주면 안된다. 
				//PlayerSel List와 EnemySel List를 복사해서 사용해야 한다.
				//조건과 상관없이 최종 전투에 사용될 카드셋에 넣어준다. 
				byte oriSlotPos = pTestCardInstList[i].GetDeckSlotPos(TroopType.Troop_Base, CurSelectedTroopsNo);
				// Each added entry is a new instance built from the enemy one and keeps its
				// base-troop slot position for the selected troop number, so the enemy list itself
				// is left unchanged.
				NCardInstance pVCardInstance = new NCardInstance(pTestCardInstList[i]);
				pVCardInstance.SetDeckSlotPos(TroopType.Troop_Base, CurSelectedTroopsNo, oriSlotPos);
				clearPlayerList.Add(pVCardInstance);
			}
		}

		if (NPracticeManager.sm_Instance != null)
		{
			NPracticeManager.sm_Instance.StartCoroutine(NPracticeManager.sm_Instance.SpawnInitCo());
		}

	}

	/// <summary>
	/// Loads the deck ability dialog from its practice bundle path only when none is open, so
	/// repeated clicks do not stack it.
	/// </summary>
	public override void OnClick_OpenAbilityInfo()
	{
		if (NPanelDeckAbilityGuiDlg.sm_Instance == null)
		{
			NPracticeManager.sm_Instance.PushDialog("bundle/gui/practice/NPanelDeckAbilityGuiDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
}
