/*
 * Picks the recipient of a new post from three tabs: game friends (index 0), guild members (1) and
 * a nickname search (2). OnClick_TabChange takes a 1-based tab number, shows or hides that tab's
 * list according to its toggle's state, and then calls UpdateGuiFrame, which draws the list of the
 * last switched-on tab or asks the session for missing data. Start hides all three lists and
 * empties the recommended-friend dictionary that the search tab reads, so that tab shows its
 * warning until the dictionary holds entries again.
 */
using UnityEngine;

public class NPostSendSelect : NGuiBase
{
    public static NPostSendSelect sm_Instance = null;

    public UIToggle[] m_TogglePostSelect = null;

    /// <summary>
    /// 0-based index of the last tab whose toggle was on; switching a tab off leaves it unchanged.
    /// </summary>
    int m_SelectGroup = 0;
    public NFriendListBaseGui m_FriendList = null;
    public NFriendListBaseGui m_SearchList = null;
    public NGuildMemberFrameGui m_GuildMemberList = null;
    /// <summary>
    /// Each warning is shown in place of its list's content when the friend dictionary is empty,
    /// there is no guild, or no recommended friend is held.
    /// </summary>
    public GameObject m_WarningNoFriend = null;
    public GameObject m_WarningNoGuild = null;
    public GameObject m_WarningNoSearch = null;
    public UIInput m_InputSearch = null;

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // All lists start hidden; a list appears only once its tab's toggle is on.
        if (m_FriendList != null)
            m_FriendList.gameObject.SetActive(false);
        if (m_SearchList != null)
            m_SearchList.gameObject.SetActive(false);
        if (m_GuildMemberList != null)
            m_GuildMemberList.gameObject.SetActive(false);

        //추천 친구 리스트 비우기 
        if (NFriendInven.sm_Instance != null && NFriendInven.sm_Instance.m_RecommendFriendDictionary != null &&
            NFriendInven.sm_Instance.m_RecommendFriendDictionary.Count > 0)
        {
            // Clearing here makes the search tab start empty each time this window opens.
            NFriendInven.sm_Instance.m_RecommendFriendDictionary.Clear();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void OnClick_TabChange(int menuNo)
    {
        if (m_TogglePostSelect != null)
        {
            // clamp
            int selectIdx = Mathf.Clamp(menuNo - 1, 0, menuNo);
            // Numbers beyond the toggle array are ignored.
            if (selectIdx < m_TogglePostSelect.Length &&
                m_TogglePostSelect[selectIdx] != null)
            {
                // The toggle's value decides the action: on stores the index and shows that list,
                // off only hides it.
                if (m_TogglePostSelect[selectIdx].value == true)
                {
                    m_SelectGroup = selectIdx;
                    switch (selectIdx)
                    {
                        case 0:
                            {
                                if (m_FriendList != null)
                                    m_FriendList.gameObject.SetActive(true);
                                // The friend list is refreshed through Refresh_SendPacket each
                                // time its tab is switched on.
                                if (m_FriendList != null)
                                    m_FriendList.Refresh_SendPacket();
                                break;
                            }
                        case 1:
                            {
                                if (m_GuildMemberList != null)
                                {
                                    m_GuildMemberList.gameObject.SetActive(true);

                                    // With a guild but no loaded guild instance, guild info is
                                    // requested; UpdateGuiFrame then draws nothing for this tab
                                    // until that instance exists.
                                    if (NGuildInven.sm_Instance.ExistGuild)
                                    {
                                        if (m_WarningNoGuild != null)
                                            m_WarningNoGuild.SetActive(false);
                                        if (NGuildInven.sm_Instance.MyGuildInst != null)
                                        {
                                            if (m_GuildMemberList != null)
                                            {
                                                m_GuildMemberList.UpdateGuildMemberFrameGui();
                                            }
                                        }
                                        else
                                        {
                                            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildInfo(NGuildInven.sm_Instance.GuildSeq, false));
                                        }
                                    }
                                    else
                                    {
                                        if (m_WarningNoGuild != null)
                                            m_WarningNoGuild.SetActive(true);
                                    }
                                }

                                break;
                            }
                        case 2:
                            {
                                if (m_SearchList != null)
                                {
                                    m_SearchList.gameObject.SetActive(true);
                                }

                                // The search warning depends only on whether any recommended
                                // friend is held, not on the search text.
                                if (NFriendInven.sm_Instance != null && NFriendInven.sm_Instance.m_RecommendFriendDictionary != null &&
                                    NFriendInven.sm_Instance.m_RecommendFriendDictionary.Count > 0)
                                {
                                    if (m_WarningNoSearch != null)
                                        m_WarningNoSearch.SetActive(false);
                                }
                                else
                                {
                                    if (m_WarningNoSearch != null)
                                        m_WarningNoSearch.SetActive(true);
                                }

                                break;
                            }
                        // Reached only when the toggle array has more than three entries; such
                        // tabs use the friend list.
                        default:
                            {
                                if (m_FriendList !=null )
                                    m_FriendList.gameObject.SetActive(true);
                                if (m_FriendList != null)
                                    m_FriendList.Refresh_SendPacket();
                                break;
                            }
                    }
                }
                else
                {
                    switch (selectIdx)
                    {
                        case 0:
                            {
                                if (m_FriendList != null)
                                    m_FriendList.gameObject.SetActive(false);
                                break;
                            }
                        case 1:
                            {
                                if (m_GuildMemberList != null)
                                    m_GuildMemberList.gameObject.SetActive(false);
                                break;
                            }
                        case 2:
                            {
                                if (m_SearchList != null)
                                    m_SearchList.gameObject.SetActive(false);
                                break;
                            }
                        default:
                            {
                                if (m_FriendList != null)
                                    m_FriendList.gameObject.SetActive(false);
                                break;
                            }
                    }
                }

                // Runs after both on and off, so switching a tab off redraws whichever tab
                // m_SelectGroup still names.
                UpdateGuiFrame();
            }
        }
    }

    public void UpdateGuiFrame()
    {
        switch (m_SelectGroup)
        {
            case 0:
                {
                    if (m_FriendList != null)
                    {
                        // With no game friends the warning replaces the list and UpdateGui is not
                        // called.
                        if (NFriendInven.sm_Instance != null && NFriendInven.sm_Instance.m_GameFriendDictionary != null &&
                            NFriendInven.sm_Instance.m_GameFriendDictionary.Count > 0)
                        {
                            if (m_WarningNoFriend != null)
                                m_WarningNoFriend.SetActive(false);
                            m_FriendList.UpdateGui();
                        }
                        else
                        {
                            if (m_WarningNoFriend != null)
                                m_WarningNoFriend.SetActive(true);
                        }
                    }
                    break;
                }
            case 1:
                {
                    // Held members are drawn; an empty or missing member list is requested by
                    // guild sequence instead, and nothing happens while the guild instance is not
                    // loaded.
                    if (NGuildInven.sm_Instance.ExistGuild && NGuildInven.sm_Instance.MyGuildInst != null)
                    {
                        if (NGuildInven.sm_Instance.MyGuildInst.Memebers != null && NGuildInven.sm_Instance.MyGuildInst.Memebers.Count > 0)
                        {
                            if (m_GuildMemberList != null)
                            {
                                m_GuildMemberList.UpdateGuildMemberFrameGui();
                            }
                        }
                        else
                        {
                            NSession.sm_Session.StartCoroutine(
                                NSession.sm_Session.Process_GuildMemberList(NGuildInven.sm_Instance.MyGuildInst.Seq));
                        }
                    }
                    break;
                }
            case 2:
                {
                    if (NFriendInven.sm_Instance != null && NFriendInven.sm_Instance.m_RecommendFriendDictionary != null &&
                        NFriendInven.sm_Instance.m_RecommendFriendDictionary.Count > 0)
                    {
                        if (m_WarningNoSearch != null)
                            m_WarningNoSearch.SetActive(false);
                        if (m_SearchList != null)
                        {
                            m_SearchList.UpdateGui();
                        }
                    }
                    else
                    {
                        if (m_WarningNoSearch != null)
                            m_WarningNoSearch.SetActive(true);
                    }
                    break;
                }
            // Values of 3 or more draw the friend list without the empty-friends warning.
            default:
                {
                    if (m_FriendList != null)
                    {
                        m_FriendList.UpdateGui();
                    }
                    break;
                }
        }
    }

    public void OnClick_FriendSearch()
    {
        string nick = string.Empty;
        if (m_InputSearch != null)
            nick = m_InputSearch.value;

        // An empty nickname opens a notice and sends nothing.
        if (string.IsNullOrEmpty(nick))
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                         NUtil.Localize("Message_NickName_Err1"), null, string.Empty);
            return;
        }

        // 닉네임으로 친구 검색
        if (NSession.sm_Session != null)
        {
            // The search runs as a session coroutine; this method neither waits for nor reads its
            // result.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendSearch(nick));
        }
    }
}
