using UnityEngine;

/// <summary>
/// Asks whether to quit the game; Yes quits the application, No or the back key closes the box.
/// </summary>
public class NMessageBoxAppQuit : NGuiBase
{
	public static NMessageBoxAppQuit	sm_Instance = null;

	public UILabel	m_TxCaption;
	public UILabel	m_TxContent;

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

	/// <summary>
	/// An open quit box is reused rather than stacked.
	/// </summary>
	public static NMessageBoxAppQuit OpenMessagAppQuit(string contentText)
	{
		NMessageBoxAppQuit box = sm_Instance;
		if (box == null)
		{
			if (NManagerBase.sm_BaseInstance == null)
				return null;

			GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog("Resources/Prefabs/UI/MsgBox/NMessageBoxAppQuitPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (boxObj == null)
				return null;

			box = boxObj.GetComponent<NMessageBoxAppQuit>();
			if (box == null)
				box = boxObj.AddComponent<NMessageBoxAppQuit>();

			sm_Instance = box;
		}

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = NUtil.Localize("Label_Common_Notify");
		if (box.m_TxContent != null)
			box.m_TxContent.text = contentText;

		return box;
	}

	public void OnClick_Yes()
	{
		OnClick_Close();
		NApplication.AppQuit();
	}

	public void OnClick_No()
	{
		OnClick_Close();
	}
}
