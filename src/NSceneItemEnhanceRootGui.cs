/*
 * Drives the item enhance screen. It shows the chosen base item, up to the material limit of
 * consumed items, and a slider and labels previewing the enhance level and percentage the
 * materials would reach. It also shows the gold cost and plays the hammer cutscene after an
 * enhance. The base item is found by the session's selected guid. InitGui reads its stored enhance
 * point into both the shown and the target slider state, and UpdateGui recomputes only the target
 * from that point plus the materials' points. Update then walks the slider toward the target
 * across whole levels. OnStart_Direct plays the cutscene, and OnEnd_Direct opens the result dialog
 * and makes the reached level the new base.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NSceneItemEnhanceRootGui : NSceneRootGuiBase
{
    public static NSceneItemEnhanceRootGui sm_Instance = null;

    public NUpdateItemInfo m_BaseItemInfo;
    public NUpdateItemInfo[] m_MaterialItemInfos;
    public GameObject[] m_wgMaterialItem;

    public NPanelItemInvenGui m_ItemInvenGui;

    public UIButton m_btnItemEnhance;
    public UILabel m_EnhancePersent;
    public UILabel m_EnhanceAddPersent;

    public UILabel m_ItemEnchantPoint;
    public UILabel m_Enhance;
    public UILabel m_EnhanceTo;
    public UISlider m_EnhanceSlider;
    public UILabel m_GoldPrice;

    public UILabel m_lbSelectCount = null;

    public float m_SliderSpeed = 1.2f;

    /// <summary>
    /// Inventory categories offered while picking materials; InitGui hands them to the inventory
    /// panel.
    /// </summary>
    [HideInInspector]
    public GameSort.FilterType[] EnhanceFilter = new GameSort.FilterType[]
    {
        GameSort.FilterType.All,
        GameSort.FilterType.Weapon,
        GameSort.FilterType.Armor,
        GameSort.FilterType.Gloves,
        GameSort.FilterType.Shose,
        GameSort.FilterType.Ring,
        GameSort.FilterType.Necklace,
    };

    public NUpdateItemInfo m_ResultItem = null;
    /// <summary>
    /// Materials chosen so far, in pick order. Index i is shown in material slot i.
    /// </summary>
    protected List<NItemInstance> m_matItemList = new List<NItemInstance>();

    /// <summary>
    /// Slider animation state. m_FromEnhance and m_CurPos are the level and fill currently shown,
    /// and m_ToEnhance and m_ToPos are the target. Fill runs from 0 to 1 within one level.
    /// </summary>
    protected int m_FromEnhance = 0;
    protected int m_ToEnhance = 0;
    protected float m_CurPos = 0.0f;
    protected float m_ToPos = 0.0f;
    /// <summary>
    /// Level when the last enhance finished. OnEnd_Direct compares it with m_ToEnhance to pick the
    /// success or applied notice.
    /// </summary>
    protected int m_BaseEnhance = 0;

    /// <summary>
    /// False once the base item plus materials can no longer enhance, as judged by
    /// IsEnhancePossible. AddItemInfo then refuses further materials.
    /// </summary>
    protected bool m_EnhancePosiible = true;
    /// <summary>
    /// True when the shown level and fill equal the target, which stops Update from moving the
    /// slider.
    /// </summary>
    private bool IsSlideComplete { get { return m_FromEnhance == m_ToEnhance && m_CurPos == m_ToPos; } }
    /// <summary>
    /// Cleared here only in OnEnd_Direct. While it is true, AddItemInfo refuses materials.
    /// </summary>
    public bool m_EnhanceProcess = false;

    /// <summary>
    /// 
    /// 인첸트 연출
    /// 
    /// </summary>
    public GameObject m_wgInfoBase;
    public GameObject m_objInfoPrefab;

    public CinemaDirector.Cutscene m_DirectCutscene;
    public Animation m_HammerAni;
    public GameObject m_DirectObj;

    public int GetMatCount { get { return m_matItemList.Count; } }
    private float DirectDuration { get; set; }

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;

        // All info widgets come from one prefab: one under m_wgInfoBase for the base item and one
        // under each material anchor. The material widgets start hidden until UpdateGui fills
        // them.
        if(m_wgInfoBase != null && m_objInfoPrefab != null)
        {
            GameObject info = NGUITools.AddChild(m_wgInfoBase, m_objInfoPrefab);
            
            if(info != null)
            {
                m_BaseItemInfo = info.GetComponent<NUpdateItemInfo>();
            }

            if(m_wgMaterialItem != null)
            {
                m_MaterialItemInfos = new NUpdateItemInfo[m_wgMaterialItem.Length];

                for (int i = 0; i < m_wgMaterialItem.Length; i++)
                {
                    GameObject child = NGUITools.AddChild(m_wgMaterialItem[i], m_objInfoPrefab);

                    if(child != null)
                    {
                        m_MaterialItemInfos[i] = child.GetComponent<NUpdateItemInfo>();
                        m_MaterialItemInfos[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        if(m_DirectObj != null)
            m_DirectObj.SetActive(false);

        m_matItemList.Clear();

        NItemInstance itemInst = null;
        // The selected item is searched in the item inventory first, then in the card troop
        // inventory.
        if (NSession.sm_Session)
            itemInst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        if (itemInst == null)
            itemInst = NCardTroopInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        // The item's level on entry is the before value for the first result dialog.
        if (itemInst != null)
            m_BaseEnhance = itemInst.GetItemEnhance();

        InitGui();
        UpdateCount();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    private void OnEnable()
    {
        
        UpdateGui();
    }

    private void Update()
    {
        // While the target is not reached, the fill moves by m_SliderSpeed per second, and
        // crossing a level boundary changes the shown level and wraps the fill. Example: from
        // level 2 at 0.8 to level 3 at 0.4, the fill rises past 1, becomes level 3 at 0. It then
        // rises until the next step would reach 0.4 and snaps to it.
        if(!IsSlideComplete && NConstants.sm_Instance != null)
        {
            bool bMax = false;

            bool isUpPos = false;
            if (m_FromEnhance < m_ToEnhance || (m_FromEnhance == m_ToEnhance && m_CurPos < m_ToPos))
                isUpPos = true;

            float fSpeed = m_SliderSpeed *  Time.deltaTime;
   

            if(isUpPos)
            {
                m_CurPos += fSpeed;

                // Snaps one step early: once another step would reach or pass the target, the fill
                // is set to it exactly so IsSlideComplete can turn true.
                if (m_FromEnhance == m_ToEnhance && m_CurPos + fSpeed >= m_ToPos)
                {
                    m_CurPos = m_ToPos;

                    // At the top level the slider is drawn full instead of at the stored fill.
                    if (m_FromEnhance == (int)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)
                        bMax = true;
                }
                else if(m_CurPos >= 1.0f)
                {
                    m_FromEnhance = Mathf.Clamp(m_FromEnhance + 1, 0, (int)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL);
                    m_CurPos = 0.0f;

                    if (m_FromEnhance == (int)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)
                        bMax = true;
                }
            }
            else
            {
                m_CurPos -= fSpeed;

                if (m_FromEnhance == m_ToEnhance && m_CurPos - fSpeed <= m_ToPos)
                {
                    m_CurPos = m_ToPos;
                }
                else if(m_CurPos <= 0.0f)
                {
                    // Going down, the level cannot drop below the target level, and the fill
                    // restarts from 1 at the top of the lower level.
                    m_FromEnhance = Mathf.Clamp(m_FromEnhance - 1, m_ToEnhance, (int)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL);
                    m_CurPos = 1.0f;
                }
            }

            if (m_EnhanceSlider != null)
            {
                float fPos = 0.0f;

                if (bMax)
                    fPos = 1.0f;
                else
                    fPos = m_CurPos;

                m_EnhanceSlider.value = fPos;
            }
        }
    }

    public void RefreshGui()
    {
        InitGui();
        UpdateGui();
    }

    /// <summary>
    /// 
    /// gui initialize..
    /// 
    /// </summary>
    protected void InitGui()
    {
        NItemInstance itemInst = null;
        if (NSession.sm_Session)
            itemInst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        if (itemInst == null)
            itemInst = NCardTroopInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

        if (itemInst == null)
            return;

        if (m_BaseItemInfo != null) // 기준 아이템 선택창...
            m_BaseItemInfo.Item_Inst = itemInst;

        if (m_ItemInvenGui != null)
        {
            m_ItemInvenGui.SetExceptItemGuid(itemInst);
            m_ItemInvenGui.SetExceptLock(false);

            m_ItemInvenGui.SetFilter(EnhanceFilter);
        }

        // The possible flag and the starting slider state come from the item's stored point alone,
        // with no materials. The target copies the start, so no animation runs.
        m_EnhancePosiible = NItemData.IsEnhancePossible(m_BaseItemInfo.Item_Inst.GetItemGrade(),
            m_BaseItemInfo.Item_Inst.BaseInfo.item_enhance_point);
        
        NItemData.EnhanceCalculator(m_BaseItemInfo.Item_Inst.GetItemGrade(),
            m_BaseItemInfo.Item_Inst.BaseInfo.item_enhance_point,
            ref m_FromEnhance,
            ref m_CurPos);

        m_ToEnhance = m_FromEnhance;
        m_ToPos = m_CurPos;

        UpdateEnhanceText(Convert.ToInt32(m_BaseItemInfo.Item_Inst.BaseInfo.item_enhance_point));

        if (m_EnhanceSlider != null)
        {
            m_EnhanceSlider.value = m_CurPos;
        }

        if (m_MaterialItemInfos != null) // 소모 아이템 선택창
        {
            for (int i = 0; i < m_MaterialItemInfos.Length; i++)
            {
                if (m_MaterialItemInfos[i] != null)
                    m_MaterialItemInfos[i].Item_Inst = null;
            }
        }

        // The material slots were emptied above and the list is dropped here, so the screen starts
        // with no materials.
        m_matItemList.Clear();
        UpdateItemEnhanceButton(); // 강화버튼
    }

    private void UpdateGui()
    {
        UpdateCount();

        if(m_BaseItemInfo == null || m_BaseItemInfo.Item_Inst == null)
            return;

        // The preview point is the stored point plus every material's contribution. Example: 150
        // stored plus materials worth 40 and 60 gives 250. Only the target state changes, and
        // Update animates toward it.
        int nEnchantPoint = Convert.ToInt32(m_BaseItemInfo.Item_Inst.BaseInfo.item_enhance_point) + GetTotalAddPoint();

        m_EnhancePosiible = NItemData.IsEnhancePossible(m_BaseItemInfo.Item_Inst.GetItemGrade(),
        (uint)nEnchantPoint);
        NItemData.EnhanceCalculator(m_BaseItemInfo.Item_Inst.GetItemGrade(),
            (uint)nEnchantPoint,
            ref m_ToEnhance,
            ref m_ToPos);

         UpdateEnhanceText(Convert.ToInt32(m_BaseItemInfo.Item_Inst.BaseInfo.item_enhance_point));

        if(m_MaterialItemInfos != null)
        {
            for (int i = 0; i < m_MaterialItemInfos.Length; i++)
            {
                if (m_MaterialItemInfos[i] == null)
                    continue;

                // Slot i shows material i, and slots past the end of the list are hidden.
                if(i < m_matItemList.Count && m_matItemList[i] != null)
                {
                    m_MaterialItemInfos[i].gameObject.SetActive(true);
                    m_MaterialItemInfos[i].Item_Inst = m_matItemList[i];
                }
                else
                {
                    m_MaterialItemInfos[i].gameObject.SetActive(false);
                }
            }
        }

        UpdateItemEnhanceButton();
    }

    public void OnClick_PreStage()
    {
        if(NItemEnhanceManager.sm_Instance)
        {
            NItemEnhanceManager.sm_Instance.ChangePreStage();
        }
    }

    public NItemInstance GetOwnerItemInst()
    {
        if (m_BaseItemInfo != null)
            return m_BaseItemInfo.Item_Inst;

        return null;
    }

    public NItemInstance GetMatItemInst(int nIndex)
    {
        // Returns what the slot widget shows, which UpdateGui sets from the material list. Returns
        // null for an empty slot or an index past the slot count.
        if(m_MaterialItemInfos != null && nIndex < m_MaterialItemInfos.Length && m_MaterialItemInfos[nIndex] != null)
        {
            return m_MaterialItemInfos[nIndex].Item_Inst;
        }

        return null;
    }
    //머티리얼 인스턴스들을 받아옵니다.
    public NItemInstance[] GetMatItemInsts()
    {
        // Null entries are skipped, so the array can be shorter than GetMatCount.
        List<NItemInstance> itemInstList = new List<NItemInstance>();
        if (m_matItemList != null) // 소모 아이템 선택창
        {
            for (int i = 0; i < m_matItemList.Count; i++)
            {
                if (m_matItemList[i] != null)
                    itemInstList.Add(m_matItemList[i]);
            }
        }

        return itemInstList.ToArray();
    }

    public void OnClick_ItemEnhance()
    {
        if(NItemEnhanceManager.sm_Instance)
        {
            NItemEnhanceManager.sm_Instance.ItemEnhance();
        }
    }

    public bool AddItemInfo(NUpdateItemInfo info)
    {
        // Refuses when the material limit is reached, when the preview can no longer enhance, or
        // while an enhance runs. A false result tells the caller the item was not taken.
        if (m_matItemList.Count >= (int)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_METERIAL_CNT)
        {
            return false;
        }

        if (m_EnhancePosiible == false)
            return false;

        if (m_EnhanceProcess)
            return false;

        m_matItemList.Add(info.Item_Inst);
        UpdateGui();

        return true;
    }

    public void RemoveItemInfo(NUpdateItemInfo info)
    {
        if (m_matItemList.Contains(info.Item_Inst))
            m_matItemList.Remove(info.Item_Inst);

        if(NPanelItemInvenGui.sm_Instance != null)
        {
            // Deselects the inventory panel's entry for the same guid, unless it is the very
            // widget that was passed in.
            NUpdateItemInfo matItemInfo = NPanelItemInvenGui.sm_Instance.FindItemInfo(info.Item_Inst.m_ItemGuid);

            if (matItemInfo != null && matItemInfo != info)
                matItemInfo.SetSelected(false);
        }

        UpdateGui();
    }

    public bool IsContainItem(NUpdateItemInfo itemInfo)
    {
        for(int i = 0; i<m_matItemList.Count; ++i)
        {
            // Compares by guid, not by reference, so a different widget for the same item counts
            // as contained.
            if(m_matItemList[i].m_ItemGuid == itemInfo.Item_Inst.m_ItemGuid)
            {
                return true;
            }
        }

        return false;
    }

    public void ClearItemInfo()
    {
        m_matItemList.Clear();
        UpdateGui();
    }

    public void UpdateItemEnhanceButton()
    {
        bool bEnabled = false;

        // Enabled once a base widget exists and at least one material is chosen.
        if(m_BaseItemInfo != null && m_matItemList.Count > 0)
        {
            bEnabled = true;
        }

        if(m_btnItemEnhance)
        {
            m_btnItemEnhance.isEnabled = bEnabled;
        }
    }

    public int GetNeedGold()
    {
        // Sums the same per-material points as GetTotalAddPoint, then prices them against the
        // selected item. The item lookup falls back from the inventory to the troop dictionary.
        int nPoint = 0;

        if (m_matItemList != null)
        {
            for (int i = 0; i < m_matItemList.Count; i++)
            {
                if (m_matItemList[i] == null)
                    continue;

                nPoint += (int)NItemData.EnhancePointFactorXamp(m_matItemList[i].GetItemGrade(), m_matItemList[i].GetEnhanceAmp());
            }
        }

        NItemInstance inst = null;
        if (NSession.sm_Session != null)
        {
            if (NItemInven.sm_Instance != null)
                inst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);

            if (inst == null && NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                inst = NCardTroopInven.sm_Instance.TroopDic.FindItemInst(NSession.sm_Session.m_SelectItemGuid);
        }


        return NDataManager.GetPriceItemEnhanceGold(inst, nPoint);
    }

    public void ResultOk()
    {
        InitGui(); // 최초생성된 GUI로 돌아와야 한다.
        UpdateGui();
    }

    public void OnStart_Direct()
    {
        // Without a cutscene, the result is shown at once.
        if(m_DirectCutscene == null)
        {
            OnEnd_Direct();
            return;
        }

        if (m_DirectObj != null)
            m_DirectObj.SetActive(true);

        if (m_HammerAni != null)
            m_HammerAni.Rewind();

        if (m_DirectCutscene)
        {
            // Stop and then Play restarts the cutscene, even if a previous run is still going.
            m_DirectCutscene.Stop();
            m_DirectCutscene.Play();

            if (NManagerBase.sm_BaseInstance != null)
                NManagerBase.sm_BaseInstance.IsScenePresentation = true;
        }

        // The end is timed by the cutscene's Duration through WaitForSeconds, not by a cutscene
        // callback.
        StartCoroutine(WaitDirect(m_DirectCutscene.Duration));
    }

    private IEnumerator WaitDirect(float fWait)
    {
        if (fWait > 0.0f)
            yield return new WaitForSeconds(fWait);

        OnEnd_Direct();
    }

    private void OnEnd_Direct()
    {
        if (m_DirectCutscene != null)
            m_DirectCutscene.Stop();

        if (m_DirectObj != null)
            m_DirectObj.SetActive(false);

        // Success means the level rose since the last enhance, for example from 3 to 4. Otherwise
        // the points were only applied.
        if(m_BaseEnhance < m_ToEnhance)
            NNotice.OpenNotice(NUtil.Localize("Label_Item_Enhance_Success"));
        else
            NNotice.OpenNotice(NUtil.Localize("Label_Item_Enhance_Apply"));

        if (NItemEnhanceManager.sm_Instance != null)
        {
            GameObject resultDlg = NItemEnhanceManager.sm_Instance.PushDialog("bundle/gui/itemenhance/NItemEnhanceResultDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);

            if(resultDlg != null)
            {
                NItemEnhanceResultDlg resultCmp = resultDlg.GetComponent<NItemEnhanceResultDlg>();

                resultCmp.InitItemEnhanceResult(m_BaseItemInfo.Item_Inst, m_BaseEnhance, m_ToEnhance);
            }
        }

        // The reached level becomes the base for the next enhance, and the time scale returns to 1
        // after any skip.
        m_BaseEnhance = m_ToEnhance;
        m_EnhanceProcess = false;

        NSession.TimeScale = 1.0f;
    }

    /// <summary>
    /// Each material adds EnhancePointFactorXamp of its grade and amplify, and null entries add
    /// nothing.
    /// </summary>
    public int GetTotalAddPoint()
    {
        int nPoint = 0;

        for (int i = 0; i < m_matItemList.Count; i++)
        {
            if (m_matItemList[i] == null)
                continue;

            nPoint += (int)NItemData.EnhancePointFactorXamp(m_matItemList[i].GetItemGrade(), m_matItemList[i].GetEnhanceAmp());
        }

        return nPoint;
    }

    private void UpdateEnhanceText(int current_point)
    {
        if(m_BaseItemInfo == null || m_BaseItemInfo.Item_Inst == null)
            return;

        // Works in points, where nOnePoint is one level's worth for the base grade: level = point
        // / nOnePoint and fill = (point % nOnePoint) / nOnePoint. Example: nOnePoint 100, origin
        // 250 and materials 180, if the max level leaves room. Origin fill is 0.5, add fill 0.8,
        // added levels 1, target level 4, and the after-percent is 230%.
        int origin_point = (int)m_BaseItemInfo.Item_Inst.EnhancePoint;


        int nOnePoint = (int)NItemData.EnhancePointFactor(m_BaseItemInfo.Item_Inst.GetItemGrade());
        int nMaxPoint = nOnePoint * NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL;

        // The stored point is capped at the max level's worth, and materials count only up to the
        // room left, so the target level cannot pass the maximum.
        if (origin_point > nMaxPoint)
            origin_point = nMaxPoint;

        int add_point = Mathf.Clamp(GetTotalAddPoint(), 0, nMaxPoint - origin_point);

        float origin_slider = (float)(origin_point % nOnePoint) / (float)nOnePoint;
        float add_slider = (float)(add_point % nOnePoint) / (float)nOnePoint;
        // Integer division yields whole levels before the float assignment, so 180 points at 100
        // per level count as 1.
        float add_level_slider = (add_point / nOnePoint);

        int nBaselevel = m_BaseItemInfo.Item_Inst.GetItemEnhance();
        int nTargetLevel = (origin_point + add_point) / nOnePoint;

        if (m_Enhance != null)
            m_Enhance.text = string.Format("+{0}", nBaselevel);

        if (m_EnhanceTo)
            m_EnhanceTo.text = string.Format("+{0}", nTargetLevel);

        if(m_EnhancePersent != null)
            m_EnhancePersent.text = string.Format("{0}%", Mathf.Round(Mathf.Clamp(origin_slider * 100.0f, 0.0f, 100.0f)));

        // The after-percent includes the whole levels the materials add, so it can pass 100%. It
        // is capped at 100 per max level.
        if(m_EnhanceAddPersent != null)
            m_EnhanceAddPersent.text = string.Format("{0}%", Mathf.Round(Mathf.Clamp((origin_slider + add_slider + add_level_slider) * 100.0f,
                0.0f,
                100.0f * (int)NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)));

        if (m_ItemEnchantPoint != null && m_BaseItemInfo.Item_Inst != null)
            m_ItemEnchantPoint.text = string.Format("{0}+[00FE00]{1}", origin_point, add_point);

        if (m_GoldPrice != null)
        {
            int nMaxPrice = GetNeedGold();

            m_GoldPrice.text = NUtil.GetMoneyString(nMaxPrice.ToString());
        }
    }

    /// <summary>
    /// True only while the cutscene reports playing, and false when none is assigned.
    /// </summary>
    public bool IsPresentCut()
    {
        if (m_DirectCutscene != null && m_DirectCutscene.IsPlaying == true)
            return true;

        return false;
    }

    public void OnClick_Skip()
    {
        // Speeds the presentation through the session time scale; OnEnd_Direct sets it back to 1.
        NSession.TimeScale = 4.0f;
    }

    public void UpdateCount()
    {
        if (m_lbSelectCount == null)
            return;

        // UpdateGui calls this, so the chosen-over-limit count refreshes on every material change.
        m_lbSelectCount.text = string.Format("{0}/{1}", m_matItemList.Count, NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_METERIAL_CNT);
    }

}
