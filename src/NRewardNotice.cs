using UnityEngine;

/// <summary>
/// Notice for a received reward, on its own layout; like NNotice it closes by itself after
/// m_WaitTime seconds and a new one replaces the one on screen.
/// </summary>
public class NRewardNotice : NGuiBase
{
	public static NRewardNotice	sm_Instance = null;

	public UILabel	m_TxNotice;
	public float	m_WaitTime = 2.0f;

	protected float	m_ProcTime = 0.0f;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	void Update()
	{
		if (m_WillClose)
			return;

		m_ProcTime += Time.unscaledDeltaTime;
		if (m_ProcTime >= m_WaitTime)
			OnClick_Close();
	}

	public static NRewardNotice OpenNotice(string text)
	{
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject noticeObj = NManagerBase.sm_BaseInstance.CreateGui(NConstants.NRewardNotice_Path);
		if (noticeObj == null)
			return null;

		NRewardNotice notice = noticeObj.GetComponent<NRewardNotice>();
		if (notice == null)
			notice = noticeObj.AddComponent<NRewardNotice>();

		sm_Instance = notice;

		if (notice.m_TxNotice != null)
			notice.m_TxNotice.text = text;

		return notice;
	}
}
