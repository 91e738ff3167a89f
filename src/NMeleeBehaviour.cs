using UnityEngine;

public class NMeleeBehaviour : MonoBehaviour
{ 
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    //-----------------------------------------------------------------
    // Public 멤버.
    //-----------------------------------------------------------------

    public void CreateCollider()
    {
    }

    public void SetCollisionActive(bool active)
    {
    }
}
