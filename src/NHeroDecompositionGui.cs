/*
 * Collects the hero cards picked for decomposition, shows how many are picked, asks for
 * confirmation and sends them to the server, then gathers and shows the rewards. Card guids live
 * in m_SelectedHeroList, and the add, remove and clear methods keep it in step with the selection
 * marks on the hero inventory slots. Confirming runs StartCardDecomposition, whose coroutine sends
 * no more than CardDeCompose cards in one request. AddReward merges the rewards passed to it, and
 * OpenReward shows them once and empties the buffer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NHeroDecompositionGui : NGuiBase {
    //{{---------------------------------------------------------트롭 카드 분해*
    public static NHeroDecompositionGui			sm_Instance = null;

    private List<ulong>                         m_SelectedHeroList;         // 선택된 영웅 리스트
    private List<NetRewardData>                 m_Rewards = new List<NetRewardData>();         // 결과창 표출용

    /// <summary>
    /// Reused buffer holding the first CardDeCompose guids when the selection is larger than one
    /// request allows; cleared at the start of every send.
    /// </summary>
    private List<ulong>                         m_splitheroList;            // 최대 분해 가능 숫자만큼 나눈 리스트

    public UILabel                              m_lbDecompositionCount;     // 산화 시킬 영웅의 카운트

    private NUpdateCardInstInfo                 m_AddDecompositionCardInfo;

    void Awake(){
	    sm_Instance = this;

        m_SelectedHeroList = new List<ulong>();
        m_splitheroList = new List<ulong>();
    }

    protected override void Start(){
        base.Start();
        UpdateCount();
    }

    protected override void OnDestroy(){
        base.OnDestroy();
        sm_Instance = null;

        // Also clears the troop inventory's selection list while that inventory still exists.
        if (NCardTroopInven.sm_Instance != null)
        {
            NCardTroopInven.sm_Instance.ClearSelectionCardList();
        }
    }

    void UpdateCount(){
        if (m_lbDecompositionCount != null){
            m_lbDecompositionCount.text = string.Format("{0}", m_SelectedHeroList.Count);
        }
    }

    /// <summary>
    /// Returns false with a notice for a missing card or one whose initial grade is below
    /// CardDeComposeMinGrade; otherwise adds its guid once, so a repeated card is not added twice,
    /// and returns true.
    /// </summary>
    public bool AddDecompositionHeroInfo(NCardInstance card_inst)
    {
        if (card_inst == null || card_inst.CardData == null){
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Troop_Wrong_Info"), null, string.Empty);
			return false;
		}

        //등급 제한
        if (card_inst.CardData.m_InitGrade < NConstantsCS.Restriction.CardDeComposeMinGrade)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_CARD_DECOMBINE_GRADE"), null, string.Empty);
            return false;
        }

        ulong heroSeq = Convert.ToUInt64(card_inst.CardGuid);
        if (!m_SelectedHeroList.Contains(heroSeq))
        {
            m_SelectedHeroList.Add(heroSeq);
        }

        UpdateCount();

        return true;
    }

    public void OnAddDecompositionHeroInfo()
    {
        // Does nothing unless m_AddDecompositionCardInfo is set; then adds that slot's card
        // without the null and grade checks of AddDecompositionHeroInfo, and marks the slot
        // through both the Selected flag and SetSelected.
        if (m_AddDecompositionCardInfo == null)
            return;

        ulong heroSeq = Convert.ToUInt64(m_AddDecompositionCardInfo.Card_Inst.CardGuid);
        if (!m_SelectedHeroList.Contains(heroSeq))
        {
            m_SelectedHeroList.Add(heroSeq);
        }

        UpdateCount();

        m_AddDecompositionCardInfo.Selected = true;
        m_AddDecompositionCardInfo.SetSelected(true);
    }

    

    // 반복문으로 돌리기 위해 dlg confirm을 사용하지 않는다.
    public void RemoveDecompositionHeroInfo(ulong cardSeq)
    {
        // The inventory slot is deselected even if the guid is not in the list; removing an absent
        // guid leaves the list unchanged.
        if (NHeroDeckInvenGui.sm_Instance != null)
        {
            NUpdateCardInstInfo cardInstInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid(cardSeq);

            if (cardInstInfo != null)
            {
                cardInstInfo.SetSelected(false);
            }
        }

        if (m_SelectedHeroList != null)
        {
            m_SelectedHeroList.Remove(cardSeq);
        }

        UpdateCount();
    }

    public bool IsSelectedCard(ulong heroSeq)
    {
        if (m_SelectedHeroList.Contains(heroSeq))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    public void OnClick_StartHeroDecomposition(){
        if (m_SelectedHeroList.Count == 0) {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Hero_SellNoneHeroErr"), null, string.Empty);
            return;
        }
        // Any selected card with initial grade 5 or more switches the confirmation to the stronger
        // warning text; guids the inventory cannot resolve are ignored.
        bool isHighGrade = false;
        for ( int i = 0; i < m_SelectedHeroList.Count; i++ )
        {
            NCardInstance currentCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( m_SelectedHeroList[i] );
            if ( currentCard != null && currentCard.CardData != null && currentCard.CardData.m_InitGrade >= 5 )
                isHighGrade = true;
        }

        string message = isHighGrade == true ? NUtil.Localize("Message_Hero_Decomposition_0001") : NUtil.Localize("Message_Hero_DecompositionChk");
        // The handler is passed as the string StartCardDecomposition, so renaming that method has
        // to be matched here.
        NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_DecompositionChk_Name"), message, this, "StartCardDecomposition", null);
    }
    
    /// <summary>
    /// Deselects each visible slot for the selected guids, then empties the list; the count label
    /// is not refreshed here.
    /// </summary>
    public void UnSelectedHeroListAll() {
        foreach (ulong guidUlong in m_SelectedHeroList) {
            if (NHeroDeckInvenGui.sm_Instance != null) {
                NUpdateCardInstInfo cardInstInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid( guidUlong );
                if (cardInstInfo != null && cardInstInfo.Selected){
                    cardInstInfo.SetSelected(false);
                }
            }
        }
        m_SelectedHeroList.Clear();
    }

    public override void OnClick_Close(){
        UnSelectedHeroListAll();

        base.OnClick_Close();
    }

    public void StartCardDecomposition(){
        StartCoroutine(StartCardDecompositionCo());
    }
    
    public IEnumerator StartCardDecompositionCo() {
		// Shows a wait cover, waits one second, then starts the request on the session object
		// rather than on this panel.
		NPopupMessageBoxScreenCover.OpenPopupMessageBox(NUtil.Localize("SystemMSG_WaitForServer"), true);
		yield return new WaitForSeconds(1.0f);

        m_splitheroList.Clear();
        // Only the first CardDeCompose guids in selection order go out: with a limit of 30 and 45
        // selected, the loop stops after copying 30, and the other 15 stay in m_SelectedHeroList.
        if (m_SelectedHeroList.Count > NConstantsCS.Restriction.CardDeCompose)
        {
            for ( int i = 0; i < m_SelectedHeroList.Count; i++ ) {
                m_splitheroList.Add( m_SelectedHeroList[i] );
                if ( m_splitheroList.Count >= NConstantsCS.Restriction.CardDeCompose ) {
                    break;
                }
            }
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardDeCombine(m_splitheroList));
        }
        else
        { 
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardDeCombine(m_SelectedHeroList));
        }
    }

    public void OnClick_SelectGrade()
    {
        // The current selection is dropped, and the mode is set before the grade dialog is pushed.
        UnSelectedHeroListAll();

        NHeroGradeSelectDlg.Mode = NHeroGradeSelectDlg.SelectMode.Decomposition;

        if ( NHeroManager.sm_Instance != null )
            NHeroManager.sm_Instance.PushDialog( "bundle/gui/hero/NHeroGradeDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
    }

    public bool IsEmptySelect()
    {
        return m_SelectedHeroList.Count == 0;
    }

    /// <summary>
    /// Merges by the pair RewardReposit and RewardIndex: a new pair is stored as given, and a
    /// repeated one adds its RewardCount to the stored entry, so counts 3 and 2 for one pair end as
    /// a single entry of 5. A null list or null entries are skipped.
    /// </summary>
    public void AddReward(List<NetRewardData> packages)
    {
        if (packages  == null) return;

        for (int i = 0; i < packages.Count; i++)
        {
            if (packages[i] == null) continue;

            NetRewardData inventoryInfo = m_Rewards.Find((s) => { return s.RewardReposit == packages[i].RewardReposit && s.RewardIndex == packages[i].RewardIndex; });

            if (inventoryInfo == null)
            {
                m_Rewards.Add(packages[i]);
            }
            else
            {
                inventoryInfo.RewardCount += packages[i].RewardCount;
            }
        }
    }

    public void OpenReward()
    {
        // Nothing happens without rewards; otherwise the buffer is cleared after filling the
        // dialog, and also when the dialog could not be created, so those rewards are not shown
        // later.
        if (m_Rewards.Count <= 0) return;

        NAchieveRewardResultDlg rewardResultDlg = null;
        if (NManagerBase.sm_BaseInstance != null)
        {
            GameObject rewardResultObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchieveRewardResultDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (rewardResultObj != null)
            {
                rewardResultDlg = rewardResultObj.GetComponent<NAchieveRewardResultDlg>();
            }
        }

        if (rewardResultDlg != null)
        {
            rewardResultDlg.UpdateMessage(false, false);
            rewardResultDlg.UpdateGui(m_Rewards);
        }

        m_Rewards.Clear();
    }
    
    //}}---------------------------------------------------------트롭 카드 분해*
}
