/*
 * Starts a daily dungeon run. The request picks a stage, weekday, difficulty, troop number, an
 * isRuby byte and a NetUseMaterial. The reply returns a game key, a timestamp, a check flag and
 * reward card indices.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 일일 던전 게임을 시작한다
    /// </summary>
	[ProtoContract(Name = @"daily_dungeon_start")]
    public class DailyDungeonStart : NetProxy<DailyDungeonStart.Request, DailyDungeonStart.Response>
    {

        [ProtoContract(Name = @"request_daily_dungeon_start")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"StageIndex", DataFormat = DataFormat.TwosComplement)]
			public uint StageIndex = default(uint);
			
			/// <summary>
			/// System.DayOfWeek goes out as its integer varint, Sunday = 0 through Saturday = 6;
			/// Sunday is the default and is not written.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"dayOfWeek", DataFormat = DataFormat.TwosComplement)]
			public DayOfWeek dayOfWeek = default(DayOfWeek);
			
			[ProtoMember(3, IsRequired = false, Name = @"difficultyType", DataFormat = DataFormat.TwosComplement)]
			public NLevelOfDifficulty difficultyType = default(NLevelOfDifficulty);
			
			/// <summary>
			/// ZigZag maps -1 to 1 and 1 to 2, so a negative troop number stays one byte instead of
			/// ten.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"select_troops_no", DataFormat = DataFormat.ZigZag)]
			public int select_troops_no = default(int);
			
			/// <summary>
			/// A byte rather than a bool, so values other than 0 and 1 fit; 0 is left out.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"isRuby", DataFormat = DataFormat.TwosComplement)]
			public byte isRuby = default(byte);
			
			[ProtoMember(6, IsRequired = false, Name = @"freeTicket", DataFormat = DataFormat.Default)]
			public NetUseMaterial freeTicket = new NetUseMaterial();

        }

        [ProtoContract(Name = @"response_daily_dungeon_start")]
        public class Response : ResponsePacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"GameKey", DataFormat = DataFormat.Default)]
			public string GameKey = default(string);
			
			/// <summary>
			/// WellKnown writes a google.protobuf.Timestamp rather than protobuf-net's own DateTime
			/// layout, so the peer must use the same format.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"PortalUpdateTime", DataFormat = DataFormat.WellKnown)]
			public DateTime PortalUpdateTime = default(DateTime);
			
			[ProtoMember(3, IsRequired = false, Name = @"check", DataFormat = DataFormat.Default)]
			public bool check = default(bool);
			
			/// <summary>
			/// Starts empty; each index is a separate varint entry.
			/// </summary>
			[ProtoMember(4, Name = @"rewardCardIndexList", DataFormat = DataFormat.TwosComplement)]
			public List<uint> rewardCardIndexList = new List<uint>();

        }
        
    }
}
