/*
 * Shows one card in the invade troop context and offers actions for it. InitInvadeTroop must run
 * first: it stores the card, builds a card info child from the prefab, and shows either the
 * troop-in or the troop-out button. The click handlers then act on that stored card: troop-in
 * hands the check to NSceneInvadeRootGui, troop-out starts a troop card change coroutine on the
 * session, and hero detail records the card and a detail action in the session, then reserves the
 * troop mode. Each handler ends by closing the dialog.
 */
using UnityEngine;

public class NPanelInvadeTroopDlg : NGuiBase
{
    public GameObject m_BtnTroopInObj = null;
    public GameObject m_BtnTroopOutObj = null;

    public GameObject m_CardInfoPrefab = null;
    public GameObject m_CardInfoParent = null;

    protected NCardInstance m_CardInst = null;

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// A null card leaves the dialog untouched, and m_CardInst keeps any earlier value.
    /// </summary>
    public void InitInvadeTroop(NCardInstance cardInst)
    {
        if (cardInst == null)
            return;

        m_CardInst = cardInst;

        // Update Card Info
        if (m_CardInfoPrefab != null && m_CardInfoParent != null)
        {
            // Each call adds a new child without removing earlier ones.
            GameObject objChild = AddChild(m_CardInfoParent, m_CardInfoPrefab, false);
            if (objChild != null)
            {
                NUpdateCardInstInfo cardInfo = objChild.GetComponent<NUpdateCardInstInfo>();
                if (cardInfo != null)
                    cardInfo.Card_Inst = cardInst;
            }
        }

        // Troop Button 처리
        if (cardInst.GetDeckSlotPos(TroopType.Troop_Invade) > 0)
        {
            if (m_BtnTroopInObj != null)
                m_BtnTroopInObj.SetActive(false);
            if (m_BtnTroopOutObj != null)
                m_BtnTroopOutObj.SetActive(true);
        }
        else
        {
            if (m_BtnTroopInObj != null)
                m_BtnTroopInObj.SetActive(true);
            if (m_BtnTroopOutObj != null)
                m_BtnTroopOutObj.SetActive(false);
        }
    }

    public void OnClick_TroopIn()
    {
        // 기간 만료시, 임시로 사용 못하도록 한다.
        if (m_CardInst.GetPeriodEndCheck())
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), 
                NUtil.Localize("Period_MSG_CantParticipate"), null, string.Empty);
            return;
        }

        // 약탈 Manager 쪽에다 체크 함수를 보냄
        if (NSceneInvadeRootGui.sm_Instance)
            NSceneInvadeRootGui.sm_Instance.UpdateInvadeTroopIn(false);

        OnClick_Close();
    }

#region -- Troop Out & Hero Detail --

    public void OnClick_TroopOut()
    {
        // The card's current invade troop number is passed to the change coroutine, together with
        // 0 and true.
        NTroopsNo troopNo = m_CardInst.GetTroopNo(TroopType.Troop_Invade);
        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsCardChange(m_CardInst, TroopType.Troop_Invade,
                                                                      troopNo, 0, true));

        OnClick_Close();
    }

    public void OnClick_HeroDetail()
    {
        if (m_CardInst == null)
            return;

        if (NSession.sm_Session)
        {
            // The card sequence is stored as a string for the detail view.
            NSession.sm_Session.SelectCardGuid = m_CardInst.BaseInfo.card_seq.ToString();
            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;

            // 약탈 Manager Hotkey 연결 (?)
            if (NInvadeManager.sm_Instance)
            {
                NInvadeManager.sm_Instance.ChangeToDetail();
            }

            NSceneInvadeRootGui.ModeReservation = NSceneInvadeRootGui.eMode.Troop;
        }

        OnClick_Close();
    }

#endregion
}
