/*
 * On state entry during play, plays the m_Cine cutscene through the cine handle of the NPlayer
 * found on the animator's parent. A pending m_SkipCine flag cancels exactly one entry. The
 * cutscene's SkillIndex selects skill data, which decides whether the cutscene is time-stretched,
 * whether the player's AI is told the skill succeeded, and whether playback is marked ultimate.
 * After playback starts, the AI's target move position is copied into the spawned cutscene.
 */
using UnityEngine;

public class NMecanimSyncBehaviour : StateMachineBehaviour
{
    public GameObject m_Cine;   // 시네 파일
    private NPlayer m_Player;

    // 애님의 이벤트 Behavior 클래스.
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!Application.isPlaying)
        {
            return;
        }

        // 참조된 항목이 없으면.
        if (m_Player == null && animator.transform.parent != null)
        {
            // Cached after the first successful lookup; later entries reuse it even if the
            // hierarchy changes.
            m_Player = animator.transform.parent.GetComponent<NPlayer>();
        }

        // 타임리셋시에는 생성하지 않음.
        if (m_Player != null && m_Player.m_SkipCine)
        {
            // The flag is cleared here, so only one state entry is skipped per set.
            m_Player.m_SkipCine = false;
            return;
        }

            // 공격실행.
            if (m_Player != null && m_Player.m_CineHandle != null)
        {
            // Nothing happens without a player or cine handle; a missing prefab or Cutscene
            // component is logged and ends the entry.
            GameObject cine = m_Cine;
            GameObject GO = null;
            
			float _timeScale = 1.0f;
            // 시네 파일이 없으면 공격하지 않음.
            if (cine == null)
            {
                if (m_Player.CardInst != null)
                {
                    Debug.LogWarning("NMecanimSyncBehaviour::OnStateEnter:: no CinePrefab:: " + m_Player.CardInst.m_CardData.m_CardNameNsId);
                }
                else
                {
                    Debug.LogWarning("NMecanimSyncBehaviour::OnStateEnter:: no CinePrefab");
                }
                return;
            }

            // 시네 오브젝트의 시네 컴포너넌트가 없으면 시네가 실행되지 않음.
            CinemaDirector.Cutscene cineScene = cine.GetComponent<CinemaDirector.Cutscene>();
            if (cineScene == null)
            {
                Debug.LogWarning("NMecanimSyncBehaviour::OnStateEnter:: no CineScene");
                return;
            }

            NSkillData skillData = null;
            // SkillIndex 0 or below means no skill data, which skips scaling, the AI notification
            // and the ultimate check.
            if (cineScene.SkillIndex > 0 && NDataManager.sm_Instance != null)
            {
                skillData = NDataManager.sm_Instance.FindSkillData(cineScene.SkillIndex);
            }

            // 시간설정 '액티브'에만 시간을 확장함..
            if (skillData != null && m_Player.m_Ability != null && skillData.m_SkillType == NSkillType.Base && cineScene.Duration > m_Player.m_Ability.GetTotalAttSecMax(null))
            {
                // Only Base skills whose cutscene outlasts the attack time are stretched: a 3 s
                // cutscene against a 2 s maximum gives a scale of 1.5; shorter cutscenes keep 1.0.
                _timeScale = cineScene.Duration / m_Player.m_Ability.GetTotalAttSecMax(null);
            }

            // The AI is notified before playback starts, with the cutscene that is about to play.
            if (m_Player.m_Ai != null && skillData != null)
            {
                m_Player.m_Ai.OnSkill(NSkillPermission.SkillPermission_Success, skillData, cineScene);
            }
            
            // 시네 연출 시작을 진행함.
			bool isUlt = false;
			
			if (skillData != null && m_Player.m_Ai != null)
			{
				if (m_Player.m_Ai.IsUltimateSkill(skillData))
				{
					isUlt = true;
				}
			}
			
            // The animator's local scale is passed on so the cutscene can match the character's
            // facing or size.
            GO = m_Player.m_CineHandle.PlayCine(cine,
                                           animator.transform.localScale,
                                           _timeScale,
                                           m_Player.UseTimeScale,
                                           isUlt);

            // Only while the AI is in its skill state does the spawned cutscene receive the target
            // move position.
            if (GO != null && m_Player.m_Ai != null && m_Player.m_Ai.AiState == NAiState.AiState_Skill)
            {
                NAiBase.NAiStateInfo aiStateInfo = m_Player.m_Ai.GetAiStateInfo();
                if (aiStateInfo != null)
                {
                    CinemaDirector.Cutscene cscene = GO.GetComponent<CinemaDirector.Cutscene>();
                    if (cscene)
                    {
                        cscene.userDataVec1 = aiStateInfo.m_TarMovePos;
                    }
                }
            }
        }
    }
}
