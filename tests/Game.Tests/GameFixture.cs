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

	// Runs frames until the condition holds; false when it doesn't within maxFrames.
	public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		return EngineHost.RunUntil(condition, maxFrames);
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
