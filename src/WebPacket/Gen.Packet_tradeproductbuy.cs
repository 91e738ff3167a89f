/*
 * Buys one trade listing by product sequence. The constructor sets Server_Trade, and the reply
 * returns after_gold.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 거래소 상품 구매
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_buy")]
    public class TradeProductBuy : NetProxy<TradeProductBuy.Request, TradeProductBuy.Response>
    {

		/// <summary>
		/// Like the other trade proxies, sets serverType_ to Server_Trade when constructed.
		/// </summary>
		public TradeProductBuy()
		{
			serverType_ = NServerType.Server_Trade;
		}

        [ProtoContract(Name = @"request_trade_product_buy")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// A fixed64 sequence, the same encoding the register reply uses for product_seq.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"product_seq", DataFormat = DataFormat.FixedSize)]
			public ulong product_seq = default(ulong);

        }

        [ProtoContract(Name = @"response_trade_product_buy")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"after_gold", DataFormat = DataFormat.TwosComplement)]
			public uint after_gold = default(uint);

        }
        
    }
}
