using UnityEngine;

/// <summary>
/// Scene manager of the hero book; picking a hero opens its detail.
/// </summary>
public class NGameBooksManager : NManagerBase
{
	public static NGameBooksManager sm_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Books;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}

		LoadToSceneStage();
	}

	/// <summary>
	/// Opens the detail of the hero whose card data index is set in the session.
	/// </summary>
	public void ChangeToDetail()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_BooksDetail;

		LoadToSceneStage();
	}
}
