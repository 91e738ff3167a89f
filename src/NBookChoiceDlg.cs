using UnityEngine;

/// <summary>
/// Choice of the books: the hero book, the item book, the special book and the collection, with
/// a new mark on the collection while a collection reward is waiting.
/// </summary>
public class NBookChoiceDlg : NGuiBase
{
	public static NBookChoiceDlg	sm_Instance = null;

	public GameObject	m_CollectionNew;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// Only one choice dialog is kept: an open one is closed before the new one is pushed.
	/// </summary>
	public static void OpenBookChoice()
	{
		if (sm_Instance != null)
			sm_Instance.OnClick_Close();

		if (NManagerBase.sm_BaseInstance == null)
			return;

		GameObject dlgObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NBookChoiceDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (dlgObj == null)
			return;

		NBookChoiceDlg dlg = dlgObj.GetComponent<NBookChoiceDlg>();
		if (dlg == null)
			dlg = dlgObj.AddComponent<NBookChoiceDlg>();

		sm_Instance = dlg;
		dlg.UpdateGui();
	}

	public void UpdateGui()
	{
		if (m_CollectionNew != null)
			m_CollectionNew.SetActive(NCollectionInven.sm_Instance != null && NCollectionInven.sm_Instance.m_NewReward);
	}

	void ChangeStage(NSceneStage stage)
	{
		if (NSession.sm_Session && NManagerBase.sm_BaseInstance)
		{
			NSession.sm_Session.ToSceneStage = stage;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}

		OnClick_Close();
	}

	public void OnClick_HeroBook()
	{
		ChangeStage(NSceneStage.SceneStage_Books);
	}

	public void OnClick_ItemBook()
	{
		ChangeStage(NSceneStage.SceneStage_ItemBook);
	}

	public void OnClick_SpecialBook()
	{
		ChangeStage(NSceneStage.SceneStage_SpecialBooks);
	}

	public void OnClick_Collection()
	{
		OnClick_Close();

		if (NCollectionDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog(NConstants.NCollectionDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
	}
}
