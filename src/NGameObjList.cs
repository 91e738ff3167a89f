/*
 * Holds an inspector-assigned GameObject array for other code to read.
 */
using UnityEngine;

public class NGameObjList : MonoBehaviour {
	
	public GameObject[] m_GameObjs;
	
	void Start () {
	}

	void Update () 
	{
	}
}
