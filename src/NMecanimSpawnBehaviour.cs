/*
 * Instantiates m_SpawnPrefab on state entry and destroys it on exit, but only while the
 * application is playing. The spawn is parented either to the animator's parent object or to the
 * spawn root from NCineConfig. A cutscene spawn gets the animator's parent as actor on its
 * character tracks and starts playing. m_PendingExits counts entries that have not yet exited, so
 * an early exit does not remove a spawn that a later entry created.
 */
using UnityEngine;

public class NMecanimSpawnBehaviour : StateMachineBehaviour
{ 	
    public GameObject m_SpawnPrefab;    // 스폰할 파티클 프리팹.

    // 생성된 파티클 오브젝트
    GameObject m_SpawnObj = null;

    // Number of state entries whose exit callback has not yet run.
    int m_PendingExits = 0;

	// 애님의 이벤트 Behavior 클래스.
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Counted before the play-mode check, so the counts of entries and exits stay matched in
        // edit mode too.
        m_PendingExits++;

        if (!Application.isPlaying)
        {
            return;
        }

		// Re-entry before exit replaces the previous spawn rather than stacking a second one.
		if (m_SpawnObj != null)
		{
			Destroy(m_SpawnObj);
			m_SpawnObj = null;
		}
		
		GameObject parObj = null;
        GameObject tarObj = null;
        
        if (NCineConfig.sm_Instance)
        {
            parObj = NCineConfig.sm_Instance.GetSpawnRoot(false);
        }

        if (animator.transform.parent != null)
        {
            tarObj = animator.transform.parent.gameObject;
        }

		if (m_SpawnPrefab != null)
        {
            m_SpawnObj = (GameObject)Instantiate(m_SpawnPrefab);
        }
		
		// If the prefab, the spawn root or the animator's parent is missing, any spawned object
		// stays where Instantiate placed it, unparented, but it is still tracked and destroyed on
		// exit.
		if (m_SpawnObj == null || parObj == null || tarObj == null)
		{
			return;
		}
		
		if (m_SpawnObj != null)
		{
			CinemaDirector.Cutscene cine = m_SpawnObj.GetComponent<CinemaDirector.Cutscene>();
			if (cine != null)
			{
				// When the cutscene is flagged ChildCine and has no parent yet, it follows the
				// character under the animator's parent; otherwise it goes under the spawn root.
				if (cine.ChildCine && m_SpawnObj.transform.parent == null)
				{
					m_SpawnObj.transform.parent = tarObj.transform;
				}
				else
				{
					m_SpawnObj.transform.parent = parObj.transform;
				}

				m_SpawnObj.transform.localPosition = Vector3.zero;
				m_SpawnObj.transform.localRotation = Quaternion.identity;
				// Local position and rotation are reset to the new parent, but scale is copied
				// from the character, so mirrored characters get mirrored effects.
				m_SpawnObj.transform.localScale = tarObj.transform.localScale;

                // Set Actor!
                CinemaDirector.CharacterTrackGroup[] trackGroup = m_SpawnObj.GetComponentsInChildren<CinemaDirector.CharacterTrackGroup>();
                foreach (CinemaDirector.CharacterTrackGroup track in trackGroup)
                {
                    track.Actor = tarObj.transform;
                }

                cine.Play();
			}
			else
			{
				// A spawn that is not a cutscene is parented to the spawn root and given the
				// character's world pose, so it does not move with the character afterwards.
				m_SpawnObj.transform.parent = parObj.transform;
				m_SpawnObj.transform.position = tarObj.transform.position;
				m_SpawnObj.transform.rotation = tarObj.transform.rotation;
				m_SpawnObj.transform.localScale = tarObj.transform.localScale;
			}
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Two entries before any exit give a count of 2. The first exit drops it to 1 and returns
		// early; the second drops it to 0 and destroys the spawn.
		if (m_PendingExits > 0)
		{
			m_PendingExits--;
		}

		// A later entry still owns the current spawn.
		if (m_PendingExits > 0)
		{
			return;
		}

		// 오브젝트를 삭제함.
		if (m_SpawnObj != null)
		{
			Destroy(m_SpawnObj);
			m_SpawnObj = null;
		}
	}
}
