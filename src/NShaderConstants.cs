/*
 * Holds a static handle to the shader settings object and instantiates its prefab on demand
 * through the asset loader, unless the device model matches the excluded one.
 */
using UnityEngine;

public class NShaderConstants : MonoBehaviour
{
	public static NShaderConstants sm_Instance = null;

	public UnityEngine.Shader m_SSAO_Shader;
	public Texture2D  m_SSAO_RandomVectors;

	public Shader m_DOF_Shader;


	void Awake()
	{
		sm_Instance = this;
	}
	protected void OnDestroy()
	{
		sm_Instance = null;
	}

	public static bool IsEnable()
	{
		if(SystemInfo.deviceModel.Contains("SHV-E300S") == true)
		{
			return false;
		}

		return true;
	}

	public static void LoadShader()
	{
		// Returns early while an instance is registered, so repeated calls do not spawn the prefab
		// again.
		if (sm_Instance != null)
			return;
		
		if (false == IsEnable())
			return;
		
		GameObject pref = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/Shader/NShaderPreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
		if( pref != null )
			Instantiate(pref);
	}
}
