/*
 * Tutorial element for the PVP screen whose only action is on the last index: elements 0 to 3
 * advance with no extra work, and element 4 completes the tutorial.
 */
using UnityEngine;

public class NTutoEle_Pvp : NTutoElementGui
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
					// Completion: a configured reward opens the reward dialog. Otherwise the
					// session runs the clear coroutine for a nonzero tutorial index, and index 0
					// sends nothing.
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
