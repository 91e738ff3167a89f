/*
 * Reacts to server error codes by showing localized message boxes and routing the player to
 * another scene. It also provides the scene-change helpers that those boxes call back by name,
 * queues CoSendOperation objects that are advanced one at a time, and times heartbeats. The
 * remaining coroutines send achievement, collection and adventure requests, and on success refresh
 * whichever GUI singletons are currently open. SessoinKey is shared state: several error cases and
 * GoToLogo empty it, and an empty key stops heartbeats. m_SendOpers is a static list filled by
 * CoSend and drained by UpdateCoSend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class NSession : MonoBehaviour
{
    /// <summary>
    /// Chooses one reaction per WebResultCode. Callbacks are passed as a target object plus a
    /// method name string, so names like "GoToLogo" must match public methods of this class, and
    /// the compiler will not catch a rename. Any code not listed falls to default, which shows the
    /// server's own err text.
    /// </summary>
    public void OnNotify_SendPacketError(WebResultCode resultCode, string err)
    {
        switch (resultCode)
        {
            // Treats this error as meaning the birthday reward is already taken, and records that
            // on the user instance if one exists.
            case WebResultCode.ERROR_BIRTHDAY_REWARD:
                if(NUserInstance.sm_Instance)
                {
                    NUserInstance.sm_Instance.m_IsGetBirthdayReward = true;
                }
                break;
            // Undoes the local season-join state and clears the PvpRegist dirty flag, so the
            // failed registration is not kept as pending.
            case WebResultCode.ERROR_PVP_START_SEASON_JOIN:
                if(NChallengeInven.sm_Instance != null)
                {
                    NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonJoin = false;
                    NChallengeInven.sm_Instance.ClearDirtyFlag(NChallengeInven.NChallengeFlag.PvpRegist);
                }
                break;
            case WebResultCode.ERROR_SESSION_KEY_FAIL:

                // Past the title stage the player is sent back to the logo scene to log in again.
                // At or before the title, the message box closes the application instead.
                if (m_SceneStage > NSceneStage.SceneStage_Title)                
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SESSION_KEY_FAIL"), this, "GoToLogo");                
                else
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SESSION_KEY_FAIL"), NApplication.sm_Instance, "ApplicationQuit");
                }
                // Emptying the key also stops UpdateHeartBeat, which returns early on an empty
                // key. This happens at once, before the player confirms the box.
                SessoinKey = string.Empty;
                break;
            // Same handling as ERROR_SESSION_KEY_FAIL, only with its own localized message.
            case WebResultCode.ERROR_SESSION_KEY_FAIL2:

                if (m_SceneStage > NSceneStage.SceneStage_Title)
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SESSION_KEY_FAIL2"), this, "GoToLogo");
                else
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SESSION_KEY_FAIL2"), NApplication.sm_Instance, "ApplicationQuit");
                }
                SessoinKey = string.Empty;
                break;
            // These codes end with break and get no reaction here: no box is shown and they do not
            // reach the default lobby return.
            case WebResultCode.ERROR_LEAVE_ACCOUNT:
            case WebResultCode.ERROR_ACCOUNT_LINK_ALREADY_OTHER:
                break;
            case WebResultCode.ERROR_SHOP_OVERLAP_RECEIPT:
            case WebResultCode.ERROR_SHOP_NOT_RECEIVE_ONESDK_PAY_NOTIFY:
            case WebResultCode.ERROR_SHOP_CONSUME_PRODUCT:
                break;
            case WebResultCode.ERROR_ATTENDENCE_IS_NONE:
                break;
            // Shows the server's err text in a yes/no box; yes opens the item inventory scene, and
            // no has a null delegate, so it only closes the box.
            case WebResultCode.ERROR_NOT_ENOUGH_ITEM_INVENTORY:
                NMessageBoxYesNo.OpenMessageBoxYesNo(err, new NEventDelegate(this, "GoToItemInven"), null);
                break;
            case WebResultCode.ERROR_NOT_ENOUGH_CARD_INVENTORY:
                NMessageBoxYesNo.OpenMessageBoxYesNo(err, new NEventDelegate(this, "GoToCardInven"), null);
                break;
            // The request could not be built, so a generic failure message is shown with no
            // callback attached.
            case WebResultCode.PacketBuildException:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_System_Failed_Req_Packet"), null, string.Empty);
                break;
            // All eight codes are handled as an expired session: the expiry message is shown, and
            // confirming it runs GoToLogo for a full reset.
            case WebResultCode.ERROR_REDIS_UPDATE:
            case WebResultCode.ERROR_REDIS_UPDATE_USER_INFO:
            case WebResultCode.ERROR_REDIS_UPDATE_SESSION_INFO:
            case WebResultCode.ERROR_SESSION_KEY_EXPIRE:
            case WebResultCode.RET_COMMAND_RELOGIN:
            case WebResultCode.ERROR_ENHANCE_INVALID_CARD:
            case WebResultCode.ERROR_ENHANCE_MATERIAL_CARD_SEQ_NONE:
            case WebResultCode.ERROR_ITEM_ENHANCE_POINT_DB_BASE_ITEM:
                // The key is cleared here as well as in GoToLogo, so heartbeats stop even while
                // the box is still waiting for confirmation.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SESSION_KEY_EXPIRE"), this, "GoToLogo");
                
                SessoinKey = string.Empty;
                break;
            // Unlike the session cases, SessoinKey is not cleared here; it is emptied only when
            // the player confirms and GoToLogo runs.
            case WebResultCode.ERROR_CLIENT_VERSION:
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_CLIENT_VERSION"), this, "GoToLogo");
                break;
            case WebResultCode.ERROR_BUNDLE_VERSION:
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_BUNDLE_VERSION"), this, "GoToLogo");
                break;
            // Four guild create/join conflicts share one message, and confirming it re-requests
            // the player's guild info.
            case WebResultCode.ERROR_GUILD_CREATE_GUILD_SEQ:
            case WebResultCode.ERROR_GUILD_CREATE_ALREADY_GUILD:
            case WebResultCode.ERROR_GUILD_JOIN_PUBLIC_GUILD_SEQ_NOT_ZERO:
            case WebResultCode.ERROR_GUILD_JOIN_REQ_ALREADY_GUILD_SEQ:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_JOIN_REQ_ALREADY_GUILD_SEQ"), this, "UpdateGuildMyInfo");
                break;
            case WebResultCode.ERROR_GUILD_SEQ:
            case WebResultCode.ERROR_GUILD_INFO_EDIT_GUILD_SEQ:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_SEQ"), this, "UpdateGuildMyInfo");
                break;
            // A duplicate guild name only shows a transient notice, with no refresh and no scene
            // change.
            case WebResultCode.ERROR_GUILD_CREATE_DUPLICATE_GUILD_NAME:
                NNotice.OpenNotice(NUtil.Localize("ERROR_GUILD_CREATE_DUPLICATE_GUILD_NAME"));
                break;
            case WebResultCode.ERROR_GUILD_TARGET_NOT_MEMBER:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_TARGET_NOT_MEMBER"), this, "UpdateGuildMyInfo");
                break;
            // The box has no callback, so the platform login is cleared and the title login button
            // refreshed straight away, while the box is still open.
            case WebResultCode.ERROR_PLATFORM_ACCESS_TOKEN:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_PLATFORM_ACCESS_TOKEN"), null, string.Empty);
                if (NPlatformLoginManager.sm_Instance != null)
                {
                    NPlatformLoginManager.sm_Instance.Clear();
                }

                if (NSceneTitleRootGui.sm_Instance != null)
                {
                    NSceneTitleRootGui.sm_Instance.UpdateAuthLoginBtn();
                }
                break;
            // No message is shown; the guild war info is requested again so the client picks up
            // the current war state.
            case WebResultCode.ERROR_GUILD_WAR_GAME_STATE:
                if (NGuildInven.sm_Instance)
                {
                    NGuildInven.sm_Instance.Request_GuildWarInfo();
                }
                break;
            case WebResultCode.ERROR_PVP_INFO_SEASON_ID:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_PVP_INFO_SEASON_ID"), null, string.Empty);
                break;
            case WebResultCode.ERROR_GUILD_JOIN_REQ_ACCEPT_USER_CANCEL:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_JOIN_REQ_ACCEPT_USER_CANCEL"), this, "UpdateGuildJoinReqRecvList");
                break;
            // Starts the invade info coroutine on the static session instance, not on this object.
            case WebResultCode.ERROR_INVADE_ATTACKED:
                if(sm_Session)
                {
                    sm_Session.StartCoroutine(sm_Session.Process_InvadeInfo());
                }
                break;
            // The message needs the revenge target's nickname; when no revenge record exists,
            // nothing is shown at all.
            case WebResultCode.ERROR_INVADE_TARGET_SEASON_NOT_JOIN:
                if(NInvadeInven.sm_Instance != null && NInvadeInven.sm_Instance.NetRevenge != null)
                {
                    NetInvadeHistory data = NInvadeInven.sm_Instance.NetRevenge;
                    string szMsg = string.Format(NUtil.Localize("ERROR_INVADE_TARGET_SEASON_NOT_JOIN"), data.target_nick_name);
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), szMsg, this, "ToLobbyInGameError");
                }
                break;
            // Confirming runs ToLobbyInGameError, which returns to the lobby only during gameplay;
            // in other scenes the box just closes.
            default:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), err, this, "ToLobbyInGameError");
                break;
        }

    }

    /// <summary>
    /// Does nothing outside SceneStage_Game or when no game manager exists, so it is safe as a
    /// generic confirm callback.
    /// </summary>
    public void ToLobbyInGameError()
    {
        if (m_SceneStage == NSceneStage.SceneStage_Game && NGameManager.sm_GameManager)
            NGameManager.sm_GameManager.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
    }

    /// <summary>
    /// Sets the target stage first, because LoadToSceneStage takes no stage argument.
    /// </summary>
    public void GotoTitle()
    {
        ToSceneStage = NSceneStage.SceneStage_Title;
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
    }

    /// <summary>
    /// With waitTime 1.5 it waits 1.5 seconds of Unity scaled time before loading. With 0 or a
    /// negative value it skips the wait, so the load runs as soon as the coroutine starts.
    /// </summary>
    public IEnumerator GotoTitleCo(float waitTime)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        ToSceneStage = NSceneStage.SceneStage_Title;
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }

        // The final yield only holds the coroutine open for one more frame after the load call.
        yield return null;
    }

    /// <summary>
    /// Fully resets the session before loading the logo scene: it asks the logo manager to clear
    /// everything, empties the key, marks it expired, resets the channel to 0 and calls Clear().
    /// </summary>
    public void GoToLogo()
    {
        NLogoManager.sm_ClearAll = true;
        SessoinKey = string.Empty;
        m_bSessionKeyExpire = true;
        SelectChannel = 0;
        Clear();
        ToSceneStage = NSceneStage.SceneStage_Logo;
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
    }

    /// <summary>
    /// Uses ChangeSceneNotify rather than LoadToSceneStage and keeps all session state intact.
    /// </summary>
    public void GoToItemInven()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Item);
        }
    }

    public void GoToCardInven()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Hero);
        }
    }

    /// <summary>
    /// Unlike GoToLogo, it only changes the scene after the optional delay; the session key,
    /// channel and other state are left as they are.
    /// </summary>
    public IEnumerator GoToLogoCo(float waitTime)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        ToSceneStage = NSceneStage.SceneStage_Logo;
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }

        yield return null;
    }

    /// <summary>
    /// Passes true to the guild info request; it is used as the confirm callback of several guild
    /// error boxes.
    /// </summary>
    public void UpdateGuildMyInfo()
    {
        if (NGuildInven.sm_Instance != null)
        {
            NGuildInven.sm_Instance.Request_GuildMyInfoUpdate(true);
        }
    }

    /// <summary>
    /// Marks the received join-request list dirty before requesting it again, so the new response
    /// replaces the stale list.
    /// </summary>
    public void UpdateGuildJoinReqRecvList()
    {
        if (NGuildInven.sm_Instance != null)
        {
            NGuildInven.sm_Instance.m_Dirty_GuildJoinReqRecvList = true;
            NGuildInven.sm_Instance.Request_GuildJoinReqRecvList();
        }
    }
    /// <summary>
    /// Shows the notice after an optional delay in seconds; with 0 or less it is shown as soon as
    /// the coroutine starts.
    /// </summary>
    public IEnumerator OpenNoticeCo(string txNotice, float waitTime)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        NNotice.OpenNotice(txNotice);

        yield return null;
    }

    /// <summary>
    /// Same timing as OpenNoticeCo, but it opens the reward notice style.
    /// </summary>
    public IEnumerator OpenRewardNoticeCo(string txNotice, float waitTime)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        NRewardNotice.OpenNotice(txNotice);

        yield return null;
    }

    /// <summary>
    /// True while any send operation is still queued, including null entries.
    /// </summary>
    public static bool IsWait2S
    {
        get
        {
            return m_SendOpers.Count > 0;
        }
    }

    /// <summary>
    /// Drops every queued operation, including one that UpdateCoSend is partway through.
    /// </summary>
    public void ClearPacket()
    {
        if (m_SendOpers != null)
            m_SendOpers.Clear();
    }

    /// <summary>
    /// Static entry point. It is ignored when no session instance exists, logs and ignores a null
    /// operation, and otherwise appends the operation so it runs after everything already queued.
    /// </summary>
    public static void CoSend(CoSendOperation oper)
    {
        if (sm_Session == null)
            return;

        if (oper == null)
        {
            Debug.LogError("oper is null");
            return;
        }

        m_SendOpers.Add(oper);
    }

    /// <summary>
    /// Advances only the first non-null operation on each call, which keeps sends strictly in queue
    /// order.
    /// </summary>
    public void UpdateCoSend()
    {
        if (m_SendOpers.Count <= 0)
            return;

        int nCoSendedIndex = -1;
        // The break after the first non-null entry means later entries wait their turn. Null
        // entries are skipped but are never removed.
        for (int i = 0; i < m_SendOpers.Count; i++)
        {
            if (m_SendOpers[i] == null)
                continue;
            // An operation stays at the head until UpdatePacket returns true. Even then it is
            // removed only if it reports force-remove or done; otherwise it is updated again on
            // the next call.
            if (m_SendOpers[i].UpdatePacket())
            {
                nCoSendedIndex = i;
            }
            break;
        }
        if (nCoSendedIndex < 0)
            return;

        if (nCoSendedIndex < m_SendOpers.Count && m_SendOpers[nCoSendedIndex] != null)
        {
            // For example, with the queue [null, A, B], index 0 is skipped and A is updated. If A
            // returns true and IsDone, it is removed, leaving [null, B], and B is advanced on the
            // next call.
            if (m_SendOpers[nCoSendedIndex].IsForceRemove())
            {
                m_SendOpers.RemoveAt(nCoSendedIndex);
            }
            else if (m_SendOpers[nCoSendedIndex].IsDone())
            {
                m_SendOpers.RemoveAt(nCoSendedIndex);
            }
        }

    }

    /// <summary>
    /// Sends nothing without a session key, so every path that empties SessoinKey also silences
    /// heartbeats.
    /// </summary>
    private void UpdateHeartBeat()
    {
        if (string.IsNullOrEmpty(SessoinKey))
            return;

        // Uses local DateTime.Now and a strict greater-than, so an elapsed time exactly equal to
        // HEAR_BEAT_TIME does not fire yet.
        if ((DateTime.Now - m_LastHeartBeatTime).TotalSeconds > NConstantsCS.CommunicationContract.HEAR_BEAT_TIME)
        {
            // The timestamp is reset before the request starts, so a slow response cannot trigger
            // a new heartbeat every frame.
            m_LastHeartBeatTime = DateTime.Now;

            if (sm_Session)
                sm_Session.StartCoroutine(sm_Session.Process_HeartBeat());
        }        
    }

    /// <summary>
    /// Resets the heartbeat timer, which pushes the next automatic heartbeat a full interval later.
    /// </summary>
    public void HeatBeat()
    {
        m_LastHeartBeatTime = DateTime.Now;
    }

    /// <summary>
    /// The coroutine yields one frame after Send; all result handling lives in the callbacks.
    /// </summary>
    protected IEnumerator Process_HeartBeat()
    {
        WebPacket.HeartBeat sender = new WebPacket.HeartBeat();
        // This request is sent with IsScreenCover set to false.
        sender.IsScreenCover = false;
        sender.Send(delegate ()
        {
            WebPacket.HeartBeat.Response info = sender.RecvPacket;

            // On success it records when the reply arrived and updates the client's server time.
            // The failure callback is empty, so a failed heartbeat is silently ignored.
            m_RecvHeartBeatTime = DateTime.Now;
            SetServerTime(info.server_time);
        },
        delegate ()
        {
        });
        yield return null;
    }

    /// <summary>
    /// Refreshes every open achievement-related GUI after the list arrives; the response variable
    /// is not used further.
    /// </summary>
    public IEnumerator Process_AchieveList(bool bForeTuto = false)
    {
        WebPacket.AchievementList sender = new WebPacket.AchievementList();
        sender.Send(delegate ()
        {
            WebPacket.AchievementList.Response info = sender.RecvPacket;
            if (NAchieveDlgGui.sm_Instance != null)
                NAchieveDlgGui.sm_Instance.UpdateGui();
            if (NAdventureSchoolDlgGui.sm_Instance != null)
                NAdventureSchoolDlgGui.sm_Instance.UpdateGuiByAchieveList();
            if (NAdventureSchoolPopup.sm_Instance != null)
                NAdventureSchoolPopup.sm_Instance.UpdateGui();
            if (NAchievePopup.sm_Instance != null)
                NAchievePopup.sm_Instance.UpdateGui();
            if (NSceneLobbyRootGui.sm_Instance != null)
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            // Only when bForeTuto is true is the lobby re-initialized after the list arrives.
            if (bForeTuto && NRtLobbyManager.sm_RtInstance != null)
            {
                NRtLobbyManager.sm_RtInstance.InitLobby();
            }

            // Runs on every successful response, whichever GUIs are open.
            NLobbyNotifyManagerGui.PushPopup();
            if (NEventDlg.sm_Instance != null)
                NEventDlg.sm_Instance.UpdateGui();
        },
        null
        );
        yield return null;
    }

    /// <summary>
    /// Claims an achievement reward, then either jumps to a lottery scene for a card or
    /// lottery-type item, or shows a result dialog or post notice. After that it refreshes the open
    /// GUIs.
    /// </summary>
    public IEnumerator Process_TakeAchievementReward(uint[] takes, bool isExceeding)
    {
        if (takes == null)
        {
            yield break;
        }
        WebPacket.TakeAchievementReward sender = new WebPacket.TakeAchievementReward();

        // Keeps only the first id, so one achievement is claimed per request. takes must hold at
        // least one element, because only null is screened above.
        takes = new uint[] { takes[0] };
        sender.SendPacket.achievementIndex = takes[0];

        sender.Send(delegate ()
        {
            WebPacket.TakeAchievementReward.Response info = sender.RecvPacket;
            
            if (NAchieveInven.sm_Instance != null)
                NAchieveInven.sm_Instance.Dirty_Reward = true;

            // Becomes true when the claimed achievement's data says its reward is delivered by
            // post. Data missing from NDataManager counts as not post.
            bool send_post = false;
            if (NDataManager.sm_Instance != null)
            {
                for (int i = 0; i < takes.Length; ++i)
                {
                    NAchieveData achieve_data = NDataManager.sm_Instance.FindAchieveDataMap((int)takes[i]);
                    if (achieve_data == null)
                        continue;
                    if (achieve_data.m_RewardWay != NAchieveRewardWay.Post)
                        continue;
                    send_post = true;
                    break;
                }
            }

            // Package rewards are applied to the user before any scene change, so inventories
            // already hold the new card or item.
            bool exist_feedbacks = (info.packages) != null && 0 < info.packages.Count;
            if (exist_feedbacks)
            {
                NUserInstance.ApplyRewardDatas(info.packages.ToArray());
                // Only the first card-inventory reward is checked. If its card is found, it is
                // queued for the shop lottery scene.
                NetRewardData reward_data = info.packages.Find(s => s.RewardReposit == NRewardReposit.CardInven);
                if (reward_data != null)
                {
                    NCardInstance card = null;
                    if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                        card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(reward_data.RewardGuid);
                    if(card != null && NShopInven.sm_Instance != null)
                    {
                        NShopInven.sm_Instance.m_TryShopCards.Add(card);
                        // The origin is chosen by which dialog is open, in priority order:
                        // adventure school, then bingo, then achievement. If none are open,
                        // LotteryFrom is left unchanged.
                        if(NAdventureSchoolDlgGui.sm_Instance != null)
                            NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.AdvSchool;
                        else if (NEventBingGoDlg.sm_Instance != null)
                            NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.Binggo;
                        else if (NAchieveDlgGui.sm_Instance != null)
                            NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.Achievement;

                        if (NManagerBase.sm_BaseInstance != null)
                        {
                            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lottery);
                            // Returning here skips the result dialog, the post flags and all the
                            // GUI refreshes below. If no manager exists, it falls through to the
                            // item check instead.
                            return;
                        }
                    }
                }
                // Handles the first item-inventory reward the same way. The item is looked up by
                // the string form of its guid.
                reward_data = info.packages.Find(s => s.RewardReposit == NRewardReposit.ItemInven);
                if (reward_data != null)
                {
                    NItemInstance item = null;
                    if (NItemInven.sm_Instance != null)
                        item = NItemInven.sm_Instance.FindItemInst(reward_data.RewardGuid.ToString());
                    if(item != null)
                    {
                        // Only equipment slots and the lottery item types listed here lead to the
                        // item lottery scene; any other item falls through to the result dialog.
                        if(item.GetItemType() == NItemType.Weapon || item.GetItemType() == NItemType.Armor || item.GetItemType() == NItemType.Gloves ||
                           item.GetItemType() == NItemType.Shose || item.GetItemType() == NItemType.Ring || item.GetItemType() == NItemType.Necklace ||
                           item.GetItemType() == NItemType.HighCardLottery || item.GetItemType() == NItemType.HighItemLottery || item.GetItemType() == NItemType.NorCardLottery ||
                           item.GetItemType() == NItemType.NorItemLottery || item.GetItemType() == NItemType.ChoiceItemLottery || item.GetItemType() == NItemType.ChoiceCardLottery ||
                           item.GetItemType() == NItemType.PeriodChoiceCardLottery || item.GetItemType() == NItemType.PeriodChoiceItemLottery || item.GetItemType() == NItemType.PeriodCardLottery || item.GetItemType() == NItemType.PeriodItemLottery ||
                            item.GetItemType() == NItemType.AttendChoiceCardLottery)
                        {
                            if (NShopInven.sm_Instance != null)
                            {
                                NShopInven.sm_Instance.m_TryShopItems.Add(item);
                                if (NAdventureSchoolDlgGui.sm_Instance != null)
                                    NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.AdvSchool;
                                else if (NEventBingGoDlg.sm_Instance != null)
                                    NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.Binggo;
                                else if (NAchieveDlgGui.sm_Instance != null)
                                    NShopInven.sm_Instance.LotteryFrom = NShopInven.InLotteryForm.Achievement;

                                if (NManagerBase.sm_BaseInstance != null)
                                {
                                    NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_ItemLottery);
                                    return;
                                }
                            }
                        }
                    }
                }

                // While the shop package scene is open, only a notice is shown instead of the
                // result dialog.
                if (NSceneShopPackageRootGui.sm_Instance != null)
                {
                    NNotice.OpenNotice(NUtil.Localize("Message_Achievement_Send_Post"));
                }
                else if (info.packages != null && info.packages.Count > 0)
                {
                    NAchieveRewardResultDlg dlg = null;

                    if (NManagerBase.sm_BaseInstance != null)
                    {
                        // Pushes the result dialog prefab and fetches its component. If the push
                        // or the lookup fails, no dialog is updated.
                        GameObject parent = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchieveRewardResultDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                        if (parent != null)
                        {
                            dlg = parent.GetComponent<NAchieveRewardResultDlg>();
                        }
                    }

                    if (dlg != null)
                    {
                        // The message is set from isExceeding and send_post before the package
                        // list is filled in.
                        dlg.UpdateMessage(isExceeding, send_post);
                        dlg.UpdateGui(info.packages);
                    }
                }
            }
            else if (send_post)
            {
                // When there are no packages but the reward went to the post box, a plain message
                // box tells the player.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Achievement_Send_Post"), null, string.Empty);
            }

            // Marks the post box for reloading and flags new mail from the server.
            if (send_post && NPostInven.sm_Instance != null)
            {
                NPostInven.sm_Instance.PostDirty = true;
                if (NPostInven.sm_Instance != null)
                    NPostInven.sm_Instance.NewPostFromServer = true;
            }

            // The refreshes receive the one-element takes array built above.
            if (NAchieveDlgGui.sm_Instance != null)
                NAchieveDlgGui.sm_Instance.UpdateGui(takes);
            if (NAdventureSchoolDlgGui.sm_Instance != null)
                NAdventureSchoolDlgGui.sm_Instance.UpdateGui(takes);
            if (NAdventureSchoolPopup.sm_Instance != null)
                NAdventureSchoolPopup.sm_Instance.UpdateGui();
            if (NAchievePopup.sm_Instance != null)
                NAchievePopup.sm_Instance.UpdateGui(takes);
            if (NPanelTopMenu.sm_Instance != null)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

            if (NSceneLobbyRootGui.sm_Instance != null)
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
            if (NSceneShopPackageRootGui.sm_Instance != null)
                NSceneShopPackageRootGui.sm_Instance.UpdatePage();
            if (NPackage7DayRubyDlg.sm_Instance != null)
                NPackage7DayRubyDlg.sm_Instance.UpdatePage();
            if (NEventDlg.sm_Instance != null)
                NEventDlg.sm_Instance.UpdateGui();
            if (NEventBingGoDlg.sm_Instance != null)
                NEventBingGoDlg.sm_Instance.UpdateBinggos();
        },
        delegate ()
        {
            // On failure the same reward dirty flag is set as on success.
            if (NAchieveInven.sm_Instance != null)
                NAchieveInven.sm_Instance.Dirty_Reward = true;
        });
        yield return null;
    }

    public IEnumerator Process_AchievementForceComplete(uint id)
    {
        // An id of 0 is ignored, and no request is sent.
        if (id == 0)
        {
            yield break;
        }

        WebPacket.AchievementForceComplete sender = new WebPacket.AchievementForceComplete();
        sender.SendPacket.achievementId = id;
        // Nothing is done with the response, and failures are not handled here.
        sender.Send(delegate ()
        {
        },
        null);
        yield return null;
    }

    public IEnumerator Process_CollectionInfo()
    {
        WebPacket.CollectionInfo sender = new WebPacket.CollectionInfo();
        sender.Send(delegate ()
        {
            WebPacket.CollectionInfo.Response info = sender.RecvPacket;

            if (NCollectionInven.sm_Instance != null)
            {
                // Replaces the taken list with the server's list, and only then recomputes the
                // new-collection state.
                NCollectionInven.sm_Instance.m_TakeList = info.collectionSeqList;
                NCollectionInven.sm_Instance.UpdateNewCollection();
            }

            if (NCollectionDlg.sm_Instance != null)
                NCollectionDlg.sm_Instance.UpdateGui();
            if (NSceneLobbyRootGui.sm_Instance)
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();

            if (NBookChoiceDlg.sm_Instance != null)
                NBookChoiceDlg.sm_Instance.UpdateGui();
        },
        null);
        yield return null;
    }

    public IEnumerator Process_CollectionClear(uint key, NCollect ct, NTroopsNo troop_num)
    {
        WebPacket.CollectionClear sender = new WebPacket.CollectionClear();
        sender.SendPacket.collectType = ct;
        sender.SendPacket.collectionSeq = key;
        sender.SendPacket.troopNum = troop_num;
        // Sends the collection type, sequence and troop number; everything below runs only on
        // success.
        sender.Send(delegate ()
        {
            if (NCollectionInven.sm_Instance != null)
            {
                NCollectionInven.sm_Instance.RecvCollectionClear(key);
                NCollectionInven.sm_Instance.UpdateNewCollection();
            }

            if (NSceneLobbyRootGui.sm_Instance)
                NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();

            if (NBookChoiceDlg.sm_Instance != null)
                NBookChoiceDlg.sm_Instance.UpdateGui();

            if (NCollectionDlg.sm_Instance != null)
                NCollectionDlg.sm_Instance.UpdateGui_Datakey(Convert.ToInt32(key));

            // The reward goes to the post box, so the player is told, and the post box is flagged
            // for reloading.
            NNotice.OpenNotice(NUtil.Localize("Tag_Collection_Reward_SendPost"));
            if (NPostInven.sm_Instance != null)
            {
                NPostInven.sm_Instance.PostDirty = true;
                if (NPostInven.sm_Instance != null)
                    NPostInven.sm_Instance.NewPostFromServer = true;
            }
        },
        null);
        yield return null;
    }

    //부대 데스 업적
    public IEnumerator Process_TroopDeathAchievement()
    {
        // Reports a troop death for the last difficulty played. NUserInstance.sm_Instance is
        // dereferenced without a null check, so it must exist.
        WebPacket.AchievementUpdate sender = new WebPacket.AchievementUpdate();
        sender.SendPacket.type = NAchieveDetailType.Troop_Death;
        sender.SendPacket.diff = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
        sender.Send(delegate ()
        {
            // The response is read but not used.
            WebPacket.AchievementUpdate.Response info = sender.RecvPacket;
        },
        null
        );
 
        yield return null;
    }

    //전투 보상
    public IEnumerator Process_AdventureRewards()
    {
        WebPacket.AdventureRewards sender = new WebPacket.AdventureRewards();
        // Success does nothing and the failure callback is null, so only the server side acts on
        // this request.
        sender.Send(delegate ()
        {
        },
        null);

        yield return null;
    }

    //챕터 별 보상
    public IEnumerator Process_AdventureStarReward(int chapter, NLevelOfDifficulty difficulty, int rewardIndex, NItemData rewardItemData)
    {
        WebPacket.AdventureStarReward sender = new WebPacket.AdventureStarReward();
        // In the default unchecked context, rewardIndex 65536 becomes 0 when cast to UInt16, and a
        // negative chapter wraps to a large value when cast to UInt32.
        sender.SendPacket.chapter_index = (UInt32)chapter;
        sender.SendPacket.difficulty = difficulty;
        sender.SendPacket.star_reward_num = (UInt16)rewardIndex;
        sender.Send(delegate ()
        {
            WebPacket.AdventureStarReward.Response res = sender.RecvPacket;

            if (NAdventureInven.sm_Instance != null)
            {
                // The local star state is updated with the original int arguments, not the cast
                // values.
                NAdventureInven.sm_Instance.SetStarRewardState(chapter, difficulty, rewardIndex, true);
            }

            if (res.packages != null && res.packages.Count > 0)
            {
                // Only non-empty package lists are applied.
                NUserInstance.ApplyRewardDatas(res.packages.ToArray());
            }

            if (NPanelTopMenu.sm_Instance)
            {
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            }

            if (NSceneAdventureRootGui.sm_Instance != null)
            {
                NSceneAdventureRootGui.sm_Instance.UpdateClearStar();
            }

            // 받은 보상 아이템을 보여준다
            if (rewardItemData != null)
            {
                // The displayed item is built from the data passed in. Its count comes from the
                // first package only; with no packages, the count stays as the constructor set it.
                NItemInstance rewardItem = new NItemInstance(rewardItemData);
                if (res.packages != null && res.packages.Count > 0 && res.packages[0] != null)
                {
                    rewardItem.m_ItemCount = (int)res.packages[0].RewardCount;
                }
                NOkMessageBoxV3.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Reward"), rewardItem);
            }
        },
        null);

        yield return null;
    }
}
