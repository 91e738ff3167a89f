/*
 * Guides the player through the lobby's two 7-day packages. In steps 1 and 2, Update places the
 * next button on the matching package button every frame. It advances by itself once the package
 * inventory is not dirty and that package is no longer enabled. Advancing from step 3 hides the
 * adventure start dialog and clears the adventure slot selections, then shows the reward dialog or
 * sends the clear request.
 */
using UnityEngine;
using Newtonsoft.Json;

public class NTutoEle_ArchiveShop : NTutoElementGui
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
        case 1:
            // Copying the lobby button's position every frame keeps the highlight on the button
            // even if it moves. If any of these objects is missing, both the move and the advance
            // check are skipped.
            if (m_BtnNextObj != null && NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_BtnPackage7Day != null)
            {
                m_BtnNextObj.transform.position = NSceneLobbyRootGui.sm_Instance.m_BtnPackage7Day.transform.position;
                // Advances only when Dirty7DayEvent is false and IsEnable7Day returns false. While
                // the dirty flag is set, the step waits even if the package already shows as
                // disabled.
                if (NShopPackageInven.sm_Instance != null && !NShopPackageInven.sm_Instance.Dirty7DayEvent && !NShopPackageInven.sm_Instance.IsEnable7Day())
                {
                    OnClick_NextTutoElement();
                }
            }
            break;
        case 2:
            if (m_BtnNextObj != null && NSceneLobbyRootGui.sm_Instance != null && NSceneLobbyRootGui.sm_Instance.m_BtnPackage7DayRuby != null)
            {
                m_BtnNextObj.transform.position = NSceneLobbyRootGui.sm_Instance.m_BtnPackage7DayRuby.transform.position;
                // Same test for the ruby package, using its own dirty flag and enable check.
                if (NShopPackageInven.sm_Instance != null && !NShopPackageInven.sm_Instance.Dirty7DayRuby && !NShopPackageInven.sm_Instance.IsEnable7DayRuby())
                {
                    OnClick_NextTutoElement();
                }
            }
            break;
        }
    }

	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
		base.BeginTutoElement(prentTutoStepGui);

		switch(m_TutoStepGui.TutoElementIndex)
		{
        case 0:
			break;
        case 1:
            break;
        case 2:
            break;
        case 3:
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
    }

    public override void OnFinishTalk()
    {

    }

    public override bool DoNextTutoElement()
    {
		switch(m_TutoStepGui.TutoElementIndex)
		{
		case 0:
			{
			}
			break;
		case 1:
			{
			}
			break;
		case 2:
			{
			}
			break;
		case 3:
			{
                // The dialog is hidden and the slot selections are cleared before the tutorial is
                // closed out.
                if (NStartAdventureGameDlg.sm_Instance != null)
                {
                    NStartAdventureGameDlg.sm_Instance.gameObject.SetActive(false);
                }

                if (NSceneAdventureRootGui.sm_Instance != null)
                {
                    NSceneAdventureRootGui.sm_Instance.ClearSlotSelectGuiList();
                }

                if (NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
                {
                    NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                }
                else
                {
                    // A tutorial index of 0 sends nothing to the server.
                    int tutorialIndex = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                    if (tutorialIndex != 0)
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
