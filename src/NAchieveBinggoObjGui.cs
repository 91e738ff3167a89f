/*
 * Runs the base achievement refresh, then shows only the bingo-state object whose array index
 * equals the numeric State. It hides every other object, and hides all of them when State is out
 * of range.
 */
using UnityEngine;

public class NAchieveBinggoObjGui : NAchieveObjectGui
{
	public int m_TargetAchieveIndex;

	public GameObject[] m_BinggoState;

	public NAchieveBinggoObjGui()
	{
		return;
	}

	public override void UpdateGui()
	{
		int state;
		int i;
		base.UpdateGui();
		if (this.m_BinggoState != null)
		{
			state = (int)base.State;
			for (i = 0; i < (int)this.m_BinggoState.Length; i++)
			{
				if (this.m_BinggoState[i] == null)
				{
					continue;
				}
				this.m_BinggoState[i].SetActive(i == state);
			}
		}
		return;
	}
}
