/*
 * Collects proceeds for one listing by product sequence. The proxy is marked Server_Trade, and the
 * reply returns getGold and tax.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 내가 등록한 상품 정보를 확인하고 구매자가 돈을 주었다면..(시간이 지난 아이템도 포함)
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_profit")]
    public class TradeProductProfit : NetProxy<TradeProductProfit.Request, TradeProductProfit.Response>
    {

		public TradeProductProfit()
		{
			serverType_ = NServerType.Server_Trade;
		}

        [ProtoContract(Name = @"request_trade_product_profit")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// A fixed64 sequence, matching the product_seq that the register reply returns.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"product_seq", DataFormat = DataFormat.FixedSize)]
			public ulong product_seq = default(ulong);

        }

        [ProtoContract(Name = @"response_trade_product_profit")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// getGold and tax are separate uint varints, and nothing here derives one from the
			/// other.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"getGold", DataFormat = DataFormat.TwosComplement)]
			public uint getGold = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"tax", DataFormat = DataFormat.TwosComplement)]
			public uint tax = default(uint);

        }
        
    }
}
