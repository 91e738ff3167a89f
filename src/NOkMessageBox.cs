using UnityEngine;

/// <summary>
/// Single-button message box. Only one is open at a time: the shown box and its pending callback
/// live in static fields shared by every caller.
/// </summary>
public class NOkMessageBox : NGuiBase
{
	public static GameObject		sm_OkMessageBox = null;
	public static NEventDelegate	sm_OkMessageBoxEvent = null;

	public UILabel	m_TxCaption;
	public UILabel	m_TxContent;
	public UILabel	m_TxOk;

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_OkMessageBox == gameObject)
			sm_OkMessageBox = null;
	}

	public static NOkMessageBox OpenMessageBox(string cationText, string contentText, MonoBehaviour callbackObj = null, string callbackFunc = "")
	{
		return OpenMessageBox(cationText, contentText, NUtil.Localize("Tag_Confirm"), callbackObj, callbackFunc);
	}

	/// <summary>
	/// Any box already open is destroyed first and its pending callback is dropped unrun.
	/// </summary>
	public static NOkMessageBox OpenMessageBox(string cationText, string contentText, string buttonText, MonoBehaviour callbackObj, string callbackFunc)
	{
		CloseMessageBox();

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		sm_OkMessageBox = NManagerBase.sm_BaseInstance.PushDialog(NConstants.MessageBoxOk_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (sm_OkMessageBox == null)
			return null;

		NOkMessageBox box = sm_OkMessageBox.GetComponent<NOkMessageBox>();
		if (box == null)
			box = sm_OkMessageBox.AddComponent<NOkMessageBox>();

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = cationText;
		if (box.m_TxContent != null)
			box.m_TxContent.text = contentText;
		if (box.m_TxOk != null && string.IsNullOrEmpty(buttonText) == false)
			box.m_TxOk.text = buttonText;

		// A callback is kept only when both the object and the method name are given.
		if (callbackObj != null && string.IsNullOrEmpty(callbackFunc) == false)
			sm_OkMessageBoxEvent = new NEventDelegate(callbackObj, callbackFunc);
		else
			sm_OkMessageBoxEvent = null;

		return box;
	}

	public static void CloseMessageBox()
	{
		if (sm_OkMessageBox != null)
			Destroy(sm_OkMessageBox);

		sm_OkMessageBox = null;
		sm_OkMessageBoxEvent = null;
	}

	/// <summary>
	/// Closing runs the same callback as OK, once; it is cleared before it runs so a callback that
	/// opens a new box keeps the new box's callback.
	/// </summary>
	public override void OnClick_Close()
	{
		NEventDelegate okEvent = sm_OkMessageBoxEvent;
		sm_OkMessageBoxEvent = null;

		base.OnClick_Close();

		if (okEvent != null)
			okEvent.Execute();
	}
}
