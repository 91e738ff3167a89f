/*
 * Displays the current guild war: each castle gate's state, the enemy guild's name, level and
 * mark, the war phase, and a countdown to the end of that phase. UpdateGuildWarDlg, run from
 * Start, binds the gate widgets to the guild lobby's gate markers and fills the enemy labels. Only
 * when the enemy guild is found and the war state is past Ready does it set m_UpdateGuildWarStep.
 * That flag turns on Update, which reads the state every frame and counts down to the matching
 * deadline.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class NPanelGuildWarDlg : NGuiBase
{
	public static NPanelGuildWarDlg	sm_Instance = null;


	public NGuildCastleGateGui[] m_GateList;
	public UILabel m_TxGuildWarStep;
	public UILabel m_TxGuildWarTime;
	public NGuildMark m_Mark;
	public UILabel m_TxGuildName;
	public UILabel m_TxGuildLevel;


	/// <summary>
	/// Gate for Update. It is set only by UpdateGuildWarDlg and never cleared here, so the
	/// per-frame refresh runs for the rest of the dialog's life.
	/// </summary>
	protected bool m_UpdateGuildWarStep = false;




	#region  Monobehaviour methods

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		
		UpdateGuildWarDlg();
		
		RefreshCastleInfo();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	private void Update()
	{
		if (m_UpdateGuildWarStep == false)
			return;

		NGuildWarState step = NGuildWarState.None;
		if (NGuildInven.sm_Instance != null)
		{
			step = NGuildInven.sm_Instance.WarState;
		}

		NGuildWarInstance warInst = null;
		if (NGuildInven.sm_Instance != null)
		{
			warInst = NGuildInven.sm_Instance.GuildWarInst;
		}


		if (warInst != null)
		{
			// Server time when a session exists, otherwise the local clock.
			DateTime today = null != NSession.sm_Session ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			TimeSpan remainedTime = TimeSpan.Zero;

			// Each phase counts down to its own deadline. In War, with war_dt at 20:00 and server
			// time 19:15, the label shows 45 minutes. Any other state leaves the label unchanged.
			switch (step)
			{
			case NGuildWarState.Ready:
				{
					remainedTime = warInst.NetGuildWarInfo.ready_dt - today;
					if(m_TxGuildWarTime != null)
						m_TxGuildWarTime.text = string.Format( "{0} {1}", NUtil.Localize("Fomat_PeriodTime_Colon"), NUtil.GetTimeString(remainedTime));
				}
				break;

			case NGuildWarState.War:
				{
					remainedTime = warInst.NetGuildWarInfo.war_dt - today;
					if(m_TxGuildWarTime != null) 
						m_TxGuildWarTime.text = string.Format( "{0} {1}", NUtil.Localize("Fomat_PeriodTime_Colon"), NUtil.GetTimeString(remainedTime));
				}
				break;

			case NGuildWarState.Rest:
				{
					remainedTime = warInst.NetGuildWarInfo.rest_dt - today;
					if(m_TxGuildWarTime != null) 
						m_TxGuildWarTime.text = string.Format( "{0} {1}", NUtil.Localize("Fomat_PeriodTime_Colon"), NUtil.GetTimeString(remainedTime));
				}
				break;
			}
			
			if (warInst.NetGuildWarInfo != null && m_Mark != null)
			{
				// The enemy mark is rebuilt from its two layer values on every frame while the
				// flag is on.
				List<int> appear = new List<int>();
				appear.Add((int)warInst.NetGuildWarInfo.enemy_guild_mark_layer1);
				appear.Add((int)warInst.NetGuildWarInfo.enemy_guild_mark_layer2);
				m_Mark.InitGuildMark(appear.ToArray());
			}
		}
	}
	#endregion // Monobehaviour methods











	#region Gui
	public void UpdateGuildWarDlg()
	{

		NGuildLobby guildLobby = null;
		NRtGuildManager guildManager = NGuildManager.sm_Instance as NRtGuildManager;
		if (guildManager != null)
		{
			guildLobby = guildManager.GuildLobby;
		}

		ulong enemyGuildSeq = 0;
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildWarInst != null)
		{
			enemyGuildSeq = NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo.enemy_guild_seq;
		}

		
		if(m_GateList != null && guildLobby != null && guildLobby.m_GateMark != null)
		{
			// Gate widget i is paired with lobby gate marker i, so both arrays must list the gates
			// in the same order.
			for(int i = 0 ; i < guildLobby.m_GateMark.Length ; ++i)
			{
				if( m_GateList[i] != null ) 
				{
					
					m_GateList[i].m_AttachObj = guildLobby.m_GateMark[i];
					m_GateList[i].UpdateGuildCastleGateGui(enemyGuildSeq);
				}
			}
		}


		NGuildInstance enemyGuild = null;
		if (NGuildInven.sm_Instance != null)
		{
			enemyGuild = NGuildInven.sm_Instance.Find_GuildInst(enemyGuildSeq);
		}

		if (enemyGuild != null)
		{
			if (m_TxGuildName != null)
				m_TxGuildName.text = enemyGuild.GuildName;

			if (m_TxGuildLevel != null)
				m_TxGuildLevel.text = string.Format("Lv.{0}", enemyGuild.Level);

		
			NGuildWarState step = NGuildWarState.None;
			if (NGuildInven.sm_Instance != null)
			{
				step = NGuildInven.sm_Instance.WarState;
			}

			// Only states after Ready in enum order show a phase name, built from the enum name as
			// a localization key.
			if (step > NGuildWarState.Ready && NGuildInven.sm_Instance != null)
			{
				if( m_TxGuildWarStep )
				{
					m_TxGuildWarStep.text = NUtil.Localize("GuildWar_" + step.ToString());
				}
				m_UpdateGuildWarStep = true;
			}
		}

	}
	#endregion //Gui






	#region ClickEvent

	//! 공성전 전환 - 내 길드 Gui
	public void OnClick_ShowMyGuild()
	{
		// The switch happens only when no castle dialog is open and a guild manager exists;
		// otherwise this dialog stays open.
		if (NPanelGuildCastleDlg.sm_Instance == null)
		{
			if (NGuildManager.sm_Instance != null)
			{
				NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildCastleDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);

				OnClick_Close();
			}
		}
	}

	public void RefreshCastleInfo(bool timeCheck = true )
	{
	}
	
	#endregion  //ClickEvent
}
