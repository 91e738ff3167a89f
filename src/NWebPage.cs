using UnityEngine;

/// <summary>
/// Dialog showing one web page (coupons, shop policy). The page can be loaded right after the
/// push and put on screen once the dialog has started.
/// </summary>
public class NWebPage : NEventWebpage
{
	protected bool m_ShowOnStart = false;
	protected bool m_Started = false;

	protected override void Start()
	{
		base.Start();

		m_Started = true;
		if (m_ShowOnStart && m_View != null)
			m_View.SetVisibility(true);
		m_ShowOnStart = false;
	}

	/// <summary>
	/// Loads the page; show puts it on screen at once, otherwise it appears when the dialog starts
	/// (at once when it already has).
	/// </summary>
	public void SetURL(string url, bool show)
	{
		if (m_View == null)
			return;

		m_View.SetURL(url, show || m_Started);
		m_ShowOnStart = !show && !m_Started;
	}
}
