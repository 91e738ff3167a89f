/*
 * Shows a single description popup, with an optional spinner object, under the UI camera and
 * closes it on a timer. Only one can exist, tracked in a static field, and opening while one is
 * shown only restarts its timer, keeping its old text and settings. The parent is the manager's UI
 * camera, falling back to a scene object named "UI Camera".
 */
using UnityEngine;

public class NPopupMessageBox : MonoBehaviour
{
    public UILabel m_txDesc;

    public GameObject m_objSpiral;

    /// <summary>
    /// Optional life in seconds; a value of 0 or less means only the 10-second cap applies.
    /// </summary>
    public float m_LifeTime = 0f;

    protected float m_ProcTime = 0f;
    protected bool m_UnLimitWait = false;


    static public GameObject sm_PopupMessageBox = null;

    public void Awake()
    {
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
        // Unlimited wait stops the timer, so such a box stays until ClosePopupMessageBox is
        // called.
        if (m_UnLimitWait)
        {
            return;
        }

        //10초 지나면 강제로 닫음. 
        m_ProcTime += Time.unscaledDeltaTime;

        // Example: m_LifeTime 3 closes the box at 3 seconds, while m_LifeTime 15 still closes it
        // just past 10 seconds.
        if ((m_LifeTime > 0 && m_ProcTime >= m_LifeTime) ||
            m_ProcTime > 10f)
        {
            ClosePopupMessageBox();
        }
    }

    static public void OpenPopupMessageBox(string strDesc, bool showSpiral = true, bool bUnlimitWait = false)
    {
        if (sm_PopupMessageBox != null)
        {
            NPopupMessageBox script = sm_PopupMessageBox.GetComponent<NPopupMessageBox>();
            if (script != null)
            {
                // A repeated open restarts the countdown of the box already shown and returns; the
                // new text, spinner choice and wait flag are not applied.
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

        GameObject pref = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/MsgBox/NPopupMessageBoxPreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        if (pref == null)
        {
            Debug.Log("OpenPopupMessageBox:: Resources/Prefabs/UI/MsgBox/NPopupMessageBoxPreFab.prefab found failed.");

            return;
        }

        sm_PopupMessageBox = NGuiBase.AddChild(parentObject, pref, false);
        if (sm_PopupMessageBox != null)
        {
            NPopupMessageBox script = sm_PopupMessageBox.GetComponent<NPopupMessageBox>();

            if (script != null && script.m_txDesc != null)
            {
                script.m_txDesc.text = strDesc;

                // The unlimited-wait flag is set only when the description label exists.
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
        if (sm_PopupMessageBox != null)
        {
            Destroy(sm_PopupMessageBox);

            sm_PopupMessageBox = null;
        }
    }



}
