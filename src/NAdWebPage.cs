using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event pages shown at the title, one after another from NNotifyInven's event list. A page whose
/// "not today" toggle is on is stored with today's date, so the list skips it until tomorrow.
/// </summary>
public class NAdWebPage : NEventWebpage
{
	public UILabel m_TxPage;
	public UIToggle m_TgNotToday;

	protected virtual List<NNotifyInven.NOTICE_URL_INFO> GetUrlList()
	{
		return NNotifyInven.sm_Instance != null ? NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST : null;
	}

	protected virtual int PageIndex
	{
		get { return NNotifyInven.sm_Instance != null ? NNotifyInven.sm_Instance.m_EventPage : 0; }
		set
		{
			if (NNotifyInven.sm_Instance != null)
				NNotifyInven.sm_Instance.m_EventPage = value;
		}
	}

	protected NNotifyInven.NOTICE_URL_INFO CurrentInfo
	{
		get
		{
			List<NNotifyInven.NOTICE_URL_INFO> list = GetUrlList();
			int index = PageIndex;
			if (list == null || index < 0 || index >= list.Count)
				return null;
			return list[index];
		}
	}

	/// <summary>
	/// Starts again from the first page of the list.
	/// </summary>
	public void PageInit()
	{
		PageIndex = 0;
		UpdatePage();
	}

	protected void UpdatePage()
	{
		List<NNotifyInven.NOTICE_URL_INFO> list = GetUrlList();
		NNotifyInven.NOTICE_URL_INFO info = CurrentInfo;
		if (info == null)
		{
			OnClick_Close();
			return;
		}

		if (m_View != null)
			m_View.SetURL(info.URL, true);

		if (m_TxPage != null)
			m_TxPage.text = string.Format("{0}/{1}", PageIndex + 1, list.Count);

		if (m_TgNotToday != null)
			m_TgNotToday.value = false;
	}

	/// <summary>
	/// The key is the URL's hash, as NNotifyInven reads it when the list is built.
	/// </summary>
	protected void SaveNotToday()
	{
		if (m_TgNotToday == null || m_TgNotToday.value == false)
			return;

		NNotifyInven.NOTICE_URL_INFO info = CurrentInfo;
		if (info == null || string.IsNullOrEmpty(info.URL))
			return;

		PlayerPrefs.SetString(info.URL.GetHashCode().ToString(), DateTime.Now.ToLongDateString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// After the last page the dialog closes.
	/// </summary>
	public void OnClick_Next()
	{
		SaveNotToday();

		List<NNotifyInven.NOTICE_URL_INFO> list = GetUrlList();
		PageIndex = PageIndex + 1;
		if (list == null || PageIndex >= list.Count)
		{
			OnClick_Close();
			return;
		}

		UpdatePage();
	}

	public void OnClick_Link()
	{
		NNotifyInven.NOTICE_URL_INFO info = CurrentInfo;
		if (info != null && string.IsNullOrEmpty(info.Link) == false)
			Application.OpenURL(info.Link);
	}

	public override void OnClick_Close()
	{
		if (m_WillClose)
			return;

		SaveNotToday();
		base.OnClick_Close();
		OpenNextPage();
	}

	protected virtual bool OpensNoticesAfter
	{
		get { return true; }
	}

	/// <summary>
	/// Game notices wait behind the event pages: they open once these are closed.
	/// </summary>
	protected void OpenNextPage()
	{
		if (OpensNoticesAfter == false)
			return;

		if (NGameNoticeWebPage.sm_Instance != null || NTitleManager.sm_Instance == null || NNotifyInven.sm_Instance == null)
			return;

		if (NNotifyInven.sm_Instance.DATA_NOTICE_URL_LIST.Count > 0)
			NTitleManager.sm_Instance.StartCoroutine(NTitleManager.sm_Instance.OpenGameNoticePage());
	}
}
