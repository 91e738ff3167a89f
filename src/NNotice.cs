using UnityEngine;

/// <summary>
/// Short notice text that closes by itself after m_WaitTime seconds. Only one is shown at a time;
/// a new notice replaces the one on screen. It is not part of the dialog stack, so the back key
/// does not close it.
/// </summary>
public class NNotice : NGuiBase
{
	public static NNotice	sm_Instance = null;

	public UILabel	m_TxNotice;
	// Seconds shown before the close tweens start; callers may change it after opening.
	public float	m_WaitTime = 1.5f;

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

	// Unscaled time, so a notice also closes while the game is paused or slowed.
	void Update()
	{
		if (m_WillClose)
			return;

		m_ProcTime += Time.unscaledDeltaTime;
		if (m_ProcTime >= m_WaitTime)
			OnClick_Close();
	}

	/// <summary>
	/// waitTime 0 or less keeps the default display time.
	/// </summary>
	public static NNotice OpenNotice(string text, float waitTime = 0.0f)
	{
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject noticeObj = NManagerBase.sm_BaseInstance.CreateGui(NConstants.NNotice_Path);
		if (noticeObj == null)
			return null;

		NNotice notice = noticeObj.GetComponent<NNotice>();
		if (notice == null)
			notice = noticeObj.AddComponent<NNotice>();

		sm_Instance = notice;

		if (notice.m_TxNotice != null)
			notice.m_TxNotice.text = text;
		if (waitTime > 0.0f)
			notice.m_WaitTime = waitTime;

		return notice;
	}

	public override void OnNotify_Close()
	{
		if (sm_Instance == this)
			sm_Instance = null;

		base.OnNotify_Close();
	}
}
