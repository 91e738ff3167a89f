/*
 * Tracks which platform the player signed in with, turns that into auth info for the server, and
 * resets the session on logout or account switch. The current and linked platform codes live in
 * static fields, so they are shared across the app and outlive this component. Awake registers
 * this component as sm_Instance, starts the SDK manager singleton and subscribes to its login and
 * logout events; SignIn starts the SDK login. A successful SDK login sets the platform to OneSDK,
 * fills the static m_OneSdkAuth with account and device details and asks the title manager to log
 * the user in. GetPlatformAuthInfo later reads that same object. Logout and account-link flows
 * clear NConfigManager, reset NSession, send the scene back to the patch stage and clear this
 * manager's state.
 */
using System;
using UnityEngine;
using SA.Common.Pattern;

//
// 플랫폼 로그인 Manager
//
public class NPlatformLoginManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and nulled in OnDestroy; the static SignOut and the SDK logout handler check it
    /// for null before using it.
    /// </summary>
    public static NPlatformLoginManager sm_Instance = null;

    /// <summary>
    /// Android achievement ids, grouped by level reached, share count and friends invited; nothing
    /// in this file reads them.
    /// </summary>
    public struct GooglePlayAchievement
    {
        public const string AOS_ACHIEVEMENT_LEVEL_1 = "CgkIv5KUt5EIEAIQAQ";                        // 레벨 1 달성
        public const string AOS_ACHIEVEMENT_LEVEL_2 = "CgkIv5KUt5EIEAIQAg";                        // 레벨 2 달성
        public const string AOS_ACHIEVEMENT_LEVEL_3 = "CgkIv5KUt5EIEAIQAw";                        // 레벨 3 달성
        public const string AOS_ACHIEVEMENT_LEVEL_4 = "CgkIv5KUt5EIEAIQBQ";                        // 레벨 4 달성
        public const string AOS_ACHIEVEMENT_LEVEL_5 = "CgkIv5KUt5EIEAIQBA";                        // 레벨 5 달성
        public const string AOS_ACHIEVEMENT_LEVEL_6 = "CgkIv5KUt5EIEAIQBg";                        // 레벨 6 달성
        public const string AOS_ACHIEVEMENT_LEVEL_7 = "CgkIv5KUt5EIEAIQBw";                        // 레벨 7 달성
        public const string AOS_ACHIEVEMENT_LEVEL_8 = "CgkIv5KUt5EIEAIQHQ";                        // 레벨 8 달성
        public const string AOS_ACHIEVEMENT_LEVEL_9 = "CgkIv5KUt5EIEAIQHg";                        // 레벨 9 달성
        public const string AOS_ACHIEVEMENT_LEVEL_10 = "CgkIv5KUt5EIEAIQHw";                        // 레벨 10 달성

        public const string AOS_ACHIEVEMENT_SHARE_1 = "CgkIv5KUt5EIEAIQFg";                        // 게시물 1회 달성
        public const string AOS_ACHIEVEMENT_SHARE_2 = "CgkIv5KUt5EIEAIQFw";                        // 게시물 2회 달성
        public const string AOS_ACHIEVEMENT_SHARE_3 = "CgkIv5KUt5EIEAIQGA";                        // 게시물 3회 달성
        public const string AOS_ACHIEVEMENT_SHARE_4 = "CgkIv5KUt5EIEAIQGQ";                        // 게시물 4회 달성
        public const string AOS_ACHIEVEMENT_SHARE_5 = "CgkIv5KUt5EIEAIQGg";                        // 게시물 5회 달성

        public const string AOS_ACHIEVEMENT_INVITE_1 = "CgkIv5KUt5EIEAIQEg";                        // 친구 1명 초대
        public const string AOS_ACHIEVEMENT_INVITE_2 = "CgkIv5KUt5EIEAIQEw";                        // 친구 2명 초대
        public const string AOS_ACHIEVEMENT_INVITE_3 = "CgkIv5KUt5EIEAIQFA";                        // 친구 3명 초대
        public const string AOS_ACHIEVEMENT_INVITE_4 = "CgkIv5KUt5EIEAIQFQ";                        // 친구 4명 초대
        public const string AOS_ACHIEVEMENT_INVITE_5 = "CgkIv5KUt5EIEAIQGw";                        // 친구 5명 초대
    }

    /// <summary>
    /// iOS achievement ids for missions 1_1 through 1_26, one constant per mission; nothing in this
    /// file reads them.
    /// </summary>
    public struct GameCenterAchievement
    {
        public const string IOS_ACHIEVEMENT_MISSION_1_1 = "ios_fivekings_mission_1_1";              // 1_1 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_2 = "ios_fivekings_mission_1_2";              // 1_2 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_3 = "ios_fivekings_mission_1_3";              // 1_3 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_4 = "ios_fivekings_mission_1_4";              // 1_4 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_5 = "ios_fivekings_mission_1_5";              // 1_5 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_6 = "ios_fivekings_mission_1_6";              // 1_6 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_7 = "ios_fivekings_mission_1_7";              // 1_7 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_8 = "ios_fivekings_mission_1_8";              // 1_8 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_9 = "ios_fivekings_mission_1_9";              // 1_9 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_10 = "ios_fivekings_mission_1_10";            // 1_10 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_11 = "ios_fivekings_mission_1_11";            // 1_11 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_12 = "ios_fivekings_mission_1_12";            // 1_12 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_13 = "ios_fivekings_mission_1_13";            // 1_13 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_14 = "ios_fivekings_mission_1_14";            // 1_14 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_15 = "ios_fivekings_mission_1_15";            // 1_15 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_16 = "ios_fivekings_mission_1_16";            // 1_16 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_17 = "ios_fivekings_mission_1_17";            // 1_17 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_18 = "ios_fivekings_mission_1_18";            // 1_18 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_19 = "ios_fivekings_mission_1_19";            // 1_19 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_20 = "ios_fivekings_mission_1_20";            // 1_20 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_21 = "ios_fivekings_mission_1_21";            // 1_21 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_22 = "ios_fivekings_mission_1_22";            // 1_22 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_23 = "ios_fivekings_mission_1_23";            // 1_23 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_24 = "ios_fivekings_mission_1_24";            // 1_24 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_25 = "ios_fivekings_mission_1_25";            // 1_25 미션
        public const string IOS_ACHIEVEMENT_MISSION_1_26 = "ios_fivekings_mission_1_26";            // 1_26 미션
    }

    // Instance

    private bool _ReLogin = false;

    // 로그인 플랫폼 ( 게스트, 구글, 게임센터, 계정링크용 )

    private static PlatformCode _PlatformType = PlatformCode.None; // static

	/// <summary>
	/// Selects which auth object GetPlatformAuthInfo attaches and whether authenticated() can be
	/// true; Clear puts it back to None.
	/// </summary>
	public static PlatformCode PlatformType
	{
		get { return _PlatformType; }
		set { _PlatformType = value; }
	}

    private static PlatformCode _LinkedPlatformType = PlatformCode.None; // static
    /// <summary>
    /// Only used by the account-link flow: AccountLinkReLogin promotes it into PlatformType, and
    /// both that method and AccountLinkCancel reset it to None.
    /// </summary>
    public static PlatformCode LinkedPlatformType
    {
        get { return _LinkedPlatformType; }
        set { _LinkedPlatformType = value; }
    }

    //
    // login flags
    //

    private bool _LinkFlag = false;
    /// <summary>
    /// Set by AccountRestore and reset by InitLoginFlags.
    /// </summary>
    private bool _AccountRestore = false;

    // ios
    private bool _InitGameCenterFailed = false;
    private bool _InitGameCenterLoading = false;
    private bool _LoginGameCenterLoading = false;

    // aos
    private bool _InitGooglePlayLoading = false;
    private bool _LoginGooglePlayLoading = false;

    // onegsdk
    private bool _InitFacekLoading = false;
    private bool _LoginFacekLoading = false;

    // Single tone
    protected void Awake()
    {
        // Assigned before the SDK manager starts, so the logout handler can already reach this
        // instance through sm_Instance.
        sm_Instance = this;
        Singleton<OneSDK_RalletixManager>.Instance.Init();

        // SDK results come back through these handlers in the OneSDK region below, not as a return
        // value of SignIn.
        OneSDK_RalletixManager.Action_onLoginSucceed += AOS_RALLETIX_onLoginSucceed;
        OneSDK_RalletixManager.Action_onLogoutSucceed += AOS_RALLETIX_onLogoutSucceed;
    }

    // Use this for initialization
    protected void Start()
    {
        // Runs in Start, after Awake has set up the SDK manager and subscribed the handlers.
        OneSDK_FiveXignCodeActivityProxy.InitSDK();
    }

    protected void OnDestroy()
    {
        sm_Instance = null;
    }

    //
    // methods
    //

    private void InitLoginFlags()
    {
        // Resets the per-attempt flags; _InitGameCenterFailed and _ReLogin are not touched and
        // keep their values across logins.
        this._LinkFlag = false;
        this._AccountRestore = false;
        this._InitGameCenterLoading = false;
        this._LoginGameCenterLoading = false;
        this._InitGooglePlayLoading = false;
        this._LoginGooglePlayLoading = false;
        this._InitFacekLoading = false;
        this._LoginFacekLoading = false;
    }

    /// <summary>
    /// Full reset of login state. Both platform codes go to None and the flags are cleared; SignOut
    /// and UserLogout both call it.
    /// </summary>
    public void Clear()
    {
        PlatformType = PlatformCode.None;
        LinkedPlatformType = PlatformCode.None;

        InitLoginFlags();
    }

    /// <summary>
    /// Starts the SDK login. PlatformType is not set here; it changes only when
    /// AOS_RALLETIX_onLoginSucceed runs.
    /// </summary>
    public void SignIn(PlatformCode code, bool link = false, float delay = 0f)
    {
        Debug.Log("SignIn");

        Debug.LogFormat("Platform : {0}", code.ToString());

        OneSDK_FiveXignCodeActivityProxy.LoginSDK();
    }

    public void AccountRestore()
    {
        this._AccountRestore = true;
    }

    /// <summary>
    /// Switches the login over to the linked account. NConfigManager.Clear runs before
    /// IsUserLogined and the platform codes are written, so those new values survive the clear. The
    /// session is then sent back to the patch stage.
    /// </summary>
    public void AccountLinkReLogin()
    {
        switch (_PlatformType)
        {
            case PlatformCode.IOS:
                break;
            case PlatformCode.AOS:
                break;

            case PlatformCode.FaceBook:
                break;
        }

        _ReLogin = true;

        InitLoginFlags();

        NConfigManager.Clear();

        // 세션 정리
        if (NSession.sm_Session != null)
            NSession.sm_Session.Reset();

        if (NSession.sm_Session)
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Patch;

        if (NManagerBase.sm_BaseInstance)
            NManagerBase.sm_BaseInstance.LoadToSceneStage();

        NConfigManager.IsUserLogined = true;

        // 플랫폼 타입 정리
        _PlatformType = _LinkedPlatformType;
        // Example: with AOS linked, LoginPlatformCode becomes (int)AOS, LinkedPlatformCode becomes
        // None, and PlatformType is AOS from then on.
        NConfigManager.LoginPlatformCode = (int)_LinkedPlatformType;
        NConfigManager.LinkedPlatformCode = (int)PlatformCode.None;

        _LinkedPlatformType = PlatformCode.None;
    }

    /// <summary>
    /// Drops the pending link in both NConfigManager and the static field; the current PlatformType
    /// is left as it was.
    /// </summary>
    public void AccountLinkCancel()
    {
        switch (_LinkedPlatformType)
        {
            case PlatformCode.IOS:
                break;
            case PlatformCode.AOS:
                break;
            case PlatformCode.FaceBook:
                break;
        }

        NConfigManager.LinkedPlatformCode = (int)PlatformCode.None;

        _LinkedPlatformType = PlatformCode.None;
    }

    /// <summary>
    /// Static so it can be called with no manager in the scene. With clearSession false it does
    /// nothing. Unlike UserLogout, it does not disconnect NetManager or reset the troop selection.
    /// </summary>
    public static void SignOut(bool clearSession = true)
    {
        if (clearSession)
        {
            NConfigManager.Clear();

            if (NSession.sm_Session)
                NSession.sm_Session.Reset();

            if (sm_Instance != null)
                sm_Instance.Clear();

            if (NSession.sm_Session)
                NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Patch;

            if (NManagerBase.sm_BaseInstance)
                NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
    }

    // 계정 정보 존재유무 체크

    public static bool authenticated()
    {
        // None and Dev count as not signed in without any per-platform check.
        if (NPlatformLoginManager.PlatformType == PlatformCode.None
         || NPlatformLoginManager.PlatformType == PlatformCode.Dev)
            return false;

        return authenticated(NPlatformLoginManager.PlatformType);
    }

	/// <summary>
	/// Returns false for every code, so IsLoginAtPlatformCode and IsLinkedAtPlatformCode, which
	/// both need it to be true, also return false.
	/// </summary>
	public static bool authenticated( PlatformCode code )
	{
        return false;
	}

	/// <summary>
	/// Both checks must pass: the platform reports authenticated and the code stored in
	/// NConfigManager, cast back to PlatformCode, equals the code given.
	/// </summary>
	public static bool IsLoginAtPlatformCode( PlatformCode code )
	{
		PlatformCode loginedCode = (PlatformCode)NConfigManager.LoginPlatformCode;

		if( NPlatformLoginManager.authenticated(code)
		 && loginedCode == code )
		{
			return true;
		}

		return false;
	}

	public static bool IsLinkedAtPlatformCode( PlatformCode code )
	{
		PlatformCode LinkedCode = (PlatformCode)NConfigManager.LinkedPlatformCode;

		if( NPlatformLoginManager.authenticated(code)
		 && LinkedCode == code )
		{
			return true;
		}

		return false;
	}

    //
    // getters
    //

    static NetGooglePlayAuth m_GoogleAuth     = new NetGooglePlayAuth();
    /// <summary>
    /// One static auth holder per platform. The SDK login handler writes into m_OneSdkAuth, and the
    /// two getters below attach these holders to outgoing auth info.
    /// </summary>
    static NetGameCenterAuth m_GameCenterAuth = new NetGameCenterAuth();
    static NetFaceBookAuth   m_FaceBookAuth   = new NetFaceBookAuth();
    static NetOneSdkAuth     m_OneSdkAuth     = new NetOneSdkAuth();

	/// <summary>
	/// Builds a new NetPlatformAuthInfo on each call. Only the auth field for the current platform
	/// is filled. For example, OneSDK sets onesdkAuth only, while None, Dev and other codes leave
	/// every auth field unset.
	/// </summary>
	public static NetPlatformAuthInfo GetPlatformAuthInfo()
	{
		NetPlatformAuthInfo authInfo = new NetPlatformAuthInfo();

		// 플랫폼
		authInfo.platform_type = NPlatformLoginManager.PlatformType;

		// 디바이스
		authInfo.os_type = NApplication.GetOScode();

		switch (NPlatformLoginManager.PlatformType)
		{
			case PlatformCode.AOS:
                authInfo.aosAuth = NPlatformLoginManager.m_GoogleAuth;
				break;
			case PlatformCode.IOS:
                authInfo.iosAuth = NPlatformLoginManager.m_GameCenterAuth;
				break;
			case PlatformCode.FaceBook:
                authInfo.faceBookAuth = NPlatformLoginManager.m_FaceBookAuth;
				break;
            case PlatformCode.OneSDK:
                authInfo.onesdkAuth = NPlatformLoginManager.m_OneSdkAuth;
                break;
			default:
				break;
		}

		return authInfo;
	}

	/// <summary>
	/// Same as GetPlatformAuthInfo but keyed on LinkedPlatformType. Only AOS, IOS and FaceBook
	/// attach an auth object; any other linked type leaves all auth fields unset.
	/// </summary>
	public static NetPlatformAuthInfo GetLinkedPlatformAuthInfo()
	{
		NetPlatformAuthInfo authInfo = new NetPlatformAuthInfo();

		// 플랫폼
		authInfo.platform_type = NPlatformLoginManager.LinkedPlatformType;

		// 디바이스
		authInfo.os_type = NApplication.GetOScode();

		switch (NPlatformLoginManager.LinkedPlatformType)
		{
			case PlatformCode.AOS:
                authInfo.aosAuth = NPlatformLoginManager.m_GoogleAuth;
				break;
			case PlatformCode.IOS:
                authInfo.iosAuth = NPlatformLoginManager.m_GameCenterAuth;
				break;
			case PlatformCode.FaceBook:
                authInfo.faceBookAuth = NPlatformLoginManager.m_FaceBookAuth;
				break;
			default:
				break;
		}

		return authInfo;
	}

    // MAC 번호 호출
    private String GetMacAddress()
    {
        // Returns the first interface, in the order GetAllNetworkInterfaces reports them, whose
        // physical address prints as non-empty; if there is none it returns an empty string.
        String ret = string.Empty;
        System.Net.NetworkInformation.NetworkInterface[] nif = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        foreach (System.Net.NetworkInformation.NetworkInterface i in nif) {
          System.Net.NetworkInformation.PhysicalAddress paddr = i.GetPhysicalAddress();
          if (paddr.ToString() != string.Empty) {
            ret = paddr.ToString();
            return ret;
            }
        }
        return string.Empty;
    }

    #region OneSDK 처리
	/// <summary>
	/// PlatformType is set to OneSDK first, so GetPlatformAuthInfo attaches m_OneSdkAuth once the
	/// title manager moves on. The auth object is filled completely before UserLogin is called.
	/// </summary>
	private void AOS_RALLETIX_onLoginSucceed(string userId, string token)
	{
        Debug.Log("AOS_RALLETIX_onLoginSucceed");

        _PlatformType = PlatformCode.OneSDK;

        NPlatformLoginManager.m_OneSdkAuth.UID = userId;
        NPlatformLoginManager.m_OneSdkAuth.OathToken = token;
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.os = 2;
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.platform = NUDWSystemManager.m_UDW.serverTypeName;
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.userID = userId;
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.account = OneSDK_FiveXignCodeActivityProxy.GetAccount();
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.mac = GetMacAddress();
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.ip = Network.player.ipAddress;
        // Null or empty device model and OS strings are stored as empty strings, so the log info
        // never holds null for them.
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.device_model = String.IsNullOrEmpty(SystemInfo.deviceModel) ? string.Empty : SystemInfo.deviceModel;
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.device_system = String.IsNullOrEmpty(SystemInfo.operatingSystem) ? string.Empty : SystemInfo.operatingSystem;
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.device_ram = NEncoder.Int32ToStr(SystemInfo.systemMemorySize);
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.idfa = NPermissionInterface.Instance.getAdvertisingId();
        NPlatformLoginManager.m_OneSdkAuth.DFLogInfo.device_id = SystemInfo.deviceUniqueIdentifier;

        // The login only moves forward if a title manager instance exists; without one the auth
        // data is filled but nothing else happens.
        if (NTitleManager.sm_Instance != null)
            NTitleManager.sm_Instance.UserLogin();
    }

	/// <summary>
	/// Goes through sm_Instance rather than this, so nothing happens if the manager has already
	/// been destroyed.
	/// </summary>
	private void AOS_RALLETIX_onLogoutSucceed()
	{
        Debug.Log("AOS_RALLETIX_onLogoutSucceed");

        if (sm_Instance != null)
            sm_Instance.UserLogout();
	}
    #endregion

    #region 로그아웃
    /// <summary>
    /// Full logout. It clears config and session, resets the selected troop to TroopsNo_1, routes
    /// to the patch stage and drops both NetManager connections. Clear runs last, so the platform
    /// codes are still set while the steps above run.
    /// </summary>
    public void UserLogout()
	{
        NConfigManager.Clear();

        // 세션 정리
        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.Reset();
        }

        if (NCardTroopInven.sm_Instance)
        {
            NCardTroopInven.sm_Instance.SelectedTroopsNo = NTroopsNo.TroopsNo_1;
        }

        if (NSession.sm_Session)
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Patch;

        if (NManagerBase.sm_BaseInstance)
            NManagerBase.sm_BaseInstance.LoadToSceneStage();

        if (NetManager.sm_Instance != null)
        {
            NetManager.sm_Instance.Disconnect();
            NetManager.sm_Instance.DisconnectGuild();
        }

        Clear();
	}
	#endregion
}
