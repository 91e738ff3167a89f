using UnityEngine;

/// <summary>
/// Guild menu page for the guild dungeon (hero training). The training list inside it asks the
/// guild inventory for the training info itself; the guild root closes this page when another
/// menu is chosen.
/// </summary>
public class NPanelGuildDungeonDlg : NGuiBase
{
	public static NPanelGuildDungeonDlg	sm_Instance = null;

	protected virtual void Awake()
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
		sm_Instance = null;
	}
}
