// Stand-in for the UniWebView plug-in: UniWebView, a native web view over the game. Nothing is shown; it keeps the
// page it was asked to load and whether it is visible.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	// Asked before the view closes; any handler returning false keeps it open.
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	string m_Url = string.Empty;
	bool m_Visible = false;

	public string url
	{
		get { return m_Url; }
	}

	public bool visible
	{
		get { return m_Visible; }
	}

	public void Load(string url)
	{
		m_Url = url ?? string.Empty;
	}

	public void Show()
	{
		m_Visible = true;
	}

	public void Hide()
	{
		m_Visible = false;
	}

	// What the close button of the page does: the view hides when the handlers agree.
	public bool RequestClose()
	{
		bool close = true;
		if (OnWebViewShouldClose != null)
		{
			foreach (WebViewShouldCloseDelegate handler in OnWebViewShouldClose.GetInvocationList())
			{
				if (!handler(this))
					close = false;
			}
		}
		if (close)
			Hide();
		return close;
	}
}
