/*
 * Runs the item awaken and amplify panel: it keeps a target item, plays a cutscene for an awaken,
 * ability-conversion or amplify result, then refreshes this panel plus the inventory, item view
 * and hero inventory panels and pops a notice. Each Present method plays its cutscene and hands
 * off to an end coroutine that waits the cutscene duration, shows the next-signal panel with a
 * notice, waits 1.5 seconds, then hides and cleans up. The enhance step field picks each notice's
 * text. A reset section shows the reset ticket, its owned count and button state, and sends the
 * reset request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CinemaDirector;

public class NpanelAwakenItemGui : NGuiBase
{

	/*====================================================================================
	//  static
	/====================================================================================*/
	public static NpanelAwakenItemGui	sm_Instance = null;

	/*====================================================================================
	//	Cutscene Awaken, Amplify :
	/====================================================================================*/
	public enum ENHANCE_STEP
	{
		STEP_NONE = 0,			// 없음.
		STEP_ABILTYCONVERT,		// 성능 변환.
		STEP_AMPLIFY,			// 증폭.
	}

	public GameObject			m_PresentAwakeObj = null;
	public GameObject			m_PresentAmpObj = null;


	public Cutscene				m_PresentCutAwake = null;
	public Cutscene				m_PresentCutAmpSuccess = null;
	public Cutscene				m_PresentCutAmpFailed	= null;

	/// <summary>
	/// The item currently shown; only UpdatePanelItemInfoCo sets it, and the reset-ticket checks
	/// read it.
	/// </summary>
	protected NItemInstance		m_Target = null;
	protected NItemData			m_ItemData = null;

	[HideInInspector]
	public NUpdateAwakenItemInfo m_NUpdateItemInfo	= null;

	/// <summary>
	/// Kind of the last operation; it picks the success, lack-of-stone and lack-of-gold texts in
	/// AwakenItemPopupMessage and is reset to none on Start and on close.
	/// </summary>
	[HideInInspector]
	protected ENHANCE_STEP      m_EnhanceStep		= ENHANCE_STEP.STEP_NONE;

	public ENHANCE_STEP EnhanceStep
	{
		get { return m_EnhanceStep; }
		set { m_EnhanceStep = value; }
	}

	/*====================================================================================
	//	Amplify :
	/====================================================================================*/
	public const string					m_Amplify_Path = "bundle/gui/item/NPanelAmplifyCheckGuiPrefab.prefab";

	/// <summary>
	/// Instance built from the item before amplifying; CheckBuffInfo compares new buffs against its
	/// buff list.
	/// </summary>
	[HideInInspector]
	public NItemInstance 				m_oldBuffList = null;
	/// <summary>
	/// When set, a failed amplify shows the protection-ticket notice and remaining ticket count
	/// instead of the down or reset notices.
	/// </summary>
	[HideInInspector]
	public bool							m_isProtection	= false;


	/*====================================================================================
	//	Common :
	/====================================================================================*/
	[HideInInspector]
	public bool							m_bAmplify		= false;
	/// <summary>
	/// Failure kind stored by UpdateAmplify; the same values pick the failure notice in
	/// AwakenItemPopupMessage (0 no change, 1 down, 2 reset).
	/// </summary>
	public int							m_amplifyType	= 0;


	/*====================================================================================
	// Next signal :  (완료, 실패 인트로 영상 다음에 나오는 다른 창.)
	/====================================================================================*/
	public UIPanel						m_NextSignalGuiPanel = null;
	protected bool						m_NextSignal = false;

	// cutprm spawn
	public GameObject					m_AwakeSpawnRoot = null;
	/// <summary>
	/// Children under the awaken and amplify spawn roots are destroyed when the matching
	/// presentation ends.
	/// </summary>
	public GameObject					m_AmpSpawnRoot = null;


    public UIButton m_btnInit = null;
    public UISprite m_spInitPassIcon = null;
    public UILabel m_lbInitPassCount = null;
    private NItemData m_TicketItem = null;
    private NItemData TicketItem
    {
        get
        {
            // Looked up once and cached; while the data manager is missing it stays null and is
            // retried on each read.
            if (m_TicketItem == null && NDataManager.sm_Instance != null)
            {
                m_TicketItem = NDataManager.sm_Instance.FindItemData(NConstants.ITEM_AMP_INIT_DATA_INDEX);
            }
            return m_TicketItem;
        }
    }
    private int MyTicketCount
    {
        get
        {
            int count = 0;
            if (NItemInven.sm_Instance != null)
            {
                // Zero when the inventory isn't available, which disables the reset button.
                count = NItemInven.sm_Instance.GetNetUseMaterialsCount(NItemType.DisenchantFree);
            }
            return count;
        }
    }
    
    /*====================================================================================
    //  ■ unity override function
    /====================================================================================*/
    void Awake()
    {
        // Registers this panel as the static instance that other panels and the refresh methods
        // reach; OnDestroy clears it.
        sm_Instance = this;        
    }

	protected override void  Start ()
	{
		base.Start();
        // If no target is set yet, the button state depends only on owning at least one ticket.
        UpdateInitAmpInfo();
        m_EnhanceStep = ENHANCE_STEP.STEP_NONE;

        // All presentation roots and cutscenes start hidden, and IsPresentCut reads their active
        // state.
        if (m_PresentAwakeObj != null)
        {
            m_PresentAwakeObj.SetActive(false);
        }

        if (m_PresentAmpObj != null)
        {
            m_PresentAmpObj.SetActive(false);
        }

		if(m_NextSignalGuiPanel != null)
		{
			m_NextSignalGuiPanel.gameObject.SetActive(false);
		}

		if (m_PresentCutAwake != null)
		{
			m_PresentCutAwake.gameObject.SetActive(false);
		}
		if (m_PresentCutAmpSuccess != null)
		{
			m_PresentCutAmpSuccess.gameObject.SetActive(false);
		}
		if (m_PresentCutAmpFailed != null)
		{
			m_PresentCutAmpFailed.gameObject.SetActive(false);
		}



		// Shows shop package offers tied to opening the awaken panel, when the package inventory
		// exists.
		if (NShopPackageInven.sm_Instance)
			NShopPackageInven.sm_Instance.Show_CRM (NCRMProductData.CONDITION_TYPE.OpenItemAwaken);

	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Clears the static reference so callers find no destroyed panel.
		sm_Instance = null;
	}

	public override void OnClick_Close()
	{
		base.OnClick_Close();

		// Closing resets the step, so the next result notice starts from the no-step texts.
		m_EnhanceStep = ENHANCE_STEP.STEP_NONE;
	}


    #region INIT AMP
    public void UpdateInitAmpInfo()
    {
        if (m_spInitPassIcon != null && TicketItem != null)
        {
            m_spInitPassIcon.atlas = TicketItem.GetItemAtlas();
            m_spInitPassIcon.spriteName = TicketItem.GetItemSpriteName();
        }

        int myCount = MyTicketCount;
        if (m_lbInitPassCount != null)
        {
            // The owned count is formatted with the money string helper.
            m_lbInitPassCount.text = string.Format("{0}", NUtil.GetMoneyString(myCount.ToString()));
        }

        if (m_btnInit != null)
        {
            // Example: 2 tickets and a target with amp point 0 and no buffs gives a disabled
            // button; the same target with one buff, or with amp point 3, keeps it enabled.
            bool bActive = (myCount > 0);
            if (m_Target != null && m_Target.BaseInfo != null && bActive == true)
            {
                if (m_Target.BaseInfo.item_amp_point <= 0)
                {
                    if (m_Target.BaseInfo.buffs == null || m_Target.BaseInfo.buffs.Count <= 0)
                    {
                        bActive = false;
                    }
                }
            }
            m_btnInit.isEnabled = bActive;
        }
        return;
    }
    #endregion

    #region ItemInfo Update
    public IEnumerator UpdatePanelItemInfoCo(NItemInstance itemInst, int flag = 0)
	{
		// A null item only logs; the current target stays unchanged.
		if (itemInst == null)
		{
			Debug.LogError ("ItemInst is null");
			yield break;
		}

		// Target and data are stored before the frame wait, so the reset checks see the new item
		// at once.
		m_Target = itemInst;
		m_ItemData = itemInst.ItemData;

		// 몇몇 컴포넌트들은 다음 함수 한 루틴이 지나야 데이터가 갱신되는 경우가 있다. 
		// 구조적으로 변경할 수 있다면 변경토록하지만 그렇지않으면 다음과 같이 대기한다.
		yield return new WaitForEndOfFrame();

		// Refreshes with the stored target, which a later call made during the wait may have
		// replaced.
		UpdatePanelItemInfo (m_Target);
		yield return null;
	}

	public void UpdatePanelItemInfo(NItemInstance itemInst, int flag = 0)
	{
		if (m_NUpdateItemInfo)
		{
            // Assigning Item_Inst is what refreshes the info widget.
            m_NUpdateItemInfo.Item_Inst = itemInst;
        }
	}

	/*====================================================================================
	//	Amplify : 
	/====================================================================================*/
	public void SetOldItemInfo( NItemInstance itemInst )
	{
		m_oldBuffList = null;

		// Builds a separate instance from the item before amplifying, so the earlier buff list can
		// be compared afterwards.
		m_oldBuffList = new NItemInstance(itemInst);
	}

	public bool CheckBuffInfo( NetItemBuffInfo buff )
	{
        if (m_oldBuffList != null && buff != null)
        {
			// Matches by buff index only: true when the buff existed before the amplify, false
			// with no saved item, no buff or no list.
			List<NetItemBuffInfo> list = m_oldBuffList.BaseInfo.buffs;

			if (list != null)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i].buffIdx == buff.buffIdx)
						return true;
				}
			}
        }

		return false;
    }
	#endregion


	#region Prsent Awake
	public void ItemAwakePresent( NItemInstance mItemInst )
	{
        if ((m_PresentCutAwake != null) && (m_PresentAwakeObj != null))
        {
            // Shows the root and cutscene, restarts it from the beginning and flags the scene
            // presentation until the end coroutine clears it.
            m_PresentAwakeObj.SetActive(true);
            m_PresentCutAwake.gameObject.SetActive(true);
            m_PresentCutAwake.Stop();
            m_PresentCutAwake.Play();
            if (NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.IsScenePresentation = true;
            }

            // false makes the end coroutine run the awaken refresh.
            StartCoroutine(ItemAwakePresentEndCo(m_PresentCutAwake.Duration, false, mItemInst));
        }
		else
		{
			// Without the cutscene or its root the result is applied at once and no notice is
			// shown.
			UpdateAwaken(mItemInst);
		}
    }
    

	public void ChangeAwalePresent(NItemInstance mItemInst)
	{
		// The step is set before playing, so the notice and refresh use the conversion texts.
		m_EnhanceStep = ENHANCE_STEP.STEP_ABILTYCONVERT;

        if ((m_PresentCutAwake != null) && (m_PresentAwakeObj != null))
        {
            m_PresentAwakeObj.SetActive(true);
            m_PresentCutAwake.gameObject.SetActive(true);
            m_PresentCutAwake.Stop();
            m_PresentCutAwake.Play();
            if (NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.IsScenePresentation = true;
            }

            // true makes the end coroutine run UpdateItemChange.
            StartCoroutine(ItemAwakePresentEndCo(m_PresentCutAwake.Duration, true, mItemInst));
        }
		else 
		{
			UpdateItemChange(mItemInst);
		}
    }


	private void UpdateAwaken(NItemInstance mItemInst)
	{
		// Awaken resets the step to none, so the following success notice uses the enchant text.
		m_EnhanceStep = ENHANCE_STEP.STEP_NONE;
        UpdateInitAmpInfo();
		// The item info refresh waits a frame inside the coroutine, while the inventory and view
		// panels update right away.
		StartCoroutine (sm_Instance.UpdatePanelItemInfoCo (mItemInst));

		if (NPanelItemInvenGui.sm_Instance != null)
		{
			NPanelItemInvenGui.sm_Instance.UpdateGui();
		}

		if (NPanelItemViewGui.sm_Instance != null)
		{
			NPanelItemViewGui.sm_Instance.UpdateGuiByTroopsInfo();
		}

        if (NSceneItemRootGui.sm_Instance != null)
        {
            NSceneItemRootGui.sm_Instance.RefreshHeroInven();
        }
    }

	private IEnumerator ItemAwakePresentEndCo( float waitTime , bool change , NItemInstance mItemInst )
	{
        // A zero or negative duration skips the wait.
        if (waitTime > 0f)
        {
            yield return new WaitForSeconds(waitTime);
        }


        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.IsScenePresentation = false;
        }

		if(m_NextSignalGuiPanel != null)
		{
			m_NextSignalGuiPanel.gameObject.SetActive(true);
		}

		// The refresh runs before the notice so the step it sets picks the notice text; a null
		// item skips both.
		if(mItemInst != null)
		{
			if(change)
				UpdateItemChange( mItemInst );
			else
				UpdateAwaken(mItemInst);

			AwakenItemPopupMessage( 0 );
		}

		// The fixed 1.5 second pause keeps the next-signal panel and its notice visible before
		// everything is hidden.
		yield return new WaitForSeconds( 1.5f );

		if(m_NextSignalGuiPanel != null)
		{
			m_NextSignalGuiPanel.gameObject.SetActive(false);
		}

        if (m_PresentAwakeObj)
        {
            m_PresentAwakeObj.SetActive(false);
        }

        m_PresentCutAwake.gameObject.SetActive(false);

        if (m_AwakeSpawnRoot != null)
        {
            // Destroys whatever children the awaken spawn root holds.
            NGUITools.DestroyChildren(m_AwakeSpawnRoot.transform);
        }

		yield return null;
	}
	#endregion

	#region Prsent Amplify
	public void ItemAmplifyPresent( bool IsSucc , int failType , NItemInstance mItemInst )
	{
        // Success and failure each play their own cutscene; both end in ItemAmplifyPresentEndCo
        // with the same arguments.
        if (m_PresentAmpObj != null)
        {
            m_PresentAmpObj.SetActive(true);

            if (IsSucc)
            {
                if (m_PresentCutAmpSuccess != null)
                {
                    m_PresentCutAmpSuccess.gameObject.SetActive(true);
                    m_PresentCutAmpSuccess.Stop();
                    m_PresentCutAmpSuccess.Play();

                    StartCoroutine(ItemAmplifyPresentEndCo(m_PresentCutAmpSuccess.Duration, IsSucc, failType, mItemInst));
                }
            }
            else
            {
                if (m_PresentCutAmpFailed != null)
                {
                    m_PresentCutAmpFailed.gameObject.SetActive(true);
                    m_PresentCutAmpFailed.Stop();
                    m_PresentCutAmpFailed.Play();

                    StartCoroutine(ItemAmplifyPresentEndCo(m_PresentCutAmpFailed.Duration, IsSucc, failType, mItemInst));
                }
            }

            if (NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.IsScenePresentation = true;
            }
        }
        else
        {
            // Without the root, the amplify result is applied directly and no notice is shown.
            UpdateAmplify(IsSucc, failType, mItemInst);
        }
    }

	private void UpdateAmplify( bool IsSucc , int failType , NItemInstance mItemInst )
	{
		// Stores the result in public fields and sets the amplify step before the refreshes run.
		m_bAmplify		= IsSucc;
		m_amplifyType	= failType;
		m_EnhanceStep	= ENHANCE_STEP.STEP_AMPLIFY;
        UpdateInitAmpInfo();
		StartCoroutine( sm_Instance.UpdatePanelItemInfoCo( mItemInst ) );

		if (NPanelItemInvenGui.sm_Instance != null)
		{
			NPanelItemInvenGui.sm_Instance.UpdateGui();
		}

		if (NPanelItemViewGui.sm_Instance != null)
		{
			NPanelItemViewGui.sm_Instance.UpdateGuiByTroopsInfo();
		}

        if (NSceneItemRootGui.sm_Instance != null)
        {
            NSceneItemRootGui.sm_Instance.RefreshHeroInven();
        }
    }

	private IEnumerator ItemAmplifyPresentEndCo( float waitTime , bool IsSucc , int failType , NItemInstance mItemInst )
	{
        if (waitTime > 0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.IsScenePresentation = false;
        }

		if(m_NextSignalGuiPanel != null)
		{
			m_NextSignalGuiPanel.gameObject.SetActive(true);
		}

		// The notice comes before UpdateAmplify here, so it uses the step that was in place before
		// this amplify.
		if(IsSucc)
			AwakenItemPopupMessage(0);
		else
			AwakenItemPopupMessage(1, failType);

		yield return new WaitForSeconds( 1.5f );

		if( m_NextSignalGuiPanel != null )
		{
			m_NextSignalGuiPanel.gameObject.SetActive(false);
		}

        if (m_PresentAmpObj)
        {
            m_PresentAmpObj.SetActive(false);
        }

        if (m_AmpSpawnRoot != null)
        {
            NGUITools.DestroyChildren(m_AmpSpawnRoot.transform);
        }

		if(IsSucc)
			m_PresentCutAmpSuccess.gameObject.SetActive(false);
		else
			m_PresentCutAmpFailed.gameObject.SetActive(false);

        // The result is applied only after the cutscene objects are hidden and the spawn root
        // emptied.
        UpdateAmplify(IsSucc, failType, mItemInst);

        yield return null;
	}
	#endregion


	public void UpdateItemChange( NItemInstance mItemInst )
	{
		// Sets the conversion step even when no item is given.
		m_EnhanceStep = ENHANCE_STEP.STEP_ABILTYCONVERT;
        UpdateInitAmpInfo();
		// A null item closes the panel, and closing sets the step back to none.
		if(mItemInst == null)
			sm_Instance.OnClick_Close();
		else
		{
			StartCoroutine(sm_Instance.UpdatePanelItemInfoCo( mItemInst ));
		}

		if (NPanelItemInvenGui.sm_Instance != null)
		{
			NPanelItemInvenGui.sm_Instance.UpdateGui();
		}

		if (NPanelItemViewGui.sm_Instance != null)
		{
			NPanelItemViewGui.sm_Instance.UpdateGuiByTroopsInfo();
		}

        if (NSceneItemRootGui.sm_Instance != null)
        {
            NSceneItemRootGui.sm_Instance.RefreshHeroInven();
        }
    }

    /// <summary>
    /// type 0 is success, 1 amplify failure, 2 lack of magic stone and 3 lack of gold; types 0, 2
    /// and 3 take their text from the current step, and other types show nothing.
    /// </summary>
    public void AwakenItemPopupMessage(int type, int subType = 0)
	{
		NNotice notice = null;

		switch (type)
		{
		case 0:
			switch (m_EnhanceStep)
			{
			case ENHANCE_STEP.STEP_NONE:			// 없음.
				notice = NNotice.OpenNotice( NUtil.Localize("Message_Amplify_Success_Enchant") );
				break;

			case ENHANCE_STEP.STEP_AMPLIFY:			// 증폭.
				notice = NNotice.OpenNotice( NUtil.Localize("Message_Amplify_Success_Amplify") );
				break;

			case ENHANCE_STEP.STEP_ABILTYCONVERT:	// 성능 변환.
				notice = NNotice.OpenNotice( NUtil.Localize("Message_Amplify_Success_Convert") );
				break;
			}
			break;
		case 1:
			// The protection path shows a notice and also a message box with the remaining
			// protection ticket count.
			if (m_isProtection)
			{
				notice = NNotice.OpenNotice( NUtil.Localize("Message_Amplify_NoChange_ByTicket") );

				int count = 0;
				if (NItemInven.sm_Instance != null)
				{
					count = NItemInven.sm_Instance.GetItemInstCountByType(NItemType.BrokeAmplifyProtect);
				}

				string message = string.Format(NUtil.Localize("Fomat_Amplify_NoChange_ByTicket"), count);

				NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), message, null, string.Empty );
			}
			else
            {
                // Sub types outside 0 to 2 show no notice.
                switch( subType )
                {
                    case 0: // None
                        notice = NNotice.OpenNotice(NUtil.Localize("Message_Amplify_NoChange"));
                        break;
                    case 1: // Down
                        notice = NNotice.OpenNotice(NUtil.Localize("Message_Amplify_Down"));
                        break;

                    case 2: // Reset
                        notice = NNotice.OpenNotice(NUtil.Localize("Message_Amplify_Reset"));
                        break;
                }
			}
			break;
		case 2:
			switch (m_EnhanceStep)
			{
			case ENHANCE_STEP.STEP_NONE:			// 없음.
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Amplify_Lack_MagicStone_Enchant"), null, string.Empty);
				break;

			case ENHANCE_STEP.STEP_AMPLIFY:			// 증폭.
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Amplify_Lack_MagicStone_Amplify"), null, string.Empty);
				break;

			case ENHANCE_STEP.STEP_ABILTYCONVERT:	// 성능 변환.
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Amplify_Lack_MagicStone_Convert"), null, string.Empty);
				break;
			}
			break;

		case 3:
			switch (m_EnhanceStep)
			{
			case ENHANCE_STEP.STEP_NONE:			// 없음.
				// Lack of gold opens the go-to-shop message box instead of a plain notice.
				NMessageBoxGoShop.OpenMessagGoShop(NUtil.Localize("Message_Amplify_Lack_Gold_Enchant"));
				break;

			case ENHANCE_STEP.STEP_AMPLIFY:			// 증폭.
				NMessageBoxGoShop.OpenMessagGoShop(NUtil.Localize("Message_Amplify_Lack_Gold_Amplify"));
				break;

			case ENHANCE_STEP.STEP_ABILTYCONVERT:	// 성능 변환.
				NMessageBoxGoShop.OpenMessagGoShop(NUtil.Localize("Message_Amplify_Lack_Gold_Convert"));
				break;
			}
			break;
		}

		// Only an NNotice is moved: it goes onto the UI layer and under the next-signal panel;
		// message boxes stay where they open.
		if (notice != null && m_NextSignalGuiPanel != null)
		{
			NUtil.SetLayer(notice.gameObject, LayerMask.NameToLayer("UI"));
			notice.transform.parent = m_NextSignalGuiPanel.transform;
		}
    }

	public void OnClick_NextSignal()
	{
		m_NextSignal = true;
	}


	public bool IsPresentCut()
	{
		// True while any result cutscene object is active; the end coroutines hide them only at
		// their end, so this covers the whole presentation.
		if (m_PresentCutAwake != null && m_PresentCutAwake.gameObject.activeSelf == true)
		{
			return true;
		}

		if (m_PresentCutAmpSuccess != null && m_PresentCutAmpSuccess.gameObject.activeSelf == true)
		{
			return true;
		}

		if (m_PresentCutAmpFailed != null && m_PresentCutAmpFailed.gameObject.activeSelf == true)
		{
			return true;
		}

		return false;
	}

    public void OnClick_AmplifyInitPassAsk()
    {
        // Rejects with a notice when the target has no amp points and no buffs, the same rule that
        // disables the reset button.
        if (m_Target != null && m_Target.BaseInfo != null)
        {
            if (m_Target.BaseInfo.item_amp_point <= 0)
            {
                if (m_Target.BaseInfo.buffs == null || m_Target.BaseInfo.buffs.Count <= 0)
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_ITEM_AMPLIFYRESET_NOT_ENOUGH_AMPLIFY"), null, string.Empty);
                    return;
                }
            }
        }
        // The confirm box is given this panel and the method name Try_AmplifyInitPass.
        NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Item_Amplify_Init_Ask"), this, "Try_AmplifyInitPass");
    }

    public void UpdateInitAmplifyInit()
    {
        // Runs the same no-amplify check and notice as the ask handler, without opening a
        // confirmation.
        if (m_Target != null && m_Target.BaseInfo != null)
        {
            if (m_Target.BaseInfo.item_amp_point <= 0)
            {
                if (m_Target.BaseInfo.buffs == null || m_Target.BaseInfo.buffs.Count <= 0)
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_ITEM_AMPLIFYRESET_NOT_ENOUGH_AMPLIFY"), null, string.Empty);
                    return;
                }
            }
        }
    }

    public void Try_AmplifyInitPass()
    {
        if (m_Target != null)
        {
            List<NetUseMaterial>    matList = new List<NetUseMaterial>();
            // Starts from the minimum ticket requirement and subtracts what each stack supplies.
            int needTicket = NConstantsCS.SkillExtraction.NEED_TICKET_MIN;
            if (NItemInven.sm_Instance != null)
            {
                List<NItemInstance> TheList = NItemInven.sm_Instance.FindItemInstListByType(NItemType.DisenchantFree);

                if (TheList != null)
                {
                    // Item count 기준으로 소트
                    TheList.Sort((NItemInstance s1, NItemInstance s2) =>
                    {
                        if (s1.m_ItemCount > s2.m_ItemCount )
                        {
                            return 1;
                        }
                        else if (s1.m_ItemCount < s2.m_ItemCount)
                        {
                            return -1;
                        }
                        return 0;
                    }  );
                        
                    for (int i = 0; i < TheList.Count; i++)
                    {
                        if( TheList[i] == null )
                            continue;
                        
                        if (needTicket <= 0)
                            break;

                        NetUseMaterial mat = new NetUseMaterial();
                        mat.ItemSeq = TheList[i].ItemSeq;
                        // Example: needing 3 with stacks of 1 and 5 takes 1 and then 2, leaving
                        // needTicket at 0 so the loop stops.
                        mat.UseCount = (uint)((needTicket <= TheList[i].m_ItemCount) ? needTicket : TheList[i].m_ItemCount);
                        needTicket -= (int)mat.UseCount;
                        matList.Add(mat);

                    }
                }
            }

            // Sends whatever materials were gathered; with no inventory the list is empty.
            if (NSession.sm_Session != null)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemBuffReset(m_Target.ItemSeq, matList));
            }
        }

    }

    public void OnClick_AmplifyInitHelp()
    {
        // Only shows the reset help text.
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Item_Amplify_Init_Help"), null, string.Empty);
    }
}
