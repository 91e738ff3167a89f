using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lobby popup listing the achievements completed since it was last shown, each with its reward
/// button. It is queued in the popup manager with the other lobby popups.
/// </summary>
public class NLobbyNotifyManagerGui : NGuiBase
{
	public static NLobbyNotifyManagerGui	sm_Instance = null;

	public UIGrid		m_Grid;
	public GameObject	m_AchievePrefab;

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
	/// Queues the popup while completed achievements wait to be shown and none is open; push
	/// opens the queue at once, otherwise the caller does after queuing its own popups.
	/// </summary>
	public static void PushPopup(bool push = true)
	{
		if (sm_Instance != null || NPopupManager.sm_Instance == null)
			return;

		if (NAchieveInven.sm_Instance == null || NAchieveInven.sm_Instance.IsRemainAchieveNotify == false)
			return;

		NPopupManager.sm_Instance.Add_Popup(NConstants.NLobbyNotify_Path, NSceneStage.SceneStage_Lobby, 0.2f);

		if (push)
			NPopupManager.sm_Instance.PushPopup();
	}

	/// <summary>
	/// Shows the waiting achievements; they count as shown afterwards.
	/// </summary>
	public void UpdateGui()
	{
		if (m_Grid == null || NAchieveInven.sm_Instance == null)
			return;

		NGuiBase.UnActiveChild(m_Grid);

		List<NAchieveInven.AchieveInstance> notifyList = new List<NAchieveInven.AchieveInstance>(NAchieveInven.sm_Instance.m_AchieveNotifyList);
		NAchieveInven.sm_Instance.m_AchieveNotifyList.Clear();

		foreach (NAchieveInven.AchieveInstance unit in notifyList)
		{
			if (unit == null)
				continue;

			GameObject obj = NGuiBase.GetUnActiveChild<NAchieveObjectGui>(m_Grid.transform);
			if (obj == null && m_AchievePrefab != null)
				obj = NGuiBase.AddChild(m_Grid.gameObject, m_AchievePrefab);
			if (obj == null)
				continue;

			NAchieveObjectGui gui = obj.GetComponent<NAchieveObjectGui>();
			if (gui != null)
			{
				gui.Unit = unit;
				gui.UpdateGui();
			}
		}

		m_Grid.Reposition();
	}
}
