/*
 * Shows the invade clear grade from the enemy manager's wave index. Grade objects below the index
 * are turned on, and only the label at the index is shown, so index 2 gives two objects and label
 * 2. With no manager the index is 0, so every object is off and label 0 shows. An index at or
 * above the label count shows no label.
 */
using UnityEngine;

public class NPanelInvadeClearGui : MonoBehaviour
{
	public GameObject[] m_GradeObjList;
	public GameObject[] m_GradeLabelObjList;

	// Use this for initialization
	void Start()
	{
		UpdatePanelInvadeClearGui();
	}

	// Update is called once per frame
	void Update()
	{
	}
	public void DestroySelf()
	{
		Destroy(this.gameObject);

		if(NGameManager.sm_GameManager != null)
			NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameReward);
	}

	private void UpdatePanelInvadeClearGui()
	{
		if(m_GradeObjList != null)
		{
			int waveIndex = 0;

			if(NEnemyManager.sm_Instance)
			{
				waveIndex = NEnemyManager.sm_Instance.m_WaveIndex;
			}

			for(int i = 0 ; i < m_GradeObjList.Length ; ++i)
			{
				if(m_GradeObjList[i] == null)
					continue;

				if(i < waveIndex)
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
			int waveIndex = 0;

			if(NEnemyManager.sm_Instance)
			{
				waveIndex = NEnemyManager.sm_Instance.m_WaveIndex;
			}

			for(int i = 0 ; i < m_GradeLabelObjList.Length ; ++i)
			{
				if(m_GradeLabelObjList[i] == null)
					continue;

				m_GradeLabelObjList[i].SetActive(false);
			}

			for(int i = 0 ; i < m_GradeLabelObjList.Length ; ++i)
			{
				if(m_GradeLabelObjList[i] == null)
					continue;

				if(i == waveIndex)
				{
					m_GradeLabelObjList[i].SetActive(true);
					break;
				}
			}
		}
	}
}
