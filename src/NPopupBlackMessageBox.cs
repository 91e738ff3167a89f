/*
 * Shows a timed message popup under the UI camera and removes it after a delay. One instance is
 * tracked in a static field: opening destroys the previous one, loads the prefab, adds it as a
 * child of the "UI Camera" object and passes in the delay and text. Update counts time and closes
 * the popup once the delay has passed.
 */
using UnityEngine;

public class NPopupBlackMessageBox : MonoBehaviour
{
    public UILabel m_lbMessage;

    float m_ProcTime = 0f;
    float m_DelayTime = 10f;

    static public GameObject sm_PopupBloackMessageBox = null;

    // Use this for initialization
    void Start()
    {
        m_ProcTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the countdown running even when Time.timeScale is 0. With the
        // default delay of 10, the popup closes on the first frame past 10 seconds.
        m_ProcTime += Time.unscaledDeltaTime;

        if (m_ProcTime > m_DelayTime)
        {
            ClosePopupBlackMessageBox();
        }
    }

    static public void OpenPopupBlackMessageBox(float delayTime = 10f, string message = "")
    {
        ClosePopupBlackMessageBox();

        GameObject parentObject = GameObject.Find("UI Camera");
        if (parentObject == null)
        {
            Debug.Log("OpenPopupMessageBox::UI Camera found failed.");

            return;
        }

        GameObject pref = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/MsgBox/NPopupBlackMessageBoxPreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        if (pref == null)
        {
            Debug.Log("OpenPopupNoTouchBox:: Resources/Prefabs/UI/MsgBox/NPopupBlackMessageBoxPreFab.prefab found failed.");

            return;
        }

        sm_PopupBloackMessageBox = NGuiBase.AddChild(parentObject, pref, false);
        if (sm_PopupBloackMessageBox != null)
        {
            NPopupBlackMessageBox script = sm_PopupBloackMessageBox.GetComponent<NPopupBlackMessageBox>();
            if (script != null)
            {
                script.SetMessageBoxInfo(delayTime, message);
            }
        }
    }

    public void SetMessageBoxInfo(float delayTime, string message)
    {
        m_DelayTime = delayTime;
        if (m_lbMessage != null)
            m_lbMessage.text = message;
    }
    static public void ClosePopupBlackMessageBox()
    {
        // Destroys whatever box the static field holds and clears the field; it does nothing when
        // no box is open.
        if (sm_PopupBloackMessageBox)
        {
            Destroy(sm_PopupBloackMessageBox);
            sm_PopupBloackMessageBox = null;
        }
    }

}
