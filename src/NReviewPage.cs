/*
 * Hosts an in-game web view for the review page. The static OpenReviewPage pushes the dialog and
 * calls OpenReviewURL, which builds the address from the selected server, language and session
 * key. A subscription to the web view's close event, added in Start and removed in OnDestroy,
 * closes the dialog when the page asks to close.
 */
using System;
using UnityEngine;

//! 웹 페이지를 연다
public class NReviewPage : NGuiBase
{
	/// <summary>
	/// Last instance that ran Awake. It is cleared in OnDestroy.
	/// </summary>
	public static NReviewPage sm_Instance = null;
	public NGreeWebview m_view;
	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		if (m_view != null && m_view.uniWebViewObject != null)
		{
			m_view.uniWebViewObject.OnWebViewShouldClose += OnWebViewShouldClose;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
		if (m_view != null && m_view.uniWebViewObject != null)
		{
			m_view.uniWebViewObject.OnWebViewShouldClose -= OnWebViewShouldClose;
		}
	}

	/// <summary>
	/// Only a close request from this dialog's own web view closes the dialog and returns true. A
	/// request from any other view returns false and is left alone.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView)
	{
		//! 웹사이트에서 close 메시지를 호출한경우, 창을 닫는다. 명시적으로 닫는 버튼을 누른경우도 마찬가지.
		//! 그 이외 버튼은 웹사이트 이동처리.
		if (m_view != null && m_view.uniWebViewObject != null && m_view.uniWebViewObject == webView)
		{
			OnClick_Close();
			return true;
		}
		return false;
	}

	public void OpenReviewURL()
	{
		// The test page is the default, and it stays in use when there is no session or when the
		// selected server is neither TEST nor LIVE.
		string webpage = "http://test-review.example/gamereview";
		NSession session = NSession.sm_Session;
		if(session)
		{
			switch(session.UDWSelecteServer)
			{
			case NSession.UDWServerList.TEST:
				webpage = "http://test-review.example/gamereview";
				break;
			
			case NSession.UDWServerList.LIVE:
				webpage = "http://review.example/gamereview";
				break;
			}
		}
		
		string l_sessionkey = string.Empty;
		if (NSession.sm_Session != null && !string.IsNullOrEmpty(NSession.sm_Session.SessoinKey))
		{
			// Only the part of the session key before the first ':' is sent.
			l_sessionkey = NSession.sm_Session.SessoinKey.Split(':')[0];
		}
		// The query carries the lowercase language code, the configured ssn value and the trimmed
		// session key.
		string url = string.Format("{0}?lang={1}&ssn={2}&gusn={3}", webpage, NApplication.GetLanguageCode().ToString().ToLower(), NConstants.sm_Instance.UDW_ssn, l_sessionkey);

		if (m_view != null && !string.IsNullOrEmpty(url))
		{
			m_view.SetURL(url, true);
		}
	}

	public static void OpenReviewPage()
	{
		GameObject objReview = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NReviewPage.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if (objReview != null)
		{
			NReviewPage reviewGui = objReview.GetComponent<NReviewPage>();
			if (reviewGui != null)
			{
				reviewGui.OpenReviewURL();
			}
		}
	}
}
