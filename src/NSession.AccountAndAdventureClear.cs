/*
 * Sends account, social, chat-routing, reward and adventure-result requests to the game server and
 * applies each reply to the client's shared state. Each public method is a coroutine that, unless
 * it exits early, fills a WebPacket request from static singletons, calls Send with a success
 * delegate and sometimes a failure delegate, and then yields null once. The reply is therefore
 * handled inside those delegates rather than after the yield. The delegates write back into shared
 * statics such as NUserInstance, NConfigManager and NPlatformLoginManager, then refresh whichever
 * GUI singletons are non-null at that moment. The account-link paths keep each platform enum and
 * its integer code in step, and the chat-server methods pick an address before asking NetManager
 * to connect.
 */
using System;
using System.Collections;
using UnityEngine;
using WebPacket;
using System.Collections.Generic;

public partial class NSession : MonoBehaviour
{
    private static NSession _instance = null;

    // Send Operation 모음
    static List<CoSendOperation> m_SendOpers = new List<CoSendOperation>();

    /// <summary>
    /// Leaves the game for the current platform account; on reply the client drops every login and
    /// link marker so it behaves as logged out.
    /// </summary>
    public IEnumerator Process_LeaveGame()
    {
        WebPacket.LeaveGame sender = new WebPacket.LeaveGame();
        sender.SendPacket.market_type = NApplication.GetMarketType();
        sender.SendPacket.os_type = NApplication.GetOScode();
        sender.SendPacket.platform_type = NPlatformLoginManager.PlatformType;

        // The push token is only attached when one is known; otherwise the packet's push_token
        // field keeps whatever default the packet gives it.
        if (!string.IsNullOrEmpty(NNotification.DeviceToken))
        {
            Debug.Log("Process_LeaveGame DeviceToken = " + NNotification.DeviceToken);
            sender.SendPacket.push_token = NNotification.DeviceToken;
        }
        else
        {
            Debug.Log("Process_LeaveGame DeviceToken = null");
        }

        // The delegate runs when the reply arrives, which can be after this coroutine has already
        // finished at its single yield.
        sender.Send(delegate ()
        {
            WebPacket.LeaveGame.Response response = sender.RecvPacket;

            // Login state lives in two places, an enum in NPlatformLoginManager and an int code in
            // NConfigManager, so each pair is cleared together for both the main and the linked
            // platform.
            NConfigManager.IsUserLogined = false;
            NPlatformLoginManager.PlatformType = PlatformCode.None;
            NConfigManager.LoginPlatformCode = 0;
            NPlatformLoginManager.LinkedPlatformType = PlatformCode.None;
            NConfigManager.LinkedPlatformCode = 0;
            if (sm_Session != null)
            {
                sm_Session.ResetConfig();
            }

            // The notice is only shown while the option GUI exists; it is passed the option GUI
            // and the name "UserLogout" along with the text.
            if (NGameOptionGui.sm_Instance != null)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                    NUtil.Localize("MEMBER_LEAVE_OK_MSG"),
                    NGameOptionGui.sm_Instance,
                    "UserLogout");
            }
        });

        yield return null;
    }

    /// <summary>
    /// Links the account identified by the stored UserGuid to the auth info of the platform being
    /// linked; the success delegate and the error delegate apply the same platform changes when the
    /// server reports the link belongs to this same user.
    /// </summary>
    public IEnumerator Process_AccountLink()
    {
        WebPacket.AccountLink sender = new WebPacket.AccountLink();
        sender.SendPacket.social_id = NConfigManager.UserGuid;
        sender.SendPacket.platformAuth = NPlatformLoginManager.GetLinkedPlatformAuthInfo();

        sender.Send(delegate ()
        {
            WebPacket.AccountLink.Response response = sender.RecvPacket;

            // A null auth object means there was nothing to link, so only the no-info notice is
            // shown and no platform state changes.
            if (sender.SendPacket.platformAuth != null)
            {
                Debug.LogFormat("PlatformType - {0}", NPlatformLoginManager.PlatformType.ToString());
                // Logged before any change, so the log shows the platform the user was on and the
                // one being linked.
                Debug.LogFormat("Process_AccountLink PlatformType-{0}", sender.SendPacket.platformAuth.platform_type.ToString());
                // 기본적으로 먼저 로그인했던 계정으로 합친다.
                if (NPlatformLoginManager.PlatformType == PlatformCode.Guest)
                {
                    // 여기서 현재 Device 계정으로 변경
                    NPlatformLoginManager.PlatformType = sender.SendPacket.platformAuth.platform_type;
                    // Example: a Guest linking a FaceBook auth ends with PlatformType FaceBook,
                    // LoginPlatformCode (int)FaceBook, no linked platform, and an empty UserGuid.
                    NConfigManager.LoginPlatformCode = (int)sender.SendPacket.platformAuth.platform_type;
                    NPlatformLoginManager.LinkedPlatformType = PlatformCode.None;
                    NConfigManager.LinkedPlatformCode = 0;
                    NConfigManager.UserGuid = string.Empty;
                }
                else if (NPlatformLoginManager.PlatformType == PlatformCode.FaceBook) // Fackebook 로그인 했을 때
                {
                    // Device로 가입된 계정이 있을 때
                    switch (sender.SendPacket.platformAuth.platform_type)
                    {
                        // Only the AOS and IOS cases change state; any other platform in the auth
                        // falls through the switch with nothing updated, yet the success notice is
                        // still shown.
                        case PlatformCode.AOS:
                            NPlatformLoginManager.PlatformType = PlatformCode.AOS;
                            // The int code is written as a literal beside the enum, so both lines
                            // must be changed together if the codes change.
                            NConfigManager.LoginPlatformCode = 7; // 기존에 로그인했던 디바이스로 플랫폼 강제 변형
                            NPlatformLoginManager.LinkedPlatformType = PlatformCode.FaceBook;
                            NConfigManager.LinkedPlatformCode = 4;
                            break;
                        case PlatformCode.IOS:
                            NPlatformLoginManager.PlatformType = PlatformCode.IOS;
                            NConfigManager.LoginPlatformCode = 6; // 기존에 로그인했던 디바이스로 플랫폼 강제 변형
                            NPlatformLoginManager.LinkedPlatformType = PlatformCode.FaceBook;
                            NConfigManager.LinkedPlatformCode = 4;
                            break;
                    }
                }
                else
                {
                    // 명령이 혼재할 경우 서버에 Request를 보내지 않기에 이런 경우는 있을 수 없음(근데 혹시 몰라서)
                    NPlatformLoginManager.LinkedPlatformType = sender.SendPacket.platformAuth.platform_type;
                    // Here the main platform stays as it is and only the linked pair is set to the
                    // auth's platform.
                    NConfigManager.LinkedPlatformCode = (int)sender.SendPacket.platformAuth.platform_type;
                }

                // The login buttons are refreshed after the state change so they reflect the new
                // main and linked platforms.
                if (NGameOptionGui.sm_Instance != null)
                {
                    // 업데이트 화면
                    NGameOptionGui.sm_Instance.UpdatePlatformLoginButtons();
                }

                // Shown for every non-null auth, whichever branch above ran.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Login_Account_Link_Success"), null, string.Empty);
            }
            else
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Login_Account_Link_NoInfo"), null, string.Empty);
            }
        }, delegate ()
        {
            // Error delegate: only two result codes get special handling; any other non-zero code
            // leads to nothing in this delegate.
            WebPacket.AccountLink.Response response = sender.RecvPacket;
            if (response.ret_code != 0)
            {
                switch (response.ret_code)
                {
                    case WebResultCode.ERROR_ACCOUNT_LINK_ALREADY_PLATFORM:
                        // 받아오는 에러값 (log : ERROR_ACCOUNT_LINK_ALREADY_PLATFORM)
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                            NUtil.Localize("ERROR_ACCOUNT_LINK_ALREADY_PLATFORM"),
                            null,
                            string.Empty);
                        // The link attempt is cancelled right after the notice is opened;
                        // sm_Instance is used here without a null check.
                        NPlatformLoginManager.sm_Instance.AccountLinkCancel();
                        break;
                    // The platform is already attached to an account; the reply carries that
                    // account's level and nickname so the client can tell whether it is this same
                    // user.
                    case WebResultCode.ERROR_ACCOUNT_LINK_ALREADY_OTHER:
                        if (sender.SendPacket.platformAuth != null)
                        {
                            Debug.Log("ERROR_ACCOUNT_LINK_ALREADY_OTHER");
                            Debug.LogFormat("PlatformType - {0}", NPlatformLoginManager.PlatformType.ToString());
                            Debug.LogFormat("Process_AccountLink PlatformType-{0}", sender.SendPacket.platformAuth.platform_type.ToString());

                            uint userLevel = response.user_level;
                            string nickname = response.nick_name;

                            // string.Compare returns 0 when both nicknames are equal
                            // (case-sensitive, culture-aware), and then the link is treated as
                            // already done and the same state changes as the success path are
                            // applied.
                            if (string.Compare(NUserInstance.sm_Instance.m_NickName, nickname) == 0)
                            {
                                // 기본적으로 먼저 로그인했던 계정으로 합친다.
                                if (NPlatformLoginManager.PlatformType == PlatformCode.Guest)
                                {
                                    // 여기서 현재 Device 계정으로 변경
                                    NPlatformLoginManager.PlatformType = sender.SendPacket.platformAuth.platform_type;
                                    // Unlike the success path, UserGuid is not cleared in this
                                    // Guest branch.
                                    NConfigManager.LoginPlatformCode = (int)sender.SendPacket.platformAuth.platform_type;
                                    NPlatformLoginManager.LinkedPlatformType = PlatformCode.None;
                                    NConfigManager.LinkedPlatformCode = 0;
                                }
                                else if (NPlatformLoginManager.PlatformType == PlatformCode.FaceBook) // Fackebook 로그인 했을 때
                                {
                                    // Device로 가입된 계정이 있을 때
                                    switch (sender.SendPacket.platformAuth.platform_type)
                                    {
                                        case PlatformCode.AOS:
                                            NPlatformLoginManager.PlatformType = PlatformCode.AOS;
                                            NConfigManager.LoginPlatformCode = 7; // 기존에 로그인했던 디바이스로 플랫폼 강제 변형
                                            NPlatformLoginManager.LinkedPlatformType = PlatformCode.FaceBook;
                                            NConfigManager.LinkedPlatformCode = 4;
                                            break;
                                        case PlatformCode.IOS:
                                            NPlatformLoginManager.PlatformType = PlatformCode.IOS;
                                            NConfigManager.LoginPlatformCode = 6; // 기존에 로그인했던 디바이스로 플랫폼 강제 변형
                                            NPlatformLoginManager.LinkedPlatformType = PlatformCode.FaceBook;
                                            NConfigManager.LinkedPlatformCode = 4;
                                            break;
                                    }
                                }
                                else
                                {
                                    // 명령이 혼재할 경우 서버에 Request를 보내지 않기에 이런 경우는 있을 수 없음(근데 혹시 몰라서)
                                    NPlatformLoginManager.LinkedPlatformType = sender.SendPacket.platformAuth.platform_type;
                                    NConfigManager.LinkedPlatformCode = (int)sender.SendPacket.platformAuth.platform_type;
                                }

                                if (NGameOptionGui.sm_Instance != null)
                                {
                                    // 업데이트 화면
                                    NGameOptionGui.sm_Instance.UpdatePlatformLoginButtons();
                                }

                                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Login_Account_Link_Success"), null, string.Empty);
                            }
                            else
                            {
                                // Different owner: the linked pair is recorded before asking, then
                                // the yes/no box offers AccountLinkReLogin or AccountLinkCancel on
                                // the login manager.
                                NPlatformLoginManager.LinkedPlatformType = sender.SendPacket.platformAuth.platform_type;
                                NConfigManager.LinkedPlatformCode = (int)sender.SendPacket.platformAuth.platform_type;

                                // The localized text receives the other account's level as
                                // argument 0 and its nickname as argument 1.
                                string message = string.Format(NUtil.Localize("ERROR_ACCOUNT_LINK_ALREADY_OTHER"), userLevel, nickname);
                                // 강제 이동 분기
                                NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Label_Common_Notify"),
                                    message,
                                    new NEventDelegate(NPlatformLoginManager.sm_Instance, "AccountLinkReLogin"),
                                    new NEventDelegate(NPlatformLoginManager.sm_Instance, "AccountLinkCancel"));
                            }
                        }
                        else
                        {
                            // Without auth info the conflict cannot be compared, so only the
                            // no-info notice is shown.
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Login_Account_Link_NoInfo"), null, string.Empty);
                        }
                        break;
                }
            }
        });
        yield return null;
    }

    public IEnumerator Process_Cheat(string cheat)
    {
        // Nothing is sent for an empty command or for a user who is not a commander; the coroutine
        // ends without yielding a value.
        if (string.IsNullOrEmpty(cheat) || !NUserInstance.IsCommander)
        {
            yield break;
        }

        WebPacket.zCheat sender = new WebPacket.zCheat();
        sender.SendPacket.CheatString = cheat;

        sender.Send(delegate ()
        {
            WebPacket.zCheat.Response response = sender.RecvPacket;
            if (NCheatManager.sm_Instance != null)
            {
                // The server's result string is handed to the cheat manager as a command to run.
                NCheatManager.sm_Instance.RunCommand(response.result);
            }
        },
        delegate ()
        {
            if (NCheatManager.sm_Instance != null)
            {
                // Failure is only reported into the cheat log chat, and only when the cheat
                // manager exists.
                NCheatManager.sm_Instance.CheatLogChat("Faild Request", "CommanderBot");
            }
        });

        yield return null;
    }

    // 타인의 인벤
    public IEnumerator Process_Visit(UInt64 user_seq, string nickName, TroopType troop_type)
    {
        // Requests another user's inventory for one troop type, then moves to the lobby in visit
        // mode.
        WebPacket.Visit sender = new WebPacket.Visit();
        // The sequence travels as a decimal string and is parsed back below, e.g. 12345 becomes
        // "12345" and then 12345 again.
        sender.SendPacket.user_seq = user_seq.ToString();
        sender.SendPacket.nickname = nickName;
        sender.SendPacket.troop_type = troop_type;

        sender.Send(delegate ()
        {
            WebPacket.Visit.Response response = sender.RecvPacket;

            if (NVisitInven.sm_Instance != null)
            {
                // The mode is set before UpdateVisitInfo so the visit inventory is in visit mode
                // when the data is applied.
                NVisitInven.sm_Instance.FromMode = NVisitInven.From.Visit;
                NVisitInven.sm_Instance.UpdateVisitInfo(response, troop_type);
            }

            if (NSceneFriendRootGui.sm_Instance != null)
            {
                // The friend and challenge screens each keep their own selected user, set only
                // while that screen exists.
                NSceneFriendRootGui.m_SelectUserSeq = Convert.ToUInt64(sender.SendPacket.user_seq);
            }

            if (NSceneChallengeRootGui.sm_Instance != null)
            {
                NSceneChallengeRootGui.m_SelectUserSeq = Convert.ToUInt64(sender.SendPacket.user_seq);
            }

            // Scene, sub-scene and session action are all set before LoadToSceneStage is called,
            // so they are in place when the load starts.
            ToSceneStage = NSceneStage.SceneStage_LobbyLoading;
            ToSubSceneStage = NSceneStage.SceneStage_Lobby;
            SessionAction = NSessionAction.SessionAction_Visit;

            if (NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.LoadToSceneStage();
            }
        },
        delegate ()
        {
            if (NCheatManager.sm_Instance != null)
            {
                // The failure path writes only to the cheat log chat, matching Process_Cheat.
                NCheatManager.sm_Instance.CheatLogChat("Faild Request", "CommanderBot");
            }
        });

        yield return null;
    }

    /// <summary>
    /// Learns the next user skill; isRuby is sent as isTrophy, and only skill_type 1 marks a
    /// special skill (0 or 2 both count as normal).
    /// </summary>
    public IEnumerator Process_UserSkillLearn(bool isRuby, Byte skill_type)
    {
        WebPacket.UserSkillLearn sender = new WebPacket.UserSkillLearn();
        sender.SendPacket.isTrophy = isRuby;
        sender.SendPacket.isSpecial = (skill_type == 1);

        sender.Send(delegate ()
        {
            WebPacket.UserSkillLearn.Response response = sender.RecvPacket;

            // The trophy balance comes from the server reply rather than being reduced locally.
            NUserInstance.sm_Instance.Trophy = response.after_trophy;

            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            if (!sender.SendPacket.isSpecial)	// 일반 스킬이면
            {
                // The local index advances by one per successful learn instead of being read from
                // the reply, so it stays correct only if every learn goes through this path.
                NUserInstance.sm_Instance.SkillIndex++;
            }
            else
            {
                NUserInstance.sm_Instance.SpecialSkillIndex++;
            }

            if (NPanelAccountSkillListGui.sm_Instance != null)
            {
                NPanelAccountSkillListGui.sm_Instance.RefreshGui();
            }

            // 배움
            NNotice.OpenNotice(NUtil.Localize("Label_Skill_Learn_Success"));

            if (NSceneLobbyRootGui.sm_Instance != null)
            {
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            }
        });

        yield return null;
    }

    // 쿠폰 보상
    public IEnumerator Process_CouponReward(string coupon, Coupon_platformCode platformCode, string platform_id)
    {
        // Redeems a coupon for a platform code and id; the reply is a JSON string whose "Code" and
        // "Msg" decide what the coupon dialog shows.
        WebPacket.CouponReward sender = new CouponReward();
        sender.SendPacket.coupon = coupon;                                  // 쿠폰
        sender.SendPacket.platform_code = platformCode;                     // 플랫폼 코드
        sender.SendPacket.platform_id = platform_id;                        // 플랫폼 Id

        sender.Send(delegate ()
        {
            WebPacket.CouponReward.Response response = sender.RecvPacket;

            try
            {
                // The "as" cast yields null when the JSON is not a string-keyed dictionary, and
                // then nothing is shown at all.
                IDictionary root = JSONUtility.FromJSON(response.OutputString) as Dictionary<string, object>;

                if (root != null)
                {
                    // Unboxing to long throws unless the value is a boxed long, and a missing key
                    // throws as well; either jumps to the catch below.
                    long code = (long)root["Code"];

                    string outMsg = root["Msg"] as string;

                    // Code 0 is success and shows the localized message; any other code shows the
                    // server's own Msg, which is null if Msg is not a string.
                    if (code == 0)
                    {
                        string successMsg = NUtil.Localize("Label_Coupon_Success");
                        NNotice.OpenNotice(successMsg);

                        if (NGameOptionCouponDlg.sm_Instance != null)
                        {
                            NGameOptionCouponDlg.sm_Instance.SetResultMsg((int)code, successMsg);
                        }
                    }
                    else
                    {
                        if (NGameOptionCouponDlg.sm_Instance != null)
                        {
                            NGameOptionCouponDlg.sm_Instance.SetResultMsg((int)code, outMsg);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any parse or cast failure the raw reply text is shown as a notice instead.
                NNotice.OpenNotice(response.OutputString);
            }

        });

        yield return null;
    }

    public IEnumerator Process_ChatServerList()
    {
        WebPacket.ChatServerList sender = new WebPacket.ChatServerList();
        // IsScreenCover is turned off for this request, as for the guild list request below.
        sender.IsScreenCover = false;

        sender.Send(delegate ()
        {
            WebPacket.ChatServerList.Response response = sender.RecvPacket;

            // The list is replaced rather than merged, so servers from an earlier reply do not
            // linger.
            m_CommunityServerList.Clear();
            m_CommunityServerList.AddRange(response.chatServer);

            if (m_CommunityServerList.Count > 0)
            {
                // With the index fixed at 0, the first listed server is chosen whenever the list
                // is non-empty; with an empty list the address and index stay unchanged.
                int uidFragment = 0;
                if (uidFragment < m_CommunityServerList.Count)
                {
                    m_ConnectServerIndex = uidFragment;
                    CommunityServerIP = m_CommunityServerList[uidFragment];
                }
            }

            // 위에서 코드로직은 Connect를 위한 대상 서버 IP 획득
            // Connect를 지령하는 부분은 NetManager, NSession에 IP가 적용되어있다면 Connect 지령을 하게 됩니다.
            if (NetManager.sm_Instance != null)
            {
                // Connect is requested even when the list was empty, leaving it to the connect
                // logic whether an address is present.
                NetManager.sm_Instance.Connect_ChatCommunity();
            }

        });

        yield return null;
    }

    public IEnumerator Process_ChatGuildServerList()
    {
        WebPacket.ChatGuildServerList sender = new WebPacket.ChatGuildServerList();
        sender.IsScreenCover = false;

        sender.Send(delegate ()
        {
            WebPacket.ChatGuildServerList.Response response = sender.RecvPacket;

            m_ChatGuildServerList.Clear();
            m_ChatGuildServerList.AddRange(response.chatGuildServer);

            // A guild server is only picked when servers were returned and the user belongs to a
            // guild.
            if ((m_ChatGuildServerList.Count > 0) && (NGuildInven.sm_Instance != null) && NGuildInven.sm_Instance.ExistGuild)
            {
                // The guild sequence modulo the server count picks the server, so one guild always
                // maps to the same one: e.g. GuildSeq 10 with 3 servers gives index 1, the second
                // server.
                int uidFragment = ((int)NGuildInven.sm_Instance.GuildSeq) % m_ChatGuildServerList.Count;
                if (uidFragment < m_ChatGuildServerList.Count)
                {
                    // If no server was picked, ChatGuildServerIP keeps its earlier value when the
                    // connect call below runs.
                    ChatGuildServerIP = m_ChatGuildServerList[uidFragment];
                }
            }

            // 위에서 코드로직은 Connect를 위한 대상 서버 IP 획득
            // Connect를 지령하는 부분은 NetManager, NSession에 IP가 적용되어있다면 Connect 지령을 하게 됩니다.

            if (NetManager.sm_Instance != null)
            {
                NetManager.sm_Instance.Connect_ChatGuild();
            }

        });

        yield return null;
    }

    public IEnumerator Process_Account1st(NAccount1st account1st)
    {
        // Reports one action type to the server; the reply is read but nothing from it is applied.
        WebPacket.Account1st sender = new WebPacket.Account1st();
        sender.SendPacket.actionType = account1st;

        sender.Send(delegate ()
        {
            WebPacket.Account1st.Response response = sender.RecvPacket;
        });

        yield return null;
    }

    // Echo 처리
    public IEnumerator Process_Echo(UInt64 echoSeq)
    {
        // Sends a sequence number and stores the value the server echoes back.
        WebPacket.Echo sender = new WebPacket.Echo();
        sender.SendPacket.req = echoSeq;

        sender.Send(delegate ()
        {
            WebPacket.Echo.Response response = sender.RecvPacket;
            // Every echoed value is appended, so the list grows by one per reply for the life of
            // the session.
            mRecvEchoList.Add(response.res);

            ChechEcho(response.res);
        });

        yield return null;
    }

    // Echo 테스트 로직
    private void ChechEcho(UInt64 res)
    {
        // Compares only the last two echoed values, which need at least two entries; e.g. 5 then 6
        // pass, while 5 then 7 enter the inner branch.
        if (mRecvEchoList.Count > 1)
        {
            if (mRecvEchoList[mRecvEchoList.Count - 2] + 1 != mRecvEchoList[mRecvEchoList.Count - 1])
            {
                int a = 0;
            }
        }
    }

    // 자기 소개 설정
    public IEnumerator Process_UserEditSelfIntroduction(string user_introduction)
    {
        // Saves the user's self-introduction text.
        WebPacket.UserEditSelfIntroduction sender = new WebPacket.UserEditSelfIntroduction();
        sender.SendPacket.selfIntroduction = user_introduction;

        sender.Send(delegate ()
        {
            // 설정된 자기소개 갱신
            if (NUserInstance.sm_Instance != null)
            {
                // The local copy is updated from the argument, not from the reply, and only after
                // the server accepted it.
                NUserInstance.sm_Instance.Introduction = user_introduction;
            }
        });

        yield return null;
    }

    // 인벤토리 슬롯 확장
    public IEnumerator Process_InvenExtend(bool isiteminven)
    {
        // Buys more inventory slots: true extends the item inventory, false the hero card
        // inventory.
        WebPacket.InvenExtend sender = new WebPacket.InvenExtend();
        sender.SendPacket.isiteminven = isiteminven;

        sender.Send(delegate ()
        {
            WebPacket.InvenExtend.Response response = sender.RecvPacket;

            if (NUserInstance.sm_Instance != null)
            {
                // Both the ruby balance and the new maximum are taken from the reply; only the
                // maximum for the chosen inventory is overwritten.
                NUserInstance.sm_Instance.Ruby = response.po_ruby;

                if (NUserInstance.sm_Instance.BaseInfo != null)
                {
                    if (isiteminven)
                    {
                        NUserInstance.sm_Instance.BaseInfo.item_inven_max_count = response.item_inven_max_count;
                    }
                    else
                    {
                        NUserInstance.sm_Instance.BaseInfo.card_inven_max_count = response.card_inven_max_count;
                    }
                }
            }

            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            string Msg = (isiteminven) ? NUtil.Localize("InvenExtend_Notice_Item") : NUtil.Localize("InvenExtend_Notice_Hero");
            NNotice.OpenNotice(Msg);

            // Both counters are refreshed regardless of which inventory was extended, each only
            // when its GUI is present.
            if (NPanelItemInvenGui.sm_Instance)
            {
                NPanelItemInvenGui.sm_Instance.UpdateItemCounter();
            }

            if (NHeroDeckInvenGui.sm_Instance)
            {
                NHeroDeckInvenGui.sm_Instance.UpdateHeroCounter();
            }
        });

        yield return null;
    }

    // 생년월일 설정
    public IEnumerator Process_BirthdayRegister(System.DateTime Birthday)
    {
        // Registers the birthday and then carries on with the shop purchase that the birthday
        // dialog was opened for.
        WebPacket.BirthdayRegister sender = new WebPacket.BirthdayRegister();
        sender.SendPacket.Birthday = Birthday;

        sender.Send(delegate ()
        {
            WebPacket.BirthdayRegister.Response response = sender.RecvPacket;

            if (NUserInstance.sm_Instance != null)
            {
                // The date stored locally is the argument that was sent.
                NUserInstance.sm_Instance.BaseInfo.birthday = Birthday;
            }

            if (NBirthdaySetDlg.sm_Instance != null)
            {
                // The purchase reads the product and serial sale from the dialog, so it has to run
                // before OnClick_Close.
                NPanelProductPurchaseGui.GlobalShopPurchanse(NBirthdaySetDlg.sm_Instance.ProdectInst, NBirthdaySetDlg.sm_Instance.SerialSale, null);
                NBirthdaySetDlg.sm_Instance.OnClick_Close();
            }
        });

        yield return null;
    }

    // 생년월일 보상
    public IEnumerator Process_BirthdayReward()
    {
        // Claims the birthday reward and shows what was received.
        WebPacket.BirthdayReward sender = new WebPacket.BirthdayReward();

        sender.Send(delegate ()
        {
            WebPacket.BirthdayReward.Response response = sender.RecvPacket;

            if (NUserInstance.sm_Instance != null)
            {
                // The reward is marked as taken as soon as the server replies, even when the reply
                // has no packages.
                NUserInstance.sm_Instance.m_IsGetBirthdayReward = true;
            }

            if (response.packages != null)
            {
                // Rewards are applied to the user before the dialog is opened, and the dialog
                // receives the same package list to display.
                NUserInstance.ApplyRewardDatas(response.packages.ToArray());

                GameObject Obj = null;
                if (NManagerBase.sm_BaseInstance != null)
                {
                    Obj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NBirthdayRewardDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
                }
                if (Obj != null)
                {
                    NBirthdayRewardDlg gui = Obj.GetComponent<NBirthdayRewardDlg>();
                    gui.m_Packages = response.packages;
                }
            }
        });

        yield return null;
    }

    /// <summary>
    /// Reports the end of an adventure stage, clear or not, and hands the reply to
    /// ProcessGameResult after waitTime.
    /// </summary>
    public IEnumerator Process_AdventureClear(float waitTime, NGameResult gameResult)
    {
        if (NMessageBoxYesNo.sm_Instance != null)
        {
            // Any open yes/no box is closed first so it does not stay over the result flow.
            NMessageBoxYesNo.sm_Instance.CloseMessageBox();
        }

        if (NStageInstance.sm_Instance)
        {
            // The local result is marked before sending, so it is already set when the reply is
            // handled.
            NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);
        }

        WebPacket.AdventureClear sender = new WebPacket.AdventureClear();
        if (NStageInstance.sm_Instance)
        {
            // Game key and stage index come from the current try data; without a stage instance
            // they keep the packet's default values.
            sender.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
            sender.SendPacket.result.stageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
        }
        sender.SendPacket.result.result = gameResult;
        if (NGameManager.sm_GameManager != null)
        {
            sender.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();
        }

        if (NGameManager.sm_GameManager != null)
        {
            sender.SendPacket.monster_kill = NGameManager.sm_GameManager.GetKillCount(); // 나의 몬스터 킬수를 보낸다
            // The plain call sends this player's total kill count; the call with 7 fills the boss
            // kill field.
            sender.SendPacket.boss_monster_kill = NGameManager.sm_GameManager.GetKillCount(7);
        }

        if (gameResult == NGameResult.CLEAR)
        {
            // Stars are only sent for a clear, defaulting to 1 if no stage instance is there to
            // compute them.
            byte nStar = (byte)1;

            // Difficulty falls back to Easy when the try data or its stage data is missing.
            NLevelOfDifficulty difficulty = NLevelOfDifficulty.Easy;
            if (NStageInstance.sm_Instance != null)
            {
                if (NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
                {
                    difficulty = NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty;
                }
                nStar = NStageInstance.sm_Instance.CalculationGameClear(NGameMode.Adventure, difficulty);
            }
            sender.SendPacket.star = nStar;
        }

        // 게임클리어시에만 생존카드와 사망카드를 체크한다.
        if (gameResult == NGameResult.CLEAR && NDeckManager.sm_Instance != null)
        {
            // Both lists are created only on a clear, so for other results they are left as the
            // packet's defaults.
            sender.SendPacket.lives_deck = new List<UInt64>();
            sender.SendPacket.death_deck = new List<UInt64>();
            // 덱에 있는 주인공들의 멤버를 조사
            List<NCardInstance> troopList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Base, NCardTroopInven.sm_Instance.SelectedTroopsNo);
            for (int i = 0; i < troopList.Count; i++)
            {
                NCardInstance cardInstance = troopList[i];
                if (cardInstance == null)
                {
                    continue;
                }
                // Each deck card is sorted: null cards are skipped, cards with no state info count
                // as alive, and cards with state info count as alive only when their player has
                // card data and state 0.
                NPlayerStateInfo playerStateInfo = NDeckManager.sm_Instance.FindPlayerStateInfo(cardInstance.Card_Seq);
                if (playerStateInfo == null)
                {
                    sender.SendPacket.lives_deck.Add(cardInstance.Card_Seq);
                    continue;
                }
                if (playerStateInfo.m_Player.CardInst != null && playerStateInfo.m_Player.CardInst.BaseInfo != null && playerStateInfo.m_Player.m_PlayerState == 0)
                {
                    // For a live card with state info, the sequence is taken from the player's
                    // card base info rather than from the deck card.
                    sender.SendPacket.lives_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
                }
                else
                {
                    // Any card with state info that fails the alive test is sent as dead.
                    sender.SendPacket.death_deck.Add(cardInstance.Card_Seq);
                }
            }
        }

        sender.Send(delegate ()
        {
            WebPacket.AdventureClear.Response response = sender.RecvPacket;
            // The reply itself is not read here; ProcessGameResult gets the sender so it can see
            // what was sent.
            ProcessGameResult(gameResult, sender, waitTime);
        });

        yield return null;
    }

    /// <summary>
    /// Pays for a continue after a defeat; on success the stage starts again with the same game
    /// key.
    /// </summary>
    public IEnumerator Process_AdventureContinue(NGameMode gameMode, WealthType wealthType)
    {
        // The game key and stage index tell the server which try to continue; without the stage
        // data they keep the packet's defaults.
        WebPacket.GameContinue sender = new WebPacket.GameContinue();
        sender.SendPacket.gameMode = gameMode;
        sender.SendPacket.wealthType = wealthType;
        if (NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData != null)
        {
            sender.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;
            if (NStageInstance.sm_Instance.TryGameData.TryStageData != null)
            {
                // The stage index is converted with NUtil.IntToUint because this packet's field is
                // unsigned.
                sender.SendPacket.stage_index = NUtil.IntToUint(NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
            }
        }

        sender.Send(delegate ()
        {
            WebPacket.GameContinue.Response response = sender.RecvPacket;
            if (NUserInstance.sm_Instance != null)
            {
                // Both currencies are replaced from the reply, whichever one the wealthType paid
                // with.
                NUserInstance.sm_Instance.Ruby = response.ruby;
                NUserInstance.sm_Instance.Diamond = response.diamond;
            }

            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            if (NPanelGameOver.sm_Instance)
            {
                // The game-over panel is restored before the game state is set back to its
                // beginning.
                NPanelGameOver.sm_Instance.RecoverScreen();
            }

            // 같은 게임키로 스테이지를 다시 시작한다
            if (NGameManager.sm_GameManager != null)
            {
                NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameBegin);
            }
        }, null);

        yield return null;
    }
}
