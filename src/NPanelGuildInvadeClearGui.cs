/*
 * Shows the guild invade clear grade. The grade is 3 minus the enemy manager's player count,
 * raised to at least 0, so one remaining player gives grade 2. Grade objects below the grade are
 * turned on, and only the label at the grade index is shown. DestroySelf removes the panel and
 * moves the game to the reward state.
 */
using UnityEngine;

public class NPanelGuildInvadeClearGui : MonoBehaviour
{
	public GameObject[] m_GradeObjList;
	public GameObject[] m_GradeLabelObjList;

	// Use this for initialization
	void Start()
	{
		UpdateGuildInvadeClearGui();
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void DestroySelf()
	{
		// Destroy takes effect at the end of the frame, so the state change below still runs.
		Destroy(this.gameObject);

		if(NGameManager.sm_GameManager != null)
			NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameReward);
	}

	private void UpdateGuildInvadeClearGui()
	{
		if(m_GradeObjList != null)
		{
			int grade = 0;

			if(NEnemyManager.sm_Instance != null)
			{
				grade = 3 - NEnemyManager.sm_Instance.m_PlayerList.Count;
			}

			if(grade < 0)
			{
				grade = 0;
			}

			// A grade above the length is capped at length minus 1, so length 2 and grade 3 give
			// 1. A grade equal to the length is kept, which shows every object and matches no
			// label.
			if(grade > m_GradeObjList.Length)
			{
				grade = m_GradeObjList.Length - 1;
			}

			for(int i = 0; i < m_GradeObjList.Length; ++i)
			{
				if(m_GradeObjList[i] == null)
					continue;

				if(i < grade)
				{
					m_GradeObjList[i].SetActive(true);
				}
				else
				{
					m_GradeObjList[i].SetActive(false);
				}
			}
		}

		if(m_GradeLabelObjList != null)
		{
			int grade = 0;

			if(NEnemyManager.sm_Instance != null)
			{
				grade = 3 - NEnemyManager.sm_Instance.m_PlayerList.Count;
			}

			if(grade < 0)
			{
				grade = 0;
			}

			// Labels are capped by their own array length, separately from the grade objects.
			if(grade > m_GradeLabelObjList.Length)
			{
				grade = m_GradeLabelObjList.Length - 1;
			}

			for(int i = 0; i < m_GradeLabelObjList.Length; ++i)
			{
				if(m_GradeLabelObjList[i] == null)
					continue;

				m_GradeLabelObjList[i].SetActive(false);
			}

			for(int i = 0; i < m_GradeLabelObjList.Length; ++i)
			{
				if(m_GradeLabelObjList[i] == null)
					continue;

				if(i == grade)
				{
					m_GradeLabelObjList[i].SetActive(true);
					break;
				}
			}
		}
	}
}
