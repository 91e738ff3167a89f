/*
 * Cancels a trade listing by product sequence. The proxy's constructor marks it with the
 * Server_Trade server type, and the reply has no fields.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 거래소 상품 취소
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_cancle")]
    public class TradeProductCancle : NetProxy<TradeProductCancle.Request, TradeProductCancle.Response>
    {

		/// <summary>
		/// Runs for each new instance, so every instance carries Server_Trade in serverType_ from
		/// creation.
		/// </summary>
		public TradeProductCancle()
		{
			serverType_ = NServerType.Server_Trade;
		}

        [ProtoContract(Name = @"request_trade_product_cancle")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"product_seq", DataFormat = DataFormat.FixedSize)]
			public ulong product_seq = default(ulong);

        }

        [ProtoContract(Name = @"response_trade_product_cancle")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
