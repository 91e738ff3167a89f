/*
 * Drives a tutorial step that moves the camera and then closes the tutorial. When element 0
 * begins, the camera is sent to its current position raised to a height of 5, still looking at the
 * same target, and is then set to switch to the chase state. Pressing Next at element 2 shows the
 * reward dialog when the tutorial has a reward; otherwise it sends a clear request for a nonzero
 * tutorial index.
 */
using UnityEngine;

public class NTutoEle_AdvCam : NTutoElementGui
{
    protected override void Start()
    {
        base.Start();
    }

    public override void BeginTutoElement( NTutoStepGui prentTutoStepGui )
    {
        base.BeginTutoElement( prentTutoStepGui );

        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 0:
                {
                    // 카메라 무빙 셋팅.
                    NMainCamera mainCam = NUtil.GetMainCameraSystem();
                    if( mainCam != null )
                    {
                        Vector3 camPosOrigin = mainCam.CamPos;
                        Vector3 camTarPosOrigin = mainCam.CamTarPos;
                        // Only the height changes; for example a camera at (10, 12, -4) moves to
                        // (10, 5, -4) while keeping the same target.
                        camPosOrigin.y = 5.0f;

                        mainCam.SetCameraMove( camPosOrigin, camTarPosOrigin, false );
                        // The chase state is queued after the move is requested.
                        mainCam.SetNextCameraState( NCameraState.CameraState_Chase );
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
        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 0:
                break;

            case 2:     // 진행후 종료시 연출을 할지...
                {
                    // 튜토리얼 진행중 보상이 있는 경우 관리클래스에서 보상창에 사용합니다.
                    if( NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null )
                        NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                    else
                    {
                        int tutoKey = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                        // Index 0 sends no clear request, so that step finishes without telling
                        // the server.
                        if( tutoKey != 0 )
                        {
                            // 튜토이벤트가 성공하면 반드시 전처리되는 부분은 끝나기 때문에
                            // 다음 진행에 대한 요청은 서버로 보낸다.
                            NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_TutorialClear( tutoKey ) );
                        }
                    }
                }
                break;
        }

        // Each Next press advances the step, including elements 1 and 3, which have no case.
        return true;
    }
}
