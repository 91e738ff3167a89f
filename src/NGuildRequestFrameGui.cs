using UnityEngine;

/// <summary>
/// List of the guilds the player has asked to join and is waiting on; each row can cancel its
/// request.
/// </summary>
public class NGuildRequestFrameGui : NAddScrollViewItem
{
	public static NGuildRequestFrameGui	sm_Instance = null;

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// The list is drawn now only when no request went out; the reply draws it otherwise.
		if (NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.Request_GuildJoinReqList() == false)
			UpdateRequestFrameGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateRequestFrameGui()
	{
		UnActiveChild();

		if (NGuildInven.sm_Instance == null)
			return;

		NetGuildJoinReqInfo[] requests = NGuildInven.sm_Instance.Requests;
		if (requests == null)
			return;

		for (int i = 0; i < requests.Length; ++i)
		{
			NetGuildJoinReqInfo request = requests[i];
			if (request == null)
				continue;

			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			NGuildSRObjectGui itemGui = obj.GetComponent<NGuildSRObjectGui>();
			if (itemGui != null)
			{
				itemGui.m_GuildInfo = ToGuildInfo(request);
				itemGui.UpdateGuildSRObjGui();
			}
		}

		ResetPosition();
	}

	// The guild's full info is used when the inventory has it; otherwise it is built from the request.
	static NetGuildInfo ToGuildInfo(NetGuildJoinReqInfo request)
	{
		NetGuildInfo info = NGuildInven.sm_Instance.Find_NetGuildInfo(request.guild_seq);
		if (info != null)
			return info;

		info = new NetGuildInfo();
		info.guild_seq = request.guild_seq;
		info.guild_name = request.guild_name;
		info.guild_master_nickname = request.guild_master_nickname;
		info.guild_intro = request.guild_intro;
		info.guild_mark_layer1 = request.guild_mark_layer1;
		info.guild_mark_layer2 = request.guild_mark_layer2;
		info.rank = request.rank;
		info.lastWeekRank = request.lastWeekRank;
		return info;
	}
}
