/*
 * Yes/no price confirmation dialog. OpenNYSPriceDlg closes any previous dialog, loads and pushes
 * the prefab, fills the caption, content, yes text, currency icon and price, then stores the yes
 * and no callbacks in static fields. Each button runs its callback at most once, clears it and
 * closes the dialog. CloseMessageBox destroys the tracked dialog.
 */
using UnityEngine;

public class NYSPriceDlg : NGuiBase 
{
	/// <summary>
	/// The dialog object opened by OpenNYSPriceDlg; opening a new one first destroys the previous
	/// one.
	/// </summary>
	public static GameObject 	    sm_NYSPriceDlg				    = null;
	/// <summary>
	/// Callbacks are static, so they belong to whichever dialog was opened last.
	/// </summary>
	public static NEventDelegate    sm_YesMessageBoxEvent		= null;
    public static NEventDelegate    sm_NoMessageBoxEvent        = null;

    public static NYSPriceDlg       sm_Instance = null;

    public UILabel                  m_TxContent;
	public UILabel				    m_TxCaption;
	public UILabel				    m_TxPrice;
	public UILabel				    m_txYes;

    public GameObject[]             m_WealthIcons;

    protected override void Start()
    {
        base.Start();
        // Set in Start, so this is null between PushDialog and the dialog's first frame.
        sm_Instance = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    /// <summary>
    /// The callback is cleared before it runs so a second click cannot fire it twice.
    /// </summary>
    public void OnClick_Yes()
    {
        if (sm_YesMessageBoxEvent != null)
        {
            NEventDelegate yesEvent = sm_YesMessageBoxEvent;
            sm_YesMessageBoxEvent = null;
            yesEvent.Execute();
        }

        OnClick_Close();
    }

    public void OnClick_No()
    {
        if (sm_NoMessageBoxEvent != null)
        {
            // The no callback is cleared after it executes.
            sm_NoMessageBoxEvent.Execute();
            sm_NoMessageBoxEvent = null;
        }

        OnClick_Close();
    }

    public void UpdateWealth(WealthType eWealthType, int Count)
    {
        if (m_WealthIcons != null)
        {
            for (int i = 0; i < m_WealthIcons.Length; ++i)
            {
                if (m_WealthIcons[i] == null)
                    continue;

                // Icons are chosen by position: the icon at index (int)eWealthType is shown and
                // all others are hidden, so the array order must follow the WealthType values.
                m_WealthIcons[i].SetActive(i == (int)eWealthType);
            }
        }

        if (m_TxPrice != null)
            m_TxPrice.text = NUtil.GetMoneyString(Count.ToString());
    }

    public static void OpenNYSPriceDlg(string cationText,
                                   	   string contentText, 
									   string yesText,
                                       WealthType eWealthType,
                                   	   int Count,
                                       MonoBehaviour yesCallbackObj = null,
                                       string yesCallbackFunc = "", 
									   MonoBehaviour noCallbackObj = null,
                                       string noCallbackFunc = "")
    {
        // Closing first destroys any earlier dialog and drops its yes callback before new
        // callbacks are stored.
        CloseMessageBox();

        GameObject pOpenDlg = AssetLoader.LoadAsset<GameObject>("bundle/gui/msg/NYSPriceDlgPreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        if (pOpenDlg == null)
        {
            Debug.Log("OpenMessageBox:: bundle/gui/msg/NYSPriceDlgPreFab.prefab not found.");
            return;
        }

        sm_NYSPriceDlg = NManagerBase.sm_BaseInstance.PushDialog(pOpenDlg) as GameObject;
        if (sm_NYSPriceDlg != null)
        {
            NYSPriceDlg YSPriceDlg = sm_NYSPriceDlg.GetComponent<NYSPriceDlg>();
            if (YSPriceDlg != null)
            {
                // Null or empty strings keep the prefab's default text.
                if (YSPriceDlg.m_TxCaption != null   &&
                    string.IsNullOrEmpty (cationText) == false)
                    YSPriceDlg.m_TxCaption.text = cationText;

                if (YSPriceDlg.m_TxContent != null   &&
                    string.IsNullOrEmpty (contentText) == false)
                    YSPriceDlg.m_TxContent.text = contentText;

				if (YSPriceDlg.m_txYes != null		 &&
					string.IsNullOrEmpty (yesText) == false)
					YSPriceDlg.m_txYes.text = yesText;

                YSPriceDlg.UpdateWealth(eWealthType, Count);
            }
        }

        // Callbacks are named methods on the given objects. Without both an object and a name, the
        // stored callback is set to null.
        if (yesCallbackObj != null && string.IsNullOrEmpty(yesCallbackFunc) == false)
            sm_YesMessageBoxEvent = new NEventDelegate(yesCallbackObj, yesCallbackFunc);

        else
            sm_YesMessageBoxEvent = null;

        if (noCallbackObj != null && string.IsNullOrEmpty(noCallbackFunc) == false)
            sm_NoMessageBoxEvent = new NEventDelegate(noCallbackObj, noCallbackFunc);

        else
            sm_NoMessageBoxEvent = null;
    }

    public static void CloseMessageBox()
    {
        if (sm_NYSPriceDlg != null)
        {
            // The reference and the yes callback are cleared together with the destroy.
            Object.Destroy(sm_NYSPriceDlg);
            sm_NYSPriceDlg = null;
            sm_YesMessageBoxEvent = null;
        }
    }
}
