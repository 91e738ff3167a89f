/*
 * Picks a gateway server from the list built in Start, posts a JSON server-info request to it, and
 * polls that request each frame from Update. Update_UDW handles timeouts, transport errors and
 * empty or unparsable replies. It records the selected server's elapsed time and outcome, and
 * turns a good reply into UDW_JSON_Data, which OnUDWReady stores and raises through DidOnUDWReady.
 * Each failed attempt is counted, and the request is disposed and queried again; SetRandUDW can
 * move to another server once the current one counts as bad. After three failures a message box
 * points to ReStartUDW, which zeroes the count and queries anew.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;

public class NUDWSystemManager : MonoBehaviour
{
    public static NUDWSystemManager sm_Instance;
    public static UDW_JSON_Data m_UDW = null;
    public delegate void OnUDWReadyEvent(UDW_JSON_Data _udw);

    /// <summary>
    /// Consecutive failed attempts; Update stops retrying at 3, and ResetUDW sets it back to 0.
    /// </summary>
    private int m_TryCountUDW = 0;
    /// <summary>
    /// The request in flight. While it is non-null, QueryUDW refuses to start another and Update
    /// keeps polling it.
    /// </summary>
    protected WWW m_UDW_WWW = null;
    /// <summary>
    /// Time.timeSinceLevelLoad when the request started; both the timeout and the recorded
    /// responseTime are measured from it.
    /// </summary>
    protected float m_ProcTime = 0;

    public enum UDW_Code_State
    {
        Unknown = -3,
        ReconfirmParam = -2,
        Ok = 0,
        Check = 1,
        Market = 2,
        DB_Error = 3,
        ServerList_Error = 4,
    }

    // UDW_JSON_Data.serverType 값
    public enum eServerType
    {
        eLocal = 1,     // 개발 서버
        eSandbox = 2,   // 라이브 테스트 서버
        eLive = 3,      // 라이브 서버
    }

    #region UDW SERVER
    [System.Serializable]
    public class UDW_Server
    {
        public string addr = string.Empty;
        public float responseTime = 0f;
        public bool response = true;

        public bool IsBadConnect
        {
            get
            {
                // Example: a server that responded in 1.2 seconds counts as bad even though
                // response is true.
                return (response == false) || responseTime > 1f;
            }
        }
    }
    protected List<UDW_Server> m_UDW_Servers = new List<UDW_Server>();
    protected UDW_Server m_SelectUDW = null;

    /// <summary>
    /// Keeps the current server unless there is none or it is bad. Otherwise it picks at random
    /// from servers with responseTime at most 1, then from servers whose last attempt responded,
    /// then from every server but the current one. New servers start at 0, so untried ones fall in
    /// the first pool. Returns whether a server is selected.
    /// </summary>
    protected bool SetRandUDW()
    {
        if (m_SelectUDW == null || m_SelectUDW.IsBadConnect)
        {
            if (m_UDW_Servers.Count > 0)
            {
                List<UDW_Server> srvs = m_UDW_Servers.FindAll(s => s != null && s.responseTime <= 1f);
                if (srvs == null || srvs.Count <= 0)
                    srvs = m_UDW_Servers.FindAll(s => { bool f = true; return s != null && s.response == f; });

                if (srvs == null || srvs.Count <= 0)
                {
                    if (m_SelectUDW != null)
                        srvs = m_UDW_Servers.FindAll(s => s != null && s != m_SelectUDW);
                    else
                        srvs = m_UDW_Servers;
                }

                // The int RandomRange excludes its upper bound, so the index is 0..Count-1. With
                // one server that is current and bad, the last pool is empty, ridx 0 fails the
                // bound check, and that server stays selected.
                int ridx = srvs.Count > 1 ? UnityEngine.Random.RandomRange(0, srvs.Count) : 0;
                if (ridx < srvs.Count)
                    m_SelectUDW = srvs[ridx];
            }
        }

        return m_SelectUDW != null;
    }
    protected void CreateUDW(string server_addr)
    {
        // Skips empty addresses and addresses already listed, compared ignoring case.
        if (string.IsNullOrEmpty(server_addr) || m_UDW_Servers.FindIndex(s => s != null && string.Equals(s.addr, server_addr, StringComparison.OrdinalIgnoreCase)) >= 0)
            return;

        UDW_Server srv = new UDW_Server();
        srv.addr = server_addr;
        srv.responseTime = 0f;
        m_UDW_Servers.Add(srv);
    }
    protected void AddUDW(UDW_Server udw)
    {
        if (udw == null || m_UDW_Servers.FindIndex(s => s != null && string.Equals(s.addr, udw.addr, StringComparison.OrdinalIgnoreCase)) >= 0)
            return;

        m_UDW_Servers.Add(udw);
    }
    /// <summary>
    /// Only the selected server is updated; SetRandUDW reads these values on the next selection.
    /// </summary>
    protected void SetResponseTime(float proc, bool isConnect)
    {
        if (m_SelectUDW == null)
            return;

        m_SelectUDW.response = isConnect;
        m_SelectUDW.responseTime = proc;
    }

    #endregion

    #region UDW

    /// <summary>
    /// Only the strings "0" to "4" are mapped; any other string, including null, gives Unknown.
    /// </summary>
    public static UDW_Code_State ConvertCodeState(string code)
    {
        switch (code)
        {
            case "0": return UDW_Code_State.Ok;
            case "1": return UDW_Code_State.Check;
            case "2": return UDW_Code_State.Market;
            case "3": return UDW_Code_State.DB_Error;
            case "4": return UDW_Code_State.ServerList_Error;
        }

        return UDW_Code_State.Unknown;
    }

    public class VERSIONSTATUS
    {
        public int versionStatus;
    }

    public class UDW_JSON_Data
    {
        public string Code;
        public string Url;
        public string Msg;
        public string ext;
        public VERSIONSTATUS data;

        public byte serverType;
        public string serverTypeName;
    }

    public static event OnUDWReadyEvent DidOnUDWReady;
    public void OnUDWReady(UDW_JSON_Data UDW)
    {
        if (UDW != null)
        {
            m_UDW = UDW;
            DidOnUDWReady(m_UDW);
        }
    }

    public bool QueryUDW()
    {
        if (m_UDW_WWW != null)
            return false;

        UnityEngine.Debug.Log("UDW_QueryUDW");

        if (!SetRandUDW())
        {
            UnityEngine.Debug.LogError("UDWServer is null!!");
            return false;
        }

        if (NConstants.sm_Instance != null)
        {
            WebPacket.ServerInfo packet = new WebPacket.ServerInfo();
            packet.SendPacket.bundle_id = NConstants.GetBundleIdentifier();
            // On iPhone the market type is the fixed value 11; on other platforms it is read from
            // NConstants.
            packet.SendPacket.market_type = Application.platform == RuntimePlatform.IPhonePlayer ? (byte)11 : (byte)NConstants.sm_Instance.UDW_market;
            packet.SendPacket.version = Application.version;

            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Members holding default or null values are left out of the JSON body.
            settings.DefaultValueHandling = DefaultValueHandling.Ignore;
            settings.NullValueHandling = NullValueHandling.Ignore;
            string buffer = JsonConvert.SerializeObject(packet.SendPacket, Newtonsoft.Json.Formatting.None, settings);
            byte[] upBinary = Encoding.UTF8.GetBytes(buffer);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
            headers.Add("Content-Length", upBinary.Length.ToString());

            // The request URL is the server's base address followed directly by the packet name.
            string udw_full_addr = string.Format("{0}{1}", m_SelectUDW.addr, packet.PacketName);

            UnityEngine.Debug.Log(udw_full_addr);
            m_UDW_WWW = new WWW(udw_full_addr, upBinary);
            m_ProcTime = Time.timeSinceLevelLoad;
            return true;
        }
        // Without NConstants no request is made, so Update has nothing to poll.
        return false;
    }

    /// <summary>
    /// Returns false for a failed attempt (timeout, transport error, empty or unparsable body) and
    /// true while idle, pending, or after success. On timeout the request is not disposed here;
    /// Update disposes it.
    /// </summary>
    private bool Update_UDW()
    {
        if (m_UDW_WWW == null)
            return true;

        float proc = Time.timeSinceLevelLoad - m_ProcTime;

        if (m_UDW_WWW.isDone == false)
        {
            // The timeout is compared in seconds; the server is marked as not responding with the
            // elapsed time, which makes it bad for the next selection.
            if (proc >= NConstants.sm_Instance.UDW_TimeOUT)
            {
                UnityEngine.Debug.Log("UDW_TimeOUT");
                SetResponseTime(proc, false);
                return false;
            }
            return true;
        }

        // WWW signals a transport failure through a non-empty error string.
        bool isConnect = string.IsNullOrEmpty(m_UDW_WWW.error);
        SetResponseTime(proc, isConnect);
        if (isConnect)
        {
            string recvBody = m_UDW_WWW.text;

            if (string.IsNullOrEmpty(recvBody))
            {
                UnityEngine.Debug.LogError("UDW RecvPacket is empty");
                Dispose();
                return false;
            }

            WebPacket.ServerInfo.Response recvPacket = null;
            try
            {
                recvPacket = JsonConvert.DeserializeObject<WebPacket.ServerInfo.Response>(recvBody);
            }
            catch (Exception e)
            {
				UnityEngine.Debug.Log(e.ToString());
                recvPacket = null;
            }

            if (recvPacket == null)
            {
                Dispose();
                return false;
            }
            else
            {
                UnityEngine.Debug.Log(m_UDW_WWW.text);

                UDW_JSON_Data recv = new UDW_JSON_Data();
                recv.Code = recvPacket.Code.ToString();
                recv.Url = recvPacket.Url;
                recv.Msg = recvPacket.Msg;
                recv.ext = recvPacket.ext;
                recv.data = new VERSIONSTATUS();
                // Both versionStatus and serverType are filled from the reply's serverType.
                recv.data.versionStatus = recvPacket.serverType;
                recv.serverType = recvPacket.serverType;
                recv.serverTypeName = recvPacket.serverTypeName;

                if (NNotifyInven.sm_Instance)
                {
                    NNotifyInven.sm_Instance.OnRecvNoticeInfo(recvPacket.noticeUrlList);
                }

                OnUDWReady(recv);

                // Dispose followed by ResetUDW clears the request and the failure count, so Update
                // stops polling.
                Dispose();
                ResetUDW();
            }
        }
        else
        {
            string err = string.Format("UDW error : {0}", m_UDW_WWW.error);
            UnityEngine.Debug.LogError(err);
            Dispose();
            return false;
        }

        return true;
    }

    private void Update()
    {
        if (m_UDW_WWW == null)
            return;

		// This check runs before polling. After the third failure, the re-query just started is
		// disposed without being polled, and the user is asked to retry through the ReStartUDW
		// handler name.
		if (m_TryCountUDW >= 3)
		{
            UnityEngine.Debug.LogError("UDW_WaitForUDW Failed");
			m_TryCountUDW = 0;

			Dispose();

			NOkMessageBoxV4.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_System_Check_Network_Connect"), this, "ReStartUDW");
			return;
		}

		if (Update_UDW() == false)
		{
			// Counts the failure, drops the request, and queries again; the failed server now
			// counts as bad, so a different one may be chosen.
			m_TryCountUDW++;

			Dispose();
			QueryUDW();
		}
    }

    public void Dispose()
    {
        if (m_UDW_WWW != null)
            m_UDW_WWW.Dispose();
        m_UDW_WWW = null;
    }

    public void ResetUDW()
    {
        UnityEngine.Debug.Log("UDW_ResetUDW");
        m_UDW_WWW = null;
		m_TryCountUDW = 0;
    }

    /// <summary>
    /// Zeroes the failure count before querying, which lets three more attempts run.
    /// </summary>
    public void ReStartUDW()
    {
        UnityEngine.Debug.Log("UDW_ReStartUDW");
		ResetUDW();
		QueryUDW();
    }
    void Awake()
    {
        sm_Instance = this;
    }

    /// <summary>
    /// Requires NSession.sm_Session to exist when Start runs.
    /// </summary>
    void Start()
    {
        // Unity logging is turned off for the LIVE gateway selection and on for any other.
        if (NSession.sm_Session.UDWSelecteServer == NSession.UDWServerList.LIVE)
        {
            UnityEngine.Debug.unityLogger.logEnabled = false;
        }
        else
        {
			Debug.unityLogger.logEnabled = true;
        }

        // LIVE registers six gateway addresses and any other selection registers one; SetRandUDW
        // chooses among them on the first query.
        if (NSession.sm_Session.UDWSelecteServer == NSession.UDWServerList.LIVE)
        {
            CreateUDW("https://gw01.gateway.example:1305/api/");
            CreateUDW("https://gw02.gateway.example:1305/api/");
            CreateUDW("https://gw03.gateway.example:1305/api/");
            CreateUDW("https://gw04.gateway.example:1305/api/");
            CreateUDW("https://gw05.gateway.example:1305/api/");
            CreateUDW("https://gw06.gateway.example:1305/api/");
        }
        else
        {
            CreateUDW("http://test.gateway.example:1305/api/");
        }
    }

    void OnDestroy()
    {
        sm_Instance = null;
    }
    #endregion
}
