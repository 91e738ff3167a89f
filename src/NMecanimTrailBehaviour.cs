using UnityEngine;

public class NMecanimTrailBehaviour : StateMachineBehaviour
{
	
	public string m_ParentNodeName;	// 부착할 본 이름.
	public float m_TrailHeight = 1.0f;  // 트레일 높이

	public float m_TrailMinDistance = 0.01f; // 트레일 최소 거리간격
	public float m_TrailTime = 1.0f;	// 트레일 유지 시간
	public float m_TrailInTime = 0.05f; // 트레일을 만드는데 걸리는 시간
	public float m_TrailOutTime = 0.1f; // 트레일을 삭제하는데 걸리는 시간
    
	public float m_TimeToTweenTo = 0.3f;
	public Material m_TrailMaterial;	// 트레일 재질.

    NWeaponTrail m_WeaponTrail; // 트레일 핸들다루기객체.
}
