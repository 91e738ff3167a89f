/*
 * Keeps a UI object placed over another object that is seen through a different camera. The
 * target's world position plus m_Offset is turned into viewport coordinates by the target layer's
 * camera, then back into world space by this object's camera. RefreshNode snaps once at Start, and
 * LateUpdate repeats the projection every frame after applying an optional velocity drift. Only
 * the axes flagged by m_AttachX and m_AttachY follow the target, and m_RenderFrame is hidden while
 * the projected point has a negative z.
 */
using UnityEngine;

public class NGuiAttachment : MonoBehaviour {
	public GameObject m_AttachObj = null;
	public bool m_AttachX = false;
	public bool m_AttachY = false;
	public Vector3 m_Offset = Vector3.zero;

	public Vector3 m_Velocity = new Vector3(0.0f, 0.0f, 0.0f);

	public float m_WaitTime = 0.0f;
	protected float m_ProcTime = 0.0f;
	public float ProcTime	{	get { return m_ProcTime; } }
	/// <summary>
	/// These names are tried in order under m_AttachObj, and the first one found becomes the attach
	/// node.
	/// </summary>
	public string[] m_AttachNodeNameList = null;
	public GameObject m_RenderFrame = null;
	protected GameObject m_AttachNode = null;
	public GameObject AttachNode
	{
		get{return m_AttachNode;}set{m_AttachNode=value;}
	}
	
	protected virtual void Start () 
	{
		RefreshNode();
	}
	public void RefreshNode()
	{
		// The one-time snap happens only when at least one axis follows the target; otherwise the
		// starting position is left unchanged.
		if(m_AttachX || m_AttachY)
		{
			FindAttachNode();
			
			if(m_AttachNode != null)
			{
				Camera atchcamera = NGUITools.FindCameraForLayer(m_AttachNode.gameObject.layer);
				if(atchcamera == null)
					return;
				
				Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
				if(camera == null)
					return;
				
				Vector3 pos = m_AttachNode.transform.position;      
				
				pos += m_Offset;
				
				// The viewport coordinates are reused as-is, so a target at viewport (0.5, 0.5) of
				// its own camera lands at the centre of this object's camera view.
				Vector3 uipos = camera.ViewportToWorldPoint(atchcamera.WorldToViewportPoint(pos));	
				if( !m_AttachX )
					uipos.x = transform.position.x;
				if( !m_AttachY )
					uipos.y = transform.position.y;
				uipos.z = 0.0f;

				transform.position = uipos;
			}
		}
	}

	protected void FindAttachNode()
	{
		if(m_AttachObj == null)
			return;
		
		// With no name list, m_AttachObj itself is the node; empty entries in the list are
		// skipped.
		if(m_AttachNodeNameList != null && m_AttachNodeNameList.Length >0 )
		{
			foreach (string nodeName in m_AttachNodeNameList)
			{
				if (!string.IsNullOrEmpty(nodeName))
				{
					m_AttachNode = NUtil.FindGameObjectInChild(m_AttachObj, nodeName, true);
					if (m_AttachNode != null)
					{
						break;
					}
				}
			}
		}
		else
		{
			m_AttachNode = m_AttachObj;
		}
	}

	public virtual void Update () 
	{

	}

	void LateUpdate() 
	{
		UpdateGuiAttachment ();
	}

	public virtual void UpdateGuiAttachment()
	{
		// Unscaled time keeps the wait and the drift running even when Time.timeScale is 0.
		float _elapsedTime = Time.unscaledDeltaTime;
		// The drift starts only once m_ProcTime reaches m_WaitTime; for example, a wait of 0.5 s
		// takes about 30 frames at 60 fps. m_ProcTime is never reset here.
		if( m_ProcTime < m_WaitTime )
		{
			m_ProcTime += _elapsedTime;
		}
		else
		{
			Vector3 pos = transform.localPosition;
			pos += m_Velocity*_elapsedTime;
			transform.localPosition = pos;
		}
		
		// The lookup is retried every frame while no node has been found, and m_AttachObj is the
		// fallback target.
		if( m_AttachNode == null )
			FindAttachNode();
		
		GameObject atchnode = m_AttachNode;
		if( atchnode == null )
			atchnode = m_AttachObj;
		
		if( atchnode == null )
			return;
		
		Camera atchcamera = NGUITools.FindCameraForLayer( atchnode.gameObject.layer );
		if( atchcamera == null )
			return;
		
		Camera camera = NGUITools.FindCameraForLayer( gameObject.layer );
		if( camera == null )
			return;
		
		Vector3 atchpos = atchnode.transform.position;      
		
		atchpos += m_Offset;
		
		Vector3 uipos = camera.ViewportToWorldPoint(atchcamera.WorldToViewportPoint(atchpos));	
		// While z is negative, the frame is hidden and positioning is skipped; the frame is shown
		// again on the first frame with a non-negative z.
		if( uipos.z < 0.0f )
		{
			if( m_RenderFrame != null && m_RenderFrame.activeSelf )
				m_RenderFrame.SetActive(false);
			
			return;
		}
		else
		{
			if( m_RenderFrame != null && !m_RenderFrame.activeSelf )
				m_RenderFrame.SetActive(true);
		}

		// Axes that don't follow the target keep the current world x or y, including the drift
		// applied above; on a followed axis, the projection overwrites the drift.
		if( !m_AttachX )
			uipos.x = transform.position.x;
		if( !m_AttachY )
			uipos.y = transform.position.y;
		
		uipos.z = 0.0f;
		
		transform.position =  uipos;
	}

	public virtual void DestroySelf()
	{
		GameObject.Destroy(gameObject);
	}
}
