using UnityEngine;

/// <summary>
/// Scene settings for the cinematics of a battle scene: where spawned effects are put and whether
/// camera focus and fading are locked (auto skill).
/// </summary>
public class NCineConfig : MonoBehaviour
{
	public static NCineConfig sm_Instance = null;

	public GameObject m_SpawnRoot = null;
	public GameObject m_OutSpawnRoot = null;

	public bool m_LockCameraFocus = false;
	public bool m_LockFade = false;

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// The out root holds what is spawned while the stage is hidden (ultimate cut scenes).
	/// </summary>
	public GameObject GetSpawnRoot(bool outSpawn)
	{
		if (outSpawn == true)
			return m_OutSpawnRoot;

		return m_SpawnRoot;
	}
}
