using UnityEngine;

/// <summary>
/// The tutorial guide character shown live in 3D beside a dialog. The model is spawned under
/// m_ModelRoot when the view opens and removed when it closes.
/// </summary>
public class NTutoLive3DGui : MonoBehaviour
{
	public GameObject m_ModelPrefab = null;
	public GameObject m_ModelRoot = null;

	protected GameObject m_ModelObj = null;

	protected void Start()
	{
		if (m_ModelPrefab != null && m_ModelRoot != null && m_ModelObj == null)
			m_ModelObj = NGUITools.AddChild(m_ModelRoot, m_ModelPrefab);
	}

	public void CloseLive3DGui()
	{
		if (m_ModelObj != null)
		{
			Destroy(m_ModelObj);
			m_ModelObj = null;
		}

		gameObject.SetActive(false);
	}
}
