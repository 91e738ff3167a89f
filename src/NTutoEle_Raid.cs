/*
 * Tutorial element for the raid screen. Elements 0 to 3 only advance, and element 4 completes the
 * tutorial through the tutorial manager and session.
 */
using UnityEngine;

public class NTutoEle_Raid : NTutoElementGui
{
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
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

	}

	public override void OnFinishTalk()
	{

	}

	public override bool DoNextTutoElement()
	{
		switch (m_TutoStepGui.TutoElementIndex)
		{
		case 0 :
			{

			}
			break;
		
		case 1 :
			{
				
			}
			break;
		
		case 2 :
			{
				
			}
			break;
		
		case 3 :
			{
				
			}
			break;
		
		case 4 :
			{
				// A reward set on the tutorial data takes priority over the clear request. Without
				// one, the clear coroutine starts only when the tutorial index is nonzero.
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
