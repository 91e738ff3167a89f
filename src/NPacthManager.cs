/*
 * Runs the patch scene. Start marks the session stage as Patch and sends a UDW query, and the
 * reply arrives through the DidOnUDWReady event subscribed in Awake. An Ok reply sets the game
 * server and an optional CDN path, then starts DownloadAndLoadProcess; other states open message
 * boxes that end in AppQuit or, for Market, open the shop URL. When bundles finish downloading,
 * OnNotify_OnDownLoadBundle stops the intro video, waits for game data to load and hands off to
 * the Title stage through AssetLoader. Localize serves loading-screen labels from inspector arrays
 * indexed by the saved language and falls back to NUtil.Localize.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

using UnityEngine.Video;

using CinemaDirector;

public class NPacthManager : NLoadingBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; it is null whenever no patch scene is alive.
    /// </summary>
    public static NPacthManager sm_Instance = null;

    /// <summary>
    /// Optimize is called on it once bundles are downloaded, just before data loading starts.
    /// </summary>
    public Cutscene 	m_OptimizeObject  = null;
    public Camera m_VideoCam = null;
    protected VideoPlayer m_VideoPlayer = null;
    /// <summary>
    /// Set on the first successful Play so StartVideo starts playback only once; StopVideo does not
    /// reset it, so a later StartVideo call will not replay.
    /// </summary>
    protected bool m_VideoFlag = false;

    /// <summary>
    /// Each Label_ array holds one string per language, indexed by the langCode that Localize
    /// derives; a null array or one too short for that index falls back to NUtil.Localize.
    /// </summary>
    public string[] Label_Tag_LoadListUp;
    public string[] Label_Format_BundleLoad;
    public string[] Label_Tag_LoadPatchCheck;
    public string[] Label_Format_BundleDownload;
    public string[] Label_Format_DataCollect;
    public string[] Label_Label_System_Quit;
    public string[] Label_Label_Yes;
    public string[] Label_Label_No;
    public string[] Label_SystemMSG_DownloadMessage00;
    public string[] Label_Label_Common_Notify;
    public string[] Label_Message_System_Check_Network_Connect;
    public string[] Label_Tag_MakeLoadObject;
    public string[] Label_Tag_Confirm;
    public string[] Label_DownloadFailed;
    public string[] Label_DownloadRetry;
    public string[] Label_DownloadFailed_Info;

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
        // Subscribed in Awake so the handler is in place before Start sends the query; OnDestroy
        // removes it so the static event keeps no destroyed instance.
        NUDWSystemManager.DidOnUDWReady += OnUDWReady;
        // Cleared so bundle info and the manifest count as not yet initialized for this pass.
        AssetLoader.InitBundleInfomations = false;
        AssetLoader.InitManifest = false;
    }

    protected override void Start()
    {
        base.Start();

        if (NSession.sm_Session)
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Patch;
        }

        QueryUDW();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
        NUDWSystemManager.DidOnUDWReady -= OnUDWReady;
    }

    protected override void RegistLoad()
    {
        base.RegistLoad();
    }

    public override void OnNotify_OnDownLoadBundle()
    {
        StartCoroutine(RegistLoadCo());
    }

    protected void QueryUDW()
    {
        AssetLoader.CurrentStep = GameLoad.LoadAndDownloadStep.UDW;

        NUDWSystemManager.sm_Instance.ResetUDW();
        // A false return only logs an error; no retry or message box follows, so the scene waits
        // for a DidOnUDWReady call.
        if (NUDWSystemManager.sm_Instance.QueryUDW() == false)
        {
            Debug.LogError("Failed DownloadAndLoadProcess");
        }
    }

    public void StartVideo()
    {
        if (NSceneLoadingRootGui.sm_Instance != null)
        {
            // Looked up on every call, so each call replaces the earlier reference; if the loading
            // GUI is gone, the previous player is kept.
            m_VideoPlayer = NSceneLoadingRootGui.sm_Instance.GetComponent<VideoPlayer>();
        }

        if (m_VideoPlayer != null && m_VideoFlag == false)
        {
            m_VideoPlayer.targetCamera = m_VideoCam;
            m_VideoPlayer.Play();
            m_VideoFlag = true;
            if (NConfigManager.MuteMusic == true)
            {
                // Only audio track 0 is muted, following the music mute setting.
                m_VideoPlayer.SetDirectAudioMute(0, true);
            }
        }
    }

    public void StopVideo()
    {
        if (m_VideoPlayer != null)
            m_VideoPlayer.Stop();
    }

    public IEnumerator RegistLoadCo()
    {
        StopVideo();

        if (m_OptimizeObject != null)
        {
            m_OptimizeObject.Optimize();
        }

        // Skipped when data is already loaded, so the wait loop below exits at once.
        if (NDataManager.sm_Instance != null && NDataManager.sm_LoadedComplete == false)
        {
            NDataManager.sm_Instance.StartCoroutine(NDataManager.sm_Instance.LoadDataCo());
        }

        // Checks once per frame end until data is loaded; if NDataManager has no instance, the
        // loop keeps waiting.
        while (true)
        {
            if (NDataManager.sm_Instance != null && NDataManager.sm_LoadedComplete == true)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        // Title is set as the target before the preload so OnPre_Load receives it.
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Title;
        AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.OnPre_Load(NSession.sm_Session.ToSceneStage, string.Empty));
    }

    public void OnUDWReady(NUDWSystemManager.UDW_JSON_Data _udw)
    {
        if (_udw == null)
        {
            return;
        }

        switch (NUDWSystemManager.ConvertCodeState(_udw.Code))
        {
            case NUDWSystemManager.UDW_Code_State.Ok:
                {
                    if (String.IsNullOrEmpty(_udw.Url) == false)
                    {
                        NSession.sm_Session.Set_UDW_Gameserver(_udw.Url);
                        // The seed request is sent only while the application is not marked dirty.
                        if (NApplication.sm_Instance != null && NApplication.sm_Instance.IsDirty == false)
                        {
                            NApplication.sm_Instance.SendRequestSeed();
                        }
                    }
                    else
                    {
                        Debug.LogError("UDW.Url is null");
                        // With no URL in the reply, a fixed local host is set so the session still
                        // has a game server value.
                        NSession.sm_Session.Set_UDW_Gameserver("127.0.0.1");
                    }

                    // An empty ext leaves AssetLoader's current CDN path unchanged.
                    if (String.IsNullOrEmpty(_udw.ext) == false && AssetLoader.sm_Instance != null)
                    {
                        AssetLoader.sm_Instance.UDW_CDN_PATH = _udw.ext;
                    }

                    // Runs after both URL branches, so downloading starts even when the fallback
                    // server was set.
                    StartCoroutine(DownloadAndLoadProcess());
                }
                break;
            case NUDWSystemManager.UDW_Code_State.Check:
                {
                    // The box's only callback quits the app.
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), _udw.Msg, this, "AppQuit");
                }
                break;
            case NUDWSystemManager.UDW_Code_State.Market:
                {
                    // The first callback opens the shop and the second quits the app.
                    NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), _udw.Msg, this, "CallOpenshopCoroutine", this, "AppQuit");
                }
                break;
            case NUDWSystemManager.UDW_Code_State.Unknown:
                {
                    // The raw code is formatted into the localized text, so unrecognized codes are
                    // still shown to the user.
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("UDW_Unknown"), _udw.Code), this, "AppQuit");
                }
                break;
            // These three states share one box and one text, differing only in the code shown.
            case NUDWSystemManager.UDW_Code_State.ReconfirmParam:
            case NUDWSystemManager.UDW_Code_State.DB_Error:
            case NUDWSystemManager.UDW_Code_State.ServerList_Error:
                {
                    NOkUDWBox.OpenUDWBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("UDW_ReconfirmParam"), _udw.Code), this, "AppQuit");
                }

                break;
        }
    }

    /// <summary>
    /// Called by the Market message box through its method name string; renaming it breaks that
    /// dialog.
    /// </summary>
    public void CallOpenshopCoroutine()
    {
        StartCoroutine("OpenShopURL");
    }

    public IEnumerator OpenShopURL()
    {
        // Defers the work to the end of the frame in which the button was pressed.
        yield return new WaitForEndOfFrame();

        if (NUDWSystemManager.sm_Instance != null)
        {
            Application.OpenURL(NUDWSystemManager.m_UDW.Url);
            // Runs the handler again with the same stored reply, so a Market state opens the
            // Market box again after the store opens.
            OnUDWReady(NUDWSystemManager.m_UDW);
        }
    }

    public void AppQuit()
    {
        NApplication.AppQuit();
    }

    public string Localize(string str, bool isNullCheck = true)
    {
        string localizeString = string.Empty;
        // Stays 0 when the saved language is missing or not listed, so the first entry of each
        // array is used.
        int langCode = 0;
        switch (PlayerPrefs.GetString("I2 Language"))
        {
            case "한국어":
                langCode = 0;
                break;
            case "English":
                langCode = 1;
                break;
            case "日本語":
                langCode = 2;
                break;
            case "中國語":
                langCode = 3;
                break;
            case "臺灣語":
                langCode = 4;
                break;
        }
        
        // Each key reads the array named Label_ plus that key; an unknown key leaves the result
        // empty.
        switch (str)
        {
            case "Tag_LoadListUp":
                if (Label_Tag_LoadListUp != null && langCode < Label_Tag_LoadListUp.Length)
                {
                    localizeString = Label_Tag_LoadListUp[langCode];
                }
                break;
            case "Format_BundleLoad":
                if (Label_Format_BundleLoad != null && langCode < Label_Format_BundleLoad.Length)
                {
                    localizeString = Label_Format_BundleLoad[langCode];
                }
                break;
            case "Tag_LoadPatchCheck":
                if (Label_Tag_LoadPatchCheck != null && langCode < Label_Tag_LoadPatchCheck.Length)
                {
                    localizeString = Label_Tag_LoadPatchCheck[langCode];
                }
                break;
            case "Format_BundleDownload":
                if (Label_Format_BundleDownload != null && langCode < Label_Format_BundleDownload.Length)
                {
                    localizeString = Label_Format_BundleDownload[langCode];
                }
                break;
            case "Format_DataCollect":
                if (Label_Format_DataCollect != null && langCode < Label_Format_DataCollect.Length)
                {
                    localizeString = Label_Format_DataCollect[langCode];
                }
                break;
            case "Label_System_Quit":
                if (Label_Label_System_Quit != null && langCode < Label_Label_System_Quit.Length)
                {
                    localizeString = Label_Label_System_Quit[langCode];
                }
                break;
            case "Label_Yes":
                if (Label_Label_Yes != null && langCode < Label_Label_Yes.Length)
                {
                    localizeString = Label_Label_Yes[langCode];
                }
                break;
            case "Label_No":
                if (Label_Label_No != null && langCode < Label_Label_No.Length)
                {
                    localizeString = Label_Label_No[langCode];
                }
                break;
            case "SystemMSG_DownloadMessage00":
                if (Label_SystemMSG_DownloadMessage00 != null && langCode < Label_SystemMSG_DownloadMessage00.Length)
                {
                    localizeString = Label_SystemMSG_DownloadMessage00[langCode];
                }
                break;
            case "Label_Common_Notify":
                if (Label_Label_Common_Notify != null && langCode < Label_Label_Common_Notify.Length)
                {
                    localizeString = Label_Label_Common_Notify[langCode];
                }
                break;
            case "Message_System_Check_Network_Connect":
                if (Label_Message_System_Check_Network_Connect != null && langCode < Label_Message_System_Check_Network_Connect.Length)
                {
                    localizeString = Label_Message_System_Check_Network_Connect[langCode];
                }
                break;
            case "Tag_MakeLoadObject":
                if (Label_Tag_MakeLoadObject != null && langCode < Label_Tag_MakeLoadObject.Length)
                {
                    localizeString = Label_Tag_MakeLoadObject[langCode];
                }
                break;
            case "Tag_Confirm":
                if (Label_Tag_Confirm != null && langCode < Label_Tag_Confirm.Length)
                {
                    localizeString = Label_Tag_Confirm[langCode];
                }
                break;
            case "DownloadFailed":
                if (Label_DownloadFailed != null && langCode < Label_DownloadFailed.Length)
                {
                    localizeString = Label_DownloadFailed[langCode];
                }
                break;
            case "DownloadRetry":
                if (Label_DownloadRetry != null && langCode < Label_DownloadRetry.Length)
                {
                    localizeString = Label_DownloadRetry[langCode];
                }
                break;
            case "DownloadFailed_Info":
                if (Label_DownloadFailed_Info != null && langCode < Label_DownloadFailed_Info.Length)
                {
                    localizeString = Label_DownloadFailed_Info[langCode];
                }
                break;
        }

        // With isNullCheck false, an empty string can be returned. Otherwise an empty result falls
        // back to NUtil.Localize with the same key; for example, langCode 4 with a three-entry
        // array reaches this fallback.
        if (isNullCheck && string.IsNullOrEmpty(localizeString))
        {
            return NUtil.Localize(str);
        }

        return localizeString;
    }

}
