/*
 * Adds the root motion of every animator listed on the parent NPlayer's AI into the player's
 * Ability DeltaX, DeltaY and DeltaZ. The player is looked up once in Start.
 */
using UnityEngine;

public class NMotionSync : MonoBehaviour
{
	private NPlayer m_Player = null;
	
	void Start()
	{
		if (transform.parent != null)
		{
			m_Player = transform.parent.GetComponent<NPlayer>();
		}
	}
	
	void Update()
	{
		
	}
	
	/// <summary>
	/// Called by Unity per animator update; the deltas accumulate across calls, so whatever reads
	/// them must reset them.
	/// </summary>
	void OnAnimatorMove()
	{
		// Null Check
		if (m_Player == null || m_Player.m_Ai == null || m_Player.m_Ability == null)
		{
			return;
		}
		
		foreach(Animator animator in m_Player.m_Ai.m_Animators)
		{
			if (animator == null)
			{
				continue;
			}

			// While the active skill is of Base type, root motion from every animator is ignored.
			if (m_Player.m_Ai.m_ActiveSkillData != null)
			{
				if (m_Player.m_Ai.m_ActiveSkillData.m_SkillType == NSkillType.Base)
				{
					continue;
				}
			}
			
			// DeltaX, DeltaY, DeltaZ 
			if (animator.deltaPosition != Vector3.zero)
			{
				// Zero deltas are skipped; each non-zero one adds per axis, so two animators
				// moving 0.1 on x add 0.2.
				m_Player.m_Ability.DeltaX += animator.deltaPosition.x;
				m_Player.m_Ability.DeltaY += animator.deltaPosition.y;
				m_Player.m_Ability.DeltaZ += animator.deltaPosition.z;
			}
		}
	}
}
