/*
 * Root GUI of the guild scene. It switches among seven tab panels: lobby, member, castle, dungeon,
 * laboratory, shop and rank. Each OnToggle_ handler records the tab in m_MenuIndex, closes the
 * other panels' dialogs, creates its own dialog if it is not open, and then calls UpdateToggle to
 * sync the toggle and the top menu. On Start it refreshes the new-marks and opens the tab held in
 * the static reservation. It also requests the war result when a war ended while the player was
 * away. During a guild war, Update reopens the attack dialog for the gate stored in
 * NGuildInven.GuildLastScreen and then clears that value.
 */
using GameLoad;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// 길드 씬 Root GUI
/// </summary>
public class NSceneGuildRootGui : NSceneRootGuiBase
{
	/// <summary>
	/// UpdateToggle uses these values as indices into m_GuildToggles, so the inspector array must
	/// follow the same order: 0 is lobby through 6 for rank.
	/// </summary>
	public enum GuildMenu
	{
		GM_LOBBY = 0,
		GM_MEMBER = 1,
		GM_CASTLE = 2,
		GM_DUNGEN = 3,
		GM_LABORATORY = 4,
		GM_SHOP = 5,
		GM_RANK = 6,
		GM_END = 7
	}

	/// <summary>
	/// Indexed by GuildMenu value. The array may be shorter than the enum or hold null entries,
	/// because UpdateToggle checks both.
	/// </summary>
	public UIToggle[] m_GuildToggles;

	/// <summary>
	/// The objects below are shown or hidden only by UpdateGuildNewMark, except that
	/// OnToggle_Member also hides the member mark.
	/// </summary>
	public GameObject m_NewLobbyObj;

	public GameObject m_NewLabObj;

	/// <summary>
	/// Shows the NewLab count, even when that count is zero and the lab mark is hidden.
	/// </summary>
	public UILabel m_NewLabCount;

	public GameObject m_NewMemberObj;

	public GameObject m_NewCastleObj;

	/// <summary>
	/// While true, Update returns at once, so the stored last screen is neither reopened nor
	/// cleared.
	/// </summary>
	[HideInInspector]
	public bool m_LockLastScreen;

	/// <summary>
	/// Starts at GM_LOBBY (0). Each OnToggle_ handler and UpdateToggleReservation write it, and
	/// UpdateToggle reads it.
	/// </summary>
	[HideInInspector]
	private GuildMenu m_MenuIndex;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no guild root GUI is alive.
	/// </summary>
	public static NSceneGuildRootGui sm_Instance = null;

	/// <summary>
	/// Static, so code outside this scene can set it before the scene loads to choose the opening
	/// tab. UpdateToggleReservation uses it once and resets it to lobby.
	/// </summary>
	public static GuildMenu m_ToggleReservation;

	public static GuildMenu ToggleReservation
	{
		get
		{
			return m_ToggleReservation;
		}
		set
		{
			m_ToggleReservation = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateGuildNewMark();
		UpdateToggleReservation();
		// If the war state is now None but the last recorded state was War, the war ended while
		// the player was elsewhere, so the result is requested here.
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.WarState == NGuildWarState.None && NGuildInven.sm_Instance.LastWarState == NGuildWarState.War)
		{
			NGuildInven.sm_Instance.Request_GuildWarResult(true);
		}
		// LastWarState is reset after the check so that the result request fires only once per
		// finished war.
		if ((bool)NGuildInven.sm_Instance)
		{
			NGuildInven.sm_Instance.LastWarState = NGuildWarState.None;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Chooses the tab to open. Without NGuildInven or a guild instance, the reservation is forced
	/// to lobby. A reservation that differs from m_MenuIndex is adopted and reset. For example,
	/// with reservation GM_SHOP and index GM_LOBBY, the index becomes GM_SHOP, the reservation
	/// becomes GM_LOBBY, and the shop opens. A reservation equal to the current index is left
	/// unchanged.
	/// </summary>
	public void UpdateToggleReservation()
	{
		bool flag = false;
		if (NGuildInven.sm_Instance != null)
		{
			flag = NGuildInven.sm_Instance.MyGuildInst != null;
		}
		if (!flag)
		{
			ToggleReservation = GuildMenu.GM_LOBBY;
		}
		if (m_MenuIndex != ToggleReservation)
		{
			m_MenuIndex = ToggleReservation;
			ToggleReservation = GuildMenu.GM_LOBBY;
		}
		// While a war is in Ready or War state, a lobby choice is redirected to the castle tab.
		if (m_MenuIndex == GuildMenu.GM_LOBBY && NGuildInven.sm_Instance != null && (NGuildInven.sm_Instance.WarState == NGuildWarState.Ready || NGuildInven.sm_Instance.WarState == NGuildWarState.War))
		{
			m_MenuIndex = GuildMenu.GM_CASTLE;
		}
		switch (m_MenuIndex)
		{
		case GuildMenu.GM_LOBBY:
			OnToggle_Lobby();
			break;
		case GuildMenu.GM_MEMBER:
			OnToggle_Member();
			break;
		case GuildMenu.GM_CASTLE:
			OnToggle_Castle();
			break;
		// A dungeon choice opens the lobby tab, which leaves m_MenuIndex at GM_LOBBY, and pushes
		// the training dialog on top if it is not already shown. OnToggle_Dungeon is not called.
		case GuildMenu.GM_DUNGEN:
			OnToggle_Lobby();
			if (NGuildManager.sm_Instance != null && NGuildTrainingGui.sm_Instance == null)
			{
				NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildTrainingDlg.prefab", CachingType.Mortality_LoadStep);
			}
			break;
		case GuildMenu.GM_LABORATORY:
			OnToggle_Laboratory();
			break;
		case GuildMenu.GM_SHOP:
			OnToggle_Shop();
			break;
		case GuildMenu.GM_RANK:
			OnToggle_Rank();
			break;
		}
	}

	/// <summary>
	/// Turns on the toggle at index m_MenuIndex. A negative index is clamped to 0, and an index
	/// past the array or a null entry is skipped. It then selects the top menu type: the Seal
	/// variant for the castle tab and the GF variant for every other tab.
	/// </summary>
	private void UpdateToggle()
	{
		int num = (int)m_MenuIndex;
		if (num < 0)
		{
			num = 0;
		}
		if (m_GuildToggles != null && num < m_GuildToggles.Length && m_GuildToggles[num] != null)
		{
			m_GuildToggles[num].value = true;
		}
		if (!(NPanelTopMenu.sm_Instance != null))
		{
			return;
		}
		if (m_MenuIndex == GuildMenu.GM_CASTLE)
		{
			// Refresh is called only when the type actually changes, so switching between two
			// non-castle tabs does not redraw the top menu.
			if (NPanelTopMenu.sm_Instance.MenuType != NManagerBase.NTopMenu.TopMenu_GuildGold_Seal_G_R__C)
			{
				NPanelTopMenu.sm_Instance.MenuType = NManagerBase.NTopMenu.TopMenu_GuildGold_Seal_G_R__C;
				NPanelTopMenu.sm_Instance.Refresh();
			}
		}
		else if (NPanelTopMenu.sm_Instance.MenuType != NManagerBase.NTopMenu.TopMenu_GuildGold_GF_G_R__C)
		{
			NPanelTopMenu.sm_Instance.MenuType = NManagerBase.NTopMenu.TopMenu_GuildGold_GF_G_R__C;
			NPanelTopMenu.sm_Instance.Refresh();
		}
	}

	/// <summary>
	/// Runs every frame. Outside Ready and War states it falls through and clears GuildLastScreen
	/// each frame.
	/// </summary>
	private void Update()
	{
		if (m_LockLastScreen || !(NGuildInven.sm_Instance != null))
		{
			return;
		}
		if (NGuildInven.sm_Instance.WarState == NGuildWarState.Ready || NGuildInven.sm_Instance.WarState == NGuildWarState.War)
		{
			NGuildLastScreen guildLastScreen = NGuildLastScreen.None;
			if ((bool)NGuildInven.sm_Instance)
			{
				guildLastScreen = NGuildInven.sm_Instance.GuildLastScreen;
			}
			// Any stored screen other than None or Guild_Member first makes the open castle dialog
			// switch to the enemy guild view.
			if (guildLastScreen != NGuildLastScreen.None && guildLastScreen != NGuildLastScreen.Guild_Member && NPanelGuildCastleDlg.sm_Instance != null && (NGuildInven.sm_Instance.WarState == NGuildWarState.Ready || NGuildInven.sm_Instance.WarState == NGuildWarState.War))
			{
				NPanelGuildCastleDlg.sm_Instance.OnClick_EnemyGuild();
			}
			// Each gate screen opens its attack dialog only if none is open, then breaks so the
			// stored screen is cleared and the dialog opens once. Any other value returns before
			// the clear, so it stays stored.
			switch (guildLastScreen)
			{
			case NGuildLastScreen.GuildWar_Door:
				if (NGuildWarAttackDlg.sm_Instance == null)
				{
					OpenGuildAttackDlg(NGuildGate.GateDoor);
				}
				break;
			case NGuildLastScreen.GuildWar_Wall:
				if (NGuildWarAttackDlg.sm_Instance == null)
				{
					OpenGuildAttackDlg(NGuildGate.GateWall);
				}
				break;
			case NGuildLastScreen.GuildWar_Tower:
				if (NGuildWarAttackDlg.sm_Instance == null)
				{
					OpenGuildAttackDlg(NGuildGate.GateTower);
				}
				break;
			case NGuildLastScreen.GuildWar_Room:
				if (NGuildWarAttackDlg.sm_Instance == null)
				{
					OpenGuildAttackDlg(NGuildGate.GateRoom);
				}
				break;
			default:
				return;
			}
		}
		if (NGuildInven.sm_Instance != null)
		{
			NGuildInven.sm_Instance.GuildLastScreen = NGuildLastScreen.None;
		}
	}

	/// <summary>
	/// Does nothing if an attack dialog already exists or no guild manager is present. The
	/// try-stage data, the war instance's target gate and the dialog's GuildGate are all set to the
	/// same gate, so they stay consistent.
	/// </summary>
	private void OpenGuildAttackDlg(NGuildGate guildGate)
	{
		if (!(NGuildWarAttackDlg.sm_Instance == null) || !(NGuildManager.sm_Instance != null))
		{
			return;
		}
		// If the push yields no object, none of the gate state below is set.
		GameObject gameObject = NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NGuildWarAttackDlg.prefab", CachingType.Mortality_LoadStep);
		if (!(gameObject != null))
		{
			return;
		}
		if (NStageInstance.sm_Instance != null && NDataManager.sm_Instance != null)
		{
			// The stage record is looked up by an id derived from the gate's integer value, so
			// each gate maps to its own stage data.
			NStageInstance.sm_Instance.TryGameData.TryStageData = NDataManager.sm_Instance.FindStageData(5000 + (int)guildGate);
		}
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildWarInst != null)
		{
			NGuildInven.sm_Instance.GuildWarInst.SetTryGuildGate(guildGate);
		}
		NGuildWarAttackDlg component = gameObject.GetComponent<NGuildWarAttackDlg>();
		if (component != null)
		{
			component.GuildGate = guildGate;
		}
	}

	/// <summary>
	/// Returns to the previous stage scene. It does nothing if no guild manager exists.
	/// </summary>
	public void OnClick_ChangeToPreSceneStage()
	{
		if (NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

	/// <summary>
	/// Every tab handler follows the same pattern: set the index, close all other panel dialogs
	/// (including the war dialog), create this tab's prefab only if its dialog does not exist, then
	/// sync the toggle. Closing before creating leaves at most one of these panels open at a time.
	/// </summary>
	public void OnToggle_Lobby()
	{
		m_MenuIndex = GuildMenu.GM_LOBBY;
		if (NPanelGuildMemberDlg.sm_Instance != null)
		{
			NPanelGuildMemberDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildCastleDlg.sm_Instance != null)
		{
			NPanelGuildCastleDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildDungeonDlg.sm_Instance)
		{
			NPanelGuildDungeonDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildLaboratoryDlg.sm_Instance)
		{
			NPanelGuildLaboratoryDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildShopDlg.sm_Instance)
		{
			NPanelGuildShopDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildWarDlg.sm_Instance)
		{
			NPanelGuildWarDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildRankDlg.sm_Instance)
		{
			NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildLobbyDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildLobbyDlg.prefab", null, CachingType.Mortality_LoadStep);
		}
		UpdateToggle();
	}

	/// <summary>
	/// The mark hidden here is set again by UpdateGuildNewMark below from m_IsGuildNewMember, so it
	/// reappears if that flag is still true.
	/// </summary>
	public void OnToggle_Member()
	{
		m_MenuIndex = GuildMenu.GM_MEMBER;
		if (m_NewMemberObj != null)
		{
			m_NewMemberObj.gameObject.SetActive(value: false);
		}
		if (NPanelGuildLobbyDlg.sm_Instance != null)
		{
			NPanelGuildLobbyDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildCastleDlg.sm_Instance != null)
		{
			NPanelGuildCastleDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildDungeonDlg.sm_Instance)
		{
			NPanelGuildDungeonDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildLaboratoryDlg.sm_Instance)
		{
			NPanelGuildLaboratoryDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildShopDlg.sm_Instance)
		{
			NPanelGuildShopDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildWarDlg.sm_Instance)
		{
			NPanelGuildWarDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildRankDlg.sm_Instance)
		{
			NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildMemberDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildMemberDlg.prefab", null, CachingType.Mortality_LoadStep);
		}
		UpdateGuildNewMark();
		UpdateToggle();
	}

	public void OnToggle_Castle()
	{
		m_MenuIndex = GuildMenu.GM_CASTLE;
		if (NPanelGuildLobbyDlg.sm_Instance != null)
		{
			NPanelGuildLobbyDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildMemberDlg.sm_Instance != null)
		{
			NPanelGuildMemberDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildDungeonDlg.sm_Instance)
		{
			NPanelGuildDungeonDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildLaboratoryDlg.sm_Instance)
		{
			NPanelGuildLaboratoryDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildShopDlg.sm_Instance)
		{
			NPanelGuildShopDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildWarDlg.sm_Instance)
		{
			NPanelGuildWarDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildRankDlg.sm_Instance)
		{
			NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildCastleDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildCastleDlg.prefab", null, CachingType.Mortality_LoadStep);
		}
		UpdateToggle();
	}

	/// <summary>
	/// UpdateToggleReservation does not call this handler. A reserved dungeon tab goes through the
	/// lobby and a pushed training dialog instead.
	/// </summary>
	public void OnToggle_Dungeon()
	{
		m_MenuIndex = GuildMenu.GM_DUNGEN;
		if (NPanelGuildLobbyDlg.sm_Instance != null)
		{
			NPanelGuildLobbyDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildMemberDlg.sm_Instance != null)
		{
			NPanelGuildMemberDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildCastleDlg.sm_Instance != null)
		{
			NPanelGuildCastleDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildLaboratoryDlg.sm_Instance)
		{
			NPanelGuildLaboratoryDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildShopDlg.sm_Instance)
		{
			NPanelGuildShopDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildWarDlg.sm_Instance)
		{
			NPanelGuildWarDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildRankDlg.sm_Instance)
		{
			NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildDungeonDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildDungeonDlg.prefab", null, CachingType.Mortality_LoadStep);
		}
		UpdateToggle();
	}

	public void OnToggle_Laboratory()
	{
		m_MenuIndex = GuildMenu.GM_LABORATORY;
		if (NPanelGuildLobbyDlg.sm_Instance != null)
		{
			NPanelGuildLobbyDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildMemberDlg.sm_Instance != null)
		{
			NPanelGuildMemberDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildCastleDlg.sm_Instance != null)
		{
			NPanelGuildCastleDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildDungeonDlg.sm_Instance)
		{
			NPanelGuildDungeonDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildShopDlg.sm_Instance)
		{
			NPanelGuildShopDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildWarDlg.sm_Instance)
		{
			NPanelGuildWarDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildRankDlg.sm_Instance)
		{
			NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildLaboratoryDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildLaboratoryDlg.prefab", null, CachingType.Mortality_LoadStep);
		}
		UpdateToggle();
	}

	public void OnToggle_Shop()
	{
		m_MenuIndex = GuildMenu.GM_SHOP;
		if (NPanelGuildLobbyDlg.sm_Instance != null)
		{
			NPanelGuildLobbyDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildMemberDlg.sm_Instance != null)
		{
			NPanelGuildMemberDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildCastleDlg.sm_Instance != null)
		{
			NPanelGuildCastleDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildDungeonDlg.sm_Instance)
		{
			NPanelGuildDungeonDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildLaboratoryDlg.sm_Instance)
		{
			NPanelGuildLaboratoryDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildWarDlg.sm_Instance)
		{
			NPanelGuildWarDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildRankDlg.sm_Instance)
		{
			NPanelGuildRankDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildShopDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildShopDlg.prefab", null, CachingType.Mortality_LoadStep);
		}
		UpdateToggle();
	}

	public void OnToggle_Rank()
	{
		m_MenuIndex = GuildMenu.GM_RANK;
		if (NPanelGuildLobbyDlg.sm_Instance != null)
		{
			NPanelGuildLobbyDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildMemberDlg.sm_Instance != null)
		{
			NPanelGuildMemberDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildCastleDlg.sm_Instance != null)
		{
			NPanelGuildCastleDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildDungeonDlg.sm_Instance)
		{
			NPanelGuildDungeonDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildLaboratoryDlg.sm_Instance)
		{
			NPanelGuildLaboratoryDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildWarDlg.sm_Instance)
		{
			NPanelGuildWarDlg.sm_Instance.OnNotify_Close();
		}
		if ((bool)NPanelGuildShopDlg.sm_Instance)
		{
			NPanelGuildShopDlg.sm_Instance.OnNotify_Close();
		}
		if (NPanelGuildRankDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			NGuildManager.sm_Instance.CreateGui("bundle/gui/guild/NPanelGuildRankDlg.prefab", null, CachingType.Mortality_LoadStep);
		}
		UpdateToggle();
	}

	/// <summary>
	/// Sets the new-member flag only when a stored time exists and the given time is later. The
	/// given time is then always stored, even if it is older. For example, with 10:00 stored, 10:05
	/// sets the flag true, while 09:00 sets it false and stores 09:00. On the first call, with
	/// nothing stored, the flag is false.
	/// </summary>
	public void UpdateGuildMemberRegTime(System.DateTime guild_member_reg_time)
	{
		bool flag = false;
		if (!string.IsNullOrEmpty(NConfigManager.LastGuildMemberRegTime))
		{
			// The stored string is written with DateTime.ToString and read back with
			// DateTime.Parse, both using the current culture. A string that cannot be parsed
			// throws FormatException.
			System.DateTime d = System.DateTime.Parse(NConfigManager.LastGuildMemberRegTime);
			if (guild_member_reg_time > d)
			{
				flag = true;
			}
		}
		NConfigManager.LastGuildMemberRegTime = guild_member_reg_time.ToString();
		NGuildInven.sm_Instance.m_IsGuildNewMember = flag;
		UpdateGuildNewMark();
	}

	/// <summary>
	/// Reads all mark states from NGuildInven. If NGuildInven is absent, every mark is hidden and
	/// the lab count label shows 0. The castle mark appears when m_GuildWarRewardIndex is above 0.
	/// </summary>
	public void UpdateGuildNewMark()
	{
		bool flag = false;
		int num = 0;
		bool flag2 = false;
		bool active = false;
		if (NGuildInven.sm_Instance != null)
		{
			flag = NGuildInven.sm_Instance.IsLobbyNew;
			num = NGuildInven.sm_Instance.NewLab;
			flag2 = NGuildInven.sm_Instance.m_IsGuildNewMember;
			active = NGuildInven.sm_Instance.m_GuildWarRewardIndex > 0;
		}
		if (m_NewLobbyObj != null)
		{
			m_NewLobbyObj.gameObject.SetActive(flag);
		}
		if (m_NewLabObj != null)
		{
			m_NewLabObj.gameObject.SetActive(num > 0);
		}
		if (m_NewLabCount != null)
		{
			m_NewLabCount.text = num.ToString();
		}
		if (m_NewMemberObj != null)
		{
			m_NewMemberObj.gameObject.SetActive(flag2);
		}
		if (m_NewCastleObj != null)
		{
			m_NewCastleObj.gameObject.SetActive(active);
		}
	}
}
