/*
 * Shows one mercenary card entry. It holds a mercenary info record, lets callers fill in the
 * owner, card and payment, and redraws the card view, player, ability panel and labels from that
 * record. Every setter marks the entry dirty. Update calls UpdateGui each frame, but the redraw
 * runs only when the dirty mark is set or a caller forces it, so several setter calls in one frame
 * cost a single redraw. A click hands the cached friend record to the hire dialog, or asks the
 * session to fetch it when no record is cached.
 */
using UnityEngine;

public class NMercenaryCardGui : MonoBehaviour {
    private NMercenaryInven.NMercenaryInfo m_MercenaryInfo;
    public NMercenaryInven.NMercenaryInfo MercenaryInfo {
        get { return m_MercenaryInfo; }
        // Replacing the record flags a redraw, but changing fields of the returned record does
        // not, so such changes need UpdateGui(true) to show.
        set { m_MercenaryInfo = value; m_NeedUpdate = true; }
    }

    public GameObject m_CardInfoParent;
    public GameObject m_CardinfoPrefab;
    public NUpdateCardInstInfo m_CardInfo;
    public NPlayer m_Player;
    public NUpdateAbilityInfo m_AbilityInfo;
    public UILabel m_lbDownPayment;
    public UILabel m_lbOwnerName;
    public GameObject m_SelectObject;

    protected bool m_Select;
    public bool Select {
        set { m_Select = value; m_NeedUpdate = true; }
    }

    /// <summary>
    /// Starts true so the first Update draws the entry even if nothing was set.
    /// </summary>
    bool m_NeedUpdate = true;


    void Start()
    {
        // A card view is built from the prefab only when none was assigned in the inspector.
        if(m_CardInfo == null && m_CardInfoParent != null && m_CardinfoPrefab != null)
        {
            GameObject cardinfo = NGuiBase.AddChild(m_CardInfoParent, m_CardinfoPrefab, false);
            if(cardinfo != null)
            {
                m_CardInfo = cardinfo.GetComponent<NUpdateCardInstInfo>();
            }
        }

        if(m_CardInfo != null)
        {
            // Turning off the card view's collider keeps NGUI from sending clicks to that child
            // view.
            BoxCollider collider = m_CardInfo.GetComponent<BoxCollider>();
            if(collider != null)
            {
                collider.enabled = false;
            }
        }
    }

    void Update()
    {
        UpdateGui();
    }

    public  void Clear()
    {
        // Empties the record in place without setting the dirty mark, so the old display stays
        // until another change or a forced UpdateGui.
        if (m_MercenaryInfo != null )
        {
            m_MercenaryInfo.Clear();
        }
    }

    public void SetOwner(string owner_nickname) 
    {
        // Each setter creates an empty record on first use, so a fresh entry can be filled in any
        // order.
        if (m_MercenaryInfo == null )
        {
            m_MercenaryInfo = new NMercenaryInven.NMercenaryInfo();
        }
        m_MercenaryInfo.owner_nickname = owner_nickname;
        m_NeedUpdate = true;
    }

    public void SetOwner(ulong owner_seq) 
    {
        if (m_MercenaryInfo == null) {
            m_MercenaryInfo = new NMercenaryInven.NMercenaryInfo();
        }

        m_MercenaryInfo.owenr_seq = owner_seq;
        m_NeedUpdate = true;
    }

    public void SetCard(NCardInstance card) 
    {
        if (m_MercenaryInfo == null) {
            m_MercenaryInfo = new NMercenaryInven.NMercenaryInfo();
        }

        m_MercenaryInfo.card = card;
        m_NeedUpdate = true;
    }

    public void SetPayment(uint payment) 
    {
        if (m_MercenaryInfo == null) {
            m_MercenaryInfo = new NMercenaryInven.NMercenaryInfo();
        }

        m_MercenaryInfo.downPayment = payment;
        m_NeedUpdate = true;
    }

    public void UpdateGui(bool bForce = false)
    {
        // The mark is cleared before drawing, so a redraw runs at most once per change.
        if (!bForce && m_NeedUpdate == false)
            return;

        m_NeedUpdate = false;

        NCardInstance card_inst = (m_MercenaryInfo != null) ? m_MercenaryInfo.card : null;
        if(m_CardInfo != null)
        {
            m_CardInfo.Card_Inst = card_inst;

            // With no card, the view is reset rather than left showing the previous card.
            if (card_inst == null)
                m_CardInfo.InitCardInfo();
        }

        NAbilityBase ability = null;
        if (m_Player != null && card_inst != null)
        {
            // Rebuilding the player from the card supplies its ability; without a player or card
            // the ability panel is given null.
            m_Player.BuildPlayer(card_inst, false, null, false);

            ability = m_Player.m_Ability;
        }

        if (m_AbilityInfo != null)
            m_AbilityInfo.Ability = ability;

        if(m_lbDownPayment != null)
        {
            // A missing record shows a payment of 0.
            uint payment = (m_MercenaryInfo != null) ? m_MercenaryInfo.downPayment : 0;
            m_lbDownPayment.text = NUtil.GetMoneyString(payment.ToString());
        }

        if(m_lbOwnerName)
        {
            string name_ = (m_MercenaryInfo != null) ? m_MercenaryInfo.owner_nickname : string.Empty;
            m_lbOwnerName.text = name_;
        }

        if(m_SelectObject)
        {
            m_SelectObject.SetActive(m_Select);
        }
    }

    public void OnClick_SelectMercenary()
    {
        // Needs an owner and a card; owenr_seq is unsigned, so <= 0 only catches 0.
        if (m_MercenaryInfo == null || m_MercenaryInfo.owenr_seq <= 0 || m_MercenaryInfo.card == null)
            return;

        if (NMercenaryInven.sm_Instance != null)
        {
            // When a cached record is found the method returns, even with no dialog open, so no
            // fetch starts.
            NMercenaryInven.NMercenaryInfo info = NMercenaryInven.sm_Instance.GetFriendMercenaryInfo(m_MercenaryInfo.owenr_seq);
            if(info != null)
            {
                if(NMercenaryDlg.sm_Instance)
                {
                    NMercenaryDlg.sm_Instance.SetHireSelectMercenary(info);
                }
                return;
            }
        }

        if(NSession.sm_Session)
        {
            // The fetch uses the owner sequence and the card's own Card_Seq.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendMercenaryInfo(m_MercenaryInfo.owenr_seq, m_MercenaryInfo.card.Card_Seq));
        }
    }
}
