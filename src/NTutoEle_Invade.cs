/*
 * Walks the player through opening and closing the invade start dialog. DoNextTutoElement pushes
 * the dialog at element 4, closes it at element 6 and completes the tutorial at element 7. At
 * element 4, Update watches for the dialog's static instance and shows the next button again once
 * it appears.
 */
using UnityEngine;

public class NTutoEle_Invade : NTutoElementGui
{
    public UILabel m_TxSearchPrice;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 4:
                {
                    // This pairs with the hide in DoNextTutoElement: the button stays inactive
                    // from the click until NPanelInvadeStartDlg.sm_Instance exists, so element 4
                    // can't be clicked again before the pushed dialog has registered itself.
                    if (m_BtnNextObj != null && !m_BtnNextObj.activeSelf && NPanelInvadeStartDlg.sm_Instance != null)
                    {
                        m_BtnNextObj.SetActive(true);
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
            case 1:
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
        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 4:
                {
                    NInvadeManager.sm_Instance.PushDialog("bundle/gui/invade/NPanelInvadeStartDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
                    //PushDialog 중복 호출 방지를 위해 버튼을 Inactive 시킴.
                    if (m_BtnNextObj)
                        m_BtnNextObj.SetActive(false);
                }
                break;
            case 6:
                {
                    // Element 6 closes the start dialog only if it is open.
                    if (NPanelInvadeStartDlg.sm_Instance)
                        NPanelInvadeStartDlg.sm_Instance.OnClick_Close();
                }
                break;
            case 7:
                {
                    // Final element: a configured reward opens the reward dialog. Otherwise the
                    // clear coroutine runs for any nonzero tutorial index.
                    if (NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
                    {
                        NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                    }
                    else
                    {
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
