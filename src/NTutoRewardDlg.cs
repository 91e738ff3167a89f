using UnityEngine;

/// <summary>
/// Reward shown at the end of a tutorial that has one. OK reports the clear to the server, which
/// grants the reward; the dialog closes on the reply and lets the tutorial end.
/// </summary>
public class NTutoRewardDlg : NGuiBase
{
	public static NTutoRewardDlg sm_Instance = null;

	public UILabel m_TxTutoName = null;
	public UIGrid m_RewardGrid = null;
	public GameObject m_RewardPrefab = null;	// holds an NPackageRewardGui
	public UIButton m_BtnOk = null;

	protected NTutoData m_TutoData = null;
	protected bool m_SendClear = false;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void InitTutoRewardDlg(NTutoData tutoData)
	{
		m_TutoData = tutoData;
		m_SendClear = false;

		if (m_TxTutoName != null)
			m_TxTutoName.text = tutoData != null ? tutoData.GetTutoName() : string.Empty;

		if (m_RewardGrid == null || m_RewardPrefab == null)
			return;

		UnActiveChild(m_RewardGrid);

		if (tutoData != null && tutoData.m_TutoReward != null)
		{
			foreach (NRewardData.NRewardBase reward in tutoData.m_TutoReward.m_Rewards)
			{
				if (reward == null)
					continue;

				// Hidden slots from an earlier fill are reused before new ones are added.
				GameObject rewardObj = GetUnActiveChild<NPackageRewardGui>(m_RewardGrid.transform);
				if (rewardObj == null)
					rewardObj = AddChild(m_RewardGrid.gameObject, m_RewardPrefab, false);
				if (rewardObj == null)
					continue;

				NPackageRewardGui rewardGui = rewardObj.GetComponent<NPackageRewardGui>();
				if (rewardGui != null)
					rewardGui.Init(reward);
			}
		}

		m_RewardGrid.Reposition();
	}

	/// <summary>
	/// Sends the clear once; the dialog waits for the reply.
	/// </summary>
	public void OnClick_Ok()
	{
		if (m_SendClear || m_TutoData == null || NSession.sm_Session == null)
			return;

		m_SendClear = true;
		if (m_BtnOk != null)
			m_BtnOk.isEnabled = false;

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialClear(m_TutoData.m_TutoIndex));
	}

	public void OnRecvTutorialClear()
	{
		OnClick_Close();

		if (NTutorialManagerGui.sm_Instance != null)
			NTutorialManagerGui.sm_Instance.OnCloseTutoRewardDlg();
	}
}
