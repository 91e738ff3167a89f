/*
 * Shows progress on the loading screen while assets are downloaded and loaded. Start resets the
 * labels and bars in Init, then launches UpdateDownLoadAndLoad. That coroutine reads AssetLoader's
 * current step and values, chooses a status text and states for a top (download) and bottom (load)
 * bar, and writes them to either fill springs or progress bars. It then restarts itself after the
 * end of the frame. A loading tip is chosen once, on the first pass, from localized keys that
 * depend on tutorial progress and player level. Callers can also fetch a random advertisement path
 * and attach one ad object as a child.
 */
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NSceneLoadingRootGui : NSceneRootGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no loading screen is alive.
    /// </summary>
    public static NSceneLoadingRootGui sm_Instance = null;

    public UIProgressBar m_LoadProgress;
    public UIProgressBar m_DownLoadProgress;

    /// <summary>
    /// m_IsFill chooses which pair is driven: the fill springs when true, the progress bars when
    /// false.
    /// </summary>
    public NFillSpring m_LoadFillSpring;
    public NFillSpring m_DownLoadFillSpring;

    public UILabel m_LoadText;

    public UILabel m_LoadValueText;         // Load 
    public UILabel m_DownLoadValueText;     // Download

    public UILabel m_TxResourceVersion;     // Resource Version

    public UILabel m_TxLoadingTip;          // Loading Tip
    public UILabel m_TxNotice;              // Notice

    public UILabel m_TxSystemMSG_DownloadMessage;

    /// <summary>
    /// These are candidate paths handed out by Get_AdPath; m_AdvObj holds the single ad instance
    /// attached through SetAd.
    /// </summary>
    public string[] m_AdvPathList;
    protected GameObject m_AdvObj = null;

    /// <summary>
    /// Stays true only until the first refresh finishes, so the tip is picked once per screen.
    /// </summary>
    bool m_bFirstUpdate = true;

    public bool m_IsFill = true;

    #region Loading Tip
    /// <summary>
    /// These pool sizes become the exclusive upper bounds of integer Random.Range calls when tip
    /// keys are built.
    /// </summary>
    int m_LoadingTip_Lv10_count = 10;
    int m_LoadingTip_Lv15_count = 10;
    int m_LoadingTip_LvAll_count = 27;
    int m_LoadingTip_Tuto_count = 1;
    #endregion Loading tip

    public GameObject AdvObj
    {
        get { return m_AdvObj; }
    }

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        Init();
        // The coroutine reschedules itself each frame, so this one start keeps the screen updating
        // until a step outside the handled cases ends it.
        StartCoroutine(UpdateDownLoadAndLoad());
    }

    protected override void OnDestroy()
    {
        // Cleared before the base teardown so no caller reaches a screen that is being destroyed.
        sm_Instance = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Blanks the status and tip text and hides every bar and percent label, so nothing stale shows
    /// before the first refresh sets visibility.
    /// </summary>
    void Init()
    {
        if(m_LoadText != null)
        {
            m_LoadText.text = string.Empty;
            m_LoadText.gameObject.SetActive(true);
        }

        if (m_TxLoadingTip != null)
            m_TxLoadingTip.text = string.Empty;

        if (m_LoadValueText != null)
        {
            m_LoadValueText.text = string.Empty;
            m_LoadValueText.gameObject.SetActive(false);
        }

        if (m_DownLoadValueText != null)
        {
            m_DownLoadValueText.text = string.Empty;
            m_DownLoadValueText.gameObject.SetActive(false);
        }

        if (m_LoadProgress != null)
            m_LoadProgress.gameObject.SetActive(false);

        if (m_LoadFillSpring != null)
            m_LoadFillSpring.gameObject.SetActive(false);

        if (m_DownLoadProgress != null)
            m_DownLoadProgress.gameObject.SetActive(false);

        if (m_DownLoadFillSpring != null)
            m_DownLoadFillSpring.gameObject.SetActive(false);

        if (m_TxNotice != null)
            m_TxNotice.gameObject.SetActive(true);

        if(m_TxSystemMSG_DownloadMessage!=null)
        {
            // NPacthManager's Localize is used when present, with NUtil.Localize as the fallback;
            // the preload tags below follow the same pattern.
            m_TxSystemMSG_DownloadMessage.text = (NPacthManager.sm_Instance ? NPacthManager.sm_Instance.Localize("SystemMSG_DownloadMessage00", true) : NUtil.Localize("SystemMSG_DownloadMessage00"));
        }
    }

    /// <summary>
    /// Returns an entry from m_AdvPathList chosen by Random.Range, or an empty string when the list
    /// is null or empty.
    /// </summary>
    public string Get_AdPath()
    {
        if (m_AdvPathList != null && m_AdvPathList.Length > 0)
        {
            int iIndex = UnityEngine.Random.Range(0, m_AdvPathList.Length - 1);
            if(iIndex < m_AdvPathList.Length)
            {
                return m_AdvPathList[iIndex];
            }
        }

        return string.Empty;
    }

    public void SetAd(GameObject AdObject)
    {
        // Only the first non-null ad is instantiated as a child; later calls are ignored while
        // m_AdvObj is set.
        if(m_AdvObj == null && AdObject != null)
        {
            m_AdvObj = NGuiBase.AddChild(gameObject, AdObject, false);
        }
    }
    
    /// <summary>
    /// Each pass maps AssetLoader.CurrentStep to a status text, two visibility flags and two fill
    /// values, and applies them. It then waits for the end of the frame and starts a fresh copy of
    /// itself. A step not listed in the switch ends the coroutine without touching the UI, which
    /// stops all further refreshes.
    /// </summary>
    IEnumerator UpdateDownLoadAndLoad()
    {        
        string strLog = string.Empty;

        bool bTopActive = false;
        float fTopValue = 0f;
        bool bBottomActive = false;
        float fBottomValue = 0f;

        // The list-up and patch-check steps only set text, so both bars stay hidden at zero.
        switch (AssetLoader.CurrentStep)
        {
            case GameLoad.LoadAndDownloadStep.UDW:
                {
                    strLog = NUtil.Localize("Tag_LoadListUp");
                }
                break;

            case GameLoad.LoadAndDownloadStep.RegistLoad:
                {
                    strLog = NUtil.Localize("Tag_LoadListUp");
                }
                break;

            case GameLoad.LoadAndDownloadStep.AssetBundleManifest:
                {
                    strLog = NUtil.Localize("Tag_LoadPatchCheck");
                }
                break;

            case GameLoad.LoadAndDownloadStep.AssetBundleInfo:
                {
                    strLog = NUtil.Localize("Tag_LoadPatchCheck");
                }
                break;

            case GameLoad.LoadAndDownloadStep.AssetBundleDownload:
                {
                    // With nothing to download, both bars stay hidden and the status text stays
                    // empty.
                    if (AssetLoader.Max > 0)
                    {
                        bTopActive = true;
                        bBottomActive = true;

                        fTopValue = AssetLoader.DownloadValue;
                        fBottomValue = AssetLoader.DownloadAndLoadListValue;

                        string format = NUtil.Localize("Format_BundleDownload");
                        if (!string.IsNullOrEmpty(format))
                        {
                            // The percent is truncated, so a list value of 0.437 formats as 43.
                            strLog = string.Format(format, (int)(AssetLoader.DownloadAndLoadListValue * 100));
                        }

                        // In path-log mode the percentage text is replaced by every URL, joined
                        // with no separator.
                        if (AssetLoader.ShowLogBundlePath)
                        {
                            string[] array = AssetLoader.DownLoadAndLoadURLs;
                            if (array != null && array.Length > 0)
                            {
                                strLog = string.Empty;

                                for (int i = 0; i < array.Length; i++)
                                    strLog += string.Format("{0}", array[i]);
                            }
                        }
                    }
                }
                break;

            // From this step on, only the bottom bar is used, tracking the combined list value.
            case GameLoad.LoadAndDownloadStep.AssetBundleCollect:
                {
                    bTopActive = false;
                    bBottomActive = true;
                    fBottomValue = AssetLoader.DownloadAndLoadListValue;

                    string format = NUtil.Localize("Format_DataCollect");
                    if (!string.IsNullOrEmpty(format))
                    {
                        strLog = string.Format(format, (int)(AssetLoader.DownloadAndLoadListValue * 100));
                    }

                    if (AssetLoader.ShowLogBundlePath)
                    {
                        string[] array = AssetLoader.DownLoadAndLoadURLs;
                        if (array != null && array.Length > 0)
                        {
                            strLog = string.Empty;

                            for (int i = 0; i < array.Length; i++ )
                                strLog += string.Format("{0}", array[i]);
                        }
                    }
                }
                break;

            case GameLoad.LoadAndDownloadStep.LoadCoroutines:
                {
                    bTopActive = false;
                    bBottomActive = true;
                    fBottomValue = AssetLoader.DownloadAndLoadListValue;

                    string format = NUtil.Localize("Format_BundleLoad");
                    if (!string.IsNullOrEmpty(format))
                    {
                        strLog = string.Format(format, (int)(AssetLoader.DownloadAndLoadListValue * 100));
                    }
                }
                break;

            case GameLoad.LoadAndDownloadStep.PreloadObject:
            case GameLoad.LoadAndDownloadStep.PreloadSkill:
                {
                    bTopActive = false;
                    bBottomActive = true;
                    fBottomValue = AssetLoader.DownloadAndLoadListValue;

                    // Picks the object tag or the skill tag, depending on which preload step is
                    // active.
                    string strCmd = AssetLoader.CurrentStep == GameLoad.LoadAndDownloadStep.PreloadObject ? (NPacthManager.sm_Instance ? NPacthManager.sm_Instance.Localize("Tag_MakeLoadObject", true) : NUtil.Localize("Tag_MakeLoadObject")) : (NPacthManager.sm_Instance ? NPacthManager.sm_Instance.Localize("Tag_LoadSkill", true) : NUtil.Localize("Tag_LoadSkill"));

                    // For example, the skill tag with a value of 0.5 becomes the tag followed by
                    // (50%); in path-log mode the name of the last preloaded object is shown
                    // instead.
                    strLog = AssetLoader.ShowLogBundlePath ? AssetLoader.LastPreloadObject : string.Format("{0}({1}%)", strCmd, (int)(AssetLoader.DownloadAndLoadListValue * 100));
                }
                break;

            default:
                yield break;
        }

        if (m_LoadText != null)
        {
            m_LoadText.text = strLog;
        }

        if(m_DownLoadValueText != null)
        {
            m_DownLoadValueText.gameObject.SetActive(bTopActive);
            if(bTopActive)
                m_DownLoadValueText.text = string.Format("{0}%", Mathf.Clamp((int)(AssetLoader.DownloadValue * 100), 0, 100));
        }
        
        // Only one bar family is written per pass; the other keeps whatever state Init left it in.
        if (m_IsFill)
        {
            if (m_LoadFillSpring != null)
            {
                m_LoadFillSpring.gameObject.SetActive(bBottomActive);
                m_LoadFillSpring.SetFillAmount(fBottomValue);
            }

            if (m_DownLoadFillSpring != null)
            {
                m_DownLoadFillSpring.gameObject.SetActive(bTopActive);
                m_DownLoadFillSpring.SetFillAmount(fTopValue);
            }
        }
        else
        {
            if (m_LoadProgress != null)
            {
                m_LoadProgress.gameObject.SetActive(bBottomActive);
                m_LoadProgress.value = fBottomValue;
            }

            if (m_DownLoadProgress != null)
            {
                m_DownLoadProgress.gameObject.SetActive(bTopActive);
                m_DownLoadProgress.value = fTopValue;
            }
        }

        if (m_TxNotice != null)
        {
            // The notice shows only while the bottom bar is inactive: the list-up and patch-check
            // steps, or a download step with nothing to fetch.
            m_TxNotice.gameObject.SetActive(!(bBottomActive || bBottomActive));
            m_TxNotice.text = strLog;
        }

        if(m_TxResourceVersion)
        {
            // Rewritten on every pass with the application version string.
            m_TxResourceVersion.text = "ver " + Application.version;
        }

        if (m_TxLoadingTip != null)
        {
            // The tip is hidden whenever the download bar is visible.
            m_TxLoadingTip.gameObject.SetActive(!bTopActive);

            if (m_bFirstUpdate)
            {
                int iRandomTip = UnityEngine.Random.Range(1, m_LoadingTip_LvAll_count);
                // Without loaded localization sources, no tip is set; because the flag is cleared
                // below, none is picked later either.
                if (LocalizationManager.Sources != null && LocalizationManager.Sources.Count > 0)
                {
                    // A player whose last cleared tutorial index is below the forced index gets a
                    // tutorial tip, overriding the general tip chosen above.
                    bool bTutorial = NConfigManager.LastClearTutorialIndex < NConfigManager.ForceTutorialIndex;

                    string strTipFormat = NUtil.Localize(string.Format("Message_TipAll_{0}", iRandomTip));
                    if (bTutorial)
                    {
                        int iRandomTuToTip = 1;
                        // With a pool of one, the key index stays 1 and Random is not called.
                        if (m_LoadingTip_Tuto_count > 1)
                        {
                            iRandomTuToTip = UnityEngine.Random.Range(1, m_LoadingTip_Tuto_count);
                        }

                        strTipFormat = NUtil.Localize(string.Format("Message_TipTuto_{0}", iRandomTuToTip));
                    }
                    else if (NUserInstance.sm_Instance != null)
                    {
                        // A player above level 15, or one with no user instance, keeps the general
                        // tip.
                        if (NUserInstance.sm_Instance.UserLevel <= 10)
                        {
                            // Range(1, 10) yields 1 to 9; the four even values keep a general tip
                            // and the five odd values pick a level-10 tip.
                            int iChance = UnityEngine.Random.Range(1, 10);
                            if (iChance % 2 == 0)
                            {
                                strTipFormat = NUtil.Localize(string.Format("Message_TipAll_{0}", iRandomTip));
                            }
                            else
                            {
                                int iRandomLv10Tip = UnityEngine.Random.Range(1, m_LoadingTip_Lv10_count);
                                strTipFormat = NUtil.Localize(string.Format("Message_Tip10_{0}", iRandomLv10Tip));
                            }
                        }
                        else if (NUserInstance.sm_Instance.UserLevel > 10 && NUserInstance.sm_Instance.UserLevel <= 15)
                        {
                            // The split is the same as for level 10 and below, except odd rolls
                            // draw from the level-15 pool.
                            int iChance = UnityEngine.Random.Range(1, 10);
                            if (iChance % 2 == 0)
                            {
                                strTipFormat = NUtil.Localize(string.Format("Message_TipAll_{0}", iRandomTip));
                            }
                            else
                            {
                                int iRandomLv15Tip = UnityEngine.Random.Range(1, m_LoadingTip_Lv15_count);
                                strTipFormat = NUtil.Localize(string.Format("Message_Tip15_{0}", iRandomLv15Tip));
                            }
                        }
                    }
                    // Prefixes the chosen tip text with the literal marker Tip!.
                    m_TxLoadingTip.text = string.Format("{0} {1}", "Tip!", strTipFormat);
                }
            }
        }

        m_bFirstUpdate = false;

        // Waiting for the end of the frame before restarting means at most one refresh runs per
        // frame.
        yield return new WaitForEndOfFrame();

        StartCoroutine(UpdateDownLoadAndLoad());
    }
}
