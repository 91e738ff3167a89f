/*
 * Teaches the player to equip an item of material m_ItemMaterial on a card of group m_CardGroup.
 * At element 0, Update first checks the base troop's first deck. If such a card already wears that
 * item, it jumps to the last element; if not, it finds the item in the inventory panel, caches it
 * in m_UpdateItemInfo and keeps the next button over it. At element 2 it caches the matching
 * equip-select entry in m_EquipSelectGui the same way. DoNextTutoElement clicks item detail, equip
 * and equip-select through those cached objects, then hides the item scene and completes;
 * OnFinishTutorial returns to the lobby.
 */
using UnityEngine;

public class NTutoEle_Item30 : NTutoElementGui
{
	public int m_ItemMaterial;	
	public int m_CardGroup;

	private NUpdateItemInfo m_UpdateItemInfo;
	private NPanelEquipSelectGui m_EquipSelectGui;
	
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		switch (m_TutoStepGui.TutoElementIndex)
		{
			case 0 :
				{			
					if(NCardTroopInven.sm_Instance != null)
					{
						bool IsEquipItem = false;

						// Only deck 1 of the base troop is checked; a card equipped in another
						// deck does not trigger the skip.
						NCardInstance[] CardInstances = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, NTroopsNo.TroopsNo_1);
						if(CardInstances != null)
						{
							foreach(NCardInstance CardInstance in CardInstances)
							{
								if(CardInstance != null && CardInstance.m_CardData.m_CardGroup == m_CardGroup)
								{
									if (CardInstance.GetEquipItemByMaterial(m_ItemMaterial) != null)
									{
										IsEquipItem = true;
										break;
									}
								}
							}
						}

						if(IsEquipItem)
						{
							// Jumps to the last element, for example index 3 when the list holds
							// four elements, so the step that hides the item scene and completes
							// the tutorial comes next. Returning skips button tracking for this
							// frame.
							m_TutoStepGui.SetTutoElement(m_TutoStepGui.m_TutoElementList.Length - 1);
							return;
						}
					}

					// The inventory is searched only until the item is found; after that the
					// cached entry is reused every frame.
					if(m_UpdateItemInfo == null)
					{
						if(NPanelItemInvenGui.sm_Instance != null)
						{
							m_UpdateItemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfoByMaterial(m_ItemMaterial);
							
							if(m_BtnNextObj != null && m_UpdateItemInfo != null)
							{
								NUpdateItemInfo BtnUpdateItemInfo = m_BtnNextObj.GetComponent<NUpdateItemInfo>();
								if(BtnUpdateItemInfo != null)
								{
									// Giving the button's own NUpdateItemInfo the same item
									// instance makes the overlay button show the real item it
									// covers.
									BtnUpdateItemInfo.Item_Inst = m_UpdateItemInfo.Item_Inst;
								}
							}
						}
					}

					if(m_BtnNextObj != null && m_UpdateItemInfo != null)
					{
						m_BtnNextObj.transform.position = m_UpdateItemInfo.transform.position;
					}
				}
				break;
			
			case 2 :
				{
					if(m_EquipSelectGui == null)
					{
						if(NPanelItemViewGui.sm_Instance != null)
						{
							// An entry must match both the card group and the item's material key;
							// the first match is kept.
							foreach(NPanelEquipSelectGui PanelEquipSelectGui in NPanelItemViewGui.sm_Instance.PanelEquipSelectGuiList)
							{
								if(PanelEquipSelectGui.CardInst.m_CardData.m_CardGroup == m_CardGroup
								   && PanelEquipSelectGui.ItemInst.ItemData.m_MaterialKey == m_ItemMaterial)
								{
									m_EquipSelectGui = PanelEquipSelectGui;
									break;
								}
							}
						}
					}
					
					if(m_EquipSelectGui != null)
					{
						m_BtnNextObj.transform.position = m_EquipSelectGui.transform.position;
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
					if(NAdventureSchoolDlgGui.sm_Instance != null)
					{
						NAdventureSchoolDlgGui.sm_Instance.OnClick_Close();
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
		if(NItemManager.sm_Instance != null)
		{
			NItemManager.sm_Instance.ChangeToLobby();
		}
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
					// Returns false instead of the usual true when element 0's item has not been
					// found yet.
					if(m_UpdateItemInfo != null)
						m_UpdateItemInfo.OnClick_ItemDetail();
					else
						return false;
				}
				break;
			
			case 1 :
				{
					if(NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui != null)
					{
						NPanelItemInfoDlgGui.sm_NPanelItemInfoDlgGui.OnClick_Equip();
					}
				}
				break;
			
			case 2 :
				{
					if(m_EquipSelectGui != null)
					{
						m_EquipSelectGui.OnClick_EquipSelectGui();
				
						NNotice.OpenNotice(NUtil.Localize("Tag_Item_Equip"));
					}
					else
						return false;
				}
				break;
			
			case 3 :
				{
					if(NSceneItemRootGui.sm_Instance != null)
					{
						NSceneItemRootGui.sm_Instance.gameObject.SetActive(false);
					}
					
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
