/*
 * Lets a player with guild gold authority send guild gold to the member given by ToUserSeq and
 * NickName. UpdateGuildGoldSendDlg reads the guild's gold, resets the amount and shows the
 * remaining sends out of five. The add buttons and typed input both pass through SetSendGold,
 * which caps the amount at the guild's gold and enables the send button only between 1,000 and
 * 50,000. OnClick_SendGuildGold checks authority, range and count again, then shows a yes/no box
 * whose Yes calls _SendGuildGold to start the session request.
 */
using UnityEngine;
using WebPacket;

public class NPanelGuildGoldSendDlg : NGuiBase
{
	public static NPanelGuildGoldSendDlg sm_Instance = null;

	public UILabel m_TxGuildGold;
	public UILabel m_TxSendGold;
	public UILabel m_TxSendCount;
	public UIButton m_btnSendGold;

	/// <summary>
	/// m_GuildGold caps every amount. It stays 0 if no guild instance exists, which clamps any
	/// amount to 0.
	/// </summary>
	ulong m_GuildGold;
	ulong m_SendGold;

	protected ulong m_ToUserSeq;
	public ulong ToUserSeq { get { return m_ToUserSeq; } set { m_ToUserSeq = value; } }

	protected string m_NickName;
	public string NickName { get { return m_NickName; } set { m_NickName = value; } }

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		UpdateGuildGoldSendDlg();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	public void UpdateGuildGoldSendDlg()
	{
		// 길드 골드 데이터 받아오기
		NGuildInstance guildInst = null;
		if (NGuildInven.sm_Instance != null)
			guildInst = NGuildInven.sm_Instance.MyGuildInst;

		if (guildInst != null)
			m_GuildGold = guildInst.Gold;

		if (m_TxGuildGold != null)
			m_TxGuildGold.text = NUtil.GetMoneyString(m_GuildGold.ToString());

		SetSendGold(0);

		if (m_TxSendGold != null)
			m_TxSendGold.text = NUtil.GetMoneyString(m_SendGold.ToString());

		int sendGoldCount = NGuildInven.sm_Instance.GetSendGoldCount();
		// Five sends is the limit, the same one checked in OnClick_SendGuildGold. For example,
		// after 2 sends the label shows 3.
		int remainCount = 5 - sendGoldCount;

		if (m_TxSendCount != null)
			m_TxSendCount.text = remainCount.ToString();
	}

	#region Button_Event

	public void OnClick_AddSendGold(int addGold)
	{
		// 길드 골드 양
		m_SendGold += (ulong)addGold;

		if (m_SendGold > m_GuildGold)
			m_SendGold = m_GuildGold;

		// An addGold of 0 works as a reset: the amount returns to 0 after the add and the clamp.
		if (addGold == 0)
			m_SendGold = 0;

		SetSendGold(m_SendGold);

		if (m_TxSendGold != null)
			m_TxSendGold.text = NUtil.GetMoneyString(m_SendGold.ToString());
	}

	public void OnClick_SendGuildGold()
	{
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Gold))
		{
			if (m_SendGold < 1000 || m_SendGold > 50000)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Guild_SendGold_Err1"), "1,000", "50,000"));
				return;
			}

			int sendGoldCount = NGuildInven.sm_Instance.GetSendGoldCount();
			if (sendGoldCount < 5)
			{
				// The Yes callback is found by the name "_SendGuildGold", so renaming that method
				// breaks confirmation.
				NMessageBoxYesNo.OpenMessageBoxYesNo(string.Format(NUtil.Localize("Guild_Gold_Send_Confirm"), m_NickName, NUtil.GetMoneyString(m_SendGold.ToString())), new NEventDelegate(this, "_SendGuildGold"));
			}
			else
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_SendGold_Err2"));
			}
		}
		else
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
		}
	}

	public void _SendGuildGold()
	{
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildGoldSend(ToUserSeq, (uint)m_SendGold, NickName));
		}
	}

	public void OnInput_SendGold(UILabel uiSendGold)
	{
		if (string.IsNullOrEmpty(uiSendGold.text))
		{
			uiSendGold.text = "0";
			return;
		}

		// Typed text is parsed, clamped through SetSendGold, and written back in money format, so
		// an entry above the guild's gold shows the capped value.
		SetSendGold(NUtil.GetMoneyNumber(uiSendGold.text));
		uiSendGold.text = NUtil.GetMoneyString(m_SendGold.ToString());
	}
	#endregion

	void SetSendGold(ulong sendGold)
	{
		m_SendGold = sendGold;

		if (m_SendGold > m_GuildGold)
			m_SendGold = m_GuildGold;

		if (m_SendGold < 1000 || m_SendGold > 50000)
		{
			if (m_btnSendGold != null)
			{
				m_btnSendGold.enabled = false;
				m_btnSendGold.SetState(UIButtonColor.State.Disabled, true);
			}
		}
		else
		{
			if (m_btnSendGold != null)
			{
				m_btnSendGold.enabled = true;
				m_btnSendGold.SetState(UIButtonColor.State.Normal, true);
			}
		}
	}
}
