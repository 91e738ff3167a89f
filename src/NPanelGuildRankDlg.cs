/*
 * Panel that only tracks its live instance in sm_Instance; its Start skips the base Start.
 */
using UnityEngine;

public class NPanelGuildRankDlg : NGuiBase
{
	public static NPanelGuildRankDlg sm_Instance;

	private void Awake()
	{
		sm_Instance = this;
	}
	protected override void Start()
	{
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
}
