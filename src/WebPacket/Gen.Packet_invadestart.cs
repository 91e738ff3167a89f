/*
 * Starts an invasion of a given NInvadeType with a continuity count. The reply returns the game
 * key, a check flag, po_search_cnt and the target's shield timestamp.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 시작
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_start")]
    public class InvadeStart : NetProxy<InvadeStart.Request, InvadeStart.Response>
    {

        [ProtoContract(Name = @"request_invade_start")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"invadeType", DataFormat = DataFormat.TwosComplement)]
			public NInvadeType invadeType = default(NInvadeType);

			/// <summary>
			/// A ushort varint in 0–65535; 127 fits in one byte and 300 in two.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"continuity_count", DataFormat = DataFormat.TwosComplement)]
			public ushort continuity_count = default(ushort);

        }

        [ProtoContract(Name = @"response_invade_start")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// The invade clear request sends a game_key string with the same name under its tag 1.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"game_key", DataFormat = DataFormat.Default)]
			public string game_key = default(string);

			[ProtoMember(2, IsRequired = false, Name = @"check", DataFormat = DataFormat.Default)]
			public bool check = default(bool);

			[ProtoMember(3, IsRequired = false, Name = @"po_search_cnt", DataFormat = DataFormat.TwosComplement)]
			public byte po_search_cnt = default(byte);

			/// <summary>
			/// Timestamp encoding; DateTime's default when absent.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"target_shield_dt", DataFormat = DataFormat.WellKnown)]
			public DateTime target_shield_dt = default(DateTime);

        }
        
    }
}
