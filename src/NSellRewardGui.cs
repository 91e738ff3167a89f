// 판매보상화면 GUI
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the result of selling cards and items. AddMat calls queue what was sold and set
/// m_NeedUpdate, Update rebuilds the grid on the next frame, and UpdateSellItemResult fills in the
/// three gold labels. sm_Instance is set only between Start and OnDestroy.
/// </summary>
public class NSellRewardGui : NPanelGuiBase
{
    public UILabel txtOldUserGold;
    public UILabel txtNewUserGold;
    public UILabel txtOptainUserGold;
    public long m_oldGold = 0;///<<< 판매아이템/카드 처리 전 까지 보유한 골드

    public UIGrid m_MatGrid;
    public GameObject m_MatItem;
    public GameObject m_MatCard;

    /// <summary>
    /// Lets several AddMat calls in one frame share a single grid rebuild, which Update performs
    /// and then clears the flag.
    /// </summary>
    bool m_NeedUpdate = false;

    protected List<NCardInstance> m_SellCards = new List<NCardInstance>();
    protected List<NItemInstance> m_SellItems = new List<NItemInstance>();

    //----------------------------
    // MonoBehaviour Method
    //---------------------------
    protected override void Start()
    {
        base.Start();

        sm_Instance = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    void Update()
    {
        if (!m_NeedUpdate)
            return;

        m_NeedUpdate = false;

        RefreshSellInfo();
    }


    //-------------------------------
    // Method
    //-------------------------------
    public void RefreshSellInfo()
    {
        // Grid children are deactivated first, then reused by component type before a new one is
        // instantiated from the prefab, so repeated refreshes don't keep adding objects. Cards are
        // placed before items, and a missing prefab skips that whole kind.
        if (m_MatGrid == null)
            return;

        NGuiBase.UnActiveChild(m_MatGrid.transform);

        if (m_MatCard)
        {
            for (int i = 0; i < m_SellCards.Count; ++i)
            {
                NCardInstance card = m_SellCards[i];

                if (card == null)
                    continue;

                GameObject item_obj = NGuiBase.GetUnActiveChild<NUpdateCardInstInfo>(m_MatGrid.transform);
                if (item_obj == null)
                    item_obj = NGuiBase.AddChild(m_MatGrid.gameObject, m_MatCard);

                NUpdateCardInstInfo item_inst = item_obj.GetComponent<NUpdateCardInstInfo>();
                if (item_inst != null)
                    item_inst.Card_Inst = card;

                // The collider is switched off so the entry is display-only and receives no touch
                // input.
                Collider collider = item_obj.GetComponent<Collider>();
                if (collider != null)
                    collider.enabled = false;
            }
        }

        if (m_MatItem)
        {
            for (int i = 0; i < m_SellItems.Count; ++i)
            {
                NItemInstance item = m_SellItems[i];

                if (item == null)
                    continue;

                GameObject item_obj = NGuiBase.GetUnActiveChild<NUpdateItemInfo>(m_MatGrid.transform);
                if (item_obj == null)
                    item_obj = NGuiBase.AddChild(m_MatGrid.gameObject, m_MatItem);

                NUpdateItemInfo item_inst = item_obj.GetComponent<NUpdateItemInfo>();
                if (item_inst != null)
                    item_inst.Item_Inst = item;

                Collider collider = item_obj.GetComponent<Collider>();
                if (collider != null)
                    collider.enabled = false;
            }
        }

        m_MatGrid.Reposition();
    }

    /// <summary>
    /// Stores the starting gold so the one-argument overload can reuse it. For example, 1,000
    /// before and 1,600 after shows 600 as obtained.
    /// </summary>
    public void UpdateSellItemResult(long oldUserGold, long newUserGold)
    {
        m_oldGold = oldUserGold; // 시작시 유저 골드

        var differenceGold = newUserGold - m_oldGold; // 아이템 판매 후 골드 - 기존 유저 골드

        if(txtOldUserGold != null)
        {
            txtOldUserGold.text = NUtil.GetMoneyString(oldUserGold.ToString());
        }

        if (txtNewUserGold != null)
        {
            txtNewUserGold.text = NUtil.GetMoneyString(newUserGold.ToString());
        }

        if (txtOptainUserGold != null)
        {
            txtOptainUserGold.text = NUtil.GetMoneyString(differenceGold.ToString());
        }
    }

    /// <summary>
    /// Uses the m_oldGold stored by the other overload. If that was never called, m_oldGold is
    /// still 0 and the whole new balance is shown as obtained.
    /// </summary>
    public void UpdateSellItemResult(long newUserGold)
    {
        var differenceGold = newUserGold - m_oldGold; // 아이템 판매 후 골드 - 기존 유저 골드

        if (txtOldUserGold != null)
        {
            txtOldUserGold.text = NUtil.GetMoneyString(m_oldGold.ToString());
        }

        if (txtNewUserGold != null)
        {
            txtNewUserGold.text = NUtil.GetMoneyString(newUserGold.ToString());
        }

        if (txtOptainUserGold != null)
        {
            txtOptainUserGold.text = NUtil.GetMoneyString(differenceGold.ToString());
        }
    }

    /// <summary>
    /// 판매 카드 정보 추가
    /// </summary>
    /// <param name="list"></param>
    public void AddMat(List<NCardInstance> list)
    {
        if (list == null)
            return;

        // Appends rather than replaces, so a second call shows both batches.
        m_SellCards.AddRange(list);

        m_NeedUpdate = true;
    }

    /// <summary>
    /// 판매 아이템 정보 추가
    /// </summary>
    /// <param name="list"></param>
    public void AddMat(List<NItemInstance> list)
    {
        if (list == null)
            return;

        m_SellItems.AddRange(list);

        m_NeedUpdate = true;
    }

    // Instance
    public static NSellRewardGui sm_Instance = null;
}
