/*
 * Each frame casts a ray straight down from the attach object, or from this object when none is
 * set. On a hit within m_RayLength on m_CollideStaticLayer it moves this object to the source's x
 * and z at the hit height plus m_Offset.y and shows the renderer. Without a hit the renderer is
 * hidden and the position is left unchanged.
 */
using UnityEngine;

public class NGroundAttachment : MonoBehaviour {
	
	public GameObject m_AttachObj;
	
	public	LayerMask	m_CollideStaticLayer;
	public	float		m_RayLength;

	public 	Vector3 	m_Offset;		//< 데이터

	public Renderer m_Renderer;		//< 켜고 끄기

	Ray m_Ray;
	RaycastHit m_Hit;

	void Start()
	{
		if(m_Renderer == null)
			m_Renderer = GetComponent<Renderer>();
	}

	void Update ()
	{
		GameObject obj = null;
		if(m_AttachObj != null)
		{
			obj = m_AttachObj;
		}
		else
		{
			obj = gameObject;
		}

		//< 처리
		Vector3 pos = obj.transform.position;
		m_Ray.origin = pos;
		m_Ray.direction = Vector3.down;
		if(Physics.Raycast(m_Ray, out m_Hit, m_RayLength,m_CollideStaticLayer))
		{
			if(m_Renderer != null)
			{
				// The enabled state is written only when it changes.
				if(m_Renderer.enabled == false)
				{
					m_Renderer.enabled = true;
				}
			}

			pos.y = m_Hit.point.y + m_Offset.y;
			transform.position = pos;
		}
		else
		{
			if(m_Renderer != null)
			{
				if(m_Renderer.enabled == true)
				{
					m_Renderer.enabled = false;
				}
			}
		}
	}
}
