/*
 * Drives a card successor screen: it finds the target card from the session's selected card id,
 * shows its successor level, points and gold costs, animates two progress sliders, and fills
 * material slots from the session's selected card list. Start and DirectEnd both start the SetGui
 * coroutine and then call UpdateGui. SetGui sets up or reuses a hero deck inventory, filters it to
 * core cards or to the target's card group, and then clears the material slots. The two Try
 * methods send the target's Card_Seq and the materials' Card_Seq list to the session's
 * Process_CardHeirEnhance, passing false for points and true for a level. DirectStart,
 * DirectProcess and DirectEnd run in that order: they swap the enhance objects for the present
 * objects, add up the points each material gives, and swap back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static NConstantsCS;
using GameSort;

public class NSceneSuccessorRootGui : NSceneRootGuiBase
{
    #region static variable
    /// <summary>
    /// Set in Awake and set back to null in OnDestroy, so it points at the live screen only while
    /// one exists.
    /// </summary>
    public static NSceneSuccessorRootGui sm_Instance;
    #endregion

    #region value
    /// <summary>
    /// Fade group shown while the screen is idle. SetTweenFade fades it out when the direction
    /// starts and back in when it ends.
    /// </summary>
    public TweenAlpha[] m_EnhanceObjects;
    /// <summary>
    /// Fade group that works the other way round from m_EnhanceObjects. It is hidden in Start and
    /// shown during the direction.
    /// </summary>
    public TweenAlpha[] m_PresentObjects;
    /// <summary>
    /// Last value given to SetTweenFade. EndFade reads it to choose which group stays active once
    /// the tweens finish.
    /// </summary>
    private bool m_Fade = false;

    /// <summary>
    /// Index 0 is shown when the target cannot level up yet, and index 1 when it can. Missing
    /// entries are skipped.
    /// </summary>
    public UnityEngine.GameObject[] m_SuccessorStateObj;

    public GameObject m_HeroDeckInvenGuiPrefab;
    public GameObject m_HeroDeckInvenParent;

    public NSkillInvenGui m_SkillInvenGui;

    public UILabel m_lbSelectCount;
    public UILabel[] m_Enhance;
    public UILabel[] m_EnhanceTo;

    public UILabel m_lbCurrentPoint;
    public UILabel m_lbAddPoint;
    public UILabel m_lbNeedPoint;
    public UITable m_PointTable;
    /// <summary>
    /// Slider units per second that both sliders move toward their target values. With 2, a change
    /// of 0.5 takes a quarter of a second.
    /// </summary>
    public float m_SliderSpped = 2f;

    public UISlider m_slPoint;
    public UILabel m_lbPointNeedGold;
    public UILabel m_lbEnhanceNeedGold;
    public UISlider m_slPointPresent;
    public UILabel m_lbPointPresent;
    public NUpdateCardInstInfo[] m_SelectMatInfo;

    public UIScrollView m_MatUIScrollView;
    #endregion

    #region private,protected
    /// <summary>
    /// Points added up during one direction. DirectStart sets it to zero and DirectProcess adds
    /// each material's GiveSuccessorPoint.
    /// </summary>
    protected int m_PresentAddPoint = 0;
    /// <summary>
    /// Card found in Start from the session's selected card guid. While it is null, Update does
    /// nothing and the labels show 0.
    /// </summary>
    protected NCardInstance m_Target = null;
    #endregion

    #region Monobehavior Functions
    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // Start state: the enhance group is visible and the present group is hidden, which is the
        // state EndFade leaves when the fade is off.
        if (m_EnhanceObjects != null)
        {
            foreach (TweenAlpha each in m_EnhanceObjects)
            {
                each.gameObject.SetActive(true);
            }
        }

        if (m_PresentObjects != null)
        {
            foreach (TweenAlpha each in m_PresentObjects)
            {
                each.gameObject.SetActive(false);
            }
        }

        if (NCardTroopInven.sm_Instance != null &&
            NCardTroopInven.sm_Instance.TroopDic != null)
        {
            m_Target = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        }
        
        // Sets the slider directly to the progress with zero added points, so Update animates only
        // the change that selected materials bring.
        if (m_slPoint)
        {
            m_slPoint.value = (m_Target != null) ? m_Target.SuccessorProgress(0) : 0f;
        }

        if (m_SkillInvenGui != null)
        {
            m_SkillInvenGui.Player = NSuccessorManager.sm_Instance.m_TargetPlayer;
        }

        // The coroutine runs until its first yield and then returns, so UpdateGui runs before the
        // rest of SetGui.
        StartCoroutine(SetGui());

        UpdateGui();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    protected void Update()
    {
        if (m_Target == null) { return; }

        if (m_slPoint)
        {
            // Both bars ease toward their targets a step at a time, never jumping. Clamp bounds
            // each step so it stops exactly on the target: with now 0.48, target 0.5, deltaTime
            // 0.02 and speed 2, the raw 0.52 is clamped to 0.5.
            int NowTotalPoint = NSuccessorManager.SelectTotalPoint;

            float nextValue = m_Target.SuccessorProgress(NSuccessorManager.SelectTotalPoint);
            float nowValue = m_slPoint.value;

            // From 0.2 toward 0.5 with deltaTime 0.02 and speed 2, one frame moves the value to
            // 0.24.
            if (nextValue > nowValue)
            {
                float result = Mathf.Clamp(nowValue + Time.deltaTime * m_SliderSpped, nowValue, nextValue);
                m_slPoint.value = result;
            }
            else if (nextValue < nowValue)
            {
                float result = Mathf.Clamp(nowValue + Time.deltaTime * m_SliderSpped * -1f, nextValue, nowValue);
                m_slPoint.value = result;
            }
        }

        // Runs only while the present slider is active. DirectStart deactivates it for a level-up
        // direction.
        if (m_slPointPresent != null &&
            m_slPointPresent.gameObject.activeInHierarchy)
        {
            int getPoint = (m_Target != null) ? m_Target.NeedSuccessorPoint() : 0;
            // Target ratio is the last recorded points plus the points added in this direction,
            // over the points needed. For example, 30 + 20 over 100 gives 0.5.
            float nextValue = (float)(NSuccessorManager.sm_LastSuccessorPoint + m_PresentAddPoint) / (float)getPoint;
            float nowValue = m_slPointPresent.value;

            if (nextValue > nowValue)
            {
                float result = Mathf.Clamp(nowValue + Time.deltaTime * m_SliderSpped, nowValue, nextValue);
                m_slPointPresent.value = result;
            }
            else if (nextValue < nowValue)
            {
                float result = Mathf.Clamp(nowValue + Time.deltaTime * m_SliderSpped * -1f, nextValue, nowValue);
                m_slPointPresent.value = result;
            }
        }
    }
    #endregion

    protected virtual IEnumerator SetGui()
    {
        // Waits for the end of the current frame before doing anything, so the caller's UpdateGui
        // has already run.
        yield return new WaitForEndOfFrame();

        if (m_SuccessorStateObj != null)
        {
            bool UpdateState = false;
            if (m_Target != null &&
                m_Target.CardData != null)
            {
                UpdateState = m_Target.IsSuccessorLevelUp;
            }

            // Shows the level-up state object when the target can level up, and the normal one
            // otherwise.
            if (UpdateState == true)
            {
                if (0 < m_SuccessorStateObj.Length && m_SuccessorStateObj[0] != null)
                {
                    m_SuccessorStateObj[0].SetActive(false);
                }
                if (1 < m_SuccessorStateObj.Length && m_SuccessorStateObj[1] != null)
                {
                    m_SuccessorStateObj[1].SetActive(true);
                }
            }
            else
            {
                if (0 < m_SuccessorStateObj.Length && m_SuccessorStateObj[0] != null)
                {
                    m_SuccessorStateObj[0].SetActive(true);
                }
                if (1 < m_SuccessorStateObj.Length && m_SuccessorStateObj[1] != null)
                {
                    m_SuccessorStateObj[1].SetActive(false);
                }
            }
        }

        // Only a newly created inventory gets the filter and anchor setup below. An inventory that
        // already exists keeps its settings and is only given new card filters.
        bool bInit = false;
        NHeroDeckInvenGui heroDeckInven = NHeroDeckInvenGui.sm_Instance;
        
        if (m_HeroDeckInvenGuiPrefab != null &&
            m_HeroDeckInvenParent != null && 
            heroDeckInven == null)
        {
            // A new inventory is created under the parent only when no NHeroDeckInvenGui instance
            // exists yet.
            GameObject inven = NGuiBase.AddChild(m_HeroDeckInvenParent, m_HeroDeckInvenGuiPrefab, false);
            if (inven != null)
            {
                heroDeckInven = inven.GetComponent<NHeroDeckInvenGui>();
            }

            bInit = true;
        }

        if (heroDeckInven != null)
        {
            if (bInit == true)
            {
                // Top and bottom anchors are pointed at the parent and updated once, then
                // SetAnchor(null) removes the anchors, so the rect keeps the size it took from the
                // parent and stops following it.
                UIRect rect = heroDeckInven.GetComponent<UIRect>();
                rect.topAnchor.target = m_HeroDeckInvenParent.transform;
                rect.bottomAnchor.target = m_HeroDeckInvenParent.transform;
                rect.ResetAnchors();
                rect.UpdateAnchors();
                rect.SetAnchor((Transform)null);

                if (heroDeckInven.m_ToggleHighLow != null)
                {
                    heroDeckInven.m_ToggleHighLow.value = false;// 각성재료 리스트는 낮은 등급부터 출력.
                }

                heroDeckInven.SetPoupList(GameSort.SortTool.CardInvenMaterial);
                heroDeckInven.SetFirstEnhanceAmpTopSort(true);

                // Hides master cards, cards sent to a guild or to training, and period cards.
                // Troop cards and locked cards stay listed.
                heroDeckInven.SetExceptMasterCard(true);
                heroDeckInven.SetExceptSendGuild(true);
                heroDeckInven.SetExceptSendTraining(true);
                heroDeckInven.SetExceptPeriod(true);
                heroDeckInven.SetExceptionTroop(false);
                heroDeckInven.SetExceptLockCard(false);

                // The target card itself is kept out of the list, so it cannot be chosen as its
                // own material.
                heroDeckInven.SetExceptCardGuid(NSession.sm_Session.SelectCardGuid);
                heroDeckInven.SetSortType(GameSort.SortType.Grade);
            }

            // 각성 재료 확인할 card id를 넣어주는 부분

            if (m_Target != null &&
                m_Target.CardData != null)
            {
                // For a level-up, the choices are core-job cards whose attribute matches the
                // target's or is Super, and whose initial grade is at least
                // CARD_SUCCESSOR_LEVEL_UP_CORE_GRADE.
                if (m_Target.IsSuccessorLevelUp == true)
                {
                    List<NCardData> allCoreCard = new List<NCardData>();

                    if (NDataManager.sm_Instance != null)
                    {
                        NCardData[] datas = NDataManager.sm_Instance.FindCardDatasByJob(NJobType.Core);
                        if (datas != null)
                        {
                            for (int i = 0; i < datas.Length; i++)
                            {
                                if(datas[i] == null)
                                {
                                    continue;
                                }

                                if ((datas[i].m_Attribute != m_Target.CardData.m_Attribute && datas[i].m_Attribute != NAttribute.Super) ||
                                    datas[i].m_InitGrade < CardSuccessorDefine.CARD_SUCCESSOR_LEVEL_UP_CORE_GRADE)
                                {
                                    continue;
                                }

                                // Skips card data already in the list, so each card index is added
                                // only once.
                                if (allCoreCard.Contains(datas[i]) == false)
                                {
                                    allCoreCard.Add(datas[i]);
                                }
                            }
                        }
                    }

                    // Group checking is turned off and the group filter is cleared, so only the
                    // card indexes added below limit the list.
                    heroDeckInven.SetGroupCheck(false);
                    heroDeckInven.ClearSelectCardGroup();

                    for (int i=0;i< allCoreCard.Count;i++)
                    {
                        if(allCoreCard[i] != null)
                        {
                            heroDeckInven.SetSelectCardIndex((uint)allCoreCard[i].m_CardIndex);
                        }
                    }
                }
                else
                {
                    // Without a level-up, the index filter is cleared and the list is limited to
                    // the target's card group instead.
                    heroDeckInven.ClearSelectCardIndex();
                    heroDeckInven.SetGroupCheck(true);

                    heroDeckInven.SetSelectCardGroup(m_Target.CardData.m_CardGroup);
                }
            }

            heroDeckInven.UpdateGui();
        }

        // Ends by emptying every material slot and resetting the scroll view.
        ClearMat();
    }

    public void DirectStart(bool isLevelUp)
    {
        // Opens the no-touch box while the direction plays. DirectEnd closes it.
        NPopupNoTouchBox.OpenPopupNoTouchBoxV2(false);

        SetTweenFade(true);

        m_PresentAddPoint = 0;

        if (m_slPointPresent != null)
        {
            // The present slider is shown only for a point direction. For a level-up it stays
            // hidden and Update skips it.
            m_slPointPresent.gameObject.SetActive(!isLevelUp);
            if (isLevelUp == false)
            {
                int getMaxPoint = (m_Target != null) ? m_Target.NeedSuccessorPoint() : 0;
                // Starts the bar at the last recorded points over the points needed. Update then
                // moves it as DirectProcess adds points.
                m_slPointPresent.value = (float)NSuccessorManager.sm_LastSuccessorPoint / (float)getMaxPoint;
            }
        }

        if (m_lbPointPresent != null)
        {
            m_lbPointPresent.text = NSuccessorManager.sm_LastSuccessorPoint.ToString();
        }
    }

    public void DirectProcess(NCardInstance mat)
    {
        if (mat == null) { return; }

        // Each material adds its GiveSuccessorPoint to the running total. The label shows the last
        // recorded points plus that total.
        m_PresentAddPoint += mat.GiveSuccessorPoint();
        if (m_lbPointPresent != null)
        {
            m_lbPointPresent.text = (NSuccessorManager.sm_LastSuccessorPoint + m_PresentAddPoint).ToString();
        }
    }

    public void DirectEnd()
    {
        NPopupNoTouchBox.ClosePopupNoTouchBox();

        SetTweenFade(false);

        // Restarts SetGui, so the state objects, inventory filters and material slots match the
        // card after the process.
        StartCoroutine(SetGui());

        UpdateGui();
    }

    public void SetTweenFade(bool fade)
    {
        m_Fade = fade;
        if (m_EnhanceObjects != null)
        {
            foreach (TweenAlpha each in m_EnhanceObjects)
            {
                each.gameObject.SetActive(true);
                // With fade on, enhance objects go from alpha 1 to 0 and present objects from 0 to
                // 1. Both groups are activated first so the tweens can play, and tweenFactor 0
                // starts each tween from its from value.
                each.from = m_Fade ? 1f : 0f;
                each.to = m_Fade ? 0f : 1f;
                each.tweenFactor = 0f;
                each.enabled = true;
            }
        }
        if (m_PresentObjects != null)
        {
            foreach (TweenAlpha each in m_PresentObjects)
            {
                each.gameObject.SetActive(true);
                each.from = m_Fade ? 0f : 1f;
                each.to = m_Fade ? 1f : 0f;
                each.tweenFactor = 0f;
                each.enabled = true;
            }
        }
    }

    /// <summary>
    /// Deactivates whichever group m_Fade says has faded out, and leaves the other group active.
    /// </summary>
    public void EndFade()
    {
        if (m_EnhanceObjects != null)
        {
            foreach (TweenAlpha each in m_EnhanceObjects)
            {
                each.gameObject.SetActive(!m_Fade);
            }
        }
        if (m_PresentObjects != null)
        {
            foreach (TweenAlpha each in m_PresentObjects)
            {
                each.gameObject.SetActive(m_Fade);
            }
        }
    }

    public virtual void OnClick_PreSceneStage()
    {
        if (NSuccessorManager.sm_Instance != null)
        {
            NSuccessorManager.sm_Instance.ChangeToPreSceneStage();
        }
    }

    // 정보 갱신
    // Card_Enhance와 Successor 진행 상황 등 갱신
    public void UpdateGui()
    {
        if (m_Enhance != null)
        {
            for (int i = 0; i < m_Enhance.Length; i++)
            {
                if (m_Enhance[i] == null) { continue; }

                // SuccessorLevel is unsigned and is cast to int. A level of 3 shows "+3" here and
                // "+4" in m_EnhanceTo. Level 0 shows "0", as does a missing target.
                int value = (int)((m_Target != null) ? m_Target.SuccessorLevel : 0u);
                m_Enhance[i].text = (value > 0) ? string.Format("+{0}", value) : value.ToString();
            }
        }

        if (m_EnhanceTo != null)
        {
            for (int i = 0; i < m_EnhanceTo.Length; i++)
            {
                if (m_EnhanceTo[i] == null) { continue; }

                int value = (int)((m_Target != null) ? (m_Target.SuccessorLevel + 1u) : 0u);
                m_EnhanceTo[i].text = (value > 0) ? string.Format("+{0}", value) : value.ToString();
            }
        }

        // Total points from the materials selected in NSuccessorManager, shown as "+N" next to the
        // target's current and needed points.
        int nowGetTotalPoint = NSuccessorManager.SelectTotalPoint;
        if (m_lbCurrentPoint)
        {
            m_lbCurrentPoint.text = (m_Target != null) ? m_Target.SuccessorPoint.ToString() : "0";
        }
        if (m_lbAddPoint)
        {
            m_lbAddPoint.text = string.Format("+{0}", nowGetTotalPoint);
        }
        if (m_lbNeedPoint)
        {
            m_lbNeedPoint.text = (m_Target != null) ? m_Target.NeedSuccessorPoint().ToString() : "0";
        }

        if (m_PointTable)
        {
            // Repositions the table after the point labels change, so their layout follows the new
            // text widths.
            m_PointTable.Reposition();
        }

        if (m_lbPointNeedGold)
        {
            m_lbPointNeedGold.text = NUtil.GetMoneyString(NSuccessorManager.NeedGold_Point.ToString());
        }

        if (m_lbEnhanceNeedGold)
        {
            // The gold label shows the cost of the next level. TrySuccessorLevel checks the cost
            // of the same level.
            int enhanceLevel = (int)((m_Target != null) ? (m_Target.SuccessorLevel + 1u) : 0u);
            m_lbEnhanceNeedGold.text = NUtil.GetMoneyString(NSuccessorManager.NeedGoldByLevel(enhanceLevel).ToString());
        }

        // The selected-material count label is refreshed along with everything else.
        UpdateCount();
    }

    public void UpdateCount()
    {
        if (m_lbSelectCount == null ||
            NSession.sm_Session == null)
        {
            return;
        }

        // Shows the selected count over the material limit, for example "3/" followed by
        // MAX_CARD_ENHANCE_METERIAL_CNT.
        m_lbSelectCount.text = string.Format("{0}/{1}", NSession.sm_Session.m_SelectCardInstList.Count, CardEnhanceDefine.MAX_CARD_ENHANCE_METERIAL_CNT);
    }

    #region onclick
    public void OnClick_Successor()
    {
        NCardInstance targetInst = null;
        if (NSuccessorManager.sm_Instance != null)
        {
            // Checks the manager's TargetCardInst, not m_Target.
            targetInst = NSuccessorManager.sm_Instance.TargetCardInst;
        }

        // Shows a notice when the card is under grade 6, under the level cap that includes
        // transcendence levels, and under the maximum enhance level, all three at once. Nothing
        // is shown when there is no target card.
        if (targetInst != null && targetInst.GetCardGrade() < 6 && targetInst.Level < ((int)Restriction.MaxCardLevel + CardTranscendenceDefine.CARD_TRANSCENDENCE_MAX_LEVEL * CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL) && targetInst.GetCardEnhance() < CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("SUCCESSOR_NEED_CONDITION"), null, string.Empty);
            return;
        }
    }

    public void OnClick_SuccessorPoint()
    {
        // Same check as OnClick_SuccessorEnhance: a missing target, or one that cannot try a
        // successor, shows a notice and stops.
        if (m_Target == null || m_Target.IsTrySuccessor == false)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                         NUtil.Localize("Message_Hero_Cant_Successor"),
                                         null, string.Empty);
            return;
        }

        bool bMessageOut = false;

        if (NSession.sm_Session)
        {
            // Scans every selected material. If any has an initial grade of 5 or more, a warning
            // is shown first.
            for (int i = 0; i < NSession.sm_Session.m_SelectCardInstList.Count; i++)
            {
                NCardInstance inst = NSession.sm_Session.m_SelectCardInstList[i];
                if (inst != null &&
                    inst.CardData != null &&
                    inst.CardData.m_InitGrade >= 5)
                {
                    bMessageOut = true;
                }
            }
        }

        if (bMessageOut == true)
        {
            // The yes/no box calls TrySuccessorPoint on this object by its name as a string, so
            // renaming that method affects this call.
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                       NUtil.Localize("Warring_Hero_Grade5_Successor"),
                                       this, "TrySuccessorPoint",
                                       null, string.Empty);
            return;
        }

        TrySuccessorPoint();
    }

    public void TrySuccessorPoint()
    {
        int needGold = NSuccessorManager.NeedGold_Point;
        // Gold is checked before the target and the selection. When gold is short, the exchange
        // dialog calls TrySuccessorPoint again by name afterwards.
        if (NUserInstance.CheckWealthBalance(WealthType.Gold, needGold) == false)
        {
            NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)needGold,
                                              this, "TrySuccessorPoint",
                                              null, string.Empty);
            return;
        }

        if (m_Target == null) { return; }

        // param 카드seq 리스트
        if (NSession.sm_Session != null)
        {
            // Nothing is sent when no materials are selected. Null entries are left out of the
            // Card_Seq list.
            if (NSession.sm_Session.m_SelectCardInstList.Count <= 0) { return; }

            List<ulong> cardList = new List<ulong>();
            for (int i = 0; i < NSession.sm_Session.m_SelectCardInstList.Count; i++)
            {
                if (NSession.sm_Session.m_SelectCardInstList[i] != null)
                {
                    cardList.Add(NSession.sm_Session.m_SelectCardInstList[i].Card_Seq);
                }
            }

            // false selects the point request. TrySuccessorLevel sends the same call with true.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardHeirEnhance(m_Target.Card_Seq, cardList, false));
        }
    }

    public void OnClick_SuccessorEnhance()
    {
        if (m_Target == null || m_Target.IsTrySuccessor == false)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                         NUtil.Localize("Message_Hero_Cant_Successor"),
                                         null, string.Empty);
            return;
        }

        // Unlike the point path, this path has no warning for high-grade materials and goes
        // straight to the gold check.
        TrySuccessorLevel();
    }

    public void TrySuccessorLevel()
    {
        if (m_Target == null) { return; }

        // The gold check here uses SuccessorLevel + 1, the same level the label uses.
        int needGold = (int)NSuccessorManager.NeedGoldByLevel((int)(m_Target.SuccessorLevel + 1u));
        if (NUserInstance.CheckWealthBalance(WealthType.Gold, needGold) == false)
        {
            // When gold is short, the exchange dialog calls TrySuccessorLevel again by name
            // afterwards.
            NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)needGold,
                                              this, "TrySuccessorLevel",
                                              null, string.Empty);
            return;
        }

        // param 카드seq 리스트
        if (NSession.sm_Session != null)
        {
            // Like TrySuccessorPoint, it stops on an empty selection and sends only the non-null
            // materials' Card_Seq values.
            if (NSession.sm_Session.m_SelectCardInstList.Count <= 0) { return; }

            List<ulong> cardList = new List<ulong>();
            for (int i = 0; i < NSession.sm_Session.m_SelectCardInstList.Count; i++)
            {
                if (NSession.sm_Session.m_SelectCardInstList[i] != null)
                {
                    cardList.Add(NSession.sm_Session.m_SelectCardInstList[i].Card_Seq);
                }
            }

            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardHeirEnhance(m_Target.Card_Seq, cardList, true));
        }
    }
    public void OnClick_Help()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/successor/NPanelSuccessorHelpDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }
    #endregion

    #region UpdateMatCard
    /// <summary>
    /// Slot i shows the i-th selected card instance. Slots past the end of the list, or whose list
    /// entry is null, are cleared and reset.
    /// </summary>
    public void UpdateMatCard()
    {
        if (NSession.sm_Session == null || m_SelectMatInfo == null) { return; }

        for (int i = 0; i < m_SelectMatInfo.Length; i++)
        {
            if (m_SelectMatInfo[i] == null) { continue; }

            NCardInstance inst = null;
            if (i < NSession.sm_Session.m_SelectCardInstList.Count &&
                NSession.sm_Session.m_SelectCardInstList[i] != null)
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

    /// <summary>
    /// Puts the card into the first slot that has no card. If every slot is full, nothing happens.
    /// </summary>
    public void AddMat(NCardInstance inst)
    {
        NUpdateCardInstInfo matInfo = null;

        if (m_SelectMatInfo != null)
        {
            for (int i = 0; i < m_SelectMatInfo.Length; i++)
            {
                if (m_SelectMatInfo[i] == null) { continue; }

                if (m_SelectMatInfo[i].Card_Inst == null)
                {
                    matInfo = m_SelectMatInfo[i];
                    break;
                }
            }
        }

        if (matInfo != null)
        {
            matInfo.Card_Inst = inst;
        }
    }

    /// <summary>
    /// Clears only the first slot that holds this instance and resets its display. A card that is
    /// in no slot changes nothing.
    /// </summary>
    public void RemoveMat(NCardInstance inst)
    {
        if (inst == null) { return; }

        NUpdateCardInstInfo matInfo = null;
        if (m_SelectMatInfo != null)
        {
            for (int i = 0; i < m_SelectMatInfo.Length; i++)
            {
                if (m_SelectMatInfo[i] == null) { continue; }

                if (m_SelectMatInfo[i].Card_Inst == inst)
                {
                    matInfo = m_SelectMatInfo[i];
                    break;
                }
            }
        }

        if (matInfo != null)
        {
            matInfo.Card_Inst = null;
            matInfo.InitCardInfo();
        }
    }

    /// <summary>
    /// Empties every slot and resets the material scroll view to its start position.
    /// </summary>
    public void ClearMat()
    {
        if (m_SelectMatInfo != null)
        {
            for (int i = 0; i < m_SelectMatInfo.Length; i++)
            {
                if (m_SelectMatInfo[i] == null) { continue; }

                m_SelectMatInfo[i].Card_Inst = null;
                m_SelectMatInfo[i].InitCardInfo();
            }
        }

        if (m_MatUIScrollView)
        {
            m_MatUIScrollView.ResetPosition();
        }
    }
    #endregion
}
