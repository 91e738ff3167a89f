using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game notice pages shown at the title, paged like the event pages but from the notice list.
/// </summary>
public class NGameNoticeWebPage : NAdWebPage
{
	public static NGameNoticeWebPage sm_Instance = null;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (sm_Instance == this)
			sm_Instance = null;
	}

	protected override List<NNotifyInven.NOTICE_URL_INFO> GetUrlList()
	{
		return NNotifyInven.sm_Instance != null ? NNotifyInven.sm_Instance.DATA_NOTICE_URL_LIST : null;
	}

	protected override int PageIndex
	{
		get { return NNotifyInven.sm_Instance != null ? NNotifyInven.sm_Instance.m_GameNoticePage : 0; }
		set
		{
			if (NNotifyInven.sm_Instance != null)
				NNotifyInven.sm_Instance.m_GameNoticePage = value;
		}
	}

	/// <summary>
	/// Nothing waits behind the notices.
	/// </summary>
	protected override bool OpensNoticesAfter
	{
		get { return false; }
	}
}
