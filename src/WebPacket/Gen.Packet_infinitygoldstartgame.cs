/*
 * Starts an infinity gold game at a stage with a chosen troop number. The reply returns a game
 * key, a check flag and a po_lightkey count.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 무한의 탑 게임을 시작한다
    /// </summary>
	[Serializable, ProtoContract(Name = @"infinity_gold_start_game")]
    public class InfinityGoldStartGame : NetProxy<InfinityGoldStartGame.Request, InfinityGoldStartGame.Response>
    {

        [ProtoContract(Name = @"request_infinity_gold_start_game")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// ZigZag keeps small negative stage numbers to one byte: -1 encodes as 1, and 2 as 4.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"stage_index", DataFormat = DataFormat.ZigZag)]
			public int stage_index = default(int);
			
			[ProtoMember(2, IsRequired = false, Name = @"select_troops_no", DataFormat = DataFormat.ZigZag)]
			public int select_troops_no = default(int);

        }

        [ProtoContract(Name = @"response_infinity_gold_start_game")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Null when the reply leaves out tag 1, since its default is a null string.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"game_key", DataFormat = DataFormat.Default)]
			public string game_key = default(string);
			
			[ProtoMember(2, IsRequired = false, Name = @"check", DataFormat = DataFormat.Default)]
			public bool check = default(bool);
			
			/// <summary>
			/// A uint varint; an absent tag reads as 0.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"po_lightkey", DataFormat = DataFormat.TwosComplement)]
			public uint po_lightkey = default(uint);

        }
        
    }
}
