/*
 * Runs the loading scene's download-then-load sequence. StartDownloadAndLoad launches
 * DownloadAndLoadProcess, which fetches the manifest and bundle info when needed and puts an
 * advert on the loading GUI. It then sizes the pending download from m_DownLoadBundleTag and
 * checks free disk space. From there it either shows a yes/no prompt, starts AssetLoader's own
 * download-and-load coroutine directly, or reports too little space and quits on OK. RegistLoad
 * and OnDestroy bracket a load: the first sets AssetLoader's step and creates its download list,
 * the second resets the step to None and clears that list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NLoadingBase : NPreloadManager
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this object, so
    /// destroying an older instance never wipes a newer one's reference.
    /// </summary>
    public static NLoadingBase sm_Instance = null;

    public UILabel m_TxResourceVersion;

	/// <summary>
	/// Bundle tags whose pending download size is measured; DownLoadBundleSize lowercases each
	/// before querying AssetLoader.
	/// </summary>
	public List<string> m_DownLoadBundleTag = new List<string>();
	public List<string> m_LoadBundleTag = new List<string>();
	public bool m_UnLoadAll = true;
	public List<string> m_UnloadExceptBundleTag = new List<string>();
	public List<string> m_UnLoadBundleTag = new List<string>();
	public bool m_ClearCachingAll = true;

	public bool m_IsViewLoadPrefab = true;

    public override bool IsChatNoticeView {
        get { return false; }
    }

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        if (m_TxResourceVersion != null)
        {
            // Shows the client version with a leading V, for example "V" followed by the
            // constant's value.
            m_TxResourceVersion.text = string.Format("V{0}", NConstantsCS.ClientVersion.CLIENT_VERSION);
        }

		// 타워중복 문제로 해당부분 추가합니다.
		GameObject newObject_NPlayerPreFab = new GameObject();
		newObject_NPlayerPreFab.name = "NPlayerPreFab";

        base.Start();
    }

	protected virtual void StartDownloadAndLoad()
	{
		StartCoroutine(DownloadAndLoadProcess());
	}

	protected virtual void StartDownLoadMessage()
	{
		long _Down_Size = DownLoadBundleSize();

		// 다운로드 해야될 사이즈가 남아 있으면, 다운로드 팝업.
		if(AssetLoader.DownloadMessageBox == true && _Down_Size > 0)
		{
			// Bytes per megabyte (1024 × 1024); for example 5,242,880 bytes gives 5.0, which the
			// {0:F1} format prints as "5.0MB".
			float dividend = 1048576;
			float mValue = _Down_Size / dividend;
            string _text = "알림";
            string _content = "게임을 실행하기 위해서는 총 {0:F1}MB의\n데이터 다운로드가 필요합니다.\n지금 다운로드를 진행 하시겠습니까?\n(3G/LTE 사용시요금이 발생할 수 있으며,\n안정적인 Wi-Fi 환경에서 다운로드를\n권장 드립니다.)";

            // The language comes from a PlayerPrefs key; an unmatched or missing value keeps the
            // Korean defaults assigned above.
            switch(PlayerPrefs.GetString("I2 Language"))
            {
                case "한국어":
                    _text = "알림";
                    _content = "게임을 실행하기 위해서는 총 {0:F1}MB의\n데이터 다운로드가 필요합니다.\n지금 다운로드를 진행 하시겠습니까?\n(3G/LTE 사용시요금이 발생할 수 있으며,\n안정적인 Wi-Fi 환경에서 다운로드를\n권장 드립니다.)";
                    break;

                case "English":
                    _text = "notice";
                    _content = "To run the game a total of {0:F1} MB,\nYou need the data downloads.\nWould you like to now proceed with the download?\n(And the 3G / LTE use rates can occur,\nDownload from the reliable Wi-Fi environment\nI recommend)";
                    break;

                case "日本語":
                    _text = "通知";
                    _content = "ゲームを実行するためには、合計{0:F1}\nMBのデータのダウンロードが必要です。\n 今すぐダウンロードを続行しますか？\n3G / LTE使用料金が発生することができ、\n安定したWi - Fi環境でのダウンロードを 推奨いたします。）";
                    break;

                case "中國語":
                    _text = "通知";
                    _content = "运行游戏一共有{0:F1}MB，你需要的数据下载。\n你想现在继续进行下载？\n（而且可能会出现3G / LTE的使用率，\n从可靠的Wi - Fi环境下载我推荐)。";
                    break;

                case "臺灣語":
                    _text = "提示";
                    _content = "為了執行遊戲需要共{0:F1}MB的\n數據下載。\n現在要下載嗎 ?\n(3G / LTE使用時會發生額外的費用，\n建議在穩定的Wi - Fi環境中\n進行下載。)";
                    break;
            }

            string _Message = string.Format(_content, mValue);
			// The callbacks are given by method name as strings, so renaming YesDonwloadMessage or
			// NoDonwloadMessage below silently detaches the buttons.
			NMessageBoxYesNo _MessageBox = NMessageBoxYesNo.OpenMessageBoxYesNo(
                _text,
				_Message,
				new NEventDelegate(this, "YesDonwloadMessage"),
				new NEventDelegate(this, "NoDonwloadMessage")
				);

			if(_MessageBox != null)
			{
				// With no NPacthManager, only the No caption is replaced and Yes keeps the message
				// box's default text.
				if(NPacthManager.sm_Instance != null)
				{
					_MessageBox.TxNo = NPacthManager.sm_Instance.Localize("Label_System_Quit", true);
					_MessageBox.TxYes = NPacthManager.sm_Instance.Localize("Label_Yes", true);
				}
				else
				{
					_MessageBox.TxNo = NUtil.Localize("Label_System_Quit");
				}
			}

		}
	}

	/// <summary>
	/// The coroutine is started on AssetLoader rather than on this object, so the download keeps
	/// running even if this loading object is destroyed.
	/// </summary>
	public void YesDonwloadMessage()
	{
		if(AssetLoader.sm_Instance)
		{
			AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.StartDownloadAndLoad());
		}
	}

	/// <summary>
	/// Quits the application; it also serves as the OK callback of the not-enough-space box in
	/// DownloadAndLoadProcess.
	/// </summary>
	public void NoDonwloadMessage()
	{
		NApplication.AppQuit();
	}

	/// <summary>
	/// The base version does nothing and reports success; subclasses may override it.
	/// </summary>
	public virtual bool CleanUpUnUsedResource()
	{
		return true;
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (sm_Instance == this)
            sm_Instance = null;

        // The string form of StopCoroutine stops only coroutines that were started by that same
        // name.
        StopCoroutine("AdvertiseRolling");

        // 로드 종료했음을 알림
        AssetLoader.CurrentStep = GameLoad.LoadAndDownloadStep.None;

        if (AssetLoader.sm_Instance != null)
            AssetLoader.sm_Instance.Clear_WWW_DownLoadList();

    }

    protected override void RegistLoad()
    {
        // The step is set first. The pooling list, preload list and model instances are then
        // cleared so each registration starts from empty.
        AssetLoader.CurrentStep = GameLoad.LoadAndDownloadStep.RegistLoad;

        if (AssetLoader.sm_Instance != null)
        {
            AssetLoader.sm_Instance.Create_WWW_DownLoadList();
            AssetLoader.sm_Instance.PoolingList.Clear();
            AssetLoader.sm_Instance.PreloadObject.Clear();
        }
		AssetLoader.ClearModelInst();
    }

    protected virtual IEnumerator DownloadAndLoadProcess()
    {
        // Without an AssetLoader there is nothing to download or load, so the process ends
        // silently.
        if(AssetLoader.sm_Instance == null)
        {
            yield break;
        }

		// When the client version changes, the stored version is updated and Event_Mission_Code_1
		// is reset, so this runs once per new version.
		if(NConfigManager.LastClinetV != NConstantsCS.ClientVersion.CLIENT_VERSION)
		{
			NConfigManager.LastClinetV = NConstantsCS.ClientVersion.CLIENT_VERSION;
			NConfigManager.Event_Mission_Code_1 = false;
		}

        if (AssetLoader.UseBundleSystem == true)
        {
            // The manifest is awaited before the bundle info. Each step is skipped once its flag
            // reports it already initialised.
            if (AssetLoader.InitManifest == false)
            {
                yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.StartDownloadManifest());
            }

            if (AssetLoader.InitBundleInfomations == false)
            {
                yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.StartDownloadBundleInfo());
            }
        }

        // 대표 광고 만들기
        if(NSceneLoadingRootGui.sm_Instance != null && NSceneLoadingRootGui.sm_Instance.AdvObj == null)
        {
            GameObject obj = null;
            switch(NSession.sm_Session.m_publisher)
            {
                // Publishers differ only in which advert prefab they load; all but RALLETIX use the
                // same one.
                case NSession.Publisher.Torvotia:
                    obj = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/Adv/NAdv001.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                    break;

                case NSession.Publisher.RALLETIX:
                    obj = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/Adv/NAdv001_TW.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                    break;
                case NSession.Publisher.CRI:
                    obj = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/Adv/NAdv001.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                    break;
                default:
                    obj = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/Adv/NAdv001.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
                    break;
            }
            if (obj != null)
            {
                NSceneLoadingRootGui.sm_Instance.SetAd(obj);
            }
        }

        // 다운로드 필요한 사이즈 가져오기
        long downloadsize = DownLoadBundleSize();

        // 현재 사용가능한 디스크 가져오기
        long diskFreeSize = DiskSpace.FreeSpece;

        Debug.LogFormat("downloadSize = {0}", downloadsize);
        Debug.LogFormat("diskFreeSize = {0}", diskFreeSize);

        // -1은 실패한 경우이므로 체크하지 않음.
        if (diskFreeSize < 0 || diskFreeSize > downloadsize * 2)
        {
            // The disk check passed when free space is unknown (negative) or above twice the
            // download; for example, 300 MB needs more than 600 MB free. The prompt appears only
            // when message boxes are enabled and something remains to download. Otherwise loading
            // starts at once.
            if (AssetLoader.DownloadMessageBox == true && downloadsize > 0)
            {
                // 사이즈가 0보다 크고 다운로드 해야할 것이 있으면
                StartDownLoadMessage();
            }
            else
            {
                // 다운로드 할것이 없으면 진행.
                AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.StartDownloadAndLoad());
            }
        }
        else
        {
            // When space is insufficient, pressing OK quits through NoDonwloadMessage.
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_System_Not_Enough_FreeSize"), this, "NoDonwloadMessage");
        }
    }

	// 다운로드 할 사이즈 구하기
	public long DownLoadBundleSize()
	{
		// A null tag list yields an empty query. Without an AssetLoader the size is 0, which
		// callers treat as nothing to download.
		List<string> _Bundle_List = new List<string>();

		if(m_DownLoadBundleTag != null)
		{
			foreach(string _OneBundle in m_DownLoadBundleTag)
			{
				_Bundle_List.Add(_OneBundle.ToLower());
			}
		}

		if(AssetLoader.sm_Instance != null)
		{
			return AssetLoader.sm_Instance.CheckPreloadSize(_Bundle_List.ToArray());
		}

		return 0;
	}
}
