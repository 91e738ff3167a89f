/*
 * Puts a blocking overlay under the UI camera and removes it after a timeout. Each instance
 * registers itself in sm_Instance in Awake, and ClosePopupNoTouchBox uses that field to find the
 * overlay. Each open first closes any existing overlay, so only the latest one is tracked. The two
 * openers differ only in the prefab they load.
 */
using UnityEngine;

public class NPopupNoTouchBox : MonoBehaviour
{
    static public NPopupNoTouchBox sm_Instance = null;

    float m_ProcTime = 0.0f;
    bool m_UnLimitWait = false;
    public UILabel m_waitMessage;

    void Awake()
    {
        // The last overlay to wake becomes the one that the static close removes.
        sm_Instance = this;
        m_ProcTime = 0.0f;
    }

	// Use this for initialization
	void Start()
    {
        m_ProcTime = 0f;
    }

    void OnDestroy()
	{
	}

	// Update is called once per frame
	void Update()
    {
        // The timer uses unscaled time and runs in both modes. It closes the overlay after 20
        // seconds normally and after 60 seconds with unlimited wait, so even an unlimited overlay
        // closes on its own.
        m_ProcTime += Time.unscaledDeltaTime;

        if (m_UnLimitWait)
        {
            if (m_ProcTime > 60.0f)
            {
                ClosePopupNoTouchBox();
            }
        }
        else
        {
            if (m_ProcTime > 20.0f)
            {
                ClosePopupNoTouchBox();
            }
        }

    }

    static public void OpenPopupNoTouchBoxV2(bool bUnlimitWait = false)
    {
        // 혹시 들어있을지 모르니.
        ClosePopupNoTouchBox();

        GameObject parentObject = GameObject.Find("UI Camera");
        if(parentObject == null)
        {
            Debug.Log("OpenPopupNoTouchBox::UI Camera found failed.");

            return;
        }

		GameObject pref = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/MsgBox/NPopupNoTouchBoxV2PreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
		if ( pref == null )
		{
			Debug.Log("OpenPopupNoTouchBox:: Resources/Prefabs/UI/MsgBox/NPopupNoTouchBoxV2PreFab.prefab found failed.");

			return;
		}

        GameObject gmObject = NGuiBase.AddChild(parentObject, pref, false);
        NPopupNoTouchBox noTouchScript = gmObject.GetComponent<NPopupNoTouchBox>();
        if(noTouchScript != null)
        {
            // The wait message label is shown only in unlimited-wait mode and hidden otherwise.
            noTouchScript.m_UnLimitWait = bUnlimitWait;
            if (noTouchScript.m_waitMessage != null)
            {
                if (bUnlimitWait == true)
                {
                    noTouchScript.m_waitMessage.gameObject.SetActive(true);
                }
                else
                {
                    noTouchScript.m_waitMessage.gameObject.SetActive(false);
                }
            }
        }
    }

    static public void OpenPopupNoTouchBox(bool bUnlimitWait = false)
    {
        // 혹시 들어있을지 모르니.
        ClosePopupNoTouchBox();
    
        GameObject parentObject = GameObject.Find("UI Camera");
        if(parentObject == null)
        {
            Debug.Log("OpenPopupNoTouchBox::UI Camera found failed.");
    
            return;
        }
    
		GameObject pref = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/MsgBox/NPopupNoTouchBoxPreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
		if ( pref == null )
		{
			Debug.Log("OpenPopupNoTouchBox:: Resources/Prefabs/UI/MsgBox/NPopupNoTouchBoxPreFab.prefab found failed.");
    
			return;
		}
    
        GameObject gmObject = NGuiBase.AddChild(parentObject, pref, false);
        NPopupNoTouchBox noTouchScript = gmObject.GetComponent<NPopupNoTouchBox>();
        if(noTouchScript != null)
        {
            noTouchScript.m_UnLimitWait = bUnlimitWait;
            if (noTouchScript.m_waitMessage != null)
            {
                if (bUnlimitWait == true)
                {
                    noTouchScript.m_waitMessage.gameObject.SetActive(true);
                }
                else
                {
                    noTouchScript.m_waitMessage.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the whole game object of the registered overlay and clears the reference; it does
    /// nothing when no overlay is registered.
    /// </summary>
    static public void ClosePopupNoTouchBox()
    {
        if(sm_Instance != null)
        {
            Destroy(sm_Instance.gameObject);

			sm_Instance = null;
		}
    }
}
