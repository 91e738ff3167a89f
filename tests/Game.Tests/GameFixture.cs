using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game started once for all tests, as the program starts it, against the game-server stand-in,
// and run to the lobby after login; each test goes on from there.
public class GameFixture : IDisposable
{
	public GameServerStandIn Server { get; private set; }

	public GameFixture()
	{
		// GAME_TEST_PORT: another port for the stand-in, so that two test runs can go side by side.
		int port = int.Parse(Environment.GetEnvironmentVariable("GAME_TEST_PORT") ?? "18090");
		Server = new GameServerStandIn(port);
		Server.Start();
		GameHost.Start(port, Directory.CreateTempSubdirectory("game-client-tests").FullName);
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 20000), "the lobby was not reached");
	}

	// How many of the packet the game-server stand-in has received.
	public int Received(string packet)
	{
		lock (Server.ReceivedPackets)
			return Server.ReceivedPackets.FindAll(p => p == packet).Count;
	}

	// Runs frames until the condition holds; false when it doesn't within maxFrames.
	public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		return EngineHost.RunUntil(condition, maxFrames);
	}

	// Closes the message boxes and the mercenary dialog a case left open and leaves for the lobby, from wherever it is.
	public static void BackToLobby()
	{
		NOkMessageBox.CloseMessageBox();
		if (NYNMessageBox.sm_Instance != null)
			NYNMessageBox.sm_Instance.OnClick_Close();
		if (NMessageBoxYesNo.sm_Instance != null)
			NMessageBoxYesNo.sm_Instance.OnClick_Close();
		if (NMercenaryDlg.sm_Instance != null)
			NMercenaryDlg.sm_Instance.OnClick_Close();
		Assert.True(RunUntil(() => NScreenFadeGui.sm_Instance == null && !NSession.IsWait2S));
		if (NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Lobby)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
		Assert.True(GameHost.RunToStage(NSceneStage.SceneStage_Lobby, 5000), "the lobby was not entered again");
		EngineHost.RunFrames(2);
	}

	public void Dispose()
	{
		Server.Dispose();
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
