/*
 * Runs the enhancement presentation scene. On start it records the enhance-present stage in the
 * session's stage history and plays cutscene 0. BuildPlayers sets up the owner model from the
 * session's selected card GUID and each material model from the session's selected card list,
 * paired by index. SetNextEffect is a coroutine that runs once per material index: it plays that
 * material's effect and then the owner's effect. ChangeToPreStage calls Withdraw on every selected
 * material before it pops the previous stage and loads it. The static sm_Instance is set in Awake
 * and cleared in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class NEnhancePresentManager : NManagerBase
{
	public static NEnhancePresentManager sm_Instance = null;

	public NPlayer m_MainPlayer;                    // 강화할 플레이어 주인. 이미 1명은 자동 생성되어 있다. 
    public NPlayer[] m_MatPlayers;                  // 재료의 캐릭터. 이미 8명은 자동 생성되어 있다.
    public float m_MatPlayersRadius;                 // 재료 캐릭터들이 데모를 위해 원형으로 모인 상태에서 원의 중심에서 각 캐릭터까지의 거리
    public float m_DirectDelayTime = 0.5f;           // 재료 연출 이후 강화 캐릭터의 연출이 시작할 때까지 걸리는 딜레이. (캐릭터에 따라서 조정 요망) (normal: 0.5)
	public GameObject m_DirectMat;                  // 강화할 재료에 대한 연출
	public GameObject m_DirectOwner;                // 강화할 주인에 대한 연출

    public CinemaDirector.Cutscene[] m_CutScenes;   // 각 스킬에 대한 연출 등
    public NMainCamera m_MainCamera;
	public GameObject m_CamPosFrom;
	public GameObject m_CamPosTo;
	public GameObject m_CamTarFrom;
	public GameObject m_CamTarTo;
	
	//----------------------------------------------------------------------------------------------
	protected override void Awake()
    {
        base.Awake();
		sm_Instance = this;
    }
	//----------------------------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();
		
		// 다이얼로그 디테일 정보 보기 위해 스테이지이력 넣어 둠
		if( NSession.sm_Session ) {
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_EnhancePresent;
			NSession.sm_Session.PushSceneStage( NSession.sm_Session.CurrentStage );
		}

		// PlayCinema does nothing if the cutscene array is missing, too short or has an empty slot
		// at that index.
		PlayCinema(0);
	}
	//----------------------------------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}
	
	//----------------------------------------------------------------------------------------------
	public bool BuildPlayers()
	{
        // 플레이어 1 (팀1 강화 주인)
        if (m_MainPlayer != null)
        {
            // The owner is found by the session's selected card GUID. If it is not found, the
            // owner model stays unbuilt, but the materials are still built.
            NCardInstance inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
            if (inst != null)
            {
				m_MainPlayer.BuildPlayer(inst);
				// After BuildPlayer, HP and mana are filled to the totals that the ability
				// reports.
				m_MainPlayer.m_Ability.Hp = m_MainPlayer.m_Ability.GetTotalLifeMax();
				m_MainPlayer.m_Ability.Mana = m_MainPlayer.m_Ability.GetTotalManaMax();
				if (m_MainPlayer.m_Ai != null)
				{
					m_MainPlayer.m_Ai.AniState_Stand(1);
					m_MainPlayer.m_Ai.PlayAniState("idlestand"); 
				}
            }
        }

        // False comes back only when the material array is unset, and by then the owner has
        // already been built.
        if (m_MatPlayers == null)   return false;

        // 플레이어 2 (팀1 재료)
        int nCount = 0;
        int nMatCount = NSession.sm_Session.m_SelectCardInstList.Count;
		for(int i = 0; i < m_MatPlayers.Length; i++ )
		{
            if (m_MatPlayers[i] == null)    continue;

            // Slot i shows list entry i, and slots past the list's count are hidden. For example,
            // 3 materials and 8 slots leave slots 0–2 active and slots 3–7 inactive.
            bool bActive = (i < nMatCount);
            m_MatPlayers[i].gameObject.SetActive(bActive);
            if (bActive == false)   continue;
            // A null list entry leaves its slot active but unbuilt.
            if (NSession.sm_Session.m_SelectCardInstList[i] == null)    continue;

            m_MatPlayers[i].BuildPlayer(NSession.sm_Session.m_SelectCardInstList[i]);
			m_MatPlayers[i].m_Ability.Hp = m_MatPlayers[i].m_Ability.GetTotalLifeMax();
			m_MatPlayers[i].m_Ability.Mana = m_MatPlayers[i].m_Ability.GetTotalManaMax();
			if (m_MatPlayers[i].m_Ai != null)
			{
				m_MatPlayers[i].m_Ai.AniState_Stand(1);
				m_MatPlayers[i].m_Ai.PlayAniState("idlestand"); 
			}

            nCount++;
		}

		return true;
	}
	//----------------------------------------------------------------------------------------------
	public System.Collections.IEnumerator SetNextEffect( int index )
	{
        int nMatCount = NSession.sm_Session.m_SelectCardInstList.Count;
        // An index at or past the material count ends the coroutine at once, with no wait.
        if (index >= nMatCount) yield break;

        // 재료의 연출
        if (m_MatPlayers[index] != null && m_MatPlayers[index].m_CineHandle != null && m_DirectMat != null)
        {
            GameObject gobMatDirect = m_MatPlayers[index].m_CineHandle.PlayCine(m_DirectMat);
            // The spawned effect is shifted by the character's view position, so it plays where
            // that material stands.
            gobMatDirect.transform.position += m_MatPlayers[index].GetViewPosition();
            m_MatPlayers[index].SetFlash(new Color(5f, 2.5f, 2.5f), 0.2f);
			m_MatPlayers[index].SetFadeModel(true, 0.5f);
        }
		
		// The wait is 0.1 s plus the owner cutscene's Duration when one is found. For example, a 2
		// s cutscene gives a 2.1 s wait before the coroutine finishes.
		float waitDuration = 0.1f;
		
        // 강화 주인의 연출
        if (m_MainPlayer != null && m_MainPlayer.m_CineHandle != null && m_DirectOwner != null)
		{
			GameObject gobMainDirect = m_MainPlayer.m_CineHandle.PlayCine( m_DirectOwner );
			if( gobMainDirect != null ) {
				gobMainDirect.transform.position += m_MainPlayer.GetViewPosition();

				CinemaDirector.Cutscene cutscene = gobMainDirect.GetComponent<CinemaDirector.Cutscene>();
				if( cutscene != null ) {
					waitDuration += cutscene.Duration;
				}
			}
		}

		// Died 영역 방지 딜레이를 걸어줌
		yield return new WaitForSeconds( waitDuration );
	}
	//----------------------------------------------------------------------------------------------
	public void PlayCinema( int index = 0 )
	{
		if (m_CutScenes != null && m_CutScenes.Length > index && m_CutScenes[index] != null)
		{
			m_CutScenes[index].Play();
		}
	}
    //----------------------------------------------------------------------------------------------
    public void ChangeToPreStage()
	{
		// 스크린이 이동중일때 못 들어가게
		if( IsScreenFadePresent() ) return;

		// Withdraw runs on every material before the stage changes, while the session list is
		// still filled.
		Process_RemoveMatCard();		// 올려진 재료 다시 덱 인벤토리로 넣어줌

		// The popped history entry becomes the destination that LoadToSceneStage loads.
		NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}
    //-----------------------------------------------------------------------------------------
    void Process_RemoveMatCard()
    {
        // 올려진 재료 다시 덱 인벤토리로 넣어줌
        foreach (NCardInstance inst in NSession.sm_Session.m_SelectCardInstList)
        {
            // Null entries are skipped, and Withdraw is keyed by each material's card GUID.
            if (inst == null)    continue;
            NCardTroopInven.sm_Instance.TroopDic.Withdraw(inst.CardGuid);
        }
    }
}
