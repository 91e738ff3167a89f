/*
 * Shows one hero card's equipment slots. The assigned card instance is passed to a card-info
 * widget, and each slot widget is filled with the item the card has equipped for that slot's type.
 * Assigning a different card clears the update flag, and refilling the slots sets it again, so the
 * flag tells callers whether the slots match the current card. Ring and necklace slots show a lock
 * overlay until unlocked. When the card's effect flag is set, a one-shot unlock effect prefab is
 * spawned under the slot and the flag is cleared here. Clicking opens the hero detail stage
 * through the item manager.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class NItemInvenGui : MonoBehaviour {

    /// <summary>
    /// Becomes true at the end of ReflashItemInven and false whenever CardInst is given a different
    /// instance.
    /// </summary>
    private bool m_UpdateFlag = false;
    public bool UpdateFlag {
        get {
            return m_UpdateFlag;
        }
    }

    [HideInInspector]
    private NCardInstance m_CardInst;
    public NCardInstance CardInst {
        get {
            return m_CardInst;
        }
        set {
            // Reassigning the same instance keeps the flag as it is, so no refresh is implied.
            if (m_CardInst != value) {
                m_UpdateFlag = false;
            }
            m_CardInst = value;
        }
    }

    public NUpdateCardInstInfo mCardInfo;
    public NUpdateItemInfo[] mItemInfo;

    public GameObject m_UnLockEffect;

	// Use this for initialization
	void Start () {
        // Start only pushes the card into mCardInfo; the item slots are filled from OnEnable.
        ReflashHeroInfo();
	}
	
    void OnEnable()
    {
        // Runs on every enable, so reactivating the object refreshes the slots; with no card
        // assigned nothing is filled.
        StartCoroutine(UpdateItemInvenCo());
    }

	public IEnumerator UpdateItemInvenCo () {
        if ( m_CardInst != null )
        {
            ReflashItemInven();
        }
        yield return null;
	}

    public void ReflashHeroInfo()
    {
        if ( m_CardInst == null )
        {
            Debug.Log("ReflashHeroInfo::m_CardInst is null");
            return;
        }

        if ( mCardInfo != null )
        {
            mCardInfo.Card_Inst = m_CardInst;
        }
    }

    public void HeroSelected(bool select)
    {
        if ( mCardInfo != null )
        {
            mCardInfo.SetSelected(select, true);
        }
    }

    public void ReflashItemInven()
    {
        // The first pass empties every slot so none keeps an item from a previously shown card,
        // even when the card turns out to be null below.
        for(int i = 0; i < mItemInfo.Length; ++i)
        {
            NUpdateItemInfo curInfo = mItemInfo[i];
            if (curInfo == null)
                continue;

            mItemInfo[i].Item_Inst = null;
        }
        
        if ( m_CardInst == null )
        {
            Debug.Log("ReflashItemInven::m_CardInst is null");
            return;
        }

        for(int i = 0; i < mItemInfo.Length; ++i)
        {
            NUpdateItemInfo curInfo = mItemInfo[i];
            if (curInfo == null)
                continue;
            // Looks the item up by the slot's equip type with 0 as the second argument; a null
            // result leaves the slot empty.
            mItemInfo[i].Item_Inst = m_CardInst.FindEquipItemByItemType(curInfo.m_EquipType, 0);
            if(mItemInfo[i] != null)
            {
                bool IsUnLock = false;
                bool IsUnLockEffect = false;
                switch (mItemInfo[i].m_EquipType)
                {
                    case NItemType.Ring:
                        // The ring state is read and its effect flag used up only while the object
                        // is active in the hierarchy; when inactive both locals stay false, so the
                        // lock overlay shows and no effect spawns.
                        if(gameObject.activeInHierarchy == true)
                        {
                            IsUnLock = m_CardInst.IsRingUnLock;
                            IsUnLockEffect = m_CardInst.IsRingUnLockEffect;
                            // The flag is cleared right after it is read, so the unlock effect
                            // plays once per unlock and not on every refresh.
                            m_CardInst.IsRingUnLockEffect = false;
                        }
                        break;
                    case NItemType.Necklace:
                        if(gameObject.activeInHierarchy == true)
                        {
                            IsUnLock = m_CardInst.IsNecklaceUnLock;
                            IsUnLockEffect = m_CardInst.IsNecklaceUnLockEffect;
                            m_CardInst.IsNecklaceUnLockEffect = false;
                        }
                        break;
                    default:
                        // Slot types other than ring and necklace are never locked and never spawn
                        // the effect.
                        IsUnLock = true;
                        IsUnLockEffect = false;
                        break;
                    
                }
                if(mItemInfo[i].m_objLock)
                {
                    mItemInfo[i].m_objLock.SetActive(!IsUnLock);
                }
                if(IsUnLockEffect == true && m_UnLockEffect != null)
                {
                    // The effect instance is parented under the slot widget and is set up only if
                    // it carries an nItemUnLockGui; that component destroys its own object after
                    // its timer.
                    GameObject obj = NGuiBase.AddChild(mItemInfo[i].gameObject,m_UnLockEffect,false);
                    if(obj != null)
                    {
                        nItemUnLockGui unLockGui = obj.GetComponent<nItemUnLockGui>();
                        if(unLockGui)
                        {
                            unLockGui.InitItemUnLockGui(m_CardInst,mItemInfo[i].m_EquipType);
                            obj.transform.localPosition = Vector3.zero;
                            obj.SetActive(true);
                        }
                    }
                }
            }
        }
        m_UpdateFlag = true;
    }

    public NPanelEquipSelectGui AddPanelEquipSelectGui(NItemInstance itemInst)
    {
        if(itemInst == null || itemInst.ItemData == null)
        {
            return null;
        }
        NPanelEquipSelectGui resRetGui = null;

        // The item's equip part index doubles as the index into mItemInfo; an index out of range
        // or an empty slot returns null.
        int itemGuiIndex = NCardInstance.GetItemEquipPartIndex(itemInst);
        if(itemGuiIndex >= 0 && itemGuiIndex < mItemInfo.Length && mItemInfo[itemGuiIndex] != null)
        {
            GameObject loadObj = AssetLoader.LoadAsset<GameObject>(@"bundle/gui/item/NPanelEquipSelectGuiPreGab.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
            if (loadObj == null)
            {
                Debug.LogError("Gui res cant find bundle/gui/item/NPanelEquipSelectGuiPreGab.prefab");
                return null;
            }

            GameObject obj = NGuiBase.AddChild(mItemInfo[itemGuiIndex].gameObject, loadObj, false);
            if (obj != null)
            {
                resRetGui = obj.GetComponent<NPanelEquipSelectGui>();

                // The panel is marked locked when the slot's lock overlay is currently active.
                if (mItemInfo[itemGuiIndex] != null && mItemInfo[itemGuiIndex].m_objLock != null && mItemInfo[itemGuiIndex].m_objLock.activeSelf == true)
                {
                    resRetGui.m_ItemLock = true;
                }

            }
        }
        return resRetGui;
    }

    public void OnClick_OpenDetail()
    {
        // Records the card's sequence, as a string, as the session's selected card before
        // switching to the hero detail stage.
        NSession.sm_Session.SelectCardGuid = m_CardInst.BaseInfo.card_seq.ToString();
        if (NItemManager.sm_Instance != null)
        {
            NItemManager.sm_Instance.ChangeToDetail();
        }
    }
}
