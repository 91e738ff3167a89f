/*
 * Confirmation box asking whether to continue by spending gold or rubies. OpenMessageBox destroys
 * any open box, pushes the prefab as a dialog, stores optional yes and no callbacks on the new
 * instance, and fills the caption, message and yes label. The yes and no clicks each run their
 * callback and then close. sm_OkMessageBox holds the pushed object, and sm_Instance holds the
 * component set in its Awake.
 */
using UnityEngine;

public class NSkipWealthDlg : NGuiBase
{
    public static GameObject sm_OkMessageBox = null;
    public static NSkipWealthDlg sm_Instance = null;

    [HideInInspector]
    public NEventDelegate sm_OkMessageBoxEvent;
    [HideInInspector]
    public NEventDelegate sm_NoMessageBoxEvent;

    public UILabel m_TxCaption;
    public UILabel m_TxMessage;
    public UILabel m_TxYes;

    void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public static void OpenMessageBox(WealthType use, MonoBehaviour callbackObj = null, string callbackFunc = "", MonoBehaviour noCallbackObj = null, string noCallbackFunc = "")
    {
        // WealthType.None opens nothing.
        if (use == WealthType.None)
            return;

        // Any open box is destroyed first, so at most one is tracked.
        CloseMessageBox();
        sm_OkMessageBox = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NSkipWealthDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);

        if (sm_OkMessageBox == null)
            return;

        NSkipWealthDlg dlg = sm_OkMessageBox.GetComponent<NSkipWealthDlg>();
        
        if (dlg == null)
            return;

        // A callback is stored only when both a target and a non-empty method name are given.
        if (callbackObj != null && string.IsNullOrEmpty(callbackFunc) == false)
            dlg.sm_OkMessageBoxEvent = new NEventDelegate(callbackObj, callbackFunc);

        if (noCallbackObj != null && string.IsNullOrEmpty(noCallbackFunc) == false)
            dlg.sm_NoMessageBoxEvent = new NEventDelegate(noCallbackObj, noCallbackFunc);

        // Labels are written through sm_Instance rather than dlg, which relies on the pushed box's
        // Awake having already set it.
        if (sm_Instance.m_TxCaption != null)
            sm_Instance.m_TxCaption.text = NUtil.Localize("Label_Common_Notify");

        // Only gold and ruby set a message. Other types leave the prefab's text.
        if (use == WealthType.Gold)
            sm_Instance.m_TxMessage.text = string.Format(NUtil.Localize("Label_Wealth_Continue"), NUtil.Localize("WealthType_Gold"));
        else if (use == WealthType.Ruby)
            sm_Instance.m_TxMessage.text = string.Format(NUtil.Localize("Label_Wealth_Continue"), NUtil.Localize("WealthType_Ruby"));
        
        if (sm_Instance.m_TxYes != null)
            sm_Instance.m_TxYes.text = NUtil.Localize("Label_Common_Continue");
    }

    public static void CloseMessageBox()
    {
        if (sm_OkMessageBox != null)
        {
            Destroy(sm_OkMessageBox);
            sm_OkMessageBox = null;
        }
    }

    public override void OnNotify_Close()
    {
        CloseMessageBox();
    }

    public void OnClick_Yes()
    {
        if (sm_OkMessageBoxEvent != null)
            sm_OkMessageBoxEvent.Execute();

        // The callback runs before the box closes.
        OnClick_Close();
    }

    public void OnClick_No()
    {
        if (sm_NoMessageBoxEvent != null)
            sm_NoMessageBoxEvent.Execute();

        OnClick_Close();
    }
}
