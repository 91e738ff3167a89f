/*
 * Drives the tutorial elements on the infinite-mode select screen, choosing each action by the
 * step's TutoElementIndex and reaching the scene through the static
 * NSceneInfiniteSelectRootGui.sm_Instance. Every frame, Update mirrors the remaining-time text for
 * element 1 and moves the next button for element 3. BeginTutoElement copies the selected
 * attribute sprite at element 2 and places the button at element 3. DoNextTutoElement turns the
 * tower toggle on after element 2 and finishes the tutorial at element 5.
 */
using UnityEngine;

public class NTutoEle_Infi : NTutoElementGui
{
	public UILabel	m_lbRemainTime;
	public UISprite	m_SelectAttribute;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		// Element 1 copies the scene's remaining-time text every frame, so the tutorial label
		// follows the countdown.
		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 1 :
				{
					if(NSceneInfiniteSelectRootGui.sm_Instance != null && m_lbRemainTime != null)
					{
						m_lbRemainTime.text = NSceneInfiniteSelectRootGui.sm_Instance.m_RemainTime.text;
					}
				}
				break;
				
			case 3 :
				{
					if(m_BtnNextObj != null && NSceneInfiniteSelectRootGui.sm_Instance != null)
					{
						if(NSceneInfiniteSelectRootGui.sm_Instance.TowerEnterObjList != null)
						{
							GameObject OpenTowerObj = null;
							
							// The scan stops at the first tower whose open gate is missing or
							// inactive, so the button lands on the last gate in the unbroken open
							// run from index 0. With gates open at 0 and 1 and closed at 2, it
							// goes to tower 1. If tower 0 is not open, nothing moves.
							for(int i = 0; i < NSceneInfiniteSelectRootGui.sm_Instance.TowerEnterObjList.Count; i++)
							{
								NTowerEnterGui CheckTowerObj = NSceneInfiniteSelectRootGui.sm_Instance.TowerEnterObjList[i];
								if(CheckTowerObj != null
									&& CheckTowerObj.m_OpenGate != null
									&& CheckTowerObj.m_OpenGate.gameObject.activeSelf)
								{
									OpenTowerObj = CheckTowerObj.m_OpenGate.gameObject;
								}
								else
									break;
							}
							
							if(OpenTowerObj != null)
							{
								m_BtnNextObj.transform.position = OpenTowerObj.transform.position;
							}
						}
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
			
			case 2 :
				{
					if(NSceneInfiniteSelectRootGui.sm_Instance.m_SelectAttribute != null && m_SelectAttribute != null)
					{
						m_SelectAttribute.spriteName = NSceneInfiniteSelectRootGui.sm_Instance.m_SelectAttribute.spriteName;
					}
				}
				break;
				
			case 3 :
				{
					if(NSceneInfiniteSelectRootGui.sm_Instance != null && m_BtnNextObj != null)
					{
						// This is the starting spot for element 3; Update moves the button to an
						// open gate once it finds one.
						m_BtnNextObj.transform.position = NSceneInfiniteSelectRootGui.sm_Instance.GetTutoTowerPosition();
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
				// Advancing past element 2 switches the tower toggle on for the player.
				if(NSceneInfiniteSelectRootGui.sm_Instance != null && NSceneInfiniteSelectRootGui.sm_Instance.m_tgSwitchTower != null)
				{
					NSceneInfiniteSelectRootGui.sm_Instance.m_tgSwitchTower.value = true;
				}
			}
			break;

		case 3 :
			{

			}
			break;

		case 4 :
			{

			}
			break;

		case 5 :
			{
				// Final element: a configured reward opens the reward dialog. Otherwise the
				// session runs the tutorial-clear coroutine, and an index of 0 sends no clear
				// request.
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
