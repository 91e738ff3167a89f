/*
 * Drives the title screen's login widgets on top of NGuiBase and publishes itself through
 * sm_Instance between Awake and OnDestroy so that NTitleManager and other managers can reach it.
 * Start hides the server list on the LIVE server, shows the app version, hides the platform
 * groups, then restores the saved server toggle and resets the login buttons. Touch and click
 * handlers pick NPlatformLoginManager.PlatformType for the current OS and market, then either ask
 * NTitleManager to log in, open the nickname dialog or start a platform sign-in.
 * UpdateAuthFinishedBtn is the callback side that updates the buttons once a sign-in has finished.
 */
using UnityEngine;

/// <summary>
/// title usage.
/// </summary>
public class NSceneTitleRootGui : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code must null-check it before and after
    /// this screen's lifetime.
    /// </summary>
    public static NSceneTitleRootGui sm_Instance = null;
    public UIToggle m_ToggleOffline;

    public GameObject   m_DlgNickNameLoginPrefab;
    public GameObject   m_BtnOpenOption;
    public GameObject   m_BtnGuest;
    public GameObject   m_objSeverList;
    public UILabel      m_TouchLabel;

    //연결 그룹
    public GameObject m_wgIOSGroup;
    public GameObject m_wgAOSGroup;

    // 서버 셀렉트 GUI
    public GameObject m_wgSeverGroup;
    public UIToggle[] m_TgSeverSelect;
    public UILabel    m_lbVersion;

    // debug text.
    private string mStatusText = "Ready.";

    /// <summary>
    /// Constructor.
    /// </summary>
    public NSceneTitleRootGui()
    {
    }

    /// <summary>
    /// 최초 초기화
    /// </summary>
    void Awake()
    {
        sm_Instance = this;
    }

    /// <summary>
    /// GUI 시작되면서 초기화
    /// </summary>
    protected override void Start()
    {
        // The server picker stays visible for every server except LIVE, and it is left as is when
        // no session exists yet.
        if (m_objSeverList != null && NSession.sm_Session != null)
        {
            if (NSession.sm_Session.UDWSelecteServer == NSession.UDWServerList.LIVE)
            {
                m_objSeverList.SetActive(false);
            }
        }

        if (m_lbVersion != null)
        {
            m_lbVersion.text = string.Format("ver : {0}", UnityEngine.Application.version);
        }

        if (m_wgAOSGroup != null)
            m_wgAOSGroup.gameObject.SetActive(false);
        if (m_wgIOSGroup != null)
            m_wgIOSGroup.gameObject.SetActive(false);
        if (m_BtnGuest != null)
            m_BtnGuest.SetActive(false);
        if (m_wgSeverGroup != null)
            m_wgSeverGroup.gameObject.SetActive(false);

        // 서버 연결 체크
        SetLastServer();

        // Runs after SetLastServer, so the saved server toggle is restored before the login
        // widgets are reset.
        UpdateAuthLoginBtn();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    private void ShowOptionBtn(bool show)
    {
        if(m_BtnOpenOption != null)
        {
            m_BtnOpenOption.SetActive(show);
        }
    }

    /// <summary>
    /// Hides the touch label, the guest button, the server group and both platform groups. The
    /// touch label comes back only in a Windows standalone player, and only when at least one
    /// platform group is assigned.
    /// </summary>
    public void UpdateAuthLoginBtn()
    {
        if (m_TouchLabel != null)
            m_TouchLabel.gameObject.SetActive(false);

        //비회원 Off
        if (m_BtnGuest != null)
            m_BtnGuest.SetActive(false);

        //접속애니메이션 Off
        if (m_wgSeverGroup != null)
        {
            bool _SeverActive = false;
            m_wgSeverGroup.gameObject.SetActive(_SeverActive);
        }

        if (m_wgAOSGroup != null)
        {
            m_wgAOSGroup.SetActive(false);

            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (m_TouchLabel != null)
                    m_TouchLabel.gameObject.SetActive(true);
            }
        }

        if (m_wgIOSGroup != null)
        {
            m_wgIOSGroup.SetActive(false);

            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (m_TouchLabel != null)
                    m_TouchLabel.gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// 로비를 시작한다.
    /// </summary>
    public void OnClick_ChangeToLobby()
    {
        // 로비를 로딩한다.

        if (NTitleManager.sm_Instance)
        {
            // UserLogin clears the session and starts the login request with the stored user guid.
            NTitleManager.sm_Instance.UserLogin();
        }
    }

    /// <summary>
    /// Button handler for nickname login. It returns early when notices have not arrived yet
    /// (NoticeFlag false) and the current platform is already authenticated. Otherwise it chooses
    /// the platform type from the OS and market. Only a non-Steam Windows build goes on at once to
    /// the lobby or to the nickname dialog.
    /// </summary>
    public void OnClick_LoginNickname(int value)
    {
        string tUserGuid = NConfigManager.UserGuid;

        if (NSession.sm_Session == null)
        {
            Debug.Log("NSession.sm_Session == null");
            return;
        }

        if (NNotifyInven.sm_Instance != null)
        {
            if (NNotifyInven.sm_Instance.NoticeFlag == false)
            {
                if (NPlatformLoginManager.authenticated(NPlatformLoginManager.PlatformType))
                {
                    return;
                }
            }
        }

        // On Windows, Steam builds only record Steam as the platform when value is 0. Every other
        // market is treated as a dev login keyed by the saved guid.
        if(Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (NConstants.sm_Instance.UDW_market == MarketType.Steam)
            {
                if (value == 0)
                    NPlatformLoginManager.PlatformType = PlatformCode.Steam;
            }
            else
            {
                NPlatformLoginManager.PlatformType = PlatformCode.Dev;

                // A stored guid means this device has logged in before, so it goes straight to
                // login. An empty guid asks for a nickname first.
                if (!string.IsNullOrEmpty(tUserGuid))
                    OnClick_ChangeToLobby();
                else
                    OpenNickNameDialog();
            }

        }
        else
        {
            // On any other OS, value 0 selects AOS. Other values leave PlatformType unchanged.
            if (value == 0)
                NPlatformLoginManager.PlatformType = PlatformCode.AOS;
        }

    }

    public void OnClick_Auth(int value)
    {

        if (NPlatformLoginManager.sm_Instance == null)
        {
            Debug.Log("NPlatformLoginManager is null");
            return;
        }


        // Maps button values to platforms: 1 IOS, 2 AOS, 3 FaceBook, 4 Guest. Any other value does
        // nothing.
        switch (value)
        {
            case 1:
                NPlatformLoginManager.sm_Instance.SignIn(PlatformCode.IOS, false);
                break;
            case 2:
                NPlatformLoginManager.sm_Instance.SignIn(PlatformCode.AOS, false);
                break;
            case 3:
                NPlatformLoginManager.sm_Instance.SignIn(PlatformCode.FaceBook, false);
                break;
            case 4:
                NPlatformLoginManager.sm_Instance.SignIn(PlatformCode.Guest, false);
                break;
        }

    }

    public void OpenNickNameDialog()
    {
        NManagerBase.sm_BaseInstance.PushDialog(this.gameObject, m_DlgNickNameLoginPrefab);
    }

    /// <summary>
    /// A desktop build that is not on Steam uses the dev path and returns. A Steam desktop build
    /// sets PlatformType to Steam and falls through to the authentication check below, like mobile
    /// builds do.
    /// </summary>
    public void TouchScreen()
    {


        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (NConstants.sm_Instance.UDW_market == MarketType.Steam)
            {
                NPlatformLoginManager.PlatformType = PlatformCode.Steam;
            }
            else
            {
                NPlatformLoginManager.PlatformType = PlatformCode.Dev;

                if (!string.IsNullOrEmpty(NConfigManager.UserGuid))
                    OnClick_ChangeToLobby();
                else
                    OpenNickNameDialog();

                return;
            }
        }

        if (NPlatformLoginManager.sm_Instance != null)
        {
            Debug.LogFormat("PlatformType - {0}", NPlatformLoginManager.PlatformType.ToString());
            // Known platform types log in only once they are authenticated, so a touch before
            // sign-in completes does nothing. Any other type starts a OneSDK sign-in.
            switch (NPlatformLoginManager.PlatformType)
            {
                case PlatformCode.FaceBook:
                case PlatformCode.Guest:
                case PlatformCode.IOS:
                case PlatformCode.AOS:
                case PlatformCode.Steam:
                case PlatformCode.OneSDK:
                    {
                        if (NPlatformLoginManager.authenticated(NPlatformLoginManager.PlatformType))
                        {
                            if (NTitleManager.sm_Instance != null)
                            {
                                NTitleManager.sm_Instance.UserLogin();
                            }
                        }
                    }
                    break;
                default:
                    {
                        NPlatformLoginManager.sm_Instance.SignIn(PlatformCode.OneSDK, false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// On success, the touch label replaces the guest button as the prompt to continue. In both
    /// cases the option screen, if open, refreshes its platform buttons.
    /// </summary>
    public void UpdateAuthFinishedBtn(bool sucess)
    {
        if (sucess == true)
        {
            Debug.Log("UpdateAuthFinishedBtn - success");

            if (m_BtnGuest != null)
                m_BtnGuest.SetActive(false);

            if (m_TouchLabel != null)
                m_TouchLabel.gameObject.SetActive(true);

        }
        else
        {
            Debug.Log("UpdateAuthFinishedBtn - false");

            if (m_wgAOSGroup != null)
                m_wgAOSGroup.gameObject.SetActive(true);
            if (m_wgIOSGroup != null)
                m_wgIOSGroup.gameObject.SetActive(false);

            if (m_wgAOSGroup != null)
                m_wgAOSGroup.gameObject.SetActive(false);
        }
        if(NGameOptionGui.sm_Instance != null)
        {
            NGameOptionGui.sm_Instance.UpdatePlatformLoginButtons();
        }
    }

    //===============================================================================
    // 서버 셀렉트 부분
    public void OnClick_SelectSever(int server)
    {
        // Saves the chosen server only when it differs from the stored one, then reselects the
        // matching toggle.
        if(NConfigManager.LastSelectServer != server)
        {
            NConfigManager.LastSelectServer = server;
        }

        SetLastServer();
    }

    /// <summary>
    /// LastSelectServer is treated as 1-based. For example, 3 selects m_TgSeverSelect[2], and 0 or
    /// a negative value is clamped to index 0. Indexes past the array end are ignored, and the
    /// toggle is only ever set to true here.
    /// </summary>
    public void SetLastServer()
    {
        if (m_TgSeverSelect != null)
        {
            int server = NConfigManager.LastSelectServer - 1;
            if (server < 0) server = 0;

            if (server < m_TgSeverSelect.Length)
            {
                if (m_TgSeverSelect[server] != null)
                {
                    m_TgSeverSelect[server].value = true;
                }
            }
        }
    }
}
