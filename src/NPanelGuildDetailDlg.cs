using UnityEngine;

/// <summary>
/// Detail dialog of a guild picked in a list. BaseInfo is set by the opener; later replies about
/// the same guild redraw it from the guild inventory.
/// </summary>
public class NPanelGuildDetailDlg : NUpdateGuildInfoGui
{
	public static NPanelGuildDetailDlg	sm_Instance = null;

	public NetGuildInfo BaseInfo
	{
		get { return _BaseInfo; }
		set { _BaseInfo = value; }
	}

	protected virtual void Awake()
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
		sm_Instance = null;
	}

	/// <summary>
	/// Takes the newest info of the same guild from the inventory and redraws it.
	/// </summary>
	public void UpdateGui()
	{
		if (_BaseInfo != null && NGuildInven.sm_Instance != null)
		{
			NetGuildInfo newInfo = NGuildInven.sm_Instance.Find_NetGuildInfo(System.Convert.ToUInt64(_BaseInfo.guild_seq));
			if (newInfo != null)
				_BaseInfo = newInfo;
		}

		UpdateGui_GuildInfomation();
	}
}
