using System;
using ProtoBuf;

/// <summary>
/// The result of a battle the client reports to the server.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGameResult")]
public class NetGameResult
{
	/// <summary>
	/// The key the server gave at the start of the game.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"gameKey", DataFormat = DataFormat.Default)]
	public string gameKey = default(string);

	[ProtoMember(2, IsRequired = false, Name = @"stageIndex", DataFormat = DataFormat.TwosComplement)]
	public int stageIndex = default(int);

	[ProtoMember(3, IsRequired = false, Name = @"result", DataFormat = DataFormat.TwosComplement)]
	public NGameResult result = default(NGameResult);

	[ProtoMember(4, IsRequired = false, Name = @"playTime", DataFormat = DataFormat.WellKnown)]
	public TimeSpan playTime = default(TimeSpan);
}
