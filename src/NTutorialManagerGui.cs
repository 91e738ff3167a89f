using System;
using UnityEngine;

/// <summary>
/// Runs one tutorial step at a time. PlayTutorial(index, step) opens the step GUI from the
/// tutorial table and reports the start to the server; the step's last element reports the clear
/// (or opens the reward dialog, whose OK reports it). The manager exists only while a tutorial is
/// shown, and stays until the reward dialog is answered.
/// </summary>
public class NTutorialManagerGui : MonoBehaviour
{
	public static NTutorialManagerGui sm_Instance = null;

	[HideInInspector]
	public string m_TutoGameKey = string.Empty;		// from TutorialStart, sent back with the clear

	protected NTutoData m_TutoData = null;
	protected NTutoStepGui m_TutoStepGui = null;
	protected DateTime m_StartTime = DateTime.Now;
	protected bool m_Playing = false;

	public NTutoData TutoData
	{
		get { return m_TutoData; }
	}

	public int TutoIndex
	{
		get { return m_TutoData != null ? m_TutoData.m_TutoIndex : 0; }
	}

	public NTutoStepGui TutoStepGui
	{
		get { return m_TutoStepGui; }
	}

	/// <summary>
	/// GUI prefab of a tutorial step by its list position (0 for the first step); empty when the
	/// table has no such step.
	/// </summary>
	public static string GetTutorialPath(int tutoIndex, int stepIndex)
	{
		if (NDataManager.sm_Instance == null)
			return string.Empty;

		NTutoData tutoData = NDataManager.sm_Instance.FindTutoData(tutoIndex);
		if (tutoData == null)
			return string.Empty;

		return tutoData.GetGuiPath(stepIndex);
	}

	/// <summary>
	/// Plays step stepNo (counted from 1) of a tutorial, unless it is already cleared or another
	/// tutorial is showing. IsTutoPlaying tells at once whether it started.
	/// </summary>
	public static void PlayTutorial(int tutoIndex, int stepNo)
	{
		if (sm_Instance != null && sm_Instance.IsTutoPlaying())
			return;

		if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsTutorialClear(tutoIndex))
			return;

		if (NDataManager.sm_Instance == null)
			return;

		NTutoData tutoData = NDataManager.sm_Instance.FindTutoData(tutoIndex);
		if (tutoData == null)
		{
			Debug.LogError("NTutorialManagerGui::PlayTutorial - no tutorial data " + tutoIndex);
			return;
		}

		string guiPath = tutoData.GetGuiPath(stepNo - 1);
		if (string.IsNullOrEmpty(guiPath))
		{
			Debug.LogError(string.Format("NTutorialManagerGui::PlayTutorial - no step {0} in tutorial {1}", stepNo, tutoIndex));
			return;
		}

		GameObject stepPrefab = AssetLoader.LoadAsset<GameObject>(guiPath, true, GameLoad.CachingType.Mortality_LoadStep);
		if (stepPrefab == null)
		{
			Debug.LogError("NTutorialManagerGui::PlayTutorial - gui res cant find " + guiPath);
			return;
		}

		GameObject managerObj = new GameObject("NTutorialManagerGui");
		if (NManagerBase.sm_BaseInstance != null && NManagerBase.sm_BaseInstance.UI_Cam != null)
			managerObj.transform.parent = NManagerBase.sm_BaseInstance.UI_Cam.transform;

		NTutorialManagerGui manager = managerObj.AddComponent<NTutorialManagerGui>();
		manager.StartTutorial(tutoData, stepPrefab);
	}

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	protected void StartTutorial(NTutoData tutoData, GameObject stepPrefab)
	{
		m_TutoData = tutoData;
		m_StartTime = DateTime.Now;
		m_Playing = true;

		GameObject stepObj = NGuiBase.AddChild(gameObject, stepPrefab, true);
		if (stepObj != null)
			m_TutoStepGui = stepObj.GetComponent<NTutoStepGui>();

		if (m_TutoStepGui == null)
		{
			Debug.LogError("NTutorialManagerGui::StartTutorial - no NTutoStepGui in tutorial " + tutoData.m_TutoIndex);
			FinishTutorial();
			return;
		}

		// The server hands out the game key for the clear; it answers again for a started one.
		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialStart(tutoData.m_TutoIndex));

		m_TutoStepGui.InitTutoStepGui();
	}

	public bool IsTutoPlaying()
	{
		return m_Playing;
	}

	public TimeSpan GetTutoPlayTime()
	{
		return DateTime.Now - m_StartTime;
	}

	/// <summary>
	/// Opens the reward dialog of this tutorial; its OK sends the clear.
	/// </summary>
	public void PushTutoRewardDlg()
	{
		if (m_TutoData == null || m_TutoData.m_TutoReward == null || NTutoRewardDlg.sm_Instance != null)
			return;

		if (NManagerBase.sm_BaseInstance == null)
			return;

		GameObject dlgObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NTutoRewardDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (dlgObj == null)
			return;

		NTutoRewardDlg dlg = dlgObj.GetComponent<NTutoRewardDlg>();
		if (dlg != null)
			dlg.InitTutoRewardDlg(m_TutoData);
	}

	/// <summary>
	/// Ends the tutorial at once, for an element that cannot go on. It counts as cleared only when
	/// the current element says so.
	/// </summary>
	public void TryFinishTutorial()
	{
		if (!m_Playing)
			return;

		NTutoElementGui curElement = (m_TutoStepGui != null) ? m_TutoStepGui.CurrentElement : null;
		if (curElement != null && curElement.TutorialClearStep() && m_TutoData != null)
		{
			if (m_TutoData.m_TutoReward != null)
			{
				PushTutoRewardDlg();
			}
			else if (m_TutoData.m_TutoIndex != 0 && NSession.sm_Session != null)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialClear(m_TutoData.m_TutoIndex));
			}
		}

		CloseTutoStep();

		if (NTutoRewardDlg.sm_Instance == null)
			FinishTutorial();
	}

	/// <summary>
	/// The step's last element is done. With the reward dialog open the tutorial waits for it.
	/// </summary>
	public void OnFinishTutoStep(NTutoStepGui stepGui)
	{
		if (stepGui != m_TutoStepGui)
			return;

		CloseTutoStep();

		if (NTutoRewardDlg.sm_Instance == null)
			FinishTutorial();
	}

	// The reward dialog got its clear reply.
	public void OnCloseTutoRewardDlg()
	{
		if (m_TutoStepGui == null)
			FinishTutorial();
	}

	/// <summary>
	/// Removes the tutorial. closeDialogs also closes the reward and skip dialogs (tutorials
	/// skipped on the server).
	/// </summary>
	public void FinishTutorial(bool closeDialogs = false)
	{
		m_Playing = false;

		CloseTutoStep();

		if (closeDialogs)
		{
			if (NTutoRewardDlg.sm_Instance != null)
				Destroy(NTutoRewardDlg.sm_Instance.gameObject);
			if (NPanelSkipTutorialDlg.sm_Instance != null)
				Destroy(NPanelSkipTutorialDlg.sm_Instance.gameObject);
		}

		if (sm_Instance == this)
			sm_Instance = null;

		Destroy(gameObject);
	}

	protected void CloseTutoStep()
	{
		if (m_TutoStepGui != null)
		{
			Destroy(m_TutoStepGui.gameObject);
			m_TutoStepGui = null;
		}
	}

	public void OnClick_NextTutoElement()
	{
		if (m_TutoStepGui != null)
			m_TutoStepGui.OnClick_NextTutoElement();
	}

	public void OnClick_PreTutoElement()
	{
		if (m_TutoStepGui != null)
			m_TutoStepGui.PreTutoElement();
	}

	public void OnNotify_OnSkill(NPlayer nPlayer, NSkillData skillData)
	{
		if (m_TutoStepGui == null)
			return;

		NTutoElementGui curElement = m_TutoStepGui.CurrentElement;
		if (curElement != null)
			curElement.OnNotify_OnSkill(nPlayer, skillData);
	}
}
