/*
 * Lobby tutorial that ends in story mode. Pressing on element 1 opens the lobby folder toggle.
 * During element 2, m_BtnNextObj is kept over the story button, and pressing it switches the lobby
 * manager to story.
 */
using UnityEngine;
using UnityEngine.UI;

public class NTutoEle_ToStory : NTutoElementGui
{
	// unity functions
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 2:
                {
                    // Repositioned every frame so the button tracks the story button while it
                    // moves or animates.
                    if (m_BtnNextObj != null && NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_BtnStoryObj != null)
                    {
                        m_BtnNextObj.transform.position = NSceneLobbyRootGui.sm_Instance.m_BtnStoryObj.transform.position;
                    }
                }
                break;

            default:
                break;
        }
	}

	// common
	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
        base.BeginTutoElement(prentTutoStepGui);

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                break;

            default:
                break;
        }
	}
	public override void EndTutoElement()
	{
        base.EndTutoElement();
	}

    // event function
    public override void OnFinishTutorial()
    {
	}
    public override void OnFinishTalk()
    {
	}

	public override bool DoNextTutoElement()
	{
        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                break;

            case 1:
                {
                    if (NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_TgFolder != null)
                    {
                        // Opening the folder toggle shows the story button used in element 2.
                        NSceneLobbyRootGui.sm_Instance.m_TgFolder.value = true;
                    }
                }
                break;

            case 2:
                {
                    if (NRtLobbyManager.sm_RtInstance != null)
                    {
                        NRtLobbyManager.sm_RtInstance.ChangeToStory();
                    }
                }
                break;

            default:
                break;
        }

		// Every element, including those with no action, reports true.
		return true;
	}
}
