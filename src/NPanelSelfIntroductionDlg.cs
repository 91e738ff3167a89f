/*
 * Dialog for editing the player's self-introduction text. Start fills the input with the current
 * text, or with a localized prompt when the text is empty, and shows the length limit.
 * OnClick_Send checks the text in order for emptiness, length and banned words, stopping at the
 * first failure with a message while the dialog stays open. If every check passes, it starts the
 * save coroutine and closes the dialog without waiting for the server.
 */
using UnityEngine;

public class NPanelSelfIntroductionDlg : NGuiBase
{
	public UIInput m_Input;

	public UILabel m_lbMaxCountMessage;

	protected override void Start()
	{
		base.Start();
		if (m_Input != null && m_Input.label != null)
		{
			string text = ((!NUserInstance.sm_Instance) ? string.Empty : NUserInstance.sm_Instance.Introduction);
			m_Input.value = ((!string.IsNullOrEmpty(text)) ? text : NUtil.Localize("SelfIntro_Plz"));
		}
		if ((bool)m_lbMaxCountMessage)
		{
			m_lbMaxCountMessage.text = string.Format(NUtil.Localize("SelfIntro_Max_Notice"), NConstantsCS.Restriction.SELF_INTRODUCTION_LENGHT_MAX);
		}
	}

	public void OnClick_Send()
	{
		string text = string.Empty;
		if (m_Input != null)
		{
			text = m_Input.value;
		}
		if (string.IsNullOrEmpty(text))
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_SelfIntro_Err1"), null, string.Empty);
			return;
		}
		if (!NConstants.sm_Instance.CheckSelfIntroductionLength(text))
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_SelfIntro_Err3"), NConstantsCS.Restriction.SELF_INTRODUCTION_LENGHT_MAX), null, string.Empty);
			return;
		}
		if (NBadWordManager.sm_Instance.IsBadWordContain(text))
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_SelfIntro_Err4"), null, string.Empty);
			return;
		}
		// The dialog closes even when there is no session and nothing is sent.
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_UserEditSelfIntroduction(text));
		}
		OnClick_Close();
	}
}
