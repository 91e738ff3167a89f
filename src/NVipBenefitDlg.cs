/*
 * Dialog with lifecycle code only: it sets the static sm_Instance in Awake and clears it in
 * OnDestroy.
 */
using UnityEngine;

public class NVipBenefitDlg : NGuiBase {

	public static NVipBenefitDlg sm_Instance = null;

	void Awake()
	{
		sm_Instance = this;
	}
	
	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
	}
	
	protected override void OnDestroy()
	{
        base.OnDestroy();

		sm_Instance = null;
	}
}
