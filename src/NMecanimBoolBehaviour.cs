/*
 * Sets an Animator bool parameter to a fixed value when the state is entered or exited, depending
 * on which moment m_MecanimState selects.
 */
using UnityEngine;

public class NMecanimBoolBehaviour : StateMachineBehaviour
{
	public enum NMecanimState
	{
		OnEnter,
		OnExit,
		OnTime,
	}

	public string m_ParamName;
	public NMecanimState m_MecanimState;
	public bool m_Value;
	public float m_Time;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_MecanimState == NMecanimState.OnEnter)
		{
			// The parameter is looked up by name each time, so m_ParamName must match a bool
			// parameter in the controller.
			animator.SetBool(m_ParamName, m_Value);
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_MecanimState == NMecanimState.OnExit)
		{
			animator.SetBool(m_ParamName, m_Value);
		}
	}	
}
