/*
 * Sends guild and guild-war requests to the server and applies each response to client state and
 * to whichever UI panels are open. Each coroutine builds one WebPacket request, fills its
 * SendPacket, and calls Send with a callback. The callback reads RecvPacket, writes results into
 * shared singletons such as NGuildInven.sm_Instance, NUserInstance.sm_Instance and
 * NStageInstance.sm_Instance, then refreshes any panels that currently exist. Some flows chain
 * together: the matching and clear-game callbacks request war info again, and the state
 * transitions handled there refresh castles and open or close dialogs. The game key stored when a
 * war game starts is sent back when that game is cleared.
 */
using UnityEngine;
using System.Collections;
using System;
using Newtonsoft.Json;

public partial class NSession : MonoBehaviour
{
    #region Guild Formation
    //! C->S : 군단 포대 강화하기
    public IEnumerator Process_GuildTroopFormationEnhance(NFormationType troops_fmt)
    {
        // Only the formation type is sent. The callback reads the same type back from SendPacket,
        // where it equals troops_fmt.
        WebPacket.GuildTroopFormationEnhance iter = new WebPacket.GuildTroopFormationEnhance();

        iter.SendPacket.formationType = troops_fmt;

        iter.Send(() =>
        {
            var rcv = iter.RecvPacket;

            if (NGuildInven.sm_Instance != null &&
                NGuildInven.sm_Instance.MyGuildInst != null)
            {
                if (NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst != null)
                {
                    // The level comes from the server's formationEnhanceLevel rather than being
                    // incremented locally, so the castle's camp level is set to exactly what the
                    // server reports.
                    NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.SetDeckCampLevel(iter.SendPacket.formationType, rcv.formationEnhanceLevel);
                }
                // Guild gold is replaced with the server's post-enhance balance, afterGold, before
                // the panels below are refreshed.
                NGuildInven.sm_Instance.MyGuildInst.Gold = rcv.afterGold;
            }

            if (NPanelGuildCamp.sm_Instance != null)
            {
                NPanelGuildCamp.sm_Instance.UpdateForcus();
            }
            if (NPanelGuildGateManagementDlg.sm_Instance != null)
            {
                NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildGateManagementDlg();
            }
            if (NPanelTopMenu.sm_Instance != null)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            //! Notice
            String NoticeMessage = String.Format(NUtil.Localize("Message_Hero_FormationEnhance"), NConstants.GetCampName(troops_fmt), iter.RecvPacket.formationEnhanceLevel);
            // The localized template receives the camp name for troops_fmt as argument 0 and the
            // server-reported level as argument 1.
            NNotice.OpenNotice(NoticeMessage);
        });
        // The coroutine ends after one frame whatever the state of the request. Results are
        // applied only when Send invokes the callback above.
        yield return null;
    }
    #endregion

    #region GuildTroopFormationInfo
    //! C->S : 군단 부대편성 정보 요청
    public IEnumerator Process_GuildTroopFormationInfo(UInt64 guildSeq)
    {
        WebPacket.GuildTroopFormationInfo iter = new WebPacket.GuildTroopFormationInfo();

        // The same guild_seq is used in the callback to find the local guild instance that the
        // response is written into.
        iter.SendPacket.guild_seq = guildSeq;

        iter.Send(() =>
        {
            var rcv = iter.RecvPacket;

            if (NGuildInven.sm_Instance != null)
            {
                // The dirty flag is cleared on every response while the inventory exists, even
                // when the guild is not found locally and nothing else is written.
                NGuildInven.sm_Instance.m_Dirty_MyGuildTroopFormationInfo = false;

                NGuildInstance inst = NGuildInven.sm_Instance.Find_GuildInst(guildSeq);
                if (inst != null)
                {
                    if (inst.GuildCastleInst != null)
                    {
                        // The four server formation slots map to the gates in order: formation_1
                        // to GateDoor, formation_2 to GateWall, formation_3 to GateTower and
                        // formation_4 to GateRoom. The raw values are cast to NFormationType.
                        inst.GuildCastleInst.SetDeckCampType(NGuildGate.GateDoor, (NFormationType)rcv.formation.formation_1);
                        inst.GuildCastleInst.SetDeckCampType(NGuildGate.GateWall, (NFormationType)rcv.formation.formation_2);
                        inst.GuildCastleInst.SetDeckCampType(NGuildGate.GateTower, (NFormationType)rcv.formation.formation_3);
                        inst.GuildCastleInst.SetDeckCampType(NGuildGate.GateRoom, (NFormationType)rcv.formation.formation_4);

                        // Levels are keyed by formation type, not by gate. The four fmt_*_level
                        // fields set the levels of FormationType_32, _23, _41 and _14, whichever
                        // gates use those types.
                        inst.GuildCastleInst.SetDeckCampLevel(NFormationType.FormationType_32, rcv.formation.fmt_32_level);
                        inst.GuildCastleInst.SetDeckCampLevel(NFormationType.FormationType_23, rcv.formation.fmt_23_level);
                        inst.GuildCastleInst.SetDeckCampLevel(NFormationType.FormationType_41, rcv.formation.fmt_41_level);
                        inst.GuildCastleInst.SetDeckCampLevel(NFormationType.FormationType_14, rcv.formation.fmt_14_level);
                    }
                }
            }
            // The gate management dialog is refreshed even when no castle data was written.
            if (NPanelGuildGateManagementDlg.sm_Instance != null)
            {
                NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildGateManagementDlg();
            }
        });
        yield return null;
    }
    #endregion

    #region Guild War Matching
    //! C->S 길드전 매칭 요청
    public IEnumerator Process_GuildWarMatching(NCountry nation)
    {
        WebPacket.GuildWarMatching iter = new WebPacket.GuildWarMatching();

        // ban_country carries the nation passed in by the caller. The callback never reads it.
        iter.SendPacket.ban_country = nation;

        iter.Send(() =>
        {
            WebPacket.GuildWarMatching.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null &&
                NGuildInven.sm_Instance.MyGuildInst != null)
            {
                // Local war state moves to Matching as soon as the response arrives, and gold
                // takes the server's balance, po_guild_gold.
                NGuildInven.sm_Instance.MyGuildInst.War_State = NGuildWarState.Matching;
                NGuildInven.sm_Instance.MyGuildInst.Gold = recv.po_guild_gold;
            }

            if (NPanelGuildCastleDlg.sm_Instance)
            {
                NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();
            }

            // A positive matchGuildSeq means an opponent is already set, so war info is requested
            // at once and Process_GuildWarInfo handles the resulting state change. A value of zero
            // only shows the matching-started message.
            if (recv.matchGuildSeq > 0)
            {
                if (NGuildInven.sm_Instance)
                {
                    NGuildInven.sm_Instance.Request_GuildWarInfo();
                }
            }
            else
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_Matching_Start"));
            }

            //! TopMenu UI 갱신
            if (NPanelTopMenu.sm_Instance != null)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }
        });
        yield return null;
    }

    //! C->S 길드전 매칭 취소 요청
    public IEnumerator Process_GuildWarMatchingCancle()
    {
        WebPacket.GuildWarMatchingCancle iter = new WebPacket.GuildWarMatchingCancle();

        iter.Send(() =>
        {
            WebPacket.GuildWarMatchingCancle.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null &&
                NGuildInven.sm_Instance.MyGuildInst != null)
            {
                NGuildInven.sm_Instance.MyGuildInst.Gold = recv.po_guild_gold;
                // Cancelling takes gold from the response and resets War_State to None. The cancel
                // message is shown whether or not the guild inventory exists.
                NGuildInven.sm_Instance.MyGuildInst.War_State = NGuildWarState.None;
            }

            if (NPanelGuildCastleDlg.sm_Instance)
            {
                NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();
            }

            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_Matching_Cancle"));

            //! TopMenu UI 갱신
            if (NPanelTopMenu.sm_Instance != null)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }
        });
        yield return null;
    }
    #endregion

    #region Guild History
    //! C -> S : 군단 이력 리스트
    public IEnumerator Process_GuildHistoryList()
    {
        WebPacket.GuildHistory iter = new WebPacket.GuildHistory();
        // The request is seeded with GetLastHistoryIndex from the guild inventory, so the server
        // is asked relative to the entries already held locally.
        iter.SendPacket.idx = NGuildInven.sm_Instance.GetLastHistoryIndex();

        iter.Send(() =>
        {
            WebPacket.GuildHistory.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null)
            {
                // The received list goes through AddGuildHistoryList instead of being assigned
                // outright, unlike WarHistory in Process_GuildWarHistory.
                NGuildInven.sm_Instance.AddGuildHistoryList(recv.guild_history_list);
            }

            if (NGuildLogGui.sm_Instance != null)
            {
                NGuildLogGui.sm_Instance.UpdateGuildLogGui();
            }
        });
        yield return null;
    }
    #endregion

    #region Guild Attend
    //! 길드 출석체크
    public IEnumerator Process_GuildAttendence()
    {
        WebPacket.GuildAttendence iter = new WebPacket.GuildAttendence();

        iter.Send(() =>
        {
            WebPacket.GuildAttendence.Response recv = iter.RecvPacket;

            // A nonzero result is treated as a completed attendance. On zero, no guild or member
            // value changes, but the panels below are still refreshed.
            if (recv.result != 0)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Guild_Attend"), NUtil.Localize("Message_Guild_Attend_Complete"));

                if (NGuildInven.sm_Instance != null)
                {
                    NGuildInstance instance = NGuildInven.sm_Instance.MyGuildInst;
                    NetGuildMemberInfo info = null;
                    if (instance != null)
                    {
                        if (NUserInstance.sm_Instance != null)
                        {
                            // The player's own member record is found by matching the user's
                            // nickname within the player's guild. If the user instance is missing,
                            // info stays null and only the guild values change.
                            info = NGuildInven.sm_Instance.Find_GuildMemberByNickName(instance.Seq, NUserInstance.sm_Instance.m_NickName);
                        }
                        // Rank point and guild exp are replaced with the server's values, not
                        // added to.
                        instance.RankPoint = recv.rank_point;
                        instance.Exp = recv.guild_exp;
                    }

                    if (info != null)
                    {
                        // The new contributiveness is written onto the member record found above,
                        // before the member frame is refreshed.
                        info.contributiveness = recv.contributiveness;
                    }
                }
            }

            if (NPanelGuildDetailDlg.sm_Instance)
            {
                NPanelGuildDetailDlg.sm_Instance.UpdateGui();
            }
            if (NGuildMemberFrameGui.sm_Instance)
            {
                NGuildMemberFrameGui.sm_Instance.UpdateGuildMemberFrameGui();
            }
            if (NGuildInfoGui.sm_Instance != null)
            {
                NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();
            }
        });
        yield return null;
    }
    #endregion

    #region Guild Reward
    //! 길드 리워드 정보
    public IEnumerator Process_GuildRewardInfo()
    {
        WebPacket.GuildRewardInfo iter = new WebPacket.GuildRewardInfo();

        iter.Send(() =>
        {
            WebPacket.GuildRewardInfo.Response recv = iter.RecvPacket;

            if (NGuildInven.sm_Instance != null)
            {
                // Each flag is true when its server field is 0: isGetAttendenceReward 0 gives
                // m_IsAttendReward true, and 1 gives false. The three claim coroutines below set
                // their own flag to false once a claim response arrives.
                NGuildInven.sm_Instance.m_IsAttendReward = recv.isGetAttendenceReward == 0;
                NGuildInven.sm_Instance.m_IsContributivenessReward = recv.isGetContributivenessReward == 0;
                NGuildInven.sm_Instance.m_IsTaxReward = recv.isTaxReward == 0;
                // The three reward indexes are copied exactly as received, with no mapping.
                NGuildInven.sm_Instance.m_ContributivenessRewardIndex = recv.ContributivenessRewardIndex;
                NGuildInven.sm_Instance.m_TaxRewardIndex = recv.TaxRewardIndex;
                NGuildInven.sm_Instance.m_GuildWarRewardIndex = recv.guildWarRewardIndex;
            }
            if(NSceneGuildRootGui.sm_Instance != null)
            {
                // New marks are refreshed after all flags are stored, so both refreshes run
                // against the updated values.
                NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
            }
            if(NPanelGuildLobbyDlg.sm_Instance != null)
            {
                NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
            }
        });
        yield return null;
    }

    //! 길드 출석 보상
    public IEnumerator Process_GuildAttendenceReward()
    {
        WebPacket.GuildAttendenceReward iter = new WebPacket.GuildAttendenceReward();

        iter.Send(() =>
        {
            WebPacket.GuildAttendenceReward.Response recv = iter.RecvPacket;

            if (NGuildInven.sm_Instance != null)
            {
                // The claim response body is not read. Clearing this flag is the only state
                // change, followed by the notice, the new marks and the common reward dialog.
                NGuildInven.sm_Instance.m_IsAttendReward = false;
            }

            NNotice.OpenNotice(NUtil.Localize("Label_Guild_Attend_SendToPost"));

            if (NPanelGuildLobbyDlg.sm_Instance != null)
            {
                NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
            }
            if(NSceneGuildRootGui.sm_Instance != null)
            {
                NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
            }
            if (NPanelGuildCommonRewardDlg.sm_Instance != null)
            {
                NPanelGuildCommonRewardDlg.sm_Instance.UpdateGui();
            }
        });
        yield return null;
    }

    //! 길드 기여도 보상
    public IEnumerator Process_GuildContributivenessReward()
    {
        WebPacket.GuildContributivenessReward iter = new WebPacket.GuildContributivenessReward();

        iter.Send(() =>
        {
            WebPacket.GuildContributivenessReward.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null)
            {
                // This follows the same pattern as the attendance claim, for the contributiveness
                // flag set by Process_GuildRewardInfo.
                NGuildInven.sm_Instance.m_IsContributivenessReward = false;
            }

            NNotice.OpenNotice(NUtil.Localize("Label_Guild_Contributiveness_SendToPost"));

            if (NSceneGuildRootGui.sm_Instance != null)
            {
                NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
            }
            if (NPanelGuildLobbyDlg.sm_Instance != null)
            {
                NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
            }
            if (NPanelGuildCommonRewardDlg.sm_Instance != null)
            {
                NPanelGuildCommonRewardDlg.sm_Instance.UpdateGui();
            }
        });
        yield return null;
    }

    //! 길드 세금 보상
    public IEnumerator Process_GuildTaxReward()
    {
        WebPacket.GuildTaxReward iter = new WebPacket.GuildTaxReward();

        iter.Send(() =>
        {
            WebPacket.GuildTaxReward.Response recv = iter.RecvPacket;

            if (NGuildInven.sm_Instance)
            {
                // This follows the same pattern for the tax flag set by Process_GuildRewardInfo.
                NGuildInven.sm_Instance.m_IsTaxReward = false;
            }

            NNotice.OpenNotice(NUtil.Localize("Label_Guild_Tax_SendToPost"));

            if (NSceneGuildRootGui.sm_Instance != null)
            {
                NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
            }
            if (NPanelGuildLobbyDlg.sm_Instance != null)
            {
                NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
            }
            if (NPanelGuildCommonRewardDlg.sm_Instance != null)
            {
                NPanelGuildCommonRewardDlg.sm_Instance.UpdateGui();
            }
        });
        yield return null;
    }
    #endregion

    #region Guild Gold Send
    //! 길드 골드 전송
    public IEnumerator Process_GuildGoldSend(UInt64 to_user_seq, UInt32 gold, String nickName)
    {
        WebPacket.GuildGoldSend iter = new WebPacket.GuildGoldSend();
        // Only the recipient and the amount are sent. nickName is used only in the confirmation
        // message.
        iter.SendPacket.to_user_seq = to_user_seq;
        iter.SendPacket.gold = gold;
        iter.Send(() =>
        {
            WebPacket.GuildGoldSend.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null &&
                NGuildInven.sm_Instance.MyGuildInst != null)
            {
                // Guild gold takes the server's balance, po_gold, and the send count from send_cnt
                // is stored through SetSendGoldCount.
                NGuildInven.sm_Instance.MyGuildInst.Gold = recv.po_gold;
                NGuildInven.sm_Instance.SetSendGoldCount(recv.send_cnt);
            }

            if (NPanelGuildGoldSendDlg.sm_Instance)
            {
                NPanelGuildGoldSendDlg.sm_Instance.UpdateGuildGoldSendDlg();
            }

            // The message shows the recipient's nickname and the amount formatted by
            // GetMoneyString from its decimal text; for example, gold 1500 is passed as "1500".
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), String.Format(NUtil.Localize("Guild_Gold_Send_Complete"), nickName, NUtil.GetMoneyString(gold.ToString())));

            //! TopMenu UI 갱신
            if (NPanelTopMenu.sm_Instance != null)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }
        });
        yield return null;
    }
    #endregion

    #region Guild user card 
    //! 길단원 영웅 상세 정보
    public IEnumerator Process_GuildCardDetailInfo(UInt64 user_seq, UInt64 card_seq)
    {
        WebPacket.GuildCardDetailInfo iter = new WebPacket.GuildCardDetailInfo();
        // user_seq is only sent. The callback looks up the card by card_seq alone.
        iter.SendPacket.user_seq = user_seq;
        iter.SendPacket.card_seq = card_seq;
        iter.Send(() =>
        {
            WebPacket.GuildCardDetailInfo.Response recv = iter.RecvPacket;

            //! find card inst
            NCardInstance temp_card_inst = null;
            if (NGuildInven.sm_Instance != null)
            {
                temp_card_inst = NGuildInven.sm_Instance.Find_CardInst(card_seq);
            }

            // If the card is not held in the guild inventory, the response is dropped and the hero
            // detail dialog is not refreshed.
            if (temp_card_inst != null)
            {
                //! 장비
                temp_card_inst.EquipItem(NItemInfo.ConverToNItemInfoList(recv.items));
                temp_card_inst.SetSkillInfo(NCardSkillInfo.ConvertToList(recv.skills));

                if (NPanelGuildHeroDetailDlg.sm_Instance != null)
                {
                    // CardInst is assigned before UpdateGuildHeroDetailDlg so the refresh uses
                    // this card.
                    NPanelGuildHeroDetailDlg.sm_Instance.CardInst = temp_card_inst;
                    NPanelGuildHeroDetailDlg.sm_Instance.UpdateGuildHeroDetailDlg();
                }
            }
        });
        yield return null;
    }
    #endregion

    #region Guild War
    //! 전쟁 정보 얻기
    public IEnumerator Process_GuildWarInfo()
    {
        WebPacket.GuildWarInfo iter = new WebPacket.GuildWarInfo();
        // Unlike the other requests in this class, this one clears IsScreenCover before sending.
        iter.IsScreenCover = false;
        iter.Send(() =>
        {
            WebPacket.GuildWarInfo.Response recv = iter.RecvPacket;
            bool Refresh = false;
            if (NGuildInven.sm_Instance != null)
            {
                Refresh = NGuildInven.sm_Instance.GuildWarInst == null;

                // The war info is stored first. Then the enemy guild is registered through
                // Push_GuildInst with the seq and name from that info and given the new war state.
                NGuildInven.sm_Instance.SetGuildWarInfo(recv.netGuildWarInfo);
                NGuildInstance _Enemy_guildInst = NGuildInven.sm_Instance.Push_GuildInst(recv.netGuildWarInfo.enemy_guild_seq, recv.netGuildWarInfo.enemy_guild_name);
                if (_Enemy_guildInst != null)
                {
                    _Enemy_guildInst.War_State = recv.war_state;
                }

                // The previous state is captured before it is overwritten, so the switch below
                // runs only on a transition. A repeated response with the same state changes
                // nothing beyond the stored info.
                var before_state = NGuildInven.sm_Instance.WarState;
                NGuildInven.sm_Instance.WarState = recv.war_state;

                if (before_state != recv.war_state)
                {
                    // States without a case here, such as Matching or Rest, are stored but trigger
                    // no action.
                    switch (recv.war_state)
                    {
                        case NGuildWarState.None:
                        {
                            // On None, the own castle is refreshed and the attack dialog closed.
                            // The war result is requested only when the previous state was War:
                            // War to None requests it, while Matching to None does not.
                            NGuildInven.sm_Instance.RefreshCastleInfo();
                            if (NGuildWarAttackDlg.sm_Instance != null)
                            {
                                NGuildWarAttackDlg.sm_Instance.OnClick_Close();
                            }

                            if (NGuildInven.sm_Instance != null)
                            {
                                if ((before_state == NGuildWarState.War))
                                {
                                    NGuildInven.sm_Instance.Request_GuildWarResult();
                                }
                            }
                        }
                        break;
                        case NGuildWarState.Ready:
                        {
                            // On Ready, both castles are refreshed, the matching dialog is closed
                            // and ClearGuildTroopIn is called on the gate management dialog, all
                            // before the ready message is shown.
                            NGuildInven.sm_Instance.RefreshCastleInfo();
                            NGuildInven.sm_Instance.RefreshEnemyCastleInfo();
                            if (NPanelGuildWarMatchingDlg.sm_Instance != null)
                            {
                                NPanelGuildWarMatchingDlg.sm_Instance.OnClick_Close();
                            }

                            if(NPanelGuildGateManagementDlg.sm_Instance)
                            {
                                NPanelGuildGateManagementDlg.sm_Instance.ClearGuildTroopIn();
                            }

                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_War_ReadyMessage"));
                        }
                        break;
                        case NGuildWarState.War:
                        {
                            // On War, both castles are refreshed and the gate management dialog is
                            // closed, then the start notice is shown.
                            NGuildInven.sm_Instance.RefreshCastleInfo();
                            NGuildInven.sm_Instance.RefreshEnemyCastleInfo();
                            if (NPanelGuildGateManagementDlg.sm_Instance != null)
                            {
                                NPanelGuildGateManagementDlg.sm_Instance.OnClick_Close();
                            }
                            NNotice.OpenNotice(NUtil.Localize("Guild_War_StartMessage"));
                        }
                        break;
                    }
                }
            }
            // The castle dialog is refreshed on every response, whether or not a transition
            // occurred and even without a guild inventory.
            if (NPanelGuildCastleDlg.sm_Instance)
            {                
                NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();
            }
        });
        yield return null;
    }
    #endregion
    #region Guild War Start Game
    public IEnumerator Process_GuildWarStartGame(UInt64 guildSeq, NGuildGate gate)
    {
        WebPacket.GuildWarStartGame iter = new WebPacket.GuildWarStartGame();
        // enemy_guild_seq and gate select the target of the attack.
        iter.SendPacket.enemy_guild_seq = guildSeq;
        iter.SendPacket.gate = gate;
        iter.Send(() =>
        {
            WebPacket.GuildWarStartGame.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null &&
                NGuildInven.sm_Instance.GuildWarInst != null)
            {
                // The enemy guild's skill list is stored only when a war instance exists.
                NGuildInven.sm_Instance.GuildWarInst.m_GuildSkillInfoList = recv.enemyGuildSkillInfoList;
            }

            // game_key and check are saved into TryGameData. Process_GuildWarClearGame sends
            // m_GameKey back, so this response must be applied before the clear request is built.
            NStageInstance.sm_Instance.TryGameData.m_GameKey = iter.RecvPacket.game_key;
            NStageInstance.sm_Instance.TryGameData.m_HackCheck = iter.RecvPacket.check;
            // The seal count is replaced with the server's po_seal.
            NUserInstance.sm_Instance.Seal = recv.po_seal;

            if (NPanelTopMenu.sm_Instance)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

            // The stage is started last, after the key, the check value and the seal count are in
            // place.
            NStageInstance.sm_Instance.OnProcess_GuildWarStart();
        });
        yield return null;
    }
    #endregion
    #region Guild war ClearGame
    public IEnumerator Process_GuildWarClearGame(float waitTime, Int32 totalDamage, NGameResult gameResult)
    {
        WebPacket.GuildWarClearGame iter = new WebPacket.GuildWarClearGame();

        // The key stored by Process_GuildWarStartGame identifies which game this report is for.
        iter.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;
        // C# casts are unchecked by default, so a negative totalDamage such as -1 would be sent as
        // 4294967295.
        iter.SendPacket.damage = (UInt32)totalDamage;
        iter.SendPacket.result.result = gameResult;

        if (NGameManager.sm_GameManager != null)
        {
            // Play time is filled in only when a game manager exists. Otherwise the field keeps
            // whatever value the packet starts with.
            iter.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();
        }

        iter.Send(() =>
        {
            // For an EXIT result the response is ignored entirely: there is no gold, gate HP,
            // scene or war state update.
            if (gameResult == NGameResult.EXIT) return;

            WebPacket.GuildWarClearGame.Response recv = iter.RecvPacket;

            if (NUserInstance.sm_Instance)
            {
                NUserInstance.sm_Instance.Gold = recv.po_gold;
            }

            if (NGuildInven.sm_Instance != null)
            {
                // Gate HP values are applied to the enemy guild found by EnemyGuildSeq, from
                // gate1hp on GateDoor through gate4hp on GateRoom. This is the same gate order
                // used for the formation slots.
                var enemy_inst = NGuildInven.sm_Instance.Find_GuildInst(NGuildInven.sm_Instance.EnemyGuildSeq);
                if (enemy_inst != null)
                {
                    if (enemy_inst.GuildCastleInst != null)
                    {
                        enemy_inst.GuildCastleInst.SetGateHp(NGuildGate.GateDoor, recv.gate1hp);
                        enemy_inst.GuildCastleInst.SetGateHp(NGuildGate.GateWall, recv.gate2hp);
                        enemy_inst.GuildCastleInst.SetGateHp(NGuildGate.GateTower, recv.gate3hp);
                        enemy_inst.GuildCastleInst.SetGateHp(NGuildGate.GateRoom, recv.gate4hp);
                    }
                }

                // Contributiveness earned is taken as the damage that was sent, read back from
                // SendPacket. Total contributiveness and gold gained come from the response.
                NGuildInven.sm_Instance.m_GetWar_Contributiveness = (UInt32)(iter.SendPacket.damage);
                NGuildInven.sm_Instance.m_TotalWar_contributiveness = recv.total_guild_war_contributiveness;
                NGuildInven.sm_Instance.m_LastGetGold = recv.get_gold;
            }

            // Result data is cleared before Success is set, so Success is true only for a CLEAR
            // result.
            NStageInstance.sm_Instance.ResultGameData.Clear();
            NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);

            // If a game manager exists, the game-clear state is scheduled after waitTime. If not,
            // and no scene is loading, the client changes straight to the lobby.
            if (NGameManager.sm_GameManager)
            {
                NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
            }
            else if (!IsLoadingScene() && NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
            }

            if (NGuildInven.sm_Instance)
            {
                // LastWarState is set to War after every non-EXIT report, whatever state the
                // response carries.
                NGuildInven.sm_Instance.LastWarState = NGuildWarState.War;
            }

            //! 리턴 정보에 상태 정보가 담겨 있음.
            switch (recv.state)
            {
                // Rest and None both close the attack dialog and request war info again, so
                // Process_GuildWarInfo can detect the transition. Any other state triggers nothing
                // here.
                case NGuildWarState.Rest:
                case NGuildWarState.None:
                    {
                        //! 전쟁이 끝났을 경우
                        if(NGuildWarAttackDlg.sm_Instance)
                        {
                            NGuildWarAttackDlg.sm_Instance.OnClick_Close();
                        }
                        if (NGuildInven.sm_Instance)
                        {
                            NGuildInven.sm_Instance.Request_GuildWarInfo();
                        }
                    }
                    break;
            }

        });
        yield return null;
    }
    #endregion

    #region Guild War CastleTroop
    //! 군단전 전쟁부대 정보 요청
    public IEnumerator Process_GuildWarCastleTroop(UInt64 guildSeq, NGuildGate guildGate)
    {
        WebPacket.GuildWarCastleTroop iter = new WebPacket.GuildWarCastleTroop();

        // The enemy guild seq and the gate together choose which gate's troops are returned.
        iter.SendPacket.enemy_guild_seq = guildSeq;
        iter.SendPacket.gate = guildGate;

        iter.Send(() =>
        {
            WebPacket.GuildWarCastleTroop.Response recv = iter.RecvPacket;

            //! find gate castle
            NGuildInstance temp_guild_inst = null;
            if (NGuildInven.sm_Instance != null)
            {
                temp_guild_inst = NGuildInven.sm_Instance.Find_GuildInst(guildSeq);
            }

            if (temp_guild_inst != null)
            {
                // The troop data is handed to the guild instance matching guildSeq, along with the
                // requested gate. If that guild is not held locally the data is dropped, though
                // the attack dialog is still refreshed.
                temp_guild_inst.OnGuildWarCastleTroop(guildGate, recv.castleGateTroop);
            }

            if (NGuildWarAttackDlg.sm_Instance != null)
            {
                NGuildWarAttackDlg.sm_Instance.UpdateGuildWarAttackDlg();
            }
        });
        yield return null;
    }
    #endregion

    #region GuildWar History
    //! 군단전 전투 이력
    public IEnumerator Process_GuildWarHistory(UInt64 war_seq, NGuildGate guildGate)
    {
        WebPacket.GuildWarHistory iter = new WebPacket.GuildWarHistory();

        // History is requested per war and per gate.
        iter.SendPacket.guild_war_seq = war_seq;
        iter.SendPacket.guild_gate = guildGate;

        iter.Send(() =>
        {
            WebPacket.GuildWarHistory.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null)
            {
                // The stored history is replaced by the received list on each call, so it holds
                // only the entries for the last requested war and gate.
                NGuildInven.sm_Instance.WarHistory = iter.RecvPacket.history_list;
            }

            if (NGuildWarAttackDlg.sm_Instance != null)
            {
                NGuildWarAttackDlg.sm_Instance.UpdateCombatLog();
            }

        });

        yield return null;
    }
    #endregion

    #region Guild SubMaster Permission
    //! 부길마 권한 목록
    public IEnumerator Process_GuildSubMasterPermission()
    {
        WebPacket.GuildSubMasterPermission iter = new WebPacket.GuildSubMasterPermission();

        iter.Send(() =>
        {
            WebPacket.GuildSubMasterPermission.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null)
            {
                // Permissions are taken directly from the server response.
                NGuildInven.sm_Instance.GuildPermission = recv.permission;
            }

            if (NPanelGuildManagementDlg.sm_Instance != null)
            {
                NPanelGuildManagementDlg.sm_Instance.UpdateGuildSubMasterPermission();
            }
        });
        yield return null;
    }

    //! 부길마 권한 수정
    public IEnumerator Process_GuildSubMasterPermissionEdit(NetGuildPermission guildPermission)
    {
        WebPacket.GuildSubMasterPermissionEdit iter = new WebPacket.GuildSubMasterPermissionEdit();

        iter.SendPacket.permission = guildPermission;

        iter.Send(() =>
        {
            WebPacket.GuildSubMasterPermissionEdit.Response recv = iter.RecvPacket;
            if (NGuildInven.sm_Instance != null)
            {
                // After an edit, local permissions are set from the guildPermission argument that
                // was sent, not from the response. The success message is shown every time the
                // callback runs.
                NGuildInven.sm_Instance.GuildPermission = guildPermission;
            }

            if (NPanelGuildManagementDlg.sm_Instance != null)
            {
                NPanelGuildManagementDlg.sm_Instance.UpdateGuildSubMasterPermission();
            }

            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_Permission_Change_Success"));
        });
        yield return null;
    }
    #endregion

    #region Guild Member Notify
    public IEnumerator Process_GuildMemberNotify()
    {
        WebPacket.GuildMemberNotify sender = new WebPacket.GuildMemberNotify();

        sender.Send(() =>
        {
            WebPacket.GuildMemberNotify.Response recv = sender.RecvPacket;

            if (NSceneGuildRootGui.sm_Instance != null)
            {
                // The member registration time is passed straight to the root GUI.
                NSceneGuildRootGui.sm_Instance.UpdateGuildMemberRegTime(recv.guild_member_reg_time);
            }

            //! 길드 지원서가왔는지 여부
            if (NGuildInven.sm_Instance != null)
            {
                // An application counts as pending when guild_join_reg_time is later than
                // DateTime.MinValue. A default DateTime equals MinValue and so sets the flag to
                // false.
                if (recv.guild_join_reg_time > DateTime.MinValue)
                {
                    NGuildInven.sm_Instance.m_IsGuildReqMember = true;
                }
                else
                {
                    NGuildInven.sm_Instance.m_IsGuildReqMember = false;
                }
            }
            if (NSceneGuildRootGui.sm_Instance != null)
            {
                // New marks are refreshed only after m_IsGuildReqMember has been set for this
                // response.
                NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
            }

            if (NPanelGuildLobbyDlg.sm_Instance != null)
            {
                NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
            }
        });
        yield return null;
    }
    #endregion
}
