/*
 * Scales this object from zero up to the owner's total search range over m_Duration seconds, then
 * jumps to full size and starts the cycle again. Any NPlayer whose collider enters the trigger is
 * reported to the owner's AI.
 */
using UnityEngine;

/*
 * 
 * 범위 검색을 같는 Search
 * 
 * */
public class NAiAreaSerch : MonoBehaviour {
	
	public NPlayer m_Player = null;
	public SphereCollider m_SphereCollider = null;
	public float m_Duration = 0f;
	float m_ProcTime = 0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(m_SphereCollider != null && m_Duration > 0f) {
			m_ProcTime += Time.deltaTime;
						
			float fRange = 1f;
			if(m_Player != null && m_Player.m_Ability != null) {
				fRange = m_Player.m_Ability.GetTotalSearchRange();
			}
			
			float fRangeRatio = 0f;
			// Once elapsed time passes m_Duration, the timer resets and that frame uses the full
			// range. For example, with a 2 s duration, 1 s elapsed gives a ratio of 0.5.
			if(m_ProcTime > m_Duration) {
				m_ProcTime = 0f;
				fRangeRatio = 1f;
			}
			else {
				fRangeRatio = m_ProcTime/m_Duration;
			}

			transform.localScale = new Vector3(fRange*fRangeRatio,fRange*fRangeRatio,fRange*fRangeRatio);
		}
	}
	

	void OnTriggerEnter(Collider col) {
		if(m_Player != null && m_Player.m_Ai) {
			NPlayer fPlayer = col.GetComponent<NPlayer>();
			if (fPlayer != null) {
				m_Player.m_Ai.AreaServhNotify(fPlayer);
			}			
		}
	}
}
