using UnityEngine;

/// <summary>
/// Equip panel of the item screen, opened over the item inventory. It closes when an item is
/// equipped or another item is tapped.
/// </summary>
public class NItemEquipGui : NGuiBase
{
	public static NItemEquipGui	sm_Instance = null;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}
}
