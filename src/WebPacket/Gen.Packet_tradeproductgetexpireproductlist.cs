/*
 * Asks for an expired trade listing back by product sequence. The proxy is marked Server_Trade,
 * and the reply has no fields.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 기간이 지난 상품을 돌려받는다
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_get_expire_product_list")]
    public class TradeProductGetExpireProduct : NetProxy<TradeProductGetExpireProduct.Request, TradeProductGetExpireProduct.Response>
    {

		/// <summary>
		/// Sets serverType_ on each new instance.
		/// </summary>
		public TradeProductGetExpireProduct()
		{
			serverType_ = NServerType.Server_Trade;
		}

        [ProtoContract(Name = @"request_trade_product_get_expire_product_list")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Fixed64, 8 bytes; a zero sequence is left out and read back as 0.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"product_seq", DataFormat = DataFormat.FixedSize)]
			public ulong product_seq = default(ulong);

        }

        [ProtoContract(Name = @"response_trade_product_get_expire_product_list")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
