/*
 * Fills one NGUI item slot from an owned item instance or from bare item data, and routes clicks
 * on it to the current screen. Assigning Item_Inst or Item_Data runs UpdateByItemInst, which
 * blanks every widget through InitItemInfo, takes mItemData from the instance when one is held,
 * then fills only the widgets wired in the inspector, including a reused option table.
 * OnClick_ItemDetail dispatches on the session's current stage to open an info dialog or to toggle
 * m_Selected while registering the slot with that stage's sell, enhance, compose, rune or trade
 * manager. InitPeriod, run at the end of each refresh, arms the countdown that LateUpdate keeps
 * current.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Attached to each item slot; the widget fields may be left unassigned, and the refresh and click
/// code checks them before use, so one class serves layouts that show only part of the information.
/// </summary>
public class NUpdateItemInfo : MonoBehaviour
{
    /// <summary>
    /// Chooses how GetItemName formats the name text; NameOnly has no case of its own and goes
    /// through the default branch, which can still append the count when m_bTextValue is set on a
    /// count item.
    /// </summary>
    public enum NamePrintType
    {
        NameOnly = 0,

        NameCount = 1,  // 이름 + 갯수
        Count = 2,      // 갯수만
        GradeName = 3,  // 하이라이트 + 등급이름 + 아이템이름

        NameCountMultiLine = 4, // 이름 + 갯수(줄바꿈)
    };

    /// <summary>
    /// Chooses what UpdateByItemInst writes into TxCount; Always has no case of its own and is
    /// handled by the switch's default branch, which prints the count with no condition.
    /// </summary>
    public enum CountPrintType
    {
        MoreOne = 0,    // 1개 이상
        Prefix = 1,     // 프리픽스 카운트
        Always = 2,     // 항상
    };

    /// <summary>
    /// Static definition of the shown item. While mItemInst is set, every UpdateByItemInst
    /// overwrites this with mItemInst.ItemData, so the instance decides the data whenever one is
    /// held.
    /// </summary>
    protected NItemData mItemData;
    /// <summary>
    /// Copy-specific state such as count, enhance, amplify, lock, equip card guid and expiry. When
    /// null the slot shows definition data only, and the instance-only widgets (lock, new badge,
    /// enchant, count, sell price) stay in the state InitItemInfo left them.
    /// </summary>
    protected NItemInstance mItemInst;

    /// <summary>
    /// Read only by OnClick_ItemLock, which picks the ring or necklace lock-level notice from it;
    /// it does not follow the item actually shown.
    /// </summary>
    public NItemType m_EquipType;

    //---------------------------------------------------------
    //장착여부
    public GameObject spEquip;

    //---------------------------------------------------------
    //아이템 아이콘 이미지
    public UISprite SpIcon;

    //---------------------------------------------------------
    //아이템 텍스트
    public NamePrintType m_NameType;

    /// <summary>
    /// Filled by UpdateByItemInst: material items on an object carrying NItemCombineObject but no
    /// NItemCombineListGui get colour-tagged grade and set names in front of the name; every other
    /// case takes GetItemName as formatted by m_NameType.
    /// </summary>
    public UILabel TxName;
    
    public UILabel TxLevel;
    public UILabel TxEnchant;
    public UILabel TxSummonName;

    /// <summary>
    /// Read only when TxCount is wired and an instance is held; see the count switch near the end
    /// of UpdateByItemInst.
    /// </summary>
    public CountPrintType m_CountType;

    public UILabel TxCount;
    /// <summary>
    /// Row of grade markers: UpdateByItemInst activates the first m_ItemGrade children and hides
    /// the rest, and hides the whole grid instead when TxGrad is wired, so the grade appears either
    /// as text or as markers.
    /// </summary>
    public UIGrid GrGrad;
    public UILabel TxGrad;             // 아이템 옵션명
    public UITable m_TableOption;      // 옵션리스트
    public UIScrollView m_ScrollViewOption; // 옵션리스트 - 스크롤뷰
    /// <summary>
    /// Template instantiated under m_TableOption only when no inactive child is left to reuse; it
    /// has to carry an NItemOptDescGui, or the row is added but left unfilled.
    /// </summary>
    public GameObject m_PrefabOption;  // 옵션프리팹.

    //--------------------------------------------------------
    // 장비 부위 아이콘 (하단 장비 아이템 정보에만)
    public UISprite SpEquipParts;

    //그룹용 select 이미지
    public GameObject m_objSelect;

    public UILabel m_TxJob;

    public UISprite m_spJobIcon;

    //아이템 스킬 설명 창
    public UILabel m_TxItemSkillDesc;

    public UILabel m_TxSellPrice;

    public UISprite SpItemLock;
    public UISprite m_SpItemUnLock;
    public GameObject SpNew;

    public UILabel m_ItemDesc;

    //강화증폭
    public GameObject m_objEnhanceAmp;
    public UILabel m_lbEnhanceAmp;

    /// <summary>
    /// Selection flag mirrored onto m_objSelect by SetSelected. InitItemInfo resets it to false, so
    /// each refresh through UpdateByItemInst drops any selection; callers that need the selection
    /// after a refresh must set it again afterwards.
    /// </summary>
    private bool m_Selected = false;

    //웰스 타입 임시 아이콘
    public bool m_UseWealthOverride;
    /// <summary>
    /// Index into NDataManager's string data map whose value is loaded as the atlas asset for
    /// currency icons in GetItemIconInfo; together with m_UseWealthOverride it decides where those
    /// icons come from.
    /// </summary>
    public int m_WealthAtalsIndex;

    //기간제 카드 덮개 이미지.
    public GameObject m_PeriodCover;
    public UILabel m_lbPeriodTime;
    /// <summary>
    /// Last remaining seconds seen by UpdatePriodTime; the label is reformatted only when the
    /// freshly read value differs from this, so a frame without change costs one comparison.
    /// </summary>
    protected double m_PeriodTime;
    /// <summary>
    /// True while a countdown is running; LateUpdate calls UpdatePriodTime only in that state.
    /// InitPeriod sets it only with an instance held whose remaining time is positive, and
    /// UpdatePriodTime clears it once days, hours, minutes and seconds are all zero.
    /// </summary>
    protected bool m_bPeriod;
    public bool m_isItmeSkillDesc = false;

    public UISprite m_spItemGrade;

    /// <summary>
    /// Setting this keeps any held instance, so when mItemInst is non-null the refresh replaces the
    /// assigned value with mItemInst.ItemData; clear Item_Inst first to show bare definition data.
    /// </summary>
    public NItemData Item_Data
    {
        get { return mItemData; }
        set
        {
            mItemData = value;
            UpdateByItemInst();
        }
    }

    /// <summary>
    /// Assigning null also drops mItemData, so the refresh returns right after blanking the slot; a
    /// non-null instance supplies its own ItemData during the refresh.
    /// </summary>
    public NItemInstance Item_Inst
    {
        get { return mItemInst; }
        set
        {
            mItemInst = value;
            if (value == null)
            {
                mItemData = null;
            }

            UpdateByItemInst();
        }
    }

    /// <summary>
    /// Prefixes the count in TxCount with x (5 becomes x5) for the default and MoreOne count types.
    /// </summary>
    public bool m_IsXmark = true;
    /// <summary>
    /// Text written as-is into TxCount when m_CountType is Prefix; set it before the refresh,
    /// because UpdateByItemInst reads it then.
    /// </summary>
    public string PrefixCount { get; set; }

    /// <summary>
    /// Cleared by ShowPeriodTime; while false, UpdatePriodTime keeps the countdown label hidden
    /// even though the text keeps updating.
    /// </summary>
    protected bool m_PeriodShow = true;
    private bool m_IsPostCheck;
    public GameObject m_objLock;
    /// <summary>
    /// Makes the default name branch of GetItemName append x and the count for count items held as
    /// an instance.
    /// </summary>
    public bool m_bTextValue;
    public GameObject m_spForum;

    /// <summary>
    /// When true, OnClick_ItemDetail hands this slot to NPostItemChoiceGui and skips every
    /// stage-specific action.
    /// </summary>
    public bool IsPostCheck { get { return m_IsPostCheck; } set { m_IsPostCheck = value; } }

    /// <summary>
    /// Resets the post flag on load; slots shown in the post choice screen get IsPostCheck set by
    /// their caller after creation.
    /// </summary>
    public void Awake()
    {
        m_IsPostCheck = false;
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Click throttle shared through NManagerBase: returns false while GlobalClickWaitTime is
    /// positive, otherwise claims the window by setting it to waitTime, or to 0.2 seconds when
    /// waitTime is zero or negative. With no manager instance it returns true and records nothing.
    /// </summary>
    protected bool GetClickAble(float waitTime = 0.0f)
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            if (NManagerBase.sm_BaseInstance.GlobalClickWaitTime > 0.0f)
                return false;

            if (waitTime > 0.0f)
                NManagerBase.sm_BaseInstance.GlobalClickWaitTime = waitTime;
            else
                NManagerBase.sm_BaseInstance.GlobalClickWaitTime = 0.2f;
        }

        return true;
    }

    /// <summary>
    /// The setter goes through SetSelected so m_objSelect stays in step with the flag; writing
    /// m_Selected directly skips that.
    /// </summary>
    public bool Selected
    {
        get
        {
            return m_Selected;
        }

        set
        {
            SetSelected(value);
        }
    }

    /// <summary>
    /// Drops both references without touching any widget, so the slot keeps showing the old item
    /// until something triggers UpdateByItemInst.
    /// </summary>
    public virtual void ClearItemInfo()
    {
        mItemData = null;
        mItemInst = null;
    }

    /// <summary>
    /// Puts every wired widget back to its empty state; UpdateByItemInst calls it first so nothing
    /// from a previous item survives when the new item lacks that piece of data.
    /// </summary>
    public void InitItemInfo()
    {
        m_Selected = false;

        if (SpIcon)
        {
            SpIcon.atlas = null;
            SpIcon.spriteName = string.Empty;
        }

        if (TxName)
            TxName.text = string.Empty;

        if (TxLevel)
            TxLevel.text = string.Empty;

        if (TxEnchant)
            TxEnchant.text = string.Empty;

        if (TxCount)
            TxCount.text = string.Empty;

        if (m_TxJob)
            m_TxJob.text = string.Empty;

        if (m_TxItemSkillDesc)
            m_TxItemSkillDesc.text = string.Empty;

        if (m_TxSellPrice)
            m_TxSellPrice.text = string.Empty;

        if (m_spJobIcon)
            m_spJobIcon.gameObject.SetActive(false);

        if (m_ItemDesc)
            m_ItemDesc.gameObject.SetActive(false);

        if (spEquip)
            spEquip.gameObject.SetActive(false);

        // Unlike the other markers the equip-part icon defaults to visible; UpdateByItemInst hides
        // it again when the instance is equipped on a card.
        if (SpEquipParts)
            SpEquipParts.gameObject.SetActive(true);

        if (m_objSelect)
            m_objSelect.SetActive(false);

        if (SpItemLock != null)
            SpItemLock.gameObject.SetActive(false);

        if (m_SpItemUnLock != null)
            m_SpItemUnLock.gameObject.SetActive(false);

        if (SpNew != null)
            SpNew.gameObject.SetActive(false);

        if (m_objEnhanceAmp)
            m_objEnhanceAmp.SetActive(false);

        // Hides each grade marker child; UpdateByItemInst turns the first m_ItemGrade of them back
        // on.
        if (GrGrad)
        {
            for (int i = 0; i < GrGrad.transform.childCount; i++)
            {
                GrGrad.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (TxGrad)
            TxGrad.text = string.Empty;

        // Deactivates every option row so the option pass can reuse them instead of instantiating
        // new ones.
        if (m_TableOption != null)
        {
            NGuiBase.UnActiveChild(m_TableOption.transform);
        }

        if (m_PeriodCover)
            m_PeriodCover.SetActive(false);

        if (m_lbPeriodTime)
            m_lbPeriodTime.gameObject.SetActive(false);

        if (m_objLock)
            m_objLock.SetActive(false);

        if (m_spForum)
            m_spForum.SetActive(false);
    }

    // 아이템의 강화나 증폭시 업데이트가 되지 않기에 강화증폭 완료시 해당 함수를 호출합니다
    public void ReflashItem()
    {
        UpdateByItemInst();
    }

    /// <summary>
    /// Coroutine wrapper that performs the whole refresh on its first step and then ends, for
    /// callers that need an IEnumerator.
    /// </summary>
    protected IEnumerator UpdateByItemInstCo()
    {
        UpdateByItemInst();
        yield break;
    }

    /// <summary>
    /// Core refresh. Order matters: InitItemInfo clears first, then mItemData is taken from the
    /// instance, then each wired widget is filled; with no data the method returns after the clear,
    /// leaving an empty slot. It ends with SetSelected, which applies the false selection left by
    /// InitItemInfo, and InitPeriod, which arms or disarms the countdown.
    /// </summary>
    protected virtual void UpdateByItemInst()
    {
        InitItemInfo();

        if (mItemInst != null)
            mItemData = mItemInst.ItemData;

        if (mItemData == null)
            return;

        if (SpIcon != null)
        {
            string name = string.Empty;
            UIAtlas atlas = null;

            GetItemIconInfo(out atlas, out name);
            SpIcon.atlas = atlas;
            SpIcon.spriteName = name;

            // A UIButton on the icon gets the same sprite as its normal sprite, so its state
            // transitions return to the icon of the current item.
            UIButton button = SpIcon.GetComponent<UIButton>();
            if (button)
                button.normalSprite = SpIcon.spriteName;
        }

        if (TxName)
        {
            NItemCombineListGui Invengui = GetComponent<NItemCombineListGui>();
            NItemCombineObject CombineItemIndex = GetComponent<NItemCombineObject>();
            if (Invengui == null && CombineItemIndex != null && mItemData.m_ItemType == NItemType.Material)
            {
                Color color = mItemData.GetItemGradeColor();
                string hexColor = NUtil.ToRGBHex(color);
                // With a set id the label reads the grade name in grade colour, then the set name
                // in parentheses in set colour, then the item name in white ([FFFFFF]); without
                // one only the grade name precedes the name.
                if (mItemData.m_SetId > 0)
                {
                    string hexSetColor = NUtil.ToRGBHex(mItemData.GetItemSetColor());
                    TxName.text = string.Format("[{0}]{1}[{2}]({3})[FFFFFF]{4}", hexColor, mItemData.GetItemGradeNameNS(), hexSetColor, mItemData.GetItemSetNameNS(), GetItemName());
                }

                else
                {
                    TxName.text = string.Format("[{0}]{1} [FFFFFF]{2}", hexColor, mItemData.GetItemGradeNameNS(), GetItemName());
                }
            }
            else
            {
                TxName.text = GetItemName();
            }
        }

        if (m_TxJob)
            m_TxJob.text = NItemData.JobTypeToStr(mItemData.m_JobType);

        // Sell price is shown only for owned instances, though the value itself comes from the
        // definition's GetSellPrice.
        if (m_TxSellPrice != null && mItemInst != null)
        {
            int sellPrice = mItemData.GetSellPrice();
            m_TxSellPrice.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(sellPrice));
        }

        // The sprite name is the job enum name plus Small, so a job value X needs a sprite named
        // XSmall in the atlas; NJobType.None leaves the icon hidden.
        if (m_spJobIcon && mItemData.m_JobType != NJobType.None)
        {
            m_spJobIcon.gameObject.SetActive(true);
            m_spJobIcon.spriteName = string.Format("{0}Small", mItemData.m_JobType);
        }

        // A non-empty m_EquipCardGuid marks the instance as equipped on a card; the same test
        // hides SpEquipParts just below.
        if (spEquip && mItemInst != null && string.IsNullOrEmpty(mItemInst.m_EquipCardGuid) == false)
        {
            spEquip.gameObject.SetActive(true);
        }

        if (SpEquipParts && mItemInst != null && string.IsNullOrEmpty(mItemInst.m_EquipCardGuid) == false)
        {
            SpEquipParts.gameObject.SetActive(false);
        }

        // Grade text uses the same colour-tag layout as the material name above, without the item
        // name at the end.
        if (TxGrad != null && mItemData != null)
        {
            Color color = mItemData.GetItemGradeColor();
            string hexColor = NUtil.ToRGBHex(color);
            if (mItemData.m_SetId > 0)
            {
                string hexSetColor = NUtil.ToRGBHex(mItemData.GetItemSetColor());
                TxGrad.text = string.Format("[{0}]{1}[{2}]({3})[FFFFFF]", hexColor, mItemData.GetItemGradeNameNS(), hexSetColor, mItemData.GetItemSetNameNS());
            }

            else
            {
                TxGrad.text = string.Format("[{0}]{1}[FFFFFF]", hexColor, mItemData.GetItemGradeNameNS());
            }

            if (GrGrad != null)
            {
                GrGrad.gameObject.SetActive(false);
            }
        }
        else if (GrGrad != null)
        {
            // Worked example: m_ItemGrade 3 with five child markers activates children 0, 1 and 2
            // and hides 3 and 4, then the grid is repositioned.
            int grade = mItemData.m_ItemGrade;

            for (int i = 0; i < GrGrad.transform.childCount; i++)
            {
                bool isContain = false;

                if (i < grade)
                    isContain = true;
                

                GrGrad.transform.GetChild(i).gameObject.SetActive(isContain);
            }

            GrGrad.Reposition();
        }

        if(m_spItemGrade)
        {
            m_spItemGrade.spriteName = mItemData.GetItemGrade(mItemData.m_ItemGrade, mItemData.m_ItemType);
        }


        //아이템 idx 가 없다면 패스~
        if (mItemInst != null)
        {
            //락시스템
            if (SpItemLock != null)
                SpItemLock.gameObject.SetActive(mItemInst.IsLock);

            if (m_SpItemUnLock != null)
                m_SpItemUnLock.gameObject.SetActive(!mItemInst.IsLock);
        }

        //New
        if (SpNew != null && mItemInst != null)
        {
            if (mItemInst.newItem)
            {
                SpNew.gameObject.SetActive(true);
            }
            else
            {
                SpNew.gameObject.SetActive(false);
            }
        }

        if (TxEnchant != null && mItemInst != null)
        {
            // Devil crystals show a level that starts at 1: enhance 3 gives Lv 4, enhance 0 gives
            // Lv 1.
            if (mItemInst.GetItemType() == NItemType.DevilCrystal)
            {
                int level = 1;
                if (mItemInst.GetItemEnhance() > 0)
                {
                    TxEnchant.text = "Lv " + string.Format("{0}", level + mItemInst.GetItemEnhance());
                }
                else
                {
                    TxEnchant.text = "Lv " + string.Format("{0}", level);
                }
            }
            else
            {
                // Amplify wins over enhance: with amplify 2 and enhance 5 the label shows the
                // localized purple colour prefix followed by +2; only with no amplify does a
                // positive enhance show, in light green.
                if (mItemInst.GetItemAmplify() > 0)
                {
                    TxEnchant.text = string.Format("{0}+{1}", NUtil.Localize("Color_Purple").ToString(), mItemInst.GetItemAmplify());
                }
                else if (mItemInst.GetItemEnhance() > 0)
                {
                    TxEnchant.text = string.Format("{0}+{1}", NUtil.Localize("Color_LightGreen").ToString(), mItemInst.GetItemEnhance());
                }
                else
                {
                    TxEnchant.text = string.Empty;
                }
            }
        }

        // The enhance-amp badge appears only while NItemEnhanceManager exists and only for a
        // multiplier above 1.0, formatted through the Format_EnhanceAMP string.
        if (NItemEnhanceManager.sm_Instance != null && m_objEnhanceAmp != null && Item_Data != null && Item_Data.m_EnhanceAmp > 1.0f)
        {
            m_objEnhanceAmp.SetActive(true);

            if (m_lbEnhanceAmp != null)
            {
                m_lbEnhanceAmp.text = string.Format(NUtil.Localize("Format_EnhanceAMP"), Item_Data.m_EnhanceAmp);
            }
        }

        // For devil crystals with skill data the text is the skill description at level 1 plus the
        // instance's enhance, as in the enchant label; materials, enhance materials and the two
        // box lotteries show their description instead. Any other type keeps the empty text from
        // InitItemInfo, so the length check below hides the label.
        if (m_TxItemSkillDesc != null && mItemData != null)
        {
            bool isAct = true;

            if (mItemData.IsDevilCrystal)
            {
                if (mItemData.m_SkillData != null)
                {
                    m_TxItemSkillDesc.gameObject.SetActive(true);

                    int nLevel = 1;
                    if (mItemInst != null)
                        nLevel += mItemInst.GetItemEnhance();

                    m_TxItemSkillDesc.text = mItemData.m_SkillData.GetSkillDesc(null, nLevel);
                }
            }
            else if (mItemData.IsMaterial() || mItemData.IsEnhanceMaterial ||
                mItemData.m_ItemType == NItemType.DBoxLottery || mItemData.m_ItemType == NItemType.HBoxLottery)
            {
                m_TxItemSkillDesc.text = mItemData.GetItemDescNS();
            }

            if (m_TxItemSkillDesc.text.Length == 0)
                isAct = false;

            m_TxItemSkillDesc.gameObject.SetActive(isAct);
        }



        // Option list. Rows are taken from inactive children and only instantiated from the prefab
        // when none remain, so a reused table grows to the largest count needed. Sections run in
        // this order: base buffs, instance buffs, item skill, set bonuses, each taking the next
        // free row.
        if (m_TableOption != null && m_PrefabOption != null && !mItemData.IsHideBuff)
        {
            //이름이 고정된 오브젝트는 카드 착용시나 강화시 이름 변경하여준다

            NGuiBase.UnActiveChild(m_TableOption.transform);

            // Shared arguments for the option rows; randomAmp keeps whatever the buff sections
            // last set and is passed on to the set bonus rows.
            float randomAmp = 1.0f;
            int nEnhance = 0;
            int amplify = 0;
            int nAct = 1;

            //---------------------------------
            //아이템 기본 버프
            if (mItemData.m_BuffList != null)
            {
                // Base buffs scale by the instance's random amp and enhance with amplify forced to
                // 0; a bare definition uses 1.0 and 0.
                if (mItemInst != null)
                {
                    randomAmp = mItemInst.GetRandAmp();
                    nEnhance = mItemInst.GetItemEnhance();
                    amplify = 0;
                }
                else
                {
                    randomAmp = 1.0f;
                    nEnhance = 0;
                    amplify = 0;
                }

                foreach (NBuffData buffData in mItemData.m_BuffList)
                {
                    if (buffData == null)
                        continue;

                    GameObject objChild = NGuiBase.GetUnActiveChild(m_TableOption.transform);
                    if (objChild == null)
                    {
                        objChild = NGuiBase.AddChild(m_TableOption.gameObject, m_PrefabOption, false);
                    }

                    if (objChild != null)
                    {
                        NItemOptDescGui comp = objChild.GetComponent<NItemOptDescGui>();

                        if (comp != null)
                        {
                            // Each row is filled by a coroutine started on this slot, so it can
                            // run across frames and stops if this object is deactivated or
                            // destroyed; the last int argument is 0 for base buffs and 1 for
                            // instance buffs.
                            StartCoroutine(comp.UpdateItemOptDescGuiCo(buffData, randomAmp, nEnhance, amplify, nAct, 0));
                        }
                    }
                }
            }
            //---------------------------------
            //아이템 증폭 옵션

            if (mItemInst != null && mItemInst.BaseInfo != null)
            {
                if (mItemInst.BaseInfo.buffs != null)
                {
                    if (mItemInst != null)
                    {
                        randomAmp = mItemInst.GetRandAmp();
                        nEnhance = 0;
                        amplify = mItemInst.GetItemAmplify();
                    }
                    else
                    {
                        randomAmp = 1.0f;
                        nEnhance = 0;
                        amplify = 0;
                    }

                    // Instance buffs are stored as indexes and resolved through
                    // NDataManager.FindBuffData; they pass amplify and no enhance, the reverse of
                    // the base buffs, and null entries are skipped without taking a row.
                    for (int i = 0; i < mItemInst.BaseInfo.buffs.Count; i++)
                    {
                        if (mItemInst.BaseInfo.buffs[i] == null)
                            continue;

                        GameObject objChild = NGuiBase.GetUnActiveChild(m_TableOption.transform);
                        if (objChild == null)
                        {
                            objChild = NGuiBase.AddChild(m_TableOption.gameObject, m_PrefabOption, false);
                        }

                        if (objChild != null)
                        {
                            NItemOptDescGui comp = objChild.GetComponent<NItemOptDescGui>();
                            if (comp != null)
                            {
                                NBuffData buffData = NDataManager.sm_Instance.FindBuffData((int)mItemInst.BaseInfo.buffs[i].buffIdx);
                                StartCoroutine(comp.UpdateItemOptDescGuiCo(buffData, randomAmp, nEnhance, amplify, nAct, 1));
                            }
                        }
                    }
                }
            }

            //---------------------------------
            //아이템 스킬
            if (mItemData.m_SkillData != null && mItemData.m_ItemType != NItemType.DevilCrystal)
            {
                GameObject objChild = NGuiBase.GetUnActiveChild(m_TableOption.transform);
                if (objChild == null)
                {
                    objChild = NGuiBase.AddChild(m_TableOption.gameObject, m_PrefabOption, false);
                }

                if (objChild != null)
                {
                    // The skill row is written directly rather than through a coroutine, in white,
                    // at level 1 plus enhance; devil crystals are left out of this section since
                    // their skill text goes to m_TxItemSkillDesc.
                    int nLevel = 1;
                    if (mItemInst != null)
                        nLevel += mItemInst.GetItemEnhance();

                    NItemOptDescGui comp = objChild.GetComponent<NItemOptDescGui>();
                    if (comp != null && comp.m_txItemOptDesc != null)
                    {
                        comp.m_txItemOptDesc.text = mItemData.m_SkillData.GetSkillDesc(null, nLevel);
                        comp.m_txItemOptDesc.color = Color.white;
                    }
                }
            }

            //---------------------------------
            //세트아이템 정보
            if (mItemData.m_SetId > 0 && NDataManager.sm_Instance != null)
            {
                // itemSetCount counts pieces of this set equipped on the card that wears this
                // instance; unequipped instances and bare definitions leave it at 0, so no bonus
                // is lit.
                int itemSetCount = 0;
                if (mItemInst != null && string.IsNullOrEmpty(mItemInst.m_EquipCardGuid) == false)
                {
                    NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(mItemInst.m_EquipCardGuid);
                    if (cardInst != null)
                        itemSetCount = cardInst.GetEquipSetItemCount(mItemData.m_SetId);
                }

                NItemSetData itemSet = NDataManager.sm_Instance.FindItemSetData(mItemData.m_SetId);
                if (itemSet != null && itemSet.BuffList != null)
                {
                    List<NBuffData> itemSetBuffList = itemSet.BuffList;
                    for (int i = 0; i < itemSetBuffList.Count; ++i)
                    {
                        NBuffData buffData = itemSetBuffList[i];
                        if (buffData == null)
                            continue;

                        bool isActive = false;
                        // Bonus i is lit only when itemSetCount exceeds i + 1. With 3 pieces
                        // equipped: i = 0 gives 3 - 1 = 2 > 0, lit; i = 1 gives 1 > 0, lit; i = 2
                        // gives 0, not lit.
                        if (itemSetCount - (i + 1) > 0)
                            isActive = true;

                        GameObject objChild = NGuiBase.GetUnActiveChild(m_TableOption.transform);
                        if (objChild == null)
                        {
                            objChild = NGuiBase.AddChild(m_TableOption.gameObject, m_PrefabOption, false);
                        }

                        if (objChild != null)
                        {
                            NItemOptDescGui comp = objChild.GetComponent<NItemOptDescGui>();
                            if (comp != null)
                                StartCoroutine(comp.UpdateItemSetOptDescGuiCo(buffData, randomAmp, 0, 0, i, isActive));
                        }
                    }
                }
            }

            // Reposition runs once after all rows are activated, and the scroll view is reset to
            // its start so a long list from an earlier item does not leave the view scrolled.
            m_TableOption.Reposition();

            if (m_ScrollViewOption != null)
            {
                m_ScrollViewOption.ResetPosition();
            }
        }

        // The free-text description is shown for everything except devil crystals and equipment;
        // InitItemInfo hid it, so those keep it hidden.
        if (m_ItemDesc != null)
        {
            //conract pet equip제외
            if (!mItemData.IsDevilCrystal && !mItemData.IsEquipmentItem())
            {
                m_ItemDesc.gameObject.SetActive(true);
                m_ItemDesc.text = mItemData.GetItemDescNS();
            }
        }

        //텍스트인 경우
        if (TxCount && mItemInst != null)
        {
            string countString = string.Empty;

            // With count 1 on a count item: the default branch prints x1, MoreOne prints nothing
            // because it needs a count above 1, Prefix prints PrefixCount whatever the count is.
            switch(m_CountType)
            {
                default :
                    countString = m_IsXmark ? string.Format("x{0}", mItemInst.m_ItemCount) : mItemInst.m_ItemCount.ToString();
                    break;
                case CountPrintType.MoreOne :
                    if(mItemInst.IsCountItem() && mItemInst.m_ItemCount > 1)
                    {
                        countString = m_IsXmark ? string.Format("x{0}", mItemInst.m_ItemCount) : mItemInst.m_ItemCount.ToString();
                    }
                    break;
                case CountPrintType.Prefix :
                    countString = PrefixCount;
                    break;
            }

            TxCount.text = countString;
        }

        // Lottery and box tickets held as count items get a two-line label of GetItemName and the
        // count, and a count below 1 empties it; GetItemName may already include a count depending
        // on m_NameType.
        if (TxSummonName)
        {
            if (mItemInst != null && mItemInst.IsCountItem())
            {
                if (mItemInst.GetItemType() == NItemType.HighCardLottery ||
                    mItemInst.GetItemType() == NItemType.HighItemLottery ||
                    mItemInst.GetItemType() == NItemType.NorCardLottery ||
                    mItemInst.GetItemType() == NItemType.NorItemLottery ||
                    mItemInst.GetItemType() == NItemType.CardLottery11 ||
                    mItemInst.GetItemType() == NItemType.ItemLottery11 ||
                    mItemInst.GetItemType() == NItemType.ChoiceItemLottery ||
                    mItemInst.GetItemType() == NItemType.ChoiceCardLottery ||
                    mItemInst.GetItemType() == NItemType.PeriodChoiceCardLottery ||
                    mItemInst.GetItemType() == NItemType.AttendChoiceCardLottery ||
                    mItemInst.GetItemType() == NItemType.PeriodChoiceItemLottery ||
                    mItemInst.GetItemType() == NItemType.PeriodCardLottery ||
                    mItemInst.GetItemType() == NItemType.PeriodItemLottery ||
                    mItemInst.GetItemType() == NItemType.HBoxLottery ||
                    mItemInst.GetItemType() == NItemType.DBoxLottery)
                {
                    //sprite
                    if (mItemInst.m_ItemCount >= 1)
                        TxSummonName.text = string.Format("{0}\nx{1}", GetItemName(), mItemInst.m_ItemCount);
                    else
                        TxSummonName.text = string.Empty;
                }
            }
        }

        if (m_spForum)
            m_spForum.SetActive(true);

        // Re-applies the selection flag that InitItemInfo reset to false, so the select highlight
        // is off after every refresh.
        SetSelected(m_Selected);

        //기간제 카드 or 아이템.
        InitPeriod();

    }

    /// <summary>
    /// Stores the flag and mirrors it onto m_objSelect; unlike PlaySelectSound it makes no sound,
    /// which is why the refresh path uses it.
    /// </summary>
    public void SetSelected(bool selected)
    {
        m_Selected = selected;
        if (m_objSelect != null)
        {
            if (m_Selected)
            {
                m_objSelect.SetActive(true);
            }
            else
            {
                m_objSelect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Plays the same switch sound on select and on deselect and re-applies the highlight; does
    /// nothing at all when m_objSelect is not wired.
    /// </summary>
    void PlaySelectSound()
    {
        if (m_objSelect != null)
        {
            if (m_Selected)
            {
                //아이템 선택 사운드 출력
                NAudioManager.sm_Instance.Play("bundle/sound/ui/ui_Power Dril Switch Button 5.wav", Vector3.zero, name, 1.0f);

                m_objSelect.SetActive(true);
            }
            else
            {
                //아이템 선택 사운드 출력
                NAudioManager.sm_Instance.Play("bundle/sound/ui/ui_Power Dril Switch Button 5.wav", Vector3.zero, name, 1.0f);

                m_objSelect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Click entry point. Returns when the slot is empty, closes any open NItemEquipGui, diverts to
    /// the post choice screen when IsPostCheck is set, notifies the shop package screen if present,
    /// then dispatches on the session's current stage. Stages without a case get only those common
    /// steps.
    /// </summary>
    public void OnClick_ItemDetail()
    {
        //아이템 정보 출력 or 장착처리~
        if(mItemInst == null && mItemData == null)
            return;

        if (NItemEquipGui.sm_Instance != null)
            NItemEquipGui.sm_Instance.OnClick_Close();

        //편지에서 왔다
        if(m_IsPostCheck)
        {
            if (NPostItemChoiceGui.sm_Instance != null)
                NPostItemChoiceGui.sm_Instance.SetSelectItem(this);
            return;
        }

        if (NShopPackageInven.sm_Instance)
            NShopPackageInven.sm_Instance.Show_CRM_Touch_Item(mItemInst, mItemData);

        if (NSession.sm_Session != null)
        {
            switch (NSession.sm_Session.CurrentStage)
            {
                case NSceneStage.SceneStage_GuildDeck:
                case NSceneStage.SceneStage_Hero:
                case NSceneStage.SceneStage_RoadTrialDeck:
                case NSceneStage.SceneStage_SurvivalDeck:
                case NSceneStage.SceneStage_ChallengeDeck:
                case NSceneStage.SceneStage_DevilCrystal:
                case NSceneStage.SceneStage_InfinityDeck:
                case NSceneStage.SceneStage_RaidDeck:
                    // Deck-type stages: with the recommendation dialog open, a definition-only
                    // info dialog is pushed unless an item info panel already exists; otherwise an
                    // unequipped instance whose type is already equipped on the selected card
                    // opens the comparison dialog, and anything else opens the regular info dialog
                    // after closing any open info panel.
                    if (NRecommandItemDlg.sm_Instance != null)
                    {
                        if (NPanelItemInfoBaseGui.sm_Instance == null)
                        {
                            GameObject objItemInfoSimple = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/pfSimpleItemInfoDlgInBooks.prefab", GameLoad.CachingType.Mortality_LoadStep);
                            if (objItemInfoSimple != null)
                            {
                                NPanelItemInfoDlgGui comp = objItemInfoSimple.GetComponent<NPanelItemInfoDlgGui>();
                                StartCoroutine(comp.UpdateItemDataCo(mItemData));
                            }
                        }
                    }
                    else
                    {
                        bool isEquiped = false;
                        if(mItemInst != null && string.IsNullOrEmpty(mItemInst.m_EquipCardGuid) == true &&
                            NItemInven.sm_Instance != null && NSession.sm_Session != null)
                        {
                            //같은 부위에 장착중인 아이템이 있다면 비교
                            NItemInstance equipItem = NItemInven.sm_Instance.FindItemByEquipType(NSession.sm_Session.SelectCardGuid, mItemInst.GetItemType());
                            isEquiped = equipItem != null;
                        }

                        if (NPanelItemInfoBaseGui.sm_Instance)
                            NPanelItemInfoBaseGui.sm_Instance.OnNotify_Close();

                        if (NManagerBase.sm_BaseInstance != null)
                        {
                            if (isEquiped == true)
                            {
                                GameObject objItemInfo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NCompareItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                                if (objItemInfo != null)
                                {
                                    NPanelItemInfoComparisonDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoComparisonDlgGui>();
                                    if (comp != null)
                                        comp.UpdateGui(mItemInst);
                                }
                            }
                            else
                            {
                                GameObject objItemInfo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                                NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                                if (comp != null)
                                    comp.StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                            }
                        }
                    }
                    break;
                case NSceneStage.SceneStage_SkillEnhance: break;
                case NSceneStage.SceneStage_Item:
                    // Item stage in sell or decomposition mode: each click toggles this slot in or
                    // out of the active list. Locked items, and items equipped on a card, are
                    // refused with a notice before any state changes.
                    if (NItemSellInfoGui.sm_Instance != null || NItemDecompositionGui.sm_Instance != null)
                    {
                        if (mItemInst.IsLock == true)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemSell_0001"), null);
                            return;
                        }

                        if (NItemSellInfoGui.sm_Instance != null && string.IsNullOrEmpty(mItemInst.m_EquipCardGuid) == false)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Cant_SellEquipItem"), null);
                            return;
                        }

                        if (NItemDecompositionGui.sm_Instance != null && string.IsNullOrEmpty(mItemInst.m_EquipCardGuid) == false)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Cant_SellDecompositionItem"), null);
                            return;
                        }

                        // Deselecting removes the slot from whichever list is active. Selecting an
                        // enhanced item asks first and leaves the selection to RegistItem, and a
                        // failed add breaks out before the flag, highlight or sound change.
                        if (m_Selected == true)
                        {
                            if (NItemSellInfoGui.sm_Instance != null)
                                NItemSellInfoGui.sm_Instance.RemoveSellItemInfo(this);
                            else if (NItemDecompositionGui.sm_Instance != null)
                                NItemDecompositionGui.sm_Instance.RemoveDecompositionItemInfo(this);
                            m_Selected = false;
                        }
                        else
                        {
                            //강화가 되어있다면 물어본다
                            if (mItemInst.GetItemEnhance() > 0)
                            {
                                string sMessage = NUtil.Localize("Message_Item_Enhance_Sell");
                                if (NItemDecompositionGui.sm_Instance != null)
                                    sMessage = NUtil.Localize("Message_Item_Enhance_Decomposition");

                                // The confirm callback is named by the string RegistItem, so that
                                // method's name must stay in step with this argument.
                                NMessageBoxYesNo.OpenMessageBoxYesNo(sMessage, new NEventDelegate(this, "RegistItem"), null);
                                break;
                            }
                            else
                            {
                                if (NItemSellInfoGui.sm_Instance != null && NItemSellInfoGui.sm_Instance.AddSellItemInfo(this) == false)
                                    break;
                                if (NItemDecompositionGui.sm_Instance != null && NItemDecompositionGui.sm_Instance.AddDecompositionItemInfo(this) == false)
                                    break;
                            }

                            m_Selected = true;
                        }

                        SetSelected(m_Selected);

                        //선택음
                        PlaySelectSound();
                    }
                    else
                    {
                        // Outside sell and decomposition mode a click opens the info dialog for
                        // the instance, unless an item info panel is already open, and clears the
                        // equip selection list of NPanelItemViewGui.
                        if (NPanelItemInfoBaseGui.sm_Instance != null)
                            break;

                        GameObject objItemInfo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                        NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                        StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));

                        if (NPanelItemViewGui.sm_Instance != null)
                            NPanelItemViewGui.sm_Instance.ClearPanelEquipSelectGuiList();
                    }
                    break;
                case NSceneStage.SceneStage_Rune:
                    // Rune stage: a click on an item already registered as a material removes it;
                    // otherwise the action depends on the tab selected in the rune root.
                    if(NRuneManager.sm_Instance != null)
                    {
                        bool runeExist = NRuneManager.sm_Instance.ExistMatItem(mItemInst) == true;
                        
                        if(runeExist == true)
                        {
                            NRuneManager.sm_Instance.RemoveMatItem(mItemInst);
                        }
                        else if (NSceneRuneRootGui.sm_Instance != null)
                        {
                            switch(NSceneRuneRootGui.sm_Instance.GetSelectToggle())
                            {
                                case (int)NSceneRuneRootGui.seTapSelect.RUNE_INFO:
                                    GameObject objItemInfo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                                    if (objItemInfo != null)
                                    {
                                        NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                                        if(comp != null)
                                            StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                                    }
                                    break;
                                case (int)NSceneRuneRootGui.seTapSelect.RUNE_ENCHANT:
                                    // The enchant tab takes at most five materials, each of grade
                                    // 5 or lower and accepted by IsAddAble; each refusal opens its
                                    // own notice.
                                    if (NRuneManager.sm_Instance.GetMaterialItemCount() < 5)
                                    {
                                        if(mItemInst.ItemData != null && mItemInst.ItemData.m_ItemGrade <= 5)
                                        {
                                            if (NRuneManager.sm_Instance.IsAddAble(mItemInst) == true)
                                            {
                                                NRuneManager.sm_Instance.AddMatItem(mItemInst);
                                            }
                                            else
                                            {
                                                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("같은등급만선택가능"), null);
                                            }
                                        }
                                        else
                                        {
                                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("5성이하만선택가능"), null);
                                        }
                                    }
                                    else
                                    {
                                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_NoMoreSelected"), null);
                                    }
                                    
                                    break;
                                case (int)NSceneRuneRootGui.seTapSelect.RUNE_EVOLUTE:
                                    // The evolute tab holds one material: an empty list takes this
                                    // item, and a click while one is held clears the list instead
                                    // of swapping.
                                    if (NRuneManager.sm_Instance.GetMaterialItemCount() < 1)
                                    {
                                        NRuneManager.sm_Instance.AddMatItem(mItemInst);
                                    }
                                    else
                                    {
                                        NRuneManager.sm_Instance.ClearMatItem();
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                case NSceneStage.SceneStage_HeroItem:
                    if (NHeroItemManager.sm_Instance != null)
                    {
                        GameObject objItemInfo = NHeroItemManager.sm_Instance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                        NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                        StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                    }
                    break;
                case NSceneStage.SceneStage_Detail:
                    if (NSession.sm_Session != null)
                    {
                        if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit ||
                            NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildWatch)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_GuildTroop_0002"), null);
                            return;
                        }
                    }

                    if (NRecommandItemDlg.sm_Instance != null)
                    {
                        if (NPanelItemInfoBaseGui.sm_Instance == null)
                        {
                            GameObject objItemInfoSimple = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/pfSimpleItemInfoDlgInBooks.prefab", GameLoad.CachingType.Mortality_LoadStep);
                            if (objItemInfoSimple != null)
                            {
                                NPanelItemInfoDlgGui comp = objItemInfoSimple.GetComponent<NPanelItemInfoDlgGui>();
                                StartCoroutine(comp.UpdateItemDataCo(mItemData));
                            }
                        }
                    }
                    else
                    {
                        if (mItemInst == null)
                        {
                            if (NSceneDetailRootGui.sm_Instance != null)
                                NSceneDetailRootGui.sm_Instance.OnToggle_DetailMode();
                        }
                        else if (NManagerBase.sm_BaseInstance != null)
                        {
                            GameObject objItemInfo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                            NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                            StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                        }
                    }
                    break;
                case NSceneStage.SceneStage_BooksDetail:
                    if (NRecommandItemDlg.sm_Instance != null)
                    {
                        if (NPanelItemInfoBaseGui.sm_Instance == null)
                        {
                            GameObject objItemInfoSimple = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/pfSimpleItemInfoDlgInBooks.prefab", GameLoad.CachingType.Mortality_LoadStep);
                            if (objItemInfoSimple != null)
                            {
                                NPanelItemInfoDlgGui comp = objItemInfoSimple.GetComponent<NPanelItemInfoDlgGui>();
                                StartCoroutine(comp.UpdateItemDataCo(mItemData));
                            }
                        }
                    }
                    break;
                case NSceneStage.SceneStage_VisitHero:
                case NSceneStage.SceneStage_HeroDetail:
                    GameObject objFriendItemInfo = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelFriendItemInfoDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
                    if(objFriendItemInfo != null)
                    {
                        NPanelItemInfoDlgGui comp = objFriendItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                        StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                    }
                    break;
                case NSceneStage.SceneStage_ItemCombine:
                    if (NItemCombineManager.sm_Instance != null)
                    {
                        GameObject objItemInfo = NItemCombineManager.sm_Instance.PushDialog("bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                        NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();

                        if (mItemInst != null)
                            StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                        else
                            StartCoroutine(comp.UpdateItemDataCo(mItemData));
                    }
                    break;
                case NSceneStage.SceneStage_ItemEnhance:
                    // Enhance stage: period, locked and equipped items are refused with a notice
                    // and never change selection.
                    if(mItemInst != null)
                    {
                        if (mItemInst.GetPeriodCheck())
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_TimeLimit_Item_Select_Err"), null);
                            break;
                        }

                        if (mItemInst.IsLock == true)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemSell_0001"), null);
                            break;
                        }

                        if (string.IsNullOrEmpty(mItemInst.m_EquipCardGuid) == false)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Cant_SellEquipItem"), null);
                            break;
                        }


                        //강화or증폭의 재료로 선택중인 아이템일경우에는 무시 ㄱㄱ + // 강화 완료상태에서는 무시 ㄱㄱ
                        if (NSceneItemEnhanceRootGui.sm_Instance.IsContainItem(this) == false && m_Selected == false && (mItemInst.GetItemEnhance() > 0))
                        {
                            // An enhanced item that is neither registered nor selected asks first;
                            // on confirm SetEnhanceRegistItem does the toggle and registration
                            // that the code below would otherwise do.
                            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Label_Item_EnhanceItem_Use"), new NEventDelegate(SetEnhanceRegistItem), null);
                            break;
                        }
                    }

                    //강화 완료 상태 : 강화 insheet 닫힘, 메시지 없기 때문에 selected를 해제해야한다
                    m_Selected = !m_Selected;
                    // Other items toggle at once, with highlight and sound updated before the
                    // enhance root is told.
                    SetSelected(m_Selected);

                    //선택음
                    PlaySelectSound();

                    // A newly selected item that the enhance root already holds is removed rather
                    // than added. A refused add reverts flag, highlight and sound, and shows an
                    // error only when no enhance is in progress.
                    if (m_Selected == true)
                    {
                        if (NSceneItemEnhanceRootGui.sm_Instance.IsContainItem(this) == true)
                        {
                            NSceneItemEnhanceRootGui.sm_Instance.RemoveItemInfo(this);
                        }
                        else if (NSceneItemEnhanceRootGui.sm_Instance.AddItemInfo(this) == false)
                        {
                            if (NSceneItemEnhanceRootGui.sm_Instance.m_EnhanceProcess == false)
                                NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellSelectErr_Name"), NUtil.Localize("Message_Hero_SellSelectErr"), null);

                            m_Selected = false;
                            SetSelected(m_Selected);

                            PlaySelectSound();

                            break;
                        }
                    }
                    else
                    {
                        NSceneItemEnhanceRootGui.sm_Instance.RemoveItemInfo(this);
                    }

                    break;
                case NSceneStage.SceneStage_Shop:
                    if (NShopManager.sm_Instance != null)
                    {
                        GameObject objItemInfo = NShopManager.sm_Instance.PushDialog("bundle/gui/item/NPanelSimpleItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                        NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();
                        StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                    }
                    break;
                case NSceneStage.SceneStage_GameView:
                case NSceneStage.SceneStage_Game:
                    if (NGameManager.sm_GameManager != null)
                    {
                        GameObject objItemInfo = NGameManager.sm_GameManager.PushDialog("bundle/gui/item/NPanelSimpleItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                        NPanelItemInfoDlgGui comp = objItemInfo.GetComponent<NPanelItemInfoDlgGui>();

                        if (mItemInst != null)
                            StartCoroutine(comp.UpdatePanelItemInfoDlgCo(mItemInst));
                        else
                            StartCoroutine(comp.UpdateItemDataCo(mItemData));
                    }
                    break;
                case NSceneStage.SceneStage_SpecialCompose:
                    // Period instances open the unlock popup through PeriodCheckDlg and the click
                    // ends there.
                    if (Item_Inst != null && PeriodCheckDlg())
                        return;

                    //Update list selected
                    if (NSpecialComposeUseMaterialGui.sm_Instance)
                    {
                        // A locked item is only accepted when MaterialCheck approves it; otherwise
                        // the click ends without toggling.
                        if (Item_Inst != null && Item_Inst.IsLock)
                        {
                            if (!NSpecialComposeUseMaterialGui.sm_Instance.MaterialCheck(this))
                            {
                                return;
                            }
                        }
                        
                        m_Selected = !m_Selected;
                        SetSelected(m_Selected);

                        //선택음
                        PlaySelectSound();

                        // On select, SetRegistInfo returning false makes the slot go through
                        // ChangeSelectMaterial instead of a plain add; after a successful add or a
                        // release the compose button state is refreshed.
                        if (m_Selected == true)
                        {
                            //If new items are being added to materials
                            if (NSpecialComposeUseMaterialGui.sm_Instance.SetRegistInfo(this))
                                NSceneHeroSpecialComposeGui.sm_Instance.UpdateComposeBtn();
                            else
                            {
                                NSpecialComposeUseMaterialGui.sm_Instance.ChangeSelectMaterial(this);
                            }
                        }
                        else
                        {
                            //if released
                            NSpecialComposeUseMaterialGui.sm_Instance.RemoveInfo(this);
                            NSceneHeroSpecialComposeGui.sm_Instance.UpdateComposeBtn();
                        }
                    }

                    break;
                case NSceneStage.SceneStage_ItemTrade:
                    if (mItemInst != null && mItemInst.GetPeriodCheck())
                    {
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemTrade_0011"), null);
                        return;
                    }

                    if (NItemTradeManager.sm_Instance != null && NSceneItemTradeRootGui.sm_Instance != null)
                    {
                        // Only the my-trade tab reacts; tab 0 and other tabs ignore the click.
                        switch(NSceneItemTradeRootGui.sm_Instance.GetTabPage())
                        {
                            case 0 : break;
                            case (int)NSceneItemTradeRootGui.eTAB_MODE.TAB_MY_TRADE :
                                NSceneItemTradeRootGui.sm_Instance.SetSelectMyItemTradeInfo(this);
                                break;
                            default : break;
                        }
                    }
                    break;
                case NSceneStage.SceneStage_ItemBook:
                    if (NSceneItemBookRootGui.sm_Instance != null)
                    {
                        NSceneItemBookRootGui.sm_Instance.UpdateItemSelect(this);
                    }
                    break;
                case NSceneStage.SceneStage_Guild:
                    if(NPanelGuildStorageInvenGui.sm_Instance != null)
                    {
                        // Guild stage: bPaper is true when the click moves the item in the
                        // direction of the storage mode, deposit (In) needing the item in the
                        // player's inventory and withdraw (Out) needing it absent from it. Such
                        // clicks reuse the open storage item dialog or push a new one; deposits
                        // first need GetStorageSpace above 0.
                        bool bPaper = false;
                        if (NGuildStorageDlg.sm_Instance != null && NItemInven.sm_Instance != null)
                        {
                            switch ((NGuildStorageDlg.NGuildStorageMode)NGuildStorageDlg.sm_Instance.GetMode)
                            {
                                case NGuildStorageDlg.NGuildStorageMode.In: bPaper = NItemInven.sm_Instance.FindItemInst(Item_Inst.m_ItemGuid) != null; break;
                                case NGuildStorageDlg.NGuildStorageMode.Out: bPaper = NItemInven.sm_Instance.FindItemInst(Item_Inst.m_ItemGuid) == null; break;
                            }
                        }

                        if(bPaper == true)
                        {
                            int nCount = Item_Inst.m_ItemCount;
                            if (NGuildInven.sm_Instance != null && NGuildStorageDlg.sm_Instance != null)
                            {
                                if (NGuildStorageDlg.sm_Instance.GetMode==NGuildStorageDlg.NGuildStorageMode.In)
                                {
                                    int nLeftStorage = NGuildInven.sm_Instance.GetStorageSpace(Item_Inst);
                                    if(nLeftStorage <= 0)
                                    {
                                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_INVEN_MAX"), null);
                                        return;
                                    }
                                }
                            }

                            NPanelGuildStorageItemInfoDlg item_Info = NPanelGuildStorageItemInfoDlg.sm_NPanelGuildStorageItemInfoDlg;
                            if (NManagerBase.sm_BaseInstance != null && item_Info == null)
                            {
                                GameObject objItemInfoSimple = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NGuildStorageItemDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
                                if (objItemInfoSimple != null)
                                {
                                    item_Info = objItemInfoSimple.GetComponent<NPanelGuildStorageItemInfoDlg>();                                        
                                }
                            }

                            if (item_Info != null)
                            {
                                item_Info.UpdatePanelItemInfoDlg(mItemInst);
                            }

                            return;
                        }
                    }


                    // Any other guild click, or a guild stage without the storage inventory panel,
                    // shows the simple definition info unless an item info panel is already open.
                    if(NPanelItemInfoBaseGui.sm_Instance == null)
                    {
                        if(NManagerBase.sm_BaseInstance != null)
                        {
                            GameObject objItemInfoSimple = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelSimpleItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
                            if (objItemInfoSimple != null)
                            {
                                NPanelItemInfoDlgGui comp = objItemInfoSimple.GetComponent<NPanelItemInfoDlgGui>();
                                StartCoroutine(comp.UpdateItemDataCo(mItemData));
                            }    
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the lock-level notice for ring or necklace, chosen by m_EquipType rather than the
    /// shown item, then re-syncs the lock icon; other types only re-sync.
    /// </summary>
    public void OnClick_ItemLock()
    {
        switch (m_EquipType)
        {
            case NItemType.Ring:
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_EquLock_30"), NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING), null);
                    break;
                }
            case NItemType.Necklace:
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_EquLock_32"), NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE), null);
                    break;
                }
        }

        UpdateItemLock();
    }

    /// <summary>
    /// Updates only the lock icon, leaving m_SpItemUnLock as the last refresh set it.
    /// </summary>
    public void UpdateItemLock()
    {
        if (SpItemLock != null && mItemInst != null)
            SpItemLock.gameObject.SetActive(mItemInst.IsLock);
    }

    /// <summary>
    /// Opens the hero inventory if it is closed, leaving detail mode on the way, then narrows it to
    /// the filter for the given equipment type. Types without a case map to All, and the inventory
    /// is reopened only when that filter differs from the current one.
    /// </summary>
    public void OpenItemInven(NItemType type)
    {
        if (NSceneHeroRootGui.sm_Instance && !NSceneHeroRootGui.sm_Instance.CheckOpenInven())
        {
            if (NSceneDetailRootGui.sm_Instance)
                NSceneDetailRootGui.sm_Instance.OnToggle_DetailMode();

            if (NSceneHeroRootGui.sm_Instance)
                NSceneHeroRootGui.sm_Instance.OpenItemInven();
        }

        if (NPanelItemInvenGui.sm_Instance != null)
        {
            GameSort.FilterType filterType = GameSort.FilterType.All;
            switch (type)
            {
                case NItemType.Weapon: filterType = GameSort.FilterType.Weapon; break;
                case NItemType.Armor: filterType = GameSort.FilterType.Armor; break;
                case NItemType.Gloves: filterType = GameSort.FilterType.Gloves; break;
                case NItemType.Shose: filterType = GameSort.FilterType.Shose; break;
                case NItemType.Ring: filterType = GameSort.FilterType.Ring; break;
                case NItemType.Necklace: filterType = GameSort.FilterType.Necklace; break;
            }

            if (filterType != NPanelItemInvenGui.sm_Instance.SelectFilterType)
            {
                NPanelItemInvenGui.sm_Instance.OpenItemInven(filterType);
            }
        }

    }

    /// <summary>
    /// Empty slots on deck-type stages open the inventory filtered by slot number: 1 weapon, 2
    /// armor, 3 gloves, 4 shoes, 5 ring, 6 necklace, anything else All. Filled slots behave exactly
    /// like OnClick_ItemDetail.
    /// </summary>
    public void OnClick_ItemDetail_Filter(int filter)
    {
        if (mItemInst == null && mItemData == null)
        {
            if(NSession.sm_Session != null)
            {
                switch (NSession.sm_Session.CurrentStage)
                {
                    case NSceneStage.SceneStage_Hero:
                    case NSceneStage.SceneStage_Detail:
                    case NSceneStage.SceneStage_SurvivalDeck:
                    case NSceneStage.SceneStage_ChallengeDeck:
                    case NSceneStage.SceneStage_GuildDeck:
                    case NSceneStage.SceneStage_RaidDeck:
                    case NSceneStage.SceneStage_RoadTrialDeck:
                    case NSceneStage.SceneStage_InfinityDeck:
                        if (NSceneDetailRootGui.sm_Instance)
                            NSceneDetailRootGui.sm_Instance.OnToggle_DetailMode();

                        if (NPanelItemInvenGui.sm_Instance != null)
                        {
                            GameSort.FilterType filterType = GameSort.FilterType.All;
                            switch (filter)
                            {
                                case 1: filterType = GameSort.FilterType.Weapon; break;
                                case 2: filterType = GameSort.FilterType.Armor; break;
                                case 3: filterType = GameSort.FilterType.Gloves; break;
                                case 4: filterType = GameSort.FilterType.Shose; break;
                                case 5: filterType = GameSort.FilterType.Ring; break;
                                case 6: filterType = GameSort.FilterType.Necklace; break;
                            }

                            if (filterType != NPanelItemInvenGui.sm_Instance.SelectFilterType)
                            {
                                NPanelItemInvenGui.sm_Instance.OpenItemInven(filterType);
                            }
                        }
                        break;
                }
            }
        }
        else
        {
            OnClick_ItemDetail();
        }

    }

    // 편지 정보창에서 보상템을 클릭했다!
    public void OnClick_ItemDetailByItemData()
    {
        // Works from definition data alone, so it also serves reward lists that hold no instance.
        if (mItemData == null)
            return;

        // This relies on the NItemType values between NorCardLottery and PeriodItemLottery being
        // contiguous. Reordering the enum changes which types are skipped.
        if (mItemData.m_ItemType >= NItemType.NorCardLottery &&
            mItemData.m_ItemType <= NItemType.PeriodItemLottery)
            return;

        // The adventure drop and crystal dungeon dialogs get the simple info prefab driven by
        // NPanelItemInfoDlgGui; every other caller gets the book-style dialog driven by
        // NSimpleItemInfoDlgInBooks.
        if (NAdventureDropItemDlgGui.sm_Instance != null ||
            NStartCrystalDungeonDlg.sm_Instance != null)
        {
            GameObject objItemInfoSimple = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelSimpleItemInfoDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (objItemInfoSimple != null)
            {
                NPanelItemInfoDlgGui comp = objItemInfoSimple.GetComponent<NPanelItemInfoDlgGui>();
                if (comp != null)
                {
                    StartCoroutine(comp.UpdateItemDataCo(mItemData));
                }
            }
        }
        else
        {
            GameObject objItemInfoSimple = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/pfSimpleItemInfoDlgInBooks.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (objItemInfoSimple != null)
            {
                NSimpleItemInfoDlgInBooks comp = objItemInfoSimple.GetComponent<NSimpleItemInfoDlgInBooks>();
                if (comp != null)
                {
                    StartCoroutine(comp.UpdateItemDataCo(mItemData));
                }
            }
        }    
    }

    //제익바꾸기용//
    public void OnClick_CombineChange()
    {
        // Lets the combine material panel check this slot; definition-only slots are ignored.
        if (mItemInst != null)
        { 
            if(NItemCombineUseMaterialGui.sm_Instance != null)
                NItemCombineUseMaterialGui.sm_Instance.CheckMatIteminfo(this);
        }
    }

    /// <summary>
    /// Maps a currency to its reward sprite. Currencies without a sprite, and any type with no case
    /// here, return an empty string, which makes GetItemIconInfo fall back to the item's own atlas
    /// and sprite.
    /// </summary>
    protected string GetWealthSprite(WealthType wealthType)
    {
        string sprite = string.Empty;

        switch (wealthType)
        {
            case WealthType.Gold: sprite = "rewardItem_Gold"; break;
            case WealthType.Ruby: sprite = "rewardItem_Ruby"; break;
            case WealthType.Crystal: sprite = "RewardCrystal"; break;
            case WealthType.Dagger: sprite = string.Empty; break;
            case WealthType.Flag: sprite = string.Empty; break;
            case WealthType.Diamond: sprite = string.Empty; break;
            
            case WealthType.LightKey: sprite = string.Empty; break;
            case WealthType.Portal: sprite = string.Empty; break;
            case WealthType.Skull: sprite = string.Empty; break;

            case WealthType.Honor: sprite = "rewardItem_Honor"; break;
        }

        return sprite;
    }

    /// <summary>
    /// Builds the display name from m_NameType and the count, which is the instance count or 1 for
    /// a bare definition. For name N and count 5: NameCount gives N x followed by GetMoneyString of
    /// 5, NameCountMultiLine puts that count on a second line, Count drops the name.
    /// </summary>
    protected string GetItemName()
    {
        if (mItemData == null)
            return string.Empty;
        string name = mItemData.GetItemNameNS();

        string retString = string.Empty;
        int nCount = 1;

        if (mItemInst != null)
            nCount = mItemInst.m_ItemCount;

        switch (m_NameType)
        {
            case NamePrintType.NameCount:
                retString = string.Format("{0} x{1}", name, NUtil.GetMoneyString(nCount.ToString()));
                break;
            case NamePrintType.NameCountMultiLine:
                retString = string.Format("{0}\nx{1}", name, NUtil.GetMoneyString(nCount.ToString()));
                break;
            case NamePrintType.Count:
                retString = string.Format("x{0}", NUtil.GetMoneyString(nCount.ToString()));
                break;
            // GradeName prepends the colour-tagged grade name and, for set items, the set name,
            // matching the material format in UpdateByItemInst.
            case NamePrintType.GradeName:
                Color color = mItemData.GetItemGradeColor();
                string hexColor = NUtil.ToRGBHex(color);
                if (mItemData.m_SetId > 0)
                {
                    string hexSetColor = NUtil.ToRGBHex(mItemData.GetItemSetColor());
                    retString = string.Format("[{0}]{1}[{2}]({3})[FFFFFF]{4}", hexColor, mItemData.GetItemGradeNameNS(), hexSetColor, mItemData.GetItemSetNameNS(), name);
                }

                else
                {
                    retString = string.Format("[{0}]{1}[FFFFFF]{2}", hexColor, mItemData.GetItemGradeNameNS(), name);
                }
                    
                break;
            default:
                if(m_bTextValue && mItemInst != null && mItemInst.IsCountItem() == true)
                {
                    retString = string.Format("{0} x{1}", name, NUtil.GetMoneyString(nCount.ToString()));
                }
                else
                {
                    retString = name;
                }
                    
                break;
        }

        return retString;
    }

    /// <summary>
    /// Resolves the icon. Without the override the item's own atlas and sprite are taken first;
    /// currency types then replace the sprite name through GetWealthSprite.
    /// </summary>
    protected void GetItemIconInfo(out UIAtlas atlas, out string spriteName)
    {
        atlas = null;
        spriteName = string.Empty;

        if (mItemData == null)
            return;

        if (m_UseWealthOverride == false)
        {
            atlas = mItemData.GetItemAtlas();
            spriteName = mItemData.GetItemSpriteName();
        }

        // isWealth only turns false when the sprite name is still empty here: currencies with no
        // wealth sprite (Scales, since GetWealthSprite has no DragonScales case) or, under the
        // override, non-currency items. That branch restores the item's own atlas and sprite;
        // otherwise the atlas is loaded from the asset named by the string at m_WealthAtalsIndex,
        // keeping the sprite name set above.
        bool isWealth = true;
        switch (mItemData.m_ItemType)
        {
            case NItemType.Ruby: spriteName = GetWealthSprite(WealthType.Ruby); break;
            case NItemType.Gold: spriteName = GetWealthSprite(WealthType.Gold); break;
            case NItemType.Crystal: spriteName = GetWealthSprite(WealthType.Crystal); break;
            case NItemType.Honor: spriteName = GetWealthSprite(WealthType.Honor); break;
            case NItemType.Scales: spriteName = GetWealthSprite(WealthType.DragonScales); break;
        }

        if (string.IsNullOrEmpty(spriteName))
        {
            spriteName = mItemData.GetItemSpriteName();
            isWealth = false;
        }

        if (isWealth == false)
        {
            atlas = mItemData.GetItemAtlas();
            spriteName = mItemData.GetItemSpriteName();
        }
        else
        {
            if (NDataManager.sm_Instance != null)
            {
                GameObject objAtlas = AssetLoader.LoadAsset<GameObject>(NDataManager.sm_Instance.FindStringDataMap(m_WealthAtalsIndex), true, GameLoad.CachingType.Mortality_LoadStep);
                if (objAtlas != null)
                    atlas = objAtlas.GetComponent<UIAtlas>();
            }
        }
    }

    /// <summary>
    /// Runs after Update each frame but only does work while a countdown is armed.
    /// </summary>
    public void LateUpdate()
    {
        if (m_bPeriod)
        {
            UpdatePriodTime();
        }
    }

    /// <summary>
    /// Arms the countdown for period instances with time left: cover hidden, time label shown. An
    /// expired period instance shows the cover and hides the label; non-period items hide both.
    /// </summary>
    public void InitPeriod()
    {
        m_bPeriod = false;

        if(mItemInst != null && mItemInst.GetPeriodCheck())
        {
            m_PeriodTime = mItemInst.GetPeriodSpareTimeSeconds();
            if (m_PeriodTime > 0)
            {
                m_bPeriod = true;
            }

            if (m_PeriodCover != null)
                m_PeriodCover.SetActive(!m_bPeriod);

            if (m_lbPeriodTime != null)
                m_lbPeriodTime.gameObject.SetActive(m_bPeriod);
        }
        else
        {
            if (m_PeriodCover != null)
                m_PeriodCover.SetActive(m_bPeriod);

            if (m_lbPeriodTime != null)
                m_lbPeriodTime.gameObject.SetActive(m_bPeriod);
        }
    }

    /// <summary>
    /// Clears m_PeriodShow, after which UpdatePriodTime keeps the countdown label hidden while
    /// still tracking the time.
    /// </summary>
    public void ShowPeriodTime(bool isAct)
    {
        //true로 들어오면 좀 이상해서 이렇게 해두었습니다. ( 뒤집)
        //ex). 
        //a. 강화 재료 아이템에서의 기간 표기.
        //b. 채집 진행 퀘스트에서 제입 선택할때 기간 표시 숨김.
        
        m_PeriodShow = false;
    }

    /// <summary>
    /// Called each frame while m_bPeriod is set, which InitPeriod only does with an instance held.
    /// Shows the two largest units from the first non-zero one: 2 days 5 hours uses Fomat_Time_D_H
    /// with 2 and 5, 3 hours 20 minutes uses Fomat_Time_H_M, 45 seconds uses Fomat_Time_S.
    /// </summary>
    public void UpdatePriodTime()
    {
        string periodtime = string.Empty;
        double timespan = Item_Inst.GetPeriodSpareTimeSeconds();

        // Does nothing while the remaining seconds are unchanged; a negative reading is stored as
        // 0 for the next comparison.
        if (m_PeriodTime != timespan)
        {
            m_PeriodTime = timespan;

            if (m_PeriodTime <= 0)
                m_PeriodTime = 0;

            TimeSpan time = Item_Inst.GetPeriodSpareTimeSpan();

            // When days, hours, minutes and seconds are all zero the text stays empty and
            // m_bPeriod is cleared, so LateUpdate stops calling this.
            if (time.Days > 0)
            {
                periodtime = string.Format(NUtil.Localize("Fomat_Time_D_H"), time.Days, time.Hours);
            }
            else if (time.Hours > 0)
            {
                periodtime = string.Format(NUtil.Localize("Fomat_Time_H_M"), time.Hours, time.Minutes);
            }
            else if (time.Minutes > 0)
            {
                periodtime = string.Format(NUtil.Localize("Fomat_Time_M_S"), time.Minutes, time.Seconds);
            }

            else if (time.Seconds > 0)
            {
                periodtime = string.Format(NUtil.Localize("Fomat_Time_S"), time.Seconds);
            }

            // seconds.. 0보다 작으면 그냥 꺼라잉?
            else
                m_bPeriod = false;

            // Without a label the method stops after updating m_PeriodTime and m_bPeriod.
            if (m_lbPeriodTime == null)
                return;

            m_lbPeriodTime.text = periodtime;

            // After ShowPeriodTime the label stays hidden; otherwise it follows m_bPeriod, so it
            // disappears on expiry.
            if(m_PeriodShow == false)
            {
                m_lbPeriodTime.gameObject.SetActive(m_PeriodShow);
            }
            else
            {
                m_lbPeriodTime.gameObject.SetActive(m_bPeriod);
            }
        }
    }

    /// <summary>
    /// Definition sell price, or 0 when no data is shown; the instance count does not enter the
    /// value.
    /// </summary>
    public int GetItemPriceValue()
    {
        int nPrice = 0;

        if (mItemData != null)
        {
            nPrice = mItemData.GetSellPrice();
        }

        return nPrice;
    }

    //강화의 증폭 처리
    public void SetEnhanceRegistItem()
    {
        // Yes-callback from the enhance confirmation. Toggles first, then registers or unregisters
        // with the enhance root; a refused add turns selection back off and shows the error unless
        // an enhance is running. Unlike the click path it plays no sound.
        m_Selected = !m_Selected;
        SetSelected(m_Selected);

        if (NSceneItemEnhanceRootGui.sm_Instance.IsContainItem(this) == true)
        {
            NSceneItemEnhanceRootGui.sm_Instance.RemoveItemInfo(this);
        }
        else if (NSceneItemEnhanceRootGui.sm_Instance.AddItemInfo(this) == false)
        {
            m_Selected = false;
            SetSelected(m_Selected);

            if (NSceneItemEnhanceRootGui.sm_Instance.m_EnhanceProcess == false)
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellSelectErr_Name"), NUtil.Localize("Message_Hero_SellSelectErr"), null);
        }
    }

    // 기간제 팝업
    public bool PeriodCheckDlg()
    {
        // Returns true after pushing the unlock popup for period instances, so callers stop
        // handling the click; returns false otherwise, including for definition-only slots.
        if (mItemInst != null && mItemInst.GetPeriodCheck())
        {
            GameObject obj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/period/NPanelPeriodUnLockGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (obj != null)
            {
                NPeriodCardUnLockPopup comp = obj.GetComponent<NPeriodCardUnLockPopup>();
                StartCoroutine(comp.Load_Gui(mItemInst, NUtil.Localize("Label_TimeLimit_Guide_2")));
            }

            return true;
        }

        return false;
    }

    //강화시 경고메시지 힝고 무시했을때 등록처리.
    public void RegistItem()
    {
        // Yes-callback for enhanced items in sell or decomposition mode; it adds to whichever of
        // the two lists exists and marks the slot selected.
        if (NItemSellInfoGui.sm_Instance != null)
            NItemSellInfoGui.sm_Instance.AddSellItemInfo(this);
        if (NItemDecompositionGui.sm_Instance != null)
            NItemDecompositionGui.sm_Instance.AddDecompositionItemInfo(this);

        m_Selected = true;
        SetSelected(m_Selected);
    }

    //현재 갯수 업데이트(ServerPrg)
    public void SetItemCount(int itemCount)
    {
        // Rewrites only TxCount outside a full refresh, always with the x prefix and ignoring
        // m_CountType and m_IsXmark.
        if (TxCount)
        {
            // Counts of 0 or less leave the previous text in place.
            if(itemCount > 0)
            {
                TxCount.text = string.Format("x{0}", NUtil.GetMoneyString(itemCount.ToString()));
            }
        }
    }

    /// <summary>
    /// Opens the item forum page for this definition's m_ItemIndex; empty slots do nothing.
    /// </summary>
    public void OnClick_OpenForum()
    {
        if(mItemData != null)
        {
            NForumWebpage.OpenForum(NForumWebpage.ForumType.Forum_Item, mItemData.m_ItemIndex);
        }
    }
}
