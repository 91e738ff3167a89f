/*
 * Rebuilds the guild-war member ranking list, giving each NetGuildWarMember its own row object and
 * keeping those rows in m_RankInfo in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuildWarMemberRankGui : NAddScrollViewItem {
	public List<NGuildWarRankInfoGui> m_RankInfo = new List<NGuildWarRankInfoGui>();
	// Use this for initialization
	protected override void Start () {
        base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void UpdateRankList(List<NetGuildWarMember> member_list)
	{
		m_RankInfo.Clear();

        // For a null list, m_RankInfo is emptied but existing rows are not hidden.
        if (member_list != null)
        {
            // Rows from earlier calls are hidden before the new items are added.
            UnActiveChild();

			for (int i = 0; i < member_list.Count; ++i)
			{
                GameObject curObject = AddItem(mChildPrefab, false);

                if (curObject == null)
                {
					continue;
                }
				curObject.SetActive(true);
				
                NGuildWarRankInfoGui curRank = curObject.GetComponent<NGuildWarRankInfoGui>();
                if (curRank != null)
				{
                    curRank.MemberInfo = member_list[i];
					m_RankInfo.Add(curRank);
	   			}
			}
		}
	}
}
