using UnityEngine;

/// <summary>
/// The daily dungeon's place among the inventories that a logout clears. The dungeon's own state
/// (free start, play count) is kept by NDailyDungeonManager for the open screen only.
/// </summary>
public class NDailyInven : MonoBehaviour
{
	public static NDailyInven sm_Instance = null;

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Nothing of the daily dungeon is held here between logins.
	/// </summary>
	public void Clear()
	{
	}
}
