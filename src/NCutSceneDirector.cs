using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays story cut scenes step by step: the step's music, its cut GUI with the dialogue texts
/// and the syncs of its actors. A step ends after its duration once every text was shown; a wait
/// step ends when the last text is skipped. At the end the battle is resumed (wave cut scene) or
/// the scene is left (clear cut scene).
/// </summary>
public class NCutSceneDirector : MonoBehaviour
{
	public static NCutSceneDirector sm_Instance = null;

	protected NCutSceneData m_CutSceneData = null;
	protected Coroutine m_PlayCo = null;
	protected bool m_SkipText = false;

	protected string m_CutGuiPath = null;
	protected NCutGuiStepGui m_CutGui = null;

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public bool IsPlaying()
	{
		return m_CutSceneData != null;
	}

	public void PlayCutScene(int cutSceneId)
	{
		NCutSceneData cutSceneData = null;
		if (NDataManager.sm_Instance != null)
			cutSceneData = NDataManager.sm_Instance.FindCutSceneData(cutSceneId);

		if (cutSceneData == null)
		{
			Debug.Log("NCutSceneDirector::PlayCutScene::cant find cut scene(" + cutSceneId + ").");
			return;
		}

		PlayCutScene(cutSceneData);
	}

	public void PlayCutScene(NCutSceneData cutSceneData)
	{
		if (cutSceneData == null)
			return;

		if (m_PlayCo != null)
		{
			StopCoroutine(m_PlayCo);
			m_PlayCo = null;
		}

		m_CutSceneData = cutSceneData;
		m_SkipText = false;
		m_PlayCo = StartCoroutine(PlayCutSceneCo(cutSceneData));
	}

	/// <summary>
	/// Shows the next text at once (or ends a wait step after its last text).
	/// </summary>
	public void SkipCutText()
	{
		m_SkipText = true;
	}

	IEnumerator PlayCutSceneCo(NCutSceneData cutSceneData)
	{
		int stepIdx = 0;
		while (stepIdx >= 0 && stepIdx < cutSceneData.m_CutStepList.Count)
		{
			NCutSceneData.NCutStep cutStep = cutSceneData.m_CutStepList[stepIdx];
			if (cutStep != null)
			{
				PlayStepMusic(cutStep);
				OpenCutGui(cutStep);

				foreach (NCutSceneData.NCutSync cutSync in cutStep.m_CutSyncList)
				{
					if (cutSync != null)
						StartCoroutine(PlaySyncCo(cutSync));
				}

				List<NCutSceneData.NCutText> textList = new List<NCutSceneData.NCutText>(cutStep.m_CutTextList);
				textList.RemoveAll(s => s == null);
				textList.Sort((a, b) => a.m_StartTime.CompareTo(b.m_StartTime));

				float procTime = 0.0f;
				int textIdx = 0;
				m_SkipText = false;

				while (true)
				{
					procTime += Time.deltaTime;

					if (textIdx < textList.Count && (procTime >= textList[textIdx].m_StartTime || m_SkipText))
					{
						m_SkipText = false;
						ShowText(textList[textIdx]);
						textIdx++;
					}

					if (textIdx >= textList.Count)
					{
						if (cutStep.m_WaitStep == true)
						{
							if (m_SkipText == true)
								break;
						}
						else if (procTime >= cutStep.m_Duration)
						{
							break;
						}
					}

					yield return null;
				}
			}

			// A goto id names the next step (1 based); 0 goes on in order.
			if (cutStep != null && cutStep.m_GotoStepId > 0)
				stepIdx = cutStep.m_GotoStepId - 1;
			else
				stepIdx++;
		}

		CloseCutGui();

		m_PlayCo = null;
		m_CutSceneData = null;

		EndCutScene(cutSceneData);
	}

	protected void PlayStepMusic(NCutSceneData.NCutStep cutStep)
	{
		if (NAudioManager.sm_Instance == null || NDataManager.sm_Instance == null)
			return;

		if (cutStep.m_BgmPathId > 0)
		{
			string bgmPath = NDataManager.sm_Instance.FindStringDataMap(cutStep.m_BgmPathId);
			if (string.IsNullOrEmpty(bgmPath) == false)
				NAudioManager.sm_Instance.PlayMusic(bgmPath);
		}

		if (cutStep.m_AmbiencePathId > 0)
		{
			string ambPath = NDataManager.sm_Instance.FindStringDataMap(cutStep.m_AmbiencePathId);
			if (string.IsNullOrEmpty(ambPath) == false)
				NAudioManager.sm_Instance.PlayAmb(ambPath, 1);
		}
	}

	/// <summary>
	/// A step keeps the open cut GUI when it names the same one (or none).
	/// </summary>
	protected void OpenCutGui(NCutSceneData.NCutStep cutStep)
	{
		if (cutStep.m_CutGuiPath <= 0 || NDataManager.sm_Instance == null || NManagerBase.sm_BaseInstance == null)
			return;

		string cutGuiPath = NDataManager.sm_Instance.FindStringDataMap(cutStep.m_CutGuiPath);
		if (string.IsNullOrEmpty(cutGuiPath) == true)
			return;

		if (m_CutGui != null && m_CutGuiPath == cutGuiPath)
			return;

		CloseCutGui();

		GameObject guiObj = NManagerBase.sm_BaseInstance.PushDialog(cutGuiPath, GameLoad.CachingType.Mortality_LoadStep);
		if (guiObj != null)
		{
			m_CutGui = guiObj.GetComponent<NCutGuiStepGui>();
			m_CutGuiPath = cutGuiPath;
		}
	}

	protected void CloseCutGui()
	{
		if (m_CutGui != null)
		{
			m_CutGui.OnClick_Close();
		}

		m_CutGui = null;
		m_CutGuiPath = null;
	}

	protected void ShowText(NCutSceneData.NCutText cutText)
	{
		if (m_CutGui != null)
		{
			string cardName = string.IsNullOrEmpty(cutText.m_CardNameNs) ? string.Empty : NUtil.Localize(cutText.m_CardNameNs);
			m_CutGui.SetText(NUtil.Localize(cutText.m_Text), cardName, true);
			m_CutGui.SelectLive3D(cutText.m_CutGuiStep);
		}

		if (cutText.m_VoicePath > 0 && NAudioManager.sm_Instance != null && NDataManager.sm_Instance != null)
		{
			string voicePath = NDataManager.sm_Instance.FindStringDataMap(cutText.m_VoicePath);
			if (string.IsNullOrEmpty(voicePath) == false)
				NAudioManager.sm_Instance.Play(voicePath, Vector3.zero, name);
		}
	}

	/// <summary>
	/// The actor is the deck (or enemy) unit of the card group; without a card group it is the
	/// scene object named m_ObjName.
	/// </summary>
	IEnumerator PlaySyncCo(NCutSceneData.NCutSync cutSync)
	{
		if (cutSync.m_StartTime > 0.0f)
			yield return new WaitForSeconds(cutSync.m_StartTime);

		NPlayer actor = null;
		if (cutSync.m_CardGroup > 0)
		{
			if (NDeckManager.sm_Instance != null)
				actor = NDeckManager.sm_Instance.FindPlayerByCardGroup(cutSync.m_CardGroup);

			if (actor == null && NEnemyManager.sm_Instance != null)
				actor = NEnemyManager.sm_Instance.FindPlayerByCardGroup(cutSync.m_CardGroup);
		}
		else if (string.IsNullOrEmpty(cutSync.m_ObjName) == false)
		{
			GameObject actorObj = GameObject.Find(cutSync.m_ObjName);
			if (actorObj != null)
				actor = actorObj.GetComponent<NPlayer>();
		}

		if (actor == null || actor.m_Ai == null)
			yield break;

		if (string.IsNullOrEmpty(cutSync.m_SyncPath) == false)
		{
			actor.m_Ai.SyncPlay(cutSync.m_SyncPath);
		}

		if (cutSync.m_Mecanim > 0 && NDataManager.sm_Instance != null)
		{
			string paramName = NDataManager.sm_Instance.FindStringDataMap(cutSync.m_MecanimPath);
			if (string.IsNullOrEmpty(paramName) == false)
				actor.m_Ai.AniState_Integer(paramName, cutSync.m_Mecanim);
		}
	}

	protected void EndCutScene(NCutSceneData cutSceneData)
	{
		NGameManager gameManager = NGameManager.sm_GameManager;
		if (gameManager == null)
			return;

		if (cutSceneData.m_RecoverBgm == true)
			gameManager.SetMainMusic();

		if (cutSceneData.m_HideDeck == true)
		{
			if (NDeckManager.sm_Instance != null)
				NDeckManager.sm_Instance.ShowDeck(true);

			if (NEnemyManager.sm_Instance != null)
				NEnemyManager.sm_Instance.ShowDeck(true);
		}

		switch (gameManager.m_GameState)
		{
			case NGameState.NGameState_WaveCutScene:
				// The wave was spawned for the cut scene; the intro goes on without it.
				gameManager.SkipCutScene = NGameManager.NSkipCutScene.ResumeGame;
				gameManager.SetGameState(NGameState.NGameState_IntroWave);
				break;

			case NGameState.NGameState_WaveClearCutScene:
			case NGameState.NGameState_CutScene:
				gameManager.ChangePreStage();
				break;
		}
	}
}
