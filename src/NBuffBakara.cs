/*
 * Runs a timed two-card draw for my side and the enemy side, scores each side by the last digit of
 * its card sum, and records the winner. Start hides every card, sizes the number arrays to the
 * card arrays and sets step 1. Update then advances m_Step each frame: it waits 0.5 s, deals card
 * 0 to both sides, waits 0.7 s, deals card 1, waits 2 s, then compares the scores and idles at
 * step 6. InitBakara hands the two player objects to the attach parents. Callers poll GetWinner
 * for the result.
 */
using UnityEngine;

public class NBuffBakara : MonoBehaviour 
{
	public NAttachParent m_MyAttach;
	public NAttachParent m_EnemyAttach;

	public GameObject[] m_MyCardList;
	public GameObject[] m_EnemyCardList;
	public UILabel[] m_MyLabelList;
	public UILabel[] m_EnemyLabelList;

	/// <summary>
	/// Stays 0 until step 5 finishes; then it is 1 if my side scored higher and 2 otherwise, ties
	/// included.
	/// </summary>
	protected int m_Winner;
	protected float m_ProcTime;
	/// <summary>
	/// Steps 1 to 5 are active phases, 6 is the finished idle state and 7 means aborted; outside
	/// 1..6 Update does nothing.
	/// </summary>
	protected int m_Step;
	protected int[] m_MyNumList;
	protected int[] m_EnemyNumList;
	// Use this for initialization
	void Start () 
	{
		if(m_MyCardList != null &&
			m_MyCardList.Length > 0)
		{
			for(int i = 0; i < m_MyCardList.Length; i++)
			{
				if(m_MyCardList[i] != null)
				{
					m_MyCardList[i].SetActive(false);
				}
			}

			m_MyNumList = new int[m_MyCardList.Length];
		}

		if(m_EnemyCardList != null &&
			m_EnemyCardList.Length > 0)
		{
			for(int i = 0; i < m_EnemyCardList.Length; i++)
			{
				if(m_EnemyCardList[i] != null)
				{
					m_EnemyCardList[i].SetActive(false);
				}
			}

			m_EnemyNumList = new int[m_EnemyCardList.Length];
		}
		m_Step = 1;
		m_ProcTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_Step > 0 && m_Step < 7)
		{
			// This check runs on every active frame, so losing either attached object aborts to
			// step 7. A draw that already reached step 6 keeps its winner when moved to 7;
			// otherwise m_Winner stays 0.
			if(m_MyAttach == null || m_MyAttach.m_AttachObj == null ||
				m_EnemyAttach == null || m_EnemyAttach.m_AttachObj == null)
			{
				m_Step = 7;
				return;
			}

			m_ProcTime += Time.deltaTime;
			switch (m_Step) 
			{
			case 1:
				if(m_ProcTime >= 0.5f)
				{
					m_ProcTime = 0.0f;
					m_Step = 2;
				}
				break;
				
			case 2:
			{
					int i = 0;
					if(m_MyNumList != null && m_MyNumList.Length > i)
					{
						// Random.Range with int bounds excludes the upper bound, so each card is 1
						// to 9.
						m_MyNumList[i] = UnityEngine.Random.Range(1, 10);
						if(m_MyLabelList != null && m_MyLabelList.Length > i &&
							m_MyLabelList[i] != null)
						{
							m_MyLabelList[i].text = m_MyNumList[i].ToString();

							if(m_MyCardList != null && m_MyCardList.Length > i &&
								m_MyCardList[i] != null)
							{
								m_MyCardList[i].SetActive(true);
							}
						}
					}

					if(m_EnemyNumList != null && m_EnemyNumList.Length > i)
					{
						m_EnemyNumList[i] = UnityEngine.Random.Range(1, 10);
						if(m_EnemyLabelList != null && m_EnemyLabelList.Length > i &&
							m_EnemyLabelList[i] != null)
						{
							m_EnemyLabelList[i].text = m_EnemyNumList[i].ToString();
						}

						if(m_EnemyCardList != null && m_EnemyCardList.Length > i &&
							m_EnemyCardList[i] != null)
						{
							m_EnemyCardList[i].SetActive(true);
						}
					}
					// The timer restarts after dealing, so the 0.7 s wait in step 3 counts from
					// this frame.
					m_ProcTime = 0.0f;
					m_Step = 3;
				}
				break;

			case 3:
				if(m_ProcTime >= 0.7f)
				{
					m_ProcTime = 0.0f;
					m_Step = 4;
				}
				break;

			case 4:
			{
					int i = 1;
					if(m_MyNumList != null && m_MyNumList.Length > i)
					{
						m_MyNumList[i] = UnityEngine.Random.Range(1, 10);
						if(m_MyLabelList != null && m_MyLabelList.Length > i &&
							m_MyLabelList[i] != null)
						{
							m_MyLabelList[i].text = m_MyNumList[i].ToString();
							
							if(m_MyCardList != null && m_MyCardList.Length > i &&
								m_MyCardList[i] != null)
							{
								m_MyCardList[i].SetActive(true);
							}
						}
					}
					
					if(m_EnemyNumList != null && m_EnemyNumList.Length > i)
					{
						m_EnemyNumList[i] = UnityEngine.Random.Range(1, 10);
						if(m_EnemyLabelList != null && m_EnemyLabelList.Length > i &&
							m_EnemyLabelList[i] != null)
						{
							m_EnemyLabelList[i].text = m_EnemyNumList[i].ToString();
						}
						
						if(m_EnemyCardList != null && m_EnemyCardList.Length > i &&
							m_EnemyCardList[i] != null)
						{
							m_EnemyCardList[i].SetActive(true);
						}
					}

					m_ProcTime = 0.0f;
					m_Step = 5;
				}
				break;

			case 5:
			{
					if(m_ProcTime >= 2.0f)
					{
						int myScore = 0;
						if(m_MyNumList != null)
						{
							for(int k = 0; k < m_MyNumList.Length; k++)
							{
								// Only indexes 0 and 1 are dealt; any longer array adds zeros from
								// its default entries. For example, cards 7 and 8 sum to 15,
								// giving a score of 5.
								myScore += m_MyNumList[k];
							}

							if(myScore > 0)
							{
								myScore = myScore % 10;
							}
						}

						int enemyScore = 0;
						if(m_EnemyNumList != null)
						{
							for(int k = 0; k < m_EnemyNumList.Length; k++)
							{
								enemyScore += m_EnemyNumList[k];
							}
							
							if(enemyScore > 0)
							{
								enemyScore = enemyScore % 10;
							}
						}

						// The comparison is strict, so a tie such as 5 against 5 goes to the enemy
						// (2).
						if(myScore > enemyScore)
						{
							m_Winner = 1;
						}
						else
						{
							m_Winner = 2;
						}

						m_ProcTime = 0.0f;
						m_Step = 6;
					}
				}
				break;

			case 6:
				break;
			}
		}
	}

	public void InitBakara(GameObject myObj, GameObject enemyObj)
	{
		if(m_MyAttach != null)
		{
			m_MyAttach.SetAttachObj(myObj);
		}

		if(m_EnemyAttach != null)
		{
			m_EnemyAttach.SetAttachObj(enemyObj);
		}
	}

	public int GetWinner()
	{
		return m_Winner;
	}
}
