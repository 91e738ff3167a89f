/*
 * Extends NGUI's drag-drop item so that a dragged clone carries its original's card instance. When
 * the clone is dropped on a player-select surface, that card is handed to the surface before the
 * base release handling runs.
 */
using UnityEngine;

[AddComponentMenu("NGUI/NGuiDragDropItem")]
public class NGuiDragDropItem : UIDragDropItem 
{
	protected override void OnClone(GameObject original)
	{
		// Only clones that have NUpdateCardInstInfo copy the card, and they also close the hero
		// overlap dialog if it is open.
		NUpdateCardInstInfo newInst = gameObject.GetComponent<NUpdateCardInstInfo>();
		if (newInst != null)
		{
			NUpdateCardInstInfo prevInst = original.GetComponent<NUpdateCardInstInfo>();
			if (prevInst != null)
			{
				newInst.Card_Inst = prevInst.Card_Inst;
			}
			
			if (NPanelHeroOverlapDlg.sm_Instance != null)
			{
				NPanelHeroOverlapDlg.sm_Instance.OnClick_Close();
			}
		}
	}
	
	protected override void OnDragDropRelease(GameObject surface)
	{
		if (surface != null)
		{
			NPlayerSelectGui playerSelectGui = surface.GetComponent<NPlayerSelectGui>();
			if (playerSelectGui != null)
			{
				NUpdateCardInstInfo newInst = gameObject.GetComponent<NUpdateCardInstInfo>();
				if (newInst != null)
				{
					playerSelectGui.OnDragDropRelease(newInst.Card_Inst);
				}
			}
		}
		
		// The base release runs for every surface, including null and surfaces that did not take
		// the card.
		base.OnDragDropRelease(surface);
	}
}
