/*
 * Shows a single modal OK box built from a prefab, fills in its caption, content and button
 * labels, and on confirm or close runs a one-shot callback held in a static field. OpenMessageBox
 * first tears down any box still tracked in sm_OkMessageBox, so only one box is referenced at a
 * time, then pushes the new dialog and records the callback. Execute and OnClick_Close follow the
 * same steps: raise DidMessageBoxOKEvent, run and drop the stored callback, then close through the
 * base class. CloseMessageBox destroys the box and discards its callback without running it.
 */
using System.Collections;
using UnityEngine;

public class NOkMessageBoxV4 : NGuiBase
{
    /// <summary>
    /// OpenMessageBox sets this only when both a target object and a non-empty function name are
    /// given; null means no callback.
    /// </summary>
    public static NEventDelegate sm_OkMessageBoxEvent;

    /// <summary>
    /// Raised on every confirm or close for all subscribers, separately from the per-box callback.
    /// </summary>
    public static event OkMessageBoxEvent DidMessageBoxOKEvent;

    public void	Awake()
    {

    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Execute()
    {
        // StartCoroutine runs DidExecute synchronously up to its first yield, so
        // DidMessageBoxOKEvent subscribers are notified before the stored callback below runs.
        StartCoroutine(DidExecute());

        // The callback is cleared before running so it fires once, even if the close path reaches
        // this box again.
        if (sm_OkMessageBoxEvent != null)
        {
            NEventDelegate callback = sm_OkMessageBoxEvent;
            sm_OkMessageBoxEvent = null;
            callback.Execute();
        }

        base.OnClick_Close();
    }

    IEnumerator DidExecute()
    {
        if (DidMessageBoxOKEvent != null)
        {
            DidMessageBoxOKEvent();
        }

        yield return null;
    }

    public static void OpenMessageBox(string cationText, string contentText, MonoBehaviour callbackObj = null, string callbackFunc = "")
    {
        // Uses the localized confirm tag as the button text.
        OpenMessageBox(cationText, contentText, NUtil.Localize("Tag_Confirm"), callbackObj, callbackFunc);
    }

    public static void OpenMessageBox(string cationText, string contentText, string buttonText, MonoBehaviour callbackObj = null, string callbackFunc = "")
    {
        // Destroys any previous box and clears its callback, so an earlier box's callback never
        // fires for this one.
        CloseMessageBox();

        sm_OkMessageBox = NManagerBase.sm_BaseInstance.PushDialog("Resources/Prefabs/UI/MsgBox/NOkMessageBoxV4PreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);

        var transList = sm_OkMessageBox.GetComponentsInChildren<Transform>();
        if (transList != null)
        {
            foreach (Transform child in transList)
            {
                switch (child.name)
                {
                    case "spCaptionText":
                        UILabel captionLabel = child.gameObject.GetComponent<UILabel>();
                        if (captionLabel)
                        {
                            captionLabel.text = cationText;
                        }
                        break;
                    case "spContentText":
                        UILabel contenetLabel = child.gameObject.GetComponent<UILabel>();
                        if (contenetLabel)
                        {
                            contenetLabel.text = contentText;
                        }
                        break;
                    case "Label_Ok":
                        UILabel okLabel = child.gameObject.GetComponent<UILabel>();
                        if (okLabel)
                        {
                            okLabel.text = buttonText;
                        }
                        break;
                }
            }
        }
        
        if (callbackObj != null && callbackFunc != string.Empty)
        {
            sm_OkMessageBoxEvent = new NEventDelegate(callbackObj, callbackFunc);
        }
        else
        {
            sm_OkMessageBoxEvent = null;
        }
    }

    public static void CloseMessageBox()
    {
        if (sm_OkMessageBox != null)
        {
            // Unity defers Destroy to the end of the frame, but the static reference is cleared at
            // once, so a new open does not see the old box.
            Destroy(sm_OkMessageBox);
        }

        sm_OkMessageBox = null;
        sm_OkMessageBoxEvent = null;
    }

    public override void OnClick_Close()
    {
        // Uses the same order as Execute (notify, then callback, then close), so closing with the
        // close button also counts as confirming.
        StartCoroutine(DidExecute());

        if (sm_OkMessageBoxEvent != null)
        {
            NEventDelegate callback = sm_OkMessageBoxEvent;
            sm_OkMessageBoxEvent = null;
            callback.Execute();
        }

        base.OnClick_Close();
    }

    static public GameObject sm_OkMessageBox = null;

    public delegate void OkMessageBoxEvent();

}
