using UnityEngine;

/// <summary>
/// Root of the package shop scene. Each package page registers itself here when it is set up, so
/// a purchase or reward reply can redraw the pages and the tab marks through UpdatePage.
/// </summary>
public class NSceneShopPackageRootGui : NSceneRootGuiBase
{
	public static NSceneShopPackageRootGui	sm_Instance = null;

	public NPackageAttendanceGui	PackageAttendanceGui { get; set; }
	public NPackageAdvantureGui		PackageAdvantureGui { get; set; }
	public NPackageRubyGui			PackageRuvyGui { get; set; }

	protected override void Awake()
	{
		base.Awake();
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

	/// <summary>
	/// Rebuilds the shown package pages for their product and refreshes the new marks of the
	/// tabs. Pages set up again register themselves anew.
	/// </summary>
	public void UpdatePage()
	{
		if (PackageAdvantureGui != null && PackageAdvantureGui.gameObject.activeInHierarchy)
			PackageAdvantureGui.Init(PackageAdvantureGui.Index);

		if (PackageAttendanceGui != null && PackageAttendanceGui.gameObject.activeInHierarchy)
			PackageAttendanceGui.UpdateGui();

		if (PackageRuvyGui != null && PackageRuvyGui.gameObject.activeInHierarchy)
			PackageRuvyGui.Init(PackageRuvyGui.Index);

		NPackageTabGui[] tabs = GetComponentsInChildren<NPackageTabGui>(true);
		if (tabs != null)
		{
			foreach (NPackageTabGui tab in tabs)
			{
				if (tab != null)
					tab.UpdateGui();
			}
		}
	}
}
