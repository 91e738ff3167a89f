using UnityEngine;

/// <summary>
/// Dialog showing one web page (events, the service center) under a caption. The page closes the
/// dialog when it asks the web view to close.
/// </summary>
public class NEventWebpage : NGuiBase
{
	public UILabel		m_TxTitle;
	public NGreeWebview	m_View;

	public string TITLE
	{
		get { return m_TxTitle != null ? m_TxTitle.text : string.Empty; }
		set
		{
			if (m_TxTitle != null)
				m_TxTitle.text = value;
		}
	}

	protected override void Start()
	{
		base.Start();

		if (m_View != null && m_View.uniWebViewObject != null)
			m_View.uniWebViewObject.OnWebViewShouldClose += OnWebViewShouldClose;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (m_View != null && m_View.uniWebViewObject != null)
			m_View.uniWebViewObject.OnWebViewShouldClose -= OnWebViewShouldClose;
	}

	bool OnWebViewShouldClose(UniWebView webView)
	{
		if (m_View != null && m_View.uniWebViewObject == webView)
		{
			OnClick_Close();
			return true;
		}
		return false;
	}

	public void SetURL(string url)
	{
		if (m_View != null)
			m_View.SetURL(url, true);
	}
}
