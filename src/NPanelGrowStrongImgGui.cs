/*
 * Opens a growth-guide image dialog whose prefab depends on the publisher and sets its sprite by
 * name. Open pushes the prefab through the base manager and calls SetImg on the component it
 * finds.
 */
using UnityEngine;

public class NPanelGrowStrongImgGui : NGuiBase
{
	public UISprite 	m_Img;
	public static void Open(string spriteName)
	{
		NPanelGrowStrongImgGui script 	= null;
		GameObject go	= null;

		if (NManagerBase.sm_BaseInstance != null)
		{
			// A publisher other than these three opens nothing, and Torvotia and CRI share one
			// prefab.
			switch(NSession.sm_Session.m_publisher)
			{
			case NSession.Publisher.Torvotia:
				go 		= NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/growstrong/NPanelGrowStrongImgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
				break;
			case NSession.Publisher.RALLETIX:
				go 		= NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/growstrong/NPanelGrowStrongImgGuiTWPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
				break;
			case NSession.Publisher.CRI:
				go 		= NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/growstrong/NPanelGrowStrongImgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
				break;
			}
		}

		if (go != null)
		{
			script	= go.GetComponent<NPanelGrowStrongImgGui>();
		}
		
		if (script != null)
		{
			script.SetImg(spriteName);
		}
	}

	protected override void Start()
	{
		base.Start();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	/// <summary>
	/// A null sprite field is skipped and nothing changes.
	/// </summary>
	public void SetImg(string spriteName)
	{
		if (m_Img != null)
		{
			m_Img.spriteName = spriteName;
		}
	}

}
