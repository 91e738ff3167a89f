/*
 * Root GUI of the item make scene. m_SelectIndex picks the item type shown by m_ItemDataView,
 * which is rebuilt each time the object is enabled. Selecting an item replaces the make info panel
 * with a new prefab instance showing that item, and the first selection fades out the placeholder.
 * The combine button stores the chosen item's index in the session and loads the combine stage.
 */
using UnityEngine;

public class NSceneItemMakeRootGui : NSceneRootGuiBase
{
	public static NSceneItemMakeRootGui	sm_Instance;

	public NItemDataViewGui m_ItemDataView;
	public UILabel m_ItemCount;
	/// <summary>
	/// Category index for UpdateGui; left at 0 it shows weapons.
	/// </summary>
	int m_SelectIndex;

	public GameObject m_ItemInfoActive;
	public GameObject m_ItemInfoUnActive;

	public TweenAlpha m_TwAlpha_UnSelectedItemMakeInfo;
	public GameObject m_ItemMakeInfoGuiPrefab;
	public UIWidget m_ItemMakeInfoGuiFrame;

	protected NItemData m_SelectedItemData;
	protected NItemMakeInfoGui m_CurItemMakeInfoGui;
	protected bool m_ShowUnSelectedItemMakeInfo = true;


	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	void OnEnable()
	{
		UpdateGui();
	}

	public void UpdateGui()
	{
		if (m_ItemDataView == null)
		{ return; }

		// Here 4 is necklace and 5 is ring, the reverse of the item book scene's order.
		switch (m_SelectIndex)
		{
			case 0:
				m_ItemDataView.m_ViewType = NItemType.Weapon;
				break;

			case 1:
				m_ItemDataView.m_ViewType = NItemType.Armor;
				break;

			case 2:
				m_ItemDataView.m_ViewType = NItemType.Gloves;
				break;

			case 3:
				m_ItemDataView.m_ViewType = NItemType.Shose;
				break;

			case 4:
				m_ItemDataView.m_ViewType = NItemType.Necklace;
				break;

			case 5:
				m_ItemDataView.m_ViewType = NItemType.Ring;
				break;

			case 6:
                m_ItemDataView.m_ViewType = NItemType.Material;
				break;
		}

		m_ItemDataView.UpdateGui();

		// Re-creates the make info panel for the selection kept across enables, or closes it when
		// nothing is selected.
		UpdateCombineItem(m_SelectedItemData);

	}

	private void UpdateCombineItem(NItemData itemData)
	{
		if (itemData != null)
		{
			/// 첫 선택시 애니메이션
			if (m_TwAlpha_UnSelectedItemMakeInfo != null && m_ShowUnSelectedItemMakeInfo)
			{
				m_ShowUnSelectedItemMakeInfo = false;
				m_TwAlpha_UnSelectedItemMakeInfo.from = 1f;
				m_TwAlpha_UnSelectedItemMakeInfo.to = 0f;
				m_TwAlpha_UnSelectedItemMakeInfo.tweenFactor = 0f;
				m_TwAlpha_UnSelectedItemMakeInfo.enabled = true;
			}

			// The old panel is closed first so only one make info panel stays under the frame.
			if (m_CurItemMakeInfoGui != null)
			{
				m_CurItemMakeInfoGui.OnClick_Close();
				m_CurItemMakeInfoGui = null;
			}

			if (m_ItemMakeInfoGuiFrame != null && m_ItemMakeInfoGuiPrefab != null)
			{
				GameObject child = NGuiBase.AddChild(m_ItemMakeInfoGuiFrame.gameObject, m_ItemMakeInfoGuiPrefab);
				if (child != null)
				{
					m_CurItemMakeInfoGui = child.GetComponent<NItemMakeInfoGui>();
					if (m_CurItemMakeInfoGui != null && m_CurItemMakeInfoGui.m_UpdateItemInfo != null)
					{
						m_CurItemMakeInfoGui.m_UpdateItemInfo.Item_Data = itemData;
					}
				}
			}
		} else {
			if (m_CurItemMakeInfoGui != null)
			{
				m_CurItemMakeInfoGui.OnClick_Close();
				m_CurItemMakeInfoGui = null;
			}
		}
	}

	public void SetCombineItemInfo(NUpdateItemInfo updateItemInfo)
	{
		// Expects a non-null entry; its item data becomes the remembered selection.
		m_SelectedItemData = updateItemInfo.Item_Data;
		UpdateCombineItem(m_SelectedItemData);
	}

    public void OnClick_ChangeItemCombineStage()
    {
		if (NSession.sm_Session && m_SelectedItemData != null)
		{
			// An empty guid with an item index marks a data entry rather than an owned item.
			NSession.sm_Session.SetTryItemDetailGuid(string.Empty, m_SelectedItemData.m_ItemIndex);
		}

		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemCombine;
		NManagerBase.sm_BaseInstance.LoadToSceneStage();
    }

	public void OnClick_PrepStage()
	{
		if (NItemMakeManager.sm_Instance != null)
		{
			NItemMakeManager.sm_Instance.ChangeToPreSceneStage();
		}
	}
}
