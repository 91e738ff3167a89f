/*
 * Opening a box first closes any earlier one without running its callbacks, then pushes the dialog
 * and stores the price and both callbacks on the new box. Yes, No and the close button all go
 * through Close, which clears the callbacks and the static instance before any callback runs.
 */
using UnityEngine;

/// <summary>
/// Yes/No box that asks to spend rubies. Yes runs its callback only when the player holds the
/// price; otherwise the ruby shortage dialog opens instead.
/// </summary>
public class NYNRubyMessageBox : NGuiBase
{
	public static NYNRubyMessageBox	sm_Instance = null;

	public UILabel	m_TxCaption;
	public UILabel	m_TxContent;
	public UILabel	m_TxRuby;

	/// <summary>
	/// The price in rubies: Yes checks the balance against it, and m_TxRuby shows it.
	/// </summary>
	protected int				m_Ruby = 0;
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

	public static NYNRubyMessageBox OpenMessageBox(string cationText, string contentText, int ruby, NEventDelegate yesEvent, NEventDelegate noEvent = null)
	{
		CloseMessageBox();

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NMessageBoxYNRuby_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NYNRubyMessageBox box = boxObj.GetComponent<NYNRubyMessageBox>();
		if (box == null)
			box = boxObj.AddComponent<NYNRubyMessageBox>();

		sm_Instance = box;

		box.m_Ruby = ruby;
		box.m_YesEvent = yesEvent;
		box.m_NoEvent = noEvent;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = cationText;
		if (box.m_TxContent != null)
			box.m_TxContent.text = contentText;
		if (box.m_TxRuby != null)
			box.m_TxRuby.text = NUtil.GetMoneyString(ruby.ToString());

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

	/// <summary>
	/// The box closes in both cases; with too few rubies the yes callback is dropped.
	/// </summary>
	public void OnClick_Yes()
	{
		// The callback is copied first because Close sets m_YesEvent to null.
		NEventDelegate yesEvent = m_YesEvent;
		Close();

		if (NUserInstance.CheckWealthBalance(WealthType.Ruby, m_Ruby, 2) == false)
			return;

		if (yesEvent != null)
			yesEvent.Execute();
	}

	public void OnClick_No()
	{
		// The callback is copied here for the same reason, since Close clears m_NoEvent.
		NEventDelegate noEvent = m_NoEvent;
		Close();

		if (noEvent != null)
			noEvent.Execute();
	}

	public override void OnClick_Close()
	{
		OnClick_No();
	}

	void Close()
	{
		m_YesEvent = null;
		m_NoEvent = null;

		// A newer box may already hold sm_Instance, and that reference must not be cleared.
		if (sm_Instance == this)
			sm_Instance = null;

		base.OnClick_Close();
	}
}
