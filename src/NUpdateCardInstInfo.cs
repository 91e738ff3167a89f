/*
 * Displays one hero card's data on a set of optional UI widgets and turns clicks on the card into
 * actions that depend on the current stage. A card is bound through the Card_Inst or Card_Data
 * setters, or before Start runs, and every refresh goes through UpdateByCardInst. That method
 * first blanks all widgets with InitCardInfo and then fills them from the card instance, its card
 * data and several global singletons. Update keeps a period card's countdown label current and
 * restores road-trial HP and MP when the entry day changes. Clicks enter at OnClick_Pic, which
 * filters invade and period cases before OnClickProcess switches on the session's current stage to
 * select materials, open dialogs or change scenes; selection lives in m_Selected and is pushed to
 * the check mark and troop inventory by SetSelected.
 */
using System;                                 // System 클래스 사용
using System.Collections;                     // 코루틴을 위해 사용
using UnityEngine;                            // 클래스를 파싱하기 위해 사용
using CodeStage.AntiCheat.ObscuredTypes;      // ObscuredType를 사용하기 위해 사용

/// <summary>
/// Nearly every use of a widget field below is preceded by a null or truthiness check, so a prefab
/// that lacks a widget skips that part of the display. The bound card is held in mCardInst and
/// mCardData. The private flags carry view state between refreshes, and UpdateByCardInst reapplies
/// them after InitCardInfo has cleared the widgets.
/// </summary>
public class NUpdateCardInstInfo : MonoBehaviour
{
    /// <summary>
    /// Static definition of the card being shown. When an instance is bound, UpdateByCardInst
    /// overwrites this with mCardInst.CardData, so the two stay paired. When only data is set, as
    /// in book views, the display is built from this alone and the instance-only widgets stay
    /// cleared.
    /// </summary>
    protected NCardData mCardData;       // 카드 데이터
    /// <summary>
    /// Owned card instance. A null value means only card data can be shown. Most click branches in
    /// OnClickProcess return early or do nothing when it is null.
    /// </summary>
    protected NCardInstance mCardInst;   // 캐릭터 카드 데이터
    [HideInInspector]
    public bool m_bFromCardSelector;     // 카드 데이터로 실행
    [HideInInspector]
    public bool m_bShwoCardCnt;          // 카드 매수의 활성화상태를 보유

    /// <summary>
    /// Selection flag toggled by the click handlers. UpdateByCardInst reapplies it with
    /// SetSelected(m_Selected, false), so a redraw restores the check mark without writing to the
    /// troop inventory.
    /// </summary>
    private bool m_Selected = false;     // 선택상태 유무
    /// <summary>
    /// Recomputed by UpdateByCardInst from IsMasterCard when both an instance and the user instance
    /// exist, then passed to SetLeader, which can force it back to false when m_bShowLeader is off.
    /// </summary>
    private bool m_Leader = false;       // 리더 유무
    private bool m_SendTroop = false;    // 부대 유무
    public bool m_LvPrefix = true;       // Lv char 사용여부(default: true)

    public UISprite SpIcon;             // 카드 이미지 스프라이트
    public UISprite SpIllust;           // 카드 일러스트 스프라이트
    public UILabel TxDesignation;        // 카드 칭호 텍스트
    public UILabel TxName;               // 선택한 캐릭터 이름을 보여주는 텍스트 변수
    public UILabel TxLevel;              // 선택한 캐릭터 레벨를 보여주는 텍스트 변수
    public UILabel TxMaxLevel;           // 선택한 캐릭터 최대 레벨를 보여주는 텍스트 변수
    public UILabel m_lbCount;            // 선택한 카드 매수를 보여주는 텍스트 변수
    public UILabel TxEnchant;            // 현재 선택한 캐릭터에 강화 텍스트 변수
    /// <summary>
    /// Holds the fraction of progress from the current enhance level toward the next one, computed
    /// in UpdateByCardInst, or 1 at the maximum enhance level.
    /// </summary>
    public UISlider m_SliderEnhance;     // 강화를 보여주는 슬라이더
    public GameObject m_icSuccessor;     // 계승 여부를 보여주는 오브젝트
    /// <summary>
    /// TxEnchant uses m_SuccessorColor when the card has a successor level and this colour only for
    /// a plain enhance value, so the successor bonus takes priority on the shared label.
    /// </summary>
    public Color m_EnchantColor = Color.green;      // 강화 텍스트 컬러
    public Color m_SuccessorColor = Color.red;      // 계승 텍스트 컬러
    public UILabel TxDesc;               // 현재 선택한 캐릭터 설명 텍스트 변수
    public UILabel m_TxFullName;         // 현재 선택한 캐릭터의 칭호와 이름 변수
    public UILabel TxAttribute;          // 인게임에 보여줄 선택된 캐릭터의 속성 변수
    public UILabel TxJob;                // 인게임에 보여줄 선택된 캐릭터의 직업 변수
    public UILabel TxOwnerName;          // 현재 선택한 캐릭터의 유저 이름 변수
    public UISprite SpJob;               // 인게임에 보여줄 선택된 캐릭터의 직업 스프라이트
    public UISprite SpAttributeFlag;     // 선택된 캐릭터의 원소 스프라이트
    public UISprite SpAttributeIcon;     // 선택된 캐릭터의 원소 아이콘 스프라이트
    public UISprite SpAttribute;         // 선택된 캐릭터의 원소 스프라이트
    public UISprite m_spJobSmall;        // 작은 사이즈의 직업 아이콘
    public UISprite m_spJobMark;         // 직업 아이콘
    public UISprite SpJobFrame;          // 게임 플레이 화면에서 보여줄 직업 프레임 스프라이트
    public UISprite SpLeader;            // 현재 선택된 캐릭터의 리더 마크 스프라이트
    public UISprite SpCardLock;          // 현재 선택된 카드의 자물쇠 스프라이트
    public UISprite SpNew;               // 획득한 카드임을 알리는 NEW 스프라이트
    public UISprite SpMaxLevel;          // 최대 레벨에 도달할 시 보여줄 스프라이트
    public UISprite spTeamMark;          // 부대사용 유무를 판단할 스프라이트
    /// <summary>
    /// The text comes from UpdateByCardInst and names why the card is committed elsewhere.
    /// UpdateEmphasis sets its colour afterwards, after InitCardInfo has reset it to white.
    /// </summary>
    public UILabel TxTeam;               // 부대사용 변경시 텍스트 변수
    public UIGrid GrGrad;                // 현재 선택된 캐릭터의 등급에 대한 그리드 판단 컴포넌트
    /// <summary>
    /// Fill is the fraction of experience gained between the current level's threshold and the next
    /// one, or 1 at the level cap.
    /// </summary>
    public UISlider m_SliderExp;         // 현재 선택된 캐릭터의 경험치를 보여주는 슬라이더
    /// <summary>
    /// Shows "Max" at the level cap, otherwise the floored percentage of the experience slider.
    /// </summary>
    public UILabel m_txExpPercent;       // 현재 선택된 캐릭터의 경험치 퍼센트를 보여주기 위한 텍스트
    public GameObject m_Check;           // 카드 선택시 보여질 체크 오브젝트
    public GameObject m_CardClassObj;    // 카드 클래스 오브젝트
    public UILabel m_txCardClass;        // 카드 클래스
    /// <summary>
    /// Visible when a period card has no time left. IsExpire reads this object's activeSelf as the
    /// expired flag, so its visibility is also state.
    /// </summary>
    public GameObject m_PeriodCover;     // 캐릭터 기간제를 보여줄 기간제 오브젝트
    public UILabel m_lbPeriodTime;       // 현재 선택된 캐릭터의 PeriodTime
    /// <summary>
    /// Last remaining-seconds value seen. UpdatePriodTime rebuilds the label only when the live
    /// value differs from this one, which keeps per-frame work to changes.
    /// </summary>
    protected double m_PeriodTime;       // 기간
    /// <summary>
    /// True while a period card still has time left. Update polls the countdown only while it is
    /// set, and UpdatePriodTime clears it when the time runs out.
    /// </summary>
    protected bool m_bPeriod;            // 타임 패널 보여줄지 판단하는 변수
    /// <summary>
    /// Shown when m_IsExist is false, which SetExistCard controls. On the road-trial deck stage, a
    /// card with zero HP rate is also marked as not existing.
    /// </summary>
    public UISprite m_spNotExistCard;    // 존재하는 카드인지의 여부를 판단하는 스프라이트
    public GameObject m_objEnhanceAmp;   // 강화의 증가 여부를 판단하기 위해 보여줄 활성화 비활성화 오브젝트
    public UILabel m_lbEnhanceAmp;       // 강화의 증기치를 보여줄 텍스트
    /// <summary>
    /// Driven only by SetMakeCheck and independent of m_Selected and m_Check.
    /// </summary>
    public GameObject m_objCheck;        // 체크 표시 오브젝트
    /// <summary>
    /// Written from three places. UpdateByCardInst shows it on an infinity tower when the attribute
    /// does not match, SetShowHpMana shows it when the HP bar is empty, and InitCardInfo hides it.
    /// </summary>
    public GameObject m_DisableObj;      // 비활성 표시 오브젝트
    /// <summary>
    /// Its fillAmount is set from the road-trial HP rate, and SetShowHpMana also reads it back to
    /// decide whether to show m_DisableObj.
    /// </summary>
    public UISprite m_HpBar;             // 체력바 판단하기 위해 보여줄 스프라이트
    public UISprite m_ManaBar;           // 마나바 판단하기 위해 보여줄 스프라이트
    /// <summary>
    /// Only touched when a guild deck manager or guild war attack dialog exists. It then shows
    /// whether the enemy guild's banned country matches this card's country.
    /// </summary>
    public GameObject m_GuildWarBan;     // 길드전 사용시 벤 여부에 따라 슬프라이트를 보여줄 오브젝트
    public UILabel m_OwnerName;          // 현재 선택된 캐릭터의 소유자 이름 변수
    /// <summary>
    /// When set, OnClickProcess hands the click to the post hero choice GUI and returns.
    /// OnClick_BooksDetail instead re-queues the post box popup.
    /// </summary>
    private bool m_IsPostCheck = false;  // 우편함에서 불러 왔는지(default: false)
    private bool m_ShowHpMana = false;   // 현재 선택된 캐릭터의 체력 스프라이트 판단 변수
    /// <summary>
    /// The inspector default feeds SetExistCard on every refresh. On the road-trial deck, a zero HP
    /// rate overrides it to false for that refresh only, without changing this field.
    /// </summary>
    public bool m_IsExist = true;        // 존재하는지의 여부(default: true)
    [HideInInspector]
    public bool m_bShowLeader = true;    // 리더 체크 표시여부(default: true)
    /// <summary>
    /// Set in UpdateByCardInst when the troop inventory holds this card's sequence. Update runs the
    /// road-trial daily reset only for such cards.
    /// </summary>
    private bool m_IsMyCard = false;     // 자신의 카드인지 판단하기 위한 변수(default: false)
    public UILabel m_lbGrade;            // 등급 글자
    public GameObject m_Emphasis;        // 강조 효과
    /// <summary>
    /// Shown only when the tutorial manager and post hero choice GUIs both exist and the card's
    /// group is marked hot by the data manager.
    /// </summary>
    public GameObject m_RecommandHero;   // 추천영웅 텍스트

    /// <summary>
    /// Stores the data and refreshes through the coroutine only while the GameObject is active. On
    /// an inactive object the widgets keep their old content until a later refresh, such as Start
    /// on first activation.
    /// </summary>
    public NCardData Card_Data         // 카드 설정
    {
        get { return mCardData; }
        set
        {
            mCardData = value;

            if (gameObject.active)
                StartUpdateByCardInstCo();
        }
    }

    /// <summary>
    /// Unlike Card_Data, this refreshes synchronously and without an active check. Assigning null
    /// also drops mCardData but does not redraw, so the widgets keep showing the previous card
    /// until InitCardInfo or another refresh runs.
    /// </summary>
    public NCardInstance Card_Inst     // 카드 인스턴스 설정
    {
        get { return mCardInst; }
        set
        {
            mCardInst = value;
            if (mCardInst == null)
                mCardData = null;

            if (mCardInst != null)
                UpdateByCardInst();
        }
    }

    [HideInInspector]
    public int CardCnt { get; set; }    // 카드 매수 체크
    public bool IsPostCheck             // 우편함 체크
    {
        get { return m_IsPostCheck; }
        set { m_IsPostCheck = value; }
    }

    public bool Selected                // 선택상태 유무
    {
        get { return m_Selected; }
        set { m_Selected = value; }
    }

    /// <summary>
    /// The setter only stores the flag. SetShowHpMana is what shows the bars and fills them, and
    /// InitCardInfo replays this flag through it.
    /// </summary>
    public bool ShowHpMana              // 체력과 마나에 대한 슬라이드 설정
    {
        get { return m_ShowHpMana; }
        set { m_ShowHpMana = value; }
    }

    /// <summary>
    /// Read-only. The value is only ever set to true inside UpdateByCardInst.
    /// </summary>
    public bool IsMyCard                // 나의 카드 유무 확인
    {
        get { return m_IsMyCard; }
    }

    [HideInInspector]
    public NAttribute OverrideAttribute { get; set; }  // 원소 설정
    /// <summary>
    /// Resolution order is the override first, then the card data's attribute, then None. For
    /// example, with no override and bound data, the data's m_Attribute is returned. With neither
    /// an override nor data, None is returned.
    /// </summary>
    protected NAttribute GetAttribute                  // 원소의 타입 반환
    {
        get
        {
            if (OverrideAttribute != NAttribute.None)
                return OverrideAttribute;
            if (mCardData != null)
                return mCardData.m_Attribute;

            return NAttribute.None;
        }
    }

    //=====================Awake 생성이벤트 설정=====================

    protected virtual void Awake()    // 최초 생성시 한번 실행
    {

    }

    /// <summary>
    /// Blanks every widget first and refreshes only if a card was bound before the component
    /// started. A card assigned through Card_Data while the object was inactive is drawn here.
    /// </summary>
    protected virtual void Start()    // 생성시 이벤트 설정
    {
        InitCardInfo();

        if (mCardInst != null || mCardData != null)
        {
            StartUpdateByCardInstCo();
        }
    }

    public virtual void OnDisable()   // 비활성화시 코루틴 종료
    {
        StopCoroutine(UpdateByCardInstCo());
    }

    /// <summary>
    /// Drops both card references without touching the widgets. A later UpdateByCardInst then
    /// clears the widgets and returns at its null-data check, leaving a blank card.
    /// </summary>
    public void ResetCardInfo()       // 카드 인스턴스 초기화
    {
        mCardInst = null;
        mCardData = null;
    }

    // 카드 정보 초기화
    public virtual void InitCardInfo()
    {
        if (SpIcon)
        {
            SpIcon.atlas = null;
            SpIcon.spriteName = string.Empty;
        }

        if (m_lbCount)
            m_lbCount.gameObject.SetActive(false);

        // Only the atlas is cleared here. The illustration's sprite name is left as it was.
        if (SpIllust)
        {
            SpIllust.atlas = null;
        }

        if (TxName)
        {
            TxName.text = string.Empty;
        }

        if (TxLevel)
        {
            TxLevel.text = string.Empty;
        }

        if (TxMaxLevel)
        {
            TxMaxLevel.text = string.Empty;
        }

        if (TxEnchant)
        {
            TxEnchant.gameObject.SetActive(false);
            TxEnchant.text = string.Empty;
        }

        if (TxDesc)
        {
            TxDesc.text = string.Empty;
        }

        if (TxAttribute)
        {
            TxAttribute.text = string.Empty;
        }

        if (TxJob)
        {
            TxJob.text = string.Empty;
        }

        if (TxOwnerName)
        {
            TxOwnerName.text = string.Empty;
        }

        if (m_TxFullName)
        {
            m_TxFullName.text = string.Empty;
        }

        if (TxDesignation)
        {
            TxDesignation.text = string.Empty;
        }

        if (SpJobFrame)
        {
            SpJobFrame.gameObject.SetActive(false);
        }

        if (SpJob)
        {
            SpJob.gameObject.SetActive(false);
        }

        if (SpAttributeFlag)
        {
            SpAttributeFlag.gameObject.SetActive(false);
        }

        if (SpAttributeIcon)
        {
            SpAttributeIcon.gameObject.SetActive(false);
        }

        // The one widget turned on rather than off. Its white colour is replaced by the attribute
        // colour on the next refresh.
        if (SpAttribute)
        {
            SpAttribute.gameObject.SetActive(true);
            SpAttribute.color = Color.white;
        }

        if (m_PeriodCover)
        {
            m_PeriodCover.SetActive(false);
        }

        if (m_lbPeriodTime)
        {
            m_lbPeriodTime.gameObject.SetActive(false);
        }

        if (spTeamMark != null)
            spTeamMark.gameObject.SetActive(false);

        if (m_CardClassObj != null)
        {
            m_CardClassObj.SetActive(false);
        }

        if (SpLeader)
        {
            SpLeader.gameObject.SetActive(false);
        }

        if (m_Check)
        {
            m_Check.SetActive(false);
        }

        if (SpCardLock)
        {
            SpCardLock.gameObject.SetActive(false);
        }

        if (SpNew)
        {
            SpNew.gameObject.SetActive(false);
        }

        if (TxTeam)
        {
            TxTeam.text = string.Empty;
            TxTeam.color = Color.white;
        }

        if (m_objEnhanceAmp)
        {
            m_objEnhanceAmp.SetActive(false);
        }

        if (m_spJobMark)
            m_spJobMark.gameObject.SetActive(false);

        if (SpMaxLevel)
            SpMaxLevel.gameObject.SetActive(false);

        // Every grade star is hidden here. UpdateByCardInst re-enables the first m_InitGrade
        // children and repositions the grid.
        if (GrGrad)
        {
            for (int i = 0; i < GrGrad.transform.childCount; ++i)
            {
                GrGrad.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (m_lbGrade)
            m_lbGrade.text = string.Empty;

        if (m_spNotExistCard)
        {
            m_spNotExistCard.gameObject.SetActive(false);
        }

        if (m_DisableObj)
        {
            m_DisableObj.SetActive(false);
        }

        if (m_Emphasis)
            m_Emphasis.SetActive(false);

        if (m_RecommandHero)
            m_RecommandHero.SetActive(false);

        if (m_GuildWarBan)
            m_GuildWarBan.SetActive(false);

        if (m_OwnerName)
            m_OwnerName.text = string.Empty;

        // Replays the stored flag, so the bars keep their visibility across refreshes. Because
        // mCardInst may still be bound at this point, the bars are refilled from its stored rates.
        SetShowHpMana(m_ShowHpMana);

        // Dragging is left enabled only on the hero and deck-editing stages listed in the switch.
        // On any other stage, a UIDragDropItem on this object is disabled, and this method never
        // turns it back on.
        if (NSession.sm_Session != null)
        {
            var canDrag = false;

            switch (NSession.sm_Session.CurrentStage)
            {
                case NSceneStage.SceneStage_Hero:
                case NSceneStage.SceneStage_GuildDeck:
                case NSceneStage.SceneStage_ChallengeDeck:
                case NSceneStage.SceneStage_RaidDeck:
                case NSceneStage.SceneStage_RoadTrialDeck:
                case NSceneStage.SceneStage_InfinityDeck:
                    canDrag = true;
                    break;
            }

            if (!canDrag)
            {
                UIDragDropItem item = GetComponent<UIDragDropItem>();
                if (item != null)
                    item.enabled = false;
            }
        }
    }

    /// <summary>
    /// The active check matters because Unity refuses to start a coroutine on an inactive
    /// GameObject.
    /// </summary>
    public void StartUpdateByCardInstCo()
    {
        if (gameObject.active)
            StartCoroutine(UpdateByCardInstCo());
    }

    /// <summary>
    /// The coroutine runs UpdateByCardInst during the StartCoroutine call itself and then ends, so
    /// the refresh is not delayed by a frame.
    /// </summary>
    IEnumerator UpdateByCardInstCo()
    {
        UpdateByCardInst();
        yield break;
    }

    // 카드 인스턴스에서 업데이트
    public virtual void UpdateByCardInst()
    {
        InitCardInfo();

        // An instance always supplies its own card data, replacing whatever Card_Data was given.
        if (mCardInst != null)
            mCardData = mCardInst.CardData;

        // With no data, the card stays in the blank state InitCardInfo left.
        if (mCardData == null)
            return;

        if (mCardInst != null)
        {
            // Ownership is decided by whether the troop inventory's dictionary finds this card's
            // sequence number.
            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic.FindCardInst(mCardInst.Card_Seq) != null)
                m_IsMyCard = true;

            // The team label keeps the last matching reason, because each later check overwrites
            // the earlier one. The order is: generic troop, guild gate placement, then (outside
            // the Invade stage) sent troop and training. For example, a card that is both in a
            // troop and in training shows the training text.
            bool bSendTroop = false;
            string sTeamName = string.Empty;

            if (mCardInst.BaseInfo.InTroopCheck())
            {
                bSendTroop = true;
                sTeamName = NUtil.Localize("SendingDeck");
            }

            if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_GuildGate)) > 0) //길드 배치
            {
                bSendTroop = true;
                sTeamName = NUtil.Localize("SendingTroopsDisposition");
            }

            // On the Invade stage, the sent-troop and training reasons are not shown, and only the
            // troop and guild gate checks apply.
            if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Invade)
            {
                if (mCardInst.IsSendTroop)
                {
                    bSendTroop = true;
                    sTeamName = NUtil.Localize("SendingToop");
                }

                if (mCardInst.IsSendTraining)
                {
                    bSendTroop = true;
                    sTeamName = NUtil.Localize("SendingTraining");
                }
            }

            if (spTeamMark != null)
                spTeamMark.gameObject.SetActive(bSendTroop);

            if (TxTeam)
            {
                TxTeam.text = sTeamName;
            }

            // Computes the slider as the progress between enhance thresholds. If
            // Enhance2EnhancePoint returns 100 for the current level and 160 for the next, and the
            // card holds 130 points, then currentGap is 30, nextGap is 60 and the value is 0.5. A
            // gap of zero or less leaves 0, and reaching MAX_CARD_ENHANCE_LEVEL forces 1.
            if (m_SliderEnhance)
            {
                int enhance = mCardInst.GetCardEnhance();
                int enhancePoint = (int)NItemData.Enhance2EnhancePoint((ushort)mCardInst.GetCardGrade(), (ushort)enhance);
                int nextEnhancePoint = (int)NItemData.Enhance2EnhancePoint((ushort)mCardInst.GetCardGrade(), (ushort)(enhance + 1));

                // Convert.ToInt32 turns the stored enhance point into an int before subtracting
                // the current threshold.
                int currentGap = (System.Convert.ToInt32(mCardInst.BaseInfo.card_enhance_point)) - enhancePoint;
                int nextGap = (int)nextEnhancePoint - enhancePoint;

                double percent = 0.0;

                if (currentGap > 0 && nextGap > 0)
                    percent = ((double)currentGap / (double)nextGap);

                if (enhance >= NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL)
                    percent = 1.0;

                m_SliderEnhance.value = (float)percent;
            }

            if (SpCardLock)
            {
                if (mCardInst.IsLock)
                {
                    SpCardLock.gameObject.SetActive(true);
                }
                else
                {
                    SpCardLock.gameObject.SetActive(false);
                }
            }

            if (SpNew)
            {
                if (mCardInst.newCard)
                {
                    SpNew.gameObject.SetActive(true);
                }
                else
                {
                    SpNew.gameObject.SetActive(false);
                }
            }
        }

        // 카드 기본 정보
        if (SpIcon != null)
        {
            SpIcon.atlas = mCardData.GetCardAtlas();
            SpIcon.spriteName = mCardData.m_IconSpriteName;

            // A costume replaces the card's own icon when the instance has a positive costume
            // index and the data manager finds matching costume data. Otherwise the default icon
            // set just above stays.
            if (mCardInst != null && mCardInst.BaseInfo != null && (uint)mCardInst.BaseInfo.costume_index > 0)
            {
                NCostumeData costatlade = NDataManager.sm_Instance.FindCostumeData(System.Convert.ToInt32(mCardInst.BaseInfo.costume_index));

                if (costatlade != null)
                {
                    SpIcon.atlas = costatlade.GetAtlas();
                    SpIcon.spriteName = costatlade.GetSpriteName();
                }
            }

            // 미오픈 카드는 실루엣 이미지를 보여줌
            if (!mCardData.m_bShow && (NUserInstance.sm_Instance != null) && (int)NUserInstance.sm_Instance.m_UserType < (int)NUserType_RENEWAL.Master)
            {
                if (NSession.sm_Session != null)
                {
                    if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Books)
                    {
                        UIAtlas AtlasCard = null;
                        GameObject loadgo = AssetLoader.LoadAsset<GameObject>
                            ("bundle/gui/gui_atlas/atlas_card/pfAtlas_Card000.prefab",
                            true,
                            GameLoad.CachingType.Mortality_LoadStep);
                        if (loadgo != null)
                            AtlasCard = loadgo.GetComponent<UIAtlas>();
                        SpIcon.atlas = AtlasCard;
                        SpIcon.spriteName = "spSilhouetteMan";
                    }
                }
            }
        }

        // Full name is the designation and name joined by a single space.
        if (m_TxFullName)
        {
            m_TxFullName.text = mCardData.GetCardDesignationNS() + " " + mCardData.GetCardNameNS();
        }

        if (m_TxFullName)
        {
            m_TxFullName.text = mCardData.GetCardDesignationNS() + " " + mCardData.GetCardNameNS();
        }

        if (TxDesignation)
            TxDesignation.text = mCardData.GetCardDesignationNS();

        // In guild castle edit and guild watch actions, the name is prefixed with the owning guild
        // member's nickname through a fixed Korean possessive format. When the member is not
        // found, the plain card name is kept.
        if (TxName)
        {
            string sCardName = mCardData.GetCardNameNS();

            if (NSession.sm_Session != null)
            {
                if (NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildCastleEdit
                    || NSession.sm_Session.SessionAction == NSessionAction.SessionAction_GuildWatch)
                {
                    NetGuildMemberInfo member = null;
                    if(NGuildInven.sm_Instance != null)
                        member = NGuildInven.sm_Instance.Find_GuildMember(mCardInst.Owner_Seq);
                    if (member != null)
                        sCardName = string.Format("{0}의 {1}", member.user_nickname, mCardData.GetCardNameNS());
                }
            }

            TxName.text = sCardName;

            // Name colour comes from the card's grade, independent of any nickname prefix.
            TxName.color = mCardData.GetCardGradeColor();
        }
        // Level and max level render as "Lv.30" and "/60", for example, and only when an instance
        // is bound, since data alone carries no level.
        if (TxLevel && mCardInst != null)
        {
            TxLevel.text = string.Format("Lv.{0}", NEncoder.Int32ToStr(mCardInst.Level));
        }

        UpdateCardCount();

        if (TxMaxLevel && mCardInst != null)
        {
            TxMaxLevel.text = string.Format("/{0}", NEncoder.Int32ToStr(mCardInst.MaxLevel));
        }

        if (TxDesc)
        {
            TxDesc.text = mCardData.GetCardDescNS();
        }

        if (TxAttribute)
        {
            TxAttribute.text = NCardData.AttributeToStr(GetAttribute);
        }

        if (TxJob)
        {
            TxJob.text = NCardData.JobTypeToStr(mCardData.m_JobType);
        }

        // The Core job has no sprite of its own in this set and reuses the Mage job sprite name.
        if (SpJob)
        {
            SpJob.gameObject.SetActive(true);
            NJobType job = mCardData.m_JobType;
            if (job == NJobType.Core)
                job = NJobType.Mage;
            SpJob.spriteName = string.Format("JobType_{0}", job);
        }

        // Sprite names are built from the attribute enum's name. An attribute named Foo yields
        // "flag_foo" (lowercased) for the flag and "elemental_Foo" (case kept) for the icon.
        NAttribute attr = GetAttribute;
        if (SpAttributeFlag)
        {
            string sSpriteName = string.Format("flag_{0}", attr);
            SpAttributeFlag.spriteName = sSpriteName.ToLower();
            // For None the sprite name is still written, but the object stays hidden from
            // InitCardInfo.
            if (attr != NAttribute.None)
                SpAttributeFlag.gameObject.SetActive(true);
        }

        if (SpAttributeIcon)
        {
            string sSpriteName = string.Format("elemental_{0}", attr);
            SpAttributeIcon.spriteName = sSpriteName;
            if (attr != NAttribute.None)
                SpAttributeIcon.gameObject.SetActive(true);
        }

        // The attribute colour keeps the widget's current alpha, whereas the job frame below
        // always uses 0.4.
        if (SpAttribute)
        {
            SpAttribute.gameObject.SetActive(true);
            SpAttribute.color = NCardData.GetAttributeColor(attr, SpAttribute.color.a);
        }

        if (SpJobFrame)
        {
            SpJobFrame.gameObject.SetActive(true);
            SpJobFrame.color = NCardData.GetAttributeColor(attr, 0.4f);
        }

        // Unlike SpJob, the small job icon uses the job name unchanged with a "_Simple" suffix, so
        // Core is not mapped to Mage here.
        if (m_spJobSmall)
        {
            m_spJobSmall.gameObject.SetActive(true);
            m_spJobSmall.spriteName = string.Format("JobType_{0}_Simple", mCardData.m_JobType);
        }

        // The job mark exists for exactly four job types. Any other job hides it.
        if (m_spJobMark)
        {
            if (mCardData.m_JobType == NJobType.Warrior ||
                mCardData.m_JobType == NJobType.Mage ||
                mCardData.m_JobType == NJobType.Hunter ||
                mCardData.m_JobType == NJobType.Core)
            {
                m_spJobMark.gameObject.SetActive(true);
                m_spJobMark.spriteName = string.Format("icon_job_{0}", mCardData.m_JobType);
            }
            else
            {
                m_spJobMark.gameObject.SetActive(false);
            }
        }

        // Successor level wins over enhance on the shared label. SuccessorLevel 2 with enhance 5
        // shows "+2" in the successor colour. SuccessorLevel 0 with enhance 5 shows "+5" in the
        // enchant colour. When both are zero, the label stays hidden.
        if (TxEnchant && mCardInst != null)
        {
            int enSucLevel = (int)(mCardInst != null ? mCardInst.SuccessorLevel : 0);
            if (enSucLevel > 0)
            {
                TxEnchant.gameObject.SetActive(true);
                TxEnchant.color = m_SuccessorColor;
                TxEnchant.text = string.Format("+{0}", enSucLevel);
            }
            else
            {
                int enhance = mCardInst.GetCardEnhance();
                if (enhance > 0)
                {
                    TxEnchant.gameObject.SetActive(true);

                    TxEnchant.color = m_EnchantColor;
                    TxEnchant.text = string.Format("+{0}", enhance);
                }
            }
        }
        if (m_icSuccessor)
        {
            bool bSuccessor = (mCardInst != null ? mCardInst.SuccessorLevel > 0 : false);
            m_icSuccessor.SetActive(bSuccessor);
        }

        // The initial grade drives both the star grid and the grade label. With InitGrade 3 and
        // six star children, children 0 to 2 turn on and 3 to 5 off, the grid is repositioned to
        // close the gaps, and the label reads "X 3".
        int InitGrade = mCardData.m_InitGrade;

        if (GrGrad != null)
        {
            for (int i = 0; i < GrGrad.transform.childCount; ++i)
            {
                bool setActive = false;
                if (i < InitGrade)
                {
                    setActive = true;
                }

                GrGrad.transform.GetChild(i).gameObject.SetActive(setActive);
            }

            GrGrad.Reposition();
        }

        if (m_lbGrade != null)
        {
            m_lbGrade.text = string.Format("X {0}", InitGrade);
        }

        // 캐릭터 경험치(비율로 체크, 한단계 레벨업하는데 필요한 경험치)
        float fExpPercent = 0f;

        if (mCardInst != null)
        {
            // Maxlevel is the level GetCardLevel derives from the card's grade, accumulated exp
            // and transcendence.
            int Maxlevel = NDataManager.GetCardLevel(mCardInst.GetCardGrade(), mCardInst.BaseInfo.card_exp,
                                            (byte)mCardInst.BaseInfo.card_transcendence);

            // The level cap rises with transcendence. For instance, a base cap of 60, an add level
            // of 10 and transcendence 2 give 80.
            int MaxLv = (int)NConstantsCS.Restriction.MaxCardLevel + ((int)mCardInst.m_CardTranscendence * NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL);

            if (Maxlevel < MaxLv)
            {

                // At level 1 the lower bound is 0. Otherwise it is the exp required for the
                // derived level, and the upper bound is the exp for the next level. With minExp
                // 1000, maxExp 1500 and card_exp 1250, the gap is 250 out of 500, so the value is
                // 0.5 and the label shows "50%". A gap of zero or less gives 0.
                int minExp = 0;
                if (Maxlevel > 1)
                    minExp = NDataManager.GetCardLevelExp(Maxlevel, mCardInst.GetCardGrade());

                int maxExp = NDataManager.GetCardLevelExp(Maxlevel + 1, mCardInst.GetCardGrade());

                int currentGap = (System.Convert.ToInt32(mCardInst.BaseInfo.card_exp)) - minExp;

                fExpPercent = 0f;
                if (currentGap > 0)
                {
                    int max_min = maxExp - minExp;
                    fExpPercent = (float)currentGap / (float)max_min;
                }
            }
            else
            {
                // 만랩일때는 100%로 표시해줌
                fExpPercent = 1f;
            }

            if (m_SliderExp != null)
            {
                m_SliderExp.value = fExpPercent;
            }

            // The label shows "Max" at the cap. A fraction of 1 or more below the cap shows "0%".
            // Anything else is floored, so 0.999 shows "99%".
            if (m_txExpPercent != null)
            {
                if (Maxlevel >= MaxLv)
                    m_txExpPercent.text = "Max";
                else if (fExpPercent >= 1f)
                    m_txExpPercent.text = String.Format("{0}%", 0);
                else
                    m_txExpPercent.text = String.Format("{0}%", Mathf.FloorToInt(fExpPercent * 100f));
            }
        }

        // Leader status is the user's master card check on the instance guid, and SetLeader later
        // applies it.
        if (mCardInst != null && NUserInstance.sm_Instance != null)
        {
            m_Leader = NUserInstance.sm_Instance.IsMasterCard(mCardInst.m_CardGuid);
        }

        // The class label appears only for card classes whose enum value is 5 or more. It shows
        // the enum name in the class colour.
        if (m_CardClassObj != null && ((int)mCardData.m_CardClass >= 5))
        {
            m_CardClassObj.SetActive(true);

            if (m_txCardClass != null)
            {
                m_txCardClass.text = mCardData.m_CardClass.ToString();
                m_txCardClass.color = NCardData.GetCardClassColor(mCardData.m_CardClass);
            }
        }

        // These run after the widgets are filled so that the stored flags win. Passing false to
        // SetSelected keeps a redraw from writing selection into the troop inventory.
        InitPeriod();
        SetSelected(m_Selected, false);
        SetLeader(m_Leader);

        // The enhance amplifier badge needs the enhance manager to exist and an amplifier above
        // 1.0. Its text comes from a localized format string with the amplifier value.
        if (NEnhanceManager.sm_Instance != null)
        {
            if (m_objEnhanceAmp != null &&
                Card_Data != null &&
                Card_Data.m_EnhanceAmp > 1.0f)
            {
                m_objEnhanceAmp.SetActive(true);
                if (m_lbEnhanceAmp != null)
                {
                    m_lbEnhanceAmp.text = string.Format(NUtil.Localize("Format_EnhanceAMP"), Card_Data.m_EnhanceAmp);
                }
            }
        }

        // On the road-trial deck, a card whose HP rate is zero is drawn as not existing for this
        // refresh.
        bool bExistCard = m_IsExist;
        if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_RoadTrialDeck && mCardInst != null && mCardInst.BaseInfo != null)
        {
            if ((byte)mCardInst.BaseInfo.road_trial_hp_rate == 0)
                bExistCard = false;
        }

        SetExistCard(bExistCard);

        // Both road-trial stages force the HP and MP bars on. Because SetShowHpMana also stores
        // the flag, the bars stay on through later InitCardInfo calls.
        if (NSession.sm_Session != null)
        {
            if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_RoadTrial
                || NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_RoadTrialDeck)
            {
                SetShowHpMana(true);
            }
        }

        // On a non-angel infinity tower deck, cards whose attribute differs from the tower's
        // attribute get the disable overlay. A matching card gets it hidden.
        if (NInfiniteInven.sm_Instance != null)
        {
            if (!NInfiniteInven.sm_Instance.IsAngelTower && NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_InfinityDeck && mCardInst != null
                && NInfiniteInven.sm_Instance != null && NInfiniteInven.sm_Instance.TowerData != null && m_DisableObj != null)
            {
                m_DisableObj.SetActive(NInfiniteInven.sm_Instance.TowerData.m_Attribute != mCardInst.CardData.m_Attribute);
            }
        }

        // The max-level badge comes from the user's card library, keyed by card index. A missing
        // entry or one not at max level leaves the badge hidden.
        if (Card_Data != null)
        {
            NCardLIbraryInfo card;
            NUserInstance.sm_Instance.ExistedCardData.TryGetValue(System.Convert.ToUInt32(Card_Data.m_CardIndex), out card);
            if (card != null)
            {
                if (card.is_max_level)
                {
                    if (SpMaxLevel)
                        SpMaxLevel.gameObject.SetActive(true);
                }
            }

            if (NTutorialManagerGui.sm_Instance != null && NPostHeroChoiceGui.sm_Instance != null)
            {
                if (NDataManager.sm_Instance != null)
                {
                    if (NDataManager.sm_Instance.IsHotCard(Card_Data.m_CardGroup))
                    {
                        if (m_RecommandHero)
                            m_RecommandHero.SetActive(true);
                    }
                }
            }
        }

        UpdateEmphasis();

        // Ban marking applies only inside guild deck or guild war attack views, and only once the
        // guild war state is Ready or later. The enemy guild's banned country is compared with the
        // card's country, and no ban country means no mark.
        bool bCardViewer = ((NGuildDeckManager.sm_GuildDeckManagerInst != null) || (NGuildWarAttackDlg.sm_Instance != null));

        if (m_GuildWarBan != null && bCardViewer)
        {
            bool bBan = false;
            NCountry banCountry = NCountry.None;

            if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.WarState >= NGuildWarState.Ready)
            {
                if (NGuildInven.sm_Instance.GuildWarInst != null && NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo != null)
                {
                    banCountry = (NCountry)NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo.enemy_guild_ban_country;
                }
            }

            if (banCountry != NCountry.None)
                bBan = (Card_Data != null && Card_Data.m_Country == banCountry);

            m_GuildWarBan.SetActive(bBan);
        }

        // Shows the owning player's nickname while the guild send-troop list GUI is open.
        if (m_OwnerName != null && NGuildSendTroopListGui.sm_Instance != null)
        {
            m_OwnerName.text = mCardInst.Owner_NickName;
        }
    }

    /// <summary>
    /// Shows the duplicate count as "+N", so CardCnt 3 reads "+3", and only when m_bShwoCardCnt is
    /// set. Otherwise the label is hidden.
    /// </summary>
    public void UpdateCardCount()
    {
        if (m_lbCount != null)
        {
            if (m_bShwoCardCnt)
            {
                m_lbCount.gameObject.SetActive(true);
                m_lbCount.text = String.Format("+{0}", CardCnt);
            }
            else
            {
                m_lbCount.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Colours the team label with highlight colour (1, 0.66, 0) when the card sits in a deck of
    /// the troop type the current stage uses, and white otherwise. The Base troop type checks the
    /// config's last-used deck. Road trial additionally requires an HP rate above zero, so a fallen
    /// card is not highlighted.
    /// </summary>
    public void UpdateEmphasis()
    {
        TroopType tType = TroopType.None;
        NTroopsNo curDeck = NTroopsNo.TroopsNo_None;

        //강조 표시가 되어야 하는 부대, 스테이지 별 처리
        if (NSession.sm_Session != null)
            tType = NSession.sm_Session.GetStageTroopType();

        bool isHighLight = false;

        switch (tType)
        {
            case TroopType.None:
                break;

            case TroopType.Troop_Base:
                {
                    curDeck = NTroopsNo.TroopsNo_None;
                    if (Card_Inst != null)
                        curDeck = Card_Inst.GetTroopNo(tType, (NTroopsNo)NConfigManager.LastDeck);

                    // A troop number of 0 means the card is not placed in that troop type.
                    if ((int)curDeck != 0)
                        isHighLight = true;
                }
                break;

            case TroopType.Troop_RoadTrial:
                {
                    curDeck = NTroopsNo.TroopsNo_None;
                    if (Card_Inst != null)
                    {
                        curDeck = Card_Inst.GetTroopNo(tType);
                        if ((int)curDeck != 0)
                            isHighLight = ((byte)Card_Inst.BaseInfo.road_trial_hp_rate > 0);
                    }
                }
                break;

            default:
                {
                    curDeck = NTroopsNo.TroopsNo_None;
                    if (Card_Inst != null)
                        curDeck = Card_Inst.GetTroopNo(tType);

                    if ((int)curDeck != 0)
                        isHighLight = true;
                }
                break;
        }

        if (TxTeam != null)
            TxTeam.color = isHighLight ? new Color(1f, 0.66f, 0f) : Color.white;
    }

    //=====================업데이트 함수 설정(그외 UI)=====================

    public virtual void Update() //매프레임 체크
    {
        if (m_bPeriod)
            UpdatePriodTime();

        // Restores road-trial HP and MP once a new entry day begins. This applies to own cards
        // below 100 in either rate, outside the Game stage. If the stored entry day differs from
        // the day-of-year of the road trial's current entry date, both rates are set to 100, the
        // day is recorded and the card is redrawn.
        if (m_IsMyCard && mCardInst != null && mCardInst.BaseInfo != null)
        {
            if ((byte)mCardInst.BaseInfo.road_trial_hp_rate < 100 || (byte)mCardInst.BaseInfo.road_trial_mp_rate < 100)
            {
                if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null)
                {
                    if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Game)
                    {
                        if ((ushort)mCardInst.BaseInfo.road_trial_enter_day
                            != NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialEnterDate.DayOfYear)
                        {
                            mCardInst.BaseInfo.road_trial_enter_day = (ushort)NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialEnterDate.DayOfYear;
                            mCardInst.BaseInfo.road_trial_hp_rate = (byte)100;
                            mCardInst.BaseInfo.road_trial_mp_rate = (byte)100;
                            SetExistCard(true);
                            // After the reset both rates are 100, so the outer condition fails on
                            // the next frame and the redraw happens only once per new day.
                            UpdateByCardInst();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Decides period-card state. Without a cover object, m_bPeriod stays false and no countdown
    /// runs. For a period card with seconds left, the countdown label shows and the cover hides.
    /// With zero or fewer seconds, the cover shows as expired. Non-period cards hide both.
    /// </summary>
    public void InitPeriod()
    {
        m_bPeriod = false;
        if (m_lbPeriodTime != null)
        {
            m_lbPeriodTime.text = string.Empty;
        }

        if (m_PeriodCover != null)
        {
            if (mCardInst != null && mCardInst.GetPeriodCheck())
            {
                m_PeriodTime = mCardInst.GetPeriodSpareTimeSeconds();
                if (m_PeriodTime > 0)
                {
                    m_bPeriod = true;
                }

                m_PeriodCover.SetActive(!m_bPeriod);
                if (m_lbPeriodTime != null)
                {
                    m_lbPeriodTime.gameObject.SetActive(m_bPeriod);
                }
            }
            else
            {
                m_PeriodCover.SetActive(m_bPeriod);
                if (m_lbPeriodTime != null)
                {
                    m_lbPeriodTime.gameObject.SetActive(m_bPeriod);
                }
            }
        }
    }

    /// <summary>
    /// Sets the cover directly, which also changes what IsExpire reports until the next InitPeriod.
    /// </summary>
    public void SetPeriod(bool b)
    {
        if (m_PeriodCover != null)
        {
            m_PeriodCover.SetActive(b);
        }
    }

    /// <summary>
    /// Expiry is read from the cover's visibility, so it reflects the last InitPeriod or SetPeriod
    /// call, and it is false when no cover is assigned.
    /// </summary>
    public bool IsExpire()
    {
        if (m_PeriodCover != null)
        {
            return m_PeriodCover.activeSelf;
        }
        return false;
    }

    /// <summary>
    /// Stores the flag and shows or hides both bars. When shown, a rate of 0 to 100 maps to fill 0
    /// to 1, so 45 gives 0.45. The clamp keeps larger rates at 1.
    /// </summary>
    public void SetShowHpMana(bool show)
    {
        m_ShowHpMana = show;

        if (m_HpBar != null)
            m_HpBar.gameObject.SetActive(show);
        if (m_ManaBar != null)
            m_ManaBar.gameObject.SetActive(show);

        if (show && mCardInst != null)
        {
            if (m_HpBar != null)
            {
                m_HpBar.fillAmount = Mathf.Clamp((byte)mCardInst.BaseInfo.road_trial_hp_rate / 100.0f, 0f, 1f);
            }

            if (m_ManaBar != null)
            {
                m_ManaBar.fillAmount = Mathf.Clamp((byte)mCardInst.BaseInfo.road_trial_mp_rate / 100.0f, 0f, 1f);
            }
        }

        // The check reads the HP bar's current fill even when the bars are hidden, so an earlier
        // zero fill still counts. This method only ever turns m_DisableObj on.
        if (m_DisableObj && m_HpBar != null)
        {
            if (m_HpBar.fillAmount == 0.0f)
                m_DisableObj.SetActive(true);
        }

    }

    /// <summary>
    /// Rebuilds the countdown only when the remaining seconds change. It picks the two largest
    /// non-zero units: 1 day 5 hours uses the day/hour format, and 12 minutes 30 seconds uses the
    /// minute/second format. Once nothing remains, it clears m_bPeriod, hides the label and calls
    /// InitPeriod, which shows the expired cover for a period card.
    /// </summary>
    public void UpdatePriodTime()
    {
        if (Card_Inst == null || m_lbPeriodTime == null)
            return;

        string timeString = string.Empty;
        var time = Card_Inst.GetPeriodSpareTimeSeconds();
        if (m_PeriodTime != time)
        {
            m_PeriodTime = time;
            // A negative remainder is stored as 0.
            if (m_PeriodTime <= 0)
            {
                m_PeriodTime = 0;
            }

            var spared = Card_Inst.GetPeriodSpareTimeSpan();
            if (spared.Days > 0)
            {
                timeString =
                    string.Format(NUtil.Localize("Fomat_Time_D_H"), spared.Days, spared.Hours);
            }
            else if (spared.Hours > 0)
            {
                timeString =
                    string.Format(NUtil.Localize("Fomat_Time_H_M"), spared.Hours, spared.Minutes);
            }
            else if (spared.Minutes > 0)
            {
                timeString =
                    string.Format(NUtil.Localize("Fomat_Time_M_S"), spared.Minutes, spared.Seconds);
            }
            else if (spared.Seconds > 0)
            {
                timeString =
                    string.Format(NUtil.Localize("Fomat_Time_S"), spared.Seconds);
            }
            else
            {
                m_bPeriod = false;
            }

            m_lbPeriodTime.text = timeString;
            m_lbPeriodTime.gameObject.SetActive(m_bPeriod);

            if (m_bPeriod == false)
                InitPeriod();
        }
    }

    //=====================UI 이벤트씬에서만 작동(그 외 UI)=====================

    protected void OnClickProcess()   //프로세스를 체크하기위해 이벤트 작동
    {
        if (NSession.sm_Session)
        {
            // The first click marks this card in the post hero choice GUI, and clicking the
            // already-marked card again opens its book detail.
            if (m_IsPostCheck)
            {
                if (NPostHeroChoiceGui.sm_Instance != null && NPostHeroChoiceGui.sm_Instance != null)
                {
                    if (NPostHeroChoiceGui.sm_Instance.m_SelectCard == this)
                        OnClick_BooksDetail();
                    else
                        NPostHeroChoiceGui.sm_Instance.SetSelectCard(this);
                }

                return;
            }

            if (NHeroManager.sm_Instance != null)
                NHeroManager.sm_Instance.m_selectCard = this;

            // Duplicates are grouped: with the overlap option on and a positive count, the click
            // opens the overlap dialog for the card group and skips stage handling.
            if (mCardInst != null && NConfigManager.CardOverlap && (CardCnt > 0) && !m_bFromCardSelector)
            {
                GameObject goDlg = null;
                if (NManagerBase.sm_BaseInstance != null)
                {
                    goDlg = NManagerBase.sm_BaseInstance.PushDialog(
                        "bundle/gui/hero/NPanelHeroOverlapDlg.prefab",
                        GameLoad.CachingType.Mortality_LoadStep);
                }

                if (goDlg != null)
                {
                    var ngui = goDlg.GetComponent<NPanelHeroOverlapDlg>();
                    ngui.CardGroup = mCardInst.CardData.m_CardGroup;
                }

                return;
            }

            // Branches that open a confirm box or keep working with the overlap panel set this
            // false so the panel is not closed under them.
            bool bCloseOverlapPanel = true;
            switch (NSession.sm_Session.CurrentStage)
            {
                // On the adventure stage, an open mercenary dialog takes the card, and a failed
                // registration ends the click. Without that dialog, the adventure start popup is
                // queued again and the scene moves to the hero screen for an own card or to book
                // detail for another player's card.
                case NSceneStage.SceneStage_Aventure:
                    if (mCardInst == null)
                        return;

                    if (NMercenaryDlg.sm_Instance != null)
                    {
                        if (!NMercenaryDlg.sm_Instance.SetRegistSelectMercenary(this))
                            return;
                    }
                    else
                    {
                        if (NPopupManager.sm_Instance != null)
                        {
                            if (NStageInstance.sm_Instance != null 
                                && NStageInstance.sm_Instance.TryGameData != null
                                && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
                            {
                                NPopupManager.sm_Instance.Add_Adventure("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab",
                                NStageInstance.sm_Instance.TryGameData.TryStageData, 0.2f);
                            }
                        }

                        if (NManagerBase.sm_BaseInstance != null)
                        {
                            if (mCardInst.IsMyCard())
                                NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Hero);
                            else
                            {
                                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_BookDetail;
                                NSession.sm_Session.m_SelectCardDataIndex = mCardData.m_CardIndex;
                                NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_BooksDetail);
                            }
                        }
                    }
                    break;

                // Daily dungeon clicks re-queue the daily start popup with the chosen dungeon and
                // difficulty, then change scene like the adventure case.
                case NSceneStage.SceneStage_Daily:
                    if (mCardInst == null)
                        return;

                    if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Daily
                        && NDailyDungeonManager.sm_Instance != null
                        && NDailyDungeonManager.sm_Instance.SendData != null)
                    {
                        NPopupManager.sm_Instance.Add_Daily("bundle/gui/daily/NStartDailyGameDlgPreFab.prefab",
                            NDailyDungeonManager.sm_Instance.SendData.m_selectDaily, NDailyDungeonManager.sm_Instance.SendData.m_Difficulty, 0.2f);
                    }

                    if (NManagerBase.sm_BaseInstance != null)
                    {
                        if (mCardInst.IsMyCard())
                            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Hero);
                        else
                        {
                            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_BookDetail;
                            NSession.sm_Session.m_SelectCardDataIndex = mCardData.m_CardIndex;
                            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_BooksDetail);
                        }
                    }
                    break;

                // Infinite selection goes straight to the hero screen for an own card, and to book
                // detail otherwise, including when no instance is bound.
                case NSceneStage.SceneStage_InfiniteSelect:
                    if (NManagerBase.sm_BaseInstance != null)
                    {
                        if (mCardInst != null && mCardInst.IsMyCard())
                            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Hero);
                        else
                        {
                            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_BookDetail;
                            NSession.sm_Session.m_SelectCardDataIndex = mCardData.m_CardIndex;
                            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_BooksDetail);
                        }
                    }
                    break;

                // The hero stage works in one of three modes, checked in order: sell,
                // decomposition, or plain detail view.
                case NSceneStage.SceneStage_Hero:
                    if (mCardInst == null)
                        return;

                    // In sell mode, leader, sent-troop and training cards get a message, and
                    // mercenaries are silently ignored. A free card toggles in the sell list, but
                    // if AddSellHeroInfo refuses, the selection stays off. A locked or troop-bound
                    // card opens the transcend check dialog instead.
                    if (NHeroSellInfoGui.sm_Instance != null)
                    {
                        if (mCardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Hero_Sell_0005"),
                                null,
                                string.Empty);
                        }
                        else if (mCardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Hero_Sell_0004"),
                                null,
                                string.Empty);
                        }
                        else if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Hero_Sell_0009"),
                                null,
                                string.Empty);
                        }                        
                        else if (mCardInst.IsMercenary)
                        {
                            return;
                        }
                        else if (AvailableCards())
                        {
                            if (m_Selected)
                            {
                                if (Card_Inst != null)
                                {
                                    NHeroSellInfoGui.sm_Instance.RemoveSellHeroInfo(Card_Inst.Card_Seq);
                                }
                                m_Selected = false;
                            }
                            else
                            {
                                if (!NHeroSellInfoGui.sm_Instance.AddSellHeroInfo(Card_Inst, false))
                                    return;
                                m_Selected = true;
                            }

                            SetSelected(m_Selected);
                        }
                        else
                        {
                            SetTranscendCheck();
                        }
                        return;
                    }
                    else if (NHeroDecompositionGui.sm_Instance != null)
                    {
                        if (mCardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Hero_Decomposition_0005"),
                                null,
                                string.Empty);
                        }
                        else if (mCardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Hero_Decomposition_0004"),
                                null,
                                string.Empty);
                        }
                        else if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Hero_Decomposition_0008"),
                                null,
                                string.Empty);
                        }
                        else if (mCardInst.IsMercenary)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Hero_Decomposition_0009"),
                                null,
                                string.Empty);
                        }
                        else if (AvailableCards())
                        {
                            if (m_Selected)
                            {
                                if (Card_Inst != null)
                                {
                                    NHeroDecompositionGui.sm_Instance.RemoveDecompositionHeroInfo(Card_Inst.Card_Seq);
                                }
                                m_Selected = false;
                            }
                            else
                            {
                                if (!NHeroDecompositionGui.sm_Instance.AddDecompositionHeroInfo(Card_Inst))
                                    return;
                                m_Selected = true;
                            }

                            SetSelected(m_Selected);
                        }
                        else
                        {
                            SetTranscendCheck();
                        }
                        return;
                    }
                    else
                    {
                        if (mCardInst.IsSendTroop)
                        {
                            NMessageBoxYesNo.OpenMessageBoxYesNo(
                                NUtil.Localize("Message_Guild_SendTroop_ErrToGuildMenu"),
                                new NEventDelegate(this, "GotoGuildSendTroopMenu"),
                                null);
                            return;
                        }
                        else if (mCardInst.IsSendTraining)
                        {
                            NMessageBoxYesNo.OpenMessageBoxYesNo(
                                NUtil.Localize("Message_Guild_SendTraining_ErrToGuildMenu"),
                                new NEventDelegate(this, "GotoGuildDungenMenu"),
                                null);
                            return;
                        }
                        else
                        {
                            NSession.sm_Session.SelectCardGuid = mCardInst.BaseInfo.card_seq.ToString();
                            if (NHeroManager.sm_Instance != null)
                                NHeroManager.sm_Instance.ChangeToDetail();
                        }
                    }
                    break;

                // On the item stage, an open devil crystal panel takes the card. Otherwise the
                // hero detail view opens, with the session action set to hero detail.
                case NSceneStage.SceneStage_Item:
                    if (NItemDevilCristal.sm_Instance != null)
                    {
                        if (mCardInst != null)
                        {
                            NSession.sm_Session.SelectCardGuid = mCardInst.BaseInfo.card_seq.ToString();
                            if (NItemManager.sm_Instance)
                                NItemManager.sm_Instance.ChangeToDevilCrystal();
                        }
                    }
                    else
                    {
                        if (mCardInst != null)
                        {
                            NSession.sm_Session.SelectCardGuid = mCardInst.BaseInfo.card_seq.ToString();
                            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;
                            if (NItemManager.sm_Instance)
                                NItemManager.sm_Instance.ChangeToDetail();
                        }
                    }                                 
                    break;

                // Guild clicks are refused first for expired period cards, training cards, and
                // locked or troop-bound cards. After that, the open guild panel decides the
                // action: send-deck troop selection, gate management, or training.
                case NSceneStage.SceneStage_Guild:  //길드                 
                    var cardInst = mCardInst;
                    if (cardInst == null)
                        return;

                    if (IsExpire())
                    {
                        NOkMessageBox.OpenMessageBox(
                            NUtil.Localize("Label_Common_Notify"),
                            NUtil.Localize("Message_Guild_SendTroop_Err_PeriodHero"),
                            null,
                            string.Empty);
                        return;
                    }

                    if (cardInst.IsSendTraining)
                    {
                        NOkMessageBox.OpenMessageBox(
                            NUtil.Localize("Label_Common_Notify"),
                            NUtil.Localize("Message_Guild_SendTraining_Err"),
                            null,
                            string.Empty);
                        return;
                    }

                    if (!AvailableCards())
                    {
                        SetTranscendCheck();
                        return;
                    }

                    // Send-deck selection refuses the leader, any click during war Ready or War,
                    // and cards already in a guild gate troop among the sent troops. It then
                    // toggles the card in or out of the send list.
                    if (NPanelGuildSendDeckTroopDlg.sm_Instance != null)
                    {
                        if (cardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("IsMasterCard"),
                                null,
                                string.Empty);
                            return;
                        }

                        if (NGuildInven.sm_Instance != null)
                        {
                            if (NGuildInven.sm_Instance.WarState == NGuildWarState.Ready
                                || NGuildInven.sm_Instance.WarState == NGuildWarState.War)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Cant_Troop_Send_In_War"),
                                    null,
                                    string.Empty);
                                return;
                            }

                            //길드 수성부대 중에 해당 카드가 있으면 파견부대에 추가 할 수 없음.
                            NCardInstance findCard = null;
                            if (NGuildInven.sm_Instance.SendTroops != null)
                                findCard = Array.Find(NGuildInven.sm_Instance.SendTroops, s => s.Card_Seq == cardInst.Card_Seq);
                            if (findCard != null)
                            {
                                NTroopsNo troopsNo = findCard.GetTroopNo(TroopType.Troop_GuildGate);
                                if ((int)troopsNo != 0)
                                {
                                    NOkMessageBox.OpenMessageBox(
                                        NUtil.Localize("Label_Common_Notify"),
                                        NUtil.Localize("ERROR_GUILD_CARD_SEND_EXIST_TROOP"),
                                        null,
                                        string.Empty);
                                    return;
                                }
                            }
                        }

                        // Removing a card that is equipped in the gate deck asks for confirmation
                        // first. The yes button calls _GuildSendDeckTroopRemove by name.
                        if (m_Selected)
                        {
                            if (cardInst.IsEquipGateDeck())
                            {
                                NMessageBoxYesNo.OpenMessageBoxYesNo(
                                    NUtil.Localize("Message_Guild_SendTroop_Cancel_ArrangeGuild"),
                                    new NEventDelegate(this, "_GuildSendDeckTroopRemove"),
                                    null);
                                return;
                            }
                            else
                                _GuildSendDeckTroopRemove();
                        }
                        else
                        {
                            // On a successful add, the matching card view in the hero deck
                            // inventory is checked as well, so both lists show the selection.
                            if (NPanelGuildSendDeckTroopDlg.sm_Instance.AddSelectCard(cardInst))
                            {
                                if (NHeroDeckInvenGui.sm_Instance)
                                {
                                    NUpdateCardInstInfo CharCardGui = null;
                                    CharCardGui = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid(cardInst.Card_Seq);
                                    if (CharCardGui != null && CharCardGui != this)
                                        CharCardGui.SetSelected(true);
                                }
                                SetSelected(true);
                            }
                            else
                            {
                                // A failed add shows a message only when the send troop is full.
                                // Other failures are silent.
                                if (NPanelGuildSendDeckTroopDlg.sm_Instance.IsFullTroopSend())
                                {
                                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("CantSelectNoMore"), null, string.Empty);
                                }
                            }
                        }
                    }
                    else if (NPanelGuildGateManagementDlg.sm_Instance != null)
                    {
                        if (cardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("IsMasterCard"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (NGuildInven.sm_Instance != null)
                        {
                            if (NGuildInven.sm_Instance.WarState == NGuildWarState.War)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Cant_Gate_Deck_In_War"),
                                    null,
                                    string.Empty);
                                return;
                            }
                        }

                        NPanelGuildGateManagementDlg.sm_Instance.ClearGuildTroopIn();

                        if (NPanelGuildHeroDetailDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
                        {
                            var dlgGo = NGuildManager.sm_Instance.PushDialog(
                                "bundle/gui/guild/NPanelGuildHeroDetailDlg.prefab",
                                GameLoad.CachingType.Mortality_LoadStep);

                            if (dlgGo != null)
                            {
                                NPanelGuildHeroDetailDlg detailDlg = dlgGo.GetComponent<NPanelGuildHeroDetailDlg>();
                                if (detailDlg != null)
                                {
                                    detailDlg.CardInst = cardInst;
                                }
                            }
                            
                        }
                    }

                    else if (NGuildTrainingGui.sm_Instance != null)
                    {
                        if (cardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTroop_Err"),
                                null,
                                string.Empty);
                            return;
                        }

                        if (NGuildTrainingGui.sm_Instance.IsSetTrainning(cardInst))
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_ErrSlotWait"),
                                null,
                                string.Empty);
                            return;
                        }

                        if (NGuildTrainingGui.sm_Instance.GetEmptyTrainingSlot() == null)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_ErrShortageSlot"),
                                null,
                                string.Empty);
                            return;
                        }

                        if (cardInst.IsPossibleLevelUp)
                        {
                            bCloseOverlapPanel = false;
                            NMessageBoxYesNo.OpenMessageBoxYesNo(
                                NUtil.Localize("Message_Guild_SendTraining_Ask"),
                                new NEventDelegate(this, "SetTraining"),
                                new NEventDelegate(this, "SetTrainingNo"));
                        }
                        else
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_ErrCannotLevelUp"),
                                null,
                                string.Empty);
                        }
                    }

                    break;

                // The send-troop stage names the first troop type the card belongs to. For those
                // troop-type messages, the branch ends without toggling, and the overlap panel is
                // still closed. Other refusals return immediately, and only an unassigned card
                // with a guild inventory toggles its selection.
                case NSceneStage.SceneStage_GuildSendTroop:
                    if (mCardInst == null)
                        return;

                    if (mCardInst.BaseInfo == null)
                        return;

                    if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_Base)) > 0) //파티 부대
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Message_Hero_SellPartyHeroErr_Name"),
                                NUtil.Localize("Message_Hero_SellPartyHeroErr"),
                                null,
                                string.Empty);
                    }
                    else if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_Pvp)) > 0) //아레나
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("GetTroopNo_Troop_Pvp"),
                                null,
                                string.Empty);
                    }
                    else if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_Invade)) > 0)
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("GetTroopNo_Troop_Invade"),
                                null,
                                string.Empty);
                    }
                    else if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_Raid)) > 0) //공략
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                "GetTroopNo_Troop_Raid",
                                null,
                                string.Empty);
                    }
                    else if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_Tower)) > 0) //무한
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                "GetTroopNo_Troop_Infinity",
                                null,
                                string.Empty);
                    }
                    else if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_Dragon)) > 0) //드래곤
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                "GetTroopNo_Troop_Dragon",
                                null,
                                string.Empty);
                    }
                    else if ((int)(mCardInst.BaseInfo.GetTroopNo(TroopType.Troop_GuildWar)) > 0)
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("GetTroopNo_Troop_GuildWar"),
                                null,
                                string.Empty);
                    }
                    else if (mCardInst.IsSendTroop)
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("IsSendTroop"),
                                null,
                                string.Empty);
                        return;
                    }
                    else if (mCardInst.IsSendTroop)
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("IsSendTroop"),
                                null,
                                string.Empty);
                        return;
                    }
                    else if (mCardInst.IsMasterCard())
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("IsMasterCard"),
                                null,
                                string.Empty);
                        return;
                    }
                    else if (mCardInst.IsSendTraining)
                    {
                        NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_Err"),
                                null,
                                string.Empty);
                        return;
                    }
                    else
                    {
                        if (NGuildInven.sm_Instance == null)
                            return;

                        m_Selected = !m_Selected;
                        SetSelected(m_Selected);
                    }
                    break;

                // Only the flag flips here. The check mark and troop inventory are not updated.
                case NSceneStage.SceneStage_RandLevel:
                    m_Selected = !m_Selected;
                    break;

                // Enhance keeps the overlap panel open. Leader, sent-troop, training and mercenary
                // cards are refused before the material checks.
                case NSceneStage.SceneStage_Enhance:
                    bCloseOverlapPanel = false;
                    if (mCardInst != null)
                    {
                        if (mCardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_HeroEnhant_HeroLeader_Err"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_HeroEnhant_GuildErr"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_Err"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsMercenary)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_HeroEnhant_MercenaryErr"),
                                null,
                                string.Empty);
                            return;
                        }

                        if (AvailableCards())
                        {
                            // Warnings appear only when selecting, and only the first matching one
                            // is shown: grade 5 or more, Core job, transcendence material group,
                            // then already transcended. Confirming calls EnchantSelect, and
                            // deselecting skips the warnings.
                            if (!m_Selected)
                            {
                                if (mCardInst.GetCardGrade() >= 5)
                                {
                                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                                        NUtil.Localize("Message_HeroRf_Use5GradeHero"),
                                        new NEventDelegate(this, "EnchantSelect"),
                                        null);
                                    return;
                                }
                                else if (mCardInst.GetJobType() == NJobType.Core)
                                {
                                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                                        NUtil.Localize("Message_HeroEnhant_0005"),
                                        new NEventDelegate(this, "EnchantSelect"),
                                        null);
                                    return;
                                }
                                else if (mCardInst.CardData.m_CardGroup == (int)NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_MATERIAL_GROUP_INDEX)
                                {
                                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                                        NUtil.Localize("Message_HeroEnhant_Flor"),
                                        new NEventDelegate(this, "EnchantSelect"),
                                        null);
                                    return;
                                }
                                else if (mCardInst.m_CardTranscendence > 0)
                                {
                                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                                        NUtil.Localize("Message_HeroEnhant_0006"),
                                        new NEventDelegate(this, "EnchantSelect"),
                                        null);
                                    return;
                                }
                            }

                            EnchantSelect();
                        }
                        else
                        {
                            SetTranscendCheck();
                        }
                    }
                    break;

                // In compose, the first free card clicked becomes the owner card, and clicking the
                // owner again does nothing. Any other free card toggles as material. A break here
                // leaves the switch, so the overlap panel still closes.
                case NSceneStage.SceneStage_Compose:
                    if (mCardInst != null)
                    {
                        if (mCardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"),
                                                        NUtil.Localize("Message_Reborn_HeroLeader_Err"),
                                                        null,
                                                        string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Reborn_Name"),
                                                        NUtil.Localize("Message_Transcend_GuildErr"),
                                                        null,
                                                        string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_Err"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsMercenary)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_CantUse_MercenaryErr"),
                                null,
                                string.Empty);
                            return;
                        }

                        if (AvailableCards())
                        {
                            if (NSceneHeroComposeGui.sm_Instance != null)
                            {
                                if (NSceneHeroComposeGui.sm_Instance)
                                {
                                    if (NSceneHeroComposeGui.sm_Instance.m_OwnerCard == null)
                                    {
                                        NSceneHeroComposeGui.sm_Instance.SetOwnerCard(mCardInst);
                                        break;
                                    }
                                    else if (NSceneHeroComposeGui.sm_Instance.IsOwnerCard(mCardInst))
                                        break;
                                }

                                m_Selected = !m_Selected;
                                SetSelected(m_Selected);
                                NSceneHeroComposeGui.sm_Instance.SetMaterialCard(this, m_Selected);
                            }
                        }
                        else
                        {
                            SetTranscendCheck();
                        }
                    }
                    break;

                // Special compose has two modes. With the material GUI open, the card is vetted
                // and registered as material. With only the compose scene open, the click picks or
                // clears the target card data.
                case NSceneStage.SceneStage_SpecialCompose:
                    if (NSpecialComposeUseMaterialGui.sm_Instance != null)
                    {
                        if (mCardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Transcend_Err_Name"),
                                                        NUtil.Localize("Message_Transcend_GuildErr"),
                                                        null,
                                                        string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_Err"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_Err"),
                                null,
                                string.Empty);
                            return;
                        }                        
                        if (mCardInst.IsMercenary)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_CantUse_MercenaryErr"),
                                null,
                                string.Empty);
                            return;
                        }

                        // A period card opens the unlock popup through PeriodCheckDlg and is not
                        // used as material.
                        if (mCardInst != null && PeriodCheckDlg())
                        {
                                return;
                        }

                        if (AvailableCards())
                        {
                            // Transcended or enhanced cards ask for confirmation before being used
                            // up. Confirming calls SpecialTranscendSelect.
                            if (!m_Selected)
                            {
                                if (mCardInst.m_CardTranscendence > 0)
                                {
                                    NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Material_InTransHero_Warring"),
                                                                        new NEventDelegate(this, "SpecialTranscendSelect"),
                                                                        null);
                                    return;
                                }
                                if (mCardInst.EnhancePoint > 0)
                                {
                                    NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Material_InEnhanceHero_Warring"),
                                                                        new NEventDelegate(this, "SpecialTranscendSelect"),
                                                                        null);
                                    return;
                                }
                            }

                            SpecialTranscendSelect();
                        }
                        else
                        {
                            SetTranscendCheck();
                        }
                    }
                    else if (NSceneHeroSpecialComposeGui.sm_Instance != null)
                    {
                        m_Selected = !m_Selected;
                        SetSelected(m_Selected);
                        if (NHeroSpecialComposeInvenGui.sm_Instance != null)
                            NHeroSpecialComposeInvenGui.sm_Instance.ShowSelectBox(Card_Data, m_Selected);
                        if (m_Selected)
                            NSceneHeroSpecialComposeGui.sm_Instance.SelectCardData = Card_Data;
                        else
                            NSceneHeroSpecialComposeGui.sm_Instance.SelectCardData = null;
                    }

                    break;

                // Transcend applies the usual refusals, then asks before using an already
                // transcended card as material. Confirmation calls TranscendSelect.
                case NSceneStage.SceneStage_Transcend:
                    if (mCardInst != null)
                    {
                        if (mCardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Transcend_Err_Name"),
                                                        NUtil.Localize("Message_Transcend_LeaderErr"),
                                                        null,
                                                        string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Transcend_Err_Name"),
                                                        NUtil.Localize("Message_Transcend_GuildErr"),
                                                        null,
                                                        string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_Err"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsMercenary)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_CantUse_MercenaryErr"),
                                null,
                                string.Empty);
                            return;
                        }

                        if (AvailableCards())
                        {
                            if (!m_Selected)
                            {
                                if (mCardInst.m_CardTranscendence > 0)
                                {
                                    NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Transcend_0003"),
                                                                        new NEventDelegate(this, "TranscendSelect"),
                                                                        null);
                                    return;
                                }
                            }

                            TranscendSelect();
                        }
                        else
                        {
                            SetTranscendCheck();
                        }
                    }
                    break;

                // Promote checks sent troop, training, mercenary and leader in that order, then
                // toggles the card as material on the promote root GUI.
                case NSceneStage.SceneStage_Promote:
                    if (mCardInst != null)
                    {
                        if (mCardInst.IsSendTroop)
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Evolution_Err_Name"),
                                                        NUtil.Localize("Message_Reborn_SendTroop_Err"),
                                                        null,
                                                        string.Empty);
                            return;
                        }
                        if (mCardInst.IsSendTraining)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_Guild_SendTraining_Err"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsMercenary)
                        {
                            NOkMessageBox.OpenMessageBox(
                                NUtil.Localize("Label_Common_Notify"),
                                NUtil.Localize("Message_CantUse_MercenaryErr"),
                                null,
                                string.Empty);
                            return;
                        }
                        if (mCardInst.IsMasterCard())
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Evolution_Err_Name"),
                                                        NUtil.Localize("Message_Reborn_HeroLeader_Err"),
                                                        null,
                                                        string.Empty);
                            return;
                        }
                        if (AvailableCards())
                        {
                            if (NScenePromoteRootGui.sm_Instance != null)
                            {
                                m_Selected = !m_Selected;
                                SetSelected(m_Selected);
                                NScenePromoteRootGui.sm_Instance.SetMaterialCard(this, m_Selected);
                            }
                        }
                        else
                        {
                            SetTranscendCheck();
                        }
                    }

                    break;

                // A challenge stage click moves to the challenge deck. The start popup is
                // re-queued only while the start dialog is open.
                case NSceneStage.SceneStage_Challenge:
                    if (NChallengeManager.sm_Instance)
                        NChallengeManager.sm_Instance.ChangeToChallengeDeck();

                    if (NPopupManager.sm_Instance != null && NStartChallengeDlg.sm_Instance != null)
                        NPopupManager.sm_Instance.Add_Popup(
                            "bundle/gui/challenge/NStartChallengeDlgPrefab.prefab", NSceneStage.SceneStage_Challenge, 0.2f);
                    break;

                case NSceneStage.SceneStage_Survival:
                    if (NSurvivalManager.sm_Instance)
                        NSurvivalManager.sm_Instance.ChangeToSurvivalDeck();
                    break;

                // All deck-editing stages share the hero stage's sell, decomposition and detail
                // handling. The detail path also marks the session as challenge deck editing.
                case NSceneStage.SceneStage_RaidDeck:
                case NSceneStage.SceneStage_RoadTrialDeck:
                case NSceneStage.SceneStage_GuildDeck:
                case NSceneStage.SceneStage_SurvivalDeck:
                case NSceneStage.SceneStage_ChallengeDeck:
                case NSceneStage.SceneStage_InfinityDeck:
                    if (NHeroManager.sm_Instance != null && mCardInst != null)
                    {
                        if (NHeroSellInfoGui.sm_Instance != null)
                        {
                            if (mCardInst.IsMasterCard())
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Hero_Sell_0005"),
                                    null,
                                    string.Empty);
                                // This break leaves the switch, so the overlap panel still closes.
                                // The other refusal messages in this block fall through to the
                                // return further down.
                                break;
                            }
                            else if (mCardInst.IsSendTroop)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Hero_Sell_0004"),
                                    null,
                                    string.Empty);
                            }
                            else if (mCardInst.IsSendTraining)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Guild_SendTraining_Err"),
                                    null,
                                    string.Empty);
                            }
                            else if (mCardInst.IsMercenary)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Hero_Sell_0009"),
                                    null,
                                    string.Empty);
                            }
                            else if (AvailableCards())
                            {
                                if (m_Selected)
                                {
                                    if (Card_Inst != null)
                                    {
                                        NHeroSellInfoGui.sm_Instance.RemoveSellHeroInfo(Card_Inst.Card_Seq);
                                    }
                                    m_Selected = false;
                                }
                                else
                                {
                                    if (!NHeroSellInfoGui.sm_Instance.AddSellHeroInfo(Card_Inst, false))
                                        return;
                                    m_Selected = true;
                                }

                                SetSelected(m_Selected);
                            }
                            else
                            {
                                SetTranscendCheck();
                            }
                            return;
                        }
                        else if (NHeroDecompositionGui.sm_Instance != null)
                        {
                            if (mCardInst.IsMasterCard())
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Hero_Decomposition_0008"),
                                    null,
                                    string.Empty);
                            }
                            else if (mCardInst.IsSendTroop)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Hero_Decomposition_0004"),
                                    null,
                                    string.Empty);
                            }
                            else if (mCardInst.IsSendTraining)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Hero_Decomposition_0008"),
                                    null,
                                    string.Empty);
                            }
                            else if (mCardInst.IsMercenary)
                            {
                                NOkMessageBox.OpenMessageBox(
                                    NUtil.Localize("Label_Common_Notify"),
                                    NUtil.Localize("Message_Hero_Decomposition_0009"),
                                    null,
                                    string.Empty);
                            }
                            else if (AvailableCards())
                            {
                                if (m_Selected)
                                {
                                    if (Card_Inst != null)
                                    {
                                        NHeroDecompositionGui.sm_Instance.RemoveDecompositionHeroInfo(Card_Inst.Card_Seq);
                                    }
                                    m_Selected = false;
                                }
                                else
                                {
                                    if (!NHeroDecompositionGui.sm_Instance.AddDecompositionHeroInfo(Card_Inst))
                                        return;
                                    m_Selected = true;
                                }

                                SetSelected(m_Selected);
                            }
                            else
                            {
                                SetTranscendCheck();
                            }
                            return;
                        }
                        else
                        {
                            if (mCardInst.IsSendTroop)
                            {
                                NMessageBoxYesNo.OpenMessageBoxYesNo(
                                    NUtil.Localize("Message_Guild_SendTroop_ErrToGuildMenu"),
                                    new NEventDelegate(this, "GotoGuildSendTroopMenu"),
                                    null);
                                return;
                            }
                            else if (mCardInst.IsSendTraining)
                            {
                                NMessageBoxYesNo.OpenMessageBoxYesNo(
                                    NUtil.Localize("Message_Guild_SendTraining_ErrToGuildMenu"),
                                    new NEventDelegate(this, "GotoGuildDungenMenu"),
                                    null);
                                return;
                            }
                            else
                            {
                                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_ChallengeDeckEdit;
                                NSession.sm_Session.SelectCardGuid = mCardInst.BaseInfo.card_seq.ToString();
                                if (NHeroManager.sm_Instance != null)
                                    NHeroManager.sm_Instance.ChangeToDetail();
                            }
                        }
                    }
                    break;

                // Book clicks ignore hidden cards for users below Master. The selected guid is
                // cleared because book detail is keyed by the card data index.
                case NSceneStage.SceneStage_Books:
                    if (mCardData != null)
                    {
                        if (!mCardData.m_bShow && (NUserInstance.sm_Instance != null) && (int)NUserInstance.sm_Instance.m_UserType < (int)NUserType_RENEWAL.Master)
                            return;

                        if (NSession.sm_Session)
                        {
                            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_BookDetail;
                            NSession.sm_Session.SelectCardGuid = string.Empty;
                            NSession.sm_Session.m_SelectCardDataIndex = mCardData.m_CardIndex;
                        }
                        NGameBooksManager.sm_Instance.ChangeToDetail();
                    }
                    break;

                case NSceneStage.SceneStage_SpecialBooks:
                    if (mCardData != null)
                    {
                        if (!mCardData.m_bShow && (NUserInstance.sm_Instance != null) && (int)NUserInstance.sm_Instance.m_UserType < (int)NUserType_RENEWAL.Master)
                            return;

                        if (NSession.sm_Session)
                        {
                            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_BookDetail;
                            NSession.sm_Session.SelectCardGuid = string.Empty;
                            NSession.sm_Session.m_SelectCardDataIndex = mCardData.m_CardIndex;
                        }
                        NSpecialBooksManager.sm_Instance.ChangeToDetail();
                    }
                    break;

                case NSceneStage.SceneStage_Invade:
                    if (mCardInst == null)
                        return;

                    // The selected guid is recorded before the sent-troop and training checks, so
                    // it is set even when those checks stop the click.
                    NSession.sm_Session.SelectCardGuid = mCardInst.BaseInfo.card_seq.ToString();

                    if (mCardInst.IsSendTroop)
                    {
                        NMessageBoxYesNo.OpenMessageBoxYesNo(
                            NUtil.Localize("Message_Guild_SendTroop_ErrToGuildMenu"),
                            new NEventDelegate(this, "GotoGuildSendTroopMenu"),
                            null);
                        return;
                    }
                    if (mCardInst.IsSendTraining)
                    {
                        NMessageBoxYesNo.OpenMessageBoxYesNo(
                            NUtil.Localize("Message_Guild_SendTraining_ErrToGuildMenu"),
                            new NEventDelegate(this, "GotoGuildDungenMenu"),
                            null);
                        return;
                    }

                    // Opens the invade troop dialog and initialises it with this card.
                    if (NInvadeManager.sm_Instance != null)
                    {
                        GameObject goDlg = NInvadeManager.sm_Instance.PushDialog("bundle/gui/invade/NPanelInvadeTroopDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
                        if (goDlg != null)
                        {
                            NPanelInvadeTroopDlg selecDlg = goDlg.GetComponent<NPanelInvadeTroopDlg>();
                            selecDlg.InitInvadeTroop(mCardInst);
                        }
                    }
                    break;

                case NSceneStage.SceneStage_Rune:
                    if (mCardInst == null)
                        return;

                    if (NSceneRuneRootGui.sm_Instance != null)
                    {
                        NSceneRuneRootGui.sm_Instance.UpdateRuneEquipCardInfo(mCardInst);
                    }

                    break;

                // The practice target picker takes only the card data, so no instance is needed.
                case NSceneStage.SceneStage_GameView:
                    if (mCardData == null)
                        return;

                    if (NPraticeTargetPickDlg.sm_Instance != null)
                    {
                        NPraticeTargetPickDlg.sm_Instance.SetEnemyTroops(mCardData);
                    }
                    break;

                case NSceneStage.SceneStage_VisitHero:
                    if (mCardInst == null)
                        return;

                    if (NVisitHeroManager.sm_Instance != null)
                    {
                        NVisitHeroManager.sm_Instance.UpdateVisitPlayer(mCardInst);
                    }
                    break;
                // Successor keeps the overlap panel open, applies the usual refusals, and then
                // toggles the card as successor material.
                case NSceneStage.SceneStage_Successor:
                    bCloseOverlapPanel = false;
                    if (mCardInst == null)
                        return;

                    if (mCardInst.IsMasterCard())
                    {
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Transcend_Err_Name"),
                                                    NUtil.Localize("Message_Transcend_LeaderErr"),
                                                    null,
                                                    string.Empty);
                        return;
                    }
                    if (mCardInst.IsSendTroop)
                    {
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Transcend_Err_Name"),
                                                    NUtil.Localize("Message_Transcend_GuildErr"),
                                                    null,
                                                    string.Empty);
                        return;
                    }
                    if (mCardInst.IsSendTraining)
                    {
                        NOkMessageBox.OpenMessageBox(
                            NUtil.Localize("Label_Common_Notify"),
                            NUtil.Localize("Message_Guild_SendTraining_Err"),
                            null,
                            string.Empty);
                        return;
                    }
                    if (mCardInst.IsMercenary)
                    {
                        NOkMessageBox.OpenMessageBox(
                            NUtil.Localize("Label_Common_Notify"),
                            NUtil.Localize("Message_CantUse_MercenaryErr"),
                            null,
                            string.Empty);
                        return;
                    }

                    if (AvailableCards())
                    {
                        SuccessorSelect();
                    }
                    else
                    {
                        SetTranscendCheck();
                    }
                    break;
                // On stages without their own case, an open mercenary dialog decides whether the
                // card ends up selected.
                default:
                    if (NMercenaryDlg.sm_Instance != null)
                    {
                        m_Selected = NMercenaryDlg.sm_Instance.SetRegistSelectMercenary(this);
                        SetSelected(m_Selected);
                    }
                    break;
            }

            // Closes the duplicate-card panel once a choice was made, unless the branch cleared
            // the flag or returned earlier.
            if (bCloseOverlapPanel && NPanelHeroOverlapDlg.sm_Instance != null) //카드 선택 후에 팝업을 닫기 위해
            {
                NPanelHeroOverlapDlg.sm_Instance.OnClick_Close();
            }
        }
    }

    /// <summary>
    /// Opens the invade defence tool dialog when it is not already open, sets its troop number from
    /// this card, waits one frame, then passes a new defence tool instance carrying the given data.
    /// When the dialog already exists, nothing is set on it.
    /// </summary>
    private IEnumerator SetInvadeDefenceToolDlg(NInvadeDefenceToolData defenceData)  // 침공 부대 편성 처리
    {
        NPanelInvadeDefenceToolDlg invadeDefenceToolDlg = null;

        if (NPanelInvadeDefenceToolDlg.sm_Instance != null)
        {
            invadeDefenceToolDlg = NPanelInvadeDefenceToolDlg.sm_Instance;
        }
        else
        {
            GameObject invadeDefenceToolObj = NInvadeManager.sm_Instance.PushDialog("bundle/gui/invade/NPanelInvadeDefenceToolDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (invadeDefenceToolObj != null)
            {
                invadeDefenceToolDlg = invadeDefenceToolObj.GetComponent<NPanelInvadeDefenceToolDlg>();
            }
            if (invadeDefenceToolDlg != null)
            {
                NTroopsNo troopsNo = mCardInst.GetTroopNo(TroopType.Troop_Invade);
                invadeDefenceToolDlg.SelectTroopsNo = troopsNo;

                yield return null;

                NDefenceToolInstance testInst = new NDefenceToolInstance();

                if (testInst != null)
                {
                    testInst.InvadeDefenceToolData = defenceData;

                    invadeDefenceToolDlg.SetSelectDefenceTool(testInst);
                }
            }
        }
    }

    /// <summary>
    /// Returns true, and starts the dialog coroutine, only on the Invade stage for a card that is
    /// not in the troop dictionary and whose card group has defence tool data. Any other case
    /// returns false and the click continues.
    /// </summary>
    private bool ClickProcessInvade()
    {
        if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Invade && mCardInst != null)
        {
            NInvadeDefenceToolData defenceData = null;
            NCardData cData = NDataManager.sm_Instance.FindCardData(mCardInst.m_CardIndex);
            if (cData != null)
            {
                if (NCardTroopInven.sm_Instance != null)
                {
                    NCardInstance findCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(mCardInst.BaseInfo.card_seq);
                    if (findCard != null)
                        return false;
                }
                defenceData = NDataManager.sm_Instance.FindInvadeDefenceToolDataByCardIndex(cData.m_CardGroup);
            }

            if (defenceData != null)
            {
                StartCoroutine(SetInvadeDefenceToolDlg(defenceData));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Main click entry. Open invade dialogs, or a card taken by ClickProcessInvade, consume the
    /// click. In sell or decomposition mode, an unselected period card must be confirmed first.
    /// Under the guild manager, period cards are refused. Everything else goes straight to
    /// OnClickProcess.
    /// </summary>
    public void OnClick_Pic()  //카드 사진 클릭하였을 때
    {
        if (NPanelInvadeDefenceToolDlg.sm_Instance != null || NPanelInvadeStartDlg.sm_Instance != null || ClickProcessInvade())
        {
            return;
        }

        if (NHeroSellInfoGui.sm_Instance != null)
        {
            if (mCardInst != null)
            {
                if (mCardInst.GetPeriodCheck() == true)
                {
                    if (m_Selected == true)
                    {
                        OnClickProcess();
                    }
                    else
                    {
                        NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Period_MSG_NoticeCardSell"),
                        new NEventDelegate(this, "OnClickProcess"),
                        null);
                    }
                }
                else
                {
                    OnClickProcess();
                }
            }
        }
        else if (NHeroDecompositionGui.sm_Instance != null)
        {
            if (mCardInst != null)
            {
                if (mCardInst.GetPeriodCheck() == true)
                {
                    if (m_Selected == true)
                    {
                        OnClickProcess();
                    }
                    else
                    {
                        NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Period_MSG_NoticeCardDecomposition"),
                        new NEventDelegate(this, "OnClickProcess"),
                        null);
                    }
                }
                else
                {
                    OnClickProcess();
                }
            }
        }
        else if (NGuildManager.sm_Instance != null)
        {
            if (mCardInst != null)
            {
                if (mCardInst.GetPeriodCheck() == true)
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Guild_Troop_TimeHero_Err_Name"),
                        NUtil.Localize("Label_Guild_Troop_TimeHero_Err"),
                        null,
                        string.Empty);
                }
                else
                {
                    OnClickProcess();
                }
            }
        }
        else
        {
            OnClickProcess();
        }
    }

    //==============================================================================================================

    //=====================Action함수=====================

    public void _GuildSendDeckTroopRemove()
    {
        NCardInstance cardInst = mCardInst;
        if (cardInst == null) return;

        if (NPanelGuildSendDeckTroopDlg.sm_Instance.RemoveSelectCard(mCardInst))
        {
            if (NHeroDeckInvenGui.sm_Instance)
            {
                NUpdateCardInstInfo CharCardGui = null;
                CharCardGui = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByGuid(cardInst.Card_Seq);
                if (CharCardGui != null && CharCardGui != this)
                    CharCardGui.SetSelected(false);
            }

            SetSelected(false);
        }
    }

    /// <summary>
    /// Sets the flag and check mark. With updateSelect true, the selection is also written to the
    /// troop inventory by card sequence. Passing false, as UpdateByCardInst does, changes only the
    /// visuals.
    /// </summary>
    public void SetSelected(bool selected, bool updateSelect = true)
    {
        m_Selected = selected;

        if (m_Check && m_Check != null)
        {
            if (m_Selected)
                m_Check.SetActive(true);
            else
                m_Check.SetActive(false);
        }

        if(updateSelect)
        {
            if (Card_Inst != null && NCardTroopInven.sm_Instance != null)
            {
                NCardTroopInven.sm_Instance.SetSelected(Card_Inst.Card_Seq, m_Selected);
            }
        }
    }

    /// <summary>
    /// Hides the leader mark and clears the flag when m_bShowLeader is off. Otherwise the mark
    /// follows the given value.
    /// </summary>
    public void SetLeader(bool leader)
    {
        m_Leader = leader;

        if (SpLeader != null)
        {
            if (!m_bShowLeader)
                m_Leader = false;

            if (m_Leader)
                SpLeader.gameObject.SetActive(m_Leader);
            else
                SpLeader.gameObject.SetActive(m_Leader);
                    
        }
    }

    public void SetSendTroop(bool sendTroop)
    {
        m_SendTroop = sendTroop;
    }

    //=====================상세설명씬에서만(HeroGui)=====================
    public void OnClick_BooksDetail() //상세씬으로 돌릴때
    {
        if (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game)
        {
            NOkMessageBox.OpenMessageBox(
                NUtil.Localize("Label_Common_Notify"),
                NUtil.Localize("Message_InGame_Cant_To_BookDetail"),
                null,
                string.Empty);
            return;
        }

        if (mCardData != null)
        {
            if (!mCardData.m_bShow && (NUserInstance.sm_Instance != null) && (int)NUserInstance.sm_Instance.m_UserType < (int)NUserType_RENEWAL.Master)
                return;

            if (NSession.sm_Session)
            {
                NSession.sm_Session.SessionAction = NSessionAction.SessionAction_BookDetail;
                NSession.sm_Session.m_SelectCardDataIndex = mCardData.m_CardIndex;

                if (NPopupManager.sm_Instance != null && NConstants.sm_Instance != null)
                {
                    if (m_IsPostCheck)
                    {
                        if (NPostInven.sm_Instance != null && NManagerBase.sm_BaseInstance != null)
                        {
                            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_BooksDetail);
                            NPopupManager.sm_Instance.Add_Post("bundle/gui/post/NPostBoxPrefab.prefab",
                                NPostInven.sm_Instance.m_PostInstanace, (byte)NPostInven.sm_Instance.m_SelectIdx, 0.2f);
                        }
                        return;
                    }

                    switch (NSession.sm_Session.CurrentStage)
                    {
                        case NSceneStage.SceneStage_Guild:
                            NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_CASTLE;
                            if (NGuildInven.sm_Instance != null && NGuildWarAttackDlg.sm_Instance != null)
                                NGuildInven.sm_Instance.GuildLastScreen = (NGuildLastScreen)NGuildWarAttackDlg.sm_Instance.GuildGate;
                            break;

                        case NSceneStage.SceneStage_Aventure:
                        case NSceneStage.SceneStage_Game:
                            if (NStageInstance.sm_Instance != null
                                && NStageInstance.sm_Instance.TryGameData != null
                                && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
                            {
                                if (NStartCrystalDungeonDlg.sm_Instance != null)
                                {
                                    NPopupManager.sm_Instance.Add_Adventure("bundle/gui/adventure/NStartCrystalDungeonDlgPreFab.prefab",
                                        NStageInstance.sm_Instance.TryGameData.TryStageData, 0.2f);
                                }
                                else if (NStartAdventureGameDlg.sm_Instance != null)
                                {
                                    NPopupManager.sm_Instance.Add_Adventure("bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab",
                                        NStageInstance.sm_Instance.TryGameData.TryStageData, 0.2f);
                                }
                            }
                            break;

                        case NSceneStage.SceneStage_Daily:
                            if (NDailyDungeonManager.sm_Instance != null && NDailyDungeonManager.sm_Instance.SendData != null)
                            {
                                NPopupManager.sm_Instance.Add_Daily("bundle/gui/daily/NStartDailyGameDlgPreFab.prefab",
                                    NDailyDungeonManager.sm_Instance.SendData.m_selectDaily, NDailyDungeonManager.sm_Instance.SendData.m_Difficulty, 0.2f);
                            }
                            break;

                        case NSceneStage.SceneStage_InfiniteSelect:
                            if (NStartInfiGameDlg.sm_Instance != null && NStartInfiGameDlg.sm_TryStageData != null)
                            {
                                NPopupManager.sm_Instance.Add_Infinite("bundle/gui/Infinite/NStartInfiGameDlgPreFab.prefab",
                                    NStartInfiGameDlg.sm_IsAngelTower, NStartInfiGameDlg.sm_Floor, 0.2f);
                            }
                            break;
                    }
                }
            }

            if (NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_BooksDetail);
            }
        }
    }

    /// <summary>
    /// Raid screen click. It follows the deck-stage sell and decomposition rules; outside those
    /// modes, it only offers the guild menus for sent-troop or training cards.
    /// </summary>
    public void OnClick_PickRaid()  //공략 화면에서 사용
    {
        if (NRaidManager.sm_Instance != null && mCardInst != null)
        {
            if (NHeroSellInfoGui.sm_Instance != null)
            {
                if (mCardInst.IsMasterCard())
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Message_Hero_Sell_0005"),
                        null,
                        string.Empty);
                    return;
                }
                else if (mCardInst.IsSendTroop)
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Message_Hero_Sell_0004"),
                        null,
                        string.Empty);
                    return;
                }
                else if (mCardInst.IsSendTraining)
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Message_Guild_SendTraining_Err"),
                        null,
                        string.Empty);
                    return;
                }
                else if (AvailableCards())
                {
                    if (m_Selected)
                    {
                        if (Card_Inst != null)
                        {
                            NHeroSellInfoGui.sm_Instance.RemoveSellHeroInfo(Card_Inst.Card_Seq);
                        }
                        m_Selected = false;
                    }
                    else
                    {
                        if (!NHeroSellInfoGui.sm_Instance.AddSellHeroInfo(Card_Inst, false))
                            return;
                        m_Selected = true;
                    }

                    SetSelected(m_Selected);
                }
                else
                {
                    SetTranscendCheck();
                }
            }
            else if (NHeroDecompositionGui.sm_Instance != null)
            {
                if (mCardInst.IsMasterCard())
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Message_Hero_Decomposition_0008"),
                        null,
                        string.Empty);
                }
                else if (mCardInst.IsSendTroop)
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Message_Hero_Decomposition_0004"),
                        null,
                        string.Empty);
                }
                else if (mCardInst.IsSendTraining)
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Message_Hero_Decomposition_0008"),
                        null,
                        string.Empty);
                }
                else if (mCardInst.IsMercenary)
                {
                    NOkMessageBox.OpenMessageBox(
                        NUtil.Localize("Label_Common_Notify"),
                        NUtil.Localize("Message_Hero_Decomposition_0009"),
                        null,
                        string.Empty);
                }
                else if (AvailableCards())
                {
                    if (m_Selected)
                    {
                        if (Card_Inst != null)
                        {
                            NHeroDecompositionGui.sm_Instance.RemoveDecompositionHeroInfo(Card_Inst.Card_Seq);
                        }
                        m_Selected = false;
                    }
                    else
                    {
                        if (!NHeroDecompositionGui.sm_Instance.AddDecompositionHeroInfo(Card_Inst))
                            return;
                        m_Selected = true;
                    }

                    SetSelected(m_Selected);
                }
                else
                {
                    SetTranscendCheck();
                }
            }
            else
            {
                if (mCardInst.IsSendTroop)
                {
                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                        NUtil.Localize("Message_Guild_SendTroop_ErrToGuildMenu"),
                        new NEventDelegate(this, "GotoGuildSendTroopMenu"),
                        null);
                    return;
                }

                if (mCardInst.IsSendTraining)
                {
                    NMessageBoxYesNo.OpenMessageBoxYesNo(
                         NUtil.Localize("Message_Guild_SendTraining_ErrToGuildMenu"),
                        new NEventDelegate(this, "GotoGuildDungenMenu"),
                        null);
                    return;
                }
            }
        }
    }

    // 이벤트 카드에 표시되어있었지만 이벤트 변경으로 인해 사용되지 않던카드 임시 처리
    public void SetExistCard(bool bExistCard)
    {
        m_IsExist = bExistCard;
        if (m_spNotExistCard != null)
        {
            m_spNotExistCard.gameObject.SetActive(!m_IsExist);
        }
    }

    /// <summary>
    /// Pushes the transcend check dialog. Returns true only when both the dialog and an instance
    /// exist, in which case the dialog is initialised with this card.
    /// </summary>
    public bool SetTranscendCheck()
    {
        GameObject goDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NTranscendCheckGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
        if (goDlg != null && mCardInst != null)
        {
            NTranscendCheckGui guiScript = goDlg.GetComponent<NTranscendCheckGui>();
            guiScript.InitGui(mCardInst);
            return true;
        }
        return false;
    }
    /// <summary>
    /// A card is usable as material only if it is unlocked and has a zero troop number for every
    /// troop type from 0 up to Max, skipping None. For example, a card placed in any deck returns
    /// false at the first such type.
    /// </summary>
    public bool AvailableCards()
    {
        if ((bool)mCardInst.IsLock)
        {
            return false;
        }

        var appTroopsCnt = (int)TroopType.Max;
        for (var i = 0; i < appTroopsCnt; i++)
        {
            TroopType type = (TroopType) i;
            if(type == TroopType.None)
                continue;

            if((int)mCardInst.BaseInfo.GetTroopNo(type) > 0)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Toggles the separate make-check marker, without touching m_Selected.
    /// </summary>
    public void SetMakeCheck(bool bShow)
    {
        if (m_objCheck)
            m_objCheck.SetActive(bShow);
    }

    /// <summary>
    /// Yes-callback of the training confirm box. It assigns the card to training, checks this view,
    /// closes the overlap panel, and checks the matching view in the training GUI's hero deck
    /// inventory.
    /// </summary>
    public void SetTraining()
    {
        if(NGuildTrainingGui.sm_Instance != null)
            NGuildTrainingGui.sm_Instance.SetTrainning(mCardInst);

        SetSelected(true);
        if (NPanelHeroOverlapDlg.sm_Instance != null)
        {
            NPanelHeroOverlapDlg.sm_Instance.OnClick_Close();
        }

        if (NGuildTrainingGui.sm_Instance != null && NGuildTrainingGui.sm_Instance.m_HeroDeckInvenGuiObj != null)
        {
            NHeroDeckInvenGui charDeck = NGuildTrainingGui.sm_Instance.m_HeroDeckInvenGuiObj.GetComponent<NHeroDeckInvenGui>();

            if (charDeck != null)
            {
                NUpdateCardInstInfo CharCardGui = charDeck.FindCharCardGuiByGuid(Card_Inst.Card_Seq);

                if (CharCardGui != null)
                {
                    CharCardGui.SetSelected(true);
                }
            }             
        }
    }

    /// <summary>
    /// No-callback of the training confirm box. It only closes the overlap panel, which the
    /// training branch had left open.
    /// </summary>
    public void SetTrainingNo()
    {
        if (NPanelHeroOverlapDlg.sm_Instance != null)
        {
            NPanelHeroOverlapDlg.sm_Instance.OnClick_Close();
        }
    }

    /// <summary>
    /// For any period card, opens the unlock popup with the second guide text and returns true,
    /// even if the dialog failed to load, so callers stop. Non-period cards return false.
    /// </summary>
    public bool PeriodCheckDlg()
    {
        if (mCardInst != null && mCardInst.GetPeriodCheck())
        {
            GameObject goDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/period/NPanelPeriodUnLockGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (goDlg != null)
            {
                NPeriodCardUnLockPopup guiScript = goDlg.GetComponent<NPeriodCardUnLockPopup>();

                StartCoroutine(guiScript.Load_Gui(mCardInst, NUtil.Localize("Label_TimeLimit_Guide_2")));
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lobby tutorial click. Clicking the card already chosen in the post hero choice GUI opens
    /// book detail; otherwise this card becomes the choice.
    /// </summary>
    public void OnClick_Tuto()
    {
        if (NSession.sm_Session == null)
            return;

        NSceneStage curStage = NSession.sm_Session.CurrentStage;
        switch (curStage)
        {
            case NSceneStage.SceneStage_Lobby:
                if(NPostHeroChoiceGui.sm_Instance.m_SelectCard != null 
                    && NPostHeroChoiceGui.sm_Instance.m_SelectCard.Card_Data != null 
                    && mCardData != null 
                    && NPostHeroChoiceGui.sm_Instance.m_SelectCard.Card_Data.m_CardIndex == this.Card_Data.m_CardIndex)
                {
                    OnClick_BooksDetail();
                }
                else if(NPostHeroChoiceGui.sm_Instance != null && mCardData != null)
                {
                    NPostHeroChoiceGui.sm_Instance.SetChoiseCardInfo(mCardData.m_CardIndex);
                }
                break;
        }
    }
    // 길드이동
    public void GotoGuildSendTroopMenu()
    {
        NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_CASTLE;

        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.ChangeStage(NSceneStage.SceneStage_Hero, NSceneStage.SceneStage_Guild);
        }
    }

    // 길드-던젼으로 이동
    public void GotoGuildDungenMenu()
    {
        NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_DUNGEN;

        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.ChangeStage(NSceneStage.SceneStage_Hero, NSceneStage.SceneStage_Guild);
        }
    }

    /// <summary>
    /// Opens the period unlock popup with the first guide text for this card.
    /// </summary>
    public void OnClick_PeriodUnLock() // 기간제 카드 동의
    {
        if (NManagerBase.sm_BaseInstance == null || mCardInst == null)
            return;

        GameObject goDlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/period/NPanelPeriodUnLockGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
        if (goDlg != null)
        {
            NPeriodCardUnLockPopup guiScript = goDlg.GetComponent<NPeriodCardUnLockPopup>();

            if (guiScript != null)
            {
                StartCoroutine(guiScript.Load_Gui(mCardInst, NUtil.Localize("Label_TimeLimit_Guide_1")));
            }
        }
    }

    /// <summary>
    /// Toggles enhance material state. When selecting a card not yet in the session's selected
    /// list, it needs the enhance GUI's possible flag and a list below the material maximum, or it
    /// shows a message and reverts. The else branch runs when deselecting or when the card's guid
    /// is already listed, and it removes the material.
    /// </summary>
    public void EnchantSelect()  //강화 선택 처리
    {
        m_Selected = !m_Selected;
        SetSelected(m_Selected);

        int idx = NSession.sm_Session.m_SelectCardInstList.FindIndex(s => s.CardGuid == mCardInst.CardGuid);
        if (m_Selected && idx < 0) //선택 완료
        {
            bool bPosible = false;
            if (NHeroEnhanceGui.sm_Instance != null)
                bPosible = NHeroEnhanceGui.sm_Instance.m_EnhancePosiible;

            // A full list rejects the card: with MAX_CARD_ENHANCE_METERIAL_CNT entries already
            // present, bPosible becomes false.
            if (NSession.sm_Session.m_SelectCardInstList.Count >= NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_METERIAL_CNT)
            {
                bPosible = false;
            }

            if (!bPosible)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_SellSelectErr_Name"), NUtil.Localize("Message_Hero_SellSelectErr"), null, string.Empty);
                m_Selected = false;
                SetSelected(m_Selected);
                return;
            }
            if (NEnhanceManager.sm_Instance != null)
            {
                NEnhanceManager.sm_Instance.AddMatPlayer(mCardInst);
            }
            if (NHeroEnhanceGui.sm_Instance != null)
                NHeroEnhanceGui.sm_Instance.UpdateHeroEnhanceGui();
            if (NSceneEnhanceRootGui.sm_Instance != null)
            {
                NSceneEnhanceRootGui.sm_Instance.UpdateMatCard();
                NSceneEnhanceRootGui.sm_Instance.UpdateCount();
            }
        }
        else
        {
            //해제
            if (NEnhanceManager.sm_Instance != null)
            {
                NEnhanceManager.sm_Instance.RemoveMatPlayer(mCardInst);
            }
            if (NHeroEnhanceGui.sm_Instance != null)
                NHeroEnhanceGui.sm_Instance.UpdateHeroEnhanceGui();
            if (NSceneEnhanceRootGui.sm_Instance != null)
            {
                NSceneEnhanceRootGui.sm_Instance.UpdateMatCard();
                NSceneEnhanceRootGui.sm_Instance.UpdateCount();
            }
        }
    }

    /// <summary>
    /// Toggles successor material state. Eligibility comes from the successor manager's
    /// IsAddtiveMat, and a refusal silently reverts the selection. Deselecting removes the material
    /// and refreshes the successor GUI.
    /// </summary>
    public void SuccessorSelect()
    {
        m_Selected = !m_Selected;
        SetSelected(m_Selected);
                
        int idx = NSession.sm_Session.m_SelectCardInstList.FindIndex(s => s.CardGuid == mCardInst.CardGuid);
        if (m_Selected && idx < 0) //선택 완료
        {
            bool bPosible = NSuccessorManager.sm_Instance ? NSuccessorManager.sm_Instance.IsAddtiveMat(mCardInst) : false;

            if (!bPosible)
            {
                m_Selected = false;
                SetSelected(m_Selected);
                return;
            }
            if (NSuccessorManager.sm_Instance != null)
            {
                NSuccessorManager.sm_Instance.AddMatPlayer(mCardInst);
            }
            if (NSceneSuccessorRootGui.sm_Instance != null)
            {
                NSceneSuccessorRootGui.sm_Instance.UpdateMatCard();
                NSceneSuccessorRootGui.sm_Instance.UpdateGui();
            }
        }
        else
        {
            //해제
            if (NSuccessorManager.sm_Instance != null)
            {
                NSuccessorManager.sm_Instance.RemoveMatPlayer(mCardInst);
            }
            if (NSceneSuccessorRootGui.sm_Instance != null)
            {
                NSceneSuccessorRootGui.sm_Instance.UpdateMatCard();
                NSceneSuccessorRootGui.sm_Instance.UpdateGui();
            }
        }
    }

    /// <summary>
    /// Toggles the single transcend material slot. Selecting a card that is already the material
    /// clears the slot instead of setting it again.
    /// </summary>
    public void TranscendSelect()
    {
        m_Selected = !m_Selected;
        SetSelected(m_Selected);
        if (NSceneTranscendRootGui.sm_Instance != null)
        {
            if (m_Selected)
            {
                if (NSceneTranscendRootGui.sm_Instance.IsSameMaterialCard(this))
                {
                    NSceneTranscendRootGui.sm_Instance.SetMaterialCard(null);
                }
                else
                {
                    NSceneTranscendRootGui.sm_Instance.SetMaterialCard(this);
                }
            }
            else
            {
                NSceneTranscendRootGui.sm_Instance.SetMaterialCard(null);
            }
        }
    }

    /// <summary>
    /// Toggles special compose material. When SetRegistInfo refuses a newly selected card,
    /// ChangeSelectMaterial swaps it in. Deselecting removes it and refreshes the compose button.
    /// </summary>
    public void SpecialTranscendSelect()
    {
        m_Selected = !m_Selected;
        SetSelected(m_Selected);

        if (NSpecialComposeUseMaterialGui.sm_Instance != null)
        {
            if (m_Selected)
            {
                if (NSpecialComposeUseMaterialGui.sm_Instance.SetRegistInfo(this))
                {
                    if (NSceneHeroSpecialComposeGui.sm_Instance != null)
                        NSceneHeroSpecialComposeGui.sm_Instance.UpdateComposeBtn();
                }
                else
                {
                    // 카드 변경 시
                    NSpecialComposeUseMaterialGui.sm_Instance.ChangeSelectMaterial(this);
                }
            }
            else
            {
                NSpecialComposeUseMaterialGui.sm_Instance.RemoveInfo(this);

                if (NSceneHeroSpecialComposeGui.sm_Instance != null)
                    NSceneHeroSpecialComposeGui.sm_Instance.UpdateComposeBtn();
            }
        }
    }
}
