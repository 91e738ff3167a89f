using UnityEngine;

/// <summary>
/// Per-card deck edit dialog of the hero screen: put the card into a slot of the troop, take it
/// out, or open its details.
/// </summary>
public class NHeroDeckEditDlg : NGuiBase
{
    public GameObject m_BtnTroopInObj = null;
    public GameObject m_BtnTroopOutObj = null;

    public GameObject m_CardInfoPrefab = null;
    public GameObject m_CardInfoParent = null;

    protected TroopType m_TroopType = TroopType.Troop_Base;
    protected NCardInstance m_CardInst = null;

    public void Init(TroopType troopType, NCardInstance cardInst)
    {
        if (cardInst == null)
            return;

        m_TroopType = troopType;
        m_CardInst = cardInst;

        // Update Card Info
        if (m_CardInfoPrefab != null && m_CardInfoParent != null)
        {
            GameObject objChild = AddChild(m_CardInfoParent, m_CardInfoPrefab, false);
            if (objChild != null)
            {
                NUpdateCardInstInfo cardInfo = objChild.GetComponent<NUpdateCardInstInfo>();
                if (cardInfo != null)
                    cardInfo.Card_Inst = cardInst;
            }
        }

        // 덱에 있으면 빼기, 없으면 넣기
        bool inDeck = cardInst.GetDeckSlotPos(m_TroopType) > 0;
        if (m_BtnTroopInObj != null)
            m_BtnTroopInObj.SetActive(!inDeck);
        if (m_BtnTroopOutObj != null)
            m_BtnTroopOutObj.SetActive(inDeck);
    }

    /// <summary>
    /// Shows a troop-in button over every slot of the troop; the slot's button sends the card.
    /// </summary>
    public void OnClick_TroopIn()
    {
        if (m_CardInst == null)
            return;

        // 기간 만료시, 임시로 사용 못하도록 한다.
        if (m_CardInst.GetPeriodEndCheck())
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("Period_MSG_CantParticipate"), null, string.Empty);
            return;
        }

        if (NSession.sm_Session != null)
            NSession.sm_Session.SelectCardGuid = m_CardInst.BaseInfo.card_seq.ToString();

        if (NRtHeroManager.sm_RtInstance)
            NRtHeroManager.sm_RtInstance.SetActivePlayerSelectGui(false);

        if (NHeroDeckInfoGui.sm_Instance)
            NHeroDeckInfoGui.sm_Instance.UpdateTroopIn();

        OnClick_Close();
    }

    public void OnClick_TroopOut()
    {
        if (m_CardInst == null)
            return;

        NTroopsNo troopNo = m_CardInst.GetTroopNo(m_TroopType);
        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsCardChange(m_CardInst, m_TroopType, troopNo, 0, true));

        OnClick_Close();
    }

    public void OnClick_HeroDetail()
    {
        if (m_CardInst == null)
            return;

        if (NSession.sm_Session != null)
            NSession.sm_Session.SelectCardGuid = m_CardInst.BaseInfo.card_seq.ToString();

        if (NSceneHeroRootGui.sm_Instance != null)
            NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Detail, true, false);

        OnClick_Close();
    }
}
