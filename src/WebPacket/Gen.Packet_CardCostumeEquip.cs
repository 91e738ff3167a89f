/*
 * Sends one card sequence and a costume index to equip on that card; the reply declares no fields
 * beyond what ResponsePacketHeader provides.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 카드 코스튬 변경
    /// </summary>
	[Serializable, ProtoContract(Name = @"card_costume_equip")]
    public class CardCostumeEquip : NetProxy<CardCostumeEquip.Request, CardCostumeEquip.Response>
    {

        [ProtoContract(Name = @"request_card_costume_equip")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// FixedSize writes the sequence as 8 bytes whatever its value, so the peer must read
			/// tag 1 as fixed64.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"card_seq", DataFormat = DataFormat.FixedSize)]
			public ulong card_seq = default(ulong);
			
			[ProtoMember(4 ,IsRequired = false, Name = @"costume_index", DataFormat = DataFormat.TwosComplement)]
			public uint costume_index = default(uint);

        }

        [ProtoContract(Name = @"response_card_costume_equip")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
