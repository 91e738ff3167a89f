/*
 * Points the player at the lobby's school button and finishes the tutorial there. Advancing from
 * element 1 hides the lobby root and the player head-up GUI, then completes the tutorial.
 * OnFinishTutorial later turns both back on and registers attendance with the realtime lobby
 * manager, so these two methods must run as a pair.
 */
using UnityEngine;

public class NTutoEle_Intro35 : NTutoElementGui
{
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 1 :
				{
					// The button is moved every frame so it stays on the school button wherever
					// that button is.
					if(m_BtnNextObj != null && NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_BtnSchool != null)
					{
						m_BtnNextObj.transform.position = NSceneLobbyRootGui.sm_Instance.m_BtnSchool.transform.position;
					}
				}
				break;
		}
	}

	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
		base.BeginTutoElement(prentTutoStepGui);

		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 0 :
				{

				}
				break;
		}
	}

	public override void EndTutoElement()
	{
		base.EndTutoElement();
	}

	public override void OnFinishTutorial()
	{
		if(NSceneLobbyRootGui.sm_Instance != null)
		{
			NSceneLobbyRootGui.sm_Instance.gameObject.SetActive(true);
		}
		
		if(NRtLobbyManager.sm_RtInstance != null)
		{
			NRtLobbyManager.sm_RtInstance.RegistAttendence(true);
		}

        if(NLobbyManager.sm_Instance != null)
        {
            NLobbyManager.sm_Instance.ShowPlayerHeadUpGui(true);
        }
    }

	public override void OnFinishTalk()
	{
	
	}

	public override bool DoNextTutoElement()
	{
		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 1 :
				{
					if(NSceneLobbyRootGui.sm_Instance != null)
					{
						// The lobby and head-up GUI are hidden before the reward dialog or clear
						// request starts; OnFinishTutorial restores them.
						NSceneLobbyRootGui.sm_Instance.gameObject.SetActive(false);
					}

                    if(NLobbyManager.sm_Instance != null)
                    {
                        NLobbyManager.sm_Instance.ShowPlayerHeadUpGui(false);
                    }

					if(NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
					{
						NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
					}
					else
					{
						int tutorialIndex = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
						if(tutorialIndex != 0)
						{
							NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TutorialClear(tutorialIndex));
						}
					}
				}
				break;

		}
		return true;
    }
}
