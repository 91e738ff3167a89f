using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game started once for all tests, as the program starts it, against the game-server stand-in,
// and run to the lobby after login; each test goes on from there.
public class GameFixture : IDisposable
{
	public const int Port = 18090;
	public GameServerStandIn Server { get; private set; }

	public GameFixture()
	{
		Server = new GameServerStandIn(Port);
		Server.Start();
		GameHost.Start(Port, Path.Combine(Path.GetTempPath(), "game-client-tests"));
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
