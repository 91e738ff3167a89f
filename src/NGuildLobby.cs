using UnityEngine;

/// <summary>
/// Holds the lobby gate marks set in the inspector; it has no behaviour of its own.
/// </summary>
public class NGuildLobby : MonoBehaviour {

	public GameObject[] m_GateMark;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
