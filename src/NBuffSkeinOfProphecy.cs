using UnityEngine;

/// <summary>
/// Plays a shuffle among a set of materials and settles on one chosen index. InitSkeinOfProphecy
/// starts step 1: materials swap at random every 0.1 s for 2 s, then a final pick is rolled and
/// held for 1.5 s. Step 3 marks the end that EndOfSkeinOfProphecy reports. PickUpIndex holds the
/// index last shown.
/// </summary>
public class NBuffSkeinOfProphecy : MonoBehaviour 
{
	public Renderer m_Renderer;
	public Material[] m_MtrlList;

	protected int m_Step;
	protected float m_ProcTime;
	protected float m_ShuffleTime;
	protected int m_PickUpIndex;

	protected NBuffInstance m_BuffInst;

	public int PickUpIndex
	{
		get
		{
			return m_PickUpIndex;
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_Step > 0)
		{
			m_ProcTime += Time.deltaTime;
			switch (m_Step) 
			{
			case 1:
			{
					if(m_Renderer != null)
					{
						m_ShuffleTime += Time.deltaTime;
						// m_ShuffleTime starts at 1.0, so the first swap happens on the first
						// frame.
						if(m_ShuffleTime >= 0.1f)
						{
							m_ShuffleTime = 0.0f;
							m_PickUpIndex = UnityEngine.Random.Range(0, m_MtrlList.Length);
							if(m_MtrlList[m_PickUpIndex] != null)
							{
								m_Renderer.material = m_MtrlList[m_PickUpIndex];
							}
						}
					}

					if(m_ProcTime >= 2.0f)
					{
						m_ProcTime = 0.0f;
						m_Step = 2;

						for(int i = 0; i < m_MtrlList.Length; i++)
						{
							float randomT = UnityEngine.Random.Range(0.0f, 1.0f);
							float decTime = 0.0f;
							// Each index gets its own fresh roll, tried in order, and the first
							// hit wins. For example, a condition of 30 gives index 0 a 0.3 chance.
							// If nothing hits, the last shuffled index stays.
							if(i == 0 && m_BuffInst != null)
							{
								decTime = m_BuffInst.GetBuffCondition() * 0.01f;
							}
							else if(i == 1 && m_BuffInst != null)
							{
								decTime = m_BuffInst.GetBuffPersent() * 0.01f;
							}
							else
							{
								// Indexes from 2 up each get a fixed chance of 0.33.
								decTime = 0.33f; 
							}
							if(randomT > 0.0f && randomT <= decTime)
							{
								m_PickUpIndex = i;
								if(m_MtrlList[m_PickUpIndex] != null)
								{
									m_Renderer.material = m_MtrlList[m_PickUpIndex];
								}
								break;
							}
						}
					}
				}
				break;

			case 2:
				if(m_ProcTime >= 1.5f)
				{
					m_ProcTime = 0.0f;
					m_Step = 3;
				}
				break;

			case 3:
				break;
			}
		}
	}

	public void InitSkeinOfProphecy(NBuffInstance buffInst)
	{
		m_BuffInst = buffInst;
		m_Step = 1;
		m_ProcTime = 0.0f;
		m_ShuffleTime = 1.0f;

		if(m_Renderer == null || m_MtrlList == null || m_MtrlList.Length == 0)
		{
			// Jumping straight to step 3 also keeps step 1 from running with a null renderer or an
			// empty material list.
			m_Step = 3;
		}
	}

	public bool EndOfSkeinOfProphecy()
	{
		if(m_Step >= 3)
		{
			return true;
		}
		return false;
	}
}
