/*
 * Holds the challenge ranking tab toggles and receives their change callbacks; only the day-rank
 * handler reads any state, checking that the first toggle is on.
 */
using UnityEngine;

public class NChallengeRankGui : MonoBehaviour
{
	public UIToggle[] m_ToggleList;
    
    public NChallengeRankGui()
    {
    }

	void Start()
    {
    }
    
    void Update()
    {
    }

    public void OnToggle_DayRank()
    {
        if (m_ToggleList != null && 0 < m_ToggleList.Length &&
            m_ToggleList[0] != null && m_ToggleList[0].value == true)
        {
        }
    }

    public void OnToggle_FriendRank()
    {
    }

    public void OnToggle_HonorRank()
    {
    }
}
