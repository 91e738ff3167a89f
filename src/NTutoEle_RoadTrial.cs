/*
 * Guides the player through the road trial screen. Start writes the current search price into
 * m_TxSearchPrice. During elements 0 to 4, Update claims a pending reward dialog automatically. At
 * element 5 it reveals the button once the LOD select dialog appears and advances by itself when
 * the start dialog appears. BeginTutoElement may jump from element 4 straight to element 6 during
 * the board's closing window. DoNextTutoElement starts the game at element 4, closes the LOD
 * dialog at 5 and completes at 6.
 */
using System;
using UnityEngine;

public class NTutoEle_RoadTrial : NTutoElementGui
{
    public UILabel m_TxSearchPrice;

    protected bool m_ProcReward;

    protected override void Start()
    {
        base.Start();

        // 서치 그리드 수정
        bool IsSearchState = false;
        if (NRoadTrialInven.sm_Instance != null)
        {
            IsSearchState = NRoadTrialInven.sm_Instance.IsSearchState();
        }

        // The price stays 0 unless the inventory is in search state and has RoadTrialInfo, so in
        // any other case the label shows a formatted 0.
        int SearchPrice = 0;
        if (IsSearchState && NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null)
        {
            SearchPrice = NRoadTrialInven.sm_Instance.GetSearchPrice();
        }

        if (m_TxSearchPrice != null)
        {
            m_TxSearchPrice.text = NUtil.GetMoneyString(SearchPrice.ToString());
        }
    }

    protected override void Update()
    {
        base.Update();

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 4:
            case 0:
            case 1:
            case 2:
            case 3:
                {
                    // The reward is claimed only when the dialog is not in its m_ForGui mode. This
                    // class only ever sets m_ProcReward, never clears it, so the claim happens at
                    // most once per component.
                    if (!m_ProcReward &&
                        NPanelRoadTrialRewardDlg.sm_Instance != null &&
                        NPanelRoadTrialRewardDlg.sm_Instance.m_ForGui == false)
                    {
                        m_ProcReward = true;
                        NPanelRoadTrialRewardDlg.sm_Instance.OnClick_GetReward();
                    }
                }
                break;
            case 5:
                {
                    // The button hidden in BeginTutoElement comes back only once the LOD select
                    // dialog exists. When the start dialog appears, the element advances without a
                    // click.
                    if (m_BtnNextObj != null && !m_BtnNextObj.activeSelf && NPanelRoadTrialSelectLODDlg.sm_Instance != null)
                    {
                        m_BtnNextObj.SetActive(true);
                    }

                    if (NPanelRoadTrialStartDlg.sm_Instance != null)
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

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 4:
                {
                    // 보드 종료 되었으면 기본 위치인 아이템 보상 탭 위치로 
                    DateTime ServerTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
                    // Server time falls back to local DateTime.Now without a session, and both
                    // bounds are inclusive. With EndDT 12:00 and CalculateEndDT 13:00, a time of
                    // 12:30 jumps to element 6 and skips element 5; 11:59 or 13:01 stays on
                    // element 4.
                    if (NRoadTrialInven.sm_Instance != null &&
                        ServerTime >= NRoadTrialInven.sm_Instance.EndDT &&
                        ServerTime <= NRoadTrialInven.sm_Instance.CalculateEndDT)
                    {
                        m_TutoStepGui.SetTutoElement(6);
                    }
                }
                break;
            case 5:
                {
                    if (m_BtnNextObj != null)
                    {
                        m_BtnNextObj.SetActive(false);
                    }
                }
                break;
            case 6:
                {
                    if (m_BtnNextObj != null)
                    {
                        m_BtnNextObj.SetActive(false);
                    }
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
                    if (NSceneRoadTrialRootGui.sm_Instance)
                        NSceneRoadTrialRootGui.sm_Instance.OnClick_StartGame();
                }
                break;
            case 5:
                {
                    // Element 5 closes the LOD select dialog if it is open.
                    if (NPanelRoadTrialSelectLODDlg.sm_Instance)
                    {
                        NPanelRoadTrialSelectLODDlg.sm_Instance.OnClick_Close();
                    }
                }
                break;
            case 6:
                {
                    // Final element: the reward dialog opens if one is configured; otherwise the
                    // clear coroutine runs for a nonzero tutorial index.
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
