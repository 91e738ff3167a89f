/*
 * Collects string constants used as keys for client settings and remembered state: sign-in and
 * platform identity, audio, graphics and post effects, gameplay toggles, guild values, push
 * switches, sort filters and tutorial flags. Only the string values act as keys, and the constant
 * names are aliases for them. Renaming a constant leaves the key unchanged, while editing a value
 * makes it a different key.
 */
using UnityEngine;

public class NConfigVarName
{
  /// <summary>
  /// Client and sign-in keys; every value in this class starts with the N_ prefix.
  /// </summary>
  public const string var_client_v = "N_CLIENT_V";
  public const string var_auto_signin = "N_AUTO_SIGNIN";
  public const string var_user_logined = "N_USER_LOGINED";

  /// <summary>
  /// Platform code and linked platform code are separate keys, so both can be held alongside the
  /// user guid.
  /// </summary>
  public const string var_platform_code = "N_PLATFORM_CODE";
  public const string var_linked_platform_code = "N_LINKED_PLATFORM_CODE";
  public const string var_user_guid = "N_USER_GUID";

  /// <summary>
  /// Each audio channel (effect, music, voice) has a volume key and a separate mute key, so the two
  /// values are held independently.
  /// </summary>
  public const string var_effect_volume		= "N_EFFECT_VOLUME";
	public const string var_effect_mute			= "N_EFFECT_MUTE";

	public const string var_music_volume		= "N_MUSIC_VOLUME";
	public const string var_music_mute			= "N_MUSIC_MUTE";

	public const string var_voice_volume		= "N_VOICE_VOLUME";
	public const string var_voice_mute			= "N_VOICE_MUTE";

  // Graphic
  public const string var_quality_level		    = "N_QUALITY_LEVEL";
  public const string var_screen_resolution 	= "N_SCREEN_RESOLUTION";
  /// <summary>
  /// The value keeps its mixed casing. A string key must match exactly, so it is not the same key
  /// as an all-caps spelling.
  /// </summary>
  public const string var_render_frame		    = "N_Render_FRAME";
  
  // Game
  public const string var_game_acceleration = "N_GAME_ACCELERATION";
  public const string var_game_auto = "N_GAME_AUTO";
  public const string var_game_repeat_vibration = "N_GAME_REPEAT_VIBRATION";

  // Post Effect

  public const string var_game_blur				 = "N_GAME_BLUR";
  /// <summary>
  /// Each post effect gets its own key. The sunshine and cloud shadow keys below follow the same
  /// one-key-per-effect form.
  /// </summary>
  public const string var_game_bloom			 = "N_GAME_BLOOM";
	public const string var_game_dof				   = "N_GAME_DOF";

  public const string var_game_ssao				 = "N_GAME_SSAO";
  public const string var_game_color_collect = "N_GAME_COLOR_COLLECT";

  // New Post Effect
	public const string var_game_sunshine	   = "N_GAME_SUNSHINE";
	public const string var_game_cloud_shadow = "N_GAME_CLOUD_SHADOW";

	// fxaa 여부
	public const string var_fxaa				   = "N_FXAA";

  // 스킬 파워 스킵, 지속시간 동안 터치 불가
  public const string var_skip_ultimate			= "N_SKIP_ULTIMATE";

  // 스킬 카메라 포커스
  public const string var_skill_foucs_Camera = "N_SKILL_CAMERA_FOCUS";

  //Exp 보상 텍스트
  public const string var_simple_reward = "N_SIMPLE_REWARD";

	public const string var_enable_Achieve = "N_ENABLE_ACHIEVE";
	public const string var_enable_Combine = "N_ENABLE_COMBINE";

	public const string var_last_guild_member_reg_time = "N_GUILD_MEMBER_REG_TIME";
	public const string var_last_guild_join_reg_time = "N_GUILD_JOIN_REG_TIME";
	public const string var_guild_battle_point = "N_GUILD_BATTLE_POINT";

	/// <summary>
	/// These keys hold last-selected state for deck, guild gate and story chapter.
	/// </summary>
	public const string var_last_deck = "N_LAST_DECK";

	public const string var_last_guildGate = "N_LAST_GUILD_GATE";

	public const string var_last_story_chapter = "N_LAST_STORY_CHAPTER";

	public const string var_User_Email = "N_USER_EMAIL";

	public const string var_user_terms = "N_USER_TERMS";

	public const string var_last_pvp_season = "N_LAST_PVP_SEASON";

  /// <summary>
  /// There is one key per push notification category, six in all.
  /// </summary>
  public const string var_push_day		  = "N_PUSH_DAY";
	public const string var_push_night	  = "N_PUSH_NIGHT";
	public const string var_push_crystal  = "N_PUSH_CRYSTRAL";
	public const string var_push_dagger	  = "N_PUSH_DAGGER";
	public const string var_push_raid	    = "N_PUSH_RAID";
	public const string var_push_lightkey = "N_PUSH_LIGHTKEY";

  public const string var_latest_stamp = "N_LATEST_STAMP";

  public const string var_last_server		= "N_LAST_SERVER";
  public const string var_last_sessionKey = "N_LAST_SESSIONKEY";

  public const string var_last_tower = "N_LAST_TOWER";

  public const string var_card_overlap = "N_CARD_OVERLAP";

  // 힌트 미션
  public const string var_mission_code_1 = "N_MISSION_CODE_1";

	// 리뷰 참여 가능 여부
	public const string var_review_possible = "N_REVIEW_POSSIBLE";
	// 리뷰 이후 참여 여부
	public const string var_review_later = "N_REVIEW_LATER";

	// 가계 처음으로 활성화 여부
	public const string var_account1st_done = "N_ACCOUNT_1ST_DONE";

	// 마지막 도발자 닉네임
	public const string var_last_invade_nickname = "N_LAST_INVADE_NICKNAME";

	// 튜토리얼 종료 기능 선택 여부
	public const string var_last_clear_tutorial = "N_LAST_CLEAR_TUTORIAL";

	// 마지막 보유 영웅 정렬 기준
	public const string var_hero_popsort = "N_HERO_POPSORT";
	/// <summary>
	/// Hero sorting uses two keys, a sort basis and a high/low direction. Item sorting below adds a
	/// category key, for three.
	/// </summary>
	public const string var_hero_highlow = "N_HERO_HIGHLOW";

	// 마지막 보유 아이템 정렬 기준
	public const string var_item_category = "N_ITEM_CATEGORY";
	public const string var_item_popfilter = "N_ITEM_POPFILTER";
	public const string var_item_highlow = "N_ITEM_HIGHLOW";
  
	// 구글 로그인 체크 유무
	public const string var_googlesigncheck = "N_GOOGLE_SIGN_CHECK";

	// 소환 첫구매 여부 11소환때 ui보여주기 위해서.
	public const string var_first_gatcha11 = "N_FIRST_GATCHA11";

	// 마지막 친구 조언
	public const string var_friend_lastreg = "N_FRIEND_LASTREG";

	/// <summary>
	/// Begin and end are separate keys, so a tutorial that was started but not finished can be told
	/// apart from one never begun.
	/// </summary>
	public const string var_ralletix_tutorial_begin = "N_RALLETIX_TUTORIAL_BEGIN";
	public const string var_ralletix_tutorial_end = "N_RALLETIX_TUTORIAL_END";
}
