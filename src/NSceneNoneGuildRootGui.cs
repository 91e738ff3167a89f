/*
 * Root GUI of the guild scene with four tabs: join, rank, create and request. Each handler acts
 * only when its toggle, at fixed index 0 to 3, is on. It then closes the other three dialogs and
 * creates its own if that dialog is absent. Start asks NGuildInven for the join request list, and
 * sm_Instance is valid from Awake until OnDestroy.
 */
using GameLoad;
using System.Runtime.CompilerServices;
using UnityEngine;

public class NSceneNoneGuildRootGui : NSceneRootGuiBase
{
	/// <summary>
	/// Order must be 0 join, 1 rank, 2 create, 3 request, matching the fixed indices the handlers
	/// check.
	/// </summary>
	public UIToggle[] m_GuildToggles;

	public static NSceneNoneGuildRootGui sm_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		if (NGuildInven.sm_Instance != null)
		{
			NGuildInven.sm_Instance.Request_GuildJoinReqList();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Returns to the previous stage scene through the guild manager. It does nothing if no manager
	/// exists.
	/// </summary>
	public void OnClick_PreStage()
	{
		if (NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

	/// <summary>
	/// The value check lets only the toggle being turned on do any work, so a handler for a tab
	/// being switched off closes and creates nothing.
	/// </summary>
	public void OnToggle_GuildJoin()
	{
		if (m_GuildToggles != null && 0 < m_GuildToggles.Length && m_GuildToggles[0] != null && m_GuildToggles[0].value)
		{
			if ((bool)NPanelGuildRankDlg.sm_Instance)
			{
				NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildCreateDlg.sm_Instance)
			{
				NPanelGuildCreateDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildRequestDlg.sm_Instance)
			{
				NPanelGuildRequestDlg.sm_Instance.OnNotify_Close();
			}
			if (NPanelGuildJoinDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
			{
				NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildJoinDlg.prefab", null, CachingType.Mortality_LoadStep);
			}
		}
	}

	public void OnToggle_GuildRank()
	{
		if (m_GuildToggles != null && 1 < m_GuildToggles.Length && m_GuildToggles[1] != null && m_GuildToggles[1].value)
		{
			if ((bool)NPanelGuildJoinDlg.sm_Instance)
			{
				NPanelGuildJoinDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildCreateDlg.sm_Instance)
			{
				NPanelGuildCreateDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildRequestDlg.sm_Instance)
			{
				NPanelGuildRequestDlg.sm_Instance.OnNotify_Close();
			}
			if (NPanelGuildRankDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
			{
				NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildRankDlg.prefab", null, CachingType.Mortality_LoadStep);
			}
		}
	}

	public void OnToggle_GuildCreate()
	{
		if (m_GuildToggles != null && 2 < m_GuildToggles.Length && m_GuildToggles[2] != null && m_GuildToggles[2].value)
		{
			if ((bool)NPanelGuildJoinDlg.sm_Instance)
			{
				NPanelGuildJoinDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildRankDlg.sm_Instance)
			{
				NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildRequestDlg.sm_Instance)
			{
				NPanelGuildRequestDlg.sm_Instance.OnNotify_Close();
			}
			if (NPanelGuildCreateDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
			{
				NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildCreateDlg.prefab", null, CachingType.Mortality_LoadStep);
			}
		}
	}

	public void OnToggle_GuildRequest()
	{
		if (m_GuildToggles != null && 3 < m_GuildToggles.Length && m_GuildToggles[3] != null && m_GuildToggles[3].value)
		{
			if ((bool)NPanelGuildJoinDlg.sm_Instance)
			{
				NPanelGuildJoinDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildRankDlg.sm_Instance)
			{
				NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
			}
			if ((bool)NPanelGuildCreateDlg.sm_Instance)
			{
				NPanelGuildCreateDlg.sm_Instance.OnNotify_Close();
			}
			if (NPanelGuildRequestDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
			{
				NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildRequestDlg.prefab", null, CachingType.Mortality_LoadStep);
			}
		}
	}
}
