/*
 * Makes this object follow a target each LateUpdate, copying its position plus m_Offset and its
 * rotation. The target is either m_AttachObj itself or the first named child found in it. The node
 * is looked up lazily. SetAttachObj clears it and then applies the follow at once.
 */
using UnityEngine;

public class NAttachParent : MonoBehaviour {
		
	[HideInInspector] public GameObject m_AttachObj;
	public string[] m_AttachNodeNameList = null;
	public bool m_AttachOwner = false;
	public bool m_AttachPos = true;
	public bool m_AttachRot = true;
	public Vector3 m_Offset = Vector3.zero;
	protected GameObject m_AttachNode;
	public GameObject AttachNode { get { return m_AttachNode; } }
	
	
	// Use this for initialization
	void Start () {
	
	}

	void FindAttachNode() {
		if(m_AttachObj == null)
		{
			return;
		}
		
		// With names given, the first non-empty name that resolves to a child wins. If none
		// resolve, m_AttachNode stays null and the search runs again next frame.
		if(m_AttachNodeNameList != null && m_AttachNodeNameList.Length > 0) {
			foreach(string stAttachNode in m_AttachNodeNameList) {
				if(string.IsNullOrEmpty(stAttachNode) == false) {
					m_AttachNode = NUtil.FindGameObjectInChild(m_AttachObj, stAttachNode);;
					if (m_AttachNode != null) 
						return;
				}
			}
		}
		else {
			m_AttachNode = m_AttachObj;
		}

		if (m_AttachNode != null)
		{
			// m_AttachNode를 뒤집어야 하는지 검사해서 뒤집에 준다.
			if (transform.localScale.x < 0.0f) {
				transform.localRotation *= Quaternion.LookRotation(Vector3.back);
			}
		}		
	}

	// Update is called once per frame
	void LateUpdate () {
		if(m_AttachNode == null) {
			FindAttachNode();
		}

		if(m_AttachPos && m_AttachNode != null)
		{			
			transform.position = m_AttachNode.transform.position + m_Offset;
		}
		
		if(m_AttachRot && m_AttachNode != null)
		{
			transform.rotation = m_AttachNode.transform.rotation;
		}
	}

	public void SetAttachObj(GameObject attachObj) {
		m_AttachObj = attachObj;
		m_AttachNode = null;
		// Clearing the cached node makes the lookup use the new target, and calling LateUpdate
		// snaps to it in this same call.
		LateUpdate();
	}
}
