/*
 * Drives one friend row in the friend screens. SetFriendInst copies a friend's icon, name and new
 * flag into the widgets and works out the one-day honor cooldown, while Update refreshes the
 * last-access text every frame. Most actions take two steps: an OnClick handler opens a
 * confirmation box that names a SendPacket method as a string, and that method starts the matching
 * server coroutine on the session object. Visit, Pvp and message actions instead start a visit
 * request or open other screens with this friend's data.
 */
using UnityEngine;
using System;

public class NFriendInfoBaseGui : MonoBehaviour
{
    /// <summary>
    /// Defaults to Max, and only Recommend changes how Update lays out the access-time text.
    /// </summary>
    public  FriendListType m_FriendType = FriendListType.Max;
    /// <summary>
    /// Set by SetFriendInst. Action handlers other than OnClick_Pvp check it and do nothing while
    /// it is null.
    /// </summary>
    public NFriendInstance m_FriendInstanace  = null;
    public UIButton m_btnSendHonor = null;
    public UISprite m_spDisHonorIcon = null;
    public UISprite m_spIcon   = null;
    public UILabel m_txtName   = null;
    public UILabel m_txtLastAccessTime = null;
    public UILabel m_txtLastCoinTime = null;
    public GameObject m_New = null;    // 신규 플래그

    /// <summary>
    /// Remembers the last new flag, so the one-argument SetFriendInst keeps it when the row is
    /// refreshed.
    /// </summary>
    protected bool m_IsNew = false;

    //---------------------------------------------------------------------------
    void Awake()
    {
       
    }
    //---------------------------------------------------------------------------
    void Start()
    {
    }
    //---------------------------------------------------------------------------
    void OnDestroy()
    {
    }
    //---------------------------------------------------------------------------
    public void SetFriendInst(NFriendInstance friendInst)
    {
        SetFriendInst(friendInst, m_IsNew);
    }
    //---------------------------------------------------------------------------
    public void SetFriendInst(NFriendInstance friendInst, bool isNew)
    {
        // Returns before touching any widget, which leaves the previous friend's data on screen.
        if(NSession.sm_Session == null || friendInst == null)
        {
            return;
        }

        // Server time is read once so that every check below uses the same moment.
        DateTime serverTime = NSession.sm_Session.GetServerTimeNow();

        m_FriendInstanace = friendInst;    
        if(m_spIcon)
        {
            // The icon changes only when card data exists for the leader index; otherwise the
            // previous sprite stays.
            NCardData cardData = NDataManager.sm_Instance.FindCardData(m_FriendInstanace.friend_leader);
            if(cardData != null)
            {
                m_spIcon.atlas = cardData.GetCardAtlas();
                m_spIcon.spriteName = cardData.GetCardSpriteName();
            }
        }

        m_IsNew = isNew;
        if (m_New)
        {
            m_New.SetActive(isNew);
        }

        if (m_txtName)
        {
            m_txtName.text = m_FriendInstanace.friend_name;
        }

        if(m_btnSendHonor != null)
        {
            // Sending is allowed one day after the last send. Example: a send made 6 h 30 min ago
            // leaves 17 h 30 min, which gives Days 0 and Hours 17, so the hour format shows 17 and
            // the button is disabled.
            DateTime readyTime = m_FriendInstanace.friend_send_coin_time;
            TimeSpan coolTime = new TimeSpan(1, 0, 0, 0); //하루
            readyTime += coolTime;

            TimeSpan timeSpan = readyTime - serverTime;  

            bool isSendReady = true;
            string remainTime = string.Empty;

            // A remaining span of zero or less counts as ready. With under a minute left, Days,
            // Hours and Minutes are all 0, so the button stays disabled but the countdown text is
            // empty.
            if (timeSpan.TotalSeconds > 0 )
            {
                isSendReady = false;
                if (timeSpan.Days > 0)
                {
                    remainTime = string.Format(NUtil.Localize("Time_Value_Day"), timeSpan.Days);
                }
                else if (timeSpan.Hours > 0)
                {
                    remainTime = string.Format(NUtil.Localize("Time_Value_Hour"), timeSpan.Hours);
                }
                else if (timeSpan.Minutes > 0)
                {
                    remainTime = string.Format(NUtil.Localize("Time_Value_Minute"), timeSpan.Minutes);
                }
            }

            // The disabled icon and countdown label are shown only while the button is disabled.
            m_btnSendHonor.isEnabled = isSendReady;
            if(m_spDisHonorIcon != null)
            {
                m_spDisHonorIcon.gameObject.SetActive(!isSendReady);
            }

            if(m_txtLastCoinTime != null)
            {
                m_txtLastCoinTime.gameObject.SetActive(!isSendReady);
                m_txtLastCoinTime.text = remainTime;
            }
        }
    }
    //---------------------------------------------------------------------------
    void Update()
    {
        // Recomputed every frame so the elapsed time keeps advancing without another SetFriendInst
        // call. For Recommend rows the label and time are split by a newline; other rows join them
        // with a space.
        if (m_txtLastAccessTime)
        {
            DateTime serverTime = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
            TimeSpan ts = serverTime - m_FriendInstanace.friend_last_access_time;        
            if (m_FriendType == FriendListType.Recommend)
            {
                m_txtLastAccessTime.text = string.Format("{0}{1}", NUtil.Localize("Fomat_Friend_LastAccessTime"), "\n" + NUtil.GetTimeString(ts));
            }
            else
            {
                m_txtLastAccessTime.text = string.Format("{0} {1}", NUtil.Localize("Fomat_Friend_LastAccessTime"), NUtil.GetTimeString(ts));
            }
        }
    }
    //---------------------------------------------------------------------------
    public void SendPacket_FriendInviteSend()
    {
        // The coroutine runs on the session object, so it is not stopped if this row is destroyed
        // while waiting for the server.
        if(NSession.sm_Session != null && m_FriendInstanace != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendInviteSend(m_FriendInstanace.friend_id,string.Empty));
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_FriendInviteSend()
    {
        // Both limits are checked before confirmation is asked. When NFriendInven is missing, the
        // checks are skipped and the request can still be offered.
        if(NFriendInven.sm_Instance)
        {
            // Uses >=, so reaching the maximum already blocks another request. Each block shows an
            // OK box and returns before any confirmation opens.
            if(NFriendInven.sm_Instance.m_GameFriendDictionary.Count >= NConstantsCS.Friend.FriendMaxCount)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_FRIEND_MY_FRIEND_LIST_MAX"), null, string.Empty);
                return;
            }

            if(NFriendInven.sm_Instance.m_RequestSendFriendDictionary.Count >= NConstantsCS.Friend.RequestMaxCount)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_FRIEND_MY_REQUEST_SEND_LIST_MAX"), null, string.Empty);
                return;
            }
        }

        if(m_FriendInstanace != null)
        {
            string message = string.Format(NUtil.Localize("Message_Friend_RequestSend"), m_FriendInstanace.friend_name);
            // The box calls the method whose name is given as a string, so renaming
            // SendPacket_FriendInviteSend or any sibling SendPacket method requires changing these
            // strings too.
            NYNMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), message, this, "SendPacket_FriendInviteSend",null,string.Empty);
        }              
    }
    //---------------------------------------------------------------------------
    public void SendPacket_FriendInviteAccept()
    {
        // Accept, delete, reject and cancel follow the same pattern: the request runs only when
        // both a session and a friend exist, and only friend_id is passed.
        if( NSession.sm_Session != null && m_FriendInstanace != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendInviteAccept(m_FriendInstanace.friend_id));
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_FriendInviteAccept()
    {
        if(m_FriendInstanace != null)
        {
            string message = string.Format(NUtil.Localize("Message_Friend_InviteAccept"), m_FriendInstanace.friend_name);
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message, this, "SendPacket_FriendInviteAccept", null, string.Empty);
        }
    }
    //---------------------------------------------------------------------------
    public void SendPacket_FriendDelete()
    {
        if(NSession.sm_Session != null && m_FriendInstanace != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendDelete(m_FriendInstanace.friend_id));
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_FriendDelete()
    {
        if(m_FriendInstanace != null)
        {
            string message = string.Format(NUtil.Localize("Message_Friend_Delete"), m_FriendInstanace.friend_name);
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message, this, "SendPacket_FriendDelete", null, string.Empty);
        }
    }
    //---------------------------------------------------------------------------
    public void SendPacket_FriendInviteReject()
    {
        if (NSession.sm_Session != null && m_FriendInstanace != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendInviteReject(m_FriendInstanace.friend_id));
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_FriendInviteReject()
    {
        if (m_FriendInstanace != null)
        {
            string message = string.Format(NUtil.Localize("Message_Friend_InviteReject"), m_FriendInstanace.friend_name);
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message, this, "SendPacket_FriendInviteReject", null, string.Empty);
        }        
    }
    //---------------------------------------------------------------------------
    public void SendPacket_FriendInviteCancel()
    {
        if (NSession.sm_Session != null && m_FriendInstanace != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendInviteCancel(m_FriendInstanace.friend_id));
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_FriendInviteCancel()
    {
        if (m_FriendInstanace != null)
        {
            string message = string.Format(NUtil.Localize("Message_Friend_InviteCancel"), m_FriendInstanace.friend_name);
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message, this, "SendPacket_FriendInviteCancel", null, string.Empty);
        }   
    }
    //---------------------------------------------------------------------------
    public void SendPacket_FriendSendHonor()
    {
        if (NSession.sm_Session != null && m_FriendInstanace != null)
        {
            // Unlike the other SendPacket methods, this one opens a waiting popup before starting
            // its request; nothing here closes it.
            NPopupMessageBoxScreenCover.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true, false);
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendSendHonor(m_FriendInstanace.friend_id));
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_FriendSendHonor()
    {
        if (m_FriendInstanace != null && NUserInstance.sm_Instance != null )
        {
            // Compares the player's own Honor with the cap. Both branches confirm with the same
            // SendPacket_FriendSendHonor callback and differ only in the message shown.
            if (NUserInstance.sm_Instance.Honor < NConstantsCS.WealthDefine.HONOR_CNT_MAX)
            {
                string message = string.Format(NUtil.Localize("Message_Friend_SendHonor"), m_FriendInstanace.friend_name);
                NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message, this, "SendPacket_FriendSendHonor", null, string.Empty);
            }
            else 
            {
                // Formatted with no arguments, so a placeholder in the localized text would make
                // string.Format throw FormatException.
                string message = string.Format(NUtil.Localize("Message_Friend_SendHonorMax"));
                NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message, this, "SendPacket_FriendSendHonor", null, string.Empty);
            }
            
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_Visit()
    {
        if (m_FriendInstanace != null)
        {
            // Visiting is refused when the friend's name equals the player's nickname. The
            // comparison uses string.Compare, which is case-sensitive.
            if(string.Compare(NUserInstance.sm_Instance.m_NickName, m_FriendInstanace.friend_name) == 0)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_MYSELF"), null, string.Empty);
                return;        
            }
             
            if(NSession.sm_Session != null)
            {
                // friend_id is a string and is converted with NEncoder.StrToULong for the visit
                // request.
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_Visit(NEncoder.StrToULong(m_FriendInstanace.friend_id), m_FriendInstanace.friend_name,TroopType.Troop_Pvp));
            }
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_Pvp()
    {
        if (NVisitInven.sm_Instance != null)
        {
            // The chosen friend is stored and the ready screen's static title strings are set
            // before PushDialog, so they are in place when that dialog is created.
            NVisitInven.sm_Instance.PvpFriendInst = m_FriendInstanace;
        }

        NPanelGameReadyGui.sm_titleName = NUtil.Localize("Label_Challenge_Ready");
        NPanelGameReadyGui.sm_troopName = NUtil.Localize("Label_Challenge_Mode");

        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/raid/NPanelGameReadyGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }
    //---------------------------------------------------------------------------
    public void OnClick_SendMessge()
    {
        // Returns early because the post dialog needs this friend's id, name and leader.
        if (m_FriendInstanace == null)
            return;

        // Nothing further happens if PushDialog returns null or the object has no
        // NPostSendMessage.
        GameObject go = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostSendBoxPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        if (go != null)
        {
            NPostSendMessage postSendMessage = go.GetComponent<NPostSendMessage>();

            if (postSendMessage != null)
            {
                // Builds a NetFriendInfo from the instance fields, the reverse of
                // NFriendInstance.UpdateInstNet for the id, name and leader card; the leader index
                // is cast back to uint.
                NetFriendInfo netFriendInfo = new NetFriendInfo();
                netFriendInfo.user_seq = m_FriendInstanace.friend_id;
                netFriendInfo.nick_name = m_FriendInstanace.friend_name;
                netFriendInfo.master_card_index = (uint)m_FriendInstanace.friend_leader;

                postSendMessage.UpdateSetPost(netFriendInfo);
            }
        }
    }

}
