/*
 * Ranking panel holding an icon, a label, the last selected toggle and a scrolling grid. When the
 * panel is active and fully wired, UpdateGui clears the grid's existing children, points the row
 * prefab's drag script at the scroll view and resets the layout. It creates no rows itself.
 */
using UnityEngine;

public class NInvadeRankGui : MonoBehaviour
{
	public UISprite mRankingIcon;
	public UILabel mRakingLabel;

	[HideInInspector] public UIToggle mLastSelectToggle;

	public UIScrollView mScrollView;
	public UIGrid mGrid;
	public GameObject mChildPrefab;

	//===================================================================================================
    void OnEnable()
    {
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
			// Deferred Destroy plus DetachChildren keeps the old rows out of the following
			// Reposition.
			Destroy(mGrid.transform.GetChild(i).gameObject);
		}
		mGrid.transform.DetachChildren();

		UIDragScrollView dragScrollView = mChildPrefab.GetComponent<UIDragScrollView>();
		if (dragScrollView)
			dragScrollView.scrollView = mScrollView;

		//Reposition grid items
		mGrid.Reposition();
		mScrollView.ResetPosition();
    }
}
