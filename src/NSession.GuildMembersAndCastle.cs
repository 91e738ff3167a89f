/*
 * Client-side guild and guild-castle requests, one coroutine per request type. Most coroutines
 * fill a WebPacket request, call Send with a reply callback and yield a single frame, so the
 * coroutine finishes without waiting for the reply. The callbacks write reply data into shared
 * singletons, chiefly NGuildInven, NUserInstance and NCardTroopInven, and then refresh whichever
 * windows currently exist. Most singletons are null-checked before use, so a missing window or
 * inventory is skipped. Inside each callback, inventory state is written before the GUI refreshes
 * that read it, and a few callbacks chain further requests or connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


public partial class NSession : MonoBehaviour
{
    // * GUILD * //
    public IEnumerator Process_GuildMemberList(ulong guild_seq)
    {
        // The same sender object carries both the request and the reply, so the callback can read
        // the requested guild_seq back from SendPacket instead of capturing the argument.
        WebPacket.GuildMemberList sender = new WebPacket.GuildMemberList();
        sender.SendPacket.guild_seq = guild_seq;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;

                // 길드원 리스트 업데이트
                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Push_GuildMembers(Convert.ToUInt64(sender.SendPacket.guild_seq), recv.guild_members.ToArray());

                // 길드원 리스트 창 업데이트
                if (NGuildMemberFrameGui.sm_Instance)
                    NGuildMemberFrameGui.sm_Instance.UpdateGuildMemberFrameGui();

                // 길드 상세 정보창 업데이트
                if (NPanelGuildDetailDlg.sm_Instance != null)
                    NPanelGuildDetailDlg.sm_Instance.UpdateGui();

                if (NPostSendSelect.sm_Instance != null)
                    NPostSendSelect.sm_Instance.UpdateGuiFrame();

                // 내 길드 정보 업뎃 (GradeCode 갱신용)
                if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.BaseInfo != null 
                    && NGuildInven.sm_Instance.MyGuildInst.BaseInfo.guild_seq == sender.SendPacket.guild_seq && NUserInstance.sm_Instance != null)
                {
                    // This block runs only when the fetched list belongs to the player's own
                    // guild, matched by guild_seq. It comes after Push_GuildMembers, so the
                    // nickname lookup can see this reply's members. It copies the player's member
                    // grade into GuildGrade; if the nickname is not found, the old grade is kept.
                    var myinfo = NGuildInven.sm_Instance.Find_GuildMemberByNickName(sender.SendPacket.guild_seq, NUserInstance.sm_Instance.m_NickName);
                    if (myinfo != null)
                        NGuildInven.sm_Instance.GuildGrade = myinfo.guild_member_grade;
                }
            });

        // The single yield only lets Send start; the reply is handled whenever the callback runs,
        // not here.
        yield return null;
    }
    public IEnumerator Process_GuildSearch(string find_name)
    {
        WebPacket.GuildSearch sender = new WebPacket.GuildSearch();
        sender.SendPacket.guild_name = find_name;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                if (NGuildInven.sm_Instance != null)
                { 
                    // SearchInfo is reset to 0 before the check, so a reply with no guild_info or
                    // with guild_seq 0 leaves it at 0. For example, a search that returns
                    // guild_seq 0 stores nothing and leaves SearchInfo at 0, while one returning
                    // 57 stores 57 and caches that guild's info.
                    NGuildInven.sm_Instance.SearchInfo = 0;
                    if (recv.guild_info != null && recv.guild_info.guild_seq > 0)
                    {
                        NGuildInven.sm_Instance.SearchInfo = Convert.ToUInt64(recv.guild_info.guild_seq);
                        // The found guild is cached together with its seq in SearchInfo, so the
                        // frames refreshed below have both.
                        NGuildInven.sm_Instance.Push_GuildInfo(recv.guild_info);
                    }

                    // Both frame refreshes sit inside the inventory null check, so they are
                    // skipped whenever NGuildInven does not exist.
                    if (NGuildRecommendFrameGui.sm_Instance != null)
                        NGuildRecommendFrameGui.sm_Instance.UpRecommendFrameGui();

                    if (NGuildFindFrameGui.sm_Instance != null)
                        NGuildFindFrameGui.sm_Instance.UpdateGuildFindFrameGui();
                }
            });

        yield return null;
    }
    public IEnumerator Process_GuildRecommendList()
    {
        WebPacket.GuildRecommendList sender = new WebPacket.GuildRecommendList();
        sender.Send(() =>
        {
            var recv = sender.RecvPacket;
            if (NGuildInven.sm_Instance != null && recv.guild_list != null)
            {
                // The same list is pushed twice: once as the recommend list and once into the
                // general guild info cache.
                NGuildInven.sm_Instance.Push_Recommends(recv.guild_list.ToArray());
                NGuildInven.sm_Instance.Push_GuildInfo(recv.guild_list.ToArray());
            }

            // This refresh runs even when the reply's guild_list is null, so the frame redraws
            // from whatever the inventory already holds.
            if (NGuildRecommendFrameGui.sm_Instance != null)
                NGuildRecommendFrameGui.sm_Instance.UpRecommendFrameGui();
        });

        yield return null;
    }
    public IEnumerator Process_GuildRankList(int startRank, bool myGuildRank)
    {
        WebPacket.GuildRankList sender = new WebPacket.GuildRankList();
        sender.SendPacket.start_rank = startRank;
        sender.SendPacket.isMyRank = myGuildRank;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                if (NGuildInven.sm_Instance != null && recv.guild_list != null)
                {
                    // 나의 길드 랭킹 정보를 갱신.
                    NGuildInstance guild = NGuildInven.sm_Instance.MyGuildInst;
                    if (guild != null)
                    {
                        // The player's own guild is matched by Seq within the returned page. If it
                        // is not in this page, Rank and RankPoint keep their previous values.
                        NetGuildInfo info = recv.guild_list.Find(delegate (NetGuildInfo s) { return s.guild_seq == guild.Seq; });
                        if (info != null)
                        {
                            guild.Rank = info.rank;
                            guild.RankPoint = info.rank_point;
                        }
                    }

                    // The own-guild fields are updated before the whole page is pushed, so every
                    // frame refreshed below sees both.
                    NGuildInven.sm_Instance.Push_Rank(recv.guild_list.ToArray());
                }

                if (NGuildRankFrameGui.sm_Instance)
                    NGuildRankFrameGui.sm_Instance.UpdateGuildRankFrameGui();

                if (NPanelMyGuildRankDlg.sm_Instance)
                    NPanelMyGuildRankDlg.sm_Instance.UpdateMyGuildRankDlg();

                if (NGuildInfoGui.sm_Instance != null)
                    NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();
            });

        yield return null;
    }
    public IEnumerator Process_GuildWarRankList(int startRank, bool myGuildRank)
    {
        WebPacket.GuildWarRankList sender = new WebPacket.GuildWarRankList();
        sender.SendPacket.start_rank = startRank;
        sender.SendPacket.isMyRank = myGuildRank;
        sender.Send(() =>
        {
            var recv = sender.RecvPacket;
            if (NGuildInven.sm_Instance != null && recv.guild_list != null)
            {
                // 나의 길드 랭킹 정보를 갱신.
                NGuildInstance guild = NGuildInven.sm_Instance.MyGuildInst;
                if (guild != null)
                {
                    // Mirrors the normal rank list, but the matched entry goes whole to
                    // UpdateWarRank instead of having two fields copied.
                    NetGuildInfo info = recv.guild_list.Find(delegate (NetGuildInfo s) { return s.guild_seq == guild.Seq; });
                    if (info != null)
                    {
                        guild.UpdateWarRank(info);
                    }
                }

                // Push_WarRank takes the full page even when the player's guild was not in it.
                NGuildInven.sm_Instance.Push_WarRank(recv.guild_list.ToArray());
            }

            if(NPanelGuildWarRankDlg.sm_Instance)
                NPanelGuildWarRankDlg.sm_Instance.UpdateMyGuildRankDlg();

            if (NGuildInfoGui.sm_Instance != null)
                NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();
        });

        yield return null;
    }
    public IEnumerator Process_GuildSupportGold()
    {
        WebPacket.GuildSupportGold sender = new WebPacket.GuildSupportGold();
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                if(NUserInstance.sm_Instance != null)
                {
                    // Gold is replaced with the server's after_gold rather than adjusted locally.
                    // The support time is stamped with the server clock from GetServerTimeNow, not
                    // the device clock.
                    NUserInstance.sm_Instance.Gold = recv.after_gold;
                    NUserInstance.sm_Instance.m_SupportGoldTime = GetServerTimeNow();
                }
                if (NPanelTopMenu.sm_Instance)
                    NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            });

        yield return null;
    }
    public IEnumerator Process_GuildMemberDeportation(ulong deportation_user_seq)
    {
        WebPacket.GuildMemberDeportation sender = new WebPacket.GuildMemberDeportation();
        sender.SendPacket.deportation_user_seq = deportation_user_seq;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Pop_GuildMember(NGuildInven.sm_Instance.GuildSeq, sender.SendPacket.deportation_user_seq);

                if (NGuildMemberFrameGui.sm_Instance != null)
                    NGuildMemberFrameGui.sm_Instance.UpdateGuildMemberFrameGui();

                if (NetManager.sm_Instance != null)
                    NetManager.sm_Instance.RequestUserDeportation(deportation_user_seq);
            });

        yield return null;
    }
    public IEnumerator Process_GuildSecede()
    {
        WebPacket.GuildSecede sender = new WebPacket.GuildSecede();
        sender.Send(() =>
            {
                // Cards flagged as sent to the guild lose that flag first, before the guild
                // inventory itself is cleared.
                if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                    NCardTroopInven.sm_Instance.TroopDic.ClearCardFlag(NTroopDic.NTroopFlagClear.SendGuild);

                // 길드원 목록 CLOSE!
                if (NPanelGuildMemberDlg.sm_Instance != null)
                    NPanelGuildMemberDlg.sm_Instance.OnClick_Close();

                // 길드 정보 갱신
                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Clear();

                // Order here: the member dialog closes before Clear, then the lobby closes and
                // SetMainGui rebuilds the main guild view from the now-empty inventory.
                if (NPanelGuildLobbyDlg.sm_Instance != null)
                    NPanelGuildLobbyDlg.sm_Instance.OnClick_Close();

                if (NGuildManager.sm_Instance != null)
                    NGuildManager.sm_Instance.SetMainGui();

                // 길드 History 로컬에 있는 정보도 삭제
                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.ClearGuildHistoryList();

                // The history list is cleared before the log view redraws, so the log shows
                // nothing from the old guild.
                if (NGuildLogGui.sm_Instance != null)
                    NGuildLogGui.sm_Instance.UpdateGuildLogGui();

                if (NPanelTopMenu.sm_Instance)
                    NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();


                // The guild connection is dropped last, after all local guild state and windows
                // have been reset.
                if (NetManager.sm_Instance != null)
                    NetManager.sm_Instance.DisconnectGuild();

            });

        yield return null;
    }
    public IEnumerator Process_GuildJoinPublic(ulong guild_seq, uint battle_point)
    {
        WebPacket.GuildJoinPublic sender = new WebPacket.GuildJoinPublic();
        sender.SendPacket.guild_seq = guild_seq;
        sender.SendPacket.battle_point = battle_point;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                // GuildSeq is set from the request packet, not the reply. The ExistGuild check
                // further down depends on this value already being stored.
                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.GuildSeq = Convert.ToUInt64(sender.SendPacket.guild_seq);

                if (NGuildManager.sm_Instance != null)
                    NGuildManager.sm_Instance.SetMainGui();

                if (NPanelGuildJoinDlg.sm_Instance)
                    NPanelGuildJoinDlg.sm_Instance.OnClick_Close();

                if (NPanelGuildRankDlg.sm_Instance)
                    NPanelGuildRankDlg.sm_Instance.OnClick_Close();


                // 길드 History 로컬에 있는 정보도 삭제
                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.ClearGuildHistoryList();

                if (NGuildLogGui.sm_Instance != null)
                    NGuildLogGui.sm_Instance.UpdateGuildLogGui();

                if (NPanelTopMenu.sm_Instance)
                    NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();


                // 새로운 길드 서버에 접속해보기.
                if (NGuildInven.sm_Instance.ExistGuild)
                {
                    if (NetManager.sm_Instance != null)
                        NetManager.sm_Instance.DisconnectGuild();
                    
                    if(!NetManager.sm_Instance.IsConnect_Guild && NSession.sm_Session != null)
                    {
                        sm_Session.StartCoroutine(sm_Session.Process_ChatGuildServerList());
                    }
                }
            });

        yield return null;
    }
    public IEnumerator Process_GuildJoinReqAccept(NetGuildJoinReqRecvInfo info)
    {
        WebPacket.GuildJoinReqAccept sender = new WebPacket.GuildJoinReqAccept();
        // Only the applicant's user_seq from info is sent; the remaining fields are not used by
        // this request.
        sender.SendPacket.approve_user_seq = info.user_seq;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;

                // The accepted applicant is removed from the received-request list by the seq in
                // the request.
                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Pop_GuildJoinReqRecv(sender.SendPacket.approve_user_seq);

                // The management dialog is only marked dirty here, so its member notice redraws on
                // its own update, not immediately.
                if(NPanelGuildManagementDlg.sm_Instance != null)
                    NPanelGuildManagementDlg.sm_Instance.m_UpdateDirty_MemberNotify = true;

                if (NGuildRequestRecieveFrameGui.sm_Instance != null)
                    NGuildRequestRecieveFrameGui.sm_Instance.UpdateRequestRecieveFrameGui();
            });

        yield return null;
    }
    public IEnumerator Process_GuildJoinReqRecvList()
    {
        WebPacket.GuildJoinReqRecvList sender = new WebPacket.GuildJoinReqRecvList();
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;

                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Push_GuildJoinReqRecvList(recv.user_list != null ? recv.user_list.ToArray() : null);

                if (NGuildRequestRecieveFrameGui.sm_Instance != null)
                    NGuildRequestRecieveFrameGui.sm_Instance.UpdateRequestRecieveFrameGui();
            });

        yield return null;
    }
    public IEnumerator Process_GuildJoinReqReject(ulong reject_user_seq)
    {
        WebPacket.GuildJoinReqReject sender = new WebPacket.GuildJoinReqReject();
        sender.SendPacket.reject_user_seq = reject_user_seq;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;

                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Pop_GuildJoinReqRecv(sender.SendPacket.reject_user_seq);

                if (NGuildRequestRecieveFrameGui.sm_Instance != null)
                    NGuildRequestRecieveFrameGui.sm_Instance.UpdateRequestRecieveFrameGui();
            });

        yield return null;
    }
    public IEnumerator Process_GuildJoinReqList()
    {
        WebPacket.GuildJoinReqList sender = new WebPacket.GuildJoinReqList();
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;

                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Push_JoinReqList(recv.guild_list != null ? recv.guild_list.ToArray() : null);

                if (NGuildManager.sm_Instance != null)
                    NGuildManager.sm_Instance.OnProcess_GuildJoinReqList();
            });

        yield return null;
    }
    public IEnumerator Process_GuildJoinReq(NetGuildInfo guild_info, uint battle_point)
    {
        WebPacket.GuildJoinReq sender = new WebPacket.GuildJoinReq();
        sender.SendPacket.guild_seq = guild_info.guild_seq;
        sender.SendPacket.battle_point = battle_point;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                // The pending-request entry is built locally from the guild_info argument, not
                // from the reply, so it appears in the join request list without fetching the list
                // again.
                NetGuildJoinReqInfo info = new NetGuildJoinReqInfo();
                info.guild_seq = guild_info.guild_seq;
                info.guild_master_nickname = guild_info.guild_master_nickname;
                info.guild_name = guild_info.guild_name;
                info.rank = guild_info.rank;
                info.lastWeekRank = guild_info.lastWeekRank;
                info.guild_mark_layer1 = guild_info.guild_mark_layer1;
                info.guild_mark_layer2 = guild_info.guild_mark_layer2;
                info.guild_intro = guild_info.guild_intro;

                if (NGuildInven.sm_Instance != null)
                    NGuildInven.sm_Instance.Push_JoinReq(info);

                if (NGuildManager.sm_Instance != null)
                    NGuildManager.sm_Instance.OnProcess_GuildJoinReqList();

                // The notice formats the localized "Guild_Join_Request" text with the target
                // guild's name.
                NNotice.OpenNotice(string.Format(NUtil.Localize("Guild_Join_Request"), guild_info.guild_name));
            });

        yield return null;
    }
    public IEnumerator Process_GuildJoinReqCancle(ulong guild_seq)
    {
        WebPacket.GuildJoinReqCancle sender = new WebPacket.GuildJoinReqCancle();
        sender.SendPacket.guild_seq = guild_seq;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                // The request is removed locally by guild seq, then the same list handler used
                // after sending a request runs again.
                if (NGuildInven.sm_Instance)
                    NGuildInven.sm_Instance.Pop_JoinReq(Convert.ToUInt64(sender.SendPacket.guild_seq));

                if (NGuildManager.sm_Instance != null)
                    NGuildManager.sm_Instance.OnProcess_GuildJoinReqList();
            });

        yield return null;
    }
    public IEnumerator Process_GuildCastleEngineerSend(NGuildGate guildGate, List<ulong> matCardSeqList)
    {
        WebPacket.GuildCastleEngineerSend sender = new WebPacket.GuildCastleEngineerSend();
        // The gate enum is narrowed to a byte for the packet, and the material card seq list is
        // passed by reference, not copied.
        sender.SendPacket.castle_gate = (byte)guildGate;
        sender.SendPacket.matCardSeqList = matCardSeqList;
        sender.Send(() =>
            {
            });

        yield return null;
    }
    public IEnumerator Process_GuildCardList()
    {
        WebPacket.GuildCardList sender = new WebPacket.GuildCardList();
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                if (NGuildInven.sm_Instance != null && recv.card_list != null)
                {
                    // The send-troop list is cleared and then refilled, so it holds exactly the
                    // reply's cards and nothing left over from earlier.
                    NGuildInven.sm_Instance.ClearSendTroops();

                    NGuildInven.sm_Instance.Push_GuildSendTroopsList(recv.card_list.ToArray());

                    NGuildCastleInstance castle = null;
                    if (NGuildInven.sm_Instance.MyGuildInst != null) castle = NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst;

                    if (castle != null)
                    {
                        for (int i = 0; i < recv.card_list.Count; ++i)
                        {
                            // Only cards with a positive troop_slot_pos are placed in the castle
                            // troop dictionary. Each is first withdrawn, then rejoined, so a card
                            // already placed is not added twice. For example, a card at slot 2 is
                            // withdrawn and rejoined, while a card at slot 0 stays only in the
                            // send list.
                            if (0 < recv.card_list[i].troop_slot_pos)
                            {
                                // The instance is looked up among the send troops just pushed, so
                                // cards missing from that list are skipped.
                                NCardInstance cardInst = NGuildInven.sm_Instance.Find_CardInst_InSendTroops(recv.card_list[i].card_seq);
                                if (cardInst != null)
                                {
                                    castle.TroopDic.Withdraw(cardInst.Card_Seq);
                                    castle.TroopDic.TroopJoin(cardInst);
                                }
                            }
                        }
                    }
                }

                if (NGuildSendTroopListGui.sm_Instance)
                    NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGui();

                // 길드관문관리 업뎃.
                if (NPanelGuildGateManagementDlg.sm_Instance)
                    NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildGateManagementDlg();

                if (NGuildSendTroopListGui.sm_Instance)
                    NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGui();
            });

        yield return null;
    }
    public IEnumerator Process_GuildCardSend(ulong[] card_seqs)
    {
        WebPacket.GuildCardSend sender = new WebPacket.GuildCardSend();
        // The array is copied into a new list for the packet; the callback still reads the
        // original card_seqs array.
        sender.SendPacket.card_seq_list = new List<ulong>();
        sender.SendPacket.card_seq_list.AddRange(card_seqs);
        sender.Send(() =>
            {
                if (NGuildInven.sm_Instance != null)
                {
                    // The player's dispatched set is replaced as a whole, and the dirty flag marks
                    // the guild send-troop list for rebuilding.
                    NGuildInven.sm_Instance.Clear_MySendTroops();
                    NGuildInven.sm_Instance.Push_MySendTroops(card_seqs);
                    NGuildInven.sm_Instance.m_Dirty_GuildSendTroopsList = true;
                }

                // 기존에 파견 카드가 있었다면 비워주고 새로 카드 세팅
                if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                {
                    // IsSendTroop is cleared on every deck card first, then set only on the sent
                    // cards, so a card dropped from the dispatch loses its flag. For example,
                    // going from {10, 11} to {11, 12} leaves 10 false and sets 11 and 12 to true.
                    List<NCardInstance> deckCard = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
                    if (deckCard != null)
                    {
                        for (int i = 0; i < deckCard.Count; i++)
                        {
                            if (deckCard[i].IsSendTroop)
                                deckCard[i].IsSendTroop = false;
                        }
                    }
                    if (card_seqs != null)
                    {
                        for (int i = 0; i < card_seqs.Length; i++)
                        {
                            NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(card_seqs[i]);
                            if (cardInst != null) cardInst.IsSendTroop = true;
                        }
                    }
                }

                if (NPanelGuildSendDeckTroopDlg.sm_Instance && NPanelGuildSendDeckTroopDlg.sm_Instance.m_CardInstInfoList != null)
                {
                    // Each card slot in the open dispatch dialog restarts its update coroutine so
                    // it shows the new flags.
                    for (int i = 0; i < NPanelGuildSendDeckTroopDlg.sm_Instance.m_CardInstInfoList.Length; ++i)
                    {
                        NPanelGuildSendDeckTroopDlg.sm_Instance.m_CardInstInfoList[i].StartUpdateByCardInstCo();
                    }
                }

                // 부대 목록 업시트
                if (NHeroDeckInvenGui.sm_Instance)
                    NHeroDeckInvenGui.sm_Instance.UpdateGui();

                // 길드 원정대 파견 완료 Popup 띄우기.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("TroopSend_Desc"), null, string.Empty);

                // 나의 파견대를 관리 중 이었다면 업뎃.
                if (NGuildSendTroopListGui.sm_Instance)
                    NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGuiBySession();
            });

        yield return null;
    }
    public IEnumerator Process_GuildCastleInfo(ulong guildSeq)
    {
        WebPacket.GuildCastleInfo sender = new WebPacket.GuildCastleInfo();
        // The screen cover is turned off for this request only.
        sender.IsScreenCover = false;
        sender.SendPacket.guild_seq = guildSeq;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;
                if (NGuildInven.sm_Instance != null)
                {
                    // The war time window below is worked out only for the player's own guild; for
                    // any other guild seq only the castle data is refreshed.
                    bool isMyGuild = (NGuildInven.sm_Instance.GuildSeq == guildSeq);

                    NGuildInstance guild = NGuildInven.sm_Instance.Find_GuildInst(guildSeq);
                    if (isMyGuild)
                    {
                        // If the server time has reached or passed today's end time, tomorrow's
                        // date is used. For example, with an end of 22:00, a time of 22:30 puts
                        // WarEnableStart and WarEnableEnd on the next day, while 21:59 keeps
                        // today. Both times share the same date n.
                        DateTime dt = GetServerTimeNow();
                        DateTime n = dt;
                        if (dt.Hour > recv.guild_war_end_hour || (dt.Hour == recv.guild_war_end_hour && dt.Minute >= recv.guild_war_end_minute))
                            n = dt.AddDays(1);

                        NGuildInven.sm_Instance.WarEnableStart = new DateTime(n.Year, n.Month, n.Day, recv.guild_war_start_hour, recv.guild_war_start_minute, 0);
                        NGuildInven.sm_Instance.WarEnableEnd = new DateTime(n.Year, n.Month, n.Day, recv.guild_war_end_hour, recv.guild_war_end_minute, 0);
                    }

                    // 서버 갱신
                    if (guild != null)
                    {
                        var castle_inst = guild.GuildCastleInst;
                        // The castle instance takes the reply's guild_castle only when this guild
                        // is already cached with a castle; otherwise the castle data is dropped.
                        if (castle_inst != null)
                        {
                            castle_inst.SetNetGuildCastleInfo(recv.guild_castle);
                        }
                    }

                    // 상태가 바뀌었는지 체크하여 특정상태 이상시 자동 Refresh
                    if (NGuildWarState.Ready <= recv.state && isMyGuild && NGuildInven.sm_Instance.WarState != recv.state)
                    {
                        // This branch runs only for the player's own guild, only when the reply's
                        // state is at or after Ready, and only when that state differs from the
                        // stored WarState. It asks for fresh war info before handling the specific
                        // state.
                        NGuildInven.sm_Instance.Request_GuildWarInfo(true);
                        switch (recv.state)
                        {
                            case NGuildWarState.None:
                                if (NGuildWarAttackDlg.sm_Instance != null)
                                    NGuildWarAttackDlg.sm_Instance.OnClick_Close();

                                if (NGuildInven.sm_Instance != null)
                                    NGuildInven.sm_Instance.Request_GuildWarResult(true);
                                break;
                            // Ready and War share one handling: refresh the enemy castle, close
                            // the attack dialog and clear any pending troop placement in gate
                            // management.
                            case NGuildWarState.Ready:
                            case NGuildWarState.War:
                                NGuildInven.sm_Instance.RefreshEnemyCastleInfo(true);

                                if (NGuildWarAttackDlg.sm_Instance)
                                    NGuildWarAttackDlg.sm_Instance.OnClick_Close();

                                if (NPanelGuildGateManagementDlg.sm_Instance)
                                    NPanelGuildGateManagementDlg.sm_Instance.ClearGuildTroopIn();
                                break;
                        }
                    }
                }

                // These two refreshes run for any guild seq, even when NGuildInven is missing.
                if (NPanelGuildCastleDlg.sm_Instance != null)
                    NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();

                if (NGuildWarAttackDlg.sm_Instance != null)
                    NGuildWarAttackDlg.sm_Instance.UpdateGuildWarAttackDlg();
            });

        yield return null;
    }
    public IEnumerator Process_CastleTroopList(ulong guild_seq, ulong castle_seq)
    {
        yield return null;
    }
    public IEnumerator Process_GuildTroopIn(byte troop_slot_pos)
    {
        WebPacket.GuildTroopIn sender = new WebPacket.GuildTroopIn();
        // Before this coroutine starts, the session's SelectCardGuid must hold the chosen card and
        // NConfigManager.LastGuildGate the target gate, because the request reads both here rather
        // than taking them as arguments.
        sender.SendPacket.card_seq = NEncoder.StrToULong(sm_Session.SelectCardGuid);
        sender.SendPacket.troop_num = (NTroopsNo)NConfigManager.LastGuildGate;
        sender.SendPacket.troop_slot_pos = troop_slot_pos;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;

                // 서버로 부터 응답받은 정보로 지역 길드캐슬 부대 정보 갱신
                if (NGuildInven.sm_Instance != null && recv.guild_troop_list != null)
                {
                    // The castle troop dictionary is rebuilt from the server's returned list, not
                    // from the local request.
                    NGuildInven.sm_Instance.RefreshTroopDicByInOut(recv.guild_troop_list);
                }

                // UI 갱신.
                if (NPanelGuildGateManagementDlg.sm_Instance)
                {
                    // The pending troop-in selection is cleared before the gate dialog redraws, so
                    // the placed card is no longer shown as waiting.
                    NPanelGuildGateManagementDlg.sm_Instance.ClearGuildTroopIn();
                    NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildGateManagementDlg();
                }

                if (NPanelGuildCastleDlg.sm_Instance != null)
                    NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();
            });

        yield return null;
    }
    public IEnumerator Process_GuildTroopOut(ulong card_seq)
    {
        WebPacket.GuildTroopOut sender = new WebPacket.GuildTroopOut();
        sender.SendPacket.card_seq = card_seq;
        sender.Send(() =>
            {
                var recv = sender.RecvPacket;

                // 서버로 부터 응답받은 정보로 지역 길드캐슬 부대 정보 갱신
                if (NGuildInven.sm_Instance != null && recv.guild_troop_list != null)
                {
                    // Troop-out rebuilds the dictionary from the server list in the same way as
                    // troop-in.
                    NGuildInven.sm_Instance.RefreshTroopDicByInOut(recv.guild_troop_list);
                }

                // UI 갱신.
                if (NPanelGuildGateManagementDlg.sm_Instance != null)
                    NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildGateManagementDlg();

                // Unlike troop-in, removing a troop does not clear a pending troop-in selection in
                // the gate dialog.
                if (NPanelGuildCastleDlg.sm_Instance != null)
                {
                    NPanelGuildCastleDlg.sm_Instance.RefreshCastleInfo(false);      // 타인의 성벽을 클릭해 들어왔을수도 있으니 초기화-_-..
                    NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();
                }
            });

        yield return null;
    }
    public IEnumerator Process_GuildTroopsFormationChange(NGuildGate gate, NFormationType fmt)
    {
        WebPacket.GuildTroopsFormationChange sender = new WebPacket.GuildTroopsFormationChange();
        sender.SendPacket.gate = gate;
        // The formation goes out as a byte, and the callback casts it back from the packet, so the
        // stored formation is exactly what was sent.
        sender.SendPacket.troops_fmt = (byte)fmt;
        sender.Send(() =>
            {
                if (NGuildInven.sm_Instance != null
                && NGuildInven.sm_Instance.MyGuildInst != null
                && NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst != null)
                {
                    // SetDeckCampType runs only when the player's own guild and its castle are
                    // both loaded.
                    NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.SetDeckCampType(sender.SendPacket.gate, (NFormationType)sender.SendPacket.troops_fmt);
                }

                if (NPanelGuildCamp.sm_Instance != null)
                {
                    // The camp panel refreshes its focus after the formation is stored.
                    NPanelGuildCamp.sm_Instance.UpdateForcus();
                }

                if (NPanelGuildGateManagementDlg.sm_Instance != null)
                {
                    NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildGateManagementDlg();
                }
            });

        yield return null;
    }
}
