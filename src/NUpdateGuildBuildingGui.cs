/*
 * Panel component whose Start calls UpdateGui. UpdateGui refreshes the castle icon, then the build
 * card inventory, then the card list, in that order, and OnClick_UpdateBuilding is its click entry
 * point.
 */
using GameLoad;
using UnityEngine;

public class NUpdateGuildBuildingGui : MonoBehaviour
{
	public UILabel mTxGuildGold;

	public UILabel mTxGuildDuration;

	public UISprite mIconCaslte;

	public UIScrollView mScrollView;

	public UIGrid mGrid;

	public GameObject mChildPrefab;

	public NGuildCardObjectGui[] listCardObject;

	private void Start()
	{
		UpdateGui();
	}

	public void UpdateGui()
	{
		UpdateCaslteIcon();
		UpdateBuildCardInven();
		UpdateBuildCardList();
	}

	private void UpdateCaslteIcon()
	{
	}

	private void UpdateBuildCardInven()
	{
	}

	private void UpdateBuildCardList()
	{
	}

	public void OnClick_UpdateBuilding()
	{
	}
}
