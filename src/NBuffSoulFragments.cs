using UnityEngine;
using VolumetricLines;

/// <summary>
/// Draws a line between a caster and a target player and keeps two marker objects on their
/// positions. InitSoulFragments stores the players and looks up the named attach node on each.
/// Update then moves the markers and sets the line endpoints every frame.
/// </summary>
public class NBuffSoulFragments : MonoBehaviour
{
	public GameObject m_TargetObj;
	public GameObject m_CasterObj;
	public string m_AttachNodeName;
	public VolumetricLineBehavior m_Line;
	
	protected GameObject m_TargetAttach;
	protected GameObject m_CasterAttach;
	protected NPlayer m_TargetPlayer;
	protected NPlayer m_CasterPlayer;
	
	protected bool m_Init;

	// Use this for initialization
	void Start ()
	{
		if(m_Line != null)
		{
			// The line stays hidden until InitSoulFragments has run with a distinct caster and
			// target.
			m_Line.gameObject.SetActive(false);
		}
	}
	
	public void InitSoulFragments(NPlayer castPlayer, NPlayer tarPlayer)
	{
		m_TargetPlayer = tarPlayer;
		m_CasterPlayer = castPlayer;

		if(string.IsNullOrEmpty(m_AttachNodeName) == false)
		{
			if(tarPlayer)
			{
				// The node lookups run only when a node name is set; otherwise both attach objects
				// stay null and the line uses hit positions.
				m_TargetAttach = NUtil.FindGameObjectInChild(tarPlayer.gameObject, m_AttachNodeName, false);
			}
		
			if(castPlayer)
			{
				m_CasterAttach =  NUtil.FindGameObjectInChild(castPlayer.gameObject, m_AttachNodeName, false);
			}
		}

		m_Init = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if(m_TargetObj != null && m_TargetPlayer != null)
		{
			// The markers copy position only; their rotation is left as it is.
			m_TargetObj.transform.position = m_TargetPlayer.transform.position;
		}
		
		if(m_CasterObj != null && m_CasterPlayer != null)
		{
			m_CasterObj.transform.position = m_CasterPlayer.transform.position;
		}
	
		if(m_Init == true && m_Line != null)
		{
			// When caster and target are the same player, or either is missing, the line is hidden.
			if(m_TargetPlayer != m_CasterPlayer && m_TargetPlayer != null && m_CasterPlayer != null)
			{
				if(m_Line.gameObject.active == false)
				{
					m_Line.gameObject.SetActive(true);
				}

				// Endpoints are offsets from the line object's position. The attach nodes are used
				// only when both were found; otherwise both ends use hit positions.
				if(m_TargetAttach != null && m_CasterAttach != null)
				{
					m_Line.StartPos = m_TargetAttach.transform.position - m_Line.transform.position;
					m_Line.EndPos = m_CasterAttach.transform.position - m_Line.transform.position;
				}
				else
				{
					m_Line.StartPos = m_TargetPlayer.GetHitPosition() - m_Line.transform.position;
					m_Line.EndPos = m_CasterPlayer.GetHitPosition() - m_Line.transform.position;
				}
			}
			else
			{
				if(m_Line.gameObject.active == true)
				{
					m_Line.gameObject.SetActive(false);
				}
			}
		}
	}
}
