/*
 * Searches trade products for one item index with a filter type, an order and a min/max range. The
 * proxy is marked Server_Trade, and the reply has the same layout as the product list reply.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 거래소 제품리스트
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_search")]
    public class TradeProductSearch : NetProxy<TradeProductSearch.Request, TradeProductSearch.Response>
    {

		public TradeProductSearch()
		{
			serverType_ = NServerType.Server_Trade;
		}
        [ProtoContract(Name = @"request_trade_product_search")]
        public class Request : RequestPacketHeader
        {
			
			/// <summary>
			/// Unlike the list request, the search starts with an item index and has no category or
			/// grade, so min and max sit at tags 4 and 5 instead of 5 and 6.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"ItemIndex", DataFormat = DataFormat.TwosComplement)]
			public uint ItemIndex = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"TradeFilterType", DataFormat = DataFormat.TwosComplement)]
			public NTradeFilterType TradeFilterType = default(NTradeFilterType);
			
			[ProtoMember(3, IsRequired = false, Name = @"tradeFilterOrderType", DataFormat = DataFormat.TwosComplement)]
			public NTradeFilterOrderType tradeFilterOrderType = default(NTradeFilterOrderType);
			
			/// <summary>
			/// ZigZag-encoded: -5 becomes 9 and 5 becomes 10.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"min", DataFormat = DataFormat.ZigZag)]
			public int min = default(int);
			
			[ProtoMember(5, IsRequired = false, Name = @"max", DataFormat = DataFormat.ZigZag)]
			public int max = default(int);

        }

        [ProtoContract(Name = @"response_trade_product_search")]
        public class Response : ResponsePacketHeader
        {
			
			/// <summary>
			/// A uint varint count; the product list follows as repeated nested messages under tag
			/// 2.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"count", DataFormat = DataFormat.TwosComplement)]
			public uint count = default(uint);
			
			[ProtoMember(2, Name = @"productList", DataFormat = DataFormat.Default)]
			public List<NetTradeProductInfo> productList = new List<NetTradeProductInfo>();

        }
        
    }
}
