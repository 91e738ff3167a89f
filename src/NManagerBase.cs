/*
 * Provides the shared per-scene manager behaviour. Awake registers the instance as the static base
 * instance. Start clears a GUI-triggered session action, plays the first music and ambient clips,
 * builds the main GUI under the UI camera and opens the configured top menu. Dialogs opened
 * through PushDialog go on a list whose last entry is the topmost. PopDialog and OnDestroyGui
 * later close or prune entries from that list. Scene changes write the target stage into the
 * shared session and then go through LoadToSceneStage. When the load runs directly, the static
 * ChangeStage maps the stage to a scene path, and lobby stages go through EnterLobby. Model
 * preloading checks the asset cache, records the paths and tags it requests, and reports
 * completion through the OnEndInstanceAssetLoad hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene managers derive from this class and override the virtual hooks. The static entry points
/// (ChangeStage, EnterLobby) reach the live manager only through sm_BaseInstance.
/// </summary>
public class NManagerBase : MonoBehaviour
{
    /// <summary>
    /// Selects the top menu layout. Start passes any value other than TopMenu_None to
    /// NPanelTopMenu.OpenTopMenu, so the numeric values are only meaningful to that panel.
    /// </summary>
    public enum NTopMenu
    {
        TopMenu_None = 0,
        TopMenu_AS_G_R_D = 1,
        TopMenu_AS_G_R_D_H__OC = 2,
        TopMenu_AS_G_R_D_H = 3,
        TopMenu_AS_G_R_H = 4,
        TopMenu_CS_G_R_D_H = 5,
        TopMenu_TS_G_R_D_H = 6,
        TopMenu_SS_G_R_D_H = 7,
        TopMenu_IS_G_R_D_H = 8,
        TopMenu_Daily_G_R_D_H = 9,
        TopMenu_GF_G_R_D__C = 10,
        TopMenu_G_R_D_H = 11,
        TopMenu_AS_G_R_D_DS = 12,
        TopMenu_G_R_D_H_DS = 13,
        TopMenu_Trial_G_R_D_H = 14,
        TopMenu_GuildGold_GF_G_R__C = 15,
        TopMenu_AS_R_D_H_DS = 16,
        TopMenu_Pvp_G_R_D_T = 17,
        TopMenu_AS_R_D_T_DS = 18,
        TopMenu_AS_R_H_T_DS = 19,
        TopMenu_G_R_D_Seal = 20,
        TopMenu_GuildGold_Seal_G_R__C = 21,
    }

    /// <summary>
    /// Awake sets this to the newest manager and OnDestroy sets it back to null. The static
    /// ChangeStage and EnterLobby read AsyncLoad through it and treat a missing instance as
    /// synchronous loading.
    /// </summary>
    public static NManagerBase sm_BaseInstance = null;

    /// <summary>
    /// The camera is looked up by the name "UI Camera" the first time it is needed and then cached.
    /// If the lookup fails, the field stays null and the next caller searches again.
    /// </summary>
    public GameObject m_UiCam = null;
    /// <summary>
    /// Lazy accessor for the UI camera. It logs but still returns null when no object with that
    /// name exists in the scene.
    /// </summary>
    public GameObject UI_Cam
    {
        get
        {
            if(null == m_UiCam)
            {
                m_UiCam = GameObject.Find("UI Camera");
                if (m_UiCam == null)
                    Debug.Log("not exist UI Camera.");
            }

            return m_UiCam;
        }
    }

    /// <summary>
    /// Only element 0 is played, and only when it is non-null and NAudioManager exists.
    /// </summary>
    public AudioClip[]  m_BgmList = null;
    /// <summary>
    /// As with the music list, only the first ambient clip is used by SetMainMusic.
    /// </summary>
    public AudioClip[]  m_AmbList = null;
    /// <summary>
    /// SetMainGui falls back to this resource path only when m_MainGuiPrefab is null. An empty path
    /// means no main GUI is built.
    /// </summary>
    public String       m_MainGuiPath = string.Empty;
    /// <summary>
    /// This prefab takes precedence over m_MainGuiPath.
    /// </summary>
    public GameObject m_MainGuiPrefab = null;
    public String       m_SessionPath = string.Empty;
    public GameObject m_SessionPrefab = null;
    /// <summary>
    /// Holds the live main GUI instance. SetMainGui destroys the previous instance before creating
    /// a replacement, so repeated calls never leave two main GUIs.
    /// </summary>
    protected GameObject m_MainGui = null;

    protected GameObject m_TopMenuGui = null;

    /// <summary>
    /// Acts as a stack of open dialogs, with the topmost at the end. Entries can become null under
    /// Unity's destroyed-object comparison, and PopDialog and OnDestroyGui remove such entries.
    /// Awake creates the list, so the dialog methods expect Awake to have run.
    /// </summary>
    protected List<NGuiBase> m_DialogList = null;

    /// <summary>
    /// LoadToSceneStage overwrites this from NConstantsCS.USE_ASYNC_SCENE_LOAD on every call, so a
    /// value set through AsyncLoad lasts only until the next scene change.
    /// </summary>
    protected bool	m_AsyncLoad = false;

    public Color    m_SceneRimColor = Color.black;
    public Color    m_PlayerRimColor = Color.black;
    public NTopMenu m_TopMenu = NTopMenu.TopMenu_None;

    /// <summary>
    /// These are the model paths requested by StartInstanceAssetModelLoading, each stored once. The
    /// list is created on first use and cleared in OnDestroy.
    /// </summary>
    private List<string> m_LoadPathList = null;
    /// <summary>
    /// These are the file-name tags that match m_LoadPathList, also stored once each and created
    /// lazily.
    /// </summary>
    private List<string> m_LoadTagList = null;

    /// <summary>
    /// Update counts this down in unscaled seconds and clamps it at zero. A positive value means
    /// the wait is still running.
    /// </summary>
    protected float m_GlobalClickWaitTime = 0.0f;
    protected bool  m_ScenePresentation = false;

    /// <summary>
    /// Defaults to true. The property is virtual, so a derived manager can replace how the flag is
    /// read or written.
    /// </summary>
    protected bool  m_IsChatNoticeView = true;
    public virtual bool IsChatNoticeView 
    { 
        get { return m_IsChatNoticeView; } 
        set { m_IsChatNoticeView = value; } 
    }

    public bool AsyncLoad
    {
        get { return m_AsyncLoad; }
        set { m_AsyncLoad = value; }
    }

    public float GlobalClickWaitTime
    {
        get { return m_GlobalClickWaitTime; }
        set { m_GlobalClickWaitTime = value; }
    }

    public bool IsScenePresentation
    {
        get { return m_ScenePresentation; }
        set { m_ScenePresentation = value; }
    }

    /// <summary>
    /// Publishing the instance in Awake makes it reachable from other objects' Start methods. The
    /// dialog list must exist before any PushDialog call.
    /// </summary>
    protected virtual void Awake()
    {
        sm_BaseInstance = this;
        m_DialogList = new List<NGuiBase>();
    }

    /// <summary>
    /// The order is fixed: the session action is reset first, then music, then the main GUI, then
    /// the top menu. The top menu is therefore opened after the main GUI already exists. A missing
    /// session is only logged, and setup continues.
    /// </summary>
    protected virtual void Start()
    {
        NSession session = NSession.sm_Session;
        if (session == null)
        {
            Debug.LogError("NManagerBase::NSession is null.");
        }
        else if (session.SessionAction == NSessionAction.SessionAction_ByGui)
        {
            session.SessionAction = NSessionAction.SessionAction_None;
        }

        SetMainMusic();
        SetMainGui();

        if (m_TopMenu != NTopMenu.TopMenu_None)
            SetTopMenuGui(m_TopMenu);
    }

    // set by current local stage
    protected virtual void SetCurrentStage(NSceneStage curStage)
    {
        if (NSession.sm_Session)
        {
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = curStage;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }
    }

    /// <summary>
    /// Starts background music and ambience independently. Either one is skipped when its list is
    /// null or empty, its first clip is null, or there is no audio manager.
    /// </summary>
    public virtual void SetMainMusic()
    {
        if (null != m_BgmList && m_BgmList.Length > 0 && null != m_BgmList[0] &&
            NAudioManager.sm_Instance)
        {
            NAudioManager.sm_Instance.PlayMusic(m_BgmList[0]);
        }

        if (null != m_AmbList && m_AmbList.Length > 0 && null != m_AmbList[0] &&
             NAudioManager.sm_Instance)
        {
            NAudioManager.sm_Instance.PlayAmb(m_AmbList[0], 1, 1f, 1f);
        }
    }

    /// <summary>
    /// Replaces any existing main GUI. The prefab is tried first and the path second. With neither
    /// set, m_MainGui stays null after the old one is destroyed.
    /// </summary>
    public virtual void SetMainGui()
    {
        if (null != m_MainGui)
        {
            GameObject.Destroy(m_MainGui);
            m_MainGui = null;
        }

        if (null != m_MainGuiPrefab)
        {
            m_MainGui = SetMainGui(m_MainGuiPrefab);
        }
        else if (!string.IsNullOrEmpty(m_MainGuiPath))
        {
            m_MainGui = SetMainGui(m_MainGuiPath);
        }
    }

    /// <summary>
    /// Virtual so a derived manager can change how the top menu is opened. The base version only
    /// forwards the enum to NPanelTopMenu.
    /// </summary>
    protected virtual void SetTopMenuGui(NTopMenu topMenu)
    {
        NPanelTopMenu.OpenTopMenu(topMenu);
    }

    /// <summary>
    /// Drops the model-loading bookkeeping and clears the static instance, so the static stage
    /// helpers fall back to synchronous loading until the next manager's Awake runs.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (m_LoadTagList != null)
        {
            m_LoadTagList.Clear();
            m_LoadTagList = null;
        }

        if (m_LoadPathList != null)
        {
            m_LoadPathList.Clear();
            m_LoadPathList = null;
        }

        sm_BaseInstance = null;
    }

    /// <summary>
    /// Set on the first Update so that PushPopup runs only once per manager instance. The call
    /// comes one frame after Start rather than during it.
    /// </summary>
    protected bool m_InitPopup = false;
    /// <summary>
    /// Example of the click wait: a wait of 0.5 with frame times of 0.2 becomes 0.3, then 0.1, then
    /// -0.1, which is clamped to 0. Scaled time does not affect it, because the unscaled delta is
    /// used.
    /// </summary>
    protected virtual void Update()
    {
        if (!m_InitPopup)
        {
            m_InitPopup = true;

            if (NPopupManager.sm_Instance != null)
                NPopupManager.sm_Instance.PushPopup();
        }

        if (m_GlobalClickWaitTime > 0.0f)
        {
            m_GlobalClickWaitTime -= NUtil.UnscaledDeltaTime();

            if (m_GlobalClickWaitTime < 0.0f)
                m_GlobalClickWaitTime = 0.0f;
        }
    }

    /// <summary>
    /// Delegates application exit entirely to NApplication.
    /// </summary>
    public void QuitApp()
    {
        NApplication.AppQuit();
    }

    // 안내문이 떠있는경우 처리.
    public bool IsScreenFadePresent()
    {
        if(NScreenFadeGui.sm_Instance != null)
            return true;

        return false;
    }

    #region LoadToSceneStage

    /// <summary>
    /// Scene changes go through here after the session's ToSceneStage has been set. When async
    /// loading is on, the static ChangeStage starts the load at once, and the fade-out is still
    /// started afterwards. When it is off, this method only starts the fade-out and loads nothing
    /// itself.
    /// </summary>
    public void LoadToSceneStage()
    {
        // debug로 체크한 값을 우선 시 한다.
        m_AsyncLoad = NConstantsCS.USE_ASYNC_SCENE_LOAD;

        if (m_AsyncLoad)
            ChangeStage(NSession.sm_Session.ToSceneStage);

        // Without a UI camera the method returns before the fade. In the synchronous case, the
        // method therefore starts no scene change at all.
        if (null == m_UiCam)
        {
            m_UiCam = GameObject.Find("UI Camera");
            if (m_UiCam == null)
            {
                Debug.Log("LoadScene::not exist UI Camera.");
                
                return;
            }
        }

        // The fade-out is started with an empty string argument.
        NScreenFadeGui.StartScreenFadeGuiOut(String.Empty);
    }

    #endregion

    /// <summary>
    /// Loads the prefab synchronously with Mortality_LoadStep caching, instantiates it with no
    /// parent, then yields one frame. As an iterator, nothing happens until a caller runs it with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator SpawnObjectCo(string spawnPath)
    {
        GameObject prefab = AssetLoader.LoadAsset<GameObject>(spawnPath, true, GameLoad.CachingType.Mortality_LoadStep);
        if (null != prefab)
        {
            Instantiate(prefab);
        }
        else
        {
            Debug.Log("SpawnObjectCo:: cant find " + spawnPath);
        }

        yield return null;
    }

    #region Gui Control

    /// <summary>
    /// Loads the prefab from the path and parents the instance to the UI camera. It returns null
    /// with an error log when the asset is missing. Like CreateGui, it passes false as the last
    /// AddChild argument, whereas dialogs pass true.
    /// </summary>
    public virtual GameObject SetMainGui(string mainGuiPath)
    {
        if (null == m_UiCam)
        {
            m_UiCam = GameObject.Find("UI Camera");
            if (m_UiCam == null)
                Debug.Log("not exist UI Camera.");
        }

        GameObject resMainGui = AssetLoader.LoadAsset<GameObject>(mainGuiPath, true, GameLoad.CachingType.Mortality_LoadStep);
        if (resMainGui == null)
        {
            Debug.LogError("Gui res cant find " + mainGuiPath);
            
            return null;
        }

        // The instance returned here is not added to m_DialogList, so PopDialog never closes the
        // main GUI.
        return NGuiBase.AddChild(m_UiCam, resMainGui, false);
    }

    /// <summary>
    /// This overload takes an already loaded prefab, so no asset lookup happens. A null prefab
    /// returns null before the camera is searched.
    /// </summary>
    public virtual GameObject SetMainGui(GameObject mainGuiPrefab)
    {
        if (mainGuiPrefab == null)
            return null;

        if (null == m_UiCam)
        {
            m_UiCam = GameObject.Find("UI Camera");
            if (m_UiCam == null)
                Debug.Log("not exist UI Camera.");
        }

        return NGuiBase.AddChild(m_UiCam, mainGuiPrefab, false);
    }

	// Exist Dialog Gui
	public bool ExistDialogGui()
    {
		if (m_DialogList.Count > 0)
			return true;

		return false;
	}

    // Pop Dialog Gui (ESC Key, 일반 뒤로가기)
    public virtual bool PopDialog()
    {
        if (m_DialogList.Count > 0)
        {
            NGuiBase guiBase = m_DialogList[m_DialogList.Count - 1];
            if (guiBase != null)
            {
                guiBase.OnClick_Close();
                return true;
            }
            else
                m_DialogList.RemoveAt(m_DialogList.Count - 1);
        }

        return false;
    }

    /// <summary>
    /// Meant to be called when a dialog is destroyed. It first strips every null entry, then
    /// removes the given dialog.
    /// </summary>
    public virtual void OnDestroyGui(NGuiBase guiBase)
    {
        // Each pass removes at most one null entry and then rescans from the start, because
        // RemoveAt shifts the later indices. Example: [null, null, B] takes three passes, two
        // removals and one clean scan, ending with [B].
        while(true)
        {
            bool needRepeat = false;
            for (int i = 0; i < m_DialogList.Count; ++i)
            {
                if (m_DialogList[i] == null)
                {
                    m_DialogList.RemoveAt(i);
                    needRepeat = true;
                    break;
                }
            }

            if (needRepeat == false)
                break;
        }

        // Only the first matching entry is removed, so a dialog pushed twice still leaves one
        // reference behind.
        for (int i = 0; i < m_DialogList.Count; ++i)
        {
            if (m_DialogList[i] == guiBase)
            {
                m_DialogList.Remove(guiBase);
                break;
            }
        }
    }

    /// <summary>
    /// Instantiates the prefab under the given parent and tracks it only when its root has an
    /// NGuiBase component. Untracked instances are still returned, but back navigation through
    /// PopDialog cannot close them.
    /// </summary>
    public virtual GameObject PushDialog(GameObject parents, GameObject resObj)
    {
        GameObject guiObject = NGuiBase.AddChild(parents, resObj, true);
       
        if (guiObject != null)
        {
            NGuiBase guiBase = guiObject.GetComponent<NGuiBase>();
            if (guiBase != null)
                m_DialogList.Add(guiBase);
        }

        return guiObject;
    }

    /// <summary>
    /// Chooses the parent from the prefab's layer. Prefabs on the "GuiPopup" layer go under the "UI
    /// Camera Popup" object, while everything else, and popups when that camera is absent, goes
    /// under the main UI camera.
    /// </summary>
    public virtual GameObject PushDialog(GameObject resObj)
    {
        if (resObj == null)
            return null;

        string layerName = LayerMask.LayerToName(resObj.layer);

        // Example: a prefab on the GuiPopup layer with no popup camera in the scene logs once and
        // then falls through to the main UI camera path below.
        if (layerName.Equals("GuiPopup"))
        {
            GameObject popupUICam = GameObject.Find("UI Camera Popup");
            if (popupUICam == null)
                Debug.Log("not exist UI Camera Popup.");

            if (popupUICam != null)
                return PushDialog(popupUICam, resObj);
        }

        if (null == m_UiCam)
        {
            m_UiCam = GameObject.Find("UI Camera");
            if (m_UiCam == null)
                Debug.Log("not exist UI Camera.");
        }

        return PushDialog(m_UiCam, resObj);
    }
        
    /// <summary>
    /// Instantiates a prefab without adding it to the dialog list, so back navigation ignores the
    /// result. With no parent given, it uses m_UiCam as currently cached, without searching by
    /// name, so the field is null if nothing has looked the camera up yet.
    /// </summary>
    public virtual GameObject CreateGui(GameObject resPrefab, GameObject parents = null, GameLoad.CachingType cachingType = GameLoad.CachingType.Mortality_LoadStep)
    {
        // null check
        if (resPrefab == null)
            return null;

        GameObject guiObject = null;
        if (parents != null)
        {
            guiObject = NGuiBase.AddChild(parents, resPrefab, false);
        }
        else
        {
            guiObject = NGuiBase.AddChild(m_UiCam, resPrefab, false);
        }

        return guiObject;
    }

    /// <summary>
    /// Loads by path with the caller's caching type, then parents the instance the same way as the
    /// prefab overload. The result is untracked, like every CreateGui result. An empty path or a
    /// missing asset returns null.
    /// </summary>
    public virtual GameObject CreateGui(string resPath, GameObject parents = null, GameLoad.CachingType cachingType = GameLoad.CachingType.Mortality_LoadStep)
    {
        // null check
        if (string.IsNullOrEmpty(resPath))
            return null;

        GameObject resObj = AssetLoader.LoadAsset<GameObject>(resPath, true, cachingType);
        if (resObj == null)
        {
            Debug.LogError("PushDialog::Gui res cant find " + resPath);
            return null;
        }

        GameObject guiObject = null;
        if (parents != null)
        {
            guiObject = NGuiBase.AddChild(parents, resObj, false);
        }
        else
        {
            guiObject = NGuiBase.AddChild(m_UiCam, resObj, false);
        }

        return guiObject;
    }

    /// <summary>
    /// Loads the prefab with the given caching type and delegates to the parent-and-prefab
    /// overload, so the new dialog is tracked when it carries NGuiBase.
    /// </summary>
    public virtual GameObject PushDialog(string resPath, GameObject parents, GameLoad.CachingType cachingType = GameLoad.CachingType.Mortality_LoadStep)
    {
        // null check
        if (string.IsNullOrEmpty(resPath))
            return null;

        GameObject resObj = AssetLoader.LoadAsset<GameObject>(resPath, true, cachingType);
        if (resObj == null)
        {
            Debug.LogError("PushDialog::Gui res cant find " + resPath);
            return null;
        }

        return PushDialog(parents, resObj);
    }

    /// <summary>
    /// Loads the prefab, then lets the prefab overload choose the popup camera or the main camera
    /// from its layer.
    /// </summary>
    public virtual GameObject PushDialog(string resPath, GameLoad.CachingType cachingType = GameLoad.CachingType.Mortality_LoadStep)
    {
        // null check
        if (string.IsNullOrEmpty(resPath))
            return null;

        GameObject resObj = AssetLoader.LoadAsset<GameObject>(resPath, true, cachingType);
        if (resObj == null)
        {
            Debug.LogError("PushDialog::Gui res cant find " + resPath);
            return null;
        }

        return PushDialog(resObj);
    }
    #endregion
    
    #region GameStage

    /// <summary>
    /// Maps a stage to a scene path and asks AssetLoader to load it, never clearing all caches.
    /// Async loading follows the live manager's AsyncLoad, except for the LobbyLoading,
    /// GameLoading, CoinDozer and ShowcaseLoading stages, which always load synchronously.
    /// SceneStage_None returns before anything is touched.
    /// </summary>
    public static void ChangeStage(NSceneStage sceneStage)
    {
        if (NSceneStage.SceneStage_None == sceneStage)
            return;

        string loadLevelPath = string.Empty;

        bool delAllToLoadCaching = false;

        // Defaults to synchronous loading when no manager instance is registered.
        bool asyncLoad = false;
        if (sm_BaseInstance)
            asyncLoad = sm_BaseInstance.AsyncLoad;
        
		switch(sceneStage)
		{
		    case NSceneStage.SceneStage_Logo:
                {
                    loadLevelPath = "Resources/Scenes/sceneLogo";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Patch:
                {
                    loadLevelPath = "Resources/Scenes/scenePatch";                
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;
		   
		    // Both lobby stages delegate to EnterLobby, which picks the lobby variant and may
		    // reinitialize the current lobby instead of loading it again.
		    case NSceneStage.SceneStage_Lobby:              // -> bundle/scene/inlobby/sceneLobby
            case NSceneStage.SceneStage_LobbyInvade:        // -> bundle/scene/inlobby/sceneLobby
                EnterLobby(sceneStage);
                break;
		       
            case NSceneStage.SceneStage_LobbyLoading:
                {
                    // The LobbyLoading scene always loads synchronously, whatever the async
                    // setting.
                    asyncLoad = false;
                    loadLevelPath = "Resources/Scenes/sceneLobbyLoading";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Hero:               // -> bundle/scene/inlobby/sceneHero
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHero";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_HeroItem:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroItem";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Item:               // -> bundle/scene/inlobby/sceneItem
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItem";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ItemTrade:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItemTrade";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Rune:               // -> bundle/scene/inlobby/sceneRune
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneRune";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Shop:               // -> bundle/scene/inlobby/sceneShop
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneShop";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_SummonShop:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneSummonShop";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

		    case NSceneStage.SceneStage_Detail:             // -> bundle/scene/inlobby/sceneDetail
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneDetail";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

		    case NSceneStage.SceneStage_Enhance:            // -> bundle/scene/inlobby/sceneEnhance
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneEnhance";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_EnhancePresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneEnhancePresent";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_SkillEnhance:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneSkillEnhance";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_RandLevel:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneRandLevel";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_RandLevelPresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneRandLevelPresent";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Aventure:           // -> bundle/scene/inlobby/sceneAdventure
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneAdventure";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Guild:              // -> bundle/scene/guild/sceneGuild_001
                {
                    loadLevelPath = "bundle/scene/guild/sceneGuild_001";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_GuildDeck:
                {
                    loadLevelPath = "bundle/scene/guild/sceneGuildDeck";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_GuildSendTroop:
                {
                    loadLevelPath = "bundle/scene/guild/sceneGuildSendTroop";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_GuildBuildPresent:
                {
                    loadLevelPath = "bundle/scene/guild/sceneGuildBuildPresent";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Friend:             // -> bundle/scene/inlobby/sceneFriend
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneFriend";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Books:              // 도감.   -> bundle/scene/inlobby/sceneBook
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneBook";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_BooksDetail:        // 도감/Detail. -> bundle/scene/inlobby/sceneBookDetail
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneBookDetail";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_PromoteDetail: 
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneEvolutionDetail";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Invade:             // -> bundle/scene/invade/sceneInvade
                {
                    loadLevelPath = "bundle/scene/invade/sceneInvade";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Multi:              // Versus. -> bundle/scene/inlobby/sceneMulti
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneMulti";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

		    case NSceneStage.SceneStage_Lottery:            // -> bundle/scene/inlobby/sceneLottery
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneLottery";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

		    case NSceneStage.SceneStage_LotterySelect:      // -> bundle/scene/inlobby/sceneLotterySelect
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneLotterySelect";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

		    case NSceneStage.SceneStage_ItemLottery:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneLotteryItem";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_LotteryCard_10:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneLotteryCard_10";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_LotteryItem_10:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneLotteryItem_10";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

		    // Game and CutScene are not loaded directly here. The branch only logs, so no scene
		    // change starts; their loading stages must be requested instead.
		    case NSceneStage.SceneStage_Game:               // -> not use.
                {
                    Debug.Log("SceneStage_Game should enter by SceneStage_GameLoading");
                }
                break;

            case NSceneStage.SceneStage_GameLoading:
                {
                    // The GameLoading scene always loads synchronously, whatever the async
                    // setting.
                    asyncLoad = false;
                    loadLevelPath = "Resources/Scenes/sceneLoading";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_GameResult:
                {
                    loadLevelPath = "Resources/Scenes/sceneGameResult";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_CutScene:
            {
                Debug.Log("SceneStage_CutScene should enter by SceneStage_CutSceneLoading");
            }
            break;

            case NSceneStage.SceneStage_CutSceneLoading:
            {
                loadLevelPath = "Resources/Scenes/sceneCutSceneLoading";
                AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
            }
            break;

            case NSceneStage.SceneStage_Regist:
                {
                    loadLevelPath = "bundle/scene/intitle/sceneRegist";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ItemCombine:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItemCombine";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ItemCombinePresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItemCombinePresnet";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ItemEnhance:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItemEnhance";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ItemEnhancePresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItemEnhancePresnet";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_StructCastle:
                {
                    loadLevelPath = "Resources/Scenes/sceneStructCastle";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Promote:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroPromotion";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_PromotePresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/scenePromotePresent";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ItemMake:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItemMake";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_SealPresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroSealPresent";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_InfiniteSelect:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneInfiniteSelect";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Survival:
                {
                    loadLevelPath = "bundle/scene/survival/sceneSurvivalSelect";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_SurvivalDeck:
                {
                    loadLevelPath = "bundle/scene/survival/sceneSurvivalDeck";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Challenge:
                {
                    loadLevelPath = "bundle/scene/pvp/sceneChallenge";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Dual:
                {
                    loadLevelPath = "bundle/scene/dual/sceneDual";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_DualPick:
                {
                    loadLevelPath = "bundle/scene/dual/sceneDualPick";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ChallengeDeck:
                {
                    loadLevelPath = "bundle/scene/pvp/sceneChallengeDeck";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Quest:
                {
                    loadLevelPath = "bundle/scene/quest/sceneQuest";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Story:
                {
                    loadLevelPath = "bundle/scene/story/sceneStory";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_DevilCrystal:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneDevilCrystal";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_DevilCrystalPresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneDevilCrystalPresent";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_DevilCrystalEnhance:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneDevilCrystalEnhance";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_GameView:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneGameView";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_GameViewLoading:
                {
                    loadLevelPath = "Resources/Scenes/sceneGameViewLoading";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_RegistLoading:
                {
                    loadLevelPath = "Resources/Scenes/sceneRegistLoading";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_SelectServer:
                {
                    loadLevelPath = "Resources/Scenes/sceneSelectServer";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Raid:
                {
                    loadLevelPath = "bundle/scene/raid/sceneRaid";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_RaidDeck:
                {
                    loadLevelPath = "bundle/scene/raid/sceneRaidDeck";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Transcend:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroTranscend";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_TranscendPresent:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneTranscendPresent";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Daily:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneDailyDungeon";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Title:
                {
                    loadLevelPath = "bundle/scene/intitle/sceneTitle";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Compose:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroCompose";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_SpecialCompose:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroSpecialCompose";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ComposeDirection:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroComposeDirection";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_VisitHero:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneVisitHero";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ItemBook:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneItemBook";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_RoadTrialDeck:
                {
                    loadLevelPath = "bundle/scene/roadTrial/sceneRoadTrialDeck";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_RoadTrial:
                {
                    loadLevelPath = "bundle/scene/roadTrial/sceneRoadTrial";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ShopPackage:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneShopPackage";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_SpecialBooks:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneSpecialBook";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Costume:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneCostume";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_CostumeSet:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneCostumeSet";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_CoinDozer:
                {
                    asyncLoad = false;
                    loadLevelPath = "Resources/scene/sceneCoindozer";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_ShowcaseLoading:
                {
                    asyncLoad = false;
                    loadLevelPath = "Resources/Scenes/sceneShowcaseLoading";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Showcase:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneShowcase";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_InfinityDeck:
                {
                    loadLevelPath = "bundle/scene/infinity/sceneInfinityDeck";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_Successor:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneSuccessor";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            case NSceneStage.SceneStage_HeroDetail:
                {
                    loadLevelPath = "bundle/scene/inlobby/sceneHeroDetail";
                    AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
                }
                break;

            // An unmapped stage is logged as an error and falls back to the lobby rather than
            // leaving the current scene in place.
            default:
                Debug.LogError("NManagerBase::ChangeStage::NotExitSceneStage");
                EnterLobby(sceneStage);
                break;
        }

        // The session keeps this value as the last requested scene name, which EnterLobby compares
        // against.
        NSession.sm_Session.m_LastSceneName = loadLevelPath;
    }

    /// <summary>
    /// Clears the dialog references without closing or destroying any GUI, records the from and to
    /// stages in the session, then runs the normal load-or-fade path.
    /// </summary>
    public void ChangeStage(NSceneStage beforeStage, NSceneStage afterStage)
    {
        m_DialogList.Clear();

        NSession.sm_Session.CurrentStage = beforeStage;
        NSession.sm_Session.ToSceneStage = afterStage;

        LoadToSceneStage();
    }

    /// <summary>
    /// Chooses the lobby scene variant from progress. Variant 1 is the default. Variant 3 is used
    /// once chapter 3 of World1 is cleared on Easy. For SceneStage_Lobby, but not LobbyInvade,
    /// membership in a guild overrides both choices.
    /// </summary>
    static void EnterLobby(NSceneStage sceneStage)
    {
        string loadLevelPath = string.Empty;

        int levelIdx = 1;

        // main lobby.
        if(NUserInstance.sm_Instance != null)
        {
            if(NUserInstance.sm_Instance.IsClearChapter(3, NLevelOfDifficulty.Easy,NAdvStageDepth.World1))
            {
                levelIdx = 3;
            }            
        }

        // guild lobby.
        if (NSession.sm_Session && sceneStage == NSceneStage.SceneStage_Lobby &&
            NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.ExistGuild)
        {
            // Guild level thresholds: below 8 gives variant 2, 8 through 17 gives variant 4, and
            // 18 or above gives variant 5. Example: guild level 10 produces "sceneLobbyLv4".
            if(NGuildInven.sm_Instance.GuildLevel < 8)
            {
                levelIdx = 2;
            }
            else if(NGuildInven.sm_Instance.GuildLevel < 18)
            {
                levelIdx = 4;
            }
            else
            {
                levelIdx = 5;
            }
        }
                
        loadLevelPath = string.Format("bundle/scene/inlobby/sceneLobbyLv{0}", levelIdx);
        // When the computed lobby matches the last requested scene and a lobby manager is alive,
        // the lobby is reinitialized in place and no level load happens.
        if (string.Equals(NSession.sm_Session.m_LastSceneName, loadLevelPath) && NLobbyManager.sm_Instance != null)
        {
            NLobbyManager.sm_Instance.InitLobby();
            return;
        }

        bool delAllToLoadCaching = false;
        bool asyncLoad = false;
        if (sm_BaseInstance)
            asyncLoad = sm_BaseInstance.AsyncLoad;

        AssetLoader.LoadLevel(loadLevelPath, delAllToLoadCaching, asyncLoad);
    }
    #endregion

    /// <summary>
    /// Requests a move to the target stage and does nothing when the target is already the current
    /// stage. Leaving Game or GameView, or leaving a CutScene whose try-game state is Fail, routes
    /// through LobbyLoading. In that case the real target is kept in ToSubSceneStage.
    /// </summary>
    public void ChangeSceneNotify(NSceneStage target)
    {
        if (NSession.sm_Session.CurrentStage == target)
            return;

        NSession.sm_Session.ToSceneStage = target;

        bool autoSaveExit = false;

        if(NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_CutScene && 
            NStageInstance.sm_Instance != null && 
            NStageInstance.sm_Instance.TryGameData.m_TryGameState == NTryGameData.NTryGameState.TryGameState_Fail)
        {
            autoSaveExit = true;
        }

        // Example: with current stage Game and target Shop, ToSubSceneStage becomes Shop and
        // ToSceneStage becomes LobbyLoading.
        if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game || 
            NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_GameView || 
            autoSaveExit == true)
        {
            NSession.sm_Session.ToSubSceneStage = NSession.sm_Session.ToSceneStage;
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_LobbyLoading;
        }

        LoadToSceneStage();
    }

    /// <summary>
    /// Unlike ChangeSceneNotify, this has no same-stage check and no redirect through LobbyLoading.
    /// </summary>
    public virtual void ChangeToHero()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
        LoadToSceneStage();
    }
        
    // 다른 씬에서 Hero Pvp덱 편성 화면으로 돌아가는 경우.
    public void OnProcess_PvpDeckIn()
    {
        // Troop 1 with index 0 is used for the deck GUI and for the first spawn-list call.
        NTroopsNo troopType = NTroopsNo.TroopsNo_1;
        
        // deck.
        if (NHeroDeckInfoGui.sm_Instance)
        {
            // The troop list is cleared before the deck GUI is refilled. Each step runs only when
            // its singleton exists.
            NHeroDeckInfoGui.sm_Instance.ClearTroopInGuiList();
            NHeroDeckInfoGui.sm_Instance.SetDeckInfoGui(troopType, 0);
        }

        if (NHeroDeckInvenGui.sm_Instance)
        {
            NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession(false);
        }

        if (NHeroManager.sm_Instance)
        {
            // The two SetSpawnDeckList calls run in this order: troop 1 first, then TroopsNo_None,
            // both with index 0.
            NHeroManager.sm_Instance.SetSpawnDeckList(troopType, 0);
        }

        if (NHeroManager.sm_Instance)
        {
            NHeroManager.sm_Instance.SetSpawnDeckList(NTroopsNo.TroopsNo_None, 0);
        }
    }

    // troop User->Own
    public void OnProcess_TroopsFormationChange()
    {

    }

    // transcend completion.
    public void OnProcess_CardTranscend()
    {
        
    }

    //
    // 아이템 전체 갱신.
    //
    public virtual void OnProcess_ItemListAll()
    {
        // ItemGui인 경우 all refresh.
        if (NPanelItemInvenGui.sm_Instance)
        {
            NPanelItemInvenGui.sm_Instance.UpdateItemInven();
        }

        // 제조에 표시되는 재료 리셋.
        if (NSceneItemMakeRootGuiV3.sm_Instance)
        {
            NSceneItemMakeRootGuiV3.sm_Instance.UpdatePossibleCombineCategory();
            NSceneItemMakeRootGuiV3.sm_Instance.UpdateCombineDataSort(false);
        }

        if (NPeriodCardUnLockPopup.sm_Instance)
        {
            NPeriodCardUnLockPopup.sm_Instance.UpdateGui();
        }
    }

    /// <summary>
    /// Empty virtual hook for camera zoom notifications; derived managers supply the behaviour.
    /// </summary>
    public virtual void OnNotify_CameraZoom()
    {
      
    }

    /// <summary>
	/// 아이템 장비하기.
    /// 선택한 카드와 선택한 아이템을 모두 확인하여 phase 1을 수행하고, 받은 응답에 대해 후속처리를 해준다.
	/// </summary>
    public void OnNotifyItemEquip()
    {
        NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        if (cardInst == null)
            return;

        NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);
        if (itemInst == null)
            return;

        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemEquip(cardInst.m_CardGuid, itemInst.m_ItemGuid, false));
    }

    /// <summary>
    /// Empty virtual hook that receives the tapped object; derived managers supply the behaviour.
    /// </summary>
    public virtual void OnNotify_SimpleTap(GameObject pickedObject)
    {
        
    }

    /// <summary>
    /// Empty virtual hook for castle troop list processing.
    /// </summary>
    public virtual void OnProcess_CastleTroopList()
    {

    }

    /// <summary>
    /// Resolves which model to load for a card, then either reports completion at once when that
    /// model is cached, or records the request and starts an asynchronous load.
    /// </summary>
    public virtual void StartInstanceAssetModelLoading(NCardData cardData, int costumeIdx, bool isSuccessor)
    {
        bool isVillage = false;

        // The village model is chosen while the game state is before GameOverWait, and always in Challenge
        // or PvPFriend mode, whatever the state.
        if(NGameManager.sm_GameManager != null && (int)NGameManager.sm_GameManager.m_GameState < (int)NGameState.NGameState_GameOverWait)
        {
            isVillage = true;
        }

        if (NGameManager.sm_GameManager != null)
        {
            if (NGameManager.sm_GameManager.GetGameMode() == NGameMode.Challenge ||
                NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend)
            {
                isVillage = true;
            }
        }
        
        // The card's model path is lowercased. A costume index above 0 with matching costume data
        // replaces it entirely; index 0 or below keeps the card model.
        string modelPath = cardData.GetModelPath(isVillage, isSuccessor).ToLower();
        if (costumeIdx > 0)
        {
            NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData(costumeIdx);
            if (costumeData != null)
                modelPath = costumeData.GetModelPath();
        }


        // When the model is already cached, OnEndInstanceAssetLoad runs synchronously before this
        // method returns, and nothing is recorded or loaded.
        GameObject cache = AssetLoader.GetCaching<GameObject>(modelPath);
        if (cache != null)
        {
            OnEndInstanceAssetLoad();
            return;
        }

        if (m_LoadPathList == null)
            m_LoadPathList = new List<string>();

        if (m_LoadTagList == null)
            m_LoadTagList = new List<string>();

        // The tag is the file name without its directory or extension. For example, a path ending
        // in "/hero.prefab" gives the tag "hero".
        string modelTag = Path.GetFileNameWithoutExtension(modelPath);

        // List.Find returns null when no entry matches, so a path or tag is stored only once,
        // however many times it is requested.
        if (m_LoadPathList.Find((string s) => { return s == modelPath; }) == null)
            m_LoadPathList.Add(modelPath);

        if (m_LoadTagList.Find((string s) => { return s == modelTag; }) == null)
            m_LoadTagList.Add(modelTag);

        // The coroutine receives new single-element lists rather than the accumulated member
        // lists, so each call loads only its own model.
        List<string> loadTag = new List<string>();
        List<string> loadPath = new List<string>();
        loadTag.Add(modelTag);
        loadPath.Add(modelPath);

        // The coroutine is hosted on the AssetLoader, so its lifetime follows that object rather
        // than this manager.
        AssetLoader.sm_Instance.StartCoroutine(StartInstanceAssetLoading(loadTag, loadPath));
    }

    /// <summary>
    /// Called once per request: either immediately for a cached model or after the load coroutine
    /// finishes. Overrides must therefore work whether or not StartInstanceAssetModelLoading has
    /// returned.
    /// </summary>
    public virtual void OnEndInstanceAssetLoad()
    {
    }

    /// <summary>
    /// Loads each path in turn and waits for one load to finish before starting the next. It then
    /// calls OnEndInstanceAssetLoad and finally resets AssetLoader.CurrentStep to None.
    /// </summary>
    protected virtual IEnumerator StartInstanceAssetLoading(List<string> tagList, List<string> loadPathList)
    {
        string[] collect_tags = tagList.ToArray();
        string[] usage_list = loadPathList.ToArray();

        //collect_tag lower
        List<string> lower_collect = new List<string>();
        if (collect_tags != null)
        {
            foreach (string tag in collect_tags)
            {
                lower_collect.Add(tag.ToLower());
            }
        }

        for (int i = 0; i < loadPathList.Count; i++)
        {
            GameObject obj = null;
            // Each load uses Mortality_LoadStep caching. The loaded object is captured only in a
            // local and is not kept by this manager.
            yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(loadPathList[i], (GameObject value) => { obj = value; }, false, true, GameLoad.CachingType.Mortality_LoadStep));
        }

        OnEndInstanceAssetLoad();

        // The step reset runs after the completion hook, so code in OnEndInstanceAssetLoad still
        // sees the loader's previous step value.
        AssetLoader.CurrentStep = GameLoad.LoadAndDownloadStep.None;
    }
}
