using UnityEngine;

/// <summary>
/// The devil crystal dialog of the item screen. While it is open, picking a hero moves to the
/// devil crystal contract of that hero.
/// </summary>
public class NItemDevilCristal : MonoBehaviour
{
	public static NItemDevilCristal sm_Instance = null;

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		sm_Instance = null;
	}
}
