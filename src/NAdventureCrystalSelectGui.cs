/*
 * Handles a click on a crystal slot by reading the NStageCrystalSlot on the attached object and
 * checking the user's last chosen difficulty. Epic opens the crystal dungeon dialog for the slot's
 * chapter; any other difficulty opens the adventure start dialog for that chapter and slot.
 */
using UnityEngine;

public class NAdventureCrystalSelectGui : NAdventureSlotSelectGui
{
	protected override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClick_SelectCrystal()
	{
		// Nothing happens when no object is attached or when it lacks a crystal slot component.
		if (m_AttachObj == null)
			return;
		
		NStageCrystalSlot attachSlot = m_AttachObj.GetComponent<NStageCrystalSlot>();
		if (attachSlot == null)
			return;

        NLevelOfDifficulty easy = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
        if (easy != NLevelOfDifficulty.Epic)
        {
            if (NAdventureManager.sm_Instance != null)
            {
                NAdventureManager.sm_Instance.OpenStartAdventureGameDlg(attachSlot.ChapterIndex, attachSlot.StageSlot);
            }
        }
        else
        {
            if (NAdventureManager.sm_Instance != null)
            {
                NAdventureManager.sm_Instance.OpenCrystalDungeonDlg(attachSlot.ChapterIndex, 9, -1); // epic
            }
        }
	}
}
