/*
 * Runs the lobby's main screen. It shows or hides badges, event and package buttons, buff icons,
 * the empty-deck warning and two slide-out side menus, and it turns button clicks into
 * NLobbyManager screen changes, dialog pushes or scene-stage loads. Start hides every optional
 * button, runs each refresh once and subscribes to four NSession display events, and OnDestroy
 * removes those subscriptions again. Update reruns the event, package and effect refreshes every
 * frame, while UpdateNewMarks and UpdateBuff run only when called. The package buttons share one
 * detail popup and the buff icons share one detail panel, and m_CurPackageType remembers which
 * package the popup last described so the detail button can open the matching shop tab.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class NSceneLobbyRootGui : NSceneRootGuiBase
{
    /// <summary>
    /// Badge objects indexed by NewMarkType: slot i shows the condition for enum value i. Null
    /// slots, and enum values past the end of the array, are skipped.
    /// </summary>
    [SerializeField]
    public GameObject[] m_NewMarks;

    [SerializeField]
    public GameObject m_InvedeNotifyPrefab;

    [SerializeField]
    public GameObject m_InvedeEffPrefab;

    [SerializeField]
    public GameObject m_DeckWarnObj;

    /// <summary>
    /// Toggle at index i stands for troop i+1. UpdateSceneLobbyRootGui turns on the toggle for the
    /// selected troop.
    /// </summary>
    [SerializeField]
    public UIToggle[] m_TroopToggles;

    [SerializeField]
    public UIToggle m_TgFolder;

    [SerializeField]
    public GameObject m_TgDefault;

    [SerializeField]
    public GameObject m_TgDefaultBottom;

    [SerializeField]
    public GameObject m_FolderObj;

    [SerializeField]
    public GameObject m_objFolderHide;

    [SerializeField]
    public GameObject m_objFolderShow;

    [SerializeField]
    public UIToggle m_TgRtFolder;

    [SerializeField]
    public GameObject m_TgRtDefault;

    [SerializeField]
    public GameObject m_TgRtDefaultBottom;

    [SerializeField]
    public GameObject m_RtFolderObj;

    [SerializeField]
    public GameObject m_objRtFolderHide;

    [SerializeField]
    public GameObject m_objRtFolderShow;

    [SerializeField]
    public AudioClip m_OpenSound;

    [SerializeField]
    public AudioClip m_CloseSound;

    [SerializeField]
    public GameObject m_BattleMenuDlgPrefab;

    [SerializeField]
    public NUpdateUserInfoGui m_UserInfoGui;

    [SerializeField]
    public GameObject m_BtnSchool;

    [SerializeField]
    public GameObject m_EventBtn;

    [SerializeField]
    public GameObject m_SurvayEventBtn;

    [SerializeField]
    public GameObject m_NoticeEventBtn;

    [SerializeField]
    public GameObject m_PackageShopBtn;

    [SerializeField]
    public UIGrid m_gridTopMenu;

    [SerializeField]
    public NNetBuffInfoGui[] m_BuffInfos;

    [SerializeField]
    public NNetBuffInfoGui m_BuffDetail;

    /// <summary>
    /// The package button last pressed, set by the OnClick_Package handlers and read by
    /// OnClick_PackageDetail to choose the shop tab. It stays None until one of those handlers
    /// runs.
    /// </summary>
    private PackageType m_CurPackageType;

    [SerializeField]
    public UIGrid m_gridPackage;

    [SerializeField]
    public GameObject m_BtnPackageRubySmall;

    [SerializeField]
    public GameObject m_BtnPackageRubyBig;

    [SerializeField]
    public GameObject m_BtnPackageGold;

    [SerializeField]
    public GameObject m_PosRubyDetail;

    [SerializeField]
    public GameObject m_PosRubyBigDetail;

    [SerializeField]
    public GameObject m_PosGoldDetail;

    /// <summary>
    /// One popup shared by the small ruby, big ruby and gold buttons. Each of their clicks
    /// reparents it under that button's detail anchor and zeroes its local position, so it moves
    /// rather than being duplicated.
    /// </summary>
    [SerializeField]
    public GameObject m_WgtPackageDetail;

    [SerializeField]
    public GameObject m_BtnPackage7Day;

    [SerializeField]
    public GameObject m_BtnPackage7DayRuby;

    /// <summary>
    /// Label inside m_WgtPackageDetail. Each package click rewrites it with the product name and a
    /// remaining-days, period-ended or complete line.
    /// </summary>
    [SerializeField]
    public UILabel m_TxPackageRemainTime;

    /// <summary>
    /// The state FolderIcon last applied, starting false (closed). When a call asks for a different
    /// state the folder tweens; when it asks for the same state the folder snaps to its marker.
    /// </summary>
    private bool m_OpenFolder;

    /// <summary>
    /// Right-folder counterpart of m_OpenFolder, read and written only by RightFolderIcon.
    /// </summary>
    private bool m_RtOpenFolder;

    /// <summary>
    /// Arrow objects switched on and off in an alternating pattern by FolderIcon.
    /// </summary>
    [SerializeField]
    public GameObject[] m_sideArrow;

    [SerializeField]
    public GameObject m_sideOpenBtn;

    [SerializeField]
    public GameObject[] m_RtSideArrow;

    [SerializeField]
    public GameObject m_RtsideOpenBtn;

    [SerializeField]
    public GameObject m_BtnItemCombineObj;

    [SerializeField]
    public GameObject m_BtnStoryObj;

    [SerializeField]
    public UIButton m_BtnGameCenter;

    [SerializeField]
    public UIButton m_BtnGooglePlay;

    [SerializeField]
    public GameObject m_objBattleNew;

    [SerializeField]
    public GameObject m_ItemBookBtn;

    [SerializeField]
    public GameObject m_objEventBurningAdvanture;

    [SerializeField]
    public GameObject m_ObjPackageFx;

    [SerializeField]
    public GameObject m_objSchoolFx;

    [SerializeField]
    public GameObject m_objTimeViewParent;

    [SerializeField]
    public GameObject m_objTimeViewList;

    /// <summary>
    /// Fades the left folder's contents. The fade starts from the alpha of the UIWidget on the same
    /// object when one is present.
    /// </summary>
    [SerializeField]
    public TweenAlpha m_TwAlphaLeft;

    [SerializeField]
    public TweenAlpha m_TwAlphaRight;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static NSceneLobbyRootGui sm_Instance;

    public NSceneLobbyRootGui()
    {
    }

    protected override void Awake()
    {
        // base.Awake runs first, then the static instance is published for other code to reach.
        base.Awake();
        sm_Instance = this;
        return;
    }

    protected override void Start()
    {
        // Every optional button and effect starts hidden. The refresh calls below then turn on
        // only those whose conditions hold; this order matters because UpdateDailyEvent only ever
        // activates its buttons and never hides them.
        base.Start();
        if (m_EventBtn)
        {
            m_EventBtn.SetActive(false);
        }
        if (m_SurvayEventBtn)
        {
            m_SurvayEventBtn.SetActive(false);
        }
        if (m_NoticeEventBtn)
        {
            m_NoticeEventBtn.SetActive(false);
        }
        if (m_PackageShopBtn)
        {
            m_PackageShopBtn.SetActive(false);
        }
        if (m_BuffDetail)
        {
            m_BuffDetail.gameObject.SetActive(false);
        }
        if (m_BtnPackageRubySmall)
        {
            m_BtnPackageRubySmall.SetActive(false);
        }
        if (m_BtnPackageRubyBig)
        {
            m_BtnPackageRubyBig.SetActive(false);
        }
        if (m_BtnPackageGold)
        {
            m_BtnPackageGold.SetActive(false);
        }
        if (m_WgtPackageDetail)
        {
            m_WgtPackageDetail.SetActive(false);
        }
        if (m_BtnPackage7Day)
        {
            m_BtnPackage7Day.SetActive(false);
        }
        if (m_BtnPackage7DayRuby)
        {
            m_BtnPackage7DayRuby.SetActive(false);
        }
        if (m_ObjPackageFx != null)
        {
            m_ObjPackageFx.SetActive(false);
        }
        if (m_objSchoolFx != null)
        {
            m_objSchoolFx.SetActive(false);
        }
        // One-off refreshes. UpdateNewMarks and UpdateBuff are not repeated in Update, so later
        // changes to their sources need an explicit call.
        UpdateSceneLobbyRootGui();
        UpdateNewMarks();
        UpdateEvent();
        UpdateEvent7Day();
        UpdateEvent7DayRuby();
        UpdateDailyEvent();
        UpdateBuff();
        // These four subscriptions are removed in OnDestroy. Removal with a fresh delegate still
        // works because C# delegates compare equal when their target and method match.
        NSession.DidEventDisplay += new NSession.EventDelegate(OnEventDisplay);
        NSession.DidSurvayEventDisplay += new NSession.EventDelegate(OnSurvayEventDisplay);
        NSession.DidAdvSchoolDisplay += new NSession.EventDelegate(OnAdvSchoolDisplay);
        NSession.DidNoticeEventDisplay += new NSession.EventDelegate(OnNoticeEventDisplay);
        this.OnBattleNew();
        // The package shop button is switched back on here, after the refreshes, undoing the hide
        // near the top of Start.
        if (m_PackageShopBtn != null)
        {
            m_PackageShopBtn.SetActive(true);
        }
        if (m_gridTopMenu)
        {
            m_gridTopMenu.Reposition();
        }
        if (m_objTimeViewParent != null && m_objTimeViewList != null)
        {
            // Attaches the time view list under its parent object, passing false as AddChild's
            // third argument; both references must be set.
            NGuiBase.AddChild(m_objTimeViewParent, m_objTimeViewList, false);
        }
        return;
    }

    public void OnClick_OpenPostDlg()
    {
        // Pushes the post box only when none is already open. The side folders close either way.
        if (NPostBoxGui.sm_NPostBoxGui == null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostBoxPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        this.CloseTgFolder();
        return;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribes before clearing sm_Instance so that no NSession display event reaches this
        // destroyed component.
        NSession.DidEventDisplay -= new NSession.EventDelegate(OnEventDisplay);
        NSession.DidSurvayEventDisplay -= new NSession.EventDelegate(OnSurvayEventDisplay);
        NSession.DidAdvSchoolDisplay -= new NSession.EventDelegate(OnAdvSchoolDisplay);
        NSession.DidNoticeEventDisplay -= new NSession.EventDelegate(OnNoticeEventDisplay);
        sm_Instance = null;
        return;
    }

    /// <summary>
    /// Per-frame polling, so the event, 7-day package, daily package and emphasis-effect displays
    /// follow shop and event state without callbacks. Several of these calls reposition the package
    /// grid, so it is laid out more than once per frame.
    /// </summary>
    private void Update()
    {
        this.UpdateEvent();
        this.UpdateEvent7Day();
        this.UpdateEvent7DayRuby();
        this.UpdateDailyEvent();
        this.OnEmphasisFx();
        return;
    }

    public void UpdateNewMarks()
    {
        if (this.m_NewMarks == null)
        {
            return;
        }
        // Max is the enum's last member, so the loop visits every mark type. A shorter array
        // simply has no badge for the higher values.
        int markCount = (int)NewMarkType.Max;
        for (int i = 0; i < markCount; i++)
        {
            if (i >= this.m_NewMarks.Length || this.m_NewMarks[i] == null)
            {
                continue;
            }
            // Types with no case below, namely PackageRuby, PackageGold and PackageRubyBig, keep
            // isNew false, so their badges are always hidden.
            bool isNew = false;
            switch ((NewMarkType)i)
            {
                case NewMarkType.WebNotice:
                    // Shows while the notice board's newest stamp is later than the stamp stored
                    // in NConfigManager.
                    isNew = NNoticeBoardInven.GetLatestStamp() > NConfigManager.latest_stamp;
                    break;
                case NewMarkType.Collection:
                    isNew = NCollectionInven.sm_Instance != null && NCollectionInven.sm_Instance.m_NewReward;
                    break;
                case NewMarkType.Achieve:
                    isNew = NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsRemainAchieveComplete;
                    break;
                case NewMarkType.AdvSchool:
                    isNew = NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsRemainAdvSchoolComplete;
                    break;
                case NewMarkType.ItemCombine:
                    isNew = NItemInven.sm_Instance != null && NItemInven.sm_Instance.IsItemCombinePossible;
                    break;
                case NewMarkType.Friend:
                    isNew = NFriendInven.sm_Instance != null && NFriendInven.sm_Instance.IsNew;
                    break;
                case NewMarkType.LeftFolder:
                    // Combines the WebNotice, Collection, Achieve and Friend conditions, so the
                    // left folder's badge shows whenever any of those four would.
                    if (NNoticeBoardInven.GetLatestStamp() > NConfigManager.latest_stamp
                        || (NCollectionInven.sm_Instance != null && NCollectionInven.sm_Instance.m_NewReward)
                        || (NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsRemainAchieveComplete)
                        || (NFriendInven.sm_Instance != null && NFriendInven.sm_Instance.IsNew))
                    {
                        isNew = true;
                    }
                    break;
                case NewMarkType.Card:
                    // Each link in the chain is null-checked, so a missing inventory or troop
                    // dictionary simply means no badge.
                    isNew = NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null && NCardTroopInven.sm_Instance.TroopDic.IsNewCardInTroopInven();
                    break;
                case NewMarkType.Item:
                    isNew = NItemInven.sm_Instance != null && NItemInven.sm_Instance.IsNewItemInItemInven();
                    break;
                case NewMarkType.Post:
                    isNew = NPostInven.sm_Instance != null && NPostInven.sm_Instance.IsUnreadPost;
                    break;
                case NewMarkType.SummonShop:
                    isNew = NShopInven.sm_Instance != null && NShopInven.sm_Instance.IsFreeSummonProduct();
                    break;
                case NewMarkType.Guild:
                    isNew = NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.IsNew;
                    break;
                case NewMarkType.AccountSkill:
                    // Checks whether the skill after the current SkillIndex can be activated. For
                    // example, with SkillIndex 2 it asks about skill 3.
                    isNew = NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsActivePossibleASkill((int)NUserInstance.sm_Instance.SkillIndex + 1);
                    break;
                case NewMarkType.AchieveQuick:
                    // Quick badge for achievements: shows if either normal achievements or
                    // adventure-school achievements have rewards waiting.
                    isNew = NAchieveInven.sm_Instance != null && (NAchieveInven.sm_Instance.IsRemainAchieveComplete || NAchieveInven.sm_Instance.IsRemainAdvSchoolComplete);
                    break;
                case NewMarkType.SpecialEvent:
                    // The NEventInven reward checks run first. The achievement-based event checks
                    // run only when none of those is true, and then only if NAchieveInven exists.
                    if (NEventInven.sm_Instance != null)
                    {
                        isNew = NEventInven.sm_Instance.IsLoginTimeRewardTake() || NEventInven.sm_Instance.IsRubyChargeBonusRewardTake() || NEventInven.sm_Instance.IsExchangeObjectRewardTake();
                    }
                    if (!isNew && NAchieveInven.sm_Instance != null)
                    {
                        isNew = NAchieveInven.sm_Instance.IsRemainEventMissionComplete || NAchieveInven.sm_Instance.IsEventReturnMissionComplete || NAchieveInven.sm_Instance.IsRemainBingGoComplete || NAchieveInven.sm_Instance.IsRemainAppointTargetComplete;
                    }
                    break;
                case NewMarkType.PackageShop:
                    isNew = NShopPackageInven.sm_Instance != null && NShopPackageInven.sm_Instance.IsNotifyArchivePackage();
                    break;
                case NewMarkType.Package7Day:
                    isNew = NShopPackageInven.sm_Instance != null && NShopPackageInven.sm_Instance.IsNotify7Day();
                    break;
                case NewMarkType.Package7DayRuby:
                    isNew = NShopPackageInven.sm_Instance != null && NShopPackageInven.sm_Instance.IsNotify7DayRuby();
                    break;
            }
            // Every visited badge is written on each call, so a badge turns off again as soon as
            // its condition clears.
            this.m_NewMarks[i].SetActive(isNew);
        }
        // Also refreshes the battle badge, which has its own object outside m_NewMarks.
        this.OnBattleNew();
        return;
    }

    public void ChangeToAventure()
    {
        // Forwards with false as the argument. Like the other plain forwarders below, it does
        // nothing when no NLobbyManager exists.
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToAventure(false);
        }
        return;
    }

    public void ChangeToAchievement()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToAchieve();
        }
        return;
    }

    public void ChangeToShop()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToShop();
        }
        return;
    }

    public void ChangeToSummonShop()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToSummonShop();
        }
        return;
    }

    public void ChangeToCompose()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToCompose();
        }
        return;
    }

    public void ChangeToSpecialCompose()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToSpecialCompose();
        }
        return;
    }

    public void OnClick_ShopChoice()
    {
        // Opens the shop choice dialog through its static helper, then folds both side menus.
        NShopChoiceDlg.OpenShopChoice();
        this.CloseTgFolder();
        return;
    }

    public void OnClick_BookChoice()
    {
        NBookChoiceDlg.OpenBookChoice();
        this.CloseTgFolder();
        return;
    }

    public void ChangeToHero()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToHero();
        }
        return;
    }

    public void ChangeToItem()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToItem();
        }
        return;
    }

    public void ChangeToTrade()
    {
        // Outside the Unity editor the trade screen is never reached; a coming-soon notice is
        // shown and the method returns.
        if (!Application.isEditor)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_ComingSoon"), null, string.Empty);
            return;
        }
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToTrade();
        }
        return;
    }

    public void ChangeToGuild()
    {
        // The entry condition applies only outside the editor. In the editor the guild screen
        // opens directly.
        if (!Application.isEditor)
        {
            if (NUserInstance.sm_Instance != null && NConstants.sm_Instance)
            {
                // Users whose m_UserType value is below 5 must have cleared chapter 3 on Easy in
                // World1. Otherwise a notice states the entry condition and the screen does not
                // change.
                if ((int)NUserInstance.sm_Instance.m_UserType < 5 && !NUserInstance.sm_Instance.IsClearChapter(3, NLevelOfDifficulty.Easy, NAdvStageDepth.World1))
                {
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("GUILD_ENTER_CONDITION"), null, string.Empty);
                    return;
                }
            }
            else
            {
                // Outside the editor, a missing user or constants instance logs an error and
                // returns without changing screen.
                Debug.LogError("OnClick_Pvp NUserInstance.sm_Instance is null");
                return;
            }
        }
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToGuild();
        }
        return;
    }

    public void ChangeToFriend()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToFriend();
        }
        return;
    }

    public void ChangeToBooks()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToBooks();
        }
        return;
    }

    public void ChangeToRune()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToRune();
        }
        return;
    }

    public void ChangeToInvade()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToInvade();
        }
        return;
    }

    public void ChangeToMulti()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToMulti();
        }
        return;
    }

    public void ChangeToItemMake()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToItemMake();
        }
        return;
    }

    public void ChangeToItemBook()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToItemBook();
        }
        return;
    }

    public void ChangeToInfinity()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToInfinity();
        }
        return;
    }

    public void ChangeToQuest()
    {
        // Outside the editor this shows an update-request notice and returns. Only the editor
        // reaches the quest screen.
        if (!Application.isEditor)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Plase_To_Update"), null, string.Empty);
            return;
        }
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToQuest();
        }
        return;
    }

    public void ChangeToStory()
    {
        // While story mode is locked by content policy nothing happens, not even a message.
        if (!NUserInstance.IsLockContent(NPolicyLockContent.StoryMode))
        {
            if (NLobbyManager.sm_Instance)
            {
                NLobbyManager.sm_Instance.ChangeToStory();
            }
        }
        return;
    }

    /// <summary>
    /// Opens the same item screen as ChangeToItem.
    /// </summary>
    public void ChangeToInventory()
    {
        if (NLobbyManager.sm_Instance)
        {
            NLobbyManager.sm_Instance.ChangeToItem();
        }
        return;
    }

    public void ChangeToConquest()
    {
        // Always shows the coming-soon notice and never changes screen.
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_ComingSoon"), null, string.Empty);
        return;
    }

    public void ChangeToLobbyNotice()
    {
        // Only folds the side menus; no screen or dialog is opened.
        this.CloseTgFolder();
        return;
    }

    public void ChangeToEvent()
    {
        this.CloseTgFolder();
        return;
    }

    public void OnClick_SpecialEvent()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            // Pushes the event dialog when a manager exists, then folds the side menus.
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/event/NEventDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        this.CloseTgFolder();
        return;
    }

    public void OnClick_PackageShop()
    {
        // Stores the target stage on the session, then calls LoadToSceneStage. If either the
        // session or the manager is missing, nothing happens.
        if (NSession.sm_Session != null && NManagerBase.sm_BaseInstance != null)
        {
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ShopPackage;
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
        return;
    }

    public void OnClick_PackageRuby()
    {
        // The popup is filled only when the popup, this button and its anchor are all assigned;
        // m_CurPackageType is recorded after this block regardless.
        if (this.m_WgtPackageDetail != null && this.m_BtnPackageRubySmall != null && this.m_PosRubyDetail != null)
        {
            // Product looked up by attendance index 100; the big ruby handler uses 101. The user's
            // attendance progress and the attendance data table are both keyed by the product's
            // m_Attendence value.
            NProductData productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceIndex(100);
            if (productData != null)
            {
                NetAttendenceInfo attendInfo = NUserInstance.sm_Instance.FindAttendenceInfo((uint)productData.m_Attendence);
                NAttendanceData attendData = NDataManager.sm_Instance.FindAttendanceDataMap((uint)productData.m_Attendence);
                if (attendInfo != null && this.m_TxPackageRemainTime != null)
                {
                    int remainDay = 0;
                    // dayMax starts at the constant day max and is replaced by the step count of
                    // the attendance data whenever that data has a step list.
                    int dayMax = NConstants.sm_Instance.GetAttendenceDayMax(false);
                    if (attendData != null && attendData.m_Step != null)
                    {
                        dayMax = attendData.m_Step.Count;
                    }
                    // Worked example: with 30 steps and Day 28, remainDay is 30-28+1 = 3 while
                    // today's reward is untaken, and 30-28 = 2 once it is taken.
                    if (attendInfo.TodayRewarded)
                    {
                        remainDay = dayMax - attendInfo.Day;
                    }
                    else
                    {
                        remainDay = dayMax - attendInfo.Day + 1;
                    }
                    // These branches compare Day with the constant day max, not with dayMax. Below
                    // it the days left are shown, above it the period-ended text, and exactly at
                    // it the complete text if today's reward is taken, otherwise the days left.
                    if (attendInfo.Day < NConstants.sm_Instance.GetAttendenceDayMax(false))
                    {
                        this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Small") + "\n" + string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), remainDay);
                    }
                    else if (attendInfo.Day != NConstants.sm_Instance.GetAttendenceDayMax(false))
                    {
                        this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Small") + "\n" + NUtil.Localize("FormatShopDaily_PeriodEnd");
                    }
                    else
                    {
                        if (attendInfo.TodayRewarded)
                        {
                            this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Small") + "\n" + NUtil.Localize("FormatShopDaily_PeriodComplete");
                        }
                        else
                        {
                            this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Small") + "\n" + string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), remainDay);
                        }
                    }
                    // The shared popup is shown, moved under this button's anchor and placed at
                    // the anchor's origin.
                    this.m_WgtPackageDetail.SetActive(true);
                    this.m_WgtPackageDetail.transform.parent = this.m_PosRubyDetail.transform;
                    this.m_WgtPackageDetail.transform.localPosition = Vector3.zero;
                }
            }
        }
        // Recorded even when the popup could not be filled, so the detail button still targets the
        // small ruby package.
        this.m_CurPackageType = PackageType.RubySmall;
        // Only one detail panel is visible at a time: the buff panel hides whenever a package
        // popup opens.
        if (this.m_BuffDetail)
        {
            this.m_BuffDetail.gameObject.SetActive(false);
        }
        return;
    }

    public void OnClick_PackageRubyBig()
    {
        // Same flow as OnClick_PackageRuby, but with attendance index 101, the big ruby label and
        // the big ruby anchor.
        if (this.m_WgtPackageDetail != null && this.m_BtnPackageRubyBig != null && this.m_PosRubyBigDetail != null)
        {
            NProductData productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceIndex(101);
            if (productData != null)
            {
                NetAttendenceInfo attendInfo = NUserInstance.sm_Instance.FindAttendenceInfo((uint)productData.m_Attendence);
                NAttendanceData attendData = NDataManager.sm_Instance.FindAttendanceDataMap((uint)productData.m_Attendence);
                if (attendInfo != null && this.m_TxPackageRemainTime != null)
                {
                    int remainDay = 0;
                    int dayMax = NConstants.sm_Instance.GetAttendenceDayMax(false);
                    if (attendData != null && attendData.m_Step != null)
                    {
                        dayMax = attendData.m_Step.Count;
                    }
                    if (attendInfo.TodayRewarded)
                    {
                        remainDay = dayMax - attendInfo.Day;
                    }
                    else
                    {
                        remainDay = dayMax - attendInfo.Day + 1;
                    }
                    if (attendInfo.Day < NConstants.sm_Instance.GetAttendenceDayMax(false))
                    {
                        this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Big") + "\n" + string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), remainDay);
                    }
                    else if (attendInfo.Day != NConstants.sm_Instance.GetAttendenceDayMax(false))
                    {
                        this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Big") + "\n" + NUtil.Localize("FormatShopDaily_PeriodEnd");
                    }
                    else
                    {
                        if (attendInfo.TodayRewarded)
                        {
                            this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Big") + "\n" + NUtil.Localize("FormatShopDaily_PeriodComplete");
                        }
                        else
                        {
                            this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Ruby_Big") + "\n" + string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), remainDay);
                        }
                    }
                    this.m_WgtPackageDetail.SetActive(true);
                    this.m_WgtPackageDetail.transform.parent = this.m_PosRubyBigDetail.transform;
                    this.m_WgtPackageDetail.transform.localPosition = Vector3.zero;
                }
            }
        }
        this.m_CurPackageType = PackageType.RubyBig;
        if (this.m_BuffDetail)
        {
            this.m_BuffDetail.gameObject.SetActive(false);
        }
        return;
    }

    public void OnClick_PackageGold()
    {
        if (this.m_WgtPackageDetail != null && this.m_BtnPackageGold != null && this.m_PosGoldDetail != null)
        {
            // Like OnClick_PackageRuby, but the product is found by the DailyGold attendance type,
            // and the day count always comes from the constant day max with no step-count
            // override.
            NProductData productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.DailyGold);
            if (productData != null)
            {
                NetAttendenceInfo attendInfo = NUserInstance.sm_Instance.FindAttendenceInfo((uint)productData.m_Attendence);
                if (attendInfo != null && this.m_TxPackageRemainTime != null)
                {
                    int remainDay = 0;
                    // Worked example: with a day max of 30 and Day 30, the result is 0 days after
                    // today's reward and 1 before it. The text then reads complete or shows 1 day.
                    if (attendInfo.TodayRewarded)
                    {
                        remainDay = NConstants.sm_Instance.GetAttendenceDayMax(false) - attendInfo.Day;
                    }
                    else
                    {
                        remainDay = NConstants.sm_Instance.GetAttendenceDayMax(false) - attendInfo.Day + 1;
                    }
                    if (attendInfo.Day < NConstants.sm_Instance.GetAttendenceDayMax(false))
                    {
                        this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Gold") + "\n" + string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), remainDay);
                    }
                    else if (attendInfo.Day != NConstants.sm_Instance.GetAttendenceDayMax(false))
                    {
                        this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Gold") + "\n" + NUtil.Localize("FormatShopDaily_PeriodEnd");
                    }
                    else
                    {
                        if (attendInfo.TodayRewarded)
                        {
                            this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Gold") + "\n" + NUtil.Localize("FormatShopDaily_PeriodComplete");
                        }
                        else
                        {
                            this.m_TxPackageRemainTime.text = NUtil.Localize("Product_NS_Shop_Daily_Gold") + "\n" + string.Format(NUtil.Localize("FormatShopDaily_PeriodTime"), remainDay);
                        }
                    }
                    this.m_WgtPackageDetail.SetActive(true);
                    this.m_WgtPackageDetail.transform.parent = this.m_PosGoldDetail.transform;
                    this.m_WgtPackageDetail.transform.localPosition = Vector3.zero;
                }
            }
        }
        // Recorded even when the popup stays hidden, so OnClick_PackageDetail opens the gold
        // product's tab.
        this.m_CurPackageType = PackageType.Gold;
        if (this.m_BuffDetail)
        {
            this.m_BuffDetail.gameObject.SetActive(false);
        }
        return;
    }

    public void OnClick_Buff(NNetBuffInfoGui info)
    {
        // Clicks from icons without a buff instance are ignored, leaving both panels as they were.
        if (info != null && info.m_Inst != null)
        {
            if (this.m_WgtPackageDetail != null)
            {
                this.m_WgtPackageDetail.SetActive(false);
            }
            if (this.m_BuffDetail != null)
            {
                this.m_BuffDetail.gameObject.SetActive(true);
                // The panel receives this GameObject and the name OnClick_CamDragGui, the method
                // here that hides both detail panels.
                this.m_BuffDetail.Set(info.m_Inst, base.gameObject, "OnClick_CamDragGui");
                // Anchors the panel under the icon's m_DetailPos when one is set, otherwise under
                // the icon itself, then places it at that origin.
                this.m_BuffDetail.transform.parent = (info.m_DetailPos == null ? info.transform : info.m_DetailPos);
                this.m_BuffDetail.transform.localPosition = Vector3.zero;
            }
        }
        return;
    }

    public void OnClick_Package7Day()
    {
        // Hides both popups and records the package type before pushing the 7-day package dialog.
        if (this.m_WgtPackageDetail != null)
        {
            this.m_WgtPackageDetail.SetActive(false);
        }
        if (this.m_BuffDetail)
        {
            this.m_BuffDetail.gameObject.SetActive(false);
        }
        this.m_CurPackageType = PackageType.SevenDay;
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shopPackage/NPackage7DayDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        return;
    }

    public void OnClick_Package7DayRuby()
    {
        // Same sequence as OnClick_Package7Day, but for the 7-day ruby dialog and type.
        if (this.m_WgtPackageDetail != null)
        {
            this.m_WgtPackageDetail.SetActive(false);
        }
        if (this.m_BuffDetail)
        {
            this.m_BuffDetail.gameObject.SetActive(false);
        }
        this.m_CurPackageType = PackageType.SevenDayRuby;
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shopPackage/NPackage7DayRubyDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        return;
    }

    public void OnClick_PackageDetail()
    {
        if (NSession.sm_Session != null && NManagerBase.sm_BaseInstance != null)
        {
            // Only the three daily types set LastTabIndex. For SevenDay, SevenDayRuby or None, the
            // package shop loads with whatever tab index was stored before.
            switch (this.m_CurPackageType)
            {
                case PackageType.RubySmall:
                {
                    // Uses the same lookups as the matching click handlers, so the tab is the
                    // product whose popup was last shown.
                    NProductData rubySmallData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceIndex(100);
                    if (rubySmallData != null)
                    {
                        NShopPackageInven.sm_Instance.LastTabIndex = rubySmallData.m_ProductIndex;
                    }
                    break;
                }
                case PackageType.RubyBig:
                {
                    NProductData rubyBigData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceIndex(101);
                    if (rubyBigData != null)
                    {
                        NShopPackageInven.sm_Instance.LastTabIndex = rubyBigData.m_ProductIndex;
                    }
                    break;
                }
                case PackageType.Gold:
                {
                    NProductData goldData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.DailyGold);
                    if (goldData != null)
                    {
                        NShopPackageInven.sm_Instance.LastTabIndex = goldData.m_ProductIndex;
                    }
                    break;
                }
            }
            // The stage is switched after LastTabIndex is written, and only when both the session
            // and the manager exist.
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ShopPackage;
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
        return;
    }

    public void OnClick_CamDragGui()
    {
        // Hides both the package popup and the buff panel. It is also the callback name handed to
        // m_BuffDetail in OnClick_Buff.
        if (this.m_WgtPackageDetail != null)
        {
            this.m_WgtPackageDetail.SetActive(false);
        }
        if (this.m_BuffDetail != null)
        {
            this.m_BuffDetail.gameObject.SetActive(false);
        }
        return;
    }

    public void ChangeToDaysDungeon()
    {
        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_ComingSoon"), null, string.Empty);
        return;
    }

    public void OnClick_OpenHelp()
    {
        if (NHelpInven.sm_Instance != null)
        {
            // Opens help on the Skill tab at index 0, then folds the side menus.
            NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Skill, 0);
        }
        this.CloseTgFolder();
        return;
    }

    public void OnClick_OpenCollection()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/collection/NCollectionDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        this.CloseTgFolder();
        return;
    }

    private void UpdateSceneLobbyRootGui()
    {
        // The troop number stays 0 when there is no session and is then clamped to 1..3. So with
        // no session troop 1 is used, and a stored value of 5 would become 3.
        int troopNo = 0;
        if (NSession.sm_Session != null)
        {
            troopNo = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;
        }
        troopNo = Mathf.Clamp(troopNo, 1, 3);
        if (this.m_TroopToggles != null)
        {
            for (int i = 0; i < this.m_TroopToggles.Length; i++)
            {
                if (this.m_TroopToggles[i] == null)
                {
                    continue;
                }
                // Only the matching toggle is set on; the others are not written here.
                if (i + 1 == troopNo)
                {
                    this.m_TroopToggles[i].value = true;
                }
            }
        }
        if (this.m_DeckWarnObj != null)
        {
            // The warning shows unless at least one deck slot holds a card with card data. A null
            // deck array, including the no-session case, counts as empty.
            bool hasCard = false;
            NCardInstance[] deckCards = null;
            if (NSession.sm_Session != null)
            {
                deckCards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, (NTroopsNo)troopNo);
            }
            if (deckCards != null)
            {
                foreach (NCardInstance card in deckCards)
                {
                    if (card != null && card.m_CardData != null)
                    {
                        hasCard = true;
                        break;
                    }
                }
            }
            if (!hasCard)
            {
                this.m_DeckWarnObj.SetActive(true);
            }
            else
            {
                this.m_DeckWarnObj.SetActive(false);
            }
        }
        // Nickname and level are copied only when both the info widget and the user instance
        // exist.
        if (this.m_UserInfoGui != null && NUserInstance.sm_Instance != null)
        {
            this.m_UserInfoGui.UserNickName = NUserInstance.sm_Instance.m_NickName;
            this.m_UserInfoGui.UserLevel = NUserInstance.sm_Instance.UserLevel.ToString();
        }
        // The two platform buttons and the item book button are hidden on every refresh.
        if (this.m_BtnGameCenter != null)
        {
            this.m_BtnGameCenter.gameObject.SetActive(false);
        }
        if (this.m_BtnGooglePlay != null)
        {
            this.m_BtnGooglePlay.gameObject.SetActive(false);
        }
        if (this.m_ItemBookBtn != null)
        {
            this.m_ItemBookBtn.SetActive(false);
        }
        return;
    }

    public void UpdateEvent()
    {
        if (NEventInven.sm_Instance != null)
        {
            // EventFlag on the session becomes true exactly when at least one event tab is
            // enabled, and false for a count of zero or less.
            int eventCount = NEventInven.sm_Instance.GetEnableEventListByTabCount();
            if (eventCount <= 0)
            {
                NSession.sm_Session.EventFlag = false;
            }
            else
            {
                NSession.sm_Session.EventFlag = true;
            }
            // The burning-adventure marker shows only while a MultipleReward event is enabled and
            // IsEnableHour returns true for it; with no such event it is hidden.
            NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.MultipleReward);
            if (eventInfo != null)
            {
                bool enableHour = NEventInven.sm_Instance.IsEnableHour(eventInfo);
                if (this.m_objEventBurningAdvanture != null)
                {
                    this.m_objEventBurningAdvanture.SetActive(enableHour);
                }
            }
            else if (this.m_objEventBurningAdvanture != null)
            {
                this.m_objEventBurningAdvanture.SetActive(false);
            }
        }
        return;
    }

    public void UpdateEvent7Day()
    {
        if (NShopPackageInven.sm_Instance != null)
        {
            // The button shows only when the 7-day package is enabled and Dirty7DayEvent is clear.
            // A missing package inventory hides it.
            if (NShopPackageInven.sm_Instance.IsEnable7Day() && !NShopPackageInven.sm_Instance.Dirty7DayEvent)
            {
                if (this.m_BtnPackage7Day != null)
                {
                    this.m_BtnPackage7Day.SetActive(true);
                }
            }
            else if (this.m_BtnPackage7Day != null)
            {
                this.m_BtnPackage7Day.SetActive(false);
            }
        }
        else if (this.m_BtnPackage7Day != null)
        {
            this.m_BtnPackage7Day.SetActive(false);
        }
        // The package grid is repositioned after the visibility change so its layout matches the
        // current set of buttons.
        if (this.m_gridPackage)
        {
            this.m_gridPackage.Reposition();
        }
        return;
    }

    public void UpdateEvent7DayRuby()
    {
        if (NShopPackageInven.sm_Instance != null)
        {
            // Same rule as UpdateEvent7Day, using IsEnable7DayRuby and Dirty7DayRuby.
            if (NShopPackageInven.sm_Instance.IsEnable7DayRuby() && !NShopPackageInven.sm_Instance.Dirty7DayRuby)
            {
                if (this.m_BtnPackage7DayRuby != null)
                {
                    this.m_BtnPackage7DayRuby.SetActive(true);
                }
            }
            else if (this.m_BtnPackage7DayRuby != null)
            {
                this.m_BtnPackage7DayRuby.SetActive(false);
            }
        }
        else if (this.m_BtnPackage7DayRuby != null)
        {
            this.m_BtnPackage7DayRuby.SetActive(false);
        }
        if (this.m_gridPackage)
        {
            this.m_gridPackage.Reposition();
        }
        return;
    }

    public void UpdateDailyEvent()
    {
        // For each daily package this method only switches its button on and never off; Start is
        // the place where they are hidden.
        NProductInstance rubySmallInst = null;
        NProductData productData = null;
        if (NShopPackageInven.sm_Instance != null)
        {
            // A product must exist in the package inventory and have an instance in NShopInven
            // before its attendance progress is consulted.
            productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceIndex(100);
        }
        if (productData != null)
        {
            rubySmallInst = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);
        }
        if (rubySmallInst != null && rubySmallInst.ProductData != null)
        {
            NetAttendenceInfo rubySmallInfo = NUserInstance.sm_Instance.FindAttendenceInfo((uint)rubySmallInst.ProductData.m_Attendence);
            // Example: with a day max of 30, Day 30 still shows the button, while Day 31 leaves it
            // as it was.
            if (rubySmallInfo != null && rubySmallInfo.Day <= NConstants.sm_Instance.GetAttendenceDayMax(false) && this.m_BtnPackageRubySmall != null)
            {
                this.m_BtnPackageRubySmall.SetActive(true);
            }
        }
        NProductInstance rubyBigInst = null;
        if (NShopPackageInven.sm_Instance != null)
        {
            // productData is reused for the big ruby lookup and then the gold lookup.
            productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceIndex(101);
        }
        if (productData != null)
        {
            rubyBigInst = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);
        }
        if (rubyBigInst != null && rubyBigInst.ProductData != null)
        {
            NetAttendenceInfo rubyBigInfo = NUserInstance.sm_Instance.FindAttendenceInfo((uint)rubyBigInst.ProductData.m_Attendence);
            if (rubyBigInfo != null && rubyBigInfo.Day <= NConstants.sm_Instance.GetAttendenceDayMax(false) && this.m_BtnPackageRubyBig != null)
            {
                this.m_BtnPackageRubyBig.SetActive(true);
            }
        }
        NProductInstance goldInst = null;
        if (NShopPackageInven.sm_Instance != null)
        {
            productData = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.DailyGold);
        }
        if (productData != null)
        {
            goldInst = NShopInven.sm_Instance.FindProductInst(productData.m_ProductIndex);
        }
        if (goldInst != null && goldInst.ProductData != null)
        {
            NetAttendenceInfo goldInfo = NUserInstance.sm_Instance.FindAttendenceInfo((uint)goldInst.ProductData.m_Attendence);
            if (goldInfo != null && goldInfo.Day <= NConstants.sm_Instance.GetAttendenceDayMax(false) && this.m_BtnPackageGold != null)
            {
                this.m_BtnPackageGold.SetActive(true);
            }
        }
        if (this.m_gridPackage != null)
        {
            this.m_gridPackage.Reposition();
        }
        return;
    }

    public void UpdateBuff()
    {
        if (this.m_BuffInfos == null)
        {
            return;
        }
        // Each icon asks NNetBuffInven for the buff matching its own StrToBuffType. Null icon
        // slots are skipped.
        for (int i = 0; i < this.m_BuffInfos.Length; i++)
        {
            if (this.m_BuffInfos[i] == null)
            {
                continue;
            }
            NNetBuffInven.NNetBuffInstance buff = null;
            if (NNetBuffInven.sm_Instance != null)
            {
                buff = NNetBuffInven.sm_Instance.FindBuff(this.m_BuffInfos[i].StrToBuffType);
            }
            // Set runs even with a null buff, just before the icon is hidden. The icon receives
            // this GameObject and the method name UpdateBuff.
            this.m_BuffInfos[i].Set(buff, base.gameObject, "UpdateBuff");
            // An icon is visible only while its buff is found, so a missing buff inventory hides
            // them all.
            this.m_BuffInfos[i].gameObject.SetActive(buff != null);
        }
        if (this.m_gridPackage != null)
        {
            this.m_gridPackage.Reposition();
        }
        return;
    }

    private void FolderIcon(bool show)
    {
        // The whole left-folder update is skipped when m_FolderObj is unassigned, including the
        // state flag and the sound.
        if (this.m_FolderObj != null)
        {
            if (this.m_sideArrow != null)
            {
                // Arrows alternate starting with !show. When opening, arrow 0 hides, arrow 1 shows
                // and arrow 2 hides; when closing the pattern is reversed.
                bool arrowActive = !show;
                for (int i = 0; i < this.m_sideArrow.Length; i++)
                {
                    this.m_sideArrow[i].SetActive(arrowActive);
                    arrowActive = !arrowActive;
                }
            }
            // The folder toggle is moved to its bottom default position on every call, whether
            // opening or closing.
            this.m_TgFolder.transform.localPosition = this.m_TgDefaultBottom.transform.localPosition;
            // A change of state tweens from the current x to the target marker's x, restarting the
            // tween at factor 0. Asking for the current state again instead snaps x and z to the
            // marker and keeps y.
            if (this.m_OpenFolder != show)
            {
                TweenPosition tween = this.m_FolderObj.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    if (!show)
                    {
                        tween.from.x = this.m_FolderObj.transform.localPosition.x;
                        tween.to.x = this.m_objFolderHide.transform.localPosition.x;
                        tween.tweenFactor = 0f;
                        tween.enabled = true;
                    }
                    else
                    {
                        tween.from.x = this.m_FolderObj.transform.localPosition.x;
                        tween.to.x = this.m_objFolderShow.transform.localPosition.x;
                        tween.tweenFactor = 0f;
                        tween.enabled = true;
                    }
                }
            }
            else if (!show)
            {
                this.m_FolderObj.transform.localPosition = new Vector3(this.m_objFolderHide.transform.localPosition.x, this.m_FolderObj.transform.localPosition.y, this.m_objFolderHide.transform.localPosition.z);
            }
            else
            {
                this.m_FolderObj.transform.localPosition = new Vector3(this.m_objFolderShow.transform.localPosition.x, this.m_FolderObj.transform.localPosition.y, this.m_objFolderShow.transform.localPosition.z);
            }
            if (this.m_TwAlphaLeft)
            {
                UIWidget widget = this.m_TwAlphaLeft.gameObject.GetComponent<UIWidget>();
                // The fade starts from the widget's current alpha, so an interrupted fade
                // continues from where it was. Without a widget it starts from 0 when opening or 1
                // when closing. Closing waits a 0.3 delay before fading.
                this.m_TwAlphaLeft.from = ((widget == null) ? (show ? 0f : 1f) : widget.alpha);
                this.m_TwAlphaLeft.to = (show ? 1f : 0f);
                this.m_TwAlphaLeft.delay = (show ? 0f : 0.3f);
                this.m_TwAlphaLeft.tweenFactor = 0f;
                this.m_TwAlphaLeft.enabled = true;
            }
            // Stored only after the comparison above, so the next call compares against this
            // state.
            this.m_OpenFolder = show;
            if (!show)
            {
                // The close sound plays on hiding and the open sound on showing, each only if the
                // audio manager and clip exist.
                if (NAudioManager.sm_Instance != null && this.m_CloseSound != null)
                {
                    NAudioManager.sm_Instance.Play(this.m_CloseSound, Vector3.zero, base.name, NAudioManager.AudioKind.oneshot);
                }
            }
            else if (NAudioManager.sm_Instance != null && this.m_OpenSound != null)
            {
                NAudioManager.sm_Instance.Play(this.m_OpenSound, Vector3.zero, base.name, NAudioManager.AudioKind.oneshot);
            }
        }
        return;
    }

    private void RightFolderIcon(bool show)
    {
        // Mirror of FolderIcon for the right folder, using the Rt fields and m_TwAlphaRight.
        // Opening this folder also refreshes the achievement popup.
        if (this.m_RtFolderObj != null)
        {
            if (this.m_RtSideArrow != null)
            {
                bool arrowActive = !show;
                for (int i = 0; i < this.m_RtSideArrow.Length; i++)
                {
                    this.m_RtSideArrow[i].SetActive(arrowActive);
                    arrowActive = !arrowActive;
                }
            }
            this.m_TgRtFolder.transform.localPosition = this.m_TgRtDefaultBottom.transform.localPosition;
            // Same tween-or-snap rule as the left folder: tween on a state change, snap x and z
            // when the state repeats.
            if (this.m_RtOpenFolder != show)
            {
                TweenPosition tween = this.m_RtFolderObj.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    if (show)
                    {
                        tween.from.x = this.m_RtFolderObj.transform.localPosition.x;
                        tween.to.x = this.m_objRtFolderShow.transform.localPosition.x;
                        tween.tweenFactor = 0f;
                        tween.enabled = true;
                    }
                    else
                    {
                        tween.from.x = this.m_RtFolderObj.transform.localPosition.x;
                        tween.to.x = this.m_objRtFolderHide.transform.localPosition.x;
                        tween.tweenFactor = 0f;
                        tween.enabled = true;
                    }
                }
            }
            else if (!show)
            {
                this.m_RtFolderObj.transform.localPosition = new Vector3(this.m_objRtFolderHide.transform.localPosition.x, this.m_RtFolderObj.transform.localPosition.y, this.m_objRtFolderHide.transform.localPosition.z);
            }
            else
            {
                this.m_RtFolderObj.transform.localPosition = new Vector3(this.m_objRtFolderShow.transform.localPosition.x, this.m_RtFolderObj.transform.localPosition.y, this.m_objRtFolderShow.transform.localPosition.z);
            }
            if (this.m_TwAlphaRight)
            {
                UIWidget widget = this.m_TwAlphaRight.gameObject.GetComponent<UIWidget>();
                this.m_TwAlphaRight.from = ((widget == null) ? (show ? 0f : 1f) : widget.alpha);
                this.m_TwAlphaRight.to = (show ? 1f : 0f);
                this.m_TwAlphaRight.delay = (show ? 0f : 0.3f);
                this.m_TwAlphaRight.tweenFactor = 0f;
                this.m_TwAlphaRight.enabled = true;
            }
            this.m_RtOpenFolder = show;
            if (!show)
            {
                if (NAudioManager.sm_Instance != null && this.m_CloseSound != null)
                {
                    NAudioManager.sm_Instance.Play(this.m_CloseSound, Vector3.zero, base.name, NAudioManager.AudioKind.oneshot);
                }
            }
            else
            {
                if (NAudioManager.sm_Instance != null && this.m_OpenSound != null)
                {
                    NAudioManager.sm_Instance.Play(this.m_OpenSound, Vector3.zero, base.name, NAudioManager.AudioKind.oneshot);
                }
                // When the right folder opens, an existing achievement popup refreshes its GUI.
                if (NAchievePopup.sm_Instance != null)
                {
                    NAchievePopup.sm_Instance.UpdateGui();
                }
            }
        }
        return;
    }

    public void OnClick_SelectDeck1()
    {
        // Returns early when troop 1 is already selected, so the troops are not respawned for
        // nothing. Otherwise it stores the choice, refreshes the toggles and deck warning, and
        // respawns the main troops.
        if (NSession.sm_Session != null)
        {
            if (NCardTroopInven.sm_Instance.SelectedTroopsNo == NTroopsNo.TroopsNo_1)
            {
                return;
            }
            NCardTroopInven.sm_Instance.SelectedTroopsNo = NTroopsNo.TroopsNo_1;
        }
        this.UpdateSceneLobbyRootGui();
        if (NLobbyManager.sm_Instance != null)
        {
            NLobbyManager.sm_Instance.SpawnMainTroops();
        }
        return;
    }

    public void OnClick_SelectDeck2()
    {
        // Same flow as OnClick_SelectDeck1, for troop 2.
        if (NSession.sm_Session != null)
        {
            if (NCardTroopInven.sm_Instance.SelectedTroopsNo == NTroopsNo.TroopsNo_2)
            {
                return;
            }
            NCardTroopInven.sm_Instance.SelectedTroopsNo = NTroopsNo.TroopsNo_2;
        }
        this.UpdateSceneLobbyRootGui();
        if (NLobbyManager.sm_Instance != null)
        {
            NLobbyManager.sm_Instance.SpawnMainTroops();
        }
        return;
    }

    public void OnClick_SelectDeck3()
    {
        // Same flow as OnClick_SelectDeck1, for troop 3.
        if (NSession.sm_Session != null)
        {
            if (NCardTroopInven.sm_Instance.SelectedTroopsNo == NTroopsNo.TroopsNo_3)
            {
                return;
            }
            NCardTroopInven.sm_Instance.SelectedTroopsNo = NTroopsNo.TroopsNo_3;
        }
        this.UpdateSceneLobbyRootGui();
        if (NLobbyManager.sm_Instance != null)
        {
            NLobbyManager.sm_Instance.SpawnMainTroops();
        }
        return;
    }

    public void OnClick_InvadeNotifyOk()
    {
        // The session action is set to the invade log before switching, so it is already in place
        // when ChangeToInvade runs.
        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_InvadeLog;
        }
        this.ChangeToInvade();
        return;
    }

    public void OnClick_Battle()
    {
        // Pushes the assigned battle menu prefab when both it and the manager exist, then folds
        // the side menus.
        if (NLobbyManager.sm_Instance != null && this.m_BattleMenuDlgPrefab != null)
        {
            NLobbyManager.sm_Instance.PushDialog(this.m_BattleMenuDlgPrefab);
        }
        this.CloseTgFolder();
        return;
    }

    public void OnToggle_Folder()
    {
        // Toggle handler that opens or closes the left folder to match the toggle's current value.
        if (this.m_TgFolder != null)
        {
            this.FolderIcon(this.m_TgFolder.value);
        }
        return;
    }

    public void OnToggle_RtFolder()
    {
        // Toggle handler that opens or closes the right folder to match its toggle.
        if (this.m_TgRtFolder != null)
        {
            this.RightFolderIcon(this.m_TgRtFolder.value);
        }
        return;
    }

    public void OnClick_AchieveDlg()
    {
        if (NLobbyManager.sm_Instance != null)
        {
            NLobbyManager.sm_Instance.PushDialog("bundle/gui/achievement/NAchievementDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        this.CloseTgFolder();
        return;
    }

    public void OnClick_AdvSchoolDlg()
    {
        // Skips the push while an adventure school dialog already exists; the folders still close.
        if (NLobbyManager.sm_Instance != null && NAdventureSchoolDlgGui.sm_Instance == null)
        {
            NLobbyManager.sm_Instance.PushDialog("bundle/gui/achievement/NPanelAdvSchoolDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        this.CloseTgFolder();
        return;
    }

    public void OnClick_OpenAttendence()
    {
        if (NLobbyManager.sm_Instance != null && NUserInstance.sm_Instance != null)
        {
            // The attendance dialog opens only when the user has Default attendance data carrying
            // net info.
            NUserInstance.AttendenceInstance attendence = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Default);
            NetAttendenceInfo attendInfo = (attendence == null ? null : attendence.net);
            if (attendInfo != null && !string.IsNullOrEmpty("bundle/gui/achievement/NAttendanceDlgPrefab.prefab"))
            {
                NLobbyManager.sm_Instance.PushDialog("bundle/gui/achievement/NAttendanceDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }
        }
        this.CloseTgFolder();
        return;
    }

    public void OnClick_OpenOption()
    {
        // Skips the push while the option GUI already exists.
        if (NLobbyManager.sm_Instance != null && NGameOptionGui.sm_Instance == null && !string.IsNullOrEmpty("bundle/gui/etc/NGameOptionDlgPreFab.prefab"))
        {
            NLobbyManager.sm_Instance.PushDialog("bundle/gui/etc/NGameOptionDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        this.CloseTgFolder();
        return;
    }

    public void OnEventDisplay(bool value)
    {
        // NSession callback: shows or hides the event button, then re-lays out the top menu grid.
        if (this.m_EventBtn != null)
        {
            this.m_EventBtn.SetActive(value);
        }
        if (this.m_gridTopMenu)
        {
            this.m_gridTopMenu.Reposition();
        }
        return;
    }

    public void OnBattleNew()
    {
        if (this.m_objBattleNew)
        {
            // When NRoadTrialInven exists its NewRewardFlag decides the badge; otherwise ShowRaid
            // does. With neither, the badge is hidden.
            bool isNew = false;
            if (NUserInstance.sm_Instance)
            {
                isNew = NUserInstance.sm_Instance.ShowRaid;
            }
            if (NRoadTrialInven.sm_Instance)
            {
                isNew = NRoadTrialInven.sm_Instance.NewRewardFlag;
            }
            this.m_objBattleNew.SetActive(isNew);
        }
        return;
    }

    public void OnEmphasisFx()
    {
        if (NAchieveInven.sm_Instance != null && this.m_objSchoolFx != null)
        {
            // Looks for the first adventure-school achievement whose State is 0. Its effect shows
            // unless that achievement's Data_ID and Step equal NConfigManager's LastSchoolIndex
            // and LastSchoolStep.
            NAchieveInven.AchieveInstance schoolAchieve = NAchieveInven.sm_Instance.m_AchieveInstances.Find(s => s != null && (int)s.State == 0 && s.IsAdvSchoolAchieve);
            bool showFx = schoolAchieve != null;
            if (schoolAchieve != null)
            {
                int lastIndex = NConfigManager.LastSchoolIndex;
                int lastStep = NConfigManager.LastSchoolStep;
                if ((long)schoolAchieve.Data_ID == lastIndex && schoolAchieve.Step == lastStep)
                {
                    showFx = false;
                }
            }
            this.m_objSchoolFx.SetActive(showFx);
        }
        if (NShopPackageInven.sm_Instance != null && this.m_ObjPackageFx != null)
        {
            bool isBought = NShopPackageInven.sm_Instance.IsBuyArchivePackage();
            // The package effect shows until IsBuyArchivePackage reports a purchase.
            this.m_ObjPackageFx.SetActive(!isBought);
        }
        return;
    }

    public void OnSurvayEventDisplay(bool value)
    {
        // Unlike the other display callbacks, the top menu is repositioned only when the survey
        // button exists.
        if (this.m_SurvayEventBtn != null)
        {
            this.m_SurvayEventBtn.SetActive(value);
            if (this.m_gridTopMenu)
            {
                this.m_gridTopMenu.Reposition();
            }
        }
        return;
    }

    public void OnNoticeEventDisplay(bool bShow)
    {
        // NSession callback for the notice event button; the top menu is repositioned even when
        // the button is unassigned.
        if (this.m_NoticeEventBtn)
        {
            this.m_NoticeEventBtn.SetActive(bShow);
        }
        if (this.m_gridTopMenu != null)
        {
            this.m_gridTopMenu.Reposition();
        }
        return;
    }

    public void OnAdvSchoolDisplay(bool bShow)
    {
        // NSession callback for the adventure school button; the top menu is re-laid out
        // afterwards.
        if (this.m_BtnSchool)
        {
            this.m_BtnSchool.SetActive(bShow);
        }
        if (this.m_gridTopMenu)
        {
            this.m_gridTopMenu.Reposition();
        }
        return;
    }

    public void OnClick_SurvayEvent()
    {
        // Reports Survey achievement progress with the arguments 0 and 1, then opens a web page
        // through Application.OpenURL.
        if (NAchieveInven.sm_Instance != null)
        {
            NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Survey, 0u, 1u);
        }
        Application.OpenURL("http://survey.example/lobby-event");
        return;
    }

    public void OnClick_GameCenter()
    {
        return;
    }

    public void OnClick_GameCenterLeaderboards()
    {
        return;
    }

    public void OnClick_GameCenterAchievements()
    {
        return;
    }

    public void OnClick_ComposeChoice()
    {
        // Opens the compose choice dialog, then folds the side menus.
        NComposeChoice.OpenComposeChoice();
        this.CloseTgFolder();
        return;
    }

    public void OnClick_GooglePlay()
    {
        return;
    }

    public void OnClick_OpenAccountSkillDlg()
    {
        // Pushes the account skill dialog unless one is already open. Unlike most handlers, it
        // leaves the side menus as they are.
        if (NPanelAccountSkillListGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/skill/NAccountSkillDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        return;
    }

    public void OnClick_OpenBingGo()
    {
        // Pushes the bingo event dialog unless one already exists; the side menus are not touched.
        if (NEventBingGoDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/event/NEventBingGoDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
        return;
    }

    public void CloseTgFolder()
    {
        // Turns off each side-folder toggle that is on; toggles already off are not written.
        if (this.m_TgFolder != null && this.m_TgFolder.value)
        {
            this.m_TgFolder.value = false;
        }
        if (this.m_TgRtFolder != null && this.m_TgRtFolder.value)
        {
            this.m_TgRtFolder.value = false;
        }
        return;
    }

    public void OnClick_Mecenary()
    {
        // While mercenary content is locked, nothing happens, not even folding the menus.
        if (!NUserInstance.IsLockContent(NPolicyLockContent.Mercenary))
        {
            if (NMercenaryDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/mercenary/NPanelMercenaryDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }
            this.CloseTgFolder();
        }
        return;
    }

    /// <summary>
    /// Values index m_NewMarks, so inserting or reordering members shifts which badge object each
    /// condition drives. Max must stay last because UpdateNewMarks uses it as the count.
    /// </summary>
    public enum NewMarkType
    {
        WebNotice,
        ItemCombine,
        Collection,
        Achieve,
        Friend,
        LeftFolder,
        AchieveQuick,
        Card,
        Item,
        SummonShop,
        Guild,
        AccountSkill,
        AdvSchool,
        Post,
        SpecialEvent,
        PackageShop,
        PackageRuby,
        PackageGold,
        Package7Day,
        Package7DayRuby,
        PackageRubyBig,
        Max
    }

    /// <summary>
    /// Values stored in m_CurPackageType. OnClick_PackageDetail acts only on RubySmall, RubyBig and
    /// Gold.
    /// </summary>
    public enum PackageType
    {
        None,
        RubySmall,
        RubyBig,
        Gold,
        SevenDay,
        SevenDayRuby,
        Max
    }
}
