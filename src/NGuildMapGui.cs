using UnityEngine;

public class NGuildMapGui : MonoBehaviour 
{
	public NGuildRegionGui[] m_GuildRegionGuiList;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
