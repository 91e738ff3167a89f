/*
 * Reports the end of an invasion game by key, clear step and play time. The reply returns
 * get_gold_ore, po_gold_ore and a shield timestamp.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 종료
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_clear")]
    public class InvadeClear : NetProxy<InvadeClear.Request, InvadeClear.Response>
    {

        [ProtoContract(Name = @"request_invade_clear")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Same name and string type as the game_key in the invade start reply.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"game_key", DataFormat = DataFormat.Default)]
			public string game_key = default(string);
			
			/// <summary>
			/// A byte varint with range 0–255; 0 is not written.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"clear_step", DataFormat = DataFormat.TwosComplement)]
			public byte clear_step = default(byte);
			
			/// <summary>
			/// A uint varint; 0 is not written and reads back as 0.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"play_time", DataFormat = DataFormat.TwosComplement)]
			public uint play_time = default(uint);

        }

        [ProtoContract(Name = @"response_invade_clear")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"get_gold_ore", DataFormat = DataFormat.TwosComplement)]
			public uint get_gold_ore = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"po_gold_ore", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold_ore = default(uint);
			
			/// <summary>
			/// Timestamp encoding; if absent, readers get DateTime's default.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"shield_dt", DataFormat = DataFormat.WellKnown)]
			public DateTime shield_dt = default(DateTime);

        }
        
    }
}
