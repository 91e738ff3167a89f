using UnityEngine;

/// <summary>
/// List of the players asking to join the player's guild. Members with the join authority accept
/// or reject the requests.
/// </summary>
public class NGuildRequestRecieveFrameGui : NAddScrollViewItem
{
	public static NGuildRequestRecieveFrameGui	sm_Instance = null;

	public UILabel	m_TxRequestCount;

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// The list is drawn now only when no request went out; the reply draws it otherwise.
		if (NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.Request_GuildJoinReqRecvList() == false)
			UpdateRequestRecieveFrameGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// One row per request, its label showing the asking player's number.
	/// </summary>
	public void UpdateRequestRecieveFrameGui()
	{
		UnActiveChild();

		NetGuildJoinReqRecvInfo[] requests = NGuildInven.sm_Instance != null ? NGuildInven.sm_Instance.RequestRecvs : null;
		int count = requests != null ? requests.Length : 0;

		for (int i = 0; i < count; ++i)
		{
			if (requests[i] == null)
				continue;

			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			UILabel label = obj.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = requests[i].user_seq.ToString();
		}

		if (m_TxRequestCount != null)
			m_TxRequestCount.text = count.ToString();

		ResetPosition();
	}

	bool CheckAuthority()
	{
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Join))
			return true;

		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
		return false;
	}

	public void OnClick_AcceptAll()
	{
		if (CheckAuthority() == false || NSession.sm_Session == null)
			return;

		foreach (NetGuildJoinReqRecvInfo request in NGuildInven.sm_Instance.RequestRecvs)
		{
			if (request != null)
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReqAccept(request));
		}
	}

	public void OnClick_RejectAll()
	{
		if (CheckAuthority() == false || NSession.sm_Session == null)
			return;

		foreach (NetGuildJoinReqRecvInfo request in NGuildInven.sm_Instance.RequestRecvs)
		{
			if (request != null)
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReqReject(request.user_seq));
		}
	}
}
