/*
 * Starts an infinity tower game at a stage with a chosen troop number. The reply adds a reward
 * card index list to the same game key, check and po_lightkey fields that the infinity gold reply
 * returns.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 무한의 탑 게임을 시작한다
    /// </summary>
	[Serializable, ProtoContract(Name = @"infinity_tower_start_game")]
    public class InfinityTowerStartGame : NetProxy<InfinityTowerStartGame.Request, InfinityTowerStartGame.Response>
    {

        [ProtoContract(Name = @"request_infinity_tower_start_game")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Same tags and ZigZag encoding as the infinity gold start request, so both request
			/// bodies have one wire layout.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"stage_index", DataFormat = DataFormat.ZigZag)]
			public int stage_index = default(int);
			
			[ProtoMember(2, IsRequired = false, Name = @"select_troops_no", DataFormat = DataFormat.ZigZag)]
			public int select_troops_no = default(int);

        }

        [ProtoContract(Name = @"response_infinity_tower_start_game")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Null when tag 1 is absent, since a string's default is null.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"game_key", DataFormat = DataFormat.Default)]
			public string game_key = default(string);
			
			[ProtoMember(2, IsRequired = false, Name = @"check", DataFormat = DataFormat.Default)]
			public bool check = default(bool);
			
			[ProtoMember(3, IsRequired = false, Name = @"po_lightkey", DataFormat = DataFormat.TwosComplement)]
			public uint po_lightkey = default(uint);
			
			/// <summary>
			/// Starts empty; each index is its own varint entry, so no rewards means an empty list,
			/// not null.
			/// </summary>
			[ProtoMember(4, Name = @"rewardCardIndexList", DataFormat = DataFormat.TwosComplement)]
			public List<uint> rewardCardIndexList = new List<uint>();

        }
        
    }
}
