// Starts the game-server stand-in: dotnet run --project stubs/GameServer [-- port]
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		using (GameServerStandIn server = new GameServerStandIn(port))
		{
			server.Start();
			Console.WriteLine("game server stand-in at " + server.Address);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
