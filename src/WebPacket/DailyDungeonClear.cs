/*
 * Declares the message pair for finishing a daily dungeon run as classes nested in a NetProxy
 * subclass. The request carries the NetGameResult of the play. The reply carries a
 * NetGameResultInfo, an AfterRuby total and a NetUseMaterial. protobuf-net matches every value by
 * its tag number.
 */
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 던전 개임을 클리어한다
    /// </summary>
	[ProtoContract(Name = @"inging_tower_clear_game")]
    public class DailyDungeonClear : NetProxy<DailyDungeonClear.Request, DailyDungeonClear.Response>
    {

        [ProtoContract(Name = @"request_daily_dungeon_clear")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"result", DataFormat = DataFormat.Default)]
			public NetGameResult result = new NetGameResult();

        }

        [ProtoContract(Name = @"response_daily_dungeon_clear")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"game_result", DataFormat = DataFormat.Default)]
			public NetGameResultInfo game_result = default(NetGameResultInfo);

			/// <summary>
			/// Reply tags jump from 1 to 4 and 5; values are matched by tag number, not by
			/// position, so these numbers must equal the peer's.
			/// </summary>
			[ProtoMember(4 ,IsRequired = false, Name = @"AfterRuby", DataFormat = DataFormat.TwosComplement)]
			public uint AfterRuby = default(uint);

			/// <summary>
			/// A nested message under tag 5; if the reply leaves it out, the initializer's empty
			/// NetUseMaterial stays, so readers get an object rather than null.
			/// </summary>
			[ProtoMember(5 ,IsRequired = false, Name = @"freeTicket", DataFormat = DataFormat.Default)]
			public NetUseMaterial freeTicket = new NetUseMaterial();

        }
        
    }
}
