/*
 * The request names one card by sequence, a UseTicket flag and NetUseMaterial entries. The reply
 * returns DiamondCount, TicketCount and the resulting NetCardInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 카드(기간만료 카드을 삭제합니다.)
    /// </summary>
	[Serializable, ProtoContract(Name = @"remove_period_of_card")]
    public class RemovePeriodOfCard : NetProxy<RemovePeriodOfCard.Request, RemovePeriodOfCard.Response>
    {

        [ProtoContract(Name = @"request_remove_period_of_card")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"CardSeq", DataFormat = DataFormat.FixedSize)]
			public ulong CardSeq = default(ulong);
			
			[ProtoMember(2, IsRequired = false, Name = @"UseTicket", DataFormat = DataFormat.Default)]
			public bool UseTicket = default(bool);
			
			/// <summary>
			/// Starts empty, so callers can add entries directly; an empty list adds nothing to the
			/// message.
			/// </summary>
			[ProtoMember(3, Name = @"use_material", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();

        }

        [ProtoContract(Name = @"response_remove_period_of_card")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Reply tags start at 2. Tag numbers, not order, identify values, so these must match
			/// the peer exactly.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"DiamondCount", DataFormat = DataFormat.TwosComplement)]
			public uint DiamondCount = default(uint);
			
			[ProtoMember(3, IsRequired = false, Name = @"TicketCount", DataFormat = DataFormat.TwosComplement)]
			public uint TicketCount = default(uint);

			/// <summary>
			/// Preset to an empty NetCardInfo, so a reply lacking tag 4 still gives a non-null
			/// object.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"ResultCardInfo", DataFormat = DataFormat.Default)]
			public NetCardInfo ResultCardInfo = new NetCardInfo();

        }
        
    }
}
