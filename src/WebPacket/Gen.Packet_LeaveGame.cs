/*
 * Reports that the client is leaving the game, sending its platform, OS and market codes and a
 * push token; the reply has no fields of its own.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 게임 나가기
    /// </summary>
	[Serializable, ProtoContract(Name = @"leave_game")]
    public class LeaveGame : NetProxy<LeaveGame.Request, LeaveGame.Response>
    {

        [ProtoContract(Name = @"request_leave_game")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// The three enums are sent as varints of their underlying values; a value equal to the
			/// enum's zero member is not written.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"platform_type", DataFormat = DataFormat.TwosComplement)]
			public PlatformCode platform_type = default(PlatformCode);
			
			[ProtoMember(2, IsRequired = false, Name = @"os_type", DataFormat = DataFormat.TwosComplement)]
			public OSCode os_type = default(OSCode);

			[ProtoMember(3, IsRequired = false, Name = @"market_type", DataFormat = DataFormat.TwosComplement)]
			public MarketType market_type = default(MarketType);

			/// <summary>
			/// A length-prefixed UTF-8 string; a null token is not written at all.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"push_token", DataFormat = DataFormat.Default)]
			public string push_token = default(string);

        }

        [ProtoContract(Name = @"response_leave_game")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
