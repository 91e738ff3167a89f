/*
 * On state entry, finds or adds an NMeleeBehaviour on the animator's object and switches its
 * collision off.
 */
using UnityEngine;

public class NMecanimMeleeBehaviour : StateMachineBehaviour 
{
	public Vector3 m_Offset;    // 오브젝트의 Offset

	private NMeleeBehaviour m_MeleeBehaviour;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_MeleeBehaviour = animator.transform.GetComponent<NMeleeBehaviour>();

		// 참조된 항목이 없으면, Trasform에 부착하고 Collider를 생성한다.
		if (m_MeleeBehaviour == null)
		{
			// A newly added component gets its collider built once, right here; later entries
			// reuse the found component.
			m_MeleeBehaviour = animator.transform.gameObject.AddComponent<NMeleeBehaviour>() as NMeleeBehaviour;

			// 충돌을 생성시킴.
			m_MeleeBehaviour.CreateCollider();
		}

		if (m_MeleeBehaviour != null)
		{
			// Runs on every entry, so the state always begins with melee collision disabled.
			m_MeleeBehaviour.SetCollisionActive(false);
		}
	}
}
