/*
 * Fetches the player's own trade listings with an empty request. The proxy is marked Server_Trade,
 * and the reply returns a list of NetTradeProductInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 내가 등록한 상품 정보..(시간이 지난 아이템도 포함)
    /// </summary>
	[Serializable, ProtoContract(Name = @"trade_product_my_list")]
    public class TradeProductMyList : NetProxy<TradeProductMyList.Request, TradeProductMyList.Response>
    {

		public TradeProductMyList()
		{
			serverType_ = NServerType.Server_Trade;
		}

        [ProtoContract(Name = @"request_trade_product_my_list")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_trade_product_my_list")]
        public class Response : ResponsePacketHeader
        {
			
			/// <summary>
			/// Same element type as the list and search replies' productList, but under tag 1
			/// rather than 2; starts empty.
			/// </summary>
			[ProtoMember(1, Name = @"productList", DataFormat = DataFormat.Default)]
			public List<NetTradeProductInfo> productList = new List<NetTradeProductInfo>();

        }
        
    }
}
