/*
 * Plays a shake animation and a touch voice when this object is tapped. It subscribes to EasyTouch
 * simple taps while enabled and unsubscribes on disable or destroy. Taps whose picked object is
 * another object are ignored.
 */
using UnityEngine;

public class NSummonGirlTouch : MonoBehaviour
{
    public Animator m_Animator;

	// Use this for initialization
	void Start ()
    {
	    
	}

    void OnEnable()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap += On_SimpleTap;
    }

	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    void On_SimpleTap(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (gesture.pickedObject != gameObject)
            return;

        if (m_Animator == null)
            return;

        // The integer parameter is set before the shake state restarts from its first frame on
        // layer 0.
        m_Animator.SetInteger("skill_Idx", 1);
        m_Animator.Play("shake", 0, 0f);


        if (NSummonShopManager.sm_Instance != null)
            NSummonShopManager.sm_Instance.PlayTouchVoice();
    }

}
