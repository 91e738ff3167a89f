using UnityEngine;

/// <summary>
/// Dialog of the lobby that asks which compose to go to: the normal compose or the special
/// compose.
/// </summary>
public class NComposeChoice : NGuiBase
{
	public static NComposeChoice sm_Instance = null;

	public static NComposeChoice OpenComposeChoice()
	{
		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NComposeChoice_Path, GameLoad.CachingType.Mortality_LoadStep);
		return dialog != null ? dialog.GetComponent<NComposeChoice>() : null;
	}

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void OnClick_Compose()
	{
		ChangeScene(NSceneStage.SceneStage_Compose);
	}

	public void OnClick_SpecialCompose()
	{
		ChangeScene(NSceneStage.SceneStage_SpecialCompose);
	}

	void ChangeScene(NSceneStage sceneStage)
	{
		// A hero picked on another screen is not carried into the compose screens.
		if (NSession.sm_Session != null)
			NSession.sm_Session.SelectCardGuid = null;

		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.ChangeSceneNotify(sceneStage);

		OnNotify_Close();
	}
}
