/*
 * Drives the options screen: it copies settings stored in NConfigManager onto NGUI toggles,
 * sliders and labels, and writes them back when the player clicks. Start shows or hides the
 * publisher-specific widget groups based on the session's publisher, then runs InitGui. InitGui
 * fills the settings controls from the stored config and ends by refreshing the login buttons and
 * the account-link reward. Most click handlers change a NConfigManager value and then call a
 * matching Update method that re-reads the config, so paired On/Off toggles stay opposite. Graphic
 * changes also go through UpdateGraphicOption, which can switch depth-of-field and ambient
 * occlusion back off and then tells the main camera to reapply the settings. Account, logout,
 * member-leave, push and support-page actions are handed to NSession coroutines,
 * NPlatformLoginManager or web-page dialogs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reachable through the static sm_Instance from Start until OnDestroy. sm_InitTab is static so a
/// caller can choose the tab before this screen is enabled again.
/// </summary>
public class NGameOptionGui : NGuiBase
{
	// Singleton Static Instance
	[HideInInspector]
	public static NGameOptionGui sm_Instance = null;
	// 잠시 켜져 있던 GameOption을 껐다가 켰을 때 이전 탭으로 초기화하기 위해서 필요함.
	public static int sm_InitTab = 0; //0이면 초기화 하지않음, 1 이상이면 2개 이상의 탭에서 페이지 넘어온것으로 판단함.(GameLobby-SysIcon-GameOption)

	/// <summary>
	/// Tab toggles indexed as in the note. OnEnable checks the one whose index equals sm_InitTab,
	/// so 1 opens the sound tab and 2 the info/account tab. Because 0 means "do not restore", tab 0
	/// can never be forced this way.
	/// </summary>
	public UIToggle[] m_Option;			// 0. 게임설정  1.사운드 설정  2. 게임정보/계정

	/// <summary>
	/// Indexed in step with NConstants.m_GameFrameValue: toggle i stands for the frame rate
	/// m_GameFrameValue[i].
	/// </summary>
	public UIToggle[] m_FrameToggles;

	/// <summary>
	/// Four quality buttons. Toggle index 0..3 maps to stored GragrapicQuality 0, 2, 3, 4 (see
	/// InitGui and OnClick_Graphic), so the stored value is not the toggle index.
	/// </summary>
	public UIToggle[] m_GraphicToggles;
    /// <summary>
    /// Indexed directly by the stored NConfigManager.ScreenResolution value.
    /// </summary>
    public UIToggle[] m_ScreenResToggles;

    /// <summary>
    /// Each slider value is copied straight into the matching NConfigManager volume, and each mute
    /// toggle mirrors the stored mute flag.
    /// </summary>
    public UISlider	m_MusicSlider;
	public UIToggle	m_MusicMuteToggle;
	public UISlider	m_EffectSlider;
	public UIToggle m_EffectMuteToggle;
	public UISlider m_VoiceSlider;
	public UIToggle m_VoiceMuteToggle;
	public UILabel 	m_TxGameVersion;
	public UILabel	m_TxUserGuidLabel;
	public UILabel 	m_TxUserGuid;

	/// <summary>
	/// On/Off pairs: both halves are always written together from one stored flag, so exactly one
	/// of them is checked.
	/// </summary>
	public UIToggle	m_SkipUltimateToggleOn;
	public UIToggle	m_SkipUltimateToggleOff;

	/// <summary>
	/// Push pairs are backed by int settings rather than bools; see UpdatePushDay for how values
	/// other than 0 and 1 behave.
	/// </summary>
	public UIToggle	m_PushDayToggleOn;
	public UIToggle	m_PushDayToggleOff;
	public UIToggle	m_PushNightToggleOn;
	public UIToggle	m_PushNightToggleOff;
	public UIToggle m_PushCrystalToggleOn;
	public UIToggle m_PushCrystalToggleOff;
	public UIToggle m_PushDaggerToggleOn;
	public UIToggle m_PushDaggerToggleOff;
	public UIToggle m_PushAchieveToggleOn;
	public UIToggle m_PushAchieveToggleOff;
	public UIToggle m_PushCombineToggleOn;
	public UIToggle m_PushCombineToggleOff;

	public UIToggle m_SkipCameraToggleOn;
	public UIToggle m_SkipCameraToggleOff;
	public UIToggle	m_SimpleRewardToggleOn;
	public UIToggle	m_SimpleRewardToggleOff;

	public UIToggle	m_BloomToggle;
	public UIToggle	m_ColorCollectToggle;
	public UIToggle	m_FXAAToggle;
	public UIToggle	m_DOFToggleOn;
	public UIToggle	m_DOFToggleOff;
	public UIToggle	m_SSAOToggleOn;
	public UIToggle	m_SSAOToggleOff;
	public UIToggle m_BlurToggleOn;
	public UIToggle m_BlurToggleOff;
	public UIToggle m_SunShineToggle;
	public UIToggle m_CloudShadowToggle;

	/// <summary>
	/// Used as a template: OpenServiceCenterWebPage clones it under the "UI Camera" object rather
	/// than showing this instance.
	/// </summary>
	public NEventWebpage m_ServiceCenterWebPage = null; // 고객센터 웹페이지

	/// <summary>
	/// Shown in turn at the end of UpdatePlatformLoginButtons: the login prompt at the title stage,
	/// the server push group anywhere else.
	/// </summary>
	public GameObject	m_LoginPlz = null;
	public GameObject	m_ServerPushGroup = null;

	public UILabel 	m_DeviceName;

	// APPLOVIN : AppLovin UDW 를 대체하기 위한 LoginButton 활성화 비활성화용 게시물 20180525
	public GameObject	m_wgIOSGroup = null;
	/// <summary>
	/// Both groups start hidden in Start. Among the code here, the AOS group is shown again only by
	/// UpdatePlatformLoginButtons, once the session is past the title stage.
	/// </summary>
	public GameObject	m_wgAOSGroup = null;

	/// <summary>
	/// A button's isEnabled is cleared once its platform is logged in or linked. The whole button
	/// object is hidden when there is no session, or at the title stage after authentication.
	/// </summary>
	public UIButton m_btnGameCenter = null;
	public UIButton m_btnGooglePlay = null;

	/// <summary>
	/// Both Facebook buttons and both Facebook labels follow the Facebook link state together.
	/// </summary>
	public UIButton m_btnFaceBookForGameCenter = null;
	public UIButton m_btnFaceBookForGooglePlay = null;

	public UILabel m_lbGameCenterBtn = null;
	public UILabel m_lbGooglePlayBtn = null;

	public UILabel m_lbFaceBookForGameCenterBtn = null;
	public UILabel m_lbFaceBookForGooglePlayBtn = null;

	// Publisher Object
	public GameObject m_PUB_433;
	/// <summary>
	/// Start activates the group matching the session's publisher and deactivates the other two. A
	/// publisher value without a case leaves all three as authored.
	/// </summary>
	public GameObject m_PUB_RALLETIX;
	public GameObject m_PUB_CRI;

	// Account Link Reward Information
	public int m_AccountLinkIndex;
	/// <summary>
	/// m_AccountLinkIndex above selects the achievement whose Account_Interlock step supplies the
	/// reward. This object wraps the reward display, and UpdatePlatformLoginButtons hides it once
	/// Facebook is linked or the achievement is complete.
	/// </summary>
	public GameObject m_AccountLinkRewardObject = null;
	/// <summary>
	/// Item slot filled by UpdateAccountLinkReward and hidden when no item can be resolved.
	/// </summary>
	public NUpdateItemInfo m_AccountLinkReward = null;
	public UITable m_AccountLinkTable = null;

	// Language Poup 추가
	public I2.Loc.NGUI_LanguagePopup m_LanguagePop = null;
	/// <summary>
	/// Filled from the bundle version in NDataManager's policy data, when both exist.
	/// </summary>
	public UILabel m_TxBundleVersion;
	
	/// <summary>
	/// Counts failed support-page requests in WaitForSERVICE_CENTER. Reaching 3 shows a network
	/// notice and resets the count to 0.
	/// </summary>
	int m_TryCountServiceCenter = 0;

	//////////////////////////////////////////////////////////
	// Unity Cycles checked
	//////////////////////////////////////////////////////////
	public void Awake()
	{
	}
	//
	// Use this for initialization
	//
	protected override void Start ()
	{
		// Base setup runs first. The static instance is published next, and InitGui starts only
		// after the publisher groups are set.
		base.Start();
		
		sm_Instance = this;

		// Both login groups begin hidden. UpdatePlatformLoginButtons, reached through InitGui,
		// decides whether the AOS group reappears.
		if(m_wgIOSGroup != null) m_wgIOSGroup.SetActive(false);
		if(m_wgAOSGroup != null) m_wgAOSGroup.SetActive(false);

		// The publisher decides which publisher objects and the language popup are visible. A
		// value with no case leaves them untouched.
		switch(NSession.sm_Session.m_publisher)
		{
		case NSession.Publisher.Torvotia:
			// 433 버전에서는 LanguagePop 비활성화 시킴.
			if(m_LanguagePop != null) m_LanguagePop.gameObject.SetActive(false);

			if(m_PUB_433 != null) m_PUB_433.SetActive(true);
			if(m_PUB_RALLETIX != null) m_PUB_RALLETIX.SetActive(false);
			if(m_PUB_CRI != null) m_PUB_CRI.SetActive(false);
			break;

		case NSession.Publisher.RALLETIX:
			if(m_LanguagePop != null) m_LanguagePop.gameObject.SetActive(true);

			// This publisher has no account-link reward: UpdateAccountLinkReward and
			// UpdatePlatformLoginButtons both return early for it, so the reward widgets are
			// hidden once, here.
			if(m_AccountLinkRewardObject != null) m_AccountLinkRewardObject.SetActive(false);
			if(m_AccountLinkReward != null) m_AccountLinkReward.gameObject.SetActive(false);

			if(m_PUB_433 != null) m_PUB_433.SetActive(false);
			if(m_PUB_RALLETIX != null) m_PUB_RALLETIX.SetActive(true);
			if(m_PUB_CRI != null) m_PUB_CRI.SetActive(false);
			break;

		case NSession.Publisher.CRI:
			if(m_LanguagePop != null) m_LanguagePop.gameObject.SetActive(false);

			if(m_PUB_433 != null) m_PUB_433.SetActive(false);
			if(m_PUB_RALLETIX != null) m_PUB_RALLETIX.SetActive(false);
			if(m_PUB_CRI != null) m_PUB_CRI.SetActive(true);
			break;
		}

		// InitGui yields nothing before its final yield break, so all of its work runs
		// synchronously inside this StartCoroutine call.
		StartCoroutine(InitGui());
	}
	
	//
	// Object Delete
	//
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		// Cleared so static callers stop reaching a destroyed screen.
		sm_Instance = null;
	}
	
	//
	// Init
	//
	private void OnEnable()
	{
		// On first activation this runs before Start. Example: sm_InitTab = 2 checks m_Option[2]
		// and unchecks every other tab toggle, then resets to 0 so the next enable keeps whatever
		// tab the player was on.
		if(0 < sm_InitTab)
		{
			for(int i = 0; i < m_Option.Length; i++)
			{
				if(m_Option != null &&  i < m_Option.Length && m_Option[i] != null)
				{
					if(sm_InitTab == i)
						m_Option[i].value = true;
					else
						m_Option[i].value = false;
				}
			}
			sm_InitTab = 0;
		}
	}

	//////////////////////////////////////////////////////////
	// Init Function
	//////////////////////////////////////////////////////////	
	private IEnumerator InitGui()
	{
		// Each widget below is written only if it is assigned, so a missing widget is skipped
		// instead of throwing.
		if( m_TxBundleVersion != null && NDataManager.sm_Instance != null && NDataManager.sm_Instance.PolicyData != null)
		{
			m_TxBundleVersion.text = NDataManager.sm_Instance.PolicyData.m_BundleVersion.ToString();
		}


		// UserGuid가 없을 시 삭제함 UUID = UserGuid
		if(m_TxUserGuid != null)
		{
			// The session key is split on ':' and only its first segment is shown. For example,
			// "abc:xyz" shows "abc", and a key without ':' is shown whole. With no key, both the
			// caption and the value are cleared.
			if(!string.IsNullOrEmpty(NSession.sm_Session.SessoinKey))
			{
				if(m_TxUserGuidLabel != null)
					m_TxUserGuidLabel.gameObject.SetActive(true);

				string[] splitText = NSession.sm_Session.SessoinKey.Split(':');
				if(0 < splitText.Length)
				{
					m_TxUserGuid.text = splitText[0];
				}
			}
			else
			{
				if(m_TxUserGuidLabel != null)
					m_TxUserGuidLabel.gameObject.SetActive(false);

				m_TxUserGuid.text = string.Empty;
			}
		}
			
		if(m_TxGameVersion != null)
			m_TxGameVersion.text = Application.version;

		// Sound widgets take the stored volumes and mute flags as they are.
		if(m_MusicSlider != null)
			m_MusicSlider.value = NConfigManager.VolumeMusic;
		if(m_MusicMuteToggle != null)
			m_MusicMuteToggle.value = NConfigManager.MuteMusic;
		if(m_EffectSlider != null)
			m_EffectSlider.value = NConfigManager.VolumeEffect;
		if(m_EffectMuteToggle != null)
			m_EffectMuteToggle.value = NConfigManager.MuteEffect;
		if(m_VoiceSlider != null)
			m_VoiceSlider.value = NConfigManager.VolumeVoice;
		if(m_VoiceMuteToggle != null)
			m_VoiceMuteToggle.value = NConfigManager.MuteVoice;

		// Each pair gets the flag and its negation, so exactly one of the two is checked.
		if(m_SkipUltimateToggleOn != null)
			m_SkipUltimateToggleOn.value = NConfigManager.OnSkipUltimate;
		if(m_SkipUltimateToggleOff != null)
			m_SkipUltimateToggleOff.value = !NConfigManager.OnSkipUltimate;

		// Push pairs are refreshed through the same helpers that the push click handlers use.
		UpdatePushDay();
		UpdatePushNight();
		UpdatePushCrystal();
		UpdatePushDagger();

		if(m_PushAchieveToggleOn != null)
			m_PushAchieveToggleOn.value = NConfigManager.EnableAchieve;
		if(m_PushAchieveToggleOff != null)
			m_PushAchieveToggleOff.value = !NConfigManager.EnableAchieve;

		if(m_PushCombineToggleOn != null)
			m_PushCombineToggleOn.value = NConfigManager.EnableCombine;
		if(m_PushCombineToggleOff != null)
			m_PushCombineToggleOff.value = !NConfigManager.EnableCombine;

		if(m_SkipCameraToggleOn != null)
			m_SkipCameraToggleOn.value = NConfigManager.SkillFocusCamera;
		if(m_SkipCameraToggleOff != null)
			m_SkipCameraToggleOff.value = !NConfigManager.SkillFocusCamera;

		if(m_SimpleRewardToggleOn != null)
			m_SimpleRewardToggleOn.value = NConfigManager.SimpleReward;
		if(m_SimpleRewardToggleOff != null)
			m_SimpleRewardToggleOff.value = !NConfigManager.SimpleReward;

		// Stored quality 2, 3 and 4 map to toggles 1, 2 and 3. Anything else, including the 0
		// written by the low preset, maps to toggle 0. Example: GragrapicQuality = 3 checks
		// m_GraphicToggles[2].
		int graphicIndex = 0;

		switch(NConfigManager.GragrapicQuality)
		{
		case 2:	graphicIndex = 1; break;
		case 3: graphicIndex = 2; break;
		case 4: graphicIndex = 3; break;
		default: graphicIndex = 0; break;
		}

		if(m_GraphicToggles != null && graphicIndex < m_GraphicToggles.Length && m_GraphicToggles[graphicIndex] != null)
			m_GraphicToggles[graphicIndex].value = true;

        // A negative resolution, or one past the end of the toggle array, leaves the resolution
        // toggles as they are.
        if (0 <= NConfigManager.ScreenResolution )
        {
            if(m_ScreenResToggles != null && NConfigManager.ScreenResolution < m_ScreenResToggles.Length && m_ScreenResToggles[NConfigManager.ScreenResolution] != null)
            {
                m_ScreenResToggles[NConfigManager.ScreenResolution].value = true;
            }
        }

		// 프레임수를 NConstants에서 설정한 데이터와 비교해서 체크한다.
		int frameIndex = 0;
		// The stored RenderFrame is looked up in NConstants.m_GameFrameValue, and the matching
		// index selects the frame toggle. Example: values {30, 60} with RenderFrame 60 give index
		// 1. If nothing matches, the index stays 0 and the stored rate is reset to 30.
		bool isBadFrame = true;
		for(int i = 0; i < NConstants.sm_Instance.m_GameFrameValue.Length; ++i)
		{
			if (NConstants.sm_Instance && NConstants.sm_Instance.m_GameFrameValue[i] == NConfigManager.RenderFrame)
			{
				frameIndex = i;
				isBadFrame = false;
				break;
			}
		}
		// 잘못된 값일 경우 기본 프레임인 30으로 설정합니다.
		if (isBadFrame == true) { NConfigManager.RenderFrame = 30; }


		// An out-of-range index or a missing toggle leaves the frame toggles untouched.
		if(m_FrameToggles != null && frameIndex < m_FrameToggles.Length && m_FrameToggles[frameIndex] != null)
			m_FrameToggles[frameIndex].value = true;

		if(m_BloomToggle != null)
			m_BloomToggle.value = NConfigManager.OnBloom;
		if(m_ColorCollectToggle != null)
			m_ColorCollectToggle.value = NConfigManager.OnColorCollect;
		if(m_FXAAToggle != null)
			m_FXAAToggle.value = NConfigManager.OnFXAA;

		if(m_DOFToggleOn != null)
			m_DOFToggleOn.value = NConfigManager.OnDof;
		if(m_DOFToggleOff != null)
			m_DOFToggleOff.value = !NConfigManager.OnDof;

		if(m_SSAOToggleOn != null)
			m_SSAOToggleOn.value = NConfigManager.OnScreenAmbient;
		if(m_SSAOToggleOff != null)
			m_SSAOToggleOff.value = !NConfigManager.OnScreenAmbient;

		if(m_BlurToggleOn != null)
			m_BlurToggleOn.value = NConfigManager.OnBlur;
		if(m_BlurToggleOff != null)
			m_BlurToggleOff.value = !NConfigManager.OnBlur;

		if(m_SunShineToggle != null)
			m_SunShineToggle.value = NConfigManager.OnSunshine;
		if(m_CloudShadowToggle != null)
			m_CloudShadowToggle.value = NConfigManager.OnCloudShadow;

		if(m_DeviceName != null)
			m_DeviceName.text = NConfigManager.smDeviceName;

		// Login buttons and the account-link reward are refreshed last, after all settings
		// widgets.
		UpdatePlatformLoginButtons();
		UpdateAccountLinkReward();

		yield break;
	}

	/// <summary>
	/// Resolves one item to show for the account-link reward. The chain is: achievement found by
	/// m_AccountLinkIndex, then its Account_Interlock detail, then that detail's reward data. A
	/// positive representative index is used directly with count 1. Otherwise the first reward
	/// entry is sampled and its minimum count is used. Any missing link returns early and leaves
	/// the slot's visibility as it was.
	/// </summary>
	protected void UpdateAccountLinkReward()
	{
		//RALLETIX 플라그인 버전일 경우는 리워드 처리가 없음으로 처리를 패스함.
		if(NSession.sm_Session.m_publisher == NSession.Publisher.RALLETIX)
			return;

		// Without the slot there is nothing to fill, so no data lookups are made.
		if(m_AccountLinkReward == null)
		{
			return;
		}

		NRewardData rewardData = null;
		if(NDataManager.sm_Instance != null)
		{
			NAchieveData achveData = NDataManager.sm_Instance.FindAchieveDataMap(m_AccountLinkIndex);
			if(achveData != null)
			{
				NAchieveData.DetailStep detailStep = achveData.GetDetail(NAchieveDetailType.Account_Interlock);
				if(detailStep != null)
				{
					rewardData = detailStep.m_RewardData;
				}
			}
		}

		// No achievement, no Account_Interlock step, or no reward data all end here.
		if(rewardData == null)
		{
			return;
		}

		NItemData itemData = null;
		// Stays 1 on the representative-item path; only the first-reward path overrides it.
		int itemCount = 1;
		if(0 < rewardData.m_RepresentativeItemIndex)
		{
			itemData = NDataManager.sm_Instance.FindItemData(rewardData.m_RepresentativeItemIndex);
		}
		else
		{
			NRewardData.NRewardBase sampleReward = null;
			// Only the first reward entry is sampled. An empty list leaves itemData null, and the
			// slot is hidden below.
			if(0 < rewardData.m_Rewards.Count)
			{
				sampleReward = rewardData.m_Rewards[0];
			}

			if(sampleReward != null)
			{
				switch(sampleReward.Reposit)
				{
				case NRewardReposit.ItemInven:
				{
					NItemData[] rewardItems = sampleReward.GetItems();
					if(rewardItems != null && 0 < rewardItems.Length)
					{
						itemData = rewardItems[0];
					}
				}
					break;

				// Currency-type repositories resolve to their wealth item through NConstants. Any
				// other repository leaves itemData null, which hides the slot.
				case NRewardReposit.GoldInven:
				case NRewardReposit.RubyInven:
				case NRewardReposit.FlagInven:
				case NRewardReposit.CrystalInven:
				case NRewardReposit.DiamondInven:
				case NRewardReposit.HonorInven:
				case NRewardReposit.LightKeyInven:
				case NRewardReposit.ScalesInven:
				case NRewardReposit.SealInven:
				case NRewardReposit.TrophyInven:
					itemData = NConstants.GetWealthData(sampleReward.Reposit);
					break;
				}

				// Uses the minimum count, so a ranged reward shows its lower bound.
				itemCount = sampleReward.GetCount(NRewardData.NRewardBase.CountType.Min);
			}
		}

		NItemInstance itemData_Inst = null;
		if(itemData != null)
		{
			itemData_Inst = new NItemInstance(itemData);
			itemData_Inst.m_ItemCount = itemCount;
		}

		// Visible only when an item was resolved. Otherwise a null instance is assigned along with
		// the hide.
		m_AccountLinkReward.gameObject.SetActive(!(itemData == null));
		m_AccountLinkReward.Item_Inst = itemData_Inst;

		// Re-laid out because the slot's visibility may have changed.
		if(m_AccountLinkTable != null)
			m_AccountLinkTable.Reposition();
	}

	/// <summary>
	/// Sets each platform button's enabled state and label from NPlatformLoginManager's login/link
	/// state. It then applies stage-based visibility, which can override that pass. It is public,
	/// and ChangeLanguage reruns it so the localized labels follow a language change.
	/// </summary>
	public void UpdatePlatformLoginButtons()
	{
		//RALLETIX 플라그인 버전일 경우는 업데이트 처리가 없음으로 처리를 패스함.
		if(NSession.sm_Session.m_publisher == NSession.Publisher.RALLETIX)
			return;

		// Without a login manager, only the prompt/push switch at the end runs.
		if( NPlatformLoginManager.sm_Instance != null )
		{
			// A platform counts as done when it is either logged in or linked. Its button is then
			// disabled and relabeled with the "Linked" text.
			if( NPlatformLoginManager.IsLoginAtPlatformCode( PlatformCode.IOS ) ||
				NPlatformLoginManager.IsLinkedAtPlatformCode( PlatformCode.IOS ) )
			{
				// 플랫폼 계정 로그인을 했으면, GameCenter 버튼을 비활성화 시킴
				if(m_btnGameCenter != null) m_btnGameCenter.isEnabled = false;	// GameCenter Link Button Off
				if(m_lbGameCenterBtn != null) m_lbGameCenterBtn.text = NUtil.Localize( "Label_Login_GameCenter_Linked" );		// GameCenter Linked
			}
			else
			{
				// 플랫폼 계정 로그인을 안했으면, GameCenter 버튼을 활성화 시킴
				if(m_btnGameCenter != null) m_btnGameCenter.isEnabled = true;		// GameCenter Link Button On
				if(m_lbGameCenterBtn != null) m_lbGameCenterBtn.text = NUtil.Localize( "Label_Login_GameCenter_Link" );		// GameCenter Link
			}

			if( NPlatformLoginManager.IsLoginAtPlatformCode( PlatformCode.AOS ) ||
				NPlatformLoginManager.IsLinkedAtPlatformCode( PlatformCode.AOS ) )
			{
				if(m_btnGooglePlay != null) m_btnGooglePlay.isEnabled = false;	// GooglePlay Link Button Off
				if(m_lbGooglePlayBtn != null) m_lbGooglePlayBtn.text = NUtil.Localize( "Label_Login_Google_Linked" );			// GooglePlay Linked
			}
			else
			{
				if(m_btnGooglePlay != null) m_btnGooglePlay.isEnabled = true;	// GooglePlay Link Button On
				if(m_lbGooglePlayBtn != null) m_lbGooglePlayBtn.text = NUtil.Localize( "Label_Login_Google_Link" );			// GooglePlay Link
			}

			// Facebook state drives both Facebook buttons and the reward object. When linked, the
			// reward hides. When not linked, the reward shows unless the Account_Interlock
			// achievement is already complete.
			if( NPlatformLoginManager.IsLoginAtPlatformCode( PlatformCode.FaceBook ) ||
				NPlatformLoginManager.IsLinkedAtPlatformCode( PlatformCode.FaceBook ) )
			{
				if(m_btnFaceBookForGameCenter != null) m_btnFaceBookForGameCenter.isEnabled = false;	// GameCenter Link Button Off
				if(m_btnFaceBookForGooglePlay != null) m_btnFaceBookForGooglePlay.isEnabled = false;	// GooglePlay Link Button Off

				if(m_lbFaceBookForGameCenterBtn != null) m_lbFaceBookForGameCenterBtn.text = NUtil.Localize( "Label_Login_FaceBook_Linked" );		// GameCenter Linked
				if(m_lbFaceBookForGooglePlayBtn != null) m_lbFaceBookForGooglePlayBtn.text = NUtil.Localize( "Label_Login_FaceBook_Linked" );		// GooglePlay Linked

				if(m_AccountLinkRewardObject != null) m_AccountLinkRewardObject.SetActive( false );		// 계정 연동하면 계정연동 업적에 대한 보상은 사라진다
			}
			else
			{
				if(m_btnFaceBookForGameCenter != null) m_btnFaceBookForGameCenter.isEnabled = true;	// GameCenter Link Button On
				if(m_btnFaceBookForGooglePlay != null) m_btnFaceBookForGooglePlay.isEnabled = true;	// GooglePlay Link Button On

				if(m_lbFaceBookForGameCenterBtn != null) m_lbFaceBookForGameCenterBtn.text = NUtil.Localize( "Label_Login_FaceBook_Link" );		// GameCenter Link
				if(m_lbFaceBookForGooglePlayBtn != null) m_lbFaceBookForGooglePlayBtn.text = NUtil.Localize( "Label_Login_FaceBook_Link" );		// GooglePlay Link
				if(NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsArchiveComplete( NAchieveDetailType.Account_Interlock) == true)
				{
					if(m_AccountLinkRewardObject != null) m_AccountLinkRewardObject.SetActive( false );		// 계정 연동으로 보상이 주어졌다면, 계정연동 업젹에 대한 보상은 사라진다
				}
				else
				{
					if(m_AccountLinkRewardObject != null) m_AccountLinkRewardObject.SetActive( true );		// 계정 연동하지 않았을 경우 계정연동업적에 대한 보상은 보이도록 함.
				}
			}
        
			// Stage-based visibility runs after the link-state pass and can override it. With no
			// session, every login group, button and the reward object is hidden.
			if(NSession.sm_Session == null)
			{
				// 세션이 없으면 로그인 버튼들을 숨긴다.
				if(m_wgIOSGroup != null) m_wgIOSGroup.SetActive(false);
				if(m_wgAOSGroup != null) m_wgAOSGroup.SetActive(false);

				if(m_btnGameCenter != null) m_btnGameCenter.gameObject.SetActive(false);
				if(m_btnGooglePlay != null) m_btnGooglePlay.gameObject.SetActive(false);

				if(m_btnFaceBookForGameCenter != null) m_btnFaceBookForGameCenter.gameObject.SetActive(false);
				if(m_btnFaceBookForGooglePlay != null) m_btnFaceBookForGooglePlay.gameObject.SetActive(false);

				if(m_AccountLinkRewardObject != null)
					m_AccountLinkRewardObject.SetActive(false);
			}
			else if(NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Title)
			{
				// 오류가 발생해서 Title로 갈 경우 로그인버튼을 숨긴다.
				// 로그인이 성공해서 돌아온 경우도 로그인 버튼을 숨긴다.
				if( NPlatformLoginManager.authenticated() )
				{
					// At the title stage, groups and buttons hide only once the platform reports
					// authenticated. The reward object hides at the title stage regardless.
					if(m_wgIOSGroup != null) m_wgIOSGroup.SetActive(false);
					if(m_wgAOSGroup != null) m_wgAOSGroup.SetActive(false);
				}

				if( NPlatformLoginManager.authenticated() )
				{
					if(m_btnGameCenter != null) m_btnGameCenter.gameObject.SetActive(false);
					if(m_btnGooglePlay != null) m_btnGooglePlay.gameObject.SetActive(false);

					if(m_btnFaceBookForGameCenter != null) m_btnFaceBookForGameCenter.gameObject.SetActive(false);
					if(m_btnFaceBookForGooglePlay != null) m_btnFaceBookForGooglePlay.gameObject.SetActive(false);
				}


				if(m_AccountLinkRewardObject != null) m_AccountLinkRewardObject.SetActive( false );
			}
			else
			{
				// 게임 진입부터는 AOS 그룹을 노출함
				if(m_wgAOSGroup != null) m_wgAOSGroup.SetActive(true);
			}
		}

		// True only at the title stage. The login prompt then shows and the server push group
		// hides; otherwise, or with no session, the reverse.
		bool isTitleStateTransition = ( (NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Title) ? true : false);
		if(m_LoginPlz != null) m_LoginPlz.SetActive(isTitleStateTransition);
		if(m_ServerPushGroup != null) m_ServerPushGroup.SetActive(!isTitleStateTransition);
	}

	public void OnClick_Logout()
	{
		// Logout runs only after the player confirms. The delegate calls UserLogout by name, so
		// renaming that method silently breaks the confirmation.
		NMessageBoxYesNo.OpenMessageBoxYesNo( NUtil.Localize("Message_Option_LogOut"), new NEventDelegate( this, "UserLogout") );
	}

	public void UserLogout()
	{
		if( NPlatformLoginManager.sm_Instance != null )
			NPlatformLoginManager.sm_Instance.UserLogout();
	}

	// MEMBER LEAVE 추가
	public void CheckLeaveGame()
	{
		// The coroutine is hosted on the session object, so its lifetime is tied to the session
		// rather than to this screen.
		if( NSession.sm_Session != null )
		{
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_GetLinkedPlatform() );
		}
	}


	// MEMBER LEAVE 추가
	public void SendLeveGame()
	{
		if( NSession.sm_Session != null )
		{
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_LeaveGame() );
		}
	}

	/// <summary>
	/// Builds the leave confirmation. More than one platform code picks the multi-device message;
	/// null, empty or a single code picks the plain one. Both embed the user's level and nickname,
	/// for example "Lv.12 Hero", or an empty name when there is no user instance. Confirming calls
	/// SendLeveGame by name.
	/// </summary>
	public void RecvLeveGame(List<PlatformCode> code)
	{
		string message = string.Empty;

		int _level = 0;
		string nickname = string.Empty;

		if( NUserInstance.sm_Instance != null )
		{
			_level = NUserInstance.sm_Instance.UserLevel;
			nickname = string.Concat( "Lv.", _level, " ", NUserInstance.sm_Instance.m_NickName );
		}
		if( code != null && 1 < code.Count )
		{
			message = string.Format( NUtil.Localize("MEMBER_LEAVE_MOREDEVICE_MSG"), nickname);
		}
		else
		{
			message = string.Format( NUtil.Localize("MEMBER_LEAVE_MSG"), nickname);
		}

		NMessageBoxYesNo.OpenMessageBoxYesNo(message, new NEventDelegate( this, "SendLeveGame") );
	}


	public void OnClick_WebPageCafe()
	{
		// On Android and iPhone players the community widget opens in-app; other platforms open
		// the page in the external browser.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{ 
			GLink.sharedInstance().setWidgetStartPosition(true, 80);	//(iConsCornerTyp = 0 default, 80) GLINK.ICONS_CORNER_BOTTOM_LEFT (showing at first)
			GLink.sharedInstance().startWidget();//open cafe
		}
		else
		{
			Application.OpenURL("https://www.plug.game/fivekingdomsRalletix");
		}
	}
	
	public void OnClick_Coupon()
	{	
		// Pushes the coupon popup as a dialog; nothing happens without the manager.
		if(NManagerBase.sm_BaseInstance != null  )
		NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NGameOptionCouponPopupPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}

	// 괄련 웹페이지를 여는 함수
	public void OnClick_WebPageServiceCenter()
	{
		// Opens a fixed support address in the external browser, with no session data attached.
		Application.OpenURL("https://service-center.example:9060"); // 임시
	}

	public void OnClick_QueryServiceCenter()
	{
        string url = "http://test-support.example/game/faq/topFaq.jsp";

        // The session's server choice picks the live or test FAQ base. Without a session, or for
        // another server value, the test base set above is kept.
        if (NSession.sm_Session)
        {
            switch(NSession.sm_Session.UDWSelecteServer)
            {
                case NSession.UDWServerList.LIVE:
                    url = "https://support.example/game/faq/topFaq.jsp";
                    break;
                case NSession.UDWServerList.TEST:
                    url = "http://test-support.example/game/faq/topFaq.jsp";
                    break;
            }
        }

		// NConstants supplies the game name here and the timeout used while waiting, so no request
		// is built without it.
		if(NConstants.sm_Instance == null)
			return;

		// The market type enum is sent as its integer value.
		int permit_id = (int)NApplication.GetMarketType();
		string sessionkey = string.Empty;
		if(NSession.sm_Session != null)
		{
			// A session with an empty key aborts the request. With no session at all, user_app_id
			// is sent empty.
			if(string.IsNullOrEmpty(NSession.sm_Session.SessoinKey))
			{
				Debug.Log("SessoinKey is Null");
				return;
			}

			// Only the part before the first ':' is sent, matching the GUID shown on the info tab.
			string[] splitText = NSession.sm_Session.SessoinKey.Split(':');
			string UUID = splitText[0];
			sessionkey = UUID;
		}

		string nickName = ((NUserInstance.sm_Instance != null) ? NUserInstance.sm_Instance.m_NickName : string.Empty);

		// Spaces in the device model, and below in the OS version, become underscores before going
		// into the query string.
		string deviceModel = (string.IsNullOrEmpty(SystemInfo.deviceModel) ? string.Empty : SystemInfo.deviceModel);
		deviceModel = deviceModel.Replace(" ", "_");
		Debug.Log(deviceModel);

		string os = NApplication.OSVersion().Replace(" ", "_");

		string version = (string.IsNullOrEmpty(Application.version) ? string.Empty : Application.version);

		// Placeholders {5} game_ver and {6} os_ver take version and os in that order. Example:
		// device "Phone A1" becomes device_info=Phone_A1.
		string str = string.Format("{0}?game_name={1}&user_app_id={2}&user_nickname={3}&device_info={4}&game_ver={5}&os_ver={6}&platform={7}", url, NConstants.sm_Instance.UDW_ssn, sessionkey, nickName, deviceModel, version, os, permit_id );
		Debug.Log("QueryServiceCenter="+str);

		// The request starts as soon as the WWW object is created; the coroutine only polls it.
		var www = new WWW(str);
		StartCoroutine( WaitForSERVICE_CENTER(www, str));
	}

	/// <summary>
	/// Polls the request every frame against NConstants.UDW_TimeOUT, counted in unscaled time so a
	/// paused timeScale cannot stall it. Each error or timeout increments the retry count and
	/// re-enters OnClick_QueryServiceCenter, which builds a fresh request and a new coroutine.
	/// Trace: three failures bring the count to 3, so the fourth run shows the notice at the top,
	/// resets the count, and does not wait.
	/// </summary>
	private IEnumerator WaitForSERVICE_CENTER(WWW www, string url)
	{
		float _TimeOut = 0f;

		if(m_TryCountServiceCenter >= 3)
		{
			NOkMessageBoxV4.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_System_Check_Network_Connect"));
			m_TryCountServiceCenter = 0;
			yield break;
		}

		// TimeOut으로 알 수 없는 Error가 발생했을 때 처리
		while(!www.isDone && _TimeOut < NConstants.sm_Instance.UDW_TimeOUT)
		{
			_TimeOut += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}

		// Reaching the timeout counts as a failure even if the request would have finished later.
		if(!string.IsNullOrEmpty(www.error) || _TimeOut >= NConstants.sm_Instance.UDW_TimeOUT)
		{
			m_TryCountServiceCenter += 1;
			OnClick_QueryServiceCenter();
			yield break;
		}

		// On success the same URL that was fetched is opened in the page.
		OpenServiceCenterWebPage(url);
	}

	/// <summary>
	/// Clones the m_ServiceCenterWebPage template under the object named "UI Camera", then sets the
	/// clone's localized title and URL. Each call creates another clone.
	/// </summary>
	public void OpenServiceCenterWebPage(string url)
	{
		if(m_ServiceCenterWebPage != null)
		{
			if(m_ServiceCenterWebPage == null && m_ServiceCenterWebPage.gameObject == null)
			{
				return;
			}


			// GameObject.Find matches active objects by exact name, so the UI camera must be
			// active and named exactly this.
			GameObject parent = GameObject.Find("UI Camera");
			if(parent == null)
			{
				Debug.Log("not exist UI Camera.");
				return;
			}

			GameObject child = AddChild(parent, m_ServiceCenterWebPage.gameObject, false);

			NEventWebpage webpage = child.GetComponent<NEventWebpage>();
			if(webpage == null)
			{
				Debug.Log("NEventWebpage NULL");
				return;
			}
			webpage.TITLE = NUtil.Localize("Label_Option_Customer_Center");
			webpage.SetURL(url);
		}
	}

	/// <summary>
	/// Argument-free wrappers for UI events. Only indexes 0 and 1 have wrappers.
	/// </summary>
	public void OnClick_Frame0()
	{
		OnClick_Frame(0);
	}
	
	public void OnClick_Frame1()
	{
		OnClick_Frame(1);
	}
	/// <summary>
	/// Checks the toggle and stores the frame rate found at the same index in
	/// NConstants.m_GameFrameValue. Example: values {30, 60} and nValue 1 store 60. An index
	/// outside either array skips that step.
	/// </summary>
	public void OnClick_Frame(int nValue)
	{
		if(m_FrameToggles != null && nValue < m_FrameToggles.Length && m_FrameToggles[nValue] != null)
			m_FrameToggles[nValue].value = true;

		if (NConstants.sm_Instance && nValue < NConstants.sm_Instance.m_GameFrameValue.Length)
			NConfigManager.RenderFrame = NConstants.sm_Instance.m_GameFrameValue[nValue];
	}
	
	/// <summary>
	/// Wrappers for the four quality buttons; each passes its toggle index to OnClick_Graphic.
	/// </summary>
	public void OnClick_Graphic0()
	{
		OnClick_Graphic(0);
		UpdateGraphicOption();
	}
	
	public void OnClick_Graphic1()
	{
		OnClick_Graphic(1);
		UpdateGraphicOption();
	}
	public void OnClick_Graphic2()
	{
		OnClick_Graphic(2);
		UpdateGraphicOption();
	}
	
	public void OnClick_Graphic3()
	{
		OnClick_Graphic(3);
		UpdateGraphicOption();		
	}
	
	/// <summary>
	/// Toggle index 1, 2 and 3 store quality 2, 3 and 4; any other index stores 0. Each level
	/// applies a preset: light shader, screen resolution, and the color, DOF and ambient flags. The
	/// preset is applied only when the stored quality actually changes, so re-clicking the current
	/// level keeps the player's own tweaks and shows no message. Example: index 3 from quality 2
	/// stores 4, turns the light shader on, sets resolution 2 and turns ambient on.
	/// </summary>
	public void OnClick_Graphic(int nValue)
	{
		if(m_GraphicToggles != null && nValue < m_GraphicToggles.Length && m_GraphicToggles[nValue] != null)
			m_GraphicToggles[nValue].value = true;

		bool isChanged = false;

		// 1. 하,중,높은 고사양 설정
		switch (nValue)
		{
		case 1:	// 중간 사양
			if (NConfigManager.GragrapicQuality != 2)
			{
				NConfigManager.GragrapicQuality = 2;				
				if(NGameManager.sm_GameManager != null)
					NGameManager.sm_GameManager.SetLightShader(false);
				// SetScreenResolution also checks the matching resolution toggle when the value
				// changes.
				SetScreenResolution(1);
				isChanged = true;
				NConfigManager.OnColorCollect = true;	// 색보정
				NConfigManager.OnDof = false;			// 주인공DOF
				NConfigManager.OnScreenAmbient = false;	// 주변DOF
			}
			break;
			
		case 2://높은 사양
			if (NConfigManager.GragrapicQuality != 3)
			{
				NConfigManager.GragrapicQuality = 3;
				if(NGameManager.sm_GameManager != null)
					NGameManager.sm_GameManager.SetLightShader(true);
				SetScreenResolution(2);
				isChanged = true;
				NConfigManager.OnColorCollect = true;	// 색보정
				NConfigManager.OnDof = false;			// 주인공DOF
				NConfigManager.OnScreenAmbient = false;	// 주변DOF
			}
			break;
			
		case 3://매우 높은 사양
			if (NConfigManager.GragrapicQuality != 4)
			{
				NConfigManager.GragrapicQuality = 4;
				if(NGameManager.sm_GameManager != null)
					NGameManager.sm_GameManager.SetLightShader(true);
				SetScreenResolution(2);
				isChanged = true;
				NConfigManager.OnColorCollect = true;	// 색보정
				NConfigManager.OnDof = false;		// 주인공DOF
				NConfigManager.OnScreenAmbient = true;	// 주변DOF
			}
			break;
			
		default:// 하:저사양
			if (NConfigManager.GragrapicQuality != 0)
			{
				NConfigManager.GragrapicQuality = 0;
				if(NGameManager.sm_GameManager != null)
					NGameManager.sm_GameManager.SetLightShader(false);
				SetScreenResolution(0);
				isChanged = true;
				NConfigManager.OnColorCollect = false;	// 색보정
				NConfigManager.OnDof = false;			// 주인공DOF
				NConfigManager.OnScreenAmbient = false;	// 주변DOF
			}
			break;
		}

		// Runs on every click so the widgets and camera follow the preset. It can also turn off
		// ambient occlusion set by the very high preset if the device check fails.
		UpdateGraphicOption();

		// The notice appears only when a preset was applied.
		if(isChanged)
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Option_GraphicSet_Name"), NUtil.Localize("Message_Option_GraphicSet"));
	}
	
	// 해상도 버튼 저퀄리티/중퀄리티/High퀄리티 맞도록 옵션 수정 
	public void OnClick_ScreenResolution(int nValue)
	{
		// The same routine is used by the graphic presets.
		SetScreenResolution(nValue);
	}
	//
	public void SetScreenResolution(int nValue)
	{
		// When the value is unchanged, nothing happens, not even the toggle check.
		if(NConfigManager.ScreenResolution != nValue)
		{
			NConfigManager.ScreenResolution = nValue;
			// UpdateScreenResolution applies the stored value, so it must come after the
			// assignment.
			NConfigManager.UpdateScreenResolution();

			if(m_ScreenResToggles != null && nValue < m_ScreenResToggles.Length && m_ScreenResToggles[nValue] != null)
			{
				m_ScreenResToggles[nValue].value = true;
			}
		}
	}
	
	/// <summary>
	/// Stores the slider value and resyncs the mute toggle; moving the slider never changes the
	/// mute flag.
	/// </summary>
	public void OnChange_BGM()
	{
		if(m_MusicSlider != null)
			NConfigManager.VolumeMusic = m_MusicSlider.value;
		
		UpdateMuteBGM();
	}
	
	/// <summary>
	/// Flips the stored flag rather than reading the toggle, then rewrites the toggle from config
	/// so the two agree.
	/// </summary>
	public void OnClick_BGM()
	{
		NConfigManager.MuteMusic = !NConfigManager.MuteMusic;
		UpdateMuteBGM();
	}
	//
	private void UpdateMuteBGM()
	{
		if(m_MusicMuteToggle != null)
			m_MusicMuteToggle.value = NConfigManager.MuteMusic;
	}
	
	/// <summary>
	/// Effect and voice handlers follow the same slider and mute pattern as music.
	/// </summary>
	public void OnChange_Effect()
	{
		if(m_EffectSlider != null)
			NConfigManager.VolumeEffect = m_EffectSlider.value;
		
		UpdateMuteEffect();
	}
	
	public void OnClick_Effect()
	{
		NConfigManager.MuteEffect = !NConfigManager.MuteEffect;
		UpdateMuteEffect();
	}
	//
	private void UpdateMuteEffect()
	{
		if(m_EffectMuteToggle != null)
			m_EffectMuteToggle.value = NConfigManager.MuteEffect;
	}
	
	public void OnChange_Voice()
	{
		if(m_VoiceSlider != null)
			NConfigManager.VolumeVoice = m_VoiceSlider.value;
		
		UpdateMuteVoice();
	}
	
	public void OnClick_Voice()
	{
		NConfigManager.MuteVoice = !NConfigManager.MuteVoice;
		UpdateMuteVoice();
	}
	//
	private void UpdateMuteVoice()
	{
		if(m_VoiceMuteToggle != null)
			m_VoiceMuteToggle.value = NConfigManager.MuteVoice;
	}
	
	private void UpdateSkipUltimate()	
	{
		// 필살기 표시 
		if(m_SkipUltimateToggleOn != null)
			m_SkipUltimateToggleOn.value = NConfigManager.OnSkipUltimate;
		if(m_SkipUltimateToggleOff != null)
			m_SkipUltimateToggleOff.value = !NConfigManager.OnSkipUltimate;
	}
	
	/// <summary>
	/// Stored push flags are ints: 1 checks On, 0 checks Off, and any other value leaves both
	/// unchecked.
	/// </summary>
	private void UpdatePushDay()	
	{
		if(m_PushDayToggleOn != null)
			m_PushDayToggleOn.value = (NConfigManager.pushDay == 1)? true : false;
		if(m_PushDayToggleOff != null)
			m_PushDayToggleOff.value = (NConfigManager.pushDay == 0)? true : false;
	}

	
	private void UpdatePushNight()	
	{
		if(m_PushNightToggleOn != null)
			m_PushNightToggleOn.value = (NConfigManager.pushNight == 1)? true : false;
		if(m_PushNightToggleOff != null)
			m_PushNightToggleOff.value = (NConfigManager.pushNight == 0)? true : false;
	}

	private void UpdatePushCrystal()	
	{
		if(m_PushCrystalToggleOn != null)
			m_PushCrystalToggleOn.value = (NConfigManager.pushCrystal == 1)? true : false;
		if(m_PushCrystalToggleOff != null)
			m_PushCrystalToggleOff.value = (NConfigManager.pushCrystal == 0)? true : false;
	}

	private void UpdatePushDagger()	
	{
		if(m_PushDaggerToggleOn != null)
			m_PushDaggerToggleOn.value = (NConfigManager.pushdagger == 1)? true : false;
		if(m_PushDaggerToggleOff != null)
			m_PushDaggerToggleOff.value = (NConfigManager.pushdagger == 0)? true : false;
	}

	/// <summary>
	/// These helpers rewrite their On/Off pair from the stored bool after a click handler changes
	/// it.
	/// </summary>
	private void UpdateSkipAchieve()	
	{
		// 업적 팝업 스킵 
		if(m_PushAchieveToggleOn != null)
			m_PushAchieveToggleOn.value = NConfigManager.EnableAchieve;
		if(m_PushAchieveToggleOff != null)
			m_PushAchieveToggleOff.value = !NConfigManager.EnableAchieve;
	}
	
	private void UpdateSkipCombine()	
	{
		// 콤보 팝업 스킵 
		if(m_PushCombineToggleOn != null)
			m_PushCombineToggleOn.value = NConfigManager.EnableCombine;
		if(m_PushCombineToggleOff != null)
			m_PushCombineToggleOff.value = !NConfigManager.EnableCombine;
	}
	
	private void UpdateSkipCamera()	
	{
		// 카메라워크 스킵 
		if(m_SkipCameraToggleOn != null)
			m_SkipCameraToggleOn.value = NConfigManager.SkillFocusCamera;
		if(m_SkipCameraToggleOff != null)
			m_SkipCameraToggleOff.value = !NConfigManager.SkillFocusCamera;
	}
	
	private void UpdateSimpleReward()	
	{
		// 결과정산 간소화 
		if(m_SimpleRewardToggleOn != null)
			m_SimpleRewardToggleOn.value = NConfigManager.SimpleReward;
		if(m_SimpleRewardToggleOff != null)
			m_SimpleRewardToggleOff.value = !NConfigManager.SimpleReward;
	}
	
	
	public void OnClick_Bloom()
	{
	}
	

	/// <summary>
	/// The flag toggles below flip the stored value, then resync every graphic widget and the
	/// camera through UpdateGraphicOption.
	/// </summary>
	public void OnClick_ColorCollect()
	{
		NConfigManager.OnColorCollect = !NConfigManager.OnColorCollect;
		UpdateGraphicOption();
	}
	
	public void OnClick_FXAA()
	{
		NConfigManager.OnFXAA = !NConfigManager.OnFXAA;
		UpdateGraphicOption();
	}
	
	/// <summary>
	/// If DOF is already on, this returns. Otherwise the flag is set only after the player confirms
	/// the warning, via TurnOnDOF called by name. UpdateGraphicOption can still turn it off on a
	/// device that fails the check.
	/// </summary>
	public void OnClick_DOF_On()
	{
		if (NConfigManager.OnDof)
			return;

		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Option_Need_VeryHighDevice"), new NEventDelegate( this, "TurnOnDOF") );
	}
	
	public void OnClick_DOF_Off()
	{
		// Turning off needs no confirmation or device check.
		NConfigManager.OnDof = false;
		
		UpdateGraphicOption();
	}
	
	public void TurnOnDOF()
	{
		NConfigManager.OnDof = true;
		UpdateGraphicOption();
	}


	/// <summary>
	/// Same confirmation flow as DOF, with TurnOnSSAO as the callback.
	/// </summary>
	public void OnClick_SSAO_On()
	{
		if (NConfigManager.OnScreenAmbient)
			return;

		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Option_Need_HighDevice"), new NEventDelegate( this, "TurnOnSSAO") );
	}
	
	public void OnClick_SSAO_Off()
	{
		NConfigManager.OnScreenAmbient = false;
		UpdateGraphicOption();
	}

	/// <summary>
	/// Blur needs no confirmation; if it is already on, this returns without a refresh.
	/// </summary>
	public void OnClick_Blur_On()
	{
		if (NConfigManager.OnBlur)
			return;

		NConfigManager.OnBlur = true;
		UpdateGraphicOption();
	}

	public void OnClick_Blur_Off()
	{
		NConfigManager.OnBlur = false;
		UpdateGraphicOption();
	}

	public void TurnOnSSAO()
	{
		NConfigManager.OnScreenAmbient = true;
		UpdateGraphicOption();
	}

	public void OnClick_Sunshine()
	{
		NConfigManager.OnSunshine = !NConfigManager.OnSunshine;
		UpdateGraphicOption();
	}

	public void OnClick_CloudShadow()
	{
		NConfigManager.OnCloudShadow = !NConfigManager.OnCloudShadow;
		UpdateGraphicOption();
	}
	
	public void OnClick_SkipUltimateOn()
	{
		NConfigManager.OnSkipUltimate = true;
		UpdateSkipUltimate();
	}
	
	public void OnClick_SkipUltimateOff()
	{
		NConfigManager.OnSkipUltimate = false;
		UpdateSkipUltimate();
	}
	
	/// <summary>
	/// Ignored while a notice is open and when the setting is already on. Otherwise it stores 1,
	/// resyncs the pair, notifies NApplication, and sends the value to the server through a session
	/// coroutine. The night handlers follow this same order.
	/// </summary>
	public void OnClick_PushDayOn()
	{
		if(NNotice.sm_Instance != null)
			return;

		if(NConfigManager.pushDay == 1)
			return;

		NConfigManager.pushDay = 1;
		UpdatePushDay();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PushOption(NConfigManager.pushDay));
	}
	
	public void OnClick_PushDayOff()
	{
		if(NNotice.sm_Instance != null)
			return;

		if(NConfigManager.pushDay == 0)
			return;

		NConfigManager.pushDay = 0;
		UpdatePushDay();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PushOption(NConfigManager.pushDay));
	}
	
	public void OnClick_PushNightOn()
	{
		if(NNotice.sm_Instance != null)
			return;

		if(NConfigManager.pushNight == 1)
			return;

		NConfigManager.pushNight = 1;
		UpdatePushNight();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PushOption(NConfigManager.pushNight));
	}
	
	public void OnClick_PushNightOff()
	{
		if(NNotice.sm_Instance != null)
			return;

		if(NConfigManager.pushNight == 0)
			return;

		NConfigManager.pushNight = 0;
		UpdatePushNight();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();

		NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_PushOption(NConfigManager.pushNight));
	}
	
	/// <summary>
	/// Crystal and dagger settings have no notice guard and no no-change check. They only store the
	/// value, resync the pair and notify NApplication, with no server request.
	/// </summary>
	public void OnClick_PushCrystalOn()
	{
		NConfigManager.pushCrystal = 1;
		UpdatePushCrystal();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();
	}
	
	public void OnClick_PushCrystalOff()
	{
		NConfigManager.pushCrystal = 0;
		UpdatePushCrystal();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();
	}
	
	public void OnClick_PushDaggerOn()
	{
		NConfigManager.pushdagger = 1;
		UpdatePushDagger();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();
	}
	
	public void OnClick_PushDaggerOff()
	{
		NConfigManager.pushdagger = 0;
		UpdatePushDagger();
		
		if (NApplication.sm_Instance != null)
			NApplication.sm_Instance.PushOption();
	}

	/// <summary>
	/// Popup, camera and reward settings below are stored locally and their pair resynced; nothing
	/// else is called.
	/// </summary>
	public void OnClick_PushAchieveOn()
	{  
		NConfigManager.EnableAchieve = true;
		UpdateSkipAchieve();
	} 
	
	public void OnClick_PushAchieveOff()
	{
		NConfigManager.EnableAchieve = false;
		UpdateSkipAchieve();
	}
	
	public void OnClick_PushCombineOn()
	{
		NConfigManager.EnableCombine = true;
		UpdateSkipCombine();
	}
	
	public void OnClick_PushCombineOff()
	{
		NConfigManager.EnableCombine = false;
		UpdateSkipCombine();
	}
	
	public void OnClick_SkillFocusCameraOn()
	{		
		NConfigManager.SkillFocusCamera = true;
		UpdateSkipCamera();
	}

	public void OnClick_SkillFocusCameraOff()
	{
		NConfigManager.SkillFocusCamera = false;
		UpdateSkipCamera();
	}
	
	public void OnClick_SimpleRewardOn()
	{
		NConfigManager.SimpleReward = true;
		UpdateSimpleReward();
	}
	
	public void OnClick_SimpleRewardOff()
	{
		NConfigManager.SimpleReward = false;
		UpdateSimpleReward();
	}
	/// <summary>
	/// If already logged in or linked, a notice is shown. Otherwise SignIn starts with the second
	/// argument false at the title stage, and true elsewhere, including with no session. The Google
	/// and Facebook handlers below repeat this with their own platform code.
	/// </summary>
	public void OnClick_GameCenterLink()
	{
		if( NPlatformLoginManager.sm_Instance != null )
		{
			if( NPlatformLoginManager.IsLoginAtPlatformCode( PlatformCode.IOS ) ||
			    NPlatformLoginManager.IsLinkedAtPlatformCode( PlatformCode.IOS ) )
			{
				// 이미 연동이 되어 있다는 메세지를 띄워준다
				NNotice.OpenNotice( NUtil.Localize( "Label_Login_Already_Linked" ) );
			}
			else
			{
				if(NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Title)
				{
					// Title에서 Login 버튼을 누르는 것이라면 Title에서 다시 Title로 가는 것이므로
					// SignIn시에 사용하는 Param으로 fromTitle을 넘긴다.
					NPlatformLoginManager.sm_Instance.SignIn( PlatformCode.IOS, false, 0.0f );
				}
				else
				{
					// 이미 유저 계정으로 연동은 되었으나, 플랫폼 연동이 되어있지 않으면
					NPlatformLoginManager.sm_Instance.SignIn( PlatformCode.IOS, true, 0.0f );
				}
			}
		}
	}

	public void OnClick_GoogleLink()
	{
		if( NPlatformLoginManager.sm_Instance != null )
		{
			if( NPlatformLoginManager.IsLoginAtPlatformCode( PlatformCode.AOS ) ||
			    NPlatformLoginManager.IsLinkedAtPlatformCode( PlatformCode.AOS ) )
			{
				// 이미 연동이 되어 있다는 메세지를 띄워준다
				NNotice.OpenNotice( NUtil.Localize( "Label_Login_Already_Linked" ) );
			}
			else
			{
				if(NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Title)
				{
					// Title에서 Login 버튼을 누르는 것이라면 Title에서 다시 Title로 가는 것이므로
					// SignIn시에 사용하는 Param으로 fromTitle을 넘긴다.
					NPlatformLoginManager.sm_Instance.SignIn( PlatformCode.AOS, false, 0.0f );
				}
				else
				{
					// 이미 유저 계정으로 연동은 되었으나, 플랫폼 연동이 되어있지 않으면
					NPlatformLoginManager.sm_Instance.SignIn( PlatformCode.AOS, true, 0.0f );
				}
			}
		}
	}

	public void OnClick_FaceBookLink()
	{
		if( NPlatformLoginManager.sm_Instance != null )
		{
			if( NPlatformLoginManager.IsLoginAtPlatformCode( PlatformCode.FaceBook ) ||
			    NPlatformLoginManager.IsLinkedAtPlatformCode( PlatformCode.FaceBook ) )
			{
				// 이미 연동이 되어 있다는 메세지를 띄워준다
				NNotice.OpenNotice( NUtil.Localize( "Label_Login_Already_Linked" ) );
			}
			else
			{
				if(NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Title)
				{
					// Title에서 Login 버튼을 누르는 것이라면 Title에서 다시 Title로 가는 것이므로
					// SignIn시에 사용하는 Param으로 fromTitle을 넘긴다.
					NPlatformLoginManager.sm_Instance.SignIn( PlatformCode.FaceBook, false, 0.0f );
				}
				else
				{
					// 이미 유저 계정으로 연동은 되었으나, 플랫폼 연동이 되어있지 않으면
					NPlatformLoginManager.sm_Instance.SignIn( PlatformCode.FaceBook, true, 0.0f );
				}
			}
		}
	}

	/// <summary>
	/// Central refresh after a graphic change. If ambient occlusion or DOF is on and
	/// NShaderConstants.IsEnable reports false, both are switched off with a notice. The graphic
	/// toggles are then rewritten from config, and finally the main camera reapplies the settings.
	/// </summary>
	public void UpdateGraphicOption()
	{
		//ScreenAmbientOccusion & DOF에 대한 기기체크
		if(NConfigManager.OnScreenAmbient || NConfigManager.OnDof)
		{
			// The device check runs only while one of the two is on, so switching them off never
			// shows the notice.
			bool isEnable = NShaderConstants.IsEnable();
			if(isEnable == false)
			{
				NConfigManager.OnScreenAmbient = false;
				NConfigManager.OnDof = false;
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Option_Need_DeviceErr"));
			}
		}

		if(m_FXAAToggle != null)
			m_FXAAToggle.value = NConfigManager.OnFXAA;

		if(m_DOFToggleOn != null)
			m_DOFToggleOn.value = NConfigManager.OnDof;
		if(m_DOFToggleOff != null)
			m_DOFToggleOff.value = !NConfigManager.OnDof;

		if(m_SSAOToggleOn != null)
			m_SSAOToggleOn.value = NConfigManager.OnScreenAmbient;
		if(m_SSAOToggleOff != null)
			m_SSAOToggleOff.value = !NConfigManager.OnScreenAmbient;

		if(m_BlurToggleOn != null)
			m_BlurToggleOn.value = NConfigManager.OnBlur;
		if(m_BlurToggleOff != null)
			m_BlurToggleOff.value = !NConfigManager.OnBlur;

		if(m_ColorCollectToggle != null)
			m_ColorCollectToggle.value = NConfigManager.OnColorCollect;

		if(m_SunShineToggle != null)
			m_SunShineToggle.value = NConfigManager.OnSunshine;
		if(m_CloudShadowToggle != null)
			m_CloudShadowToggle.value = NConfigManager.OnCloudShadow;

		// 필터링 설정 후 최신 Preference 값을 적용 
		NMainCamera mainCameraSystem = NUtil.GetMainCameraSystem();
		// The camera reads the settings after all the config writes above, so this call must stay
		// last.
		if(mainCameraSystem != null) 
			mainCameraSystem.ApplyGraphicOption();
	}

	/// <summary>
	/// Rebuilds the login labels through UpdatePlatformLoginButtons at the end of the current frame
	/// rather than immediately.
	/// </summary>
	public void ChangeLanguage()
	{
		StartCoroutine( UpdateLoginButtonLanguage() );
	}

	private IEnumerator UpdateLoginButtonLanguage()
	{
		yield return new WaitForEndOfFrame();

		UpdatePlatformLoginButtons();
	}

	/// <summary>
	/// Opens the Md5 panel only for users whose m_UserType is Test or higher in enum order.
	/// </summary>
	public void OnClick_Md5()
	{
		if( NManagerBase.sm_BaseInstance != null &&
			NUserInstance.sm_Instance != null &&
			NUserInstance.sm_Instance != null &&
		    (int)NUserInstance.sm_Instance.m_UserType >= (int)UserType.Test)
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NPanelMd5Gui.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}

	//Ralletix Plugin 에서 추가된 내용 
	public void OnClick_ShowUserInfo()
	{
		OneSDK_FiveXignCodeActivityProxy.ShowUserIfo ();
	}
	
	//Ralletix Plugin 에서 추가된 내용 : 게임페이지 열기 기능 
	public void OnClick_RalleTixFacebook()
	{
		OneSDK_FiveXignCodeActivityProxy.FbShareLink ();
	}

	/// <summary>
	/// Pushes the web-page dialog and sets its URL. A missing manager, dialog or component ends the
	/// call silently.
	/// </summary>
	void OpenWebPage(string url)
	{
		if(NManagerBase.sm_BaseInstance == null) return;
		
		GameObject webPageObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NWebPage.prefab", GameLoad.CachingType.Mortality_LoadStep);	
		if(webPageObj == null) return;
		
		NWebPage webPage = webPageObj.GetComponent<NWebPage>();
		if(webPage)
		{ 
			webPage.SetURL(url, false);
		}
	}

	/// <summary>
	/// Builds the coupon page URL from a fixed game parameter, the SDK account as uid, and the last
	/// stored session key as roleid. The base address follows the UDW server type, which defaults
	/// to 1 when there is no UDW object. A server type with no case keeps the test address.
	/// </summary>
	public void OpenWebPageCoupon()
	{	
		string gameServer = "234";
		string roldId = NConfigManager.LastSessionKey;

		string sessionId = OneSDK_FiveXignCodeActivityProxy.GetAccount();

		string strURL = "https://coupon-test.example/eventm/gamegift";
		
		int nServerType = 1; // 1.Development Server(when you don't input server type in the first place)
		// Only the live server type switches to the live coupon address.
		if(NUDWSystemManager.m_UDW != null)
			nServerType = NUDWSystemManager.m_UDW.serverType;
		
		switch(nServerType)
		{
		case (int)NUDWSystemManager.eServerType.eLocal: // 1.Development Server(when you don't input server type in the first place)
			strURL = "https://coupon-test.example/eventm/gamegift";
			break;
		case (int)NUDWSystemManager.eServerType.eSandbox: // 2.Live Test Server
			strURL = "https://coupon-test.example/eventm/gamegift";
			break;
		case (int)NUDWSystemManager.eServerType.eLive:// 3.Real Live Server
			strURL = "https://coupon.example/gamegift";
			break;			
		}
		
		
		Debug.Log(string.Format("uid = {0}", sessionId));

		// Logs only whether a roleid exists; its value is masked.
		Debug.Log(string.Format("roldid = {0}", string.IsNullOrEmpty(roldId) ? string.Empty : "****"));
		
		string str = string.Format("{0}?game={1}&uid={2}&roleid={3}&&wtype=m"
		                    , strURL
		                    , gameServer
		                    , sessionId
		                    , roldId
		                    );
		
		
		Debug.Log(strURL);
		
		// The result opens in the in-game web-page dialog, not the external browser.
		OpenWebPage(str);
	}//OpenWebPageCoupon
}
