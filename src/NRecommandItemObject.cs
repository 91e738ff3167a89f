/*
 * Shows one recommended item set as six item widgets. SetRecommandData sorts each item into a
 * fixed widget slot by its item type, and enabling the object asks every present widget to
 * refresh. RecommandIndex tells the owning dialog which entry of the card's recommendation list
 * this object stands for.
 */
using UnityEngine;

public class NRecommandItemObject : MonoBehaviour
{
    /// <summary>
    /// Holds whichever instance woke last, and the destruction of any instance clears it.
    /// </summary>
    public static NRecommandItemObject sm_Instance = null;

    [SerializeField]
    private int _RecommandIndex;
    public int RecommandIndex { get { return _RecommandIndex; } }

    /// <summary>
    /// Slots by item type: Weapon 0, Armor 1, Gloves 2, Shose 3, Necklace 4, Ring 5;
    /// SetRecommandData and OnEnable both rely on this order.
    /// </summary>
    public NUpdateItemInfo[] m_ItemInfos = new NUpdateItemInfo[6];

    void Awake()
    {
        sm_Instance = this;
    }

    protected virtual void Start()
    {

    }

    protected virtual void OnDestroy()
    {
        sm_Instance = null;
    }

    void OnEnable()
    {
        foreach (NUpdateItemInfo iter in m_ItemInfos)
        {
            if (iter != null)
                iter.ReflashItem();
        }
    }
    public void SetRecommandData(NItemRecommandData value)
    {
        // 추천 아이템 정보를 받는다.
        if (value == null)
            return;

        System.Collections.Generic.List<NItemData> items = null;
        items = value.m_ItemData;

        if (items == null)
            return;

        foreach(var iter in items)
        {            
            if (iter == null)
                continue;

            // Items of other types are ignored, and a later item of the same type overwrites the
            // earlier one in its slot; null slots are skipped.
            switch (iter.m_ItemType)
            {
                case NItemType.Weapon:
                    if (m_ItemInfos[0] != null)
                        m_ItemInfos[0].Item_Data = iter;
                    break;
                case NItemType.Armor:
                    if (m_ItemInfos[1] != null)
                        m_ItemInfos[1].Item_Data = iter;
                    break;
                case NItemType.Gloves:
                    if (m_ItemInfos[2] != null)
                        m_ItemInfos[2].Item_Data = iter;
                    break;
                case NItemType.Shose:
                    if (m_ItemInfos[3] != null)
                        m_ItemInfos[3].Item_Data = iter;
                    break;
                case NItemType.Necklace:
                    if (m_ItemInfos[4] != null)
                        m_ItemInfos[4].Item_Data = iter;
                    break;
                case NItemType.Ring:
                    if (m_ItemInfos[5] != null)
                        m_ItemInfos[5].Item_Data = iter;
                    break;
            }
        }
    }
}
