using UnityEngine;

/// <summary>
/// Empty component for the management panel.
/// </summary>
public class NGuildManagement : MonoBehaviour 
{
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
