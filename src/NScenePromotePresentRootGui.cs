using UnityEngine;

/// <summary>
/// Root GUI of the hero promotion presentation: a skip button while the cut scene plays, then the
/// promoted hero's card and the button back to the hero screen.
/// </summary>
public class NScenePromotePresentRootGui : NSceneRootGuiBase
{
	public static NScenePromotePresentRootGui	sm_Instance = null;

	public GameObject			m_BtnSkip;
	public GameObject			m_BtnNext;
	public NUpdateCardInstInfo	m_UpdateCardInstInfo;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (m_BtnNext != null)
			m_BtnNext.SetActive(false);
		if (m_UpdateCardInstInfo != null)
			m_UpdateCardInstInfo.gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void SetActiveSkipButton(bool active)
	{
		if (m_BtnSkip != null)
			m_BtnSkip.SetActive(active);
	}

	/// <summary>
	/// Shows the promoted hero once the presentation is over.
	/// </summary>
	public void UpdatePromotePresentRootGuiForCard(NPlayer player)
	{
		if (player != null && player.CardInst != null && m_UpdateCardInstInfo != null)
		{
			m_UpdateCardInstInfo.gameObject.SetActive(true);
			m_UpdateCardInstInfo.Card_Inst = player.CardInst;
		}

		if (m_BtnNext != null)
			m_BtnNext.SetActive(true);
	}

	// The promotion is already done on the server, so skipping just leaves the presentation.
	public void OnClick_Skip()
	{
		SetActiveSkipButton(false);
		OnClick_Next();
	}

	public void OnClick_Next()
	{
		if (NPromotePresentManager.sm_Instance != null)
			NPromotePresentManager.sm_Instance.ChangeToPreStage();
	}
}
