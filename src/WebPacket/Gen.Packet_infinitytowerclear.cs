/*
 * Reports a cleared infinity tower game. The request sends the lives_deck sequence list and the
 * NetGameResult. The reply returns a NetGameResultInfo, the last cleared stages for infinity and
 * dragon, and a po_lightkey count.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 던전 개임을 클리어한다
    /// </summary>
	[Serializable, ProtoContract(Name = @"infinity_tower_clear_game")]
    public class InfinityTowerClearGame : NetProxy<InfinityTowerClearGame.Request, InfinityTowerClearGame.Response>
    {

        [ProtoContract(Name = @"request_infinity_tower_clear_game")]
        public class Request : RequestPacketHeader
        {
			
			/// <summary>
			/// Unlike the fixed64 card sequences elsewhere, these ulongs are varints, so a sequence
			/// near 2^64 takes 10 bytes.
			/// </summary>
			[ProtoMember(1, Name = @"lives_deck", DataFormat = DataFormat.TwosComplement)]
			public List<ulong> lives_deck = new List<ulong>();
			
			/// <summary>
			/// Starts as an empty NetGameResult, so it can be filled in without allocating.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"result", DataFormat = DataFormat.Default)]
			public NetGameResult result = new NetGameResult();

        }

        [ProtoContract(Name = @"response_infinity_tower_clear_game")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Stays at the type's default when absent, unlike the request's result, which starts
			/// as a new object.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"game_result", DataFormat = DataFormat.Default)]
			public NetGameResultInfo game_result = default(NetGameResultInfo);
			
			/// <summary>
			/// A signed int under TwosComplement: a negative stage would take 10 bytes, while
			/// non-negative values are plain varints.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"infinity_last_clear_stage", DataFormat = DataFormat.TwosComplement)]
			public int infinity_last_clear_stage = default(int);
			
			[ProtoMember(3, IsRequired = false, Name = @"dragon_last_clear_stage", DataFormat = DataFormat.TwosComplement)]
			public int dragon_last_clear_stage = default(int);
			
			[ProtoMember(4, IsRequired = false, Name = @"po_lightkey", DataFormat = DataFormat.TwosComplement)]
			public uint po_lightkey = default(uint);

        }
        
    }
}
