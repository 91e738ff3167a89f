/*
 * Pages through the card library. The request gives a start index and a request count, and the
 * reply returns a start index, a total count and a list of NCardLIbraryInfo entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 카드 도감
    /// </summary>
	[Serializable, ProtoContract(Name = @"card_library")]
    public class CardLibrary : NetProxy<CardLibrary.Request, CardLibrary.Response>
    {

        [ProtoContract(Name = @"request_card_library")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"start_index", DataFormat = DataFormat.TwosComplement)]
			public uint start_index = default(uint);
			
			/// <summary>
			/// A count of 0 is left off the wire, so the receiver reads it as its default of 0.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"request_count", DataFormat = DataFormat.TwosComplement)]
			public uint request_count = default(uint);

        }

        [ProtoContract(Name = @"response_card_library")]
        public class Response : ResponsePacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"start_index", DataFormat = DataFormat.TwosComplement)]
			public uint start_index = default(uint);
			
			/// <summary>
			/// Unlike the uint fields, this is an int under TwosComplement, so a negative total
			/// would take 10 bytes; non-negative totals encode as ordinary varints.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"total_count", DataFormat = DataFormat.TwosComplement)]
			public int total_count = default(int);
			
			/// <summary>
			/// Starts empty, so a reply without entries still gives a list to iterate.
			/// </summary>
			[ProtoMember(3, Name = @"card_list", DataFormat = DataFormat.Default)]
			public List<NCardLIbraryInfo> card_list = new List<NCardLIbraryInfo>();

        }
        
    }
}
