/*
 * Sends friend, friendly-match and guild requests to the server and applies each successful reply
 * to the client's static inventories and to whichever UI singletons are currently open. Each
 * Process_ coroutine builds a packet object, fills its SendPacket, hands Send a local Succeeded
 * function (and sometimes Failed), then yields once and ends. All reply handling happens inside
 * that callback, which reads sender.RecvPacket and captures the method's parameters and locals.
 * The shared state is the sm_Instance singletons (friend, visit, challenge and guild inventories
 * plus GUI panels), most of which are null-checked before use. Reaching the end of a coroutine
 * does not mean its request succeeded; only the callback reflects the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebPacket;

//--------------------------------------------------
public partial class NSession : MonoBehaviour
{
    //--------------------------------------------------
    #region [Process_Friend]
    public IEnumerator Process_FriendInviteSend(string friend_id, string user_nick = "")
    {
        FriendInviteSend sender = new FriendInviteSend();
        // The string id is converted to a number for the packet, but the callback below matches
        // local entries against the original string.
        sender.SendPacket.friend_seq = NEncoder.StrToULong(friend_id);
        // Succeeded is passed to Send and is not called from this method, so every list change
        // below depends on the packet invoking it.
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            // On success, the recommended entry moves to the sent-request list. For the notice
            // name, the code tries the recommended entry first, then the caller's user_nick, then
            // the visited user if that user's id equals friend_id. If none of these match, no
            // notice is shown, but the refreshes below still run.
            List<NFriendInstance> inst = NFriendInven.sm_Instance.m_RecommendFriendDictionary;
            // The match is an exact ordinal comparison of friend_id strings, and Find returns only
            // the first matching entry.
            NFriendInstance findInst = inst.Find(f => string.Equals(f.friend_id, friend_id));
            if (findInst != null)
            {
                // The sent-request list gets the entry only if that list exists, but the entry is
                // removed from recommendations regardless.
                if (NFriendInven.sm_Instance.m_RequestSendFriendDictionary != null)
                    NFriendInven.sm_Instance.m_RequestSendFriendDictionary.Add(findInst);

                string message = string.Format(NUtil.Localize("Message_Friend_Invite_Success"), findInst.friend_name);
                NNotice.OpenNotice(message);


                // The entry is removed only after its friend_name has been used in the notice
                // text.
                inst.Remove(findInst);
            }
            else if (!string.IsNullOrEmpty(user_nick))
            {
                string message = string.Format(NUtil.Localize("Message_Friend_Invite_Success"), user_nick);
                NNotice.OpenNotice(message);
            }
            else if (NVisitInven.sm_Instance != null && NVisitInven.sm_Instance.m_FriendInfo != null
                && string.Compare(NVisitInven.sm_Instance.m_FriendInfo.user_seq, friend_id) == 0)
            {
                // string.Compare returning 0 means the visited user's user_seq equals friend_id,
                // so that user's nickname fills the message.
                string message = string.Format(NUtil.Localize("Message_Friend_Invite_Success"), NVisitInven.sm_Instance.m_FriendInfo.nick_name);
                NNotice.OpenNotice(message);
            }

            // Both lists are redrawn because an entry may have moved from Recommend to
            // RequestSend.
            if (NSceneFriendRootGui.sm_Instance != null)
            {
                NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.Recommend);
                NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestSend);
            }

            if (NSceneVisitRootGui.sm_Instance != null)
            {
                // The visit screen is marked SendRequest whichever naming branch ran, even when
                // none did.
                NSceneVisitRootGui.sm_Instance.UpdateFriendState(NFriendState.SendRequest);
            }

            if (NGuildMemberFrameGui.sm_Instance)
                NGuildMemberFrameGui.sm_Instance.UpdateGuildMemberFrameGui();
        }
    }

    // 보낸 요청 받기 -----------------------------------------------
    public IEnumerator Process_FriendInviteAccept(string friend_id)
    {
        FriendInviteAccept sender = new FriendInviteAccept();
        sender.SendPacket.friend_seq = NEncoder.StrToULong(friend_id);
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            // Accepting turns an entry from the received-request list into a NetFriendInfo and
            // adds it to the GameFriend list. If the list is missing or the id is not in it,
            // nothing is added, but the registration time and refreshes below still happen.
            List<NFriendInstance> inst = NFriendInven.sm_Instance.m_RequestRecvFriendDictionary;
            if (inst != null)
            {
                NFriendInstance findInst = inst.Find(f => string.Equals(f.friend_id, friend_id));
                if (findInst != null)
                {
                    NetFriendInfo info = new NetFriendInfo();
                    info.user_seq = findInst.friend_id;
                    info.nick_name = findInst.friend_name;
                    info.user_exp = findInst.friend_user_exp;
                    // The friendship start time is the client's current server-time estimate, not
                    // a value from the reply.
                    info.reg_date = GetServerTimeNow();
                    info.master_card_index = (uint)findInst.friend_leader;
                    info.last_access_date = findInst.friend_last_access_time;
                    // DateTime.MinValue stands for a new friend who has not yet been sent honor.
                    info.last_send_honor_date = DateTime.MinValue;
                    info.state = NFriendState.Friend;
                    NFriendInven.sm_Instance.AddFriendInst(info, FriendListType.GameFriend);

                    // Setting info to null only drops this local reference; AddFriendInst has
                    // already received the object.
                    info = null;

                    inst.Remove(findInst);
                }
            }
            
            // This time is recorded on every successful accept, even when no local entry was
            // found.
            NConfigManager.LastFriendRegTime = GetServerTimeNow();

            if (NSceneFriendRootGui.sm_Instance != null)
            {
                // The received-request list, the friend list and the new-item mark are all
                // redrawn, because one entry left RequestRecv and joined GameFriend.
                NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestRecv);
                NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.GameFriend);
                NSceneFriendRootGui.sm_Instance.UpdateNewmark();
            }

            if(NSceneFriendRootGui.sm_Instance!=null)
            {
                // This is a separate block that runs after the list refresh above, for the
                // GameFriend list only.
                NSceneFriendRootGui.sm_Instance.ResetLastUpdateTime(FriendListType.GameFriend);
            }
        }
    }

    // 보낸 요청 거절 -----------------------------------------------
    public IEnumerator Process_FriendInviteReject(string friend_id)
    {
        FriendInviteReject sender = new FriendInviteReject();
        sender.SendPacket.friend_seq = NEncoder.StrToULong(friend_id);
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            List<NFriendInstance> inst = NFriendInven.sm_Instance.m_RequestRecvFriendDictionary;
            // A rejected request is removed from the received-request list; if the id is not
            // there, nothing changes except the redraw.
            NFriendInstance findInst = inst.Find(f => string.Equals(f.friend_id, friend_id));
            if (findInst != null)
            {
                inst.Remove(findInst);
            }

            if (NSceneFriendRootGui.sm_Instance != null)
            {
                NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestRecv);
            }
        }
    }

    // 요청 취소 -----------------------------------------------
    public IEnumerator Process_FriendInviteCancel(string friend_id)
    {
        FriendInviteCancel sender = new FriendInviteCancel();
        sender.SendPacket.friend_seq = NEncoder.StrToULong(friend_id);
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            List<NFriendInstance> inst = NFriendInven.sm_Instance.m_RequestSendFriendDictionary;
            // Cancelling removes the matching entry from the sent-request list and redraws only
            // that list.
            NFriendInstance findInst = inst.Find(f => string.Equals(f.friend_id, friend_id));
            if (findInst != null)
            {
                inst.Remove(findInst);
            }

            if (NSceneFriendRootGui.sm_Instance != null)
            {
                NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.RequestSend);
            }
        }
    }

    // 친구 찾기 -----------------------------------------------
    public IEnumerator Process_FriendSearch(string nickname)
    {
        FriendSearch sender = new FriendSearch();
        sender.SendPacket.friend_nickname = nickname;
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            // The whole search reply is passed to the friend inventory, which does its own
            // handling.
            NFriendInven.sm_Instance.RecvPacket_FriendSearch(sender.RecvPacket);
        }
    }

    // Send Honor
    public IEnumerator Process_FriendSendHonor(string friend_id)
    {
        FriendSendHonor sender = new FriendSendHonor();
        // Unlike the invite packets, this request turns IsScreenCover off, and friend_seq is sent
        // as the raw string without numeric conversion.
        sender.IsScreenCover = false;
        sender.SendPacket.friend_seq = friend_id;
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            // The popup is closed first, then the player's honor is replaced with the total
            // reported by the server.
            NPopupMessageBoxScreenCover.ClosePopupMessageBox();
            FriendSendHonor.Response recvData = sender.RecvPacket;
            if (recvData != null)
            {
                NUserInstance.sm_Instance.Honor = recvData.myHonor;
            }

            if (NPanelTopMenu.sm_Instance != null)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

            List<NFriendInstance> inst = NFriendInven.sm_Instance.m_GameFriendDictionary;
            // A friend found in the GameFriend list has its send time set to the local server-time
            // estimate, and only that friend's entry is redrawn.
            NFriendInstance findInst = inst.Find(f => string.Equals(f.friend_id, friend_id));
            if (findInst != null)
            {
                findInst.friend_send_coin_time = sm_Session.GetServerTimeNow();

                if (NSceneFriendRootGui.sm_Instance != null)
                    NSceneFriendRootGui.sm_Instance.UpdaeFriendInfo(FriendListType.GameFriend, findInst);
            }

            // The visit screen and the visited friend's record take sendTime from the reply, not
            // from GetServerTimeNow.
            if (NSceneVisitRootGui.sm_Instance != null)
                NSceneVisitRootGui.sm_Instance.UpdateHonorTime(recvData.sendTime);

            if (NVisitInven.sm_Instance != null && NVisitInven.sm_Instance.m_FriendInfo != null)
                NVisitInven.sm_Instance.m_FriendInfo.last_send_honor_date = recvData.sendTime;
        }
    }

    //모두에게 보내기 시도
    public IEnumerator Process_FriendAllSendHonor()
    {
        FriendAllSendHonor sender = new FriendAllSendHonor();
        sender.IsScreenCover = false;
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            // SendFriendList holds the Seq values of the friends who received honor. For example,
            // [0, 12, 99] with only 12 in the local list skips 0 (not positive) and 99 (not
            // found), and updates friend 12 only.
            FriendAllSendHonor.Response recvData = sender.RecvPacket;
            if (recvData != null)
            {
                if (NUserInstance.sm_Instance != null)
                    NUserInstance.sm_Instance.Honor = recvData.myHonor;

                if (NFriendInven.sm_Instance != null && recvData.SendFriendList != null)
                {
                    List<NFriendInstance> inst = NFriendInven.sm_Instance.m_GameFriendDictionary;
                    for (int i = 0; i < recvData.SendFriendList.Count; ++i)
                    {
                        if (recvData.SendFriendList[i] <= 0)
                            continue;

                        // The lambda reads i while Find runs, inside the same loop pass, so it
                        // compares against the current list element.
                        NFriendInstance findInst = inst.Find(f => f.Seq == recvData.SendFriendList[i]);

                        if (findInst == null)
                            continue;

                        findInst.friend_send_coin_time = GetServerTimeNow();

                        if (NSceneFriendRootGui.sm_Instance != null)
                            NSceneFriendRootGui.sm_Instance.UpdaeFriendInfo(FriendListType.GameFriend, findInst);

                        // The visit screen and visited friend record are written once for each
                        // matched friend, always with the same sendTime.
                        if (NSceneVisitRootGui.sm_Instance != null)
                            NSceneVisitRootGui.sm_Instance.UpdateHonorTime(recvData.sendTime);

                        if (NVisitInven.sm_Instance != null && NVisitInven.sm_Instance.m_FriendInfo != null)
                            NVisitInven.sm_Instance.m_FriendInfo.last_send_honor_date = recvData.sendTime;
                    }
                }
            }
            // The top menu is refreshed even when the reply was null and honor was left unchanged.
            if (NPanelTopMenu.sm_Instance != null)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

        }
    }

    // Get Visit info
    public IEnumerator Process_FriendCardInvenInfo(string friend_id)
    {
        FriendCardInvenInfo sender = new FriendCardInvenInfo();
        sender.SendPacket.friend_seq = friend_id;
        sender.Send(Succeeded, Failed);

        yield return null;

        void Succeeded()
        {
            // The visited troop is emptied and refilled with the friend's cards before the stage
            // switch, so the hero-visit scene loads with this friend's data.
            FriendCardInvenInfo.Response recvData = sender.RecvPacket;

            NVisitInven.sm_Instance.TroopDic.Clear();
            NVisitInven.sm_Instance.TroopDic.PlacementCard(recvData.card_list.ToArray());

            // The target stage is set first; LoadToSceneStage runs only when the base manager
            // exists, otherwise the stage stays pending.
            ToSceneStage = NSceneStage.SceneStage_VisitHero;

            if (NManagerBase.sm_BaseInstance != null)
                NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
        void Failed()
        {
            // On failure the only action is a log line in the cheat chat, shown when the cheat
            // manager exists.
            if (NCheatManager.sm_Instance != null)
                NCheatManager.sm_Instance.CheatLogChat("Faild Request", "CommanderBot");
        }
    }

    // Get Visit Detail Info
    public IEnumerator Process_FriendCardDetailInfo(string friend_id, ulong card_seq)
    {
        FriendCardDetailInfo sender = new FriendCardDetailInfo();
        sender.SendPacket.friend_seq = friend_id;
        sender.SendPacket.card_seq = card_seq;
        sender.Send(Succeeded, Failed);

        yield return null;

        void Succeeded()
        {
            FriendCardDetailInfo.Response recvData = sender.RecvPacket;
            // The detail reply updates only a card already in the visited troop. If the card is
            // missing, the reply is dropped but the detail GUI is still refreshed.
            NCardInstance cardInst = NVisitInven.sm_Instance.TroopDic.FindCardInst(card_seq);
            if (cardInst != null)
            {
                // The flag is cleared, then the raw item and skill lists are replaced, then the
                // built equipment and skill instances are rebuilt from those new lists; the build
                // calls must come after the assignments.
                cardInst.DirtyFlag = false;

                cardInst.BaseInfo.equip_items = NItemInfo.ConverToNItemInfoList(recvData.items);
                cardInst.BaseInfo.card_skill_info = NCardSkillInfo.ConvertToList(recvData.skills);
                cardInst.BuildEquipItem();
                cardInst.BuildSkillInstance(null);
            }

            if (NSceneVisitHeroRootGui.sm_Instance != null)
                NSceneVisitHeroRootGui.sm_Instance.UpdateDetailPlayer();
        }
        void Failed()
        {
            if (NCheatManager.sm_Instance != null)
                NCheatManager.sm_Instance.CheatLogChat("Faild Request", "CommanderBot");
        }
    }
    #endregion

    #region [Process_Pvp]
    // 우호전
    public IEnumerator Process_FriendlyMatch(NetFriendInfo friendInfo)
    {
        FriendlyMatch sender = new FriendlyMatch();
        sender.SendPacket.user_seq = friendInfo.user_seq;
        sender.SendPacket.nickname = friendInfo.nick_name;
        // The opponent's PvP troop is requested, identified by the friend's user_seq and nickname.
        sender.SendPacket.troop_type = TroopType.Troop_Pvp;
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            // The shared PvP enemy record is overwritten field by field. Identity fields come from
            // the caller's friendInfo, while the master card, skills and formation come from the
            // reply.
            FriendlyMatch.Response recv = sender.RecvPacket;

            // 적군 리스트 업데이트
            if (recv.friendInfo != null)
            {
                NCardData findCardData = NDataManager.sm_Instance.FindCardData(recv.friendInfo.master_card_index);
                // If no card data matches the index, the previous master card instance is kept.
                if (findCardData != null)
                    NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst = new NCardInstance(findCardData);

                // Convert.ToUInt64 throws if user_seq is not a decimal number, so friendInfo must
                // carry a numeric string.
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_Seq = Convert.ToUInt64(friendInfo.user_seq);
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_NickName = friendInfo.nick_name;
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_UserExp = (int)friendInfo.user_exp;
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_GuildSkillInfoList = recv.rivalGuildSkillInfoList;
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_UserSkill = recv.rivalUserSkill;
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_UserSpecialSkill = recv.user_special_skill;
                // A friendly match carries no PvP points, so the value is set to zero.
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpPoint = 0;
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_FormationType = recv.fmt;
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_FormationLevel = recv.fmt_lv;
            }

            if (recv.CardList != null)
            {
                // The enemy troop is rebuilt from the reply's card list, replacing any earlier
                // opponent's cards.
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.Clear();
                NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.PlacementCard(recv.CardList);

                if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList == null)
                {
                    NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList = new List<NetSkillMacroInfo>();
                }

                if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList != null)
                {
                    // The macro list is created if needed, then cleared and refilled, so it holds
                    // only this reply's macros, or none if the reply had none.
                    NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList.Clear();
                    if (recv.skillmacro_info != null && recv.skillmacro_info.skillmacro_info_list != null)
                    {
                        NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList.AddRange(recv.skillmacro_info.skillmacro_info_list);
                    }
                }
            }
            // Items are equipped after the troop is rebuilt, because FindCardInst searches that
            // troop. Null items and items whose card_seq matches no card are skipped.
            if (recv.ItemList != null)
            {
                foreach (NetItemInfo itemInfo in recv.ItemList)
                {
                    if (itemInfo == null)
                    {
                        continue;
                    }
                    NCardInstance cardInst = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.FindCardInst(itemInfo.card_seq);
                    if (cardInst != null)
                    {
                        cardInst.EquipItem(NItemInfo.ConverToNItemInfo(itemInfo));
                    }
                }
            }

            if (NSceneFriendRootGui.sm_Instance != null)
            {
                // The selected-user seq is stored only while the friend GUI is open, and it is
                // parsed from the sent user_seq string.
                NSceneFriendRootGui.m_SelectUserSeq = Convert.ToUInt64(sender.SendPacket.user_seq);
            }

            // The match starts last, after every part of the enemy record has been filled.
            NStageInstance.sm_Instance.OnProcess_PvpStart();
        }
    }
    #endregion

    #region [Process_Guild]
    // 길드 명 중복 체크
    public IEnumerator Process_GuildNameCheck(string check_name)
    {
        GuildNameCheck sender = new GuildNameCheck();
        sender.SendPacket.guild_name = check_name;
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            // A successful reply is reported as passing the name check; the reply's content is not
            // read.
            if (NPanelGuildCreateDlg.sm_Instance != null)
                NPanelGuildCreateDlg.sm_Instance.RecvOverlapCheck(true);
        }
    }

    // 체스판 길드 인덱스 요청
    public IEnumerator Process_GuildWarSimpleInfo()
    {
        // This sends no request; the coroutine just ends after one frame.
        yield return null;
    }

    // 체스판 카드 정보 요청      
    public IEnumerator Process_GuildWarMyCastleTroop(NGuildGate gate)
    {
        GuildWarMyCastleTroop sender = new GuildWarMyCastleTroop();
        sender.SendPacket.gate = gate;
        sender.Send(Succeeded);

        yield return null;

        void Succeeded()
        {
            GuildWarMyCastleTroop.Response recv = sender.RecvPacket;

            // The troop for the requested gate is rebuilt from the reply's cards, then both
            // gate-related dialogs are redrawn.
            if (NGuildInven.sm_Instance != null)
                NGuildInven.sm_Instance.RefreshTroopDicBySimpleInfo(gate, recv.cardList);

            if (NPanelGuildGateManagementDlg.sm_Instance)
                NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildGateManagementDlg();

            if (NPanelGuildCastleDlg.sm_Instance != null)
                NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();
        }
    }

    // 길드를 만든다.
    public IEnumerator Process_GuildCreate(string guild_name, string introduction, uint masterBattlePoint, bool publicGuild, int[] makeLayer, int joinUserLevel, int joinBattle)
    {
        GuildCreate sender = new GuildCreate();
        sender.SendPacket.guild_name = guild_name;
        sender.SendPacket.guild_intro = introduction;
        sender.SendPacket.battlePoint = masterBattlePoint;
        // Level and battle-point conditions are cast from int to uint for the packet.
        sender.SendPacket.conditionUserLevel = (uint)joinUserLevel;
        sender.SendPacket.conditionBattlePoint = (uint)joinBattle;
        // The public flag travels as a byte: 1 for true, 0 for false.
        sender.SendPacket.guild_autoreg = publicGuild ? (byte)1 : (byte)0;
        // Mark layers are set only when at least two values are given; any extra values are
        // ignored, and each value is cut down to a byte.
        if (makeLayer != null && makeLayer.Length >= 2)
        {
            sender.SendPacket.guild_mark_layer1 = (byte)makeLayer[0];
            sender.SendPacket.guild_mark_layer2 = (byte)makeLayer[1];
        }
        sender.Send(Succeeded);

        yield return null;

        //--------------------------------------------------
        void Succeeded()
        {
            // The gold total after creation is applied, and the player becomes Master of the new
            // guild.
            GuildCreate.Response recv = sender.RecvPacket;

            if (NUserInstance.sm_Instance != null)
                NUserInstance.sm_Instance.Gold = recv.after_gold;

            if (NGuildInven.sm_Instance != null)
            {
                // guild_seq from the reply is converted to ulong, which throws if it is not
                // numeric.
                NGuildInven.sm_Instance.GuildSeq = Convert.ToUInt64(recv.guild_seq);
                NGuildInven.sm_Instance.GuildGrade = NGuildGrade.Master;

                //NGuildInven에 GuildInfo정보를 등록
                NetGuildInfo guildInfo = new NetGuildInfo();
                // The local guild record is built from the values just sent, not from a server
                // reply: one member, an empty notice, and the caller's intro.
                guildInfo.guild_seq = recv.guild_seq;
                guildInfo.guild_master_nickname = NUserInstance.sm_Instance.m_NickName;
                guildInfo.guild_name = sender.SendPacket.guild_name;
                guildInfo.guild_autoreg = sender.SendPacket.guild_autoreg;
                guildInfo.guild_mark_layer1 = sender.SendPacket.guild_mark_layer1;
                guildInfo.guild_mark_layer2 = sender.SendPacket.guild_mark_layer2;
                guildInfo.guild_membercnt = 1;
                guildInfo.guild_intro = introduction;
                guildInfo.guild_notice = string.Empty;
                guildInfo.condition_user_level = sender.SendPacket.conditionUserLevel;
                guildInfo.condition_user_battle_point = sender.SendPacket.conditionBattlePoint;

                // The record is pushed before the guild-war info request, the dialog close and the
                // GUI refreshes below.
                NGuildInven.sm_Instance.Push_GuildInfo(guildInfo);

                //체스판 갱신하기
                NGuildInven.sm_Instance.Start_Request_GuildWarSimpleInfo(false);
            }

            // 길드 창 닫기
            if (NPanelGuildCreateDlg.sm_Instance != null)
                NPanelGuildCreateDlg.sm_Instance.OnClick_Close();

            // 메인 화면 갱신
            if (NGuildManager.sm_Instance != null)
            {
                NGuildManager.sm_Instance.SetMainGui();
                if (NGuildInfoGui.sm_Instance != null)
                    NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();
            }

            if (NGuildInven.sm_Instance != null)
            {
                // The reward info is flagged dirty and the history is emptied, so neither shows
                // data from before this guild existed.
                NGuildInven.sm_Instance.m_Dirty_GuildRewardInfo = true;
                NGuildInven.sm_Instance.ClearGuildHistoryList();
            }

            if (NGuildLogGui.sm_Instance != null)
                NGuildLogGui.sm_Instance.UpdateGuildLogGui();

            if (NPanelTopMenu.sm_Instance != null)
            {
                // The top menu switches to the layout that includes guild gold.
                NPanelTopMenu.sm_Instance.MenuType = NManagerBase.NTopMenu.TopMenu_GuildGold_GF_G_R__C;
                NPanelTopMenu.sm_Instance.Refresh();
            }

            // If a guild now exists, the guild connection is dropped and then the guild chat
            // server list is requested again. Disconnecting first lets the IsConnect_Guild check
            // pass.
            if (NGuildInven.sm_Instance.ExistGuild)
            {
                if (NetManager.sm_Instance != null)
                {
                    NetManager.sm_Instance.DisconnectGuild();
                }

                if (NetManager.sm_Instance.IsConnect_Guild == false && sm_Session != null)
                {
                    sm_Session.StartCoroutine(sm_Session.Process_ChatGuildServerList());
                }
            }

        }
    }

    // 길드 정보 얻기 (길드 갱신 요청)
    public IEnumerator Process_GuildInfo(ulong guild_seq, bool detailDlg)
    {
        // The reply's guild_info updates the inventory. detailDlg decides whether to open a detail
        // dialog or only refresh the panels already open.
        GuildInfo sender = new GuildInfo();
        sender.SendPacket.guild_seq = guild_seq;
        sender.Send(Succeeded);

        yield return null;

        //--------------------------------------------------
        void Succeeded()
        {
            GuildInfo.Response recv = sender.RecvPacket;

            if (NGuildInven.sm_Instance != null && recv.guild_info != null)
            {
                NGuildInven.sm_Instance.Push_GuildInfo(recv.guild_info);
            }

            if (detailDlg)
            {
                //이건 길드 내정보 요청으로 올때만 들어오기
                // 열린 길드를 누르면 찾아서 표시해주기
                NGuildInstance inst = null;
                // The guild is looked up by the requested guild_seq after the push, so it finds
                // the record just updated.
                if (NGuildInven.sm_Instance != null)
                    inst = NGuildInven.sm_Instance.Find_GuildInst(guild_seq);

                if (inst != null)
                {
                    GameObject obj = null;

                    // The dialog is created only when no detail dialog exists yet; if one is
                    // already open, nothing is opened or filled here.
                    if (NGuildManager.sm_Instance != null && NPanelGuildDetailDlg.sm_Instance == null)
                        obj = NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildDetailDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);

                    if (obj != null)
                    {
                        NPanelGuildDetailDlg open = obj.GetComponent<NPanelGuildDetailDlg>();
                        if (open != null)
                        {
                            // The new dialog gets the guild's BaseInfo before UpdateGui draws it.
                            open.BaseInfo = inst.BaseInfo;
                            open.UpdateGui();
                        }
                    }
                }
            }
            else
            {
                // When no dialog is requested, only the detail, member and info panels that are
                // already open are redrawn.
                if (NPanelGuildDetailDlg.sm_Instance)
                    NPanelGuildDetailDlg.sm_Instance.UpdateGui();
                if (NGuildMemberFrameGui.sm_Instance)
                    NGuildMemberFrameGui.sm_Instance.UpdateGuildMemberFrameGui();

                if (NGuildInfoGui.sm_Instance != null)
                    NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();
            }

            // The post-send selector and top menu are refreshed in both cases.
            if (NPostSendSelect.sm_Instance != null)
                NPostSendSelect.sm_Instance.UpdateGuiFrame();
            if (NPanelTopMenu.sm_Instance != null)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
        }
    }

    // 길드 청산
    public IEnumerator Process_GuildClosure()
    {
        GuildClosure sender = new GuildClosure();
        sender.Send(Succeeded);

        yield return null;

        //--------------------------------------------------
        void Succeeded()
        {
            // 길드 창 닫기
            if (NPanelGuildMemberDlg.sm_Instance != null)
                NPanelGuildMemberDlg.sm_Instance.OnClick_Close();

            // 방어카드 초기화
            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                NCardTroopInven.sm_Instance.TroopDic.ClearCardFlag(NTroopDic.NTroopFlagClear.SendGuild);

            // The guild inventory is cleared after the member dialog closes and the SendGuild
            // troop flags are reset, and before the lobby closes and the main GUI is rebuilt.
            if (NGuildInven.sm_Instance != null)
                NGuildInven.sm_Instance.Clear();

            if (NPanelGuildLobbyDlg.sm_Instance != null)
                NPanelGuildLobbyDlg.sm_Instance.OnClick_Close();

            if (NGuildManager.sm_Instance != null)
                NGuildManager.sm_Instance.SetMainGui();

            if (NGuildInfoGui.sm_Instance != null)
                NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();

            if (NPanelTopMenu.sm_Instance != null)
            {
                // The top menu returns to the layout without guild gold.
                NPanelTopMenu.sm_Instance.MenuType = NManagerBase.NTopMenu.TopMenu_GF_G_R_D__C;
                NPanelTopMenu.sm_Instance.Refresh();
            }

            if (NetManager.sm_Instance != null)
            {
                // The guild network connection is dropped last, after all local guild state and UI
                // have been reset.
                NetManager.sm_Instance.DisconnectGuild();
            }
        }
    }

    // 특정길드의 설정을 바꿈 ( 가입조건 / 공지및소개)
    public IEnumerator Process_GuildInfoEdit(NetGuildInfo guildInfo, bool permissionCondi, bool permissionNotice, bool permissionGold)
    {
        // The edit applies only to the player's own guild; with no MyGuildInst the coroutine ends
        // without sending anything.
        NGuildInstance guildInst = null;
        if (NGuildInven.sm_Instance != null)
            guildInst = NGuildInven.sm_Instance.MyGuildInst;

        if (guildInst == null)
            yield break;

        GuildInfoEdit sender = new GuildInfoEdit();
        // Each permission flag chooses between the new value in guildInfo and the current value in
        // guildInst, so the packet always carries the complete settings. For example, with only
        // permissionNotice true, intro and notice come from guildInfo, while autoreg, both
        // conditions and the tax ratio come from guildInst.
        sender.SendPacket.isJoinCondition = permissionCondi;
        sender.SendPacket.isNotice = permissionNotice;
        sender.SendPacket.isGold = permissionGold;

        // This intro value is always overwritten by one of the two notice branches below.
        sender.SendPacket.guild_intro = guildInst.Intro;

        if (permissionCondi)
        {
            sender.SendPacket.guild_autoreg = guildInfo.guild_autoreg;
            sender.SendPacket.conditionUserLevel = guildInfo.condition_user_level;
            sender.SendPacket.conditionBattlePoint = guildInfo.condition_user_battle_point;
        }
        else
        {
            sender.SendPacket.guild_autoreg = guildInst.Autoreg;
            sender.SendPacket.conditionUserLevel = guildInst.ConditionUserLevel;
            sender.SendPacket.conditionBattlePoint = guildInst.ConditionUserBattlePoint;

        }
        if (permissionNotice)
        {
            sender.SendPacket.guild_intro = guildInfo.guild_intro;
            sender.SendPacket.guild_notice = guildInfo.guild_notice;
        }
        else
        {
            sender.SendPacket.guild_intro = guildInst.Intro;
            sender.SendPacket.guild_notice = guildInst.Notice;
        }

        if (permissionGold)
        {
            sender.SendPacket.guild_taxratio = guildInfo.guild_taxratio;
        }
        else
        {
            sender.SendPacket.guild_taxratio = guildInst.TaxRatio;
        }



        sender.Send(Succeeded);

        yield return null;

        //--------------------------------------------------
        void Succeeded()
        {
            // The reply is read but not used; the local guild record is copied from the packet
            // that was sent.
            GuildInfoEdit.Response recv = sender.RecvPacket;

            // UI 갱신
            if (guildInst != null)
            {
                // guildInst is the instance captured before sending, so the edits go to that same
                // object.
                guildInst.Autoreg = sender.SendPacket.guild_autoreg;
                guildInst.ConditionUserLevel = sender.SendPacket.conditionUserLevel;
                guildInst.ConditionUserBattlePoint = sender.SendPacket.conditionBattlePoint;
                guildInst.Notice = sender.SendPacket.guild_notice;
                guildInst.Intro = sender.SendPacket.guild_intro;
                guildInst.TaxRatio = sender.SendPacket.guild_taxratio;
            }

            // The info and castle panels are redrawn from the updated record, then a confirmation
            // box is shown.
            if (NGuildInfoGui.sm_Instance != null)
                NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();

            // 요새 UI 갱신 (가입조건에 따른 성모 상태 갱신)
            if (NPanelGuildCastleDlg.sm_Instance != null)
                NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();

            // 수정 안내 메시지
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Apply"), null, string.Empty);
        }
    }
    #endregion
}
