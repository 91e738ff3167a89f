using System.Linq;
using Xunit;

// Job 1, boot: the data tables, the service info, the title.
[Collection("Game")]
public class BootTests
{
	readonly GameFixture m_Fixture;

	public BootTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}

	static NSceneStage Stage
	{
		get { return NSession.sm_Session.CurrentStage; }
	}

	// The boot loaded the tables that Data/XmlList.xml lists and took the game server from the service info. A relogin
	// error (GoToLogo) boots again from the logo: the patch scene asks for the service info again and the title opens,
	// whose sign-in logs in to the lobby.
	[Fact]
	public void Boot_LoadsTablesAndServiceInfo_ThenOpensTitle()
	{
		Assert.True(NDataManager.sm_LoadedComplete);
		Assert.Equal(NJobType.Warrior, NDataManager.sm_Instance.FindCardData(1).m_JobType);
		Assert.NotNull(NDataManager.sm_Instance.FindStageData(1001));
		Assert.Equal("bundle/gui/tutorial/NTutoEle_SkillEnhance.prefab", NDataManager.sm_Instance.FindTutoData(9005).GetGuiPath(0));
		Assert.Equal(m_Fixture.Server.Address, NUDWSystemManager.m_UDW.Url);
		Assert.Equal(m_Fixture.Server.Address, NSession.sm_Session.SelectGameServer);

		int serverInfos = Count("ServerInfo");
		NSession.sm_Session.GoToLogo();

		Assert.True(GameFixture.RunUntil(() => Stage == NSceneStage.SceneStage_Title, 3000), "the title did not open");
		Assert.True(Count("ServerInfo") > serverInfos, "the service info was not asked again");
		Assert.NotNull(NSceneTitleRootGui.sm_Instance);
		Assert.Equal(m_Fixture.Server.Address, NSession.sm_Session.SelectGameServer);

		Assert.True(GameFixture.RunUntil(() => Stage == NSceneStage.SceneStage_Lobby, 3000), "the lobby did not open");
	}

	int Count(string packet)
	{
		lock (m_Fixture.Server.ReceivedPackets)
			return m_Fixture.Server.ReceivedPackets.Count(p => p == packet);
	}
}
