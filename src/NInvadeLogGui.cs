/*
 * Shows the invade battle log as a scrolling list of rows. Start consumes the log dirty flag,
 * ignoring its result, and then rebuilds the rows. UpdateGui reads
 * NInvadeInven.sm_Instance.ListBattleLog, so the inventory singleton must exist by then.
 */
using UnityEngine;

public class NInvadeLogGui : MonoBehaviour
{
	public UIScrollView mScrollView;
	public UIGrid mGrid;
	public GameObject mChildPrefab;

	//===================================================================================================
	void Start ()
	{
		if(NInvadeInven.sm_Instance)
		{
			NInvadeInven.sm_Instance.PacketInvadeBattleLogList();
		}

		UpdateGui();
	}
	
	//===================================================================================================
    public void UpdateGui()
    {
        if (gameObject.activeSelf == false)
            return;

        if (mGrid == null || mScrollView == null || mChildPrefab == null)
        {
			return;
		}
		
		//Clear before
		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			// Destroy is deferred to the end of the frame, so childCount stays stable during this
			// loop. DetachChildren then takes the old rows out of the grid before Reposition lays
			// out the new ones.
			Destroy(mGrid.transform.GetChild(i).gameObject);
		}
		mGrid.transform.DetachChildren();
		
		// Set on the prefab before cloning, so every instantiated row drags this scroll view.
		UIDragScrollView dragScrollView = mChildPrefab.GetComponent<UIDragScrollView>();
		if (dragScrollView)
			dragScrollView.scrollView = mScrollView;
		
		//Create list
		foreach (NInvadeBattleLogInfo loginfo in NInvadeInven.sm_Instance.ListBattleLog)
		{
			GameObject go = NCommonWindow.AddChild(mGrid.gameObject, mChildPrefab);
            if (!go)
                continue;
			
			NInvadeObjectBaseGui inombase = go.GetComponent<NInvadeObjectBaseGui>();
			if (inombase)
			{
				inombase.INVADE_LOGINFO = loginfo;
			}
		}
		
		//Reposition grid items
		mGrid.Reposition();
		mScrollView.ResetPosition();
	}
}
