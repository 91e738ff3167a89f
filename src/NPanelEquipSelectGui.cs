/*
 * Handles a click on one equipment choice for a card. It first clears the selection list on the
 * item panel for the current session stage, then shows a lock notice, equips the item directly, or
 * opens a comparison dialog. InitInfo must run before any click so the card and item references
 * are set; otherwise the click only logs an error. When the card already wears an item of the same
 * type, the chosen card and item GUIDs are written to the session before the comparison dialog is
 * pushed.
 */
using UnityEngine;
using System;

public class NPanelEquipSelectGui : UnityEngine.MonoBehaviour
{
	private NCardInstance	m_CardInst		= null;
	private NItemInstance	m_ItemInst		= null;
	private int				m_Slot			= 0;

    public bool m_ItemLock = false;

    public NCardInstance CardInst
	{
		get { return m_CardInst; }
	}

	public NItemInstance ItemInst
	{
		get { return m_ItemInst; }
	}

	//-----------------------------------------------------------------------
	// Unity override virtual function
	//-----------------------------------------------------------------------

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	//-----------------------------------------------------------------------
	// custom function
	//-----------------------------------------------------------------------

	public void OnClick_EquipSelectGui()
	{
		// Defaults to the item stage when there is no session, so in that case the item view
		// panel's list is cleared.
		NSceneStage SceneStage = NSceneStage.SceneStage_Item;

		if (NSession.sm_Session != null)
		{
			SceneStage = NSession.sm_Session.CurrentStage;
		}

		// Stages other than these two clear nothing. The list is cleared even when the click is
		// rejected further down.
		switch (SceneStage)
		{
		case NSceneStage.SceneStage_Item:
			{
				if( NPanelItemViewGui.sm_Instance != null)
				{
					NPanelItemViewGui.sm_Instance.ClearPanelEquipSelectGuiList();
				}
			}
			break;

		case NSceneStage.SceneStage_HeroItem:
			{
				if( NSceneHeroItemRootGui.sm_Instance != null)
				{
					NSceneHeroItemRootGui.sm_Instance.ClearPanelEquipSelectGuiList();
				}
			}
			break;
		}
        //	잠금 기능이 있는 장비의 경우 잠금 메시지 표시
        if( m_ItemLock && m_ItemInst != null )
        {
            //	잠금 중일 경우 메시지 표시
            switch( m_ItemInst.GetItemType() )
            {
                    // UEQUIP_RING = 30
                case NItemType.Ring:
                    {
                        // The ring lock level constant fills the localized message's format
                        // placeholder; the necklace case does the same with its own constant.
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                            string.Format(NUtil.Localize("Message_EquLock_30"), NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING),
                            null, string.Empty);
                    }
                    break;
                    // UEQUIK_NECKLACE
                case NItemType.Necklace:
                    {
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                            string.Format(NUtil.Localize("Message_EquLock_32"), NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE),
                            null, string.Empty);
                    }
                    break;
            }
            // Returns whenever the lock flag is set and an item exists, even for item types other
            // than ring or necklace, which show no message.
            return;
        }

        // Both references come from InitInfo; if either is null the click is only logged as an
        // error.
        if (m_CardInst != null && m_ItemInst != null)
		{
			// A non-empty equip-card GUID means some card already wears this item, so no request
			// is sent.
			if (!String.IsNullOrEmpty(m_ItemInst.m_EquipCardGuid))
			{
				Debug.Log ("OnClick_EquipSelectGui::Item Already equipement.");
				return;
			}

			// Looks up what the card wears in the slot for this item's type, which decides between
			// equipping directly and comparing.
			NItemInstance equipInst = m_CardInst.GetEquipItem( m_ItemInst.ItemData.m_ItemType);

			if (equipInst == null)
			{
				// Empty slot: the equip request runs as a coroutine on the session object, not on
				// this button.
				NSession.sm_Session.StartCoroutine
				(
                    NSession.sm_Session.Process_ItemEquip(m_CardInst.m_CardGuid, m_ItemInst.m_ItemGuid, false)
				);
            }
            else
			{
				// Occupied slot: the chosen card and item GUIDs are left on the session before the
				// comparison dialog opens.
				NSession.sm_Session.SelectCardGuid = m_CardInst.m_CardGuid;
				NSession.sm_Session.m_SelectItemGuid = m_ItemInst.m_ItemGuid;

                // Any open item info panel is closed before the comparison dialog is pushed.
                if (NPanelItemInfoBaseGui.sm_Instance)
                    NPanelItemInfoBaseGui.sm_Instance.OnNotify_Close();

                if (NManagerBase.sm_BaseInstance != null)
				{
					GameObject go = NManagerBase.sm_BaseInstance.PushDialog(
						 "bundle/gui/item/NCompareItemInfoDlgGuiPrefab.prefab",
						 GameLoad.CachingType.Mortality_LoadStep
						 );
					if (go != null)
					{
						NPanelItemInfoComparisonDlgGui itemInfoDlg = go.GetComponent<NPanelItemInfoComparisonDlgGui>();
						if (itemInfoDlg != null)
						{
							// The dialog is filled with the candidate item only; the currently
							// equipped item isn't passed here.
							itemInfoDlg.UpdateGui(m_ItemInst);
						}
					}
				}
			}
		}
        else
		{
			Debug.LogError("OnClick_EquipSelectGui::GUID not setted.");
		}
	}

	//-----------------------------------------------------------------------
	// accessor
	//-----------------------------------------------------------------------
	public void InitInfo(NCardInstance cardInst, NItemInstance itemInst, int nSlot = 0)
	{
		// Only stores the references; nothing on screen is refreshed until a click.
		m_CardInst	= cardInst;
		m_ItemInst	= itemInst;
		m_Slot		= nSlot;
	}

}
