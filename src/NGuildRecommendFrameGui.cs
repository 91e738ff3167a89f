using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// List of the guilds the server recommends to a player without a guild; each row can join or ask
/// to join.
/// </summary>
public class NGuildRecommendFrameGui : NAddScrollViewItem
{
	public static NGuildRecommendFrameGui	sm_Instance = null;

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpRecommendFrameGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Redraws the rows from the guild inventory's recommend list.
	/// </summary>
	public void UpRecommendFrameGui()
	{
		UnActiveChild();

		if (NGuildInven.sm_Instance == null)
			return;

		List<NetGuildInfo> recommends = NGuildInven.sm_Instance.Recommends;
		if (recommends == null)
			return;

		for (int i = 0; i < recommends.Count; ++i)
		{
			NetGuildInfo info = recommends[i];
			if (info == null)
				continue;

			GameObject obj = AddItemSelf();
			if (obj == null)
				continue;

			NGuildSRObjectGui itemGui = obj.GetComponent<NGuildSRObjectGui>();
			if (itemGui != null)
			{
				itemGui.m_GuildInfo = info;
				itemGui.UpdateGuildSRObjGui();
			}
		}

		ResetPosition();
	}
}
