/*
 * Opens a single static OK box from its own prefab. Opening closes any tracked box, fills the
 * caption and content labels found by child name, and stores an optional callback. Execute
 * notifies DidUDWBoxOKEvent subscribers, then runs and clears the callback, then closes the
 * dialog. CloseUDWBox destroys the box and drops the callback without running it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NOkUDWBox : NGuiBase
{

    public static NEventDelegate sm_OkUDWBoxEvent;
        
    public static event OkMessageBoxEvent DidUDWBoxOKEvent;

    public void Awake()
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
        // DidUDWBoxOKEvent fires synchronously here, before the stored callback, because the
        // coroutine runs up to its first yield inside StartCoroutine.
        StartCoroutine(DidExecute());

        if (sm_OkUDWBoxEvent != null)
        {
            // The callback runs first and the static is cleared afterwards, so sm_OkUDWBoxEvent
            // still refers to it while it executes.
            sm_OkUDWBoxEvent.Execute();
            sm_OkUDWBoxEvent = null;
        }

        OnClick_Close();       
    }

    IEnumerator DidExecute()
    {
        if (DidUDWBoxOKEvent != null)
        {
            DidUDWBoxOKEvent();
        }

        yield return null;
    }

    public static void OpenUDWBox(string cationText, string contentText, MonoBehaviour callbackObj = null, string callbackFunc = "")
    {
        // Destroys any earlier box and clears its callback before the new one is pushed.
        CloseUDWBox();

        sm_OkUDWBox = NManagerBase.sm_BaseInstance.PushDialog("Resources/Prefabs/UI/MsgBox/NOkUDWBoxPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);

        var transList = sm_OkUDWBox.GetComponentsInChildren<Transform>();
        if (transList != null)
        {
            foreach (Transform child in transList)
            {
                if (child.name == "spCaptionText")
                {
                    UILabel captionLabel = child.gameObject.GetComponent<UILabel>();
                    if (captionLabel)
                    {
                        captionLabel.text = cationText;
                    }
                }
                else if (child.name == "spContentText")
                {
                    UILabel msgLabel = child.gameObject.GetComponent<UILabel>();
                    if (msgLabel)
                    {
                        msgLabel.text = contentText;
                    }
                }
            }
        }

        // Unless both a target object and a non-empty function name are given, no callback is
        // kept.
        if (callbackObj != null && callbackFunc != string.Empty)
        {
            sm_OkUDWBoxEvent = new NEventDelegate(callbackObj, callbackFunc);
        }
        else
        {
            sm_OkUDWBoxEvent = null;
        }
    }

    public static void CloseUDWBox()
    {
        if (sm_OkUDWBox != null)
        {
            Destroy(sm_OkUDWBox);
        }

        sm_OkUDWBox = null;
        sm_OkUDWBoxEvent = null;
    }

    static public GameObject sm_OkUDWBox = null;

    public delegate void OkMessageBoxEvent();

}
