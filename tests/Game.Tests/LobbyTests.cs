using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

// Job 3, lobby services: each started where the lobby starts it (the lobby manager's display
// request, the lobby screen's and its dialogs' OnClick_ handlers, the session's timer), answered by
// the game-server stand-in (replies/<Packet>.json), checked in the user, config and inventories.
[Collection("Game")]
public class LobbyTests
{
	readonly GameFixture m_Fixture;

	public LobbyTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	// Starts the session call and runs frames until its reply has been handled.
	internal static void Run(IEnumerator process)
	{
		NSession.sm_Session.StartCoroutine(process);
		Settle();
	}

	// Runs frames until no packet waits for its reply.
	internal static void Settle()
	{
		GameFixture.RunUntil(() => false, 2);
		Assert.True(GameFixture.RunUntil(() => !NSession.IsWait2S), "the packet was not answered");
	}

	internal bool Received(string packet)
	{
		lock (m_Fixture.Server.ReceivedPackets)
			return m_Fixture.Server.ReceivedPackets.Contains(packet);
	}

	internal void ForgetReceived()
	{
		lock (m_Fixture.Server.ReceivedPackets)
			m_Fixture.Server.ReceivedPackets.Clear();
	}

	// The dialog that a click pushed from its prefab, with the screen component the prefab holds.
	internal static T Pushed<T>(string prefab) where T : Component
	{
		GameObject dialog = GameObject.Find(Path.GetFileNameWithoutExtension(prefab).ToLower());
		Assert.NotNull(dialog);
		T gui = dialog.GetComponent<T>();
		GameFixture.RunUntil(() => false, 2);
		return gui;
	}

	// The lobby's event button: the event dialog, with a tab per running event.
	internal static NEventDlg OpenEvents()
	{
		NSceneLobbyRootGui.sm_Instance.OnClick_SpecialEvent();
		NEventDlg events = Pushed<NEventDlg>("bundle/gui/event/NEventDlg.prefab");
		Assert.NotNull(NEventDlg.sm_Instance);
		return events;
	}

	// An event's tab, tapped: the dialog shows the event's page (the prefab's tab calls OnClick_Tab with its event).
	internal static GameObject EventTab(NEventDlg events, NEventType eventType)
	{
		NEventTab tab = Array.Find(events.m_TabParent.GetComponentsInChildren<NEventTab>(), t => t.EventType == eventType);
		Assert.NotNull(tab);
		tab.GetComponent<UIToggle>().value = true;
		events.OnClick_Tab(tab.Index);
		GameFixture.RunUntil(() => false, 2);
		return events.GetPage<NEventPage>(eventType).gameObject;
	}

	// The lobby asks for the day's display (NotifyDisplay, EventDisplay) as it does on entering.
	internal static void SendDisplay()
	{
		NSession.sm_Session.DirtyDisplay = true;
		NRtLobbyManager.sm_RtInstance.SendDisplay();
		Settle();
	}

	[Fact]
	public void AttendanceCheckList_RecordsTheCheckedDays()
	{
		NUserInstance.sm_Instance.m_AttendenceCheckList.RemoveAll(s => s.AttendenceIndex == 6);
		NShopPackageInven.sm_Instance.Dirty7DayRuby = true;
		ForgetReceived();

		SendDisplay();

		Assert.True(Received("AttendenceCheckList"));
		NetAttendenceCheckInfo check = NUserInstance.sm_Instance.FindAttendenceCheckInfo(6, 1);
		Assert.NotNull(check);
		Assert.Equal(new DateTime(2024, 5, 1, 9, 0, 0), check.reg_dt);
		Assert.False(NShopPackageInven.sm_Instance.Dirty7DayRuby);

		// With nothing dirty the display asks for no attendance again.
		ForgetReceived();
		SendDisplay();
		Assert.True(Received("NotifyDisplay"));
		Assert.False(Received("AttendenceCheckList"));

		// The lobby's attendance button: the first page previews its last day's reward, a hero.
		NSceneLobbyRootGui.sm_Instance.OnClick_OpenAttendence();
		NAttendanceDlg attendance = Pushed<NAttendanceDlg>("bundle/gui/achievement/NAttendanceDlgPrefab.prefab");
		try
		{
			Assert.True(GameFixture.RunUntil(() => attendance.m_RewardPlayer.ModelObjList.Count > 0), "no hero was shown");
			Assert.True(attendance.m_RewardPlayer.gameObject.activeSelf);
			string model = attendance.m_RewardPlayer.ModelObjList[0].name;
			NCardData[] heroes = NDataManager.sm_Instance.DATA_ATTENDANCE_MAP[1].m_Step[7].m_RewardData.m_Rewards[0].GetCards();
			Assert.Contains(heroes, c => model == Path.GetFileNameWithoutExtension(c.GetModelPath(false, false)).ToLower() + "(Clone)");
		}
		finally
		{
			attendance.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);
		}
	}

	[Fact]
	public void NotifyDisplay_SpreadsTheNoticesAndEvents()
	{
		NPostInven.sm_Instance.LastPostSeq = 0;
		NEventInven.sm_Instance.EventInfoList = null;
		NSession.sm_Session.NoticeEventflag = false;

		SendDisplay();

		Assert.NotNull(NEventInven.sm_Instance.GetEnableEvent(NEventType.DiceGame));
		Assert.NotNull(NEventInven.sm_Instance.GetEnableEvent(NEventType.RouletteGame));
		Assert.True(NSession.sm_Session.NoticeEventflag);
		Assert.True(NPostInven.sm_Instance.NewPostFromServer);
		Assert.True(NPostInven.sm_Instance.PostDirty);
		Assert.NotEqual(DateTime.MinValue, NSession.sm_Session.LastDisplayTime);
		NPostInven.sm_Instance.Request_GetPostList(true);
		Settle();
	}

	[Fact]
	public void EventDiceAndRoulette_TakeTheServersMove()
	{
		SendDisplay();
		NEventDlg events = OpenEvents();
		try
		{
			// A tab per running event, the first one's page shown.
			Assert.Equal(3, events.m_TabParent.GetComponentsInChildren<NEventTab>().Length);
			NEventDiceGui dice = EventTab(events, NEventType.DiceGame).GetComponent<NEventDiceGui>();
			Assert.Equal("2024-01-01 00:00:00 ~ 2030-12-31 00:00:00", dice.m_TxEventTime.text);
			dice.OnClick_ThrowDice();
			Settle();
			Assert.Equal(2, NEventInven.sm_Instance.GetEnableEvent(NEventType.DiceGame).UserData1);
			GameFixture.RunUntil(() => false, 2);
			Assert.Same(NEventInven.sm_Instance.GetEnableEvent(NEventType.DiceGame), dice.m_EventInfo);

			NEventRouletteGui roulette = EventTab(events, NEventType.RouletteGame).GetComponent<NEventRouletteGui>();
			Assert.False(dice.gameObject.activeSelf);
			roulette.OnClick_Spin();
			Settle();
			Assert.Equal(1, NEventInven.sm_Instance.GetEnableEvent(NEventType.RouletteGame).UserData1);
		}
		finally
		{
			events.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);
		}
	}

	// A page whose event is over says so and sends nothing.
	[Fact]
	public void EventDice_OverSendsNothing()
	{
		SendDisplay();
		NetEventInfo dice = NEventInven.sm_Instance.GetEnableEvent(NEventType.DiceGame);
		NEventDlg events = OpenEvents();
		try
		{
			NEventDiceGui page = EventTab(events, NEventType.DiceGame).GetComponent<NEventDiceGui>();
			dice.endDate = NSession.sm_Session.GetServerTimeNow().Date;
			dice.endHour = 0;
			ForgetReceived();

			page.OnClick_ThrowDice();
			Settle();

			Assert.False(Received("EventThrowDice"));
			Assert.NotNull(NOkMessageBox.sm_OkMessageBox);
			Assert.Equal(NUtil.Localize("ERROR_EVENT_INFO"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
		}
		finally
		{
			NOkMessageBox.CloseMessageBox();
			events.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);
			SendDisplay();
		}
	}

	// The options dialog, opened from the lobby screen; it is up once it has started.
	static NGameOptionGui OpenOptions()
	{
		NSceneLobbyRootGui.sm_Instance.OnClick_OpenOption();
		EngineHost.RunFrame();
		Assert.NotNull(NGameOptionGui.sm_Instance);
		return NGameOptionGui.sm_Instance;
	}

	[Fact]
	public void Coupon_ShowsTheServersAnswer()
	{
		NGameOptionGui options = OpenOptions();
		options.OnClick_Coupon();
		NGameOptionCouponDlg coupon = NGameOptionCouponDlg.sm_Instance;
		Assert.NotNull(coupon);
		try
		{
			coupon.m_UiCoupon.value = "WELCOME2024";
			coupon.OnClick_Submit();
			Settle();
			Assert.Equal(NUtil.Localize("Label_Coupon_Success"), coupon.m_TxResult.text);
			Assert.Equal(Color.white, coupon.m_TxResult.color);

			// A refused coupon shows the server's own message in red.
			m_Fixture.Server.SetReply("CouponReward", "{ \"OutputString\": \"{\\\"Code\\\":2,\\\"Msg\\\":\\\"coupon already used\\\"}\" }");
			coupon.OnClick_Submit();
			Settle();
			Assert.Equal("coupon already used", coupon.m_TxResult.text);
			Assert.Equal(Color.red, coupon.m_TxResult.color);
		}
		finally
		{
			m_Fixture.Server.SetReply("CouponReward", null);
			coupon.OnClick_Close();
			options.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);
		}
	}

	[Fact]
	public void Options_PushAndSoundAreKept()
	{
		Assert.True(GameFixture.RunUntil(() => NNotice.sm_Instance == null));
		NGameOptionGui options = OpenOptions();
		try
		{
			Assert.Equal(1, NConfigManager.pushNight);
			ForgetReceived();

			options.OnClick_PushNightOff();
			Settle();

			Assert.True(Received("PushOption"));
			Assert.Equal(0, NConfigManager.pushNight);
			DateTime now = NSession.sm_Session.GetServerTimeNow();
			Assert.Equal(string.Format(NUtil.Localize("Message_Push_Rejection"), string.Format("{0}.{1}.{2}", now.Year, now.Month, now.Day)), NNotice.sm_Instance.m_TxNotice.text);

			// While the notice shows, another push choice is not taken.
			options.OnClick_PushNightOn();
			Assert.Equal(0, NConfigManager.pushNight);

			Assert.True(GameFixture.RunUntil(() => NNotice.sm_Instance == null));
			options.OnClick_PushNightOn();
			Settle();
			Assert.Equal(1, NConfigManager.pushNight);

			bool mute = NConfigManager.MuteMusic;
			options.OnClick_BGM();
			Assert.Equal(!mute, NConfigManager.MuteMusic);
			Assert.Equal(!mute, options.m_MusicMuteToggle.value);
			options.OnClick_BGM();
			Assert.Equal(mute, NConfigManager.MuteMusic);
		}
		finally
		{
			options.OnClick_Close();
			GameFixture.RunUntil(() => NNotice.sm_Instance == null);
		}
	}

	// The shop's birthday question, closed without a date, registers the default birthday.
	[Fact]
	public void Birthday_ClosedWithoutADateRegistersTheDefault()
	{
		NUserInstance.sm_Instance.BaseInfo.birthday = new DateTime(1900, 1, 1);
		Assert.False(NUserInstance.sm_Instance.IsSetBirthday());
		ForgetReceived();

		GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NBirthdayAgreementDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
		dialog.GetComponent<NBirthdayAgreementDlg>().OnClick_Close();
		Settle();

		Assert.True(Received("BirthdayRegister"));
		Assert.Equal(new DateTime(1900, 1, 2), NUserInstance.sm_Instance.BaseInfo.birthday);
		Assert.True(NUserInstance.sm_Instance.IsSetBirthday());
	}

	// On the user's birthday the summon shop gives the birthday reward.
	[Fact]
	public void BirthdayReward_IsGivenInTheSummonShopOnTheDay()
	{
		DateTime birthday = NUserInstance.sm_Instance.BaseInfo.birthday;
		NUserInstance.sm_Instance.BaseInfo.birthday = new DateTime(1990, DateTime.Now.Month, DateTime.Now.Day);
		NUserInstance.sm_Instance.m_IsGetBirthdayReward = false;
		NUserInstance.sm_Instance.Ruby = 1000;
		try
		{
			ForgetReceived();
			NRtLobbyManager.sm_RtInstance.ChangeToSummonShop();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_SummonShop, 3000), "the summon shop was not entered");
			Assert.True(GameFixture.RunUntil(() => Received("BirthdayReward"), 300));
			Settle();

			Assert.True(NUserInstance.sm_Instance.m_IsGetBirthdayReward);
			Assert.Equal(1100u, NUserInstance.sm_Instance.Ruby);
			Assert.Single(GameObject.Find("nbirthdayrewarddlg").GetComponent<NBirthdayRewardDlg>().m_Packages);

			NSummonShopManager.sm_Instance.ChangePreStage();
			Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 3000), "the lobby was not entered again");
		}
		finally
		{
			NUserInstance.sm_Instance.BaseInfo.birthday = birthday;
		}
	}

	// Leaving the game clears the login, and its notice logs out to the title, from where the
	// sign-in comes back to the lobby.
	[Fact]
	public void LeaveGame_LogsOutAndSignsInAgain()
	{
		NGameOptionGui options = OpenOptions();
		options.CheckLeaveGame();
		Settle();
		ForgetReceived();

		NMessageBoxYesNo.sm_Instance.OnClick_Yes();
		Settle();

		Assert.True(Received("LeaveGame"));
		Assert.False(NConfigManager.IsUserLogined);
		Assert.Equal(PlatformCode.None, NPlatformLoginManager.PlatformType);
		Assert.Equal(NUtil.Localize("MEMBER_LEAVE_OK_MSG"), NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);

		NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().OnClick_Close();

		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Title, 5000), "the title was not reached");
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 20000), "the lobby was not reached again");
		Assert.True(NConfigManager.IsUserLogined);
	}
}
