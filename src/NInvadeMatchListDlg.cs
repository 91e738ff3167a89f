/*
 * Dialog holding an inspector-assigned scroll view, grid and child prefab path; closing it
 * destroys the dialog's own GameObject.
 */
using UnityEngine;

public class NInvadeMatchListDlg : MonoBehaviour
{
	public UIScrollView mScrollView;
	public UIGrid mGrid;
	public string mChildPrefabPath;

	//===================================================================================================
    public void UpdateGui()
    {
    }
	
	//===================================================================================================
	public void	OnClick_Close()
	{
		if (gameObject)
		{
			Object.Destroy(gameObject);
		}
	}
}
