using System;
using System.Collections.Generic;

/// <summary>
/// One collection of the collection table: the cards or job counts to gather, its texts and the
/// reward for completing it.
/// </summary>
[Serializable]
public class NCollectData
{
	public int m_Index;
	public int m_Catergory;
	public NCollect m_CollectType;
	public string m_NameNS;
	public string m_DescNS;
	public int m_RewardID;
	public List<int> m_Cards = new List<int>();								// 카드(또는 업적) 인덱스
	public Dictionary<NJobType, int> m_Jobs = new Dictionary<NJobType, int>();	// 직업별 필요 수
}
