using UnityEngine;

/// <summary>
/// Yes/No message box whose buttons call a method by name on the given objects. Only one is open
/// at a time; opening another drops the earlier one's callbacks unrun.
/// </summary>
public class NYNMessageBox : NGuiBase
{
	public static NYNMessageBox	sm_Instance = null;

	public UILabel	m_TxCaption;
	public UILabel	m_TxContent;

	protected NEventDelegate	m_YesEvent = null;
	protected NEventDelegate	m_NoEvent = null;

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

	public static NYNMessageBox OpenMessageBox(string cationText, string contentText, MonoBehaviour yesCallbackObj = null, string yesCallbackFunc = "", MonoBehaviour noCallbackObj = null, string noCallbackFunc = "")
	{
		CloseMessageBox();

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NMessageBoxYN_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NYNMessageBox box = boxObj.GetComponent<NYNMessageBox>();
		if (box == null)
			box = boxObj.AddComponent<NYNMessageBox>();

		sm_Instance = box;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = cationText;
		if (box.m_TxContent != null)
			box.m_TxContent.text = contentText;

		// An object without a method name gives no callback.
		if (yesCallbackObj != null && string.IsNullOrEmpty(yesCallbackFunc) == false)
			box.m_YesEvent = new NEventDelegate(yesCallbackObj, yesCallbackFunc);
		if (noCallbackObj != null && string.IsNullOrEmpty(noCallbackFunc) == false)
			box.m_NoEvent = new NEventDelegate(noCallbackObj, noCallbackFunc);

		return box;
	}

	public static void CloseMessageBox()
	{
		if (sm_Instance != null)
		{
			sm_Instance.m_YesEvent = null;
			sm_Instance.m_NoEvent = null;
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}
	}

	public void OnClick_Yes()
	{
		Close(m_YesEvent);
	}

	public void OnClick_No()
	{
		Close(m_NoEvent);
	}

	/// <summary>
	/// Closing the box counts as No.
	/// </summary>
	public override void OnClick_Close()
	{
		Close(m_NoEvent);
	}

	// The callbacks are cleared before the chosen one runs, so it fires once even if it opens a new box.
	void Close(NEventDelegate runEvent)
	{
		m_YesEvent = null;
		m_NoEvent = null;

		if (sm_Instance == this)
			sm_Instance = null;

		base.OnClick_Close();

		if (runEvent != null)
			runEvent.Execute();
	}
}
