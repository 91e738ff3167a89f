/*
 * Root GUI of the enhancement scene. Start shows the enhance-phase objects, hides the
 * present-phase objects, creates the hero deck inventory at end of frame and shows the material
 * count. SetTweenFade starts a cross-fade between the two object groups, and EndFade later sets
 * their final active state from the stored m_Fade. UpdateMatCard, AddMat, RemoveMat and ClearMat
 * keep the m_SelectMatInfo display slots in step, either from the session list or one card at a
 * time. The button handlers forward to NEnhanceManager when it exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NSceneEnhanceRootGui : NSceneRootGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static NSceneEnhanceRootGui sm_Instance;

    /// <summary>
    /// Material display slots. A slot counts as empty when its Card_Inst is null.
    /// </summary>
    public NUpdateCardInstInfo[]    m_SelectMatInfo;
    public UIScrollView m_MatUIScrollView;

	public UIButton m_BtnEnhance;
	public TweenAlpha[] m_EnhanceObjects;
	public TweenAlpha[] m_PresentObjects;

	public GameObject m_ResultDlg;
	/// <summary>
	/// Holds the direction of the last SetTweenFade, which EndFade reads to decide which group
	/// stays active.
	/// </summary>
	bool m_Fade;

    public GameObject m_HeroDeckInvenGuiPrefab = null;	// 하단 인벤토리 프리팹
    public GameObject m_HeroDeckInvenParent = null;  // 하단 인벤토리 부모

    public UILabel m_lbSelectCount;

    //-----------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }
    //-----------------------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

		// The starting state matches what EndFade leaves after SetTweenFade(false): enhance
		// objects visible, present objects hidden.
		if( m_EnhanceObjects != null ) {
			foreach( var item in m_EnhanceObjects ) {
				item.gameObject.SetActive( true );
			}
		}
		if( m_PresentObjects != null ) {
			foreach( var item in m_PresentObjects ) {
				item.gameObject.SetActive( false );
			}
		}
        // The inventory is built a frame later by the coroutine, while the count label is updated
        // right away.
        StartCoroutine(InitHeroDeckInven());
        UpdateCount();
    }
    // 영웅 인벤토리 초기화
    //----------------------------------------------------------------------------------------------
    private IEnumerator InitHeroDeckInven()
    {
        yield return new WaitForEndOfFrame();

        // The inventory is created only when no NHeroDeckInvenGui instance exists yet, so a second
        // one is never added.
        if (m_HeroDeckInvenGuiPrefab != null && m_HeroDeckInvenParent != null && NHeroDeckInvenGui.sm_Instance == null)
        {
            GameObject gob = NGuiBase.AddChild(m_HeroDeckInvenParent, m_HeroDeckInvenGuiPrefab, false);
            if (gob != null)
            {
                NHeroDeckInvenGui heroDeckInvenGui = gob.GetComponent<NHeroDeckInvenGui>();
                if (heroDeckInvenGui != null)
                {
                    UIRect uiRect = heroDeckInvenGui.GetComponent<UIRect>();
                    
                    // The anchors are pointed at the parent and updated to compute the layout.
                    // They are then cleared, so the computed placement stays fixed afterwards.
                    uiRect.topAnchor.target = m_HeroDeckInvenParent.transform;
                    uiRect.bottomAnchor.target = m_HeroDeckInvenParent.transform;
                    uiRect.ResetAnchors();
                    uiRect.UpdateAnchors();
                    uiRect.SetAnchor((Transform)null);

                    if (heroDeckInvenGui.m_ToggleHighLow != null)    heroDeckInvenGui.m_ToggleHighLow.value = false;

                    heroDeckInvenGui.SetPoupList(GameSort.SortTool.CardInvenMaterial);
                    heroDeckInvenGui.SetFirstEnhanceAmpTopSort(true);  // 강화전용 정렬 버튼
                    heroDeckInvenGui.SetExceptMasterCard(true);        // 군주카드 제외
                    heroDeckInvenGui.SetExceptSendGuild(true);           // 용병단 파견중 제외
                    heroDeckInvenGui.SetExceptSendTraining(true);           // 마스터룸에서 수련중 제외
                    heroDeckInvenGui.SetGroupCheck(false);               // 카드 그룹화 체크
                    heroDeckInvenGui.SetExceptPeriod(true);              // 기간제 유닛 제외
                    heroDeckInvenGui.SetExceptionTroop(false);           // 부대에 넣어져 있는지 체크
                    heroDeckInvenGui.SetExceptLockCard(false);           // 카드ACC에 있는 잠겨있는 강화중인 강화타겟카드인지 체크
                    // The current target is excluded by the session GUID, so it cannot be offered
                    // as its own material.
                    heroDeckInvenGui.SetExceptCardGuid(NSession.sm_Session.SelectCardGuid);  // 현재 강화타겟 카드
                    heroDeckInvenGui.SetSortType(GameSort.SortType.Grade); // 정렬버튼
                }
            }
        }

        // ClearMat runs whether or not the inventory was created.
        ClearMat();
    }

    //-----------------------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }
    //-----------------------------------------------------------------------------------------
    public virtual void OnClick_PreSceneStage()
    {
        // Both click handlers do nothing when no NEnhanceManager instance exists.
        if (NEnhanceManager.sm_Instance != null)
        {
            NEnhanceManager.sm_Instance.ChangeToPreSceneStage();
        }
    }
    //-----------------------------------------------------------------------------------------
    public void OnClick_Enhance()
    {
        if (NEnhanceManager.sm_Instance)
        {
            NEnhanceManager.sm_Instance.Enhance();
        }
    }
    //-----------------------------------------------------------------------------------------
    public void SetTweenFade( bool fade ) {
		// Both groups are activated and their tweens restarted at factor 0. With fade true,
		// enhance objects go from alpha 1 to 0 and present objects from 0 to 1. With fade false,
		// the directions are swapped.
		m_Fade = fade;

		if( m_EnhanceObjects != null ) {
			foreach( var item in m_EnhanceObjects ) {
				item.gameObject.SetActive( true );
				item.from			= m_Fade ? 1.0f : 0.0f;
				item.to				= m_Fade ? 0.0f : 1.0f;
				item.tweenFactor	= 0.0f;
				item.enabled		= true;
			}
		}
		if( m_PresentObjects != null ) {
			foreach( var item in m_PresentObjects ) {
				item.gameObject.SetActive( true );
				item.from			= m_Fade ? 0.0f : 1.0f;
				item.to				= m_Fade ? 1.0f : 0.0f;
				item.tweenFactor	= 0.0f;
				item.enabled		= true;
			}
		}
	}
	//-----------------------------------------------------------------------------------------
	public void EndFade() {
		if( m_EnhanceObjects != null ) {
			foreach( var item in m_EnhanceObjects ) {
				// Only the group that faded in stays active. After SetTweenFade(true), the enhance
				// objects are deactivated and the present objects remain.
				item.gameObject.SetActive( !m_Fade );
			}
		}
		if( m_PresentObjects != null ) {
			foreach( var item in m_PresentObjects ) {
				item.gameObject.SetActive( m_Fade );
			}
		}
	}
	//-----------------------------------------------------------------------------------------
	public void PushResultDlg() {
		// The dialog is pushed only when both the base manager instance and the dialog object
		// exist.
		if( ( NManagerBase.sm_BaseInstance != null ) && ( m_ResultDlg != null ) ) {
			NManagerBase.sm_BaseInstance.PushDialog( m_ResultDlg );
		}
	}
    //-----------------------------------------------------------------------------------------
    public void OnClick_Help()
    {
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                     NUtil.Localize("Message_Common_ComingSoon"), 
                                     null, String.Empty);
    }
    // 선택된 갯수 표시
    //-----------------------------------------------------------------------------------------
    public void UpdateCount()
    {
        if (m_lbSelectCount == null || NSession.sm_Session == null)     return; 

        // The label shows selected over maximum. For example, 3 selected with a constant of 5
        // gives "3/5".
        m_lbSelectCount.text = string.Format("{0}/{1}", NSession.sm_Session.m_SelectCardInstList.Count, NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_METERIAL_CNT);
    }
    // 선택된 재료 표시
    //-----------------------------------------------------------------------------------------
    public void UpdateMatCard()
    {
        if (NSession.sm_Session == null)        return;

        if (m_SelectMatInfo == null)            return;

        // Slot i mirrors session entry i. With 2 materials and 4 slots, slots 0–1 get cards and
        // slots 2–3 are reset through InitCardInfo.
        for (int i = 0; i < m_SelectMatInfo.Length; i++)
        {
            if (m_SelectMatInfo[i] == null)     continue;

            NCardInstance inst = null;
            if (i < NSession.sm_Session.m_SelectCardInstList.Count
                && NSession.sm_Session.m_SelectCardInstList[i] != null)
            {
                inst = NSession.sm_Session.m_SelectCardInstList[i];
            }

            m_SelectMatInfo[i].Card_Inst = inst;
            if (inst == null)
            {
                m_SelectMatInfo[i].InitCardInfo();
            }
        }
    }
    //-----------------------------------------------------------------------------------------
    public void AddMat(NCardInstance inst)
    {
        NUpdateCardInstInfo emptyMat = null;
        if (m_SelectMatInfo != null)
        {
            for (int i = 0; i < m_SelectMatInfo.Length; i++)
            {
                if (m_SelectMatInfo[i] == null) continue;
                // The card goes into the first slot with no card. If every slot is full, nothing
                // happens.
                if (m_SelectMatInfo[i].Card_Inst != null) continue;

                emptyMat = m_SelectMatInfo[i];
                break;
            }
        }
        if (emptyMat != null)
        {
            emptyMat.Card_Inst = inst;
        }
    }
    //-----------------------------------------------------------------------------------------
    public void RemoveMat(NCardInstance inst)
    {
        if (inst == null)   return;

        NUpdateCardInstInfo thisMat = null;
        if (m_SelectMatInfo != null)
        {
            for (int i = 0; i < m_SelectMatInfo.Length; i++)
            {
                if (m_SelectMatInfo[i] == null) continue;
                // The slot is matched by reference to the card instance.
                if (m_SelectMatInfo[i].Card_Inst != inst) continue;

                thisMat = m_SelectMatInfo[i];
                break;
            }
        }
        if (thisMat != null)
        {
            // The other slots do not shift, so the gap stays, and AddMat fills it first next time.
            thisMat.Card_Inst = null;
            thisMat.InitCardInfo();
        }
    }
    //-----------------------------------------------------------------------------------------
    public void ClearMat()
    {
        if (m_SelectMatInfo != null)
        {
            for (int i = 0; i < m_SelectMatInfo.Length; i++)
            {
                if (m_SelectMatInfo[i] == null) continue;

                // Every slot is emptied and reset, and the scroll view then goes back to its start
                // position.
                m_SelectMatInfo[i].Card_Inst = null;
                m_SelectMatInfo[i].InitCardInfo();
            }
        }
        if (m_MatUIScrollView)
        {
            m_MatUIScrollView.ResetPosition();
        }   
    }
}
