/*
 * Holds a title label and a picture sprite for a notice row.
 */
using UnityEngine;

public class NGuildNotifyObjGui : MonoBehaviour
{

	public UILabel m_Title;
	public UISprite m_Pic;

	void Start()
	{

	}
	
	void Update()
	{
	}

	public void UpdateGuildNotifyObjGui()
	{

	}
}
