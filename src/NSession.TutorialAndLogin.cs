/*
 * Applies troop-deck card moves locally and runs the web-packet round trips for tutorials, login,
 * account restore, nickname registration, user lookup, formation enhancement and linked platforms.
 * Each Process_ coroutine builds a WebPacket request, fills its SendPacket and calls Send with a
 * success delegate, and sometimes a failure delegate, that writes the reply into shared singletons
 * such as NUserInstance, NCardTroopInven and NGuildInven and then refreshes whichever GUI
 * singletons exist. The coroutine itself yields one frame after Send and ends, so a caller cannot
 * wait on it for the reply. Login fills user, troop, guild, time and chat-server state, then sends
 * the user to nickname registration or the lobby. A leave-account error offers a restore, whose
 * confirmation calls login again through the title manager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public partial class NSession : MonoBehaviour
{
  /// <summary>
  /// Puts srcCardInst into slot destTroopPos of troop toTroopsNo, where 0 means take it out of that
  /// troop. When destCardInst is given, it moves into the slot src held in that troop before the
  /// move, so dropping onto an occupied slot swaps the two cards. setDeck false skips the
  /// spawn-list rebuild, and printLog false suppresses the notice.
  /// </summary>
  void ProcTroopCardChange(NCardInstance srcCardInst, NCardInstance destCardInst, TroopType troopType, NTroopsNo toTroopsNo, int destTroopPos, bool setDeck = true, bool printLog = true)
  {
    // Read before anything changes. This is src's old slot in the target troop, and it becomes
    // destCardInst's new slot. If it is 0, dest is pushed out of the troop instead.
    int srcDestSlotPos = srcCardInst.GetDeckSlotPos(troopType, toTroopsNo);
    // Captured now because src's troop info may be removed below. It names the troop whose skill
    // macros are cleared when the card is withdrawn.
    NTroopsNo srcCardTroopsNo = srcCardInst.GetTroopNo(troopType);

    // 0 means the card joined the troop, 1 means it was dragged within the selected troop, and 2
    // means it was withdrawn. The value picks the notice and decides whether skill macros are
    // cleared.
    int messageType = 0;
    if (srcCardInst != null)
    {
      if (destTroopPos == 0) // out
      {
        messageType = 2;
      }
      else  
      {        
        // A card that already holds a slot in the currently selected troop is being rearranged,
        // not added, so the notice reports a swap.
        if (srcCardInst.GetDeckSlotPos(troopType, NCardTroopInven.sm_Instance.SelectedTroopsNo) > 0) // drag
        {
          messageType = 1;
        }
      }
    }

    if (srcCardInst != null)
    {      
      if (destTroopPos == 0)
      {
        // Withdrawal drops the card from this troop and removes its troop info. The card is
        // re-joined as a free card only when it no longer belongs to any troop of this type, so a
        // card that is still in another troop is not duplicated.
        NCardTroopInven.sm_Instance.TroopDic.Withdraw(srcCardInst, toTroopsNo);

        srcCardInst.BaseInfo.RemoveCardTroopInfo(troopType, toTroopsNo);

        if (srcCardInst.BaseInfo.FindCardTroopInfo(troopType) == null)
          NCardTroopInven.sm_Instance.TroopDic.TroopJoin(srcCardInst);
      }
      else
      {        
        // The card is withdrawn, its slot is changed and then it is joined again, so the troop
        // dictionary sees it re-added with the new position rather than the old one.
        NCardTroopInven.sm_Instance.TroopDic.Withdraw(srcCardInst, NTroopsNo.TroopsNo_None);
        srcCardInst.SetDeckSlotPos(troopType, toTroopsNo, (byte)destTroopPos);
        NCardTroopInven.sm_Instance.TroopDic.TroopJoin(srcCardInst);
      }

      if (NHeroDeckInvenGui.sm_Instance)
        NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInven(srcCardInst);
    }

    if (destCardInst != null)
    {      
      // Mirrors the src branch. Dest takes src's former slot, or leaves the troop when src had
      // none there.
      if (srcDestSlotPos == 0)
      {
        NCardTroopInven.sm_Instance.TroopDic.Withdraw(destCardInst, toTroopsNo);

        destCardInst.BaseInfo.RemoveCardTroopInfo(troopType, toTroopsNo);

        if (destCardInst.BaseInfo.FindCardTroopInfo(troopType) == null)
          NCardTroopInven.sm_Instance.TroopDic.TroopJoin(destCardInst);
      }
      else
      {        
        NCardTroopInven.sm_Instance.TroopDic.Withdraw(destCardInst, NTroopsNo.TroopsNo_None);
        destCardInst.SetDeckSlotPos(troopType, toTroopsNo, (byte)srcDestSlotPos);
        NCardTroopInven.sm_Instance.TroopDic.TroopJoin(destCardInst);
      }

      if (NHeroDeckInvenGui.sm_Instance)
        NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInven(destCardInst);
    }

    // Both the hero deck view and the stage-entry view are cleared and rebuilt for the target
    // troop, so each reflects the new slots.
    if (NHeroDeckInfoGui.sm_Instance)
    {
      NHeroDeckInfoGui.sm_Instance.ClearTroopInGuiList();
      NHeroDeckInfoGui.sm_Instance.SetDeckInfoGui(toTroopsNo, 0);
    }

    // 스테이지 진입화면에서도 처리해주어야 함.
    if (NSceneInvadeRootGui.sm_Instance)
    {
      NSceneInvadeRootGui.sm_Instance.ClearTroopInGuiList();
      NSceneInvadeRootGui.sm_Instance.SetDeckInfoGui(toTroopsNo, 0);
    }

    // DirectDetail and the HeroDetail session action are switched off while SetSpawnDeckList runs.
    // Each one is put back afterwards only if it was on, and the detail camera is re-set when
    // DirectDetail comes back.
    if (setDeck == true && NHeroManager.sm_Instance)
    {
      bool restoreDirectDetail = false;
      if ((NRtHeroManager.sm_RtInstance != null) && (NRtHeroManager.sm_RtInstance.DirectDetail == true))
      {
        NRtHeroManager.sm_RtInstance.DirectDetail = false;
        restoreDirectDetail = true;
      }

      bool restoreSessionAction = false;
      if ((NSession.sm_Session != null) && (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_HeroDetail))
      {
        NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
        restoreSessionAction = true;
      }

      NHeroManager.sm_Instance.m_SpawnTroopsNo = NTroopsNo.TroopsNo_None;
      NHeroManager.sm_Instance.SetSpawnDeckList(toTroopsNo, (byte)0);

      if (restoreSessionAction && (NSession.sm_Session != null))
        NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;

      if (restoreDirectDetail && (NRtHeroManager.sm_RtInstance != null))
      {
        NRtHeroManager.sm_RtInstance.SetCameraForDirectDetail();
        NRtHeroManager.sm_RtInstance.DirectDetail = true;
      }

      // This runs after the restore above, so a withdrawal resets the detail camera even when
      // detail mode was not active.
      if (destTroopPos == 0 && NRtHeroManager.sm_RtInstance != null)
      {
        // A withdrawn card resets the detail camera when the runtime hero manager exists.
        NRtHeroManager.sm_RtInstance.SetCameraForDirectDetail();
      }
    }

    // player stays null without a runtime hero manager, which later skips the model rebuild but
    // still initialises the detail GUI.
    NPlayer player = null;
    if (NRtHeroManager.sm_RtInstance != null)
    {
      player = NRtHeroManager.sm_RtInstance.PlayerDetail;
      NRtHeroManager.sm_RtInstance.SetActivePlayerSelectGui(true);
    }

    // This runs only for placements. The loop finds the spawned player whose card has the same
    // Card_Seq as the moved card. Every other spawned player that has a card then feels PartnerIn
    // toward it. If the moved card is not spawned, no emotion fires.
    if (destTroopPos > 0 && NCardEmotionManager.sm_Instance != null && NHeroManager.sm_Instance != null)
    {
      NPlayer[] playerList = NHeroManager.sm_Instance.m_PlayerList;
      if (playerList != null)
      {
        NPlayer srcPlayer = null;
        for (int i = 0; i < playerList.Length; i++)
        {
          if (playerList[i] != null && playerList[i].CardInst != null && playerList[i].CardInst.Card_Seq == srcCardInst.Card_Seq)
          {
            srcPlayer = playerList[i];
            break;
          }
        }

        List<NPlayer> destPlayerList = new List<NPlayer>();
        if (srcPlayer)
        {
          for (int i = 0; i < playerList.Length; i++)
          {
            NPlayer player1 = playerList[i];
            if (player1 != null && player1.CardInst != null && player1 != srcPlayer)
            {
              destPlayerList.Add(player1);
            }
          }
        }

        if (destPlayerList.Count > 0 && srcPlayer != null)
        {
          NCardEmotionManager.sm_Instance.FeelEmotion(destPlayerList.ToArray(), NEmotion.PartnerIn, true, srcPlayer, true);
        }
      }
    }

    // The detail player's model is rebuilt from the moved card before the detail GUI is
    // re-initialised with it, so the view shows the card's current state.
    if (NHeroDetailInfoGui.sm_Instance)
    {
      if (player != null)
      {
        player.BuildPlayerNoModel(srcCardInst);
      }
			
      NHeroDetailInfoGui.sm_Instance.Init(srcCardInst, player);
    }

    // The withdrawal case also switches the hero root GUI back to deck detail mode with the second
    // argument true.
    switch (messageType)
    {
      case 0:
      {
        if(printLog) NNotice.OpenNotice( NUtil.Localize("Message_Troop_In") );
        break;
      }
      case 1:
      {
        if(printLog) NNotice.OpenNotice( NUtil.Localize("Message_Troop_Swap"));
        break;
      }
      case 2:
      {
        if(printLog) NNotice.OpenNotice( NUtil.Localize("Message_Troop_Out") );
        if (NSceneHeroRootGui.sm_Instance)
          NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Deck, true);
        break;
      }
      default :
      {
        break;
      }
    }

    // 캐릭터 덱에서 빠진 경우에 해당 캐릭터에 설정한 Skill Macro 를 해제한다
    if (messageType == 2 && NUserInstance.sm_Instance != null)
    {
      NUserInstance.sm_Instance.RemoveSkillMacro(troopType, srcCardTroopsNo, srcCardInst.CardData.m_CardGroup);
    }
		
    // The Deck_Strength achievement condition is updated on every troop change, whatever its kind.
    if( NAchieveInven.sm_Instance != null )
    {
      NAchieveInven.sm_Instance.UpdateAchieveCondition( NAchieveDetailType.Deck_Strength, 0, 1 );
    }

    // 첫째캐릭터입성 완료
    if ( NUserInstance.sm_Instance != null && NAchieveInven.sm_Instance != null )
    {
      // Once the achievement with id 80001 has a step above zero, the TroopChange first-account
      // step is marked done. This check repeats on every later change.
      NAchieveInven.AchieveInstance first_change_complete = NAchieveInven.sm_Instance.FindAchieveInstances(80001);
      if ( first_change_complete.Step > 0)
      {
        NUserInstance.sm_Instance.Account1stDone(NAccount1st.TroopChange);
      }
    }
  }

  /// <summary>
  /// The type argument is not read. The method returns the selected troop, or TroopsNo_1 when no
  /// troop is selected.
  /// </summary>
  public NTroopsNo GetTroopNum(TroopType type)
  {
    NTroopsNo ret = NCardTroopInven.sm_Instance.SelectedTroopsNo;
    if (ret == NTroopsNo.TroopsNo_None)
    {
      ret = NTroopsNo.TroopsNo_1;
    }

    return ret;
  }

  /// <summary>
  /// The reply's tutorial list replaces the user's list, and the last cleared index is cached in
  /// config. Then either the lobby is initialised or tutorial processing resumes, depending on
  /// which manager exists.
  /// </summary>
  public IEnumerator Process_TutorialList()
  {
    WebPacket.TutorialList sender = new WebPacket.TutorialList();
    sender.Send(delegate ()
    {
      if (NUserInstance.sm_Instance != null)
      {
        NUserInstance.sm_Instance.m_Tutolist = sender.RecvPacket.tutolist;
        NConfigManager.LastClearTutorialIndex = NUserInstance.sm_Instance.GetLastTutorialIndex();
      }

      if (NRtLobbyManager.sm_RtInstance)
      {
        NRtLobbyManager.sm_RtInstance.InitLobby();
      }
      else if (NUserInstance.sm_Instance)
      {
        NUserInstance.sm_Instance.ProcessTutorial();
      }
    });

    yield return null;
  }

  /// <summary>
  /// The game key from the reply is kept on the tutorial GUI, because Process_TutorialClear sends
  /// it back. The Start bit is OR-ed in, so bits already set stay.
  /// </summary>
  public IEnumerator Process_TutorialStart(int tutorialIndex)
  {
    WebPacket.TutorialStart sender = new WebPacket.TutorialStart();
    sender.SendPacket.TutorialIndex = tutorialIndex;

    sender.Send(delegate ()
    {
      if (NTutorialManagerGui.sm_Instance)
      {
        NTutorialManagerGui.sm_Instance.m_TutoGameKey = sender.RecvPacket.game_key;
      }

      if (NUserInstance.sm_Instance != null)
      {
        NetTutorialInfo objTutointfo = NUserInstance.sm_Instance.GetTutorialInfo(tutorialIndex);

        if (objTutointfo != null)
        {
          objTutointfo.TutorialState |= NTutorialState.TutorialStart;
        }

      }

    });

    yield return null;

  }


  /// <summary>
  /// NUserInstance and NTutorialManagerGui are used here without null checks, so both must exist
  /// before a clear is sent.
  /// </summary>
  public IEnumerator Process_TutorialClear(int clear_tutorial)
  {
    WebPacket.TutorialClear sender = new WebPacket.TutorialClear();
    sender.SendPacket.clearTutorialIndex = clear_tutorial;

		// This one-shot event fires only when adventure depth is at least 3, the cleared index
		// equals the forced tutorial, and the flag is set. Clearing the flag stops repeats until
		// nickname registration sets it again.
		if (NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure) >= 3 && clear_tutorial == NUserInstance.sm_Instance.GetForceTutorial() && NConfigManager.RALLETIX_Toturial_complete) {
			NConfigManager.RALLETIX_Toturial_complete = false;
			OneSDK_FiveXignCodeActivityProxy.Event ("Toturial_complete");
		}
    // The gameKey is the one stored by Process_TutorialStart, and the play time comes from the
    // tutorial GUI.
    sender.SendPacket.result.gameKey = NTutorialManagerGui.sm_Instance.m_TutoGameKey;
    sender.SendPacket.result.playTime = NTutorialManagerGui.sm_Instance.GetTutoPlayTime();

    // The Clear bit is set locally before the request is sent, so it stays set even if the request
    // fails.
    NetTutorialInfo tempTutoIfo = NUserInstance.sm_Instance.GetTutorialInfo(clear_tutorial);
    if (tempTutoIfo != null)
    {
      tempTutoIfo.TutorialState |= NTutorialState.TutorialClear;
    }


    sender.Send(delegate ()
    {
      var res = sender.RecvPacket;

      if (NStageInstance.sm_Instance != null)
      {
        // The previous result data is wiped before the new one is stored. Rewards are applied only
        // when a stage instance exists.
        NStageInstance.sm_Instance.ResultGameData.Clear();
        NStageInstance.sm_Instance.ResultGameData.baseInfo = res.game_result;

        NUserInstance.ApplyRewardDatas(res.game_result.reward_data_list.ToArray());
      }
      if (NTutoRewardDlg.sm_Instance)
      {
        NTutoRewardDlg.sm_Instance.OnRecvTutorialClear();
      }
      if (NPanelTopMenu.sm_Instance != null)
      {
        NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
      }

      // The cached last-cleared index advances only on a successful reply.
      NConfigManager.LastClearTutorialIndex = clear_tutorial;
    });

    yield return null;
  }


  /// <summary>
  /// Each listed index is cast to int for lookup. Its state is overwritten with Start and Clear
  /// together, not OR-ed, so any other bits are dropped. The tutorial GUI is then finished and
  /// processing resumes.
  /// </summary>
  public IEnumerator Process_TutorialSkip(List<uint> skip_tuto_list)
  {
    WebPacket.TutorialSkip sender = new WebPacket.TutorialSkip();

    sender.SendPacket.skip_tuto_list = skip_tuto_list;

    sender.Send(delegate ()
    {
      for (int i = 0; i < skip_tuto_list.Count; i++)
      {

        NetTutorialInfo objTutointfo = null;
        if (NUserInstance.sm_Instance != null)
        {
          objTutointfo = NUserInstance.sm_Instance.GetTutorialInfo((int)skip_tuto_list[i]);

        }

        if (objTutointfo != null)
        {
          objTutointfo.TutorialState = NTutorialState.TutorialStart | NTutorialState.TutorialClear;
        }
      }

      if (NTutorialManagerGui.sm_Instance != null)
      {
        NTutorialManagerGui.sm_Instance.FinishTutorial(true);
      }

      if (NUserInstance.sm_Instance)
      {
        NUserInstance.sm_Instance.ProcessTutorial();
      }

      NNotice.OpenNotice(NUtil.Localize("TUTO_SKIP"));
    }
     );

    yield return null;

  }

  public IEnumerator Process_UserLogin(string socialID, Action UiProcessHandler = null)
  {
    // A flagged user gets a notice, and the coroutine ends before any packet is built.
    if (NAntiCheaterManager.sm_Instance != null && NAntiCheaterManager.sm_Instance.IsHackUser())
    {
      NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Hack_Found"));
      yield break;
    }

    WebPacket.UserLogin sender = new WebPacket.UserLogin();
    sender.SendPacket.social_id = socialID;
    sender.SendPacket.client_version = NConstantsCS.ClientVersion.CLIENT_VERSION;
    sender.SendPacket.bundle_version = NDataManager.sm_Instance.PolicyData.m_BundleVersion;

    // The saved deck is limited to troops 1 to 3, so a stored 0 or 4 is sent as 1.
    sender.SendPacket.last_troop_num = Convert.ToByte(NConfigManager.LastDeck);
    if (sender.SendPacket.last_troop_num < 1 || 3 < sender.SendPacket.last_troop_num)
      sender.SendPacket.last_troop_num = 1;


    // The push token is sent only when the device has one. Otherwise the field is left at its
    // default.
    if (!string.IsNullOrEmpty(NNotification.DeviceToken))
    {
      Debug.Log("Process_UserLogin DeviceToken = " + NNotification.DeviceToken);
      sender.SendPacket.push_token = NNotification.DeviceToken;
    }
    else
    {
      Debug.Log("Process_UserLogin DeviceToken = null");
    }

    NetPlatformAuthInfo pInfo = NPlatformLoginManager.GetPlatformAuthInfo();
    sender.SendPacket.platformAuth = pInfo;
    sender.SendPacket.country_type = NApplication.GetCountryCode();
    sender.SendPacket.language_code = NApplication.GetLanguageCode();
    sender.SendPacket.market_type = NApplication.GetMarketType();



    // For the Steam market the request is sent as AndroidMarket with platform Dev. This writes to
    // the auth info object returned by GetPlatformAuthInfo.
    if(NConstants.sm_Instance.UDW_market == MarketType.Steam)
    {
      sender.SendPacket.market_type = MarketType.AndroidMarket;
      sender.SendPacket.platformAuth.platform_type = PlatformCode.Dev;
    }
    sender.SendPacket.join_path = JoinPathCode.Normal;

    sender.SendPacket.adid = NPermissionInterface.Instance.getAdvertisingId();
    sender.SendPacket.phone_number = string.Empty;
    sender.SendPacket.email = string.Empty;

    sender.Send(delegate ()
    {
      var res = sender.RecvPacket;
      // Only the text before the first ':' is saved and parsed, so a key of "123:x" stores "123"
      // and parses to 123. Split always yields at least one element, so a key with no ':' is used
      // whole.
      SessoinKey = res.session_key;

      UInt64 uiSessionKey = 0;
      string[] strSplit = SessoinKey.Split(':');
      if (strSplit.Length > 0)
      {
        NConfigManager.LastSessionKey = strSplit[0];
        uiSessionKey = NEncoder.StrToULong(NConfigManager.LastSessionKey);
      }
      // A key that parses to 0 shows an error and returns early. All user, troop and server setup
      // below is then skipped, and IsUserLogined is not set here.
      if (uiSessionKey == 0)
      {
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_DB_RS_NULL"));
        return;
      }
#region push
      // Each push code maps to the day and night flags. A code not listed leaves both flags
      // unchanged.
      switch (res.push_alram)
      {
        case PushRecvCode.Refuse:
          NConfigManager.pushDay = 0;
          NConfigManager.pushNight = 0;
          break;
        case PushRecvCode.OnlyNight:
          NConfigManager.pushDay = 0;
          NConfigManager.pushNight = 1;
          break;
        case PushRecvCode.OnlyDay:
          NConfigManager.pushDay = 1;
          NConfigManager.pushNight = 0;
          break;
        case PushRecvCode.Allow:
          NConfigManager.pushDay = 1;
          NConfigManager.pushNight = 1;
          break;
      }
#endregion
      NConfigManager.IsUserLogined = true;

			Debug.LogFormat ("Process_UserLogin - PlatformType={0}", NPlatformLoginManager.PlatformType.ToString());
      NConfigManager.LoginPlatformCode = (int)NPlatformLoginManager.PlatformType;
			
      NUserInstance.sm_Instance.m_UserType = res.user_type;
      NUserInstance.sm_Instance.BaseInfo = NUserInfo.ConverToNUserInfo(res.user_info);

      // The highest cleared adventure stage sets both the adventure depth and LastStageIdx.
      NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, (int)res.user_info.highest_clear_advstage_index, true);
      NUserInstance.sm_Instance.LastStageIdx = (int)res.user_info.highest_clear_advstage_index;

      NUserInstance.sm_Instance.Introduction = res.self_introduction;
      NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Story, (int)res.user_info.highest_clear_story_index, true);

      NGuildInven.sm_Instance.GuildSeq = Convert.ToUInt64(res.guild_seq);
      NGuildInven.sm_Instance.GuildName = res.guild_name;
      NGuildInven.sm_Instance.GuildGrade = (NGuildGrade)res.guild_grade;
      NGuildInven.sm_Instance.GuildLevel = (int)res.guild_level;

      NUserInstance.sm_Instance.BuildAttendenceInstance(res.attendInfoList);
      // NNetBuff Instance build
      if (NNetBuffInven.sm_Instance != null)
      {
        NNetBuffInven.sm_Instance.BuildBuffInstance(res.buffList);
      }
      NUserInstance.sm_Instance.m_Invade_history = res.invade_history;
      NStageInstance.sm_Instance.BaseInfo = res.stage_info;

      NUserInstance.sm_Instance.StartWealthSync();

      WealthInfo crystalWealth = NUserInstance.sm_Instance.GetWealthInfo(WealthType.Crystal);
      if (crystalWealth != null)
      {
        crystalWealth.SetAutoChargeMaxCount(NUserInstance.sm_Instance.CrystalAutoChargeCount);
      }


      if (NAchieveInven.sm_Instance != null)
      {
        NAchieveInven.sm_Instance.NewAchievementFromServer = res.haveCompletedAchievement;
        NAchieveInven.sm_Instance.NewAchievementSchoolFromServer = res.haveCompletedAchievementSchool;
      }

      if (NUserInstance.sm_Instance != null)
      {
        NUserInstance.sm_Instance.LastRaid = res.raid_seq;
        NUserInstance.sm_Instance.ShowRaid = false;
      }

      // The troop layout is applied before the card list is placed into it. The deck number saved
      // in config is then marked dirty for the base troop type.
      NCardTroopInven.sm_Instance.Organized(res.troops_info);
      NCardTroopInven.sm_Instance.TroopDic.PlacementCard(res.card_list);
      NCardTroopInven.sm_Instance.SetDirty(TroopType.Troop_Base, (NTroopsNo)NConfigManager.LastDeck);


      // Server time is set first, so LastLoginTime and the anti-cheat login call use server time,
      // not device time.
      SetServerTime(res.user_info.server_time);
      NUserInstance.sm_Instance.LastLoginTime = GetServerTimeNow();
      NGuildInven.sm_Instance.LastRepairTime = res.user_info.castle_repair_time;
      NGuildInven.sm_Instance.LastEngineerSendTime = res.user_info.engineer_send_time;

      // The master card is looked up among the placed cards. If card_list did not include it, it
      // is placed on its own and looked up again.
      if (res.master_card != null)
      {
        NUserInstance.sm_Instance.MasterCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(res.master_card.card_seq);
        if (NUserInstance.sm_Instance.MasterCardInst == null)
        {
          NCardTroopInven.sm_Instance.TroopDic.PlacementCard(res.master_card);
          NUserInstance.sm_Instance.MasterCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(res.master_card.card_seq);
        }
      }

      if (res.troops_info != null)
      {
        NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_32, res.troops_info.fmt_32_level);
        NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_23, res.troops_info.fmt_23_level);
        NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_41, res.troops_info.fmt_41_level);
        NUserInstance.sm_Instance.SetCampTypeLevel(NFormationType.FormationType_14, res.troops_info.fmt_14_level);
      }

      // An empty nickname means the account still needs registration, so the title manager opens
      // that flow instead of the lobby.
      if (string.IsNullOrEmpty(NUserInstance.sm_Instance.BaseInfo.nick_name))
      {
        if (NTitleManager.sm_Instance)
          NTitleManager.sm_Instance.ChangeEnterRegist();
      }
      else
      {
        if (NTitleManager.sm_Instance)
        {
          NTitleManager.sm_Instance.EnterLobby();
        }
      }

      if (string.IsNullOrEmpty(res.tradeUrl) != true)
      {
        SetTradeServerUrl(res.tradeUrl);
      }

      // The community server list is replaced, and the first entry is always chosen along with the
      // reply's port.
      m_CommunityServerList.Clear();
      m_CommunityServerList.AddRange(res.chatServer);
      if (m_CommunityServerList.Count > 0)
      {
        int index = 0;

        if (index < m_CommunityServerList.Count)
        {
          m_ConnectServerIndex = index;
          CommunityServerIP = m_CommunityServerList[index];
          CommunityServerPort = (UInt16)res.chatServerPort;
        }
      }

      m_ChatGuildServerList.Clear();
      m_ChatGuildServerList.AddRange(res.chatGuildServer);
      // The guild chat server is picked only for users in a guild, as GuildSeq modulo the list
      // size. For example, guild seq 7 with 3 servers picks index 1.
      if (m_ChatGuildServerList.Count > 0 && NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.ExistGuild)
      {
        int index = (int)NGuildInven.sm_Instance.GuildSeq % m_ChatGuildServerList.Count;

        if (index < m_ChatGuildServerList.Count)
        {
          ChatGuildServerIP = m_ChatGuildServerList[index];
        }
      }
      // The guild chat port is stored even when no guild server was chosen.
      GuildServerPort = (UInt16)res.chatGuildServerPort;

      if (NAntiCheaterManager.sm_Instance)
      {
        NAntiCheaterManager.sm_Instance.OnUserLogin(GetServerTimeNow());
      }
			
			// 1. set Server Level
			int nServerLevel = 1;
			string szServerType = "測試服";
			if (NUDWSystemManager.m_UDW != null)
			{
				nServerLevel = NUDWSystemManager.m_UDW.serverType;
				szServerType = NUDWSystemManager.m_UDW.serverTypeName;
			}			
			// The label sent is chosen by this switch from nServerLevel and replaces any name read
			// above. Levels other than 2 and 3 get the same label as level 1, while the number
			// itself is passed on unchanged.
			switch (nServerLevel)
			{
				case 1:
					szServerType = "測試服";
					break;
				case 2:
					szServerType = "送審服";
					break;
				case 3:
					szServerType = "正式服";
					break;
				default:
					szServerType = "測試服";
					break;
			}
			// The parsed session key, nickname, server level and label, and user level are passed
			// as strings, with a fixed 0 for the last field.
			OneSDK_FiveXignCodeActivityProxy.EnterServerUserinfo(uiSessionKey.ToString(), NUserInstance.sm_Instance.BaseInfo.nick_name, nServerLevel, szServerType, NEncoder.Int32ToStr(NUserInstance.sm_Instance.UserLevel), NEncoder.Int32ToStr(0));
      if (NInAppBillingManager.sm_Instance != null && res.TWRequestInfos != null)
      {
        // These request infos are appended to the billing manager's list, not replacing it.
        NInAppBillingManager.sm_Instance.TWRequestInfos.AddRange(res.TWRequestInfos);
      }

    },
    delegate ()
    {
      // Failure handler. Only a left account is handled. Its yes button calls SendAccountRestore
      // by name, so that method's name must match the string.
      var res = sender.RecvPacket;
      if (res.ret_code != WebResultCode.OK)
      {
        switch (res.ret_code)
        {
          case WebResultCode.ERROR_LEAVE_ACCOUNT:
            {
              NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Member_Leave_Retraction"), new NEventDelegate(this, "SendAccountRestore"), null);
            }
            break;
        }
      }
    });

    yield return null;
  }

  /// <summary>
  /// The restore uses the GUID stored in config as the social id, plus the current platform auth.
  /// </summary>
  public IEnumerator Process_AccountRestore()
  {
    WebPacket.AccountRestore sender = new WebPacket.AccountRestore();
    sender.SendPacket.social_id = NConfigManager.UserGuid;
    sender.SendPacket.platformAuth = NPlatformLoginManager.GetPlatformAuthInfo();

    sender.Send(delegate ()
    {
      var res = sender.RecvPacket;

      // After a restore, confirming the box runs "UserLogin" on the title manager by name.
      NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Member_Leave_Retraction_OK"), NTitleManager.sm_Instance, "UserLogin");
    });

    yield return null;
  }
  /// <summary>
  /// Login is re-entered through the title GUI's nickname-login click handler with argument 0.
  /// </summary>
  public void SendUserLogin()
  {
    if (NSceneTitleRootGui.sm_Instance != null)
    {
      NSceneTitleRootGui.sm_Instance.OnClick_LoginNickname(0);
    }
  }

  public void SendAccountRestore()
  {
    StartCoroutine(Process_AccountRestore());
  }

  /// <summary>
  /// The nickname is stored locally only after the server accepts it. An empty name returns to the
  /// title scene.
  /// </summary>
  public IEnumerator Process_UserNickRegist(string nickName)
  {
    WebPacket.UserNickRegist sender = new WebPacket.UserNickRegist();

    sender.SendPacket.nick_name = nickName;

    sender.Send(delegate ()
    {
      NUserInstance.sm_Instance.BaseInfo.nick_name = nickName;

      if (string.IsNullOrEmpty(NUserInstance.sm_Instance.BaseInfo.nick_name) == true)
      {
        NManagerBase.ChangeStage(NSceneStage.SceneStage_Title);
      }
      else
      {
        NRegistManager.sm_Instance.EnterLobby();

        UInt64 uiSessionKey = 0;
        // The number is parsed again from the key saved at login, so a login must have succeeded
        // first.
        uiSessionKey = NEncoder.StrToULong(NConfigManager.LastSessionKey);

        // Setting these flags arms the tutorial-begin and tutorial-complete events. The complete
        // event is consumed in Process_TutorialClear.
        NConfigManager.RALLETIX_Toturial_begin = true;
        NConfigManager.RALLETIX_Toturial_complete = true;
				// 1. set Server Level
				int nServerLevel = 1;
				string szServerType = "測試服";
				if (NUDWSystemManager.m_UDW != null)
				{
					nServerLevel = NUDWSystemManager.m_UDW.serverType;
					szServerType = NUDWSystemManager.m_UDW.serverTypeName;
				}			
				switch (nServerLevel)
				{
					case 1:
						szServerType = "測試服";
						break;
					case 2:
						szServerType = "送審服";
						break;
					case 3:
						szServerType = "正式服";
						break;
					default:
						szServerType = "測試服";
						break;
				}
				OneSDK_FiveXignCodeActivityProxy.CreateRoleUserinfo(uiSessionKey.ToString(), NUserInstance.sm_Instance.BaseInfo.nick_name, nServerLevel, szServerType, NEncoder.Int32ToStr(NUserInstance.sm_Instance.UserLevel), NEncoder.Int32ToStr(0));
        OneSDK_FiveXignCodeActivityProxy.Event("Create_role");
      }
    },
    delegate ()
    {
      var res = sender.RecvPacket;
      if (res.ret_code != WebResultCode.OK)
      {
        // The error code goes through WebResultCodeHandler first. Only the slang result gets its
        // own message here.
        WebResultCode retcode = WebResultCodeHandler.Execute(res.ret_code);
        Debug.Log(retcode.ToString());
        switch (retcode)
        {
          case WebResultCode.ERROR_NICK_IS_SLANG:
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_NICK_IS_SLANG"));
            break;
        }
      }
    });

    yield return null;
  }

  /// <summary>
  /// Looks up a user id by nickname on the current platform. On a hit it starts a full login on the
  /// session singleton, using that id as the social id.
  /// </summary>
  public IEnumerator Process_UserFind(string nick_name)
  {
    WebPacket.UserFind sender = new WebPacket.UserFind();
    sender.SendPacket.nick_name = nick_name;
    sender.SendPacket.platform_type = NPlatformLoginManager.PlatformType;


    sender.Send(delegate ()
    {
      if (string.IsNullOrEmpty(sender.RecvPacket.user_id))
      {
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistNickName"));
      }
      else
      {
        Debug.Log("Process_UserFind");
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_UserLogin(sender.RecvPacket.user_id));
      }
    });

    yield return null;
  }

  public IEnumerator Process_CampTypeEnhance(NFormationType campType, uint enhanceCount)
  {
    WebPacket.FormationEnhance sender = new WebPacket.FormationEnhance();

    sender.SendPacket.formationType = campType;
    sender.SendPacket.EnhanceCount = enhanceCount;

    sender.Send(delegate ()
    {
      var res = sender.RecvPacket;
      // The level and gold are both taken from the reply as absolute values, not added to the old
      // ones.
      NUserInstance.sm_Instance.SetCampTypeLevel(campType, Convert.ToUInt16(sender.RecvPacket.formationEnhanceLevel));

      uint after_gold = Convert.ToUInt32(res.afterGold);
      NUserInstance.sm_Instance.Gold = Convert.ToUInt32(res.afterGold);

      if (NPanelTopMenu.sm_Instance != null)
      {
        NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
      }

      if (NPanelHeroCamp.sm_Instance != null)
      {
        NPanelHeroCamp.sm_Instance.UpdateForcus();
      }

      if (NSceneHeroRootGui.sm_Instance != null)
      {
        NSceneHeroRootGui.sm_Instance.UpdateCampType();
      }

      // When the hero root GUI is the V3 subclass, it also needs UpdateGui after UpdateCampType.
      NSceneHeroV3RootGui herov3 = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
      if (herov3 != null)
        herov3.UpdateGui();

      if (NStartChallengeDlg.sm_Instance != null)
      {
        NStartChallengeDlg.sm_Instance.UpdateGui(campType);
      }

      if (NPanelGameReadyGui.sm_Instance)
      {
        NPanelGameReadyGui.sm_Instance.UpdateGui(campType);
      }

      string str = string.Format(NUtil.Localize("Message_Hero_FormationEnhance"), NConstants.GetCampName(campType), sender.RecvPacket.formationEnhanceLevel);
      NNotice.OpenNotice(str);
    });

    yield return null;
  }

  /// <summary>
  /// The list of platforms linked to the account is passed to the option GUI, if it is open.
  /// </summary>
  public IEnumerator Process_GetLinkedPlatform()
  {
    WebPacket.GetLinkedPlatform sender = new WebPacket.GetLinkedPlatform();

    sender.Send(delegate ()
    {
      var res = sender.RecvPacket;

      if (NGameOptionGui.sm_Instance != null)
      {
        NGameOptionGui.sm_Instance.RecvLeveGame(res.platformList);
      }
    });

    yield return null;
  }
}
