/*
 * Dialog for picking cards to dispatch to the guild. Start sets filters on two hero lists, the
 * shared NHeroDeckInvenGui instance and the one on m_HeroDeckInvenGuiObj. When the troop inventory
 * is not dirty it fills the slots from the guild inventory's sent troops, and it requests the
 * guild card list. AddSelectCard and RemoveSelectCard fill and empty slots in m_CardInstInfoList.
 * The send button refuses during a Ready or War state and asks for confirmation; on yes,
 * _SendDeckTroop sends the card sequences of the filled slots through the session.
 */
using System.Collections.Generic;

public class NPanelGuildSendDeckTroopDlg : NGuiBase
{
    public static NPanelGuildSendDeckTroopDlg	sm_Instance;

	/// <summary>
	/// Dispatch slots; a slot is empty when its Card_Inst is null, and empty slots are hidden.
	/// </summary>
	public NUpdateCardInstInfo[]				m_CardInstInfoList;	
	public UnityEngine.GameObject				m_HeroDeckInvenGuiObj;

    public UILabel m_lbSupportFundPerMin;   // 길드 지원금 분당
    public UILabel m_lbSupportFundCumulative;   // 길드 지원금 누적

    protected bool								m_Dirty_GuildSendDeck;
	
	private void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// 히어로 정보창
		if( NHeroDeckInvenGui.sm_Instance )
        {
            // The shared list uses material sorting and excludes troop and locked cards, while the
            // list below uses default sorting and keeps them.
            NHeroDeckInvenGui.sm_Instance.SetPoupList(GameSort.SortTool.CardInvenMaterial);
            NHeroDeckInvenGui.sm_Instance.SetExceptMasterCard(true);
            NHeroDeckInvenGui.sm_Instance.SetExceptSendGuild(false);
            NHeroDeckInvenGui.sm_Instance.SetExceptSendTraining(true);
            NHeroDeckInvenGui.sm_Instance.SetGroupCheck(false);
            NHeroDeckInvenGui.sm_Instance.SetExceptPeriod(true);
            NHeroDeckInvenGui.sm_Instance.SetExceptionTroop(true);
            NHeroDeckInvenGui.sm_Instance.SetExceptLockCard(true);
        }      

        if (m_HeroDeckInvenGuiObj != null)
        {
            NHeroDeckInvenGui heroDeckInvenGui = m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>();
            if (heroDeckInvenGui != null)
            {
                heroDeckInvenGui.SetPoupList(GameSort.SortTool.CardInvenDefault);
                heroDeckInvenGui.SetExceptMasterCard(true);
                heroDeckInvenGui.SetExceptSendGuild(false);
                heroDeckInvenGui.SetExceptSendTraining(true);
                heroDeckInvenGui.SetGroupCheck(false);
                heroDeckInvenGui.SetExceptPeriod(true);
                heroDeckInvenGui.SetExceptionTroop(false);
                heroDeckInvenGui.SetExceptLockCard(false);
                heroDeckInvenGui.SetExceptionMaxLevel(false);
            }
        }

        // The slots are filled here only while the troop inventory's dirty flag is off.
        if (!NCardTroopInven.sm_Instance.DirtyFlag)
        {
            if (NHeroDeckInvenGui.sm_Instance)
                NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession(false);
            UpdateGuildSendDeckTroopDlg();
        }

		// 파견 출전 목록
		if(NGuildSendTroopListGui.sm_Instance)
        {
            NGuildSendTroopListGui.sm_Instance.SetPoupList(GameSort.SortTool.CardInvenMaterial);

            // 길드 카드 리스트 가져오기
            if (NGuildInven.sm_Instance != null && false == NGuildInven.sm_Instance.Request_GuildCardList(false))
            {
                // 길드 정보가 이미 있는 상태이면
                NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGui();
            }
        }	
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

    /// <summary>
    /// True only when every slot holds a card; a null array gives false and an empty array gives
    /// true. With three slots and two filled it returns false.
    /// </summary>
    public bool IsFullTroopSend()
    {
        if (null == m_CardInstInfoList)
            return false;

        for (int i = 0; i < m_CardInstInfoList.Length; ++i)
        {
            if (null == m_CardInstInfoList[i].Card_Inst)
                return false;
        }
        return true;
    }
	
	#region ClickCallback
	public void OnClick_SendDeckTroop()
    {
        if (NGuildInven.sm_Instance != null && ( NGuildInven.sm_Instance.WarState == NGuildWarState.Ready ||
                                                NGuildInven.sm_Instance.WarState == NGuildWarState.War ) )
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Cant_Troop_Send_In_War"));

            return;
        }

		// The confirm callback is named by a string, so renaming _SendDeckTroop breaks the yes
		// button.
		NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("DoYouSendTroop"), this, "_SendDeckTroop", null);
	}

	public void _SendDeckTroop()
	{
		// Filled slots are sent in slot order and empty ones are skipped: slots [A, empty, B] send
		// the Card_Seq values of A and B.
		List<ulong> troops = new List<ulong>();

		for (int i = 0; i < m_CardInstInfoList.Length; ++i)
		{
			if (m_CardInstInfoList[i] != null && m_CardInstInfoList[i].Card_Inst != null)
			{
				troops.Add(m_CardInstInfoList[i].Card_Inst.Card_Seq);
			}			
		}

		// 길드 파견 보내기
		if (NSession.sm_Session)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardSend(troops.ToArray()));
		}
	}
	
	#endregion

	public void UpdateGuildSendDeckTroopDlg()
	{
		// Returning here leaves every slot as it was.
		if (NCardTroopInven.sm_Instance == null || NGuildInven.sm_Instance == null )
			return;

        ulong[] myGuildTroops = NGuildInven.sm_Instance.MySendTroops;

        if (myGuildTroops == null)
            return;

		if (m_CardInstInfoList != null)
		{
			for (int i = 0; i < m_CardInstInfoList.Length; ++i)
			{
                // Slot i mirrors the i-th sent troop. A slot past the end of that array, or whose
                // troop is not in TroopDic, is cleared and hidden. With two troops and four slots,
                // slots 2 and 3 are hidden.
                if (myGuildTroops != null && myGuildTroops.Length > i)
                {
                    NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(myGuildTroops[i]);
                    if (cardInst != null)
                    {
                        m_CardInstInfoList[i].gameObject.SetActive(true);
                        m_CardInstInfoList[i].Card_Inst = cardInst;
                        m_CardInstInfoList[i].SetSelected( true,true);
                        if (NHeroDeckInvenGui.sm_Instance)
                        {
                            // The same card is marked selected in the shared hero list so both
                            // views agree.
                            NUpdateCardInstInfo updateCardInstInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid(cardInst.Card_Seq);
                            if (updateCardInstInfo != null)
                            {
                                updateCardInstInfo.SetSelected( true,true);
                            }
                        }
                    }
                    else
                    {
                        m_CardInstInfoList[i].Card_Inst = null;
                        m_CardInstInfoList[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_CardInstInfoList[i].Card_Inst = null;
                    m_CardInstInfoList[i].gameObject.SetActive(false);
                }
			}
		}

        if (m_HeroDeckInvenGuiObj != null)
        {
            NHeroDeckInvenGui heroDeckInvenGui = m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>();
            if (heroDeckInvenGui != null)
            {
                heroDeckInvenGui.UpdateHeroDeckInven();
            }
        }

        UpdateSupportFund();
	}

    public void UpdateSupportFund()
    {
        if (m_lbSupportFundPerMin != null)
        {
        }

        if (m_lbSupportFundCumulative != null)
        {
        }
    }

    /// <summary>
    /// cardInst is dereferenced, so it must not be null. A card whose group matches any filled slot
    /// is refused with a message; otherwise it goes into the first empty slot. When all slots are
    /// full it returns false with no message.
    /// </summary>
    public bool AddSelectCard( NCardInstance cardInst )
    {
        if (m_CardInstInfoList == null)
            return false;

        for (int i = 0; i < m_CardInstInfoList.Length; ++i)
        {
            if (m_CardInstInfoList[i].Card_Inst != null
                && m_CardInstInfoList[i].Card_Inst.CardData.m_CardGroup == cardInst.CardData.m_CardGroup)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("GuildSendTroop_SamHeroError"));
                return false;
            }
        }

        for (int i = 0; i < m_CardInstInfoList.Length; ++i)
        {
            if (m_CardInstInfoList[i].Card_Inst == null)
            {
                m_CardInstInfoList[i].gameObject.SetActive(true);
                m_CardInstInfoList[i].Card_Inst = cardInst;
                m_CardInstInfoList[i].SetSelected(true, true);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches by reference, so only the exact instance that was placed is removed; the first
    /// matching slot is cleared, reset and hidden.
    /// </summary>
    public bool RemoveSelectCard(NCardInstance cardInst)
    {
        if (m_CardInstInfoList == null)
            return false;

        for (int i = 0; i < m_CardInstInfoList.Length; ++i)
        {
            if (m_CardInstInfoList[i].Card_Inst == cardInst)
            {
                m_CardInstInfoList[i].Card_Inst = null;
                m_CardInstInfoList[i].SetSelected(false, true);
                m_CardInstInfoList[i].InitCardInfo();
                m_CardInstInfoList[i].gameObject.SetActive(false);
                return true;
            }
        }
        return false;
    }	
}
