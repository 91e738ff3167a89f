/*
 * Shows the stage-clear star grade. Awake stores the instance in a static field that OnDestroy
 * clears, which lets other panels close it. Start waits one second, then turns on one star every
 * half second, as many as CalculationGameClear returns for the current mode and difficulty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NPanelGameClearGui : NGuiBase
{
	public static NPanelGameClearGui sm_Instance;

	public GameObject[] m_StarList;

	public NcAutoDestruct[] m_AutoDestructList;

	private void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		StartCoroutine(GameClearGradeView(1.0f));
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	public void EndOfPresent()
	{
		// With a wait of 0 the coroutine skips the delay and destroys the panel on its first step.
		float waitTime = 0f;
		StartCoroutine(EndOfPresentCo(waitTime));
	}

	IEnumerator EndOfPresentCo(float waitTime)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}

		Destroy(this.gameObject);

		yield return null;
	}

	IEnumerator GameClearGradeView(float waitTime)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}

		NGameMode current_mode = NGameMode.None;

		if(NGameManager.sm_GameManager != null)
		{
			current_mode = NGameManager.sm_GameManager.GetGameMode();
		}

		int grade = 0;
		// Easy is used when no tried stage data is available.
		NLevelOfDifficulty levelOfDifficulty = NLevelOfDifficulty.Easy;

		if(NStageInstance.sm_Instance != null)
		{
			if(NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
			{
				levelOfDifficulty = NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty;
			}
			 
			grade = NStageInstance.sm_Instance.CalculationGameClear(current_mode, levelOfDifficulty);
		}

		float gradeWaitTime = 0.5f;

		// Each grade step waits 0.5 seconds even with no star left to show; grade 3 with two stars
		// turns on two stars and takes 1.5 seconds.
		for(int i = 0 ; i < grade ; ++i)
		{
			if(i < m_StarList.Length)
			{
				if(m_StarList[i] != null)
				{
					m_StarList[i].SetActive(true);
				}
			}

			yield return new WaitForSeconds(gradeWaitTime);
		}

		yield return null;
	}

	public override void OnClick_Close()
	{
		// Enabling the auto-destruct components happens before the base close runs.
		foreach(NcAutoDestruct autoDestruct in m_AutoDestructList)
		{
			if(autoDestruct != null)
			{
				autoDestruct.enabled = true;
			}
		}

		base.OnClick_Close();
	}
}
