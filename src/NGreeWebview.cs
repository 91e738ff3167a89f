using UnityEngine;

/// <summary>
/// Web view area of a dialog, backed by the native web view on the same object. It is hidden
/// when the dialog goes away.
/// </summary>
public class NGreeWebview : MonoBehaviour
{
	[HideInInspector]
	public UniWebView	uniWebViewObject = null;

	void Awake()
	{
		uniWebViewObject = GetComponent<UniWebView>();
		if (uniWebViewObject == null)
			uniWebViewObject = gameObject.AddComponent<UniWebView>();
	}

	void OnDestroy()
	{
		if (uniWebViewObject != null)
			uniWebViewObject.Hide();
	}

	/// <summary>
	/// Loads the page; show puts the view on screen at once.
	/// </summary>
	public void SetURL(string url, bool show)
	{
		if (uniWebViewObject == null || string.IsNullOrEmpty(url))
			return;

		uniWebViewObject.Load(url);
		SetVisibility(show);
	}

	public void SetVisibility(bool visible)
	{
		if (uniWebViewObject == null)
			return;

		if (visible)
			uniWebViewObject.Show();
		else
			uniWebViewObject.Hide();
	}
}
