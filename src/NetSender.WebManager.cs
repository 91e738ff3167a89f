/*
 * Coroutines on the NSession partial class each build one WebPacket request, fill its SendPacket
 * from arguments or singleton state, and call Send with a success delegate and an optional failure
 * delegate. The success delegates read RecvPacket, copy server values into shared singletons such
 * as the guild, invade, stage and user inventories, and then refresh whichever GUI panels exist,
 * found through their static sm_Instance fields. Each coroutine yields a single null after calling
 * Send, and all response handling lives in the delegates. Start requests store game_key and check
 * on NStageInstance.TryGameData, and the matching clear requests read that key back, so a start
 * must come before its clear.
 */
using System.Collections.Generic;
using UnityEngine;
using WebPacket;

public partial class NSession : MonoBehaviour
{
    //**UPDATE
    public System.Collections.IEnumerator Process_GuildItemOut(ulong toUserSeq, System.Collections.Generic.List<NetUseMaterial> out_item_list)
    {
        // Sends the storage items in out_item_list to the guild member toUserSeq. The list is
        // passed by reference into the packet, not copied.
        var webPacket = new GuildItemOut();
        webPacket.SendPacket.toUserSeq = toUserSeq;
        webPacket.SendPacket.out_item_list = out_item_list;

        // The success path refreshes the storage panel, updates guild gold and the recipient's
        // receive counters, then asks for the storage inventory again so the local list matches
        // the server.
        webPacket.Send(delegate ()
        {
            var res = webPacket.RecvPacket;

            // This panel is refreshed before the guild data below is updated, so it shows the
            // cached storage until Request_StorageInven brings new data.
            if (NPanelGuildStorageInvenGui.sm_Instance != null)
                NPanelGuildStorageInvenGui.sm_Instance.UpdateGui();

            if(NGuildInven.sm_Instance != null)
            {
                NetGuildMemberInfo MemberInfo = null;
                NGuildInstance MyGuildInst = NGuildInven.sm_Instance.MyGuildInst;

                if(MyGuildInst != null)
                {
                    MyGuildInst.Gold = res.po_guild_gold;
                    // Find returns null when the recipient is not in the cached Memebers list. The
                    // counter update is then skipped, but gold and the storage reload still
                    // happen.
                    MemberInfo = MyGuildInst.Memebers.Find(s => s.user_seq == toUserSeq);
                }

                if(MemberInfo != null)
                {
                    MemberInfo.item_recv_cnt = res.po_item_recv_cnt;
                    // The send time comes from the local estimate of server time, not from the
                    // response.
                    MemberInfo.item_recv_dt = GetServerTimeNow();// 보낸시간 저장
                }
                NGuildInven.sm_Instance.Request_StorageInven();
            }

            if (NGuildStorageDlg.sm_Instance != null)
                NGuildStorageDlg.sm_Instance.UpdateGui();

            if(NPanelTopMenu.sm_Instance != null)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
        },                  delegate()
        {
            // The failure path reacts only to the guild inventory codes listed here. Any other
            // ret_code gets no handling in this method.
            switch (webPacket.RecvPacket.ret_code)
            {
                // These codes mean the item seq or index sent did not match the server's storage,
                // so the local storage view is reloaded.
                case WebResultCode.ERROR_GUILD_INVEN_NOT_EXIST_ITEM_SEQ:
                case WebResultCode.ERROR_GUILD_INVEN_NOT_EXIST_ITEM_INDEX:
                case WebResultCode.ERROR_GUILD_INVEN_DIFF_ITEM_INDEX:
                    if (NGuildInven.sm_Instance != null)
                        NGuildInven.sm_Instance.Request_StorageInven();
                    break;

                // A receive-count error reloads the member list of the player's own guild so
                // item_recv_cnt is current. It is skipped when no guild instance is cached.
                case WebResultCode.ERROR_GUILD_INVEN_RECV_ITEM_CNT:
                    if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
                        NGuildInven.sm_Instance.Request_GuildMemberList(NGuildInven.sm_Instance.MyGuildInst.Seq, true);
                    break;
            }
        });
        // A single null is yielded, so the coroutine finishes on the next frame whether or not a
        // reply has been handled.
        yield return null;
    }
    //**UPDATE

    //길드기여도순위
    public System.Collections.IEnumerator Process_GuildWarContributivenessRank()
    {
        // The guild war contribution rank request carries no send fields.
        var webPacket = new GuildWarContributivenessRank();

        webPacket.Send(delegate ()
            {
                var res = webPacket.RecvPacket;

                if(NGuildInven.sm_Instance != null)
                {
                    NGuildInven.sm_Instance.MyContributivenessRank = res.myRank;
                    // When the server sends no row for the player, a placeholder is built from the
                    // local profile. Only level, master card, nickname and grade are set, and it
                    // is built only when NUserInstance exists.
                    if(NGuildInven.sm_Instance.MyContributivenessRank == null)
                    {
                        if(NUserInstance.sm_Instance != null)
                        {
                            NGuildInven.sm_Instance.MyContributivenessRank = new NetGuildWarRankInfo();
                            NGuildInven.sm_Instance.MyContributivenessRank.user_level = (uint)NUserInstance.sm_Instance.UserLevel;
                            // A missing master card gives card index 0.
                            NGuildInven.sm_Instance.MyContributivenessRank.master_card_index = (NUserInstance.sm_Instance.MasterCardInst != null) ? NUserInstance.sm_Instance.MasterCardInst.m_CardIndex : 0;
                            NGuildInven.sm_Instance.MyContributivenessRank.nick_name = NUserInstance.sm_Instance.m_NickName;
                            NGuildInven.sm_Instance.MyContributivenessRank.grade = (byte)NGuildInven.sm_Instance.GuildGrade;
                        }
                    }

                    // rank_list is stored in the order received, with no sorting here.
                    NGuildInven.sm_Instance.ContributivenessRank = res.rank_list;
                }

                if(NPanelGuildWarContributivenessRankDlg.sm_Instance != null) NPanelGuildWarContributivenessRankDlg.sm_Instance.UpdateGui();
            },          null);
        yield return null;
    }
    
    //해킹 유저명단 등록
    public System.Collections.IEnumerator Process_HackingUser(string hackingDescription)
    {
        var webPacket = new HackingUser();
        // This report is sent with IsScreenCover false, while the gameplay requests below keep the
        // packet's default.
        webPacket.IsScreenCover = false;
        webPacket.SendPacket.HackingDescription = hackingDescription;

        webPacket.Send(delegate ()
        {
            var res = webPacket.RecvPacket;

            // Only the editor, or a user whose m_UserType casts to 5 or more, sees the message.
            // Other users get no visible result from this request.
            if (Application.isEditor || (NUserInstance.sm_Instance != null && (int)NUserInstance.sm_Instance.m_UserType >= 5))
                NOkMessageBox.OpenMessageBox("HackNotify", hackingDescription, null);
        },                  null);
        yield return null;
    }

    //배틀 무결성 체크
    public System.Collections.IEnumerator Process_BattleCheck()
    {
        var webPacket = new BattleCheck();
        webPacket.IsScreenCover = false;
        // Sends the MD5 list from GetXmlMd5List so the server can compare the client's XML data.
        webPacket.SendPacket.check_resource = NDataManager.sm_Instance.GetXmlMd5List();

        webPacket.Send( delegate ()
        {
            var res = webPacket.RecvPacket;

            // Any isHack_user above 0 records a cheater. Only the value 2 passes true to
            // PushCheater and can send the player back to the title screen.
            if (res.isHack_user > 0)
            {
                if (NAntiCheaterManager.sm_Instance != null)
                {
                    NAntiCheaterManager.NCheaterInfo cheaterInfo = NAntiCheaterManager.sm_Instance.PushCheater(NAntiCheaterManager.NCheaterType.XmlHackDetected, res.isHack_user == 2?true:false);
                    // PushCheater may return null, so m_Send is set only when an entry comes back.
                    if (cheaterInfo != null)
                        cheaterInfo.m_Send = true;
                }

                if (Application.isEditor || (NUserInstance.sm_Instance != null && (int)NUserInstance.sm_Instance.m_UserType >= 5))
                    NOkMessageBox.OpenMessageBox("HackNotify", "Hack detected", null);


                // Users of type 5 or more stay in the game. For example, type 5 with isHack_user 2
                // only sees the message, while type 1 with isHack_user 2 starts GotoTitleCo(0f).
                bool isReturn = true;

                if(NUserInstance.sm_Instance != null
                    && (int)NUserInstance.sm_Instance.m_UserType >= 5 )
                {
                    isReturn = false;
                }


                // The title coroutine runs on the static sm_Session, not on this instance, and is
                // skipped when sm_Session is null.
                if (sm_Session != null && res.isHack_user == 2 && isReturn)
                    sm_Session.StartCoroutine(sm_Session.GotoTitleCo(0f));
            }
        },      null);
        yield return null;
    }

    //인피니티
    public System.Collections.IEnumerator Process_InfinityTowerStartGame()
    {
        var webPacket = new InfinityTowerStartGame();
        // NStageInstance, its TryStageData and NCardTroopInven are used here without null checks,
        // so they must exist before this is called.
        webPacket.SendPacket.stage_index = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
        webPacket.SendPacket.select_troops_no = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;

        webPacket.Send(delegate ()
        {
            var res = webPacket.RecvPacket;

            // The Unity object's implicit bool skips the key update when the user instance is
            // missing or destroyed.
            if (NUserInstance.sm_Instance)
                NUserInstance.sm_Instance.TowerKey = res.po_lightkey;

            NStageInstance.sm_Instance.TryGameData.m_GameKey = res.game_key;
            NStageInstance.sm_Instance.TryGameData.m_HackCheck = webPacket.RecvPacket.check;
            // Tower runs clear the wave traps and take the reward card list from the response. The
            // gold variant below does neither.
            NStageInstance.sm_Instance.TryGameData.m_WaveTrapList = null;
            NStageInstance.sm_Instance.TryGameData.m_RewardCardIndexList = webPacket.RecvPacket.rewardCardIndexList;

            // OnProcess_InfinityTowerStart runs after TryGameData holds the new key and check.
            NStageInstance.sm_Instance.OnProcess_InfinityTowerStart();
        },                  null);
        yield return null;
    }

    public System.Collections.IEnumerator Process_InfinityGoldStartGame()
    {
        // Uses the same request flow as the tower start, but only the key, check and light key are
        // updated before OnProcess_InfinityGoldStart.
        var webPacket = new InfinityGoldStartGame();
        webPacket.SendPacket.stage_index = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
        webPacket.SendPacket.select_troops_no = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;

        webPacket.Send(delegate ()
        {
            var res = webPacket.RecvPacket;

            if (NUserInstance.sm_Instance)
                NUserInstance.sm_Instance.TowerKey = res.po_lightkey;

            NStageInstance.sm_Instance.TryGameData.m_GameKey = res.game_key;
            NStageInstance.sm_Instance.TryGameData.m_HackCheck = webPacket.RecvPacket.check;
            NStageInstance.sm_Instance.OnProcess_InfinityGoldStart();
        },                  null);
        yield return null;
    }

    public System.Collections.IEnumerator Process_InfinityClear(float waitTime, NGameResult gameResult)
    {
        var webPacket = new InfinityClear();
        // Uses the key stored by the last infinity start. A stale or empty key is sent as is.
        webPacket.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;
        // If no infinity depth is recorded, the floor being played is sent; otherwise the next
        // step after the recorded one. For example a recorded depth of 4 sends 5.
        webPacket.SendPacket.clear_step = (NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity) == 0) ? NUtil.IntToUint(NStageInstance.sm_Instance.TryGameData.TryStageData.m_Slot) : (uint)(NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity) + 1);

        webPacket.Send(delegate ()
        {
            // On EXIT the clear request is still sent and answered, but no result screen or repeat
            // count follows.
            if (gameResult == NGameResult.EXIT)
                return;

            // Result data is cleared before Success is set. Success is true only for CLEAR, so any
            // other non-exit result counts as a failure.
            NStageInstance.sm_Instance.ResultGameData.Clear();
            NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR) ? true : false;
            NStageInstance.sm_Instance.Deck_Lives = null;

            //게임결과화면 show
            if (NGameManager.sm_GameManager)
            {
                // In a game scene the game-clear state starts after waitTime seconds. Without a
                // game manager the player goes to the lobby, unless a scene is already loading.
                NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
            }
            else
            {
                if (!IsLoadingScene() && NManagerBase.sm_BaseInstance != null)
                    NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
            }

            //반복
            if (NRepeatGameInven.sm_Instance != null)
            {
                // Each non-exit result adds 1 to the RepeatCount stop option of a repeat run.
                NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, 1, string.Empty);
            }
        },                  null);
        yield return null;
    }

    //침공전 조사전에 정보 갱신용
    public System.Collections.IEnumerator Process_InfinityTowerInfo()
    {
        // Refreshes tower rotation, clear depths and keys before the tower select screen.
        var webPacket = new InfinityTowerInfo();

        webPacket.Send(delegate ()
        {
            InfinityTowerInfo.Response res = webPacket.RecvPacket;
            int clear_stage = res.infinity_clear_stage;
            int dragon_stage = res.dragon_clear_stage;
            if (NInfiniteInven.sm_Instance != null)
            {
                // When the cached TowerData index differs from monster_pattern, both depths are
                // stored as 0 instead of the server values. For example, cached 3 and server 4
                // gives 0 and 0. With no cached TowerData the server values are kept.
                if(NInfiniteInven.sm_Instance.TowerData != null && NInfiniteInven.sm_Instance.TowerData.m_TowerIndex != res.monster_pattern)
                {
                    clear_stage = 0;
                    dragon_stage = 0;
                }

                if (NDataManager.sm_Instance != null)
                    NInfiniteInven.sm_Instance.TowerData = NDataManager.sm_Instance.FindTowerData(res.monster_pattern);

                NInfiniteInven.sm_Instance.NextUpdateTime = res.next_update_time;
            }

            if (NUserInstance.sm_Instance != null)
            {
                // Depths are written even when NInfiniteInven is missing, and then they are the
                // unmodified server values.
                NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Infinity, clear_stage, false);
                NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Dragon, dragon_stage, false);
            }

            if(NSceneInfiniteSelectRootGui.sm_Instance != null)
            {
                // The select screen gets next_update_time as well as the redrawn tower view.
                NSceneInfiniteSelectRootGui.sm_Instance.SetUpdateTime(res.next_update_time);
                NSceneInfiniteSelectRootGui.sm_Instance.UpdateTowerGui();
            }

            // The tower key comes from remained_key here, and from po_lightkey in the start
            // requests.
            if (NUserInstance.sm_Instance != null)
                NUserInstance.sm_Instance.TowerKey = res.remained_key;

            if (NPanelTopMenu.sm_Instance != null)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
        },                  null);
        yield return null;
    }

    //*****
    //조사전 대전상대 찾기
    public System.Collections.IEnumerator Process_InvadeFindMatch(bool auto_start = false)
    {
        // auto_start chooses between opening the start dialog with a match notice and going
        // straight to AutoInvadeStart.
        var webPacket = new InvadeFindMatch();

        webPacket.Send(delegate()
        {
            InvadeFindMatch.Response res = webPacket.RecvPacket;

            if (NInvadeInven.sm_Instance != null)
            {
                // The target is cleared before filling. master_card and invade_deck are applied
                // only when present, so a missing one stays as Clear left it.
                NInvadeInven.sm_Instance.InvadeTargetInfo.Clear();
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Nick_name = res.nick_name;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Last_Nick_name = res.nick_name;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_UserExp = res.userExp;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_UserSkill = res.user_skill;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_UserSpecialSkill = res.user_special_skill;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Guild_name = res.guild_name;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_GoldOreCount = res.gold_ore;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_GuildSkillInfoList = res.rivalGuildSkillInfoList;
                
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Fmt_1 = res.fmt_1;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Fmt_2 = res.fmt_2;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Fmt_3 = res.fmt_3;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Fmt_32_level = res.fmt_32_level;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Fmt_23_level = res.fmt_23_level;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Fmt_41_level = res.fmt_41_level;
                NInvadeInven.sm_Instance.InvadeTargetInfo.m_Fmt_14_level = res.fmt_14_level;
                NInvadeInven.sm_Instance.InvadeTargetInfo.WeaponList = res.weaponList;
                NInvadeInven.sm_Instance.InvadeTargetInfo.WeaponTroopList = res.weaponTroopList;

                // The remaining search count comes from this response, as it does after
                // InvadeStart.
                NInvadeInven.sm_Instance.m_SearchCount = res.po_search_cnt;

                if (res.master_card != null)
                    NInvadeInven.sm_Instance.InvadeTargetInfo.m_MasterInst = new NCardInstance(NCardInfo.ConverToNCardInfo(res.master_card));

                if (res.invade_deck != null)
                    NInvadeInven.sm_Instance.InvadeTargetInfo.m_TroopDic.PlacementCard(res.invade_deck);
            }

            // Without auto_start, the start dialog opens if it is not already shown, and a notice
            // shows the opponent's level and nickname.
            if(!auto_start)
            {
                //NPanelInvadeStartDlg이 없을 때
                if (NPanelInvadeStartDlg.sm_Instance == null)
                {
                    // NInvadeManager is used here without a null check.
                    NInvadeManager.sm_Instance.PushDialog("bundle/gui/invade/NPanelInvadeStartDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);

                    if (NSceneInvadeRootGui.sm_Instance != null)
                    {
                        NSceneInvadeRootGui.sm_Instance.UpdateModeGui();
                    }

                }
                // The notice's first argument is the level derived from userExp by GetUserLevel,
                // and the second is the nickname.
                NNotice.OpenNotice(string.Format(NUtil.Localize("Fomat_RoadTrial_MatchInfo"), NDataManager.GetUserLevel((int)res.userExp), res.nick_name));
            }

            if (NPanelTopMenu.sm_Instance != null)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();


            // When the dialog exists, its auto-cancel timer restarts so the new opponent gets a
            // full countdown window.
            if (NPanelInvadeStartDlg.sm_Instance != null)
            {
                NPanelInvadeStartDlg.sm_Instance.ResetAutoCancleTime();
                NPanelInvadeStartDlg.sm_Instance.UpdateInvadeStartDlg();
            }

            // AutoInvadeStart is called in both modes and receives the auto_start flag.
            if (NInvadeInven.sm_Instance)
                NInvadeInven.sm_Instance.AutoInvadeStart(auto_start);
        },                  delegate()
        {
            // A failed match search stops a running invade repeat run, so the loop does not
            // continue without an opponent.
            if (NRepeatGameInven.sm_Instance != null && NRepeatGameInven.sm_Instance.IsRepeatGame(NGameMode.Invade))
            {
                NRepeatGameInven.sm_Instance.StopRepeatGame();
            }
        });
        yield return null;
    }

    public System.Collections.IEnumerator Process_InvadeInfo()
    {
        // Returns before any request when the invade inventory is missing.
        if (NInvadeInven.sm_Instance == null)
            yield break;

        var webPacket = new InvadeInfo();

        webPacket.Send(delegate ()
        {
            InvadeInfo.Response res = webPacket.RecvPacket;
            if(NInvadeInven.sm_Instance != null)
            {
                NInvadeInven.sm_Instance.m_Invade_cnt = res.invade_cnt;
                NInvadeInven.sm_Instance.m_Invaded_cnt = res.invaded_cnt;
                NInvadeInven.sm_Instance.m_Invade_state = res.invade_state;
                NInvadeInven.sm_Instance.m_Gold_Ore = res.gold_ore;
                NInvadeInven.sm_Instance.m_InvadeTime = res.invade_dt;
                NInvadeInven.sm_Instance.m_ShieldTime = res.shield_end_dt;
                NInvadeInven.sm_Instance.m_SearchCount = res.search_cnt;

                System.DateTime serverTime = sm_Session != null ? sm_Session.GetServerTimeNow() : System.DateTime.Now;
                // The next gathering time counts MINING_MINUTE minutes from the server's last ore
                // update, not from the current time.
                NInvadeInven.sm_Instance.m_NextGatheringTime = res.gold_ore_update_time.AddMinutes(NConstantsCS.InvadeDefine.MINING_MINUTE);

                NInvadeInven.sm_Instance.m_TotalGatherGoldOreCount = res.consume_gold_ore;
                NInvadeInven.sm_Instance.m_Lp = res.lp;
                NInvadeInven.sm_Instance.m_MiningCount = res.mining_cnt;
                NInvadeInven.sm_Instance.m_MineEnhance = res.mine_enhance;
                // A mine enhance of 0 or below is stored as 1.
                if (NInvadeInven.sm_Instance.m_MineEnhance <= 0)
                    NInvadeInven.sm_Instance.m_MineEnhance = 1;

                NInvadeInven.sm_Instance.WeaponList = res.weapon_list;
                NInvadeInven.sm_Instance.WeaponTroopList = res.weapon_troop_list;

                // 서버에 저장된 데이터가 없으면 초기값으로 넣워준다.
                if (NInvadeInven.sm_Instance.WeaponList.Count <= 0)
                {
                    // The default list holds every defence tool whose card data exists with
                    // initial grade 1, each at level 1. Entries are added in dictionary
                    // enumeration order.
                    Dictionary<int, NInvadeDefenceToolData> dict = NDataManager.sm_Instance.InvadeDefenceToolDataMap;
                    foreach (var kvp in dict)
                    {
                        NCardData cardData = NDataManager.sm_Instance.FindCardData(kvp.Value.m_CardIndex);
                        if (cardData == null || cardData.m_InitGrade != 1)
                            continue;

                        NetInvadeWeapon weaponData = new NetInvadeWeapon();
                        weaponData.weapon_idx = (uint)kvp.Value.m_Index;
                        weaponData.lv = 1;
                        NInvadeInven.sm_Instance.WeaponList.Add(weaponData);
                    }
                }
            }

            if (NSceneInvadeRootGui.sm_Instance != null)
            {
                NSceneInvadeRootGui.sm_Instance.UpdateModeGui();
            }

        },                  null);
        yield return null;
    }

    public System.Collections.IEnumerator Process_InvadeHistoryList()
    {
        var webPacket = new InvadeHistoryList();

        webPacket.Send(delegate ()
        {
            var res = webPacket.RecvPacket;
            // The response list is copied to an array so it can be sorted.
            NetInvadeHistory[] raw = res.invade_history_list.ToArray();

            // Sorts newest reg_dt first. For example, a1 at 09:00 and a2 at 10:00 returns 1, so a2
            // goes ahead of a1. Equal times return 0, and Array.Sort does not keep their order.
            System.Array.Sort(raw ,delegate (NetInvadeHistory a1, NetInvadeHistory a2)
            {
                if (a2.reg_dt > a1.reg_dt)
                    return 1;
                if (a2.reg_dt < a1.reg_dt)
                    return -1;

                return 0;
            });

            // The sorted entries are copied into a new list, and the response list keeps its
            // original order.
            List<NetInvadeHistory> list = new List<NetInvadeHistory>();
            for(int i = 0; i < raw.Length; ++i)
            {
                list.Add(raw[i]);
            }

            if (NInvadeInven.sm_Instance != null)
                NInvadeInven.sm_Instance.InvadeHistoryList = list;

            if (NInvadeHistoryListGui.sm_Instance)
                NInvadeHistoryListGui.sm_Instance.UpdateList();
        },                  null);
        yield return null;
    }

    public System.Collections.IEnumerator Process_InvadeRevenge(ulong history_req)
    {
        // Returns before any request when the invade inventory is missing.
        if (NInvadeInven.sm_Instance == null)
            yield break;

        var webPacket = new InvadeRevenge();
        webPacket.SendPacket.history_seq = history_req;

        webPacket.Send(delegate ()
        {
            InvadeRevenge.Response res = webPacket.RecvPacket;

            if (NInvadeInven.sm_Instance != null)
            {
                // Fills the revenge target the same way the match search fills InvadeTargetInfo,
                // with master card and deck applied only when present.
                NInvadeInven.sm_Instance.InvadeRevengeInfo.Clear();
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Nick_name = res.nick_name;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Last_Nick_name = res.nick_name;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_UserExp = res.userExp;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_UserSkill = res.user_skill;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_UserSpecialSkill = res.user_special_skill;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_GuildSkillInfoList = res.rivalGuildSkillInfoList;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Guild_name = res.guild_name;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_GoldOreCount = res.gold_ore;

                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Fmt_1 = res.fmt_1;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Fmt_2 = res.fmt_2;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Fmt_3 = res.fmt_3;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Fmt_32_level = res.fmt_32_level;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Fmt_23_level = res.fmt_23_level;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Fmt_41_level = res.fmt_41_level;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Fmt_14_level = res.fmt_14_level;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.WeaponList = res.weaponList;
                NInvadeInven.sm_Instance.InvadeRevengeInfo.WeaponTroopList = res.weaponTroopList;

                if (res.master_card != null)
                    NInvadeInven.sm_Instance.InvadeRevengeInfo.m_MasterInst = new NCardInstance(NCardInfo.ConverToNCardInfo(res.master_card));

                if (res.invade_deck != null)
                    NInvadeInven.sm_Instance.InvadeRevengeInfo.m_TroopDic.PlacementCard(res.invade_deck);
            }

            if (NInvadeManager.sm_Instance != null)
            {
                // IsRevengeState is set before the dialog opens. Process_InvadeStart reads it to
                // decide whether to keep the normal target's nickname.
                NInvadeInven.sm_Instance.IsRevengeState = true;

                NInvadeManager.sm_Instance.PushDialog("bundle/gui/invade/NPanelInvadeStartDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }

            if (NPanelInvadeStartDlg.sm_Instance != null)
            {
                NPanelInvadeStartDlg.sm_Instance.UpdateInvadeStartDlg();
            }

        },                  null);
        yield return null;
    }

    public System.Collections.IEnumerator Process_InvadeStart(NInvadeType invadeType)
    {
        var webPacket = new InvadeStart();
        webPacket.SendPacket.invadeType = invadeType;

        // continuity_count is 0 unless an invade repeat run is active. In that case it is the
        // current RepeatCount plus 1, clamped to INVADE_CONTINUITY_MAX_COUNT. For example, current
        // 2 sends 3.
        int next_game_count = 0;
        if (NRepeatGameInven.sm_Instance != null && NRepeatGameInven.sm_Instance.IsRepeatGame(NGameMode.Invade))
        {
            int current = NRepeatGameInven.sm_Instance.GetStopOptionCurrent(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount);
            next_game_count = Mathf.Clamp(++current, 0, (int)NConstantsCS.InvadeDefine.INVADE_CONTINUITY_MAX_COUNT);
        }
        webPacket.SendPacket.continuity_count = (ushort)next_game_count;

        webPacket.Send(delegate () 
        {
            InvadeStart.Response res = webPacket.RecvPacket;

            if (NInvadeInven.sm_Instance != null)
            {
                System.DateTime currentTime = GetServerTimeNow();
                // Starting an invasion ends an active shield. When the shield end is later than
                // now, both the shield and invade times become now.
                if (NInvadeInven.sm_Instance.m_ShieldTime > currentTime)
                {
                    NInvadeInven.sm_Instance.m_ShieldTime = currentTime;
                    NInvadeInven.sm_Instance.m_InvadeTime = currentTime;
                }

                NInvadeInven.sm_Instance.m_SearchCount = res.po_search_cnt;
            }


            bool refreshForm = NInvadeInven.sm_Instance.IsRevengeState;

            // Outside revenge state the normal target's nickname is emptied. In revenge state the
            // target is left as it is.
            if (!refreshForm)
            {
                if (NInvadeInven.sm_Instance != null && NInvadeInven.sm_Instance.InvadeTargetInfo != null)
                {
                    NInvadeInven.sm_Instance.InvadeTargetInfo.m_Nick_name = string.Empty;
                }
            }
            
            // The key stored here is what Process_InvadeClear sends as game_key.
            NStageInstance.sm_Instance.TryGameData.m_GameKey = res.game_key;
            NStageInstance.sm_Instance.TryGameData.m_HackCheck = webPacket.RecvPacket.check;

            NStageInstance.sm_Instance.OnProcess_InvadeStart();

        },                  delegate()
        {
            // A failed start stops an invade repeat run in the same way a failed match search
            // does.
            if (NRepeatGameInven.sm_Instance != null && NRepeatGameInven.sm_Instance.IsRepeatGame(NGameMode.Invade))
            {
                NRepeatGameInven.sm_Instance.StopRepeatGame();
            }
        });
        yield return null;
    }

    public System.Collections.IEnumerator Process_InvadeClear(float waitTime, int invadeProgress, NGameResult gameResult)
    {
        var webPacket = new InvadeClear();
        webPacket.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;
        // invadeProgress is cast to byte, so values above 255 wrap. For example, 300 is sent as
        // 44.
        webPacket.SendPacket.clear_step = (byte)invadeProgress;

        webPacket.Send(delegate () 
        {
            InvadeClear.Response res = webPacket.RecvPacket;

            // Ore, shield and invade time are updated before the EXIT check, so they change even
            // when the player quits.
            if (NInvadeInven.sm_Instance != null)
            {
                NStageInstance.sm_Instance.ResultGameData.InvadeLastPoint = (int)res.get_gold_ore;
                NInvadeInven.sm_Instance.m_Gold_Ore = res.po_gold_ore;
                NInvadeInven.sm_Instance.m_ShieldTime = res.shield_dt;
                NInvadeInven.sm_Instance.m_InvadeTime = GetServerTimeNow();
            }

            if (gameResult == NGameResult.EXIT)
                return;

            NStageInstance.sm_Instance.ResultGameData.Clear();
            NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR)?true:false;
            NStageInstance.sm_Instance.Deck_Lives = null;
            // The step is read back from the SendPacket, so the result data holds the byte value
            // actually sent.
            NStageInstance.sm_Instance.ResultGameData.InvadeClearStep = webPacket.SendPacket.clear_step;

            //게임결과화면 show
            if (NGameManager.sm_GameManager)
            {
                NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
            }
            else
            {
                if (!IsLoadingScene() && NManagerBase.sm_BaseInstance != null)
                    NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
            }

            
            //반복
            if (NRepeatGameInven.sm_Instance != null)
            {
                // Unlike Process_InfinityClear, this also calls Update_WealthRepeatGame after
                // counting the repeat.
                NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, 1, string.Empty);
                NRepeatGameInven.sm_Instance.Update_WealthRepeatGame();
            }

        },                  null);
        yield return null;
    }
    //*****
}
