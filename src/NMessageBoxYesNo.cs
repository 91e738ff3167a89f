using UnityEngine;

/// <summary>
/// Yes/No message box whose buttons run NEventDelegate callbacks. Only one is open at a time;
/// sm_Instance is the shown box.
/// </summary>
public class NMessageBoxYesNo : NGuiBase
{
	public static NMessageBoxYesNo	sm_Instance = null;

	public UILabel	m_TxCaption;
	public UILabel	m_TxContent;
	public UILabel	m_TxYes;
	public UILabel	m_TxNo;

	protected NEventDelegate	m_YesEvent = null;
	protected NEventDelegate	m_NoEvent = null;

	public string TxYes
	{
		get { return m_TxYes != null ? m_TxYes.text : string.Empty; }
		set
		{
			if (m_TxYes != null)
				m_TxYes.text = value;
		}
	}

	public string TxNo
	{
		get { return m_TxNo != null ? m_TxNo.text : string.Empty; }
		set
		{
			if (m_TxNo != null)
				m_TxNo.text = value;
		}
	}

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

	public static NMessageBoxYesNo OpenMessageBoxYesNo(string contentText, NEventDelegate Notify, NEventDelegate NoNotify = null)
	{
		return OpenMessageBoxYesNo(NUtil.Localize("Label_Common_Notify"), contentText, Notify, NoNotify);
	}

	public static NMessageBoxYesNo OpenMessageBoxYesNo(string cationText, string contentText, NEventDelegate Notify, NEventDelegate NoNotify = null)
	{
		return OpenMessageBoxYesNo(cationText, contentText, string.Empty, string.Empty, Notify, NoNotify);
	}

	/// <summary>
	/// Empty button texts keep the prefab's labels. An open box is closed first and its callbacks
	/// are dropped unrun.
	/// </summary>
	public static NMessageBoxYesNo OpenMessageBoxYesNo(string cationText, string contentText, string yesText, string noText, NEventDelegate Notify, NEventDelegate NoNotify)
	{
		if (sm_Instance != null)
			sm_Instance.CloseMessageBox();

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog("Resources/Prefabs/UI/MsgBox/NMessageBoxYesNoPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NMessageBoxYesNo box = boxObj.GetComponent<NMessageBoxYesNo>();
		if (box == null)
			box = boxObj.AddComponent<NMessageBoxYesNo>();

		sm_Instance = box;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = cationText;
		if (box.m_TxContent != null)
			box.m_TxContent.text = contentText;
		if (string.IsNullOrEmpty(yesText) == false)
			box.TxYes = yesText;
		if (string.IsNullOrEmpty(noText) == false)
			box.TxNo = noText;

		box.m_YesEvent = Notify;
		box.m_NoEvent = NoNotify;
		return box;
	}

	/// <summary>
	/// Closes the box without running either callback.
	/// </summary>
	public void CloseMessageBox()
	{
		m_YesEvent = null;
		m_NoEvent = null;

		if (sm_Instance == this)
			sm_Instance = null;

		Destroy(gameObject);
	}

	/// <summary>
	/// Each callback is cleared before it runs, so a second click cannot fire it twice.
	/// </summary>
	public void OnClick_Yes()
	{
		NEventDelegate yesEvent = m_YesEvent;
		m_YesEvent = null;
		m_NoEvent = null;

		if (sm_Instance == this)
			sm_Instance = null;

		base.OnClick_Close();

		if (yesEvent != null)
			yesEvent.Execute();
	}

	public void OnClick_No()
	{
		NEventDelegate noEvent = m_NoEvent;
		m_YesEvent = null;
		m_NoEvent = null;

		if (sm_Instance == this)
			sm_Instance = null;

		base.OnClick_Close();

		if (noEvent != null)
			noEvent.Execute();
	}

	/// <summary>
	/// Closing the box counts as No.
	/// </summary>
	public override void OnClick_Close()
	{
		OnClick_No();
	}
}
