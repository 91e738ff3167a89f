/*
 * Asks for costume data for a set of card groups and gets back a flat list of unsigned costume
 * values.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 카드 코스튬 목록
    /// </summary>
	[Serializable, ProtoContract(Name = @"card_costume_list")]
    public class CardCostumeList : NetProxy<CardCostumeList.Request, CardCostumeList.Response>
    {

        [ProtoContract(Name = @"request_card_costume_list")]
        public class Request : RequestPacketHeader
        {
			
			/// <summary>
			/// Each group is written as its own varint entry, and an empty list writes nothing.
			/// </summary>
			[ProtoMember(1, Name = @"card_groups", DataFormat = DataFormat.TwosComplement)]
			public List<uint> card_groups = new List<uint>();

        }

        [ProtoContract(Name = @"response_card_costume_list")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Starts as null, so a reply with no entries leaves this null rather than empty;
			/// readers must handle null.
			/// </summary>
			[ProtoMember(4, Name = @"costumeList", DataFormat = DataFormat.TwosComplement)]
			public List<uint> costumeList = default(List<uint>);

        }
        
    }
}
