/*
 * Panel for one item's make info whose button stores that item's index as the session's detail
 * target, then loads the item combine scene stage.
 */
using UnityEngine;

public class NItemMakeInfoGui : NGuiBase
{
	public NUpdateItemInfo m_UpdateItemInfo;

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick_ChangeItemCombineStage()
    {
		if (NSession.sm_Session && m_UpdateItemInfo != null && m_UpdateItemInfo.Item_Data != null)
		{
			NSession.sm_Session.SetTryItemDetailGuid(string.Empty, m_UpdateItemInfo.Item_Data.m_ItemIndex);
		}

		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemCombine;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
    }
}
