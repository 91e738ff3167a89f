/*
 * Shows the player's guild notice in a label and sends an edited notice to the server. Start fills
 * the label from the guild inventory's current guild. The click handler turns away text with bad
 * words, a member without notice authority or an unchanged notice, each with a message box.
 * Otherwise it builds a guild info carrying the new notice and the existing intro, and starts the
 * session's edit coroutine.
 */
using UnityEngine;

public class NPanelGuildNoticeDlg : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no panel exists.
    /// </summary>
    public static NPanelGuildNoticeDlg sm_Instance = null;
	public UILabel m_TxGuildNotice;	

    protected virtual void Awake()
    {		
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		// When there is no guild inventory or no guild, the label keeps whatever text it already
		// has.
		UpdateGuildNoticeDlg();
	}

	protected override void OnDestroy()
    {
		base.OnDestroy();
		sm_Instance = null;
	}

	private void UpdateGuildNoticeDlg()
    {
        NGuildInstance guildInst = null;
        if ( NGuildInven.sm_Instance != null)
        {
            guildInst = NGuildInven.sm_Instance.MyGuildInst;
        }

        if ( guildInst != null )
        {
            if ( m_TxGuildNotice != null )
            {
                m_TxGuildNotice.text = guildInst.Notice;
            }
        }
	}

	public void OnSubmit_GuildNotice()
	{
	}

    /// <summary>
    /// Each rejection returns before OnClick_Close, so the panel stays open for the player to
    /// change the text; only a null label or a sent request reaches the close at the end.
    /// </summary>
    public void OnClick_GuildNotice()
    {
        if (m_TxGuildNotice != null)
        {
            NetGuildInfo guildinfo = new NetGuildInfo();

            // 욕설이 있는지 체크한다.
            if (NBadWordManager.sm_Instance.IsBadWordContain(m_TxGuildNotice.text))
            {
                //  욕설이나 나쁜 단어가 포함 되어 있습니다.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_Edit_Err1"));
                return;
            }

            if (NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Notice) == false)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION_NOTICE"));
                return;
            }
            if (m_TxGuildNotice != null)
            {
                // CompareTo returns 0 only for equal strings, so submitting the same notice again
                // is refused.
                if (NGuildInven.sm_Instance.MyGuildInst.Notice.CompareTo(m_TxGuildNotice.text) == 0)
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION_NO_CHANGE"));
                    return;
                }
                else
                {
                    guildinfo.guild_notice = m_TxGuildNotice.text;
                    if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
                    {
                        guildinfo.guild_intro = NGuildInven.sm_Instance.MyGuildInst.Intro;
                    }
                    else
                    {
                        guildinfo.guild_intro = string.Empty;
                    }
                }
            }  
            if (NSession.sm_Session != null)
            {
                // The coroutine runs on the session object rather than on this panel, so closing
                // the panel just after does not stop the request.
                NSession.sm_Session.StartCoroutine(
                                    NSession.sm_Session.Process_GuildInfoEdit(
                                    guildinfo, false, true, false)
                                );
            }
        }
		OnClick_Close();
    }
}
