/*
 * Runs a short play tutorial. On step 0 it lifts the main camera to height 5, keeping the camera
 * target, and switches it to chase state. When the player advances from step 3, it shows the
 * tutorial reward dialog if one exists, and otherwise sends the clear request. The other steps do
 * nothing here.
 */
using UnityEngine;
using Newtonsoft.Json;

public class NTutoEle_AdvPlay : NTutoElementGui
{
    protected override void Start()
    {
        base.Start();
    }

	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
		base.BeginTutoElement(prentTutoStepGui);

		switch(m_TutoStepGui.TutoElementIndex)
		{
		case 0:
			{
                NMainCamera mainCam = NUtil.GetMainCameraSystem();
                if(mainCam != null)
                {
                    Vector3 camPos = mainCam.CamPos;
                    Vector3 camTarPos = mainCam.CamTarPos;
                    // Only y is overwritten, so the camera moves to height 5 above its current x
                    // and z.
                    camPos.y = 5.0f;
                    mainCam.SetCameraMove(camPos, camTarPos, false, 0f);
                    mainCam.SetNextCameraState(NCameraState.CameraState_Chase);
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
		switch(m_TutoStepGui.TutoElementIndex)
		{
		case 0:
			{
			}
			break;
		case 3:
			{
                if (NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null)
                {
                    NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                }
                else
                {
                    // A tutorial index of 0 sends no clear request.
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
