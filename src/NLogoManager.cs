using System.Collections;
using UnityEngine;

/// <summary>
/// First scene: shows the logo for m_LogoTime seconds and moves on to the patch scene. Coming
/// back here after a relogin error (sm_ClearAll) first drops every cached asset and bundle.
/// </summary>
public class NLogoManager : NManagerBase
{
	public static NLogoManager sm_Instance = null;

	/// <summary>
	/// Set before returning to the logo so that it starts from a clean asset state; reset once
	/// the caches are cleared.
	/// </summary>
	public static bool sm_ClearAll = false;

	public float m_LogoTime = 2.0f;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Logo;
			NSession.sm_Session.ClearSceneStage();
		}

		if (sm_ClearAll)
		{
			sm_ClearAll = false;
			AssetLoader.UnloadAll(true, true);
		}

		NSession.TimeScale = 1.0f;

		StartCoroutine(ChangeToPatchCo());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	protected IEnumerator ChangeToPatchCo()
	{
		if (m_LogoTime > 0.0f)
			yield return new WaitForSeconds(m_LogoTime);

		ChangeToPatch();
	}

	public void ChangeToPatch()
	{
		if (NSession.sm_Session == null)
		{
			Debug.LogError("NLogoManager::ChangeToPatch - NSession is null.");
			return;
		}

		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Patch;
		LoadToSceneStage();
	}
}
