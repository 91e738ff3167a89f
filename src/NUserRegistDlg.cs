/*
 * Nickname registration dialog. It checks the input in a fixed order (placeholder, allowed
 * characters, length, bad words) and asks for confirmation. On yes, it resets the user's
 * last-played positions and deck settings before sending the nickname. A GUI attachment is bound
 * on the first Update to a scene object found by name. Closing returns to the title after a short
 * delay.
 */
using UnityEngine;

public class NUserRegistDlg : NGuiBase
{
	/// <summary>
	/// Input equal to this placeholder gets the same message as empty input.
	/// </summary>
	public const string m_InitString = "터치해서 입력";

	public UIInput m_Input;

	public NGuiAttachment m_GuiAttachment;
	public string m_AttachmentName;
	protected bool		  m_InitAttachment = false;

	public string			RegistID
	{
		get 
		{ 
			if(m_Input != null)
				return m_Input.value;
			return string.Empty;
		}
		set 
		{
			if(m_Input != null)
				m_Input.value = value;
		}
	}

	protected override void Start()
	{
		base.Start();

		// The attachment stays disabled until Update finds its target.
		if(m_GuiAttachment != null)
			m_GuiAttachment.enabled = false;
	}

	protected void Update()
	{
		if(m_InitAttachment == false)
		{
			if(string.IsNullOrEmpty(m_AttachmentName) == false)
			{
				// The flag is set before the lookup, so the search happens only once even if the
				// object is not found.
				m_InitAttachment = true;

				GameObject obj = GameObject.Find(m_AttachmentName);
				if(obj != null && m_GuiAttachment != null)
				{
					m_GuiAttachment.m_AttachObj = obj;
					m_GuiAttachment.enabled = true;
				}
			}
		}
	}

	public void OnClick_TryRegist()
	{
		// The checks run in order and only the first failing one shows its message.
		if(string.IsNullOrEmpty(RegistID) == false)
		{
			if(string.Equals(RegistID, m_InitString))
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_NickName_Err1"), null);
			}
			else if(NConstants.sm_Instance.CheckNicknamePossibleChar(RegistID) == false)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_NickName_Err2"), null);
			}
			else if(NConstants.sm_Instance.CheckNicknameLength(RegistID) == false)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_NickName_Err3"), null);
			}
			else if(NBadWordManager.sm_Instance.IsBadWordContain(RegistID) == true)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_NickName_Err4"), null);
			}
			else
			{
				// Try_Regist is named as a string and runs only if the player confirms.
				NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
				                             string.Format(NUtil.Localize("Message_NickName_Req"), RegistID),
				                             this,  "Try_Regist", null);
			}
		}
		else
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_NickName_Err1"), null);
		}
	}

	public void Try_Regist()
	{
		if(NUserInstance.sm_Instance != null)
		{
			// All last-played positions are cleared before the nickname request.
			NUserInstance.sm_Instance.LastAdvStage = 0;
			NUserInstance.sm_Instance.LastAdvWorld = 0;
			NUserInstance.sm_Instance.LastChapter = 0;
			NUserInstance.sm_Instance.LastLevelOfDifficulty = 0;
			NUserInstance.sm_Instance.LastRaid = 0;
			NUserInstance.sm_Instance.LastStageIdx = 0;
			NUserInstance.sm_Instance.LastStoryChapter = 0;
			NUserInstance.sm_Instance.LastStoryLevelOfDifficulty = 0;
			NUserInstance.sm_Instance.LastStoryStage = 0;
			NUserInstance.sm_Instance.LastStoryWorld = 0;
		}
		NConfigManager.LastDeck = 1;
		NConfigManager.LastGuildGate = 1;

		if(NCardTroopInven.sm_Instance != null)
		{
			NCardTroopInven.sm_Instance.ClearDirty();
			// After clearing, only the base troop matching LastDeck, deck 1, is marked dirty.
			NCardTroopInven.sm_Instance.SetDirty(TroopType.Troop_Base, (NTroopsNo)NConfigManager.LastDeck);
		}

		// The nickname is read from the input again when the player confirms.
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_UserNickRegist(RegistID));
	}

	public override void OnClick_Close ()
	{
		if (NRegistManager.sm_Instance) {
			// The 0.4 s wait runs on the manager, so it does not depend on this dialog after
			// base.OnClick_Close.
			NRegistManager.sm_Instance.StartCoroutine(NRegistManager.sm_Instance.GotoTitleCo (0.4f));
		}

		base.OnClick_Close ();
	}
}
