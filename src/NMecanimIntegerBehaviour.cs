/*
 * Writes an Animator integer parameter at state entry or exit, with OnExit as the default moment.
 * On entry it records the parameter's current value in m_InitValue. On exit it writes m_Value only
 * if the parameter still holds that recorded value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// 애니메이션 파라미터를 단계별로 설정하기 위한 StateMachine 커스텀 클래스
public class NMecanimIntegerBehaviour : StateMachineBehaviour 
{   
	public enum NMecanimState
	{
		OnEnter,
		OnExit,
		OnTime,
	}

	public string m_ParamName;				// 애니매이터 파라미터 이름
	public NMecanimState m_MecanimState = NMecanimIntegerBehaviour.NMecanimState.OnExit;		// 상태
	public int m_Value;				// 파라미터 값
	public float m_Time;			// 시간
	
	public int m_InitValue;	// 초기 값

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Recorded on every entry, even when writing happens on exit. If the state is entered with
		// the parameter at 2 and something sets it to 5 meanwhile, exit leaves 5; if it is still
		// 2, exit writes m_Value.
		m_InitValue = animator.GetInteger(m_ParamName);

		if (m_MecanimState == NMecanimState.OnEnter)
		{
			animator.SetInteger(m_ParamName, m_Value);
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_MecanimState == NMecanimState.OnExit)
		{
			if (animator.GetInteger(m_ParamName) == m_InitValue)
			{
				animator.SetInteger(m_ParamName, m_Value);
			}
		}
	}		
}
