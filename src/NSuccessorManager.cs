/*
 * Runs the hero successor enhancement scene. On start it records the previous scene stage, builds
 * the target hero's display model and clears the material slots. It also checks which material
 * cards may be added to the session's selection list and prices the enhancement in gold. When an
 * enhancement is run, StartEnhancePresent starts a state machine in Update that steps through
 * Start, Gui, Wait and End once for each material, playing effects with short timed waits. When
 * the materials run out, EndEnhancePresent resets the scene, and a result coroutine shows the
 * outcome and may leave the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CinemaDirector;
using UnityEngine;

public class NSuccessorManager : NHeroDirectionManager
{
	public static NSuccessorManager sm_Instance = null;

	public enum EnhanceStep : int
	{
		None = 0,
		Start = 1,
		Gui = 2,
		Wait = 3,
		End = 4,
	}

	/// <summary>
	/// Current presentation step; None means no presentation is running and Update skips the state
	/// machine.
	/// </summary>
	private EnhanceStep Step { get; set; }

	/// <summary>
	/// True while the current step waits for EffectWaitTime to run out; the step only moves on once
	/// this is set and the time has passed.
	/// </summary>
	private bool StepFalg { get; set; }

	/// <summary>
	/// Index of the material being presented; it goes up by one at each End step.
	/// </summary>
	private int EffectStartIndex { get; set; }

	// 시간 체크
	private float EffectWaitTime { get; set; }
	/// <summary>
	/// Wait after the Gui step before moving to Wait; EffectWaitWaitTime is the pause after that
	/// before the next material.
	/// </summary>
	public const float EffectWaitProcTime = 0.25f;
	public const float EffectWaitWaitTime = 0.15f;

	/// <summary>
	/// 임시 저장 변수
	/// </summary>
	public static int sm_LastSuccessorPoint;
	/// <summary>
	/// Both values are reset to 0 when the presentation ends.
	/// </summary>
	public static int sm_LastSuccessorLevel;

	// Cinema Director
	public Cutscene m_LevelUpCutScene;
	/// <summary>
	/// Effect prefabs played under each material model and above the target hero.
	/// </summary>
	public GameObject m_DirectMat;
	public GameObject m_DirectOwner;

	public GameObject m_CamPos1;
	public GameObject m_CamPos2;
	public GameObject m_CamTar2;

	public NMainCamera m_MainCam;

	private bool m_IsLevelUp;

	protected bool m_CamInit = false;

	public float m_MatWaitDuration = 0.05f;

	/// <summary>
	/// 선택된 소재 포인트 총합
	/// </summary>
	public static int SelectTotalPoint
	{
		get 
		{ 
			// Adds up GiveSuccessorPoint over every non-null card in the session's selection list;
			// this is 0 when there is no session.
			int totalPoint = 0;
			
			if (NSession.sm_Session != null)
			{
				for (int i = 0; i < NSession.sm_Session.m_SelectCardInstList.Count; i++)
				{
					if (NSession.sm_Session.m_SelectCardInstList[i] != null)
						totalPoint += NSession.sm_Session.m_SelectCardInstList[i].GiveSuccessorPoint();
				}
			}

			return totalPoint;
		}
	}

	/// <summary>
	/// 강화하는데 필요한 골드
	/// </summary>
	public static int NeedGold_Point
	{
		get
		{ 
			// Gold is charged only for points the card can still take. Example: needed 100,
			// current 70, selected 50 gives remainPoint 30, so 30 points are charged. If current
			// is above needed, remainPoint is negative and the clamp makes the cost 0.
			NCardInstance card = null;
			if (NSession.sm_Session != null && NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
				card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

			if (card == null)
				return 0;

			uint curPoint = card.SuccessorPoint;
			int tagPoint = card.NeedSuccessorPoint();
			int needPoint = SelectTotalPoint;

			int remainPoint = tagPoint - (int)curPoint;
			int usePoint = needPoint;

			if (remainPoint < needPoint)
				usePoint = remainPoint;
			
			int resultPoint = Mathf.Clamp(usePoint, 0, tagPoint);
			
			return (int)NeedGoldByPoint(resultPoint);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		
		sm_Instance = this;
		
		Step = EnhanceStep.None;
	}
	
	// Use this for initialization
	protected override void Start()
	{
		// The stage that was current is kept as the return target, and the successor stage is
		// pushed so ChangeToPreSceneStage can pop back to it.
		base.Start();

		// 베이스 매니져 값 변경
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Successor;

			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		Build_TargetPlayer();

		Init_MaterialPlayers();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;

		AssetLoader.UnloadUnUsed(null);
	}

	/// <summary>
	/// The displayed model is built from a copy forced to the maximum successor level, so the real
	/// card instance keeps its own level; m_BackUpTarget keeps a separate copy of the real card.
	/// </summary>
	protected override void Build_TargetPlayer()
	{
		if (NSession.sm_Session != null && NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
		{
			m_TargetCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

			if (m_TargetCardInst != null)
			{
				m_BackUpTarget = new NCardInstance(m_TargetCardInst);
			}
		}

		if (m_TargetPlayer != null && m_TargetCardInst != null)
		{
			// 레벨, 각성 맞추기 ( 초기값 0 )
			NCardInstance tempCardInst = new NCardInstance(m_TargetCardInst);

			tempCardInst.SuccessorLevel = NConstantsCS.CardSuccessorDefine.MAX_CARD_SUCCESSOR_LEVEL; // 강제로 최대 각성치로 변환
			
			// 카드 생성
			m_TargetPlayer.BuildPlayer(tempCardInst, false, null);
			
			// The display model starts with full life and mana.
			m_TargetPlayer.m_Ability.Hp = m_TargetPlayer.m_Ability.GetTotalLifeMax();
			m_TargetPlayer.m_Ability.Mana = m_TargetPlayer.m_Ability.GetTotalManaMax();

			if (m_TargetPlayer.m_Ai != null)
			{
				m_TargetPlayer.m_Ai.AniState_Stand(1);
				m_TargetPlayer.m_Ai.PlayAniState("idlestand", 0, 0);
			}
		}
	}

	/// <summary>
	/// Once the start-up cutscene has stopped, the camera moves to its resting position; m_CamInit
	/// makes this happen one time only.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		if (m_CamInit == false && m_StartUpCutScene != null && m_StartUpCutScene.IsPlaying == false)
		{
			if (m_MainCam != null && m_CamPos2 != null && m_CamTar2 != null)
			{
				m_CamInit = true;
				m_MainCam.SetCameraMove(m_CamPos2.transform.position, m_CamTar2.transform.position, false);
			}
		}

		// 현재 진행중이 아니라면 스킵
		if (Step == EnhanceStep.None)
		{
			// No presentation is running.
			return;
		}

		// 팔로워 매니져가 비활성됐다
		if (NSession.sm_Session == null)
		{
			EndEnhancePresent();
			return;
		}

		// Uses scaled time, unlike a countdown based on unscaled time.
		EffectWaitTime -= Time.deltaTime;

		// 프로세스가 끝났으며 시간 체크가 끝난 상황
		if (StepFalg == true && EffectWaitTime <= 0.0f)
		{
			// 프로세스가 끝나는걸 확인
			StepFalg = false;
			// The step moves up by one in the enum order Start, Gui, Wait, End. For each material
			// that takes m_MatWaitDuration (0.05 s by default), then 0.25 s, then 0.15 s, plus
			// frame rounding.
			Step = Step + 1;
		}

		// 대기상태다
		if (StepFalg == true)
		{
			return;
		}

		// End 식이 끝났다
		if (Step == EnhanceStep.End)
		{
			// 이펙트 위치 값 증가
			EffectStartIndex++;

			// 다음 사용하능한 소재가 없는지 확인한다.
			if (BackUpMatCount <= EffectStartIndex)
			{
				// With 3 materials, the third End raises the index to 3, and 3 <= 3 ends the
				// presentation.
				EndEnhancePresent();
				return;
			}

			// 식 재시작
			Step = EnhanceStep.Start;
		}

		// 강화중이다
		switch (Step)
		{
			// When End has just restarted the cycle, Start runs in that same frame for the next
			// material.
			case EnhanceStep.Start:
				EffectWaitTime = SetNextEffect(EffectStartIndex);
				break;
			case EnhanceStep.Gui:
				NCardInstance materialCard = GetMaterialCard(EffectStartIndex);
				
				if (NSceneSuccessorRootGui.sm_Instance != null && materialCard != null)
				{
					NSceneSuccessorRootGui.sm_Instance.DirectProcess(materialCard);
				}
				EffectWaitTime = EffectWaitProcTime;  // Gui 이펙트가 나기까지 시간
				break;
			case EnhanceStep.Wait:
				EffectWaitTime = EffectWaitWaitTime;                    // 다음 소재로 넘어가기전 대기시간
				break;
		}

		// Every step that is handled starts a new wait; the step moves on only after it has run
		// out.
		StepFalg = true;
	}

	/// <summary>
	/// Resetting the index and flag here lets the state machine start from the first material on
	/// the next Update.
	/// </summary>
	public void StartEnhancePresent(bool IsLevelUp)
	{
		if (NSceneSuccessorRootGui.sm_Instance != null)
			NSceneSuccessorRootGui.sm_Instance.DirectStart(IsLevelUp); // 연출 시작
		
		m_IsLevelUp = IsLevelUp;

		// 임시 변수 값 초기화
		EffectStartIndex = 0;
		
		// Setting the step is what wakes the state machine in Update.
		Step = EnhanceStep.Start;

		StepFalg = false;
		
		// 강화 연출 시작
		if (IsLevelUp == true && m_LevelUpCutScene != null)
		{
			// 레벨업 연출 시작
			m_LevelUpCutScene.Play();
		}
		else if (m_MainCam != null && m_CamPos1 != null && m_TargetPlayer != null)
		{
			// Without a level-up, or when no level-up cutscene is set, the camera moves to
			// m_CamPos1 aimed at the target's hit position.
			m_MainCam.SetCameraMove(m_CamPos1.transform.position, m_TargetPlayer.GetHitPosition(), false);
		}

		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.IsScenePresentation = true;
	}

	public void EndEnhancePresent()
	{
		if (NSceneSuccessorRootGui.sm_Instance != null)
			NSceneSuccessorRootGui.sm_Instance.DirectEnd(); // 연출 종료

		// 식 종료
		Step = EnhanceStep.None;

		StepFalg = false;

		// The stored values are cleared before the material players are reset.
		sm_LastSuccessorLevel = 0;
		sm_LastSuccessorPoint = 0;

		// 지울거 지우고
		Init_MaterialPlayers();

		// 연출 끝
		if (m_TargetPlayer != null && m_TargetPlayer.m_Ai != null && NConstants.sm_Instance != null)
			m_TargetPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);

		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.IsScenePresentation = false;

		// 일단 카메라 초기화
		if (m_MainCam != null && m_CamPos2 != null && m_CamTar2 != null)
		{
			m_MainCam.SetCameraMove(m_CamPos2.transform.position, m_CamTar2.transform.position, false);
		}

		// The result is shown 1.5 seconds later through ResultCo.
		StartCoroutine(ResultCo(1.5f));
	}

	/// <summary>
	/// While the result is pending, a no-touch popup blocks input, and it is closed at the end on
	/// every path except a missing target.
	/// </summary>
	private IEnumerator ResultCo(float fWaitTime)
    {
		if (m_TargetCardInst == null)
			yield break;

        NPopupNoTouchBox.OpenPopupNoTouchBox(false);

		// 시간을 두고 보여준다
		yield return new WaitForSeconds(fWaitTime);

		// 강화 성공알림
		if (m_IsLevelUp)
		{
			if (m_LevelUpCutScene != null)
			{
				// A level-up waits for its cutscene to finish before the notice is shown.
				while (m_LevelUpCutScene.IsPlaying == true)
				{
					yield return new WaitForEndOfFrame();
				}
			}

			string sl = string.Format("+{0}", m_TargetCardInst.SuccessorLevel);
			NNotice.OpenNotice(string.Format(NUtil.Localize("Successor_Enhance_Result"), sl));

			// At the maximum level, after a further 1.5 s the scene returns to the previous stage;
			// the popup is still closed afterwards.
			if (m_TargetCardInst.SuccessorLevel >= NConstantsCS.CardSuccessorDefine.MAX_CARD_SUCCESSOR_LEVEL)
			{			
				yield return new WaitForSeconds(1.5f);

				// 최대 강화에 도달했다. 강화창 닫기
				ChangeToPreSceneStage();
			}
		}

		NPopupNoTouchBox.ClosePopupNoTouchBox();
	}

	/// <summary>
	/// Returns whether card may be added as a material, showing a message box for some refusals. A
	/// null card, or a target that is missing or cannot be succeeded, is always refused.
	/// </summary>
	public virtual bool IsAddtiveMat(NCardInstance card)
	{
		
		if (m_TargetCardInst == null || m_TargetCardInst.IsTrySuccessor == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellSelectErr_Name"), NUtil.Localize("Message_Hero_Cant_Successor"));
			return false;
		}


		if (card != null)
		{
			// Level-up mode takes exactly one material.
			if (m_TargetCardInst.IsSuccessorLevelUp == true)
			{
				// 승급할때만 사용되는 부분

				// 이미 선택된 소재가 있다
				if (NSession.sm_Session != null && NSession.sm_Session.m_SelectCardInstList.Count > 0)
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellSelectErr_Name"), NUtil.Localize("Message_Hero_SellSelectErr"));
					return false;
				}

				// 조건 체크
				if(
					// 속성이 다르고 슈퍼 속성도 아니다
					(card.CardData.m_Attribute != m_TargetCardInst.CardData.m_Attribute &&
					card.CardData.m_Attribute != NAttribute.Super) ||
					// 코어가 아니다
					card.GetJobType() != NJobType.Core ||
					// SSS 등급 미만이다
					card.CardData.m_InitGrade < NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_LEVEL_UP_CORE_GRADE)
				{
					// Rejected without a message: wrong attribute that is not Super, not a Core
					// job, or an initial grade below the level-up core grade constant.
					return false;
				}

				return true;
			}
			else
			{
				// The check uses the points selected before this card is added. Example: max 100,
				// current 70, selected 20 gives 90, so a 30-point card is still accepted;
				// NeedGold_Point then charges only the 30 points that remain.
				int maxPoint = m_TargetCardInst.NeedSuccessorPoint();
				int point = (int)m_TargetCardInst.SuccessorPoint;
				int selectPoint = SelectTotalPoint;
				
				if (point + selectPoint >= maxPoint)
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellSelectErr_Name"), NUtil.Localize("Message_Hero_SellSelectErr"));
					return false;
				}

				// In point mode the material must be in the same card group as the target.
				return card.CardData.m_CardGroup == m_TargetCardInst.CardData.m_CardGroup;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Adds the card to the session's selection and puts it on a free material model.
	/// </summary>
	public virtual void AddMatPlayer(NCardInstance card)
	{
		if (card == null || NSession.sm_Session == null)
			return;

		// A card that is already selected is ignored, so it is neither added nor shown twice.
		if (NSession.sm_Session.m_SelectCardInstList.Contains(card) == true)
			return;

		NSession.sm_Session.m_SelectCardInstList.Add(card);

		SetCardInMaterialPlayer(card);
	}

	public virtual void RemoveMatPlayer(NCardInstance card)
	{
		if (card == null || NSession.sm_Session == null)
			return;

		if (NSession.sm_Session.m_SelectCardInstList.Contains(card) == false)
			return;

		NSession.sm_Session.m_SelectCardInstList.Remove(card);

		// The model that showed the card is emptied and hidden.
		NPlayer player = FindPlayerByCard(card);
		if (player != null)
		{
			player.CardInst = null;
			player.gameObject.SetActive(false);
		}
	}

	public virtual void ChangeToPreSceneStage()
	{
        // Nothing happens while a screen fade is running.
        if (IsScreenFadePresent()) return;

		// 화면 전환
		if (NSession.sm_Session != null)
		{
			// Pops the stage pushed in Start and sets the session to go to the hero detail view.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;
		}

		LoadToSceneStage();
	}

    #region Material Cinemachine
    /// <summary>
    /// Plays the effects for one material and returns how long the Start step waits. An index past
    /// the material count returns 0, so the step moves on without effects.
    /// </summary>
    public float SetNextEffect(int index)
	{
		if (index >= BackUpMatCount) return 0.0f;

		if (m_MaterialPlayers != null && index < m_MaterialPlayers.Length && m_MaterialPlayers[index] != null && m_MaterialPlayers[index].m_CineHandle != null && m_DirectMat != null)
		{
			// The effect is placed under the material's cine handle, looped and not started at
			// once.
			GameObject mat = m_MaterialPlayers[index].m_CineHandle.PlayCine(m_DirectMat, Vector3.one, 1.0f, isLoop: true, beginPlay: false);
			Vector3 pos = m_MaterialPlayers[index].GetHitPosition();
			// Only the height of the hit position is added, so the effect rises to the model's hit
			// point without moving sideways.
			pos.x = 0;	// x,z 축 보정
			pos.z = 0;
			mat.transform.position += pos;

			m_MaterialPlayers[index].SetFlash(new Color(5, 2.5f, 2.5f), 0.2f);
			m_MaterialPlayers[index].SetFadeModel(true, 0.5f, false);
		}

		// 상단 이펙트 연출도 하나 넣는다.
		if (m_TargetPlayer != null && m_TargetPlayer.m_CineHandle != null && m_DirectOwner != null)
		{
            // A circle effect is also played on the target hero for every material.
            GameObject ownerCircle = this.m_TargetPlayer.m_CineHandle.PlayCine(m_DirectOwner, Vector3.one, 1.0f, true, false);
            if (ownerCircle != null)
            {
                Vector3 pos = this.m_TargetPlayer.GetHitPosition();
				pos.x = 0;	// x,z 축 보정
				pos.z = 0;
                ownerCircle.transform.position += pos;
            }
		}

		// The Start step waits for this long before Gui.
		return m_MatWaitDuration;
	}
	#endregion // Material Cinemachine End

	/// <summary>
	/// Gold is points times the per-point gold constant; NeedGoldByLevel works the same way for
	/// levels with the per-level constant.
	/// </summary>
	public static uint NeedGoldByPoint(int point)
	{
		return (uint)(point * NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_POINT_UP_NEED_GOLD);
	}

	public static uint NeedGoldByLevel(int level)
	{
		return (uint)(level * NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_LEVEL_UP_NEED_GOLD);
	}
}
