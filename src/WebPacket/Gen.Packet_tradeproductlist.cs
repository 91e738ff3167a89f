/*
 * Lists trade products by category, grade, filter type and order within a min/max range. The reply
 * returns a count and a list of NetTradeProductInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 거래소 제품리스트
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_list")]
    public class TradeProductList : NetProxy<TradeProductList.Request, TradeProductList.Response>
    {

		/// <summary>
		/// Sets serverType_ to Server_Trade for each instance.
		/// </summary>
		public TradeProductList()
		{
			serverType_ = NServerType.Server_Trade;
		}

        [ProtoContract(Name = @"request_trade_product_list")]
        public class Request : RequestPacketHeader
        {
			
			/// <summary>
			/// The filter enums travel as varints; any left at its zero member is not written and
			/// reads back as that member.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"itemTradeCategory", DataFormat = DataFormat.TwosComplement)]
			public NItemTradeCategory itemTradeCategory = default(NItemTradeCategory);
			
			[ProtoMember(2, IsRequired = false, Name = @"itemGrade", DataFormat = DataFormat.TwosComplement)]
			public NItemGrade itemGrade = default(NItemGrade);
			
			[ProtoMember(3, IsRequired = false, Name = @"tradeFilterType", DataFormat = DataFormat.TwosComplement)]
			public NTradeFilterType tradeFilterType = default(NTradeFilterType);
			
			[ProtoMember(4, IsRequired = false, Name = @"tradeFilterOrderType", DataFormat = DataFormat.TwosComplement)]
			public NTradeFilterOrderType tradeFilterOrderType = default(NTradeFilterOrderType);
			
			/// <summary>
			/// ZigZag suits bounds that may be negative: -1 becomes 1 and 100 becomes 200 before
			/// varint encoding, so both fit in one or two bytes.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"min", DataFormat = DataFormat.ZigZag)]
			public int min = default(int);
			
			[ProtoMember(6, IsRequired = false, Name = @"max", DataFormat = DataFormat.ZigZag)]
			public int max = default(int);

        }

        [ProtoContract(Name = @"response_trade_product_list")]
        public class Response : ResponsePacketHeader
        {
			
			/// <summary>
			/// count is sent separately from productList, and nothing here ties it to
			/// productList.Count.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"count", DataFormat = DataFormat.TwosComplement)]
			public uint count = default(uint);
			
			/// <summary>
			/// Starts empty, so no matches give an empty list.
			/// </summary>
			[ProtoMember(2, Name = @"productList", DataFormat = DataFormat.Default)]
			public List<NetTradeProductInfo> productList = new List<NetTradeProductInfo>();

        }
        
    }
}
