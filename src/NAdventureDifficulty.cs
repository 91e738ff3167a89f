/*
 * Shows the adventure difficulty picker, where each toggle and effect object is indexed by
 * difficulty value. Selecting a difficulty requests crystal info for it, tells the adventure root
 * GUI, refreshes the toggles and closes the dialog.
 */
using UnityEngine;

public class NAdventureDifficulty : NGuiBase
{
	public UIToggle[] m_TgList;
	public GameObject[] m_DifficultyEffect;


	protected override void Start ()
	{
		base.Start ();
		UpdateAdventureDifficulty();
	}

	private void UpdateAdventureDifficulty()
	{
		if (m_TgList == null)
			return;

			if(m_TgList != null)
			{
				NLevelOfDifficulty easy = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
				// Index i is matched against the NLevelOfDifficulty value cast to int, so only the
				// toggle and effect at the last difficulty are on. The loop stops at the shorter
				// of the two arrays.
				for(int i = 0 ; i < m_TgList.Length && i < m_DifficultyEffect.Length;  i++)
				{
					if(m_TgList[i] == null)
						continue;
					
					if((int)easy == i)
					{
						m_TgList[i].value = true;
						m_DifficultyEffect[i].SetActive(true);
					}
					else
					{
						m_TgList[i].value = false;
						m_DifficultyEffect[i].SetActive(false);
					}
				}
			}

	}

	public void OnClick_SelectDifficulty(int diff)
	{
		NLevelOfDifficulty target = (NLevelOfDifficulty)diff;

		// Crystal info is requested only when the picked difficulty differs from the stored one.
		if(NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.LastLevelOfDifficulty != (int)target )
		{
            NUserInstance.sm_Instance.Request_AdventureCrystalInfo(NUserInstance.sm_Instance.LastChapter, target);
		}
		
		if(NSceneAdventureRootGui.sm_Instance != null)
		{
			NSceneAdventureRootGui.sm_Instance.UpdateLevelOfDifficulty(target);
		}

		UpdateAdventureDifficulty();

		OnClick_Close();
	}
}
