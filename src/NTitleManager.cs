/*
 * Runs the title scene. On Start it opens the publisher's dialog, resets the time scale, loads
 * shaders and content data, marks shop data for reload, queries UDW when the session key has
 * expired, and sets the current stage to Title. After that it schedules a platform sign-in and
 * opens the event and notice pages. OnNoticeSReady refills NNotifyInven's event and notice lists
 * from server data, filters events against dates stored in PlayerPrefs, and sets NoticeFlag, which
 * NSceneTitleRootGui checks before logging in. UserLogin, EnterLobby and ChangeEnterRegist move
 * the session toward the next scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 타이틀.
/// </summary>
public class NTitleManager : NManagerBase
{
    public class TERMS_JSON_Data
    {
        public string Terms;
        public string Privacy;
        public string Cancel;
    }

    public static NTitleManager sm_Instance = null;

    public string m_Iw_Path;
    public string m_Torvotia_Path;
    public string m_Cri_Path;

    private string m_UserTermsDlgPath = "bundle/gui/title/NUserTermsDlg.prefab";
    private string m_EventDlgPath       = "bundle/gui/etc/NAdWebPage.prefab";
    private string m_GameNoticePath     = "bundle/gui/etc/NGameNoticePage.prefab";

    /// <summary>
    /// process time for animation.
    /// </summary>
    protected float m_ProcTime = 0f;

    /// <summary>
    /// 최초 초기화
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    /// <summary>
    /// 처음 시작.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if(NSession.sm_Session != null)
        {
            switch (NSession.sm_Session.m_publisher)
            {
                // Publishers not listed here get no intro dialog.
                case NSession.Publisher.Torvotia:       PushDialog(m_Torvotia_Path, GameLoad.CachingType.Mortality_LoadStep); break;
                case NSession.Publisher.RALLETIX:      PushDialog(m_Iw_Path, GameLoad.CachingType.Mortality_LoadStep); break;
                case NSession.Publisher.CRI:         PushDialog(m_Cri_Path, GameLoad.CachingType.Mortality_LoadStep); break;
            }
        }


        NSession.TimeScale = 1.0f;

        // 셰이더 로딩


        NShaderConstants.LoadShader();

		// 컨텐츠 바이너리 로딩
		if (NDataManager.sm_Instance != null)
		{
			NDataManager.sm_Instance.LoadContentsData();
		}

		// 상용데이터 로딩한다.
		if(NShopInven.sm_Instance != null)
		{
			NShopInven.sm_Instance.DirtyFlag = true;
		}

		// UDW 초기화 한다.
		if(NSession.sm_Session != null)
		{
			// UDW is queried only when the session key has expired, and the expiry is reset even
			// when no UDW manager exists to do the query.
			if(NSession.sm_Session.IsSessionKeyExpire() == true)
			{
                bool isNull = NUDWSystemManager.sm_Instance == null;
				if(!isNull)
					NUDWSystemManager.sm_Instance.QueryUDW();
				NSession.sm_Session.ResetSessionKeyExpire();
			}
		}

		if(NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Title;
		}
        
        // Runs last, so the sign-in delay starts only after the data loading above has been
        // issued.
        StartPlatformSignIn();

    }

    /// <summary>
    /// 종료.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

	/// <summary>
	/// The delayed sign-in is always scheduled. The event and notice pages are skipped when the UDW
	/// versionStatus is 5. Unlike OnNoticeSReady, this method can open both pages when both lists
	/// are non-empty.
	/// </summary>
	public void StartPlatformSignIn()
	{
        StartCoroutine(NPlatformSignIn());

        if (NUDWSystemManager.m_UDW != null && NUDWSystemManager.m_UDW.data != null && NUDWSystemManager.m_UDW.data.versionStatus == 5)
        {
            Debug.Log("UDW versionStatus Review Server");
            return;
        }

        if (NNotifyInven.sm_Instance != null)
        {
            if (NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST.Count > 0)
            {
                StartCoroutine(OpenEventPage());
            }

            if (NNotifyInven.sm_Instance.DATA_NOTICE_URL_LIST.Count > 0)
            {
                StartCoroutine(OpenGameNoticePage());
            }
        }
    }
    /// <summary>
    /// PlatformSignIn
    /// </summary>
    /// <returns></returns>
    IEnumerator NPlatformSignIn()
    {
        // Waits three seconds before the OneSDK sign-in is requested.
        yield return new WaitForSeconds(3.0f);

        if (NPlatformLoginManager.sm_Instance != null){
            NPlatformLoginManager.sm_Instance.SignIn(PlatformCode.OneSDK, false);
        }
    }

    /// <summary>
    /// Requires NSession.sm_Session to exist. The login coroutine runs on the session object, so it
    /// follows the session's lifetime rather than this manager's.
    /// </summary>
    public void UserLogin()
    {
        // 세션 초기화 한다.
        NSession.sm_Session.Clear();
        NSession.sm_Session.ClearPacket();

        // 로비로 진행 한다.
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_UserLogin(NConfigManager.UserGuid));
    }

    public void OpenNickNameDialog()
    {
        if (NSceneTitleRootGui.sm_Instance != null)
            NSceneTitleRootGui.sm_Instance.OpenNickNameDialog();
    }

    public void EnterLobby()
    {
        // The loading stage is entered first and the sub stage names where it goes next.
        // LoadToSceneStage performs the transition.
        NSession.sm_Session.ToSceneStage    = NSceneStage.SceneStage_LobbyLoading;
        NSession.sm_Session.ToSubSceneStage = NSceneStage.SceneStage_Lobby;
        LoadToSceneStage();
    }

    public void ChangeEnterRegist()
    {
        NSession.sm_Session.ToSceneStage    = NSceneStage.SceneStage_RegistLoading;
        NSession.sm_Session.ToSubSceneStage = NSceneStage.SceneStage_Regist;
        LoadToSceneStage();
    }

    /// <summary>
    /// animation
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }



   /// <summary>
   /// Rebuilds both URL lists from scratch. An event is shown when its URL hash has no PlayerPrefs
   /// key yet (the key is then stored with an empty value), when the stored value is empty, or when
   /// the stored value differs from today's long date string.
   /// </summary>
   public void OnNoticeSReady(NNotifyInven.NOTICE_JSON_Data DATA)
   {
        if (NNotifyInven.sm_Instance == null) return;
	
		NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST.Clear();
		NNotifyInven.sm_Instance.DATA_NOTICE_URL_LIST.Clear();

        if (DATA.Event != null)
        {
            foreach (NNotifyInven.NOTICE_URL_INFO item in DATA.Event.List)
            {
                // The URL's hash code becomes the PlayerPrefs key for that event's last-seen date.
                int index =((System.String)item.URL).GetHashCode();

                if (PlayerPrefs.HasKey(index.ToString()))
                {
                    string oldDateStr = PlayerPrefs.GetString(index.ToString());
                    if (string.IsNullOrEmpty(oldDateStr))
                    {
                        NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST.Add(item);
                    }
                    else
                    {
                        string nowDateStr = System.DateTime.Now.ToLongDateString();
                        if (nowDateStr.Equals(oldDateStr, StringComparison.Ordinal) == false)
                        {
                            NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST.Add(item);
                        }
                    }
                }
                else
                {
                    PlayerPrefs.SetString(index.ToString(), string.Empty);
                    NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST.Add(item);
                }
            }
        }
     
        if (DATA.Notice != null)
        {
            foreach (NNotifyInven.NOTICE_URL_INFO item in DATA.Notice.List)
            {
                NNotifyInven.sm_Instance.DATA_NOTICE_URL_LIST.Add(item);
            }
        }
        
        if (NNotifyInven.sm_Instance != null)
        {
            NNotifyInven.sm_Instance.NoticeFlag = true;
        }

        if (NUDWSystemManager.m_UDW != null && NUDWSystemManager.m_UDW.data != null && NUDWSystemManager.m_UDW.data.versionStatus == 5)
        {
            Debug.Log("UDW versionStatus Review Server");
            return;
        }

        // Only one page opens here: events take precedence, and notices open only when there are
        // no events.
        if (NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST.Count > 0)
        {
            StartCoroutine(OpenEventPage());
        }
        else if (NNotifyInven.sm_Instance.DATA_NOTICE_URL_LIST.Count > 0)
        {
            StartCoroutine(OpenGameNoticePage());
        }
    }

    public IEnumerator OpenEventPage()
    {
        // Waits until the end of the frame, then checks the list again before pushing the dialog,
        // because it may have been cleared since the coroutine started.
        yield return new WaitForEndOfFrame();
        // 이벤트 팝업
        if (NNotifyInven.sm_Instance.DATA_EVENT_URL_LIST.Count > 0)
        {
            if (string.IsNullOrEmpty(m_EventDlgPath) == false)
            {
                GameObject obj = PushDialog(m_EventDlgPath, GameLoad.CachingType.Mortality_LoadStep);
                if (obj != null)
                {
                    // PageInit is called only after the dialog is pushed, so the page sets up on
                    // the live instance.
                    NAdWebPage comp = obj.GetComponent<NAdWebPage>();
                    if (comp != null)
                        comp.PageInit();
                }
            }
        }
    }

    public IEnumerator OpenGameNoticePage()
    {
        yield return new WaitForEndOfFrame();
        // 공지 팝업
		if (NNotifyInven.sm_Instance.DATA_NOTICE_URL_LIST.Count > 0)
		{
			if (string.IsNullOrEmpty(m_GameNoticePath) == false)
			{
				GameObject obj = PushDialog(m_GameNoticePath, GameLoad.CachingType.Mortality_LoadStep);
				if (obj != null)
				{
					NGameNoticeWebPage comp = obj.GetComponent<NGameNoticeWebPage>();
					if (comp != null)
						comp.PageInit();
				}
			}
		}
    }
}
