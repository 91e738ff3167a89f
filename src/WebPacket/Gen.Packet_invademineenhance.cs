/*
 * Asks to enhance the mine by an enhance_num byte; the reply returns po_gold and po_mine_enhance.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 채굴량 강화
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_mine_enhance")]
    public class InvadeMineEnhance : NetProxy<InvadeMineEnhance.Request, InvadeMineEnhance.Response>
    {

        [ProtoContract(Name = @"request_invade_mine_enhance")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// A byte varint: 0 is not written, so the receiver cannot tell 0 from an absent value.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"enhance_num", DataFormat = DataFormat.TwosComplement)]
			public byte enhance_num = default(byte);

        }

        [ProtoContract(Name = @"response_invade_mine_enhance")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"po_gold", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold = default(uint);
			
			/// <summary>
			/// Same byte type as mine_enhance in the invade info reply.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"po_mine_enhance", DataFormat = DataFormat.TwosComplement)]
			public byte po_mine_enhance = default(byte);

        }
        
    }
}
