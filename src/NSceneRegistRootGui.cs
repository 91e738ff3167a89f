/*
 * Root GUI of the registration scene, which asks on Start whether to skip the prolog. Yes destroys
 * this object and pushes the registration dialog. No destroys it and plays the startup cut scene.
 * Both answers read their settings from NRegistManager.
 */
using UnityEngine;

public class NSceneRegistRootGui : NSceneRootGuiBase
{
	static public NSceneRegistRootGui sm_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		
		sm_Instance = this;
	}
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		// The handlers are given by name as strings, so SkipProlog and ShowProlog must keep these
		// names.
		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("SKIP_PROLOG"),
		                                     new NEventDelegate(this, "SkipProlog"),
		                                     new NEventDelegate(this, "ShowProlog"));
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}

	public void ShowProlog()
	{
		// Unity destroys the object at the end of the frame, so the code below still runs.
		Destroy(gameObject);

		if (NCutSceneDirector.sm_Instance != null &&
		    NRegistManager.sm_Instance != null)
		{
			NCutSceneDirector.sm_Instance.PlayCutScene(NRegistManager.sm_Instance.m_StartupCutSceneId);
		}
	}

	public void SkipProlog()
	{
		Destroy(gameObject);

		if(NRegistManager.sm_Instance != null &&
		   NRegistManager.sm_Instance.m_UserRegistDlgPreFab != null)
		{
			NRegistManager.sm_Instance.PushDialog(NRegistManager.sm_Instance.m_UserRegistDlgPreFab);
		}
	}
}
