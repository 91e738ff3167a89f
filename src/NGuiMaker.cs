/*
 * Instantiates UI prefabs under a parent, where the prefab is either loaded by path through
 * AssetLoader or passed in directly. When no parent is given, the manager's UI camera is used,
 * then an object named "UI Camera". A missing path, prefab or parent is logged as an error and
 * yields null.
 */
using UnityEngine;

public class NGuiMaker 
{
	public static GameObject AddChildByPath(string prefabPath, GameObject parent=null, GameLoad.CachingType cachingType = GameLoad.CachingType.Mortality_LoadStep)
	{
		if (string.IsNullOrEmpty(prefabPath))
		{
			Debug.LogError("NGuiMaker::AddChild() - prefabPath is null");
			return null;
		}
		
		// A failed load is not checked here; AddChild then logs the null prefab and returns null.
		GameObject prefab = AssetLoader.LoadAsset<GameObject>(prefabPath,true, cachingType);
		return AddChild(prefab, parent); 
	}
	
	public static GameObject AddChild(GameObject prefab, GameObject parent=null)
	{
		// 프리팹이 없다. 복제할 수 없다.
		if (prefab == null)
		{
			Debug.LogError("NGuiMaker::AddChild() - prefab is null");
			return null;
		}
		
		if (parent == null)
		{
			if( NManagerBase.sm_BaseInstance != null )
			{
				parent = NManagerBase.sm_BaseInstance.m_UiCam;
			}

			if( parent == null )
			{
				parent = GameObject.Find ("UI Camera");
			}


			if (parent == null)
			{
				Debug.LogError("NGuiMaker::AddChild() - UI Camera can not find");
				return null;
			}
		}

		return NGuiBase.AddChild(parent, prefab);
	}
}
