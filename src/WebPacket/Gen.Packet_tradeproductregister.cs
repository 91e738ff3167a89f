/*
 * Puts one item up for sale. The request gives the item sequence, a price and an NTradeDayType
 * sale period, and the reply returns the new product sequence and after_gold.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 거래소에 상품 등록
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_register")]
    public class TradeProductRegister : NetProxy<TradeProductRegister.Request, TradeProductRegister.Response>
    {

		public TradeProductRegister()
		{
			serverType_ = NServerType.Server_Trade;
		}

        [ProtoContract(Name = @"request_trade_product_register")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"item_seq", DataFormat = DataFormat.FixedSize)]
			public ulong item_seq = default(ulong);

			/// <summary>
			/// A uint varint; a price of 0 is left off the wire.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"product_price", DataFormat = DataFormat.TwosComplement)]
			public uint product_price = default(uint);

			/// <summary>
			/// An enum sent as a varint of its value; its zero member is not written.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"sales_day", DataFormat = DataFormat.TwosComplement)]
			public NTradeDayType sales_day = default(NTradeDayType);

        }

        [ProtoContract(Name = @"response_trade_product_register")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Fixed64, the same encoding the buy, cancel, expire and profit requests use for
			/// product_seq.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"product_seq", DataFormat = DataFormat.FixedSize)]
			public ulong product_seq = default(ulong);
			
			[ProtoMember(2, IsRequired = false, Name = @"after_gold", DataFormat = DataFormat.TwosComplement)]
			public uint after_gold = default(uint);

        }
        
    }
}
