/*
 * Guides the player to the first recipe in the item-make list. At element 0, BeginTutoElement
 * selects the first category toggle, sorts by grade and sets the list's m_UpdateCOC to false. At
 * element 1, it takes the list's first active child, caches its NItemCombineObject and makes the
 * next button's own NItemCombineObject show the same combine data. Update then keeps the button
 * over that entry, advancing from element 1 clicks it, and element 4 finishes the tutorial.
 */
using UnityEngine;

public class NTutoEle_ItemCombine : NTutoElementGui
{
	protected int m_ItemCombineId;
	
	private NItemCombineObject m_BtnCombineObjectGui;
	private NItemCombineObject m_ItemCombineObjectGui;
	
	protected override void Start()
	{
		base.Start();
		m_ItemCombineId = 0;
	}

	protected override void Update()
	{
		base.Update();

		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 0 :
				{

				}
				break;

			case 1 :
				{
					if(m_BtnNextObj != null && m_ItemCombineObjectGui != null)
					{
						m_BtnNextObj.transform.position = m_ItemCombineObjectGui.transform.position;
					}
				}
				break;

		}//switch (m_TutoStepGui.TutoElementIndex)
	}

	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
		base.BeginTutoElement(prentTutoStepGui);

		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 0 :
				{
					if(NSceneItemMakeRootGuiV3.sm_Instance != null)
					{
						if(NSceneItemMakeRootGuiV3.sm_Instance.m_tgCategory != null)
						{
							if(NSceneItemMakeRootGuiV3.sm_Instance.m_tgCategory.Length > 0)
							{
								if(NSceneItemMakeRootGuiV3.sm_Instance.m_tgCategory[0] != null)
								{
									NSceneItemMakeRootGuiV3.sm_Instance.m_tgCategory[0].value = true;
								}
							}
						}
						
						// Category and sort are set at element 0, so the list is already in this
						// order when element 1 reads its first active child.
						NSceneItemMakeRootGuiV3.sm_Instance.SetSortAbility(MakeItemSort.Grade);

						if(NSceneItemMakeRootGuiV3.sm_Instance.m_ListGui != null)
						{
							NSceneItemMakeRootGuiV3.sm_Instance.m_ListGui.m_UpdateCOC = false;
						}
					}
				}
				break;

			case 1 :
				{
					if(NSceneItemMakeRootGuiV3.sm_Instance != null && NSceneItemMakeRootGuiV3.sm_Instance.m_ListGui != null)
					{					
						// This takes the first active child. If none comes back, no component is
						// looked up and the button is not filled from it.
						Transform tr_CombineObject = NSceneItemMakeRootGuiV3.sm_Instance.m_ListGui.GetActiveChild(0);
						if(tr_CombineObject != null)
						{
							m_ItemCombineObjectGui = tr_CombineObject.GetComponent<NItemCombineObject>();
						}

						if(m_ItemCombineObjectGui != null && m_BtnNextObj != null)
						{
							m_BtnCombineObjectGui = m_BtnNextObj.GetComponent<NItemCombineObject>();
							// Copying combine_data gives the overlay button the same content as
							// the list entry it sits on.
							m_BtnCombineObjectGui.UpdateGui(m_ItemCombineObjectGui.combine_data, false);
						}
					}
				}
				break;
		}//switch (m_TutoStepGui.TutoElementIndex)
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
				if(m_ItemCombineObjectGui != null)
				{
					// The click goes to the real list entry, not to the overlay copy.
					m_ItemCombineObjectGui.OnClick_Show();
				}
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
