/*
 * Runs the guild scene stage. Start picks the top menu based on whether the player is in a guild,
 * records the guild stage on NSession's stage stack and, for guild members, starts the guild war
 * info request. The Change methods set NSession.ToSceneStage and call LoadToSceneStage, and
 * leaving pops the stack for the destination. The other methods refresh whichever guild panels are
 * open, re-request guild info or handle a system kick.
 */
using System;
using UnityEngine;

public class NGuildManager : NManagerBase
{
	public static NGuildManager sm_Instance = null;
	
	protected override void Awake()
	{
		base.Awake();
		
		sm_Instance = this;
	}
	
	protected override void Start()
	{
		// The instance is set again here as well as in Awake.
		sm_Instance = this;
		
		bool existGuild = NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.ExistGuild;
		// 길드 상단 메뉴 보임
		m_TopMenu = existGuild ? NTopMenu.TopMenu_GuildGold_GF_G_R__C : NTopMenu.TopMenu_GF_G_R_D__C;
		
		// m_TopMenu is chosen above, before base.Start() is called.
		base.Start();

		if (NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Guild;
			// The current stage is set to the guild stage and pushed onto the session's stage
			// stack.
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		if( existGuild == true )
		{
			NGuildInven.sm_Instance.Start_Request_GuildWarSimpleInfo(false);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}

	// 이전 스테이지로 이동 - ok
	public void ChangeToPreSceneStage()
	{
		// Does nothing while a screen fade is running.
		if ( IsScreenFadePresent() == true )
			return;

		if( NGuildInven.sm_Instance != null)
		{
			// Uses server time when a session exists, and local time otherwise.
			System.DateTime newDateTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			newDateTime.AddYears(1);
			NGuildInven.sm_Instance.LastGuildInfoTime = newDateTime; //길드정보 이전시 새로운 정보를 얻어 오도록 한다.;
		}

		if (NSession.sm_Session != null)
		{
			// The destination is whatever PopSceneStage returns; with no session, LoadToSceneStage
			// runs with the ToSceneStage already set.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}
		LoadToSceneStage();
	}

	public void ChangeToSendTroop()
	{
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GuildSendTroop;
		}
		LoadToSceneStage();
	}

	// 디테일 뷰로 간다 - ok (이전 스테이지는 길드)
	public void ChangeToDetail()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Detail;
		LoadToSceneStage();
	}
	
	//
	// 유저 초대 방문
	//
	public void ChangeToVisit( ulong user_seq, string nickName )
	{
		// 나 자신의 방문은 튕김
		if( NUserInstance.sm_Instance != null && string.Compare( NUserInstance.sm_Instance.m_NickName, nickName ) == 0 )
		{
			// The match is by exact nickname through string.Compare, not by user_seq.
			NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_MYSELF"), null, string.Empty );
			return;
		}
		
		if( NSession.sm_Session != null )
		{
			// The visit runs as a coroutine on the session object rather than on this manager.
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_Visit(user_seq, nickName, TroopType.Troop_Base ) );
		}
	}

	/// <summary>
	/// Refreshes each guild panel whose instance currently exists; panels that are not open are
	/// skipped.
	/// </summary>
	virtual public void OnProcess_GuildJoinReqList()
	{
		// GUI 갱신
		if( NGuildInfoGui.sm_Instance != null )
		{
			NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();
		}

		if (NGuildRequestFrameGui.sm_Instance != null)
		{
			NGuildRequestFrameGui.sm_Instance.UpdateRequestFrameGui();
		}

		// 가입하기 콘텐츠 갱신
		if (NGuildRecommendFrameGui.sm_Instance != null)
		{
			NGuildRecommendFrameGui.sm_Instance.UpRecommendFrameGui ();
		}

		if( NGuildRankFrameGui.sm_Instance != null)
		{
			NGuildRankFrameGui.sm_Instance.UpdateGuildRankFrameGui (); // 조회한 길드 길드원 순위 콘텐츠 재활성화.
		}
	}

	// 조회 시 이미 해당 길드에 가입한 상태라면 - ok
	public void AlreadyInGuild()
	{
		if( NGuildInven.sm_Instance != null)
		{
			// Requests fresh info for the player's own guild, using its GuildSeq.
			NGuildInven.sm_Instance.Request_GuildInfo( NGuildInven.sm_Instance.GuildSeq, false );
		}
	}

	// 길드 던전 게임 시작..
	public void StartGuildInvadeGame()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_GameLoading;
		LoadToSceneStage();
	}
	
	// 길드원 강퇴 처리(시스템메세지로 강퇴처리)
	public void OpenGuildMemberDeportation()
	{
		if( NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null )
		{
			string errMsg = NUtil.Localize("Message_Guild_Kick_System");
			
			// The message box is given this manager and the method name GuildMemberDeportation as
			// its callback target.
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), errMsg, this, "GuildMemberDeportation");
		}
	}
	
	// 길드원 강퇴 처리(시스템메세지로 강퇴처리)(OK)
	public void GuildMemberDeportation()
	{
		if( NGuildInven.sm_Instance != null )
		{
			// Clears the local guild data and then returns to the previous stage.
			NGuildInven.sm_Instance.Clear();
		}
		
		ChangeToPreSceneStage();
	}

	/// <summary>
	/// This method and SetGateEff are empty virtual hooks and do nothing here.
	/// </summary>
	public virtual void SetCameraToGate(NGuildGate gate)
	{
	}

	public virtual void SetGateEff(ulong guildSeq)
	{
	}
}
