/*
 * Two Unity singletons handle lobby notices and popups. NNoticeBoardInven reads a lobby-info reply
 * and keeps its stamp. It collects the promotion entries, posts their campaign ids to a
 * cross-promotion endpoint, and keeps the entries whose ids come back before opening a promotion
 * page. NNotifyInven queues notification popups and releases one every half second from Update. It
 * also splits server URL entries into event and notice lists and hides a URL whose saved value
 * equals today's long date string. All the WWW waits poll once per frame with unscaled time
 * against the shared timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;
using Newtonsoft.Json;


/// <summary>
/// Scene singleton: Awake registers it in sm_Instance and OnDestroy clears it, so callers must
/// null-check sm_Instance.
/// </summary>
public class NNoticeBoardInven : MonoBehaviour
{
    public static NNoticeBoardInven sm_Instance   = null;

    /// <summary>
    /// One promotion entry from the lobby reply's front_data; campid is the key used to match
    /// entries against the cross-promotion reply.
    /// </summary>
    public class PROMOTION_DATA_JSON_DATA
    {
        public int campid;            
        public string content;
        public int frontViewOrder;
        public string frontImageUrl;
    }

    public class LOBBYINFO_DATA_JSON_DATA
    {
        public int latest_stamp;
        public bool lobby;
        public PROMOTION_DATA_JSON_DATA[] front_data;
     }

    /// <summary>
    /// Top-level lobby reply; OnBaseInfoReady treats code 0 with non-null data as success.
    /// </summary>
    public class LOBBYINFO_JSON_DATA
    {
        public int code;
        public string message;
        public string debug;
        public LOBBYINFO_DATA_JSON_DATA data;
    }

    public class MISSION_JSON_DATA
    {
        public int code;
        public string message;
        public string debug;
    }
 
    public class CROSSPROMOTION_JSON_DATA
    {
        public int code;
        public string message;
        public string debug;
        /// <summary>
        /// Campaign ids returned by the cross-promotion call; each is looked up in m_Promotionlist.
        /// </summary>
        public int[] data;
    }

    /// <summary>
    /// Failed base-info attempts; when a waiting coroutine sees it at 3, it shows the network
    /// message and resets it to 0.
    /// </summary>
    private int                 m_TryCountBaseInfo = 0;

    /// <summary>
    /// Static, so the stamp outlives this component; it changes only when a reply carries a
    /// positive stamp.
    /// </summary>
    static private int          m_Latest_stamp = 0;

    private int                 m_EventAchievementID= 0;
    private int                 m_TryCountEventAchievement = 0;

    private int                 m_TryCountCrossPromotion = 0;

    /// <summary>
    /// Collects every front_data entry received; it is the source of the campIdList sent and of the
    /// entries matched on reply.
    /// </summary>
    private List<PROMOTION_DATA_JSON_DATA> m_Promotionlist = new List<PROMOTION_DATA_JSON_DATA>();
    /// <summary>
    /// Entries whose campid the cross-promotion reply confirmed, in reply order.
    /// </summary>
    private List<PROMOTION_DATA_JSON_DATA> m_PromotionAttendlist = new List<PROMOTION_DATA_JSON_DATA>();
    public List<PROMOTION_DATA_JSON_DATA> GetPromotionAttendlist() { return m_PromotionAttendlist; }

    /// <summary>
    /// Shared header map; QueryCrossPromotionAttend clears it before each request so keys are never
    /// added twice.
    /// </summary>
    private Dictionary<string, string> Headers = new Dictionary<string, string>();
    public static int GetLatestStamp()
    {
        return m_Latest_stamp;
    }
    void Awake()
    {
        sm_Instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }
    void OnDestroy()
    {
        sm_Instance = null;
    }
    public void QueryBaseInfo()
    {
    }

    /// <summary>
    /// The error check runs before isDone, so a finished request with an error still counts as a
    /// failure. On failure it bumps the counter and calls QueryBaseInfo for a new attempt. After
    /// three failures the counter reads 3, and the next waiting coroutine stops with the message.
    /// Unscaled time keeps the timeout running while timeScale is 0.
    /// </summary>
    IEnumerator WaitForBaseInfo(WWW www, System.Action<LOBBYINFO_JSON_DATA> OnBaseInfoReady)
    {        
        float CurDelta = 0.0f;
        while (true)
        {
            if (m_TryCountBaseInfo >= 3)    // 최대 시도 횟수 만큼만 시도하고 접속 실패 메시지 박스 띄움
            {
                NOkMessageBoxV4.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_System_Check_Network_Connect"));
                m_TryCountBaseInfo = 0;
                CurDelta = 0.0f;
                yield break;
            }

            if (string.IsNullOrEmpty(www.error) == false || CurDelta >= NConstants.sm_Instance.UDW_TimeOUT)
            {
                Debug.LogError(www.error);
                m_TryCountBaseInfo++;

                QueryBaseInfo();

                yield break;
            }
            else
            {
                if (www.isDone)
                {
                    string JsonStringData = www.text;

                    LOBBYINFO_JSON_DATA DATA = JsonConvert.DeserializeObject<LOBBYINFO_JSON_DATA>(JsonStringData);
                    OnBaseInfoReady(DATA);

                    yield break;
                }                
            }
            CurDelta += Time.unscaledDeltaTime;
            
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Applies a lobby reply. A non-zero code or null data skips all updates, but the lobby's
    /// new-marks refresh still runs.
    /// </summary>
    public void OnBaseInfoReady(LOBBYINFO_JSON_DATA LobbyInfo)
    {
        if (LobbyInfo.code == 0
            && LobbyInfo.data != null
            )
        {
            // A stamp of 0 or less keeps the previous value.
            if(LobbyInfo.data.latest_stamp > 0)
            {
                m_Latest_stamp = Convert.ToInt32(LobbyInfo.data.latest_stamp);
            }

            if(LobbyInfo.data.lobby == true)
            {
                if (NSceneLobbyRootGui.sm_Instance != null)
                {
                    NSceneLobbyRootGui.sm_Instance.ChangeToLobbyNotice();
                }
            }

            if (LobbyInfo.data.front_data != null && LobbyInfo.data.front_data.Length > 0)
            {
                foreach (PROMOTION_DATA_JSON_DATA back in LobbyInfo.data.front_data)
                {

                    m_Promotionlist.Add(back);
                }

                // Runs only when this reply brought at least one entry, yet it sends every entry
                // accumulated so far.
                QueryCrossPromotionAttend();
            }
            else
            {
                Debug.Log("LobbyInfo.data.front_data is null");
            }

        }
        if (NSceneLobbyRootGui.sm_Instance != null)
        {
            NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
        }
    }

    /// <summary>
    /// Unlike the base-info wait, the retry limit is checked once before waiting. A failure only
    /// raises the counter and makes no new request, so the message appears in a later call's
    /// coroutine once three failures are counted.
    /// </summary>
    IEnumerator WaitForEventAchievement(WWW www, System.Action<MISSION_JSON_DATA> OnEventAchievementReady)
    {
        float CurDelta = 0.0f;

        if (m_TryCountEventAchievement >= 3)    // 최대 시도 횟수 만큼만 시도하고 접속 실패 메시지 박스 띄움
        {
            NOkMessageBoxV4.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_System_Check_Network_Connect"));
            m_TryCountEventAchievement = 0;
            CurDelta = 0.0f;
            yield break;
        }

        while (www.isDone == false && CurDelta < NConstants.sm_Instance.UDW_TimeOUT)
        {
            CurDelta += Time.unscaledDeltaTime;

            yield return new WaitForEndOfFrame();
        }

        if (string.IsNullOrEmpty(www.error) == false || CurDelta >= NConstants.sm_Instance.UDW_TimeOUT)
        {
            Debug.LogError(www.error);
            m_TryCountEventAchievement++;

            yield break;
        }

        string JsonStringData = www.text;

        MISSION_JSON_DATA DATA = JsonConvert.DeserializeObject<MISSION_JSON_DATA>(JsonStringData);
        OnEventAchievementReady(DATA);
    }
    /// <summary>
    /// A success code sets the config flag Event_Mission_Code_1; other codes change nothing.
    /// </summary>
    public void OnEventAchievementReady(MISSION_JSON_DATA LobbyInfo)
    {

        if (LobbyInfo.code == 0)
        {
            NConfigManager.Event_Mission_Code_1 = true;

            Debug.LogFormat("EventAchievement : {0}", LobbyInfo.message);
        }
    }



    /// <summary>
    /// Builds and sends the cross-promotion request, then hands the WWW to WaitForCrossPromotion.
    /// server_url stays empty when there is no session or the selected server is neither LIVE nor
    /// TEST.
    /// </summary>
    public void QueryCrossPromotionAttend()
    {
        Debug.LogFormat("QueryCrossPromotionAttend");



        string server_url = string.Empty;
        // Implicit bool test on the Unity object, i.e. that the session exists.
        if (NSession.sm_Session)
        {
            switch (NSession.sm_Session.UDWSelecteServer)
            {
                case NSession.UDWServerList.LIVE: server_url = @"http://fcp.promo.example/api/exposure/"; break;
                case NSession.UDWServerList.TEST: server_url = @"http://ts-fcp.promo.example:10085/api/exposure/"; break;
            }
        }

        string userGuID = string.Empty;
        if (NSession.sm_Session != null
            && string.IsNullOrEmpty(NSession.sm_Session.SessoinKey) == false)
        {
            // Keeps the text before the first ':' of the session key; a key without ':' is used
            // whole.
            userGuID = NSession.sm_Session.SessoinKey.Split(':')[0];
        }

        string advertisingId = string.Empty;
        advertisingId = NPermissionInterface.Instance.getAdvertisingId();

        string campIdList = string.Empty;
        // Joins the campaign ids with commas; ids 3, 7 and 9 give "3,7,9", wrapped below as
        // "[3,7,9]".
        for (int campIndex = 0; campIndex < m_Promotionlist.Count; campIndex++)
        {
            PROMOTION_DATA_JSON_DATA campain = m_Promotionlist[campIndex];
            if (campain != null)
            {
                if (campIndex == 0)
                {
                    campIdList += campain.campid.ToString();
                }
                else
                {
                    campIdList += ("," + campain.campid.ToString());
                }
            }           
        }
        string strCampIdList = string.Format("[{0}]", campIdList);

        //  Content-Type application/json;charset=UTF-8 
        Headers.Clear();
        // These headers go out with the request in place of the content type WWWForm would supply.
        Headers.Add("Content-Type", "application/json;charset=UTF-8");

        WWWForm form = new WWWForm();
        form.AddField("campIdList", strCampIdList);
        form.AddField("ssn", NConstants.sm_Instance.UDW_ssn.ToString());
        form.AddField("ftt_gusn", userGuID);
        form.AddField("ftt_deviceId", advertisingId);
        WWW api = new WWW(server_url, form.data, Headers);
        Debug.Log(api.text);
        StartCoroutine(WaitForCrossPromotion(api, OnCrossPromotionReady));
    }
    /// <summary>
    /// Checks the retry limit before waiting. On error or timeout it raises the counter and
    /// immediately re-queries, so three failures lead to a fourth coroutine that sees 3, shows the
    /// network message and resets the counter. A success path deserializes the reply and passes it
    /// to the callback.
    /// </summary>
    IEnumerator WaitForCrossPromotion(WWW www, System.Action<CROSSPROMOTION_JSON_DATA> OnCrossPromotionReady)
    {
        float CurDelta = 0.0f;

        if (m_TryCountCrossPromotion >= 3)    // 최대 시도 횟수 만큼만 시도하고 접속 실패 메시지 박스 띄움
        {
            NOkMessageBoxV4.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_System_Check_Network_Connect"));
            m_TryCountCrossPromotion = 0;
            CurDelta = 0.0f;
            yield break;
        }

        while (www.isDone == false && CurDelta < NConstants.sm_Instance.UDW_TimeOUT)
        {
            CurDelta += Time.unscaledDeltaTime;

            yield return new WaitForEndOfFrame();
        }

        if (string.IsNullOrEmpty(www.error) == false || CurDelta >= NConstants.sm_Instance.UDW_TimeOUT)
        {
            Debug.LogError(www.error);
            m_TryCountCrossPromotion++;

            QueryCrossPromotionAttend();

            yield break;
        }

        string JsonStringData = www.text;

        CROSSPROMOTION_JSON_DATA DATA = JsonConvert.DeserializeObject<CROSSPROMOTION_JSON_DATA>(JsonStringData);
        OnCrossPromotionReady(DATA);
    }
    /// <summary>
    /// On code 0 it sets Event_Mission_Code_1. It adds the first stored entry for each returned id
    /// to m_PromotionAttendlist and then opens the promotion web page dialog. Ids with no stored
    /// entry are skipped, and an id repeated in the reply adds its entry twice.
    /// </summary>
    public void OnCrossPromotionReady(CROSSPROMOTION_JSON_DATA crossPromotionInfo)
    {
        if (crossPromotionInfo.code == 0)
        {
            NConfigManager.Event_Mission_Code_1 = true;
            Debug.LogFormat("CrossPromotion : {0}", crossPromotionInfo.message);

            int[] promotions = crossPromotionInfo.data;
            for (int arrIndex = 0; arrIndex < promotions.Length; arrIndex++)
            {
                int campainId = promotions[arrIndex];
                PROMOTION_DATA_JSON_DATA campain = m_Promotionlist.Find(camp => camp.campid == campainId);
                if (campain != null)
                {
                    m_PromotionAttendlist.Add(campain);
                }
            }

            if (NLobbyManager.sm_Instance != null)
            {
                NLobbyManager.sm_Instance.PushDialog("bundle/gui/etc/NEventPromotionWebPage.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }
        }
    }


}




/// <summary>
/// Scene singleton that shows notification popups one at a time and keeps the filtered event and
/// notice URL lists.
/// </summary>
public class NNotifyInven : MonoBehaviour
{
    public enum NNotifyType : int
    {
        UserLevelUp = 0,
        OpenInfiTower,
        OpenPvp,
        OpenDaily,
        OpenRaid,
        OpenRoadTrial,
        OpenInvade,
        CardLevelMax,
        ItemCombine,
        ClearAdv_Easy,
        ClearAdv_Normal,
        ClearAdv_Epic,
        Achievement,
    }

    public class NNotifyInfo
    {
        public NNotifyType m_NotifyType;
        public string m_String;   
    }

    public class NOTICE_URL_INFO
    {
        public string URL;
        public string Link;
    }

    public class NOTICE_URL_LIST
    {
        public string Count;
        public List<NOTICE_URL_INFO> List = new List<NOTICE_URL_INFO>();              
    }

    public class NOTICE_JSON_Data
    {
        public string Notice2;
        public NOTICE_URL_LIST Event = new NOTICE_URL_LIST();
        public NOTICE_URL_LIST Notice = new NOTICE_URL_LIST();
    }


    public static NNotifyInven sm_Instance;

	/// <summary>
	/// Popups currently on screen; when it empties, ClearNotifyObj resets the ordering slot to 0.
	/// </summary>
	protected List<NNotifyObjGui> m_NotifyObjGuiList;
    /// <summary>
    /// Pending notifications; Update drains it in FIFO order.
    /// </summary>
    protected List<NNotifyInfo> m_NotifyInfoList;

    /// <summary>
    /// Unscaled seconds since the last popup was released; it only advances while the queue is
    /// non-empty.
    /// </summary>
    protected float m_ProcTime;
    /// <summary>
    /// Slot passed to each popup, cycling 0 to 4.
    /// </summary>
    protected int m_OrderingCnt;
    public List<NOTICE_URL_INFO> m_EventUrlList;
    public List<NOTICE_URL_INFO> m_NoticeUrlList;

    public List<NOTICE_URL_INFO> DATA_EVENT_URL_LIST { get { return m_EventUrlList; } }
    public List<NOTICE_URL_INFO> DATA_NOTICE_URL_LIST { get { return m_NoticeUrlList; } }

	public int m_EventPage;
	public int m_GameNoticePage;

    private bool m_Noticeflag;
    public bool NoticeFlag { get { return m_Noticeflag; } set { m_Noticeflag = value; } }
    /// <summary>
    /// The popup lists are created here so AddNotify works before Start; the URL lists are only
    /// created in Start and are null until then.
    /// </summary>
    void Awake()
    {
        sm_Instance = this;

        m_NotifyObjGuiList = new List<NNotifyObjGui>();
        m_NotifyInfoList = new List<NNotifyInfo>();

		m_EventPage = 0;
		m_GameNoticePage = 0;
    }




    // Use this for initialization
    void Start()
    {
        m_EventUrlList = new List<NOTICE_URL_INFO>();
        m_NoticeUrlList = new List<NOTICE_URL_INFO>();
    }

    // Update is called once per frame
    void Update()
    {
        // Releases one queued item per 0.5 s. Three items queued at once appear at about 0.5, 1.0
        // and 1.5 s. The timer is reset to 0, so time beyond 0.5 s is discarded.
        if (m_NotifyInfoList != null && m_NotifyInfoList.Count > 0)
        {
            m_ProcTime += Time.unscaledDeltaTime;

            if (m_ProcTime >= 0.5f)
            {
                _AddNotify(m_NotifyInfoList[0]);
                m_NotifyInfoList.RemoveAt(0);

                m_ProcTime = 0.0f;
            }
        }
    }
    void OnDestroy()
    {
        sm_Instance = null;
    }

    public int GetNotifyObjGuiListCount() { return m_NotifyInfoList.Count; }  

    /// <summary>
    /// Drops achievement and combine notices while those features are disabled. A level-up notice
    /// is queued first and then followed by at most one unlock notice. Only the first threshold in
    /// the else-if chain that equals the current level fires, so thresholds sharing a level yield
    /// one notice.
    /// </summary>
    public void AddNotify(NNotifyType notifyType, string str)
    {
        if (NConfigManager.EnableAchieve == false && notifyType == NNotifyType.Achievement)
            return;

        if (NConfigManager.EnableCombine == false && notifyType == NNotifyType.ItemCombine)
            return;

        NNotifyInfo notifyInfo = new NNotifyInfo();

        notifyInfo.m_NotifyType = notifyType;
        notifyInfo.m_String = str;

        m_NotifyInfoList.Add(notifyInfo);

        if (notifyType == NNotifyType.UserLevelUp)
        {
            if (NUserInstance.sm_Instance.UserLevel == NConstantsCS.ContentsLock.infiTowerUserLevel)
            {
                sm_Instance.AddNotify(NNotifyType.OpenInfiTower, string.Empty);
            }
            else if (NUserInstance.sm_Instance.UserLevel == NConstantsCS.ContentsLock.pvpUserLevel)
            {
                sm_Instance.AddNotify(NNotifyType.OpenPvp, string.Empty);
            }
            else if (NUserInstance.sm_Instance.UserLevel == NConstantsCS.ContentsLock.dailyUserLevel)
            {
                sm_Instance.AddNotify(NNotifyType.OpenDaily, string.Empty);
            }
            else if (NUserInstance.sm_Instance.UserLevel == NConstantsCS.ContentsLock.raidUserLevel)
            {
                sm_Instance.AddNotify(NNotifyType.OpenRaid, string.Empty);
            }
            else if (NUserInstance.sm_Instance.UserLevel == NConstantsCS.ContentsLock.roadTrialLevel)
            {
                sm_Instance.AddNotify(NNotifyType.OpenRoadTrial, string.Empty);
            }
            else if (NUserInstance.sm_Instance.UserLevel == NConstantsCS.ContentsLock.invadeUserLevel)
            {
                sm_Instance.AddNotify(NNotifyType.OpenInvade, string.Empty);
            }

        }

    }

    /// <summary>
    /// Called when a popup goes away; the ordering restarts only after the last visible popup is
    /// removed.
    /// </summary>
    public void ClearNotifyObj(NNotifyObjGui notifyObjGui)
    {
        if (m_NotifyObjGuiList != null)
        {
            m_NotifyObjGuiList.Remove(notifyObjGui);
            if (m_NotifyObjGuiList.Count == 0)
            {
                m_OrderingCnt = 0;
            }
        }
    }

    /// <summary>
    /// Runs when Update has already removed the item from the queue, so an early return here drops
    /// the notice for good. This happens while the game GUI is hidden or the dialog fails to load.
    /// </summary>
    protected void _AddNotify(NNotifyInfo notifyInfo)
    {
        if (NSceneGameRootGui.sm_Instance != null && NSceneGameRootGui.sm_Instance.ShowGameGui == false)
        {
            return;
        }

        GameObject notifyObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NNotifyObjGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);

        if (notifyObj == null)
        {
            return;
        }

        NNotifyObjGui notifyObjGui = notifyObj.GetComponent<NNotifyObjGui>();

        if (notifyObjGui == null)
        {
            // A prefab without NNotifyObjGui is destroyed rather than left on screen untracked.
            GameObject.Destroy(notifyObj);
            return;
        }

        notifyObjGui.InitNotify(notifyInfo.m_NotifyType, notifyInfo.m_String, m_OrderingCnt);

        // After the popup in slot 4, the counter becomes 5 and wraps to 0, so the sixth popup
        // reuses slot 0.
        ++m_OrderingCnt;

        if (m_OrderingCnt > 4)
        {
            m_OrderingCnt = 0;
        }

        m_NotifyObjGuiList.Add(notifyObjGui);
    }

    /// <summary>
    /// Splits server URL entries by type: type 1 goes to Notice and every other type to Event. Null
    /// entries are skipped and a null list does nothing.
    /// </summary>
    public void OnRecvNoticeInfo(List<NetUrlInfo> noticeUrlList)
    {
        if (noticeUrlList == null)
            return;


        NOTICE_JSON_Data DATA = new NOTICE_JSON_Data();

        for (int index = 0; index < noticeUrlList.Count; index++)
        {
            if (noticeUrlList[index] == null)
                continue;

            NOTICE_URL_INFO urlInfo = new NOTICE_URL_INFO();
            urlInfo.URL = noticeUrlList[index].URL;
            urlInfo.Link = noticeUrlList[index].Link;

            if (noticeUrlList[index].type == 1)
            {
                DATA.Notice.List.Add(urlInfo);
            }
            else
            {
                DATA.Event.List.Add(urlInfo);
            }
        }
        OnNoticeReady(DATA);

    }

    /// <summary>
    /// Rebuilds both URL lists from scratch. A URL's PlayerPrefs key is its string hash in decimal.
    /// A URL is listed when it has no key, an empty value, or a value that differs from today's
    /// long date text. It is hidden only when the saved value equals today's text.
    /// </summary>
    public void OnNoticeReady(NOTICE_JSON_Data DATA)
    {
        if (sm_Instance == null)
            return;

        DATA_EVENT_URL_LIST.Clear();
        DATA_NOTICE_URL_LIST.Clear();

        string curDate;

        // 이벤트 페이지
        if (DATA.Event != null)
        {
            foreach (NOTICE_URL_INFO URLInfo in DATA.Event.List)
            {
                // String.GetHashCode supplies the key, so two URLs with equal hashes share one
                // saved value.
                int StringHashCode = URLInfo.URL.GetHashCode();

                if (PlayerPrefs.HasKey(StringHashCode.ToString()))
                {
                    string html_PP = PlayerPrefs.GetString(StringHashCode.ToString());

                    if (string.IsNullOrEmpty(html_PP))
                    {
                        DATA_EVENT_URL_LIST.Add(URLInfo);
                    }
                    else
                    {
                        // ToLongDateString follows the current culture; a value equal to today's
                        // text hides the URL for the rest of the day, and it shows again once the
                        // date text changes.
                        curDate = DateTime.Now.ToLongDateString();
                        if (!curDate.Equals(html_PP, StringComparison.Ordinal))
                        {
                            DATA_EVENT_URL_LIST.Add(URLInfo);
                        }
                    }
                }
                else
                {
                    // The first sighting stores an empty value, which keeps the URL listed on
                    // later calls until a non-empty value is saved.
                    PlayerPrefs.SetString(StringHashCode.ToString(), string.Empty);

                    DATA_EVENT_URL_LIST.Add(URLInfo);
                }
            }
        }


        // 게임 공지페이지
        if (DATA.Notice != null)
        {
            foreach (NOTICE_URL_INFO URLInfo in DATA.Notice.List)
            {
                int StringHashCode = URLInfo.URL.GetHashCode();

                if (PlayerPrefs.HasKey(StringHashCode.ToString()))
                {
                    string html_PP = PlayerPrefs.GetString(StringHashCode.ToString());

                    if (string.IsNullOrEmpty(html_PP))
                    {
                        DATA_NOTICE_URL_LIST.Add(URLInfo);
                    }
                    else
                    {
                        curDate = DateTime.Now.ToLongDateString();

                        if (!curDate.Equals(html_PP, StringComparison.Ordinal))
                        {
                            DATA_NOTICE_URL_LIST.Add(URLInfo);
                        }
                    }
                }
                else
                {
                    PlayerPrefs.SetString(StringHashCode.ToString(), string.Empty);
                    DATA_NOTICE_URL_LIST.Add(URLInfo);
                }
            }
        }

        // Set even when both lists end up empty, marking only that the lists were rebuilt.
        NoticeFlag = true;
    }
}
