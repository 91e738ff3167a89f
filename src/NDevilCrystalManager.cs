/*
 * Runs the devil crystal scene and the contract and cancel flows for the selected hero card. Start
 * registers the stage and builds the card's model through UpdatePlayer and UpdateSceneDetail,
 * which set m_CardInstance; every contract step returns early without it. A contract goes
 * AskContract, CheckContract, optional yes/no warnings, TryContractPopup, then TryContract. Each
 * dialog calls the next step by method name, and TryContractItem carries the item between them.
 * Cancels use AskUnContract and TryUnContract, or SendUnEquipByFreeTicket with tickets; session
 * coroutines send the requests.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NDevilCrystalManager : NManagerBase 
{
	/// <summary>
	/// Scene-wide handle set in Awake and cleared in OnDestroy; other GUI classes check it for null
	/// before use.
	/// </summary>
	static public NDevilCrystalManager	sm_Instance = null;
	
	public NPlayer						m_Player;
	
	NCardInstance						m_CardInstance;
	/// <summary>
	/// Item the pending contract or cancel refers to. It is kept between dialogs because the
	/// confirmation callbacks are methods invoked later by name, and it is cleared once a contract
	/// request is started.
	/// </summary>
	public NItemInstance	TryContractItem { get; set; }
	
	public NMainCamera					m_MainCamera;
	public GameObject					m_CamPosObj;
	public GameObject					m_CamTarPosObj;

	public GameObject					m_DevilCrystalAttachObj;
	
	protected override void Awake()
    {
        base.Awake();	   
        
        sm_Instance = this;
    }

    protected override void Start()
    {
		base.Start();
		
		if (NSession.sm_Session)
        {
            // Records this scene as the current stage and pushes it on the session's stage stack,
            // which ChangeToPrep and the result dialog later pop to choose a destination.
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_DevilCrystal;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

		UpdatePlayer();
		
		if (m_MainCamera != null && m_CamPosObj != null && m_CamTarPosObj != null)
		{
			m_MainCamera.SetCameraMove(m_CamPosObj.transform.position, m_CamTarPosObj.transform.position, false, 0.0f);
		}


        if (NUserInstance.sm_Instance != null)
        {
            NUserInstance.sm_Instance.ProcessTutorial();
        }
    }

    protected override void OnDestroy()
    {
		// Clears the inventory's new-devil-item markers when the scene closes, before base
		// teardown and before the static handle is released.
		if (NItemInven.sm_Instance != null)
        {
            NItemInven.sm_Instance.ClearNewDevilItem();
        }
        base.OnDestroy();
        
        sm_Instance = null;
    }

	/// <summary>
	/// Called from Start. It shows the selected card and, if the session carries a devil crystal
	/// item, opens that item's info dialog once.
	/// </summary>
	public void UpdatePlayer()
    {
		if (NSession.sm_Session)
		{
            NCardInstance cardInst = null;

            if( NSession.sm_Session != null )
            {
                // The card is looked up in the troop inventory by the session's selected card
                // guid. If none is found no model is built and m_CardInstance stays unset, which
                // blocks every contract step.
                cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
            }

			if (cardInst != null)
			{
				StartCoroutine(UpdateSceneDetail(cardInst));
			}
            
            if (NSession.sm_Session.DevilcrystalInst != null)
            {
                GameObject newDialog = sm_BaseInstance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                
                if (newDialog != null)
                {
                    NPanelItemInfoDlgGui dialog = newDialog.GetComponent<NPanelItemInfoDlgGui>();
                    
                    if (dialog != null)
                    {
                        StartCoroutine(dialog.UpdatePanelItemInfoDlgCo(NSession.sm_Session.DevilcrystalInst));
                    }
                }

                // Cleared after the dialog is requested so a later UpdatePlayer call does not open
                // it again.
                NSession.sm_Session.DevilcrystalInst = null;
            }
		}
    }
    
    /// <summary>
    /// Nothing is yielded after the null check, so StartCoroutine runs this to completion in the
    /// same call. m_CardInstance is assigned before the check, so a null card also clears it.
    /// </summary>
    public IEnumerator UpdateSceneDetail(NCardInstance cardInst)
    {
        m_CardInstance = cardInst;
        
        if (m_CardInstance == null)
        {
            Debug.Log("UpdateSceneDetail::CardInstance is null");
            yield break;
        }

        if (m_Player != null)
        {
            m_Player.BuildPlayer(m_CardInstance, false, null, false);
            // Health and mana are set to their totals so the displayed model starts full.
            m_Player.m_Ability.Hp = m_Player.m_Ability.GetTotalLifeMax(null);
            m_Player.m_Ability.Mana = m_Player.m_Ability.GetTotalManaMax(null);
        }

        if (m_Player != null && m_Player.m_Ai != null)
        {
            m_Player.m_Ai.AniState_Stand(1);
            m_Player.m_Ai.PlayAniState("idlestand", 0, 0);
        }
    }

    public void ChangeToPresent()
    {
        // Ignored while IsScreenFadePresent reports a fade, so a tap during a transition does not
        // start another load.
        if (IsScreenFadePresent())
        {
            return;
        }
        
        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_DevilCrystalPresent;
        }

        LoadToSceneStage();
    }

    public void ChangeToLobby()
    {
        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;
        }

        LoadToSceneStage();
    }

	public void ChangeToPrep()
    {
        if( IsScreenFadePresent() )
        {
            return;
        }
        
        if (NSession.sm_Session != null)
        {
            // The destination is whatever the session stage stack pops. Returning to the hero
            // scene also sets the session action to open hero detail.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
            if (NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Hero)
            {
                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;
            }
        }

        LoadToSceneStage();
    }
    
    public void ChangeToDevilCrystalEnhance()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_DevilCrystalEnhance;
        LoadToSceneStage();    
    }

    public void ChangeToSkillEnhance()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_SkillEnhance;
        LoadToSceneStage();    
    }

    public void AskContract( NItemInstance itemInst )
    {
        // Starts the contract flow; the item is stored because the later steps reach it only
        // through TryContractItem.
        TryContractItem = itemInst;
        CheckContract();
    }

    void CheckContract()
    {
        if (TryContractItem == null || TryContractItem.ItemData == null || m_CardInstance == null)
        {
            return;
        }

        // If a crystal is already equipped, or the card's job is Core, a yes/no warning opens and
        // its yes continues with TryContractPopup. Otherwise the popup opens directly.
        if ( m_CardInstance.FindEquipItemByItemType(NItemType.DevilCrystal, 0) != null )
        {
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_DevilJewel_DoubleContractErr"),
                Notify:new NEventDelegate(this, "TryContractPopup"));
            return;
        }
        
        if (m_CardInstance.GetJobType() == NJobType.Core)
        {            
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_DevilJewel_Contract_Core"),
                Notify:new NEventDelegate(this, "TryContractPopup"));
            return;
        }

        TryContractPopup();
    }

	public void TryContractPopup()
	{
		if( TryContractItem == null || TryContractItem.ItemData == null || m_CardInstance == null )
	    {
            return;
        }

		// The price depends only on the item grade and is recomputed in each step rather than
		// stored.
		int priceGetItem = NDataManager.GetPriceDevilContract(TryContractItem.GetItemGrade());

        string popMessage = string.Format(NUtil.Localize("Format_DevilCrystal_Contract"), TryContractItem.GetItemName(), priceGetItem);
        // The price dialog shows the gold cost and names TryContract as the method to run on
        // confirmation.
        NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("Label_Common_Notify"), popMessage, string.Empty, WealthType.Gold, priceGetItem, this, "TryContract");		
	}

	public void TryContract()
	{
        if( TryContractItem == null || TryContractItem.ItemData == null || m_CardInstance == null )
		{
            return;
        }

        int priceGetItem = NDataManager.GetPriceDevilContract(TryContractItem.GetItemGrade());
        // When gold is short, an exchange dialog for ruby to gold opens for priceGetItem and names
        // TryContract again, so the balance check repeats after an exchange.
        if( !NUserInstance.CheckWealthBalance(WealthType.Gold, priceGetItem) )
        {
            NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)priceGetItem, this, "TryContract");
            return;
        }

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DevilItemContract(m_CardInstance.m_CardGuid, TryContractItem.m_ItemGuid));
		// Cleared once the request coroutine has been started on the session.
		TryContractItem = null;
    }

	public void AskUnContract( NItemInstance itemInst )
	{
		// The item is stored before validation, so even a rejected call replaces TryContractItem.
		TryContractItem = itemInst;
		
		if( TryContractItem == null || TryContractItem.ItemData == null || m_CardInstance == null )
	    {
            return;
        }		

        int priceGetItem = NDataManager.GetPriceDevilUnContract(TryContractItem.GetItemGrade());
		string textTitle = NUtil.Localize("Message_DevilJewel_EqClearChk_Name");
		// The description shows the item name, the diamond wealth label and the formatted price;
		// confirming runs TryUnContract by name.
		string textDescription = string.Format(NUtil.Localize("Message_DevilJewel_EqClearChk"), TryContractItem.GetItemName(), NDataManager.GetWealthNs(WealthType.Diamond), NUtil.GetMoneyString(priceGetItem.ToString()));
		string eventNotifyYes = "TryUnContract";
		
		NYSPriceDlg.OpenNYSPriceDlg(textTitle, textDescription, NUtil.Localize("Label_Item_UnEquip"), WealthType.Diamond, priceGetItem, this, eventNotifyYes);

	}

	/// <summary>
	/// Cancels the card's contract by spending free cancel tickets instead of currency.
	/// </summary>
	public virtual void SendUnEquipByFreeTicket()
    {
		if (m_CardInstance == null)
		{
			return;
		}

		NItemInstance devilItem = null;
        if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            // The item is looked up by the session's selected item guid. Its card_seq must be
            // nonzero, or the method logs an error and stops.
            devilItem = NCardTroopInven.sm_Instance.TroopDic.FindItemInst(NSession.sm_Session.m_SelectItemGuid);
        }
        if (devilItem == null)
		{
			return;
		}
        if (devilItem.BaseInfo.card_seq == 0)
        {
            Debug.LogError("SendUnEquip::Item card_seq is zero.");
            return;
        }
	 
		List<NetUseMaterial> useItem = new List<NetUseMaterial>();

		int need = NConstantsCS.ItemUnEquip.NEED_FREE_TICKET_MIN;

        if (NItemInven.sm_Instance != null)
        {
            List<NItemInstance> freeTicketList = NItemInven.sm_Instance.FindItemInstListByType(NItemType.ContractCancleFree);
            if (freeTicketList != null)
            {
                // Ticket stacks are sorted by count in ascending order, so the smallest stacks are
                // used up first.
                freeTicketList.Sort(delegate(NItemInstance s1, NItemInstance s2)
                {
                    if (s1.m_ItemCount > s2.m_ItemCount)
                    {
                        return 1;
                    }
                    else if (s1.m_ItemCount < s2.m_ItemCount)
                    {
                        return -1;
                    }
                    return 0;
                });

                for (int i = 0; i < freeTicketList.Count; i++)
                {
                    if (freeTicketList[i] == null)
                    {
                        continue;
                    }

                    if (need <= 0)
                    {
                        break;
                    }


                    NetUseMaterial material = new NetUseMaterial();
                    material.ItemSeq = freeTicketList[i].ItemSeq;
                    // Each stack gives the smaller of need and its count. For example, need 3 with
                    // stacks of 1 and 5 takes 1, then 2, leaving need at 0 and 3 tickets unused in
                    // the larger stack.
                    material.UseCount = (uint)(need <= freeTicketList[i].m_ItemCount ? need : freeTicketList[i].m_ItemCount);
                    need -= (int)material.UseCount;
                    useItem.Add(material);
                }
            }
        }

        // Nothing is sent unless the collected tickets cover the full requirement; otherwise a
        // shortage message is shown.
        if( useItem.Count <= 0 || need > 0 )
        {
			NOkMessageBox.OpenMessageBox(NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize("Item_UnEquip_ShotAgeFreePass"), null, string.Empty );
            return;
        }

        if (NSession.sm_Session != null)
        {
            // The ticket list is sent with the card guid; TryUnContract sends the same request
            // with null materials.
            NSession.sm_Session.StartCoroutine (NSession.sm_Session.Process_DevilContractCancle(m_CardInstance.m_CardGuid, useItem));
		}
	}


	public void TryUnContract( NItemInstance itemInst )
	{
		TryContractItem = itemInst;
		TryUnContract();
	}

	/// <summary>
	/// Paid cancel path. The price comes from TryContractItem's grade, so AskUnContract or the
	/// one-argument overload is expected to have set it.
	/// </summary>
	public void TryUnContract()
	{
		if (m_CardInstance == null)
		{
			return;
		}

		int priceGetItem = NDataManager.GetPriceDevilUnContract(TryContractItem.GetItemGrade());
		// Returns silently (popup type 0) when the ruby balance is short.
		if( !NUserInstance.CheckWealthBalance(WealthType.Ruby, priceGetItem, 0 ))
		{
			return;
		}

		
        // The card must still have a devil crystal equipped; otherwise an error message is shown
        // and nothing is sent.
        if (m_CardInstance.FindEquipItemByItemType(NItemType.DevilCrystal, 0) == null)
        {
			NOkMessageBox.OpenMessageBox(NUtil.Localize( "Label_Common_Notify" ), NUtil.Localize("Message_DevilJewel_EqClearChkErr"), null, string.Empty );
			return;
        }

        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine (NSession.sm_Session.Process_DevilContractCancle(m_CardInstance.m_CardGuid, null));
		}
	}


	/// <summary>
	/// Shows the result dialog for a finished contract, using the prefab held by the scene's root
	/// GUI. Nothing appears if that GUI or its prefab is missing.
	/// </summary>
	public void OnProcess_DevilItemContract(NItemInstance itemInst)
	{
		if (itemInst == null)
		{
			return;
		}

        if (NSceneDevilCrystalRootGui.sm_Instance != null && NSceneDevilCrystalRootGui.sm_Instance.m_DevilCrystalResultPrefab != null)
        {
			GameObject pushedGui = PushDialog(NSceneDevilCrystalRootGui.sm_Instance.m_DevilCrystalResultPrefab);
			if (pushedGui != null)
			{
				NDevilCrystalResultGui resultGui = pushedGui.GetComponent<NDevilCrystalResultGui>();
				if (resultGui != null)
				{
					resultGui.ItemInst = itemInst;
				}
			}
        }
	}
}
