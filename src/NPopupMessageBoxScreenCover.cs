/*
 * Shows the same kind of timed description popup as NPopupMessageBox, built from the screen-cover
 * prefab. It is tracked in its own static field, so one of each popup can be open at once.
 * Reopening while one is shown only restarts the timer, and the parent is the manager's UI camera
 * or a scene object named "UI Camera".
 */
using UnityEngine;

public class NPopupMessageBoxScreenCover : MonoBehaviour
{
    public UILabel m_txDesc;

    public GameObject m_objSpiral;

    /// <summary>
    /// Life in seconds when above 0. The 10-second cap applies either way, so values over 10 have
    /// no effect.
    /// </summary>
    public float m_LifeTime = 0f;

    protected float m_ProcTime = 0f;
    protected bool m_UnLimitWait = false;


    static public GameObject sm_PopupMessageBoxScreenCover = null;

    public void Awake()
    {
        // The spinner starts hidden, and OpenPopupMessageBox then sets it from showSpiral.
        if (m_objSpiral)
        {
            m_objSpiral.SetActive(false);
        }
    }

    void OnDestroy()
    {
    }

    // Use this for initialization
    void Start()
    {
        m_ProcTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // With unlimited wait the timer never advances, so only ClosePopupMessageBox removes the
        // box.
        if (m_UnLimitWait)
        {
            return;
        }

        //10초 지나면 강제로 닫음. 
        m_ProcTime += Time.unscaledDeltaTime;

        if ((m_LifeTime > 0 && m_ProcTime >= m_LifeTime) ||
            m_ProcTime > 10f)
        {
            NPopupMessageBoxScreenCover.ClosePopupMessageBox();
        }
    }

    static public void OpenPopupMessageBox(string strDesc, bool showSpiral = true, bool bUnlimitWait = false)
    {
        if (sm_PopupMessageBoxScreenCover != null)
        {
            NPopupMessageBoxScreenCover script = sm_PopupMessageBoxScreenCover.GetComponent<NPopupMessageBoxScreenCover>();
            if (script != null)
            {
                // A repeated open restarts the countdown of the box already shown; the new text,
                // spinner choice and wait flag are ignored.
                script.m_ProcTime = 0f;
            }

            return;
        }

        GameObject parentObject = null;
        if (NManagerBase.sm_BaseInstance != null)
        {
            parentObject = NManagerBase.sm_BaseInstance.m_UiCam;
        }

        if (parentObject == null)
        {
            parentObject = GameObject.Find("UI Camera");
        }

        if (parentObject == null)
        {
            Debug.Log("OpenPopupMessageBox::UI Camera found failed.");

            return;
        }

        GameObject pref = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/MsgBox/NPopupMessageScreenCoverBoxPreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        if (pref == null)
        {
            Debug.Log("OpenPopupMessageBox:: Resources/Prefabs/UI/MsgBox/NPopupMessageScreenCoverBoxPreFab.prefab found failed.");

            return;
        }

        sm_PopupMessageBoxScreenCover = NGuiBase.AddChild(parentObject, pref, false);
        if (sm_PopupMessageBoxScreenCover != null)
        {
            NPopupMessageBoxScreenCover script = sm_PopupMessageBoxScreenCover.GetComponent<NPopupMessageBoxScreenCover>();

            if (script != null && script.m_txDesc != null)
            {
                script.m_txDesc.text = strDesc;

                // The unlimited-wait flag is applied only when the description label exists.
                script.m_UnLimitWait = bUnlimitWait;
            }

            if (script.m_objSpiral)
            {
                script.m_objSpiral.SetActive(showSpiral);
            }

        }
    }

    static public void ClosePopupMessageBox()
    {
        if (sm_PopupMessageBoxScreenCover != null)
        {
            Destroy(sm_PopupMessageBoxScreenCover);

            sm_PopupMessageBoxScreenCover = null;
        }
    }



}
