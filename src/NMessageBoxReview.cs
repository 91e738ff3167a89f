using UnityEngine;

/// <summary>
/// Asks the player for a review once it has become possible: Yes opens the review page, Later asks
/// again at the later stage, No closes. Opening it uses up the pending request.
/// </summary>
public class NMessageBoxReview : NGuiBase
{
	public static NMessageBoxReview	sm_Instance = null;

	public UILabel	m_TxCaption;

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

	public static NMessageBoxReview OpenMessagReview()
	{
		if (sm_Instance != null)
			return sm_Instance;

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog("Resources/Prefabs/UI/MsgBox/NMessageBoxReviewPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NMessageBoxReview box = boxObj.GetComponent<NMessageBoxReview>();
		if (box == null)
			box = boxObj.AddComponent<NMessageBoxReview>();

		sm_Instance = box;
		NConfigManager.Review_Possible = false;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = NUtil.Localize("Label_Common_Notify");

		return box;
	}

	public void OnClick_Review()
	{
		NConfigManager.Review_Later = false;
		OnClick_Close();
		NReviewPage.OpenReviewPage();
	}

	public void OnClick_Later()
	{
		NConfigManager.Review_Later = true;
		OnClick_Close();
	}

	public void OnClick_No()
	{
		NConfigManager.Review_Later = false;
		OnClick_Close();
	}
}
