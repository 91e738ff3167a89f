/*
 * Holds game-wide tuning numbers, prefab asset paths and a few lookup and validation helpers on
 * one MonoBehaviour. Const paths and static readonly values are read directly off the type. Public
 * instance fields are serialized by Unity, so values stored on the scene or prefab object override
 * the initializers written here. Awake publishes the component through the static sm_Instance and
 * OnDestroy clears it, so instance members are reachable only between those calls, and Start picks
 * the store market from the runtime platform. The static wealth helpers map reward repositories to
 * wealth types, wealth types to item-data indexes, and indexes to NItemData through NDataManager.
 */
using UnityEngine;

public class NConstants : MonoBehaviour
{
	/// <summary>
	/// Static readonly values are fixed when the type initializes and are never serialized, so no
	/// Inspector value can override them; editing a number here is the only way to change it,
	/// unlike the public instance fields further down.
	/// </summary>
	public static readonly float SERVER_SYNC_WAIT_TIME	= 5.0f;
	public static readonly int ADVENTURE_REPEAT_COUNT_MIN = 2;
	public static readonly int ADVENTURE_REPEAT_COUNT_MAX = 100;
    public static readonly int ADVENTURE_REPEAT_FAILED_COUNT = 3;
    public static readonly int CHALLENGE_REPEAT_COUNT_MAX = 5;
    public static readonly int CHALLENGE_REPEAT_FAILED_COUNT = 1;
    public static readonly int INVADE_REPEAT_COUNT_MAX = 15;
    public static readonly int GOLD_CARD_HERO_GRADE	= 5;
	public static readonly int GOLD_CARD_ITEM_GRADE = 5;	
	public static readonly int GUILD_WAR_GATE_DAMAGE_FACTOR = 500;
	public static readonly int GUILD_WAR_GATE_DAMAGE_BONUS = 100;
	public static readonly int ATTENDANCE_PAGE_COUNT = 7;
	public static readonly float REPEAT_WAIT_TIME = 3.0f;
	public static readonly int ITEM_WARNING_GRADE = 4;
	public static readonly float PVP_INFO_REFRESH_TIME = 10f;
	public static readonly float MERCENARY_DEFUALT_SPAWN_TIME = 10f;
	public static readonly float MERCENARY_ENHANCE_SPAWN_TIME_FACTOR = 1f;
	public static readonly int SOUND_PRIORITY_MUSIC = 0;
	public static readonly int SOUND_PRIORITY_EFFECT = 126;
	public static readonly int SOUND_PRIORITY_VOICE	= 250;
	public static readonly int ITEM_UNEQUIP_FREE_DATA_INDEX = 5934;
	public static readonly int DEVIL_UnContract_FREE_DATA_INDEX = 5935;
	public static readonly int SKILL_STONE_EXTRACTION_PERFECT_DATA_INDEX = 5936;
	public static readonly int ITEM_AMP_INIT_DATA_INDEX = 5937;
	/// <summary>
	/// The readonly modifier only fixes which array the field refers to; the four elements can
	/// still be reassigned at runtime, and every reader shares the same array. Its order is Leader,
	/// Active1, Active2, Ultimate, so code that indexes into it depends on that order.
	/// </summary>
	public static readonly NSKillInstType[] ExtractionTypes		= { NSKillInstType.Skill_Leader , NSKillInstType.Skill_Active1 , NSKillInstType.Skill_Active2 , NSKillInstType.Skill_Ultimate };
	/// <summary>
	/// These two guild war card indexes are static but not readonly, so any code can reassign them
	/// at runtime and every later reader sees the new value until the domain reloads. They are also
	/// not serialized, because Unity does not serialize static fields.
	/// </summary>
	public static int GUILD_WAR_DEFENCE_FRONT_CARD_INDEX = 83;
	public static int GUILD_WAR_DEFENCE_BACK_CARD_INDEX = 103;

	/// <summary>
	/// Public instance fields from here on are serialized by Unity, so the number written after
	/// each name is only the starting value for a newly added component; an existing scene or
	/// prefab keeps whatever value was saved on it until it is edited there.
	/// </summary>
	public bool PlayGamesDebugLogsEnabled;
	public int UDW_ssn = 51;
	public int UDW_filesetno;
	public int Helpdesk_game_name = 0;
	public int Social_LevelUp;
	public int Social_Intro;
	public int Social_Victory;
	public GameObject NPlayerPrefab;
	
	/// <summary>
	/// Shader and material references have no initializer and stay null unless they are assigned on
	/// the serialized object, so code reading them through sm_Instance must handle a missing
	/// assignment.
	/// </summary>
	public Shader InGame_HighRimSpec;
	public Shader InGame_HighRimSpecCut;
	public Shader InGame_HighTrRimSpecShader;
	public Shader InGame_RimSpec;
	public Shader InGame_RimSpecCut;
	public Shader InGame_TrRimSpecShader;
	public Shader InGame_HighGrayRimSpec;
	public Shader InGame_HighGrayRimSpecCut;
	public Shader InGame_HighGrayTrRimSpecShader;
	public Shader InGame_RadialBlur;
	public Material FadeMaterial;
	public string[] NPanelTopMenuList;
	/// <summary>
	/// HideInInspector only hides the field in the Inspector; the field is still serialized, so a
	/// value saved earlier on the object can still override this path string.
	/// </summary>
	[HideInInspector]
	public string atlas_common = "bundle/gui/core/atlas_common/pfAtlas_Common00.prefab";
	//core
	public const string NScreenFadeGui_Path		= "Resources/Prefabs/UI/Etc/NScreenFadeGuiPreFab.prefab";
	/// <summary>
	/// Paths in this core group start with Resources/Prefabs/, while every path from
	/// NAdWebPageGui_Path onward starts with bundle/. When adding a path, keep the prefix that
	/// matches its group, because the prefix is part of the string callers receive.
	/// </summary>
	public const string NScreenBlockGui_Path	= "Resources/Prefabs/UI/Etc/NScreenBlockGuiPrefab.prefab";
	public const string NAd_Path	= "Resources/Prefabs/UI/Adv/NAdv001.prefab";
    /// <summary>
    /// The _TW suffix marks a second variant of NAd_Path; both constants exist side by side, and
    /// nothing in this class chooses between them.
    /// </summary>
    public const string NAd_Path_TW = "Resources/Prefabs/UI/Adv/NAdv001_TW.prefab";
    public const string UDWBoxOk_Path = "Resources/Prefabs/UI/MsgBox/NOkUDWBoxPreFab.prefab";
	public const string MessageBoxOk_Path	= "Resources/Prefabs/UI/MsgBox/NOkMessageBoxPreFab.prefab";
	public const string MessageBoxOkV2_Path	= "Resources/Prefabs/UI/MsgBox/NOkMessageBoxV2PreFab.prefab";
	public const string MessageBoxOkV3_Path	= "Resources/Prefabs/UI/MsgBox/NOkMessageBoxV3PreFab.prefab";
	public const string MessageBoxOkV4_Path	= "Resources/Prefabs/UI/MsgBox/NOkMessageBoxV4PreFab.prefab";
	public const string NMessageBoxYN_Path	= "Resources/Prefabs/UI/MsgBox/NYNMessageBoxPreFab.prefab";
	public const string NMessageBoxYNV2_Path	= "Resources/Prefabs/UI/MsgBox/NYNMessageBoxV2PreFab.prefab";
	public const string NPopupMessageBox_Path	= "Resources/Prefabs/UI/MsgBox/NPopupMessageBoxPreFab.prefab";
	public const string NPopupMessageBoxScreenCover_Path	= "Resources/Prefabs/UI/MsgBox/NPopupMessageScreenCoverBoxPreFab.prefab";
	public const string NPopupNoTouchBox_Path	= "Resources/Prefabs/UI/MsgBox/NPopupNoTouchBoxPreFab.prefab";
	public const string NPopupNoTouchBoxV2_Path	= "Resources/Prefabs/UI/MsgBox/NPopupNoTouchBoxV2PreFab.prefab";
	public const string NPopupBlackMessageBox_Path	= "Resources/Prefabs/UI/MsgBox/NPopupBlackMessageBoxPreFab.prefab";
	public const string NPushMessageBox_Path	= "Resources/Prefabs/UI/Etc/NPushNotificationPrefab.prefab";
	public const string NLoadingBlockGui_Path	= "Resources/Prefabs/UI/Etc/NLoadingBlockGuiPreFab.prefab";
	public const string NLoadingBlockGui2_Path	= "Resources/Prefabs/UI/Etc/NLoadingBlockGuiPreFab2.prefab";
	public const string NLoadingBlockGui3_Path	= "Resources/Prefabs/UI/Etc/NLoadingBlockGuiPreFab3.prefab";
	/// <summary>
	/// From here on every asset path starts with bundle/ rather than Resources/Prefabs/.
	/// </summary>
	public const string NAdWebPageGui_Path		= "bundle/gui/etc/NAdWebPage.prefab";




	public const string NMessageBoxYNRuby_Path	= "bundle/gui/msg/NYNRubyMessageBoxPreFab.prefab";
	public const string NCeleMessageBox_Path	= "bundle/gui/msg/NOkCelebrationBoxPreFab.prefab";
	public const string NCeleMessageItemBox_Path	= "bundle/gui/msg/NOkCelebrationItemBoxPreFab.prefab";
	public const string NOkPriceDlg_Path	= "bundle/gui/shop/NOkPriceDlgPreFab.prefab";
	public const string WealthChargeMsgBoxGui_Path = "bundle/gui/shop/NWealthChargeMsgBoxGuiPreFab.prefab";
	public const string NExchangeWealthDlg_Path = "bundle/gui/shop/NExchangeWealthDlgPreFab.prefab";
	public const string NSkipWealthDlg_Path		= "bundle/gui/shop/NSkipWealthDlgPreFab.prefab";


	//ingame
	public const string InGame_VitalGauge_Path			= "bundle/gui/ingame/NVitalGaugePreFab.prefab";
	/// <summary>
	/// The in-game gauges and damage-number prefabs sit together under bundle/gui/ingame, with
	/// separate prefabs for normal, Ap and critical damage and for recovery.
	/// </summary>
	public const string InGame_EnemyVitalGauge_Path		= "bundle/gui/ingame/NEnemyVitalGaugePreFab.prefab";
	public const string InGame_VitalNorDamage_Path		= "bundle/gui/ingame/NVitalNorDamagePreFab.prefab";
	public const string InGame_VitalApDamage_Path		= "bundle/gui/ingame/NVitalApDamagePreFab.prefab";
	public const string InGame_VitalCriDamage_Path		= "bundle/gui/ingame/NVitalCriDamagePreFab.prefab";
	public const string InGame_VitalRecover_Path		= "bundle/gui/ingame/NVitalRecoverPreFab.prefab";
	public const string InGame_BuffIcon_Path			= "bundle/gui/ingame/NBuffIconPreFab.prefab";
	public const string InGame_BuffDesc_Path			= "bundle/gui/ingame/NBuffDescPreFab.prefab";
	public const string InGame_WavePurpose_Path			= "bundle/gui/ingame/NWavePurposeGuiPreFab.prefab";
	public const string InGame_GameOverGui_Path			= "bundle/gui/ingame/NPanelGameOverPreFab.prefab";
	public const string InGame_QuestRewardSelectGui_Path			= "bundle/gui/ingame/NQuestRewardSelectGuiPrefab.prefab";
	public const string InGame_RewardBattleGameClearGui_Path = "bundle/gui/ingame/NPanelBattleGameClearGuiPreFab.prefab";
	public const string InGame_RewardGameClearGui_Path	= "bundle/gui/ingame/NPanelGameClearGuiPreFab.prefab";
	public const string InGame_RewardGui_Path			= "bundle/gui/ingame/NPanelRewardGuiPreFab.prefab";
	public const string InGame_BossAppear_Path			= "bundle/gui/ingame/NPanelBossAppearGuiPreFab.prefab";
	/// <summary>
	/// Unlike the neighbouring GUI paths, this one points into the shape/effect/sceneEff folder, so
	/// it names an effect prefab rather than a GUI panel.
	/// </summary>
	public const string InGame_LevelUp_Path				= "bundle/shape/effect/sceneEff/fx_levelUp.prefab";
	public const string InGame_RewardViewDirect_Path	= "bundle/gui/ingame/NPanelRewardDirectGui.prefab"; 
	public const string InGame_SimpleRewardViewDirect_Path	= "bundle/gui/ingame/NPanelSimpleRewardDirectGui.prefab";
	public const string NPanelBattleStatisticDlg_Path	= "bundle/gui/ingame/NPanelBattleStatisticDlg.prefab";

	public const string NPanelEpicDungeonRewardGui_Path	= "bundle/gui/ingame/NPanelEpicDungeonRewardGuiPreFab.prefab";

	public const string NPanelRepeatRewardGui_Path		= "bundle/gui/ingame/NPanelRepeatRewardGui.prefab";



	/// <summary>
	/// The road trial dialogs share the roadTrial folder; the reset and skip flows each have a
	/// dialog plus a separate confirm dialog path.
	/// </summary>
	public const string NPanelRoadTrialRewardDlg_Path			= "bundle/gui/roadTrial/NPanelRoadTrialRewardDlg.prefab";
	public const string NPanelRoadTrialResetDlg_Path			= "bundle/gui/roadTrial/NPanelRoadTrialResetDlg.prefab";
	public const string NPanelRoadTrialResetConfirmDlg_Path		= "bundle/gui/roadTrial/NPanelRoadTrialResetConfirmDlg.prefab";
	public const string NPanelRoadTrialStartDlg_Path			= "bundle/gui/roadTrial/NPanelRoadTrialStartDlg.prefab";
	public const string NPanelRoadTrialRewardGui_Path			= "bundle/gui/roadTrial/NPanelRoadTrialRewardGui.prefab";
	public const string NPanelRoadTrialSkipDlg_Path				= "bundle/gui/roadTrial/NPanelRoadTrialSkipDlg.prefab";
	public const string NPanelRoadTrialSkipConfirmDlg_Path		= "bundle/gui/roadTrial/NPanelRoadTrialSkipConfirmDlg.prefab";
	public const string NPanelRoadTrialSkipRewardDlg_Path		= "bundle/gui/roadTrial/NPanelRoadTrialSkipRewardDlg.prefab";
	public const string NPanelRoadTrialSelectLODDlg_Path		= "bundle/gui/roadTrial/NPanelRoadTrialSelectLODDlg.prefab";

	// Invade
	public const string NPanelInvadeOver_Path			= "bundle/gui/ingame/NPanelInvadeOverPreFab.prefab";
	public const string NPanelPvpGameGui_Path			= "bundle/gui/ingame/NPanelPvpGameGuiPreFab.prefab";
	public const string NPanelInvadeIntroGui_Path		= "bundle/gui/ingame/NPanelInvadeIntroGuiPreFab.prefab";
	public const string NPanelTroopIntroGui_Path		= "bundle/gui/ingame/NPanelTroopIntroGuiPreFab.prefab";
	public const string NPanelInvadeClearGui_Path		= "bundle/gui/ingame/NPanelInvadeClearGuiPreFab.prefab";

	/// <summary>
	/// Note the folder switch: the Invade panels above live under gui/ingame, while these invade
	/// dialogs live under gui/invade.
	/// </summary>
	public const string NPanelInvadeGatherDlg_Path			= "bundle/gui/invade/NPanelInvadeGatherDlg.prefab";
	public const string NPanelInvadeGatherEnhanceDlg_Path	= "bundle/gui/invade/NPanelInvadeGatheEnhanceDlg.prefab";
	public const string NPanelInvadeTroopDlg_Path			= "bundle/gui/invade/NPanelInvadeTroopDlg.prefab";
	public const string NPanelInvadeDefenceToolDlg_Path		= "bundle/gui/invade/NPanelInvadeDefenceToolDlg.prefab";
	public const string NPanelInvadeStartDlg_Path			= "bundle/gui/invade/NPanelInvadeStartDlg.prefab";
	public const string NPanelInvadeRewardGui_Path			= "bundle/gui/invade/NPanelInvadeRewardGui.prefab";
	public const string NPanelInvadeDefenceEnchantDlg_Path	= "bundle/gui/invade/NPanelInvadeDefenceEnchantDlg.prefab";
	public const string NPanelInvadeDefenceEvolveDlg_Path	= "bundle/gui/invade/NPanelInvadeDefenceEvolveDlg.prefab";

	public const string NPanelInvadeNotifyPopup_Path		= "bundle/gui/invade/NPanelInvadeNotifyPopup.prefab";
	/// <summary>
	/// Despite its Notify name, this path points to an effect prefab in sceneEff rather than to the
	/// invade GUI folder.
	/// </summary>
	public const string NPanelInvadeNotifyEff_Path			= "bundle/shape/effect/sceneEff/fx_bg_lobbylv1.prefab";

	public const string NStartChallengeDlgPrefab_Path	= "bundle/gui/challenge/NStartChallengeDlgPrefab.prefab";
	public const string NPanelChallengeIntroGui_Path	= "bundle/gui/challenge/NPanelChallengeIntroGuiPreFab.prefab";
	public const string NPanelChallengeClearGui_Path	= "bundle/gui/challenge/NPanelChallengeClearGuiPreFab.prefab";
	public const string NPanelChallengeRewardGui_Path	= "bundle/gui/challenge/NPanelChallengeRewardGuiPreFab.prefab";



	public const string NGameLog_Path					= "bundle/gui/ingame/NGameLogPreFab.prefab";
	public const string NPlayerDebugInfoDlg_Path		= "bundle/gui/ingame/NPlayerDebugInfoDlgPreFab.prefab";

	public const string NInGameSkillInfoPopup_Path		= "bundle/gui/ingame/NInGameSkillInfoPopup.prefab";

	// boss
	public const string InGame_BossVitalGauge_Path		= "bundle/gui/ingame/NBossVitalGaugePreFab.prefab";

	/// <summary>
	/// The reward card and chest-box paths point to effect prefabs under shape/effect/sceneEff
	/// rather than to GUI prefabs.
	/// </summary>
	public const string InGame_RewardCardPath			= "bundle/shape/effect/sceneEff/NCardEffectPreFab.prefab";
	public const string InGame_RewardItem_Path			= "bundle/shape/effect/sceneEff/fx_reward_item_chestBox.prefab";
	public const string InGame_RewardGold_Path			= "bundle/shape/effect/sceneEff/fx_reward_gold_chestBox.prefab";
	public const string InGame_RewardRuby_Path			= "bundle/shape/effect/sceneEff/fx_reward_ruby_chestBox.prefab";
	/// <summary>
	/// InGame_RewardHonor_Path and InGame_RewardCrystal_Path hold the same string as
	/// InGame_RewardGold_Path, so all three name the gold chest-box prefab.
	/// </summary>
	public const string InGame_RewardHonor_Path			= "bundle/shape/effect/sceneEff/fx_reward_gold_chestBox.prefab"; // Test Resource!!

    public const string InGame_RewardCrystal_Path = "bundle/shape/effect/sceneEff/fx_reward_gold_chestBox.prefab"; // Test Resource!!



    public const string NAchieveWindow_Path				= "bundle/gui/achievement/NAchievementDlgPrefab.prefab";
	public const string NAchieveNoticeDlg_Path			= "bundle/gui/achievement/NAchievementNoticeDlgPrefab.prefab";
	public const string NAchieveRewardDlg_Path			= "bundle/gui/achievement/NAchieveRewardResultDlgPrefab.prefab";
	public const string NAdvSchoolDlg_Path				= "bundle/gui/achievement/NPanelAdvSchoolDlgPrefab.prefab";
	public const string NAchieveDetailDlg_Path			= "bundle/gui/achievement/NAchieveDetailDlgPrefab.prefab";
	public const string NAchieveDetailDlgV2_Path		= "bundle/gui/achievement/NAchieveDetailDlgV2Prefab.prefab";
	public const string NAttendanceWindow_Path			= "bundle/gui/achievement/NAttendanceDlgPrefab.prefab";
	public const string NEventAttendanceWindow_Path		= "bundle/gui/achievement/NEventAttendanceDlgPrefab.prefab";

	public const string AccountSkillListDlg_Path		= "bundle/gui/skill/NAccountSkillDlgPrefab.prefab";
	public const string AccountSkillDetailDlg_Path		= "bundle/gui/skill/NAccountSkillDetailDlgPrefab.prefab";
	public const string PostDlg_Path					= "bundle/gui/post/NPostBoxPrefab.prefab";

	public const string NBattleSelectDlgGui_Path		= "bundle/gui/lobby/NBattleSelectDlgPrefab.prefab";
	
	public const string NPlayerHeadUpGui_Path			= "bundle/gui/etc/NPlayerHeadUpGuiPrefab.prefab";
	public const string NNPlayerDetailHeadUpGui_Path	= "bundle/gui/etc/NPlayerDetailHeadUpGuiPrefab.prefab";

	public const string NLobbyNotify_Path				= "bundle/gui/lobby/NLobbyNotifyManagerGui.prefab";
	public const string NLobbyCardNotify_Path			= "bundle/gui/lobby/NLobbyCardNotify.prefab";
	


	
	/// <summary>
	/// Adventure start dialogs for the normal game and the crystal dungeon are kept next to each
	/// other in the adventure folder.
	/// </summary>
	public const string NStartAdventureGameDlg_Path		= "bundle/gui/adventure/NStartAdventureGameDlgPreFab.prefab";
	public const string NStartCrystalDungeonDlgPreFab_Path		= "bundle/gui/adventure/NStartCrystalDungeonDlgPreFab.prefab";

	public const string NAdvWorldDepthMenuGui_Path			= "bundle/gui/adventure/NAdvWorldDepthMenuGuiPreFab.prefab";
	public const string NAdvWorldGui001_Path			= "bundle/gui/adventure/NAdvWorldGui001PreFab.prefab";
	public const string NAdvWorldGui002_Path			= "bundle/gui/adventure/NAdvWorldGui002PreFab.prefab";

	public const string NStartDailyGameDlgPreFab_Path	= "bundle/gui/daily/NStartDailyGameDlgPreFab.prefab";

	public const string NStartInfiGameDlgPreFab_Path	= "bundle/gui/Infinite/NStartInfiGameDlgPreFab.prefab";

	public const string NTowerRewardInfoDlg_Path		= "bundle/gui/Infinite/NTowerRewardInfoDlg.prefab";

	public const string NPanelCardEmotionDlg_Path		= "bundle/gui/emotion/NPanelCardEmotionDlg.prefab";


	public const string NSimpleItemInfoGui_Path			= "bundle/gui/item/NPanelSimpleItemInfoDlgGuiPrefab.prefab";
	public const string NPanelItemInfoDlgGui_Path		= "bundle/gui/item/NPanelItemInfoDlgGuiPrefab.prefab";
	public const string NPanelSimpleItemInfoDlg_Path	= "bundle/gui/item/pfSimpleItemInfoDlgInBooks.prefab";
	public const string NPanelFriendItemInfoDlg_Path	= "bundle/gui/item/NPanelFriendItemInfoDlg.prefab";
	public const string NEquipItemInfoDlgGui_Path		= "bundle/gui/item/NEquipItemInfoDlgGuiPrefab.prefab";
	public const string NCompareItemInfoDlgGui_Path		= "bundle/gui/item/NCompareItemInfoDlgGuiPrefab.prefab";
	public const string NCompareItemInfoDlgCenterGui_Path = "bundle/gui/item/NCompareItemInfoDlgCenterGuiPrefab.prefab";
	public const string NItemOptDescGui_Path			= "bundle/gui/item/NItemOptDescGuiPrefab.prefab";
	/// <summary>
	/// The file name ends in PreGab rather than PreFab; the string has to match the asset name
	/// exactly, so it stays as written.
	/// </summary>
	public const string NPanelEquipSelectGui_Path		= "bundle/gui/item/NPanelEquipSelectGuiPreGab.prefab";
	public const string NUpdateItemInfo_Path			= "bundle/gui/item/pfItemInfoInInven.prefab";
	public const string NItemFilterMenuGui_Path			= "bundle/gui/item/NItemFilterMenuGuiPreFab.prefab";
	public const string NItemSortMenuGui_Path			= "bundle/gui/item/NItemSortMenuGuiPreFab.prefab";
	public const string NItemEnhanceResult_Path			= "bundle/gui/itemenhance/NItemEnhanceResultDlgPreFab.prefab";
	public const string NItemGradeSelectDlg_Path		= "bundle/gui/item/ItemGradeDlgPreFab.prefab";
	public const string NPanelItemUnEquipPopup_Path		= "bundle/gui/item/NPanelItemUnEquipPopup.prefab";
	/// <summary>
	/// This guild storage item dialog lives in the item folder, not in the guild folder.
	/// </summary>
	public const string NPanelGuildStorageItemInfoDlg_Path = "bundle/gui/item/NGuildStorageItemDlg.prefab";

	public const string NPanelItemSellCountGui_Path		= "bundle/gui/item/NPanelItemSellCountGui.prefab";

	public const string NAwakenItemGui_Path				= "bundle/gui/item/NPanelAwakenItemGuiPrefab.prefab";

	public const string NProductConfirmGui_Path			= "bundle/gui/shop/NProductConfirmGuiPreFab.prefab";

	public const string NPanelChanceTableDlg_Path			= "bundle/gui/etc/NPanelChanceTableDlg.prefab";
	public const string NPanelItemTableDlg_Path				= "bundle/gui/etc/NPanelItemTableDlg.prefab";
	public const string NPanelShopMileageRewardHelpDlg_Path = "bundle/gui/shop/NPanelShopMileageRewardHelpDlg.prefab";
	public const string NPanelShopMileageRewardTableDlg_Path = "bundle/gui/shop/NPanelShopMileageRewardTableDlg.prefab";
	public const string NPanelShopMileageChangeDlg_Path		 = "bundle/gui/shop/NPanelShopMileageChangeDlg.prefab";
	public const string NPanelProductTableDlgGui_Path = "bundle/gui/shop/NPanelProductTableDlgGuiPrefab.prefab";
	public const string NPanelLotteryTableGui_Path		= "bundle/gui/shop/NPanelLotteryTableGui.prefab";


	public const string NBirthdayAgreementDlg_Path = "bundle/gui/shop/NBirthdayAgreementDlg.prefab";
	public const string NBirthdaySetDlg_Path			= "bundle/gui/shop/NBirthdaySetDlg.prefab";
	public const string NBirthdayRewardDlg_Path			= "bundle/gui/shop/NBirthdayRewardDlg.prefab";


	public const string NItemCombineDlg_Path			= "bundle/gui/itemcombine/NItemCombineDlgPreFab.prefab";



	public const string NCollectDlg_Path				= "bundle/gui/etc/NCollectDlgPreFab.prefab";
	public const string NUpdateSkillInfoDlg_Path		= "bundle/gui/skill/NUpdateSkillInfoDlgPreFab.prefab";



	public const string NPanelHeroSealRewardDlg_Path	= "bundle/gui/NPanelHeroSealRewardDlgPreFab.prefab";

	public const string NPanelAutoDeckDlg_Path				= "bundle/gui/hero/NPanelAutoDeckDlg.prefab";
	public const string NPanelAutoRolDlg_Path				= "bundle/gui/hero/NPanelAutoRolDlg.prefab";
	public const string NHeroGradeSelectDlg_Path			= "bundle/gui/hero/NHeroGradeDlgPreFab.prefab";
	public const string NPanelHeroSkillStoneExtractionDlg_Path = "bundle/gui/hero/NPanelHeroSkillStoneExtractionDlg.prefab";
	public const string NPanelSkillMacroDlg_Path			= "bundle/gui/hero/NPanelSkillMacroDlg.prefab";
	public const string NPanelSkillMacroTimeDlg_Path		= "bundle/gui/hero/NPanelSkillMacroTimeDlg.prefab";
	public const string NPanelSkillMacroHelpDlg_Path		= "bundle/gui/hero/NPanelSkillMacroHelpDlg.prefab";
	public const string NPanelHeroOverlapDlg_Path			= "bundle/gui/hero/NPanelHeroOverlapDlg.prefab";


	public const string NChallengeRewardNoticeGui_Path	= "bundle/gui/challenge/NChallengeRewardNoticeGuiPreFab.prefab";
	public const string NChallengeContinueDlg_Path		= "bundle/gui/challenge/NChallengeGameContinueDlgPreFab.prefab";
	public const string NChallengeContinueEndDlg_Path	= "bundle/gui/challenge/NChallengeGameContinueEndDlgPreFab.prefab";
	public const string NPanelChallengeSelectMatchGui_Path = "bundle/gui/challenge/NPanelChallengeSelectMatchGui.prefab";
	public const string NPanelChallengeSelectMatchDetailGui_Path = "bundle/gui/challenge/NPanelChallengeSelectMatchDetailGui.prefab";
	public const string NPanelChallengeSeasonRankGui_Path = "bundle/gui/challenge/NPanelChallengeSeasonRankGui.prefab";

	/// <summary>
	/// There is one tier scene prefab per challenge tier, Bronze through Chell, and each is named
	/// by its own constant.
	/// </summary>
	public const string NSceneChallengeTierBronze_Path = "bundle/gui/challenge/NSceneChallengeTierBronze.prefab";
	public const string NSceneChallengeTierSilver_Path = "bundle/gui/challenge/NSceneChallengeTierSilver.prefab";
	public const string NSceneChallengeTierGold_Path	= "bundle/gui/challenge/NSceneChallengeTierGold.prefab";
	public const string NSceneChallengeTierPlat_Path	= "bundle/gui/challenge/NSceneChallengeTierPlat.prefab";
	public const string NSceneChallengeTierDia_Path		= "bundle/gui/challenge/NSceneChallengeTierDia.prefab";
	public const string NSceneChallengeTierChell_Path	= "bundle/gui/challenge/NSceneChallengeTierChell.prefab";

	public const string NSurvivalRewardNoticeGui_Path	= "bundle/gui/survival/NSurvivalRewardNoticeGuiPreFab.prefab";
	public const string NPanelSurvivalIntervalGui_Path	= "bundle/gui/survival/NPanelSurvivalIntervalGuiPreFab.prefab";	

	public const string NChatWindow_Path				= "bundle/gui/chat/NChatWindowV3PreFab.prefab";
	public const string NPanelChatSimpleNoticeGui_Path	= "bundle/gui/chat/NPanelChatSimpleNoticeGui.prefab";
	public const string NPanelChatGMNoticeGui_Path		= "bundle/gui/chat/NPanelChatGMNoticeGui.prefab";	
	public const string NChatItem_Path					= "bundle/gui/chat/NChatItemPreFab.prefab";
	public const string NPanelChatItemInfoDlgGui_Path	= "bundle/gui/chat/NPanelChatItemInfoDlgGuiPrefab.prefab";
	public const string NPanelChatCardInfoDlgGui_Path	= "bundle/gui/chat/NPanelChatCardInfoDlgGuiPreFab.prefab";
	public const string NPanelChatUserInfoDlgGui_Path	= "bundle/gui/chat/NPanelChatUserInfoDlgGuiPrefab.prefab";
	public const string NPanelChannelWindowGui_Path		= "bundle/gui/chat/NPanelChannelWindowPreFab.prefab";

	public const string OptionDlg_Path					= "bundle/gui/etc/NGameOptionDlgPreFab.prefab";

	public const string VipDlg_Path						= "bundle/gui/etc/NVIPDlg.prefab";
	public const string NYSPriceDlg_Path				= "bundle/gui/msg/NYSPriceDlgPreFab.prefab";
	/// <summary>
	/// NSellRewardDlg_Path and NSellRewardGui_Path further down hold the same string, so both name
	/// one prefab file.
	/// </summary>
	public const string NSellRewardDlg_Path				= "bundle/gui/etc/NSellRewardGui.prefab";
	public const string NForumDlg_Path					= "bundle/gui/etc/NForumWebPage.prefab";
	public const string NReviewDlg_Path					= "bundle/gui/etc/NReviewPage.prefab";
	public const string NGameOptionCouponDlg_Path		= "bundle/gui/etc/NGameOptionCouponPopupPreFab.prefab";
	public const string NWebPageDlg_Path				= "bundle/gui/etc/NWebPage.prefab";
	public const string NEventWebPage_Path				= "bundle/gui/etc/NEventWebPage.prefab";
	public const string NEventPromotionWebPage_Path		= "bundle/gui/etc/NEventPromotionWebPage.prefab";
	public const string NPanelEnterGameUseFreeTicketGui_Path = "bundle/gui/etc/NPanelEnterGameUseFreeTicketGui.prefab";

	public const string NCollectionDlg_Path				= "bundle/gui/collection/NCollectionDlgPrefab.prefab";

	public const string NSpecialEventDlg_Path			= "bundle/gui/event/NEventDlg.prefab";
	public const string NEventDiceRewardGui_Path		= "bundle/gui/event/NEventDiceRewardGui.prefab";
	public const string NEventDiceHelp_Path				= "bundle/gui/event/NEventDiceHelp.prefab";
	public const string NEventWeekAttributeTableGui_Path = "bundle/gui/event/NEventWeekAttributeTableGui.prefab";
	public const string NEventBinggoDlg_Path			= "bundle/gui/event/NEventBingGoDlg.prefab";

	public const string NPackage7DayDlg_Path			= "bundle/gui/shopPackage/NPackage7DayDlg.prefab";
	public const string NPackage7DayRubyDlg_Path		= "bundle/gui/shopPackage/NPackage7DayRubyDlg.prefab";
	public const string NPackageDlg_Path				= "bundle/gui/shopPackage/NPackageDlg.prefab";

	// Guild
	public const string NGuildCreateDlg_Path			= "bundle/gui/guild/NPanelGuildCreateDlg.prefab";
	public const string NGuildRankDlg_Path				= "bundle/gui/guild/NPanelGuildRankDlg.prefab";
	public const string NPanelMyGuildRankDlg_Path			= "bundle/gui/guild/NPanelMyGuildRankDlg.prefab";
	public const string NGuildJoinDlg_Path				= "bundle/gui/guild/NPanelGuildJoinDlg.prefab";
	public const string NGuildRequestDlg_Path			= "bundle/gui/guild/NPanelGuildRequestDlg.prefab";

	public const string NGuildDetailDlg_Path			= "bundle/gui/guild/NPanelGuildDetailDlgPreFab.prefab";
	public const string NGuildMemberDetailDlg_Path		= "bundle/gui/guild/NPanelGuildMemberDetailDlgPreFab.prefab";

	public const string NPanelGuildLobbyDlg_Path		= "bundle/gui/guild/NPanelGuildLobbyDlg.prefab";
	public const string NPanelGuildMemberDlg_Path		= "bundle/gui/guild/NPanelGuildMemberDlg.prefab";
	public const string NPanelGuildAttendDlg_Path		= "bundle/gui/guild/NPanelGuildAttendDlg.prefab";
	public const string NPanelGuildTexHelpDlg_Path		= "bundle/gui/guild/NPanelGuildTexHelpDlg.prefab";
	public const string NPanelGuildTexDlg_Path			= "bundle/gui/guild/NPanelGuildTexDlg.prefab";
	public const string NPanelGuildMemberOptDlg_Path	= "bundle/gui/guild/NPanelGuildMemberOptDlg.prefab";
	public const string NPanelGuildNoticeDlg_Path		= "bundle/gui/guild/NPanelGuildNoticeDlg.prefab";
	public const string NPanelGuildAttendHelpDlg_Path	= "bundle/gui/guild/NPanelGuildAttendHelpDlg.prefab";
	public const string NPanelGuildCommonRewardHelpDlg_Path = "bundle/gui/guild/NPanelGuildCommonRewardHelpDlg.prefab";
	public const string NPanelGuildCommonRewardDlg_Path = "bundle/gui/guild/NPanelGuildCommonRewardDlg.prefab";
	public const string NPanelGuildManagementDlg_Path	= "bundle/gui/guild/NPanelGuildManagementDlg.prefab";

	public const string NPanelGuildGoldSendDlg_Path		= "bundle/gui/guild/NPanelGuildGoldSendDlg.prefab";

	public const string NGuildUserLevelConditionDlg_Path = "bundle/gui/guild/NPanelGuildJoinLevelConditionDlg.prefab";
	public const string NGuildBattleConditionDlg_Path	= "bundle/gui/guild/NPanelGuildJoinBattleConditionDlg.prefab";

	public const string NPanelGuildCastleDlg_Path		= "bundle/gui/guild/NPanelGuildCastleDlg.prefab";
	public const string NPanelGuildSendDeckTroopDlg_Path = "bundle/gui/guild/NPanelGuildSendDeckTroopDlgPreFab.prefab";
	public const string NPanelSupportGoldDlg_Path		 = "bundle/gui/guild/NPanelSupportGoldDlgPreFab.prefab";
	public const string NPanelGuildGateManagementDlg_Path = "bundle/gui/guild/NPanelGuildGateManagementDlg.prefab";
	public const string NPanelGuildHeroDetailDlg_Path	= "bundle/gui/guild/NPanelGuildHeroDetailDlg.prefab";
	public const string NGuildTroopInGui_Path			= "bundle/gui/guild/NGuildTroopInGuiPrefab.prefab";

	public const string NPanelGuildDungeonDlg_Path		= "bundle/gui/guild/NPanelGuildDungeonDlg.prefab";
	public const string NPanelGuildLaboratoryDlg_Path	= "bundle/gui/guild/NPanelGuildLaboratoryDlg.prefab";
	public const string NPanelGuildShopDlg_Path			= "bundle/gui/guild/NPanelGuildShopDlg.prefab";

	public const string NPanelGuildWarHelpDlg_Path		= "bundle/gui/guild/NPanelGuildWarHelpDlg.prefab";
	public const string NPanelGuildTroopSendHelpDlg_Path = "bundle/gui/guild/NPanelGuildTroopSendHelpDlg.prefab";

	public const string NPanelGuildWarMatchingDlg_Path	= "bundle/gui/guild/NPanelGuildWarMatchingDlg.prefab";
	public const string NPanelGuildWarDlg_Path			= "bundle/gui/guild/NPanelGuildWarDlg.prefab";

	public const string NPanelGuildDungeonCreateDlg_Path = "bundle/gui/guild/NPanelGuildDungeonCreateDlg.prefab";

	public const string NGuildWarAttackDlg_Path			= "bundle/gui/guild/NGuildWarAttackDlg.prefab";

	public const string NPanelGuildTechDevelopDlg_Path	= "bundle/gui/guild/NPanelGuildTechDevelopDlg.prefab";
	public const string NPanelGuildRewardGui_Path		= "bundle/gui/guild/NPanelGuildRewardGui.prefab";
	/// <summary>
	/// The guild purchase GUIs point into the shop folder, and the V2 path sits beside the original
	/// one.
	/// </summary>
	public const string NGuildPurchaseGui_Path			= "bundle/gui/shop/NPurchaseGuiPreFab.prefab";
	public const string NGuildPurchaseGuiV2_Path		= "bundle/gui/shop/NPurchaseV2GuiPreFab.prefab";
	/// <summary>
	/// This constant has no _Path suffix, unlike the others, but it holds a prefab path in the same
	/// way.
	/// </summary>
	public const string NPanelGuildWarResultlDlg		= "bundle/gui/guild/NPanelGuildWarResultlDlg.prefab";

	public const string NPanelGuildLabAssistDlg_Path	= "bundle/gui/guild/NPanelGuildLabAssistDlg.prefab";
	public const string NPanelGuildSkillDevelopDlg_Path = "bundle/gui/guild/NPanelGuildSkillDevelopDlg.prefab";
	public const string NPanelGuildSkillAssistDlg_Path	= "bundle/gui/guild/NPanelGuildSkillAssistDlg.prefab";
	public const string NPanelGuildTrainStopDlg_Path	= "bundle/gui/guild/NPanelGuildTrainStopDlg.prefab";
	public const string NPanelGuildTrainDlg_Path		= "bundle/gui/guild/NPanelGuildTrainingDlg.prefab";
	public const string NPanelGuildSkillLabDlg_Path		= "bundle/gui/guild/NPanelGuildSkillLabDlg.prefab";

	public const string NGuildStorageOpnerDlg_Path		= "bundle/gui/guild/NGuildStorageOpnerDlg.prefab";
	public const string NGuildStorageDlg_Path			= "bundle/gui/guild/NGuildStorageDlg.prefab";

	public const string NPanelGuildMemberSelectDlg_Path = "bundle/gui/guild/NPanelGuildMemberSelectDlg.prefab";

	public const string NPanelGuildWarContributivenessRankDlg_Path	= "bundle/gui/guild/NPanelGuildWarContributivenessRankDlg.prefab";
	public const string NPanelGuildWarRankDlg_Path					= "bundle/gui/guild/NPanelGuildWarRankDlg.prefab";
	public const string NPanelGuildWarRewardTableDlg_Path			= "bundle/gui/guild/NPanelGuildWarRewardTableDlg.prefab";
	public const string NPanelGuildGateManagementHelpDlg_Path		= "bundle/gui/guild/NPanelGuildGateManagementHelpDlg.prefab";



	public const string NPanelSurvivalRewardGui_Path	= "bundle/gui/survival/NPanelSurvivalRewardGui.prefab";

	public const string NTutoRewardDlg_Path				= "bundle/gui/tutorial/NTutoRewardDlg.prefab";
	public const string NPanelSkipTutorialDlg_Path		= "bundle/gui/tutorial/NPanelSkipTutorialDlg.prefab";

	/// <summary>
	/// The post choice, send, read and item-open paths cover the mail flow; Post_ItemOpen_Path
	/// points into the shop folder, not the post folder.
	/// </summary>
	public const string Post_HeroChoice_Path			= "bundle/gui/post/NPostHeroChoiceRootGui.prefab";
	public const string Post_ItemChoice_Path			= "bundle/gui/post/NPostItemChoiceRootGui.prefab";
	public const string Post_Send_Path					= "bundle/gui/post/NPostSendBoxPrefab.prefab";
	public const string Post_Send_Select_Path			= "bundle/gui/post/NPostSendSelectBoxPrefab.prefab";
	public const string Post_Read_Path					= "bundle/gui/post/NPostReadBoxPrefab.prefab";
	public const string Post_ItemOpen_Path				= "bundle/gui/shop/PanelLotteryItemDiretionDlg.prefab";


	public const string Period_UnLockPopup_Path			= "bundle/gui/period/NPanelPeriodUnLockGui.prefab";

	//HR Raid
	public const string NPanelRaidRewardGui_Path		= "bundle/gui/raid/NPanelRaidRewardGuiPreFab.prefab";
	public const string NPanelRaidRewardDlg_Path		= "bundle/gui/raid/NPanelRaidRewardDlgPrefab.prefab";

	//HF Raid
	public const string NPanelGameReadyGui_Path			= "bundle/gui/raid/NPanelGameReadyGuiPreFab.prefab";

	public const string NStoryInfomationDlg_Path	= "bundle/gui/story/NStoryInfomationDlg.prefab";

	public const string NNotice_Path					= "bundle/gui/notice/NPanelNoticePreFab.prefab";
	public const string NRewardNotice_Path				= "bundle/gui/notice/NPanelRewardNoticePreFab.prefab";
	 
	public const string NNotifyPrefabPath				= "bundle/gui/etc/NNotifyObjGuiPrefab.prefab";
	public const string NToolTip_Path					= "bundle/gui/etc/NPanelToolTip.prefab";
	public const string NToolTipV2_Path					= "bundle/gui/etc/NPanelToolTipV2.prefab";

	public const string NAdventureContinue_Path					= "bundle/gui/adventure/NAdventureGameContinueDlgPreFab.prefab";
	public const string NAdventureGameContinueCountDlg_Path		= "bundle/gui/adventure/NAdventureGameContinueCountDlg.prefab";



	public const string NAdventureDropItemDlg_Path				= "bundle/gui/adventure/NAdventureDropItemDlgGuiPrefab.prefab";



	/// <summary>
	/// The drop effects come in normal (grey) and high (red) variants for cards and items, plus a
	/// single coin effect for gold.
	/// </summary>
	public const string Drop_Gold_Path					= "bundle/shape/effect/sceneEff/fxIngame_Coin.prefab";
	public const string Drop_Nor_Card_Path				= "bundle/shape/effect/sceneEff/fxIngame_Card_grey.prefab";
	public const string Drop_High_Card_Path				= "bundle/shape/effect/sceneEff/fxIngame_Card_red.prefab";

	public const string Drop_Nor_Item_Path				= "bundle/shape/effect/sceneEff/fxIngame_Item_grey.prefab";
	public const string Drop_High_Item_Path				= "bundle/shape/effect/sceneEff/fxIngame_Item_red.prefab";


	public const string Hero_CardInfoGui_Path			= "bundle/gui/hero/pfHeroCardInfoGui.prefab";
    public const string Hero_CardInfoSmall_Path = "bundle/gui/hero/pfHeroCardInfoGuiSmall.prefab";
    public const string Hero_CardInfoSmallV2_Path = "bundle/gui/hero/pfHeroCardInfoGuiSmallV2.prefab";
	public const string Hero_CardInfoSmallV3_Path = "bundle/gui/hero/pfHeroCardInfoGuiSmallV3.prefab";
	public const string NPanelHeroDetailDlg_Path		= "bundle/gui/hero/NPanelHeroDetailDlg.prefab";
	
	public const string NPanelGrowStrongGuiPrefab_Path	= "bundle/gui/growstrong/NPanelGrowStrongGuiPrefab.prefab";
	public const string NPanelGrowStrongImgGuiPrefab_Path = "bundle/gui/growstrong/NPanelGrowStrongImgGuiPrefab.prefab";
	/// <summary>
	/// This is a _TW variant of the grow-strong image prefab, kept beside the default path in the
	/// same way as NAd_Path_TW.
	/// </summary>
	public const string NPanelGrowStrongImgGuiPrefab_Path_TW = "bundle/gui/growstrong/NPanelGrowStrongImgGuiTWPrefab.prefab";

	

	public const string NGameContentsUnLockEffect_Path	= "bundle/gui/lobby/NGameContentsUnLockEffect.prefab";

	public const string NPanelSkillEnhanceBoxYesNo_Path = "bundle/gui/skillenhance/NPanelSkillEnhanceBoxYesNo.prefab";

	public const string NTranscendCheckGui_Path			= "bundle/gui/hero/NTranscendCheckGui.prefab";

	public const string NItemCombineUseMaterialGui_Path = "bundle/gui/itemmake/NItemCombineUseMaterialGui.prefab";
	
	public const string NPanelItemMakeInfoDlg_Path		= "bundle/gui/itemmake/NPanelItemMakeInfoDlgPreFab.prefab";

	public const string NPanelItemCombineCountGui_Path	= "bundle/gui/itemmake/NPanelItemCombineCountGui.prefab";

	public const string NPanelCombineRewardGui_Path		= "bundle/gui/itemmake/NPanelCombineRewardGui.prefab";

	public const string NComposeChoice_Path				= "bundle/gui/hero/NComposeChoice.prefab";

	public const string NSpecialComposeUseMaterialGui_Path = "bundle/gui/hero/NSpecialComposeUseMaterialGui.prefab";
	
	public const string NUpdateHeroSkillInfoDlg_Path	= "bundle/gui/hero/NUpdateHeroSkillInfoDlg.prefab";

	public const string NComposeResultDlgPreFab_Path	= "bundle/gui/hero/NComposeResultDlgPreFab.prefab";
	
	public const string NShopChoiceDlg_Path				= "bundle/gui/shop/NShopChoiceDlg.prefab";

	public const string NBookChoiceDlg_Path				= "bundle/gui/book/NBookChoiceDlg.prefab";


    public const string NPanelBackStoryDlg_Path = "bundle/gui/book/NPanelBackStoryDlg.prefab";

    public const string NItemDecompositionGui_Path		= "bundle/gui/item/NItemDecompositionGuiPrefab.prefab";

	public const string NItemDecompositionChoisePreFab_Path		= "bundle/gui/item/NItemDecompositionChoisePreFab.prefab";

	public const string NItemDecompositionResultDlg_Path = "bundle/gui/item/NItemDecompositionResultDlg.prefab";

	public const string NPanelHeroCamp_Path				= "bundle/gui/hero/NPanelHeroCamp.prefab";
	public const string NPanelDeckAbilityGuiDlg_Path	= "bundle/gui/practice/NPanelDeckAbilityGuiDlg.prefab";

	public const string NPanelPlayerAbilityGuiDlg_Path	= "bundle/gui/practice/NPanelPlayerAbilityGuiDlg.prefab";

	public const string NPanelMercenaryDlg_Path = "bundle/gui/mercenary/NPanelMercenaryDlg.prefab";

	public const string NPanelMercenaryDownPaymentDlg_Path = "bundle/gui/mercenary/NPanelMercenaryDownPaymentDlg.prefab";
	
	public const string NPanelMercenaryHelpDlg_Path		= "bundle/gui/mercenary/NPanelMercenaryHelpDlg.prefab";



	public const string MercenarySpawnEff_Path			= "bundle/shape/effect/sceneEff/fxSpawnMercenary.prefab";

	public const string NPanelSuccessorHelpDlg_Path		= "bundle/gui/successor/NPanelSuccessorHelpDlg.prefab";

	public const string NPanelSelfIntroductionDlg_Path	= "bundle/gui/friend/NPanelSelfIntroductionDlg.prefab";

	/// <summary>
	/// This holds the same string as NSellRewardDlg_Path above.
	/// </summary>
	public const string NSellRewardGui_Path				= "bundle/gui/etc/NSellRewardGui.prefab";



	public const string NQuickMenuDlg_Path				= "bundle/gui/etc/NQuickMenuDlg.prefab";
	/// <summary>
	/// These limits are serialized instance fields, so they are reached through sm_Instance and can
	/// differ per saved object, unlike the static readonly values at the top.
	/// </summary>
	public int Card_Enhance_Mat_Max = 1;
	public int Item_Enhance_Mat_Max = 6;
	public int Castle_Level_Offering_Max = 30;
	public int Raid_Attack_Max = 3;
	/// <summary>
	/// These three byte fields are private and carry no SerializeField attribute, so Unity does not
	/// serialize them and the initializers always apply; they are read only through
	/// GetAttendenceDayMax and GetDailyRubyDayMax.
	/// </summary>
	private byte attendenceDayMax = 28;
	private byte dailyRubyDayMax = 30;
	private byte attendenceDayDelay = 5;

	/// <summary>
	/// Two entries, 30 and 60, as serialized on the object; because it is serialized, an Inspector
	/// edit can change the count or the values.
	/// </summary>
	public int[] m_GameFrameValue	= new int[] { 30, 60 };


	/// <summary>
	/// The remaining guild and rune numbers are also serialized instance fields, so read them
	/// through sm_Instance rather than assuming the initializer values.
	/// </summary>
	public int RAND_MAX = 30000;
	public int Guild_Invade_Prepare_Min = 30;
	public int Guild_Invade_Battle_Min = 60;
	public int Guild_GateUpgrade_Minute = 10;
	public int Guild_Support_Minute = 10;
	public int Guild_Support_Gold = 1;
	public int Guild_Public_Support_Gold = 3;
	public int Guild_Support_Gold_Max = 10000;
	public int Guild_Init_Hp = 1000;
	public int Guild_gate_hp_by_Level = 1024;
	/// <summary>
	/// This static reference is the single access point to the serialized instance values. It is
	/// set in Awake and reset to null in OnDestroy, so it is null before the component wakes and
	/// after it is destroyed.
	/// </summary>
	public static NConstants sm_Instance = null;

	public int Rune_Upgrade_Mat_Max = 5;
	public int Rune_EquipType_Slot	= 3;

	/// <summary>
	/// Awake runs before Start and before other objects' Start calls, so sm_Instance is set by the
	/// time Start-time code reads it; if a second NConstants wakes later, it replaces the stored
	/// reference.
	/// </summary>
	void Awake()
	{
		sm_Instance	= this;
	}

	/// <summary>
	/// Returns the attendance day limit, optionally extended by the delay. With the initial values,
	/// false gives 28 and true gives 28 + 5 = 33.
	/// </summary>
	public byte GetAttendenceDayMax( bool addDelay = false )
	{
		if ( addDelay )
		{
			// Adding two bytes produces an int in C#, so the sum is cast back to byte; a total
			// above 255 would wrap, which the values 28 and 5 stay well below.
			return (byte)( attendenceDayMax + attendenceDayDelay );
		}
		return attendenceDayMax;
	}

	/// <summary>
	/// Returns the private dailyRubyDayMax, 30 as initialized, which has no delay variant.
	/// </summary>
	public byte GetDailyRubyDayMax()
	{
		return dailyRubyDayMax;
	}

  /// <summary>
  /// Serialized default market; Start overwrites it on Android and on the Windows player, while any
  /// other platform keeps the value saved on the object.
  /// </summary>
  public MarketType UDW_market = MarketType.AndroidMarket;
	public float UDW_TimeOUT = 3.0f;

	/// <summary>
	/// Unity calls this public Start once, after Awake, to pick the store market from the platform
	/// the build is running on.
	/// </summary>
	public void Start()
	{
		// On Android the market is always overwritten: OneStore when the application identifier
		// matches the one string tested, otherwise AndroidMarket, so a value set in the Inspector
		// never survives on Android.
		if (Application.platform == RuntimePlatform.Android)
		{
			if( Application.identifier == "com.pelvedex.fivekings_onestore" )
				UDW_market = MarketType.OneStore;
			else UDW_market = MarketType.AndroidMarket;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			// On the Windows standalone player the market is set to Steam.
			UDW_market = MarketType.Steam;
			bool steamInitialized = NSteamManager.Initialized;
		}
	}

	/// <summary>
	/// Clears the static reference so callers testing sm_Instance see null once this component is
	/// gone. It sets null without checking whether the stored reference is this instance.
	/// </summary>
	protected void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Returns true only when the text length lies in the inclusive range from
	/// SELF_INTRODUCTION_LENGHT_MIN to SELF_INTRODUCTION_LENGHT_MAX in NConstantsCS; characters are
	/// not inspected. A null string throws on Length.
	/// </summary>
	public bool CheckSelfIntroductionLength(string registerIntro)
	{
		if (registerIntro.Length >= NConstantsCS.Restriction.SELF_INTRODUCTION_LENGHT_MIN
			&& registerIntro.Length <= NConstantsCS.Restriction.SELF_INTRODUCTION_LENGHT_MAX)
			return true;

		return false;
	}

	/// <summary>
	/// Accepts a nickname by length in two ways. First, any length within the inclusive
	/// NICK_NAME_LENGHT_MIN to NICK_NAME_LENGHT_MAX range returns true at once, without looking at
	/// the characters. Otherwise the name is still accepted when it is made only of ASCII digits
	/// and letters and is 2 to 14 characters long. For example, "abcdefghijklmn" (14 letters)
	/// passes the second test, while "Hero_1" fails it at the underscore if its length is outside
	/// the first range. A null string throws on Length.
	/// </summary>
	public bool CheckNicknameLength(string registerID)
	{		
		if (registerID.Length >= NConstantsCS.Restriction.NICK_NAME_LENGHT_MIN
			&& registerID.Length <= NConstantsCS.Restriction.NICK_NAME_LENGHT_MAX)
			return true;

		// This loop is reached only when the first length test failed; it stops at the first
		// character outside 0-9, A-Z and a-z.
		int i = 0;
		bool isEng = true;

		for (i = 0; i < registerID.Length; i++)
		{
			char value = registerID[i];
			if (value >= '0' && value <= '9')
			{
				continue;
			}

			else if (value >= 'A' && value <= 'Z')
			{
				continue;
			}

			else if (value >= 'a' && value <= 'z')
			{
				continue;
			}
			else
			{
				// A single non-ASCII-alphanumeric character, such as a space, underscore or any
				// non-Latin letter, clears isEng, and the break skips the rest of the string.
				isEng = false;
				break;
			}
		}

		// For an empty string the loop does not run, so isEng stays true, but a length of 0 fails
		// the 2 check and the method returns false.
		if (isEng && registerID.Length >= 2
			&& registerID.Length <= 14)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Checks characters only, not length. The method returns false at the first character outside
	/// the allowed sets and true otherwise, so an empty string returns true. Each character is
	/// compared as a UTF-16 code unit.
	/// </summary>
	public bool CheckNicknamePossibleChar(string registerID)
	{		
		int i = 0;
		bool isPossibleNickname = true;

		for (i = 0; i < registerID.Length; i++)
		{
			char value = registerID[i];
			// Allowed sets are, in order: ASCII digits, uppercase and lowercase Latin letters,
			// then Unicode blocks checked by code point. Those blocks are CJK Radicals Supplement
			// (2E80-2EFF), CJK Symbols and Punctuation (3000-303F, which includes the ideographic
			// space U+3000), Bopomofo (3100-312F), CJK Extension A (3400-4DBF), CJK Unified
			// Ideographs up to U+9FA5, two parts of CJK Compatibility Ideographs, CJK
			// Compatibility Forms (FE30-FE4F), and Halfwidth and Fullwidth Forms (FF00-FFEF).
			if (value >= '0' && value <= '9')
			{
				continue;
			}

			else if (value >= 'A' && value <= 'Z')
			{
				continue;
			}

			else if (value >= 'a' && value <= 'z')
			{
				continue;
			}
			else if (value >= 0x2E80 && value <= 0x2EFF)
			{
				continue;
			}
			else if (value >= 0x3000 && value <= 0x303F)
			{
				continue;
			}
			else if (value >= 0x3100 && value <= 0x312F)
			{
				continue;
			}
			else if (value >= 0x3400 && value <= 0x4DBF)
			{
				continue;
			}
			else if (value >= 0x4E00 && value <= 0x9FA5)
			{
				continue;
			}
			else if (value >= 0xF900 && value <= 0xFA2D)
			{
				continue;
			}
			else if (value >= 0xFA30 && value <= 0xFA6A)
			{
				continue;
			}
			else if (value >= 0xFE30 && value <= 0xFE4F)
			{
				continue;
			}
			else if (value >= 0xFF00 && value <= 0xFFEF)
			{
				continue;
			}
			else if (value >= 0x20000 && value <= 0x2A6DF)
			{
				continue;
			}
			else
			{
				// Anything else fails the whole name, for example an ASCII space (0x20) or
				// underscore, since neither falls inside any listed range; the break stops
				// scanning at that character.
				isPossibleNickname = false;
				break;
			}
		}

		// For example, "Ab9" returns true and "a b" returns false because of the space.
		return isPossibleNickname;
	}

	/// <summary>
	/// Translates a reward repository into a wealth type and reuses the WealthType overload for the
	/// index. For example, ScalesInven becomes DragonScales, which gives 15, and RubyInven becomes
	/// Ruby, which gives 5.
	/// </summary>
	public static int GetWealthDataIndex(NRewardReposit reposit)
	{
		switch (reposit)
		{
			case NRewardReposit.GoldInven:
				return GetWealthDataIndex(WealthType.Gold);

			case NRewardReposit.RubyInven:
				return GetWealthDataIndex(WealthType.Ruby);

			case NRewardReposit.CrystalInven:
				return GetWealthDataIndex(WealthType.Crystal);

			case NRewardReposit.DiamondInven:
				return GetWealthDataIndex(WealthType.Diamond);

			case NRewardReposit.HonorInven:
				return GetWealthDataIndex(WealthType.Honor);

			case NRewardReposit.ScalesInven:
				return GetWealthDataIndex(WealthType.DragonScales);

			case NRewardReposit.SealInven:
				return GetWealthDataIndex(WealthType.Seal);

			case NRewardReposit.TrophyInven:
				return GetWealthDataIndex(WealthType.Trophy);

			case NRewardReposit.LightKeyInven:
				return GetWealthDataIndex(WealthType.LightKey);
		}

		// Any repository without a case above falls through to 0, the same value some wealth types
		// map to, so 0 alone does not tell which input produced it.
		return 0;
	}

	/// <summary>
	/// Fixed table from wealth type to item-data index. Most types have a distinct number from 1 to
	/// 17; Gcrystal, IronOre, PlacerGold and GuildGold, and any type not listed, return 0. Adding a
	/// wealth type means adding its case here, or it silently gets 0.
	/// </summary>
	public static int GetWealthDataIndex(WealthType wealthType)
	{
		switch (wealthType)
		{
			case WealthType.Gold: return 1;
			case WealthType.Ruby: return 5;
			case WealthType.Crystal: return 6;
			case WealthType.Dagger: return 7;
			case WealthType.Gcrystal: return 0;
			case WealthType.Diamond: return 2;
			case WealthType.LightKey: return 10;
			case WealthType.Portal: return 11;
			case WealthType.Skull: return 12;
			case WealthType.Honor: return 3;
			case WealthType.Flag: return 8;
			case WealthType.Stone: return 13;
			case WealthType.RedKey: return 14;
			case WealthType.DragonScales: return 15;
			case WealthType.IronOre: return 0;
			case WealthType.PlacerGold: return 0;
			case WealthType.GuildGold: return 0;
			case WealthType.Seal: return 16;
			case WealthType.Trophy: return 17;
		}

		return 0;
	}

	/// <summary>
	/// Same repository-to-wealth-type mapping as GetWealthDataIndex, but it resolves the item data.
	/// For example, FlagInven maps to Flag, whose index is 8. An unlisted repository returns null.
	/// </summary>
	public static NItemData GetWealthData(NRewardReposit reposit)
	{
		switch (reposit)
		{
			case NRewardReposit.GoldInven:
				return GetWealthData(WealthType.Gold);

			case NRewardReposit.RubyInven:
				return GetWealthData(WealthType.Ruby);

			case NRewardReposit.CrystalInven:
				return GetWealthData(WealthType.Crystal);

			case NRewardReposit.DiamondInven:
				return GetWealthData(WealthType.Diamond);

			case NRewardReposit.HonorInven:
				return GetWealthData(WealthType.Honor);

			case NRewardReposit.ScalesInven:
				return GetWealthData(WealthType.DragonScales);

			case NRewardReposit.FlagInven:
				return GetWealthData(WealthType.Flag);

			case NRewardReposit.SealInven:
				return GetWealthData(WealthType.Seal);

			case NRewardReposit.TrophyInven:
				return GetWealthData(WealthType.Trophy);

			case NRewardReposit.LightKeyInven:
				return GetWealthData(WealthType.LightKey);
		}
		return null;
	}

	/// <summary>
	/// Looks up the NItemData for a wealth type by its index from GetWealthDataIndex, for example
	/// Gold gives FindItemData(1). Types whose index is 0 still reach FindItemData with 0, and what
	/// that returns is up to the data manager.
	/// </summary>
	public static NItemData GetWealthData(WealthType wealthType)
	{
		// When NDataManager.sm_Instance tests false, for instance before the data manager has set
		// it, this returns null instead of throwing, so callers must null-check the result.
		if (NDataManager.sm_Instance)
		{
			return NDataManager.sm_Instance.FindItemData(GetWealthDataIndex(wealthType));
		}

		return null;
	}

	/// <summary>
	/// Returns the localized name for one of the four formation types, 32, 23, 14 or 41, each using
	/// its own CampType_&lt;n&gt;_Name key. Any other formation type leaves campName as
	/// string.Empty, so callers get an empty string rather than null.
	/// </summary>
	public static string GetCampName(NFormationType type)
	{
		string campName = string.Empty;

		switch (type)
		{
			case NFormationType.FormationType_32: campName = NUtil.Localize("CampType_32_Name"); break;
			case NFormationType.FormationType_23: campName = NUtil.Localize("CampType_23_Name"); break;
			case NFormationType.FormationType_14: campName = NUtil.Localize("CampType_14_Name"); break;
			case NFormationType.FormationType_41: campName = NUtil.Localize("CampType_41_Name"); break;
		}
		return campName;
	}

	/// <summary>
	/// Returns AUTO_CONTINUE_GAME_PRICE from NConstantsCS.AdventureDefine, cast to int, but only
	/// while NStageInstance.sm_Instance tests true; with no stage instance the cost is 0.
	/// </summary>
	public int GetAdventureCost()
	{
		int continuePrice = 0;
		if (NStageInstance.sm_Instance)
		{
			continuePrice = (int)NConstantsCS.AdventureDefine.AUTO_CONTINUE_GAME_PRICE;
		}

		return continuePrice;
	}

	/// <summary>
	/// Returns true unconditionally, so any caller's check on it passes whatever the game state.
	/// </summary>
	public bool AdventureContinueCheck()
	{
		return true;
	}

	/// <summary>
	/// Returns true unconditionally, in the same way as AdventureContinueCheck.
	/// </summary>
	public bool ChallengeContinueCheck()
	{
		return true;
	}

    /// <summary>
    /// Returns a fixed identifier string; it is not read from Application.identifier, so it stays
    /// the same whatever identifier the running build has, unlike the identifier test in Start.
    /// </summary>
    public static string GetBundleIdentifier()
    {
		return "tw.com.ralletix.fk";
    }

	
}
