using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Practice battle manager. The enemy squad is held as card instances in EnemyDeckList, and both
/// sides are respawned through SpawnInitCo on start, restart or squad swap.
/// </summary>
public class NPracticeManager : NRealTurnGameManager
{
	//필드덱 스폰 타겟
	public GameObject		m_PracticeTargetPickPreFab;
	public static NPracticeManager sm_Instance = null;

	//연습 구성 팀 정보 
	protected List<NCardInstance> m_EnemyDeckList = null;
	public List<NCardInstance> EnemyDeckList
	{
		get { return m_EnemyDeckList; }
	}


	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;

		m_EnemyDeckList = new List<NCardInstance>();
	}

	//연습에서는 적 팀을 플레이어로 구성한 뒤 배틀에서 조종 불가능하게 조작한다. 
	protected override void Start()
	{
		SetCurrentStage(NSceneStage.SceneStage_GameView);

		base.Start();

		if (NSession.sm_Session != null && NSession.sm_Session.m_SelectCardInstList != null)
		{
			for (int i = 0; i < NSession.sm_Session.m_SelectCardInstList.Count; i++)
			{
				NCardInstance curNCardInstance = NSession.sm_Session.m_SelectCardInstList[i];
				if (curNCardInstance != null)
				{
					// Work on a copy so the real inventory card's deck slot is never changed.
					NCardInstance pVCardInstance = new NCardInstance(curNCardInstance);
					//인벤이 실제 아군 인벤이기 때문에 덱에 변화를 주면 안된다. 
					if (pVCardInstance.GetDeckSlotPos(TroopType.Troop_Base, NCardTroopInven.sm_Instance.SelectedTroopsNo) == 0)
					{
						// Unslotted cards get slot i + 1, so slots are 1-based and follow list
						// order. For example, the third selected card gets slot 3.
						pVCardInstance.SetDeckSlotPos(TroopType.Troop_Base, NCardTroopInven.sm_Instance.SelectedTroopsNo, (byte)(i + 1));
					}

					m_EnemyDeckList.Add(pVCardInstance);
				}
			}	
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	protected override void SetCurrentStage(NSceneStage curStage)
	{
		// The plain game stage is ignored, so practice never switches into it through this path.
		if (curStage == NSceneStage.SceneStage_Game) //이 함수를 통해서 왔다 갔다 하는건 태클임 
			return;

		if(NSession.sm_Session != null )
		{
			// The previous stage is kept in ToSceneStage before the new one is pushed, so this
			// order matters.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = curStage;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);	
		}
	}


	//연습 타겟 팝업 다이얼로그를 연다.
	public virtual void OpenPracticeTagetPickDlg()
	{
		//스폰 타겟 픽 다이얼로그를 연다.
		if(m_PracticeTargetPickPreFab != null)
		{
			PushDialog(m_PracticeTargetPickPreFab);
		}
	}

	//필드덱 소환 루틴 
	public IEnumerator SpawnInitCo()
	{
		// Collects every live hero of both sides as camera chase targets.
		List<GameObject> chaseList = new List<GameObject>();

		NLoadingBlockGui.OpenLoadingBlockGui(NUtil.Localize("Loading_Block_SpawnDeck"), 2);
		yield return null;

		//로딩 바 설정 
		if (sm_Instance != null && sm_Instance.EnemyDeckList != null
			&& NSession.sm_Session != null && NSession.sm_Session.m_SelectCardInstList != null)
		{
			// The slider maximum is player count plus enemy count. For example, 5 + 3 gives 8.
			NLoadingBlockGui.SetSliderMax(NSession.sm_Session.m_SelectCardInstList.Count + sm_Instance.EnemyDeckList.Count);
		}

		///////////////////////////////////////////////////////////////////////  Player   ///////////////////////////////////////////////////////////////////////////////////////////
		if (NDeckManager.sm_Instance != null)
		{
			// 새로운 덱 갱신전 기존 버프는 삭제 
			List<NPlayerStateInfo>	userList = new List<NPlayerStateInfo>();
			// Iterate over a copy so clearing buffs cannot disturb the manager's list while it is
			// being walked.
			userList.AddRange(NDeckManager.sm_Instance.m_PlayerList);
			
			foreach (NPlayerStateInfo playerState in userList)
			{
				if (playerState == null || playerState.m_Death || playerState.m_Player == null)
					continue;
				
				playerState.m_Player.m_Ability.ClearBuffInstALL();
				// Clearing only marks buffs for removal. Flushing applies it before the deck is
				// respawned.
				playerState.m_Player.m_Ability.FlushBuffInst();
			}
			
			userList = null;
			
			//덱 게이지 없을 시 파괴 
			NDeckManager.sm_Instance.DestroyDeckGauge();

			//연출 비활성인 상태의 필드 덱 소환 
			yield return NDeckManager.sm_Instance.StartCoroutine(NDeckManager.sm_Instance.SpawnGameViewCo());
			
			//덱 게이지 갱신 
			NDeckManager.sm_Instance.CreateDeckGauge(true);

			//연출 카메라 대상에 아군 덱 추가
			foreach (NPlayerStateInfo playerState in NDeckManager.sm_Instance.m_PlayerList)
			{
				if (playerState == null || playerState.m_Death || playerState.m_Player == null)
					continue;

				playerState.m_Player.m_SkillInven.ResetSkillCool();
				chaseList.Add(playerState.m_Player.gameObject);
			}			
			NDeckManager.sm_Instance.SetDeckEmotion(false);		//연습은 적을 AI뿐만 아니라 Manual 조종 또한 할 수 있기 떄문에 이벤트 트리거 활성 
		}
		
		yield return null;


		///////////////////////////////////////////////////////////////////////  Enemy   ///////////////////////////////////////////////////////////////////////////////////////////
		if (NEnemyManager.sm_Instance != null)
		{
			// 새로운 덱 갱신전 기존 버프는 삭제 
			List<NPlayerStateInfo>	userList = new List<NPlayerStateInfo>();
			userList.AddRange(NEnemyManager.sm_Instance.m_PlayerList);
			
			foreach (NPlayerStateInfo playerState in userList)
			{
				if (playerState == null || playerState.m_Death || playerState.m_Player == null)
					continue;
				
				playerState.m_Player.m_Ability.ClearBuffInstALL();
				playerState.m_Player.m_Ability.FlushBuffInst();
			}
			
			userList = null;
			
			//덱 게이지 없을 시 파괴 
			NEnemyManager.sm_Instance.DestroyDeckGauge();

			//연출 비활성인 상태의 필드 덱 소환 
			yield return NEnemyManager.sm_Instance.StartCoroutine(NEnemyManager.sm_Instance.SpawnGameViewWave());

			//덱 게이지 갱신 
			NEnemyManager.sm_Instance.CreateDeckGauge(true);

			//연출 카메라 대상에 적 덱 추가
			foreach (NPlayerStateInfo playerState in NEnemyManager.sm_Instance.m_PlayerList)
			{
				if (playerState == null || playerState.m_Death || playerState.m_Player == null)
					continue;

				NBattleBehaviourAi battleAi = playerState.m_Player.m_Ai as NBattleBehaviourAi;
				if(battleAi!= null)
				{
					// Enemy AI skill delays are randomised to 3–5 s and ultimate delays to 5–8 s.
					battleAi.UseSkillWaitTime = Random.Range(3.0f, 5.0f);
					battleAi.UseUltiWaitTime = Random.Range(5.0f,8.0f);
				}
				
				playerState.m_Player.m_SkillInven.ResetSkillCool();
				chaseList.Add(playerState.m_Player.gameObject);
			}
			NEnemyManager.sm_Instance.SetDeckEmotion(false);		//연습은 적을 AI뿐만 아니라 Manual 조종 또한 할 수 있기 떄문에 이벤트 트리거 활성 
		}

		// The loading block closes only after both sides are spawned, even if a manager is null.
		NLoadingBlockGui.CloseLoadingBlockGui();
		
		//결정된 연출 카메라 타겟 설정 
		if (m_MainCamera != null)
		{
			m_MainCamera.SetChaseList(chaseList);
		}

		//스킬창 상태바 갱신 
		if (NSceneGameRootGui.sm_Instance != null)
		{
			NSceneGameRootGui.sm_Instance.InitDeckInfoGuiAllPlayer();
		}

		//다시 시작업이니까 시작
		if(sm_RtInstance != null)
		{
			// The turn queue is cleared before BattleBegin so stale turns from the previous round
			// never run.
			sm_RtInstance.ClearTurnQueue();
			sm_RtInstance.SetGameState(NGameState.NGameState_BattleBegin);
		}
	}

	/// <summary>
	/// A waitTime of zero or less starts the spawn immediately.
	/// </summary>
	public IEnumerator SpawnEnemyCo(float waitTime)
	{
		if (waitTime > 0)
			yield return new WaitForSeconds(waitTime);

		yield return StartCoroutine(SpawnInitCo());
	}
}
