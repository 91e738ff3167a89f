/*
 * The request sends ulong values in item_sell_list, created empty, where ItemSell sends
 * NetUseMaterial entries; the response returns a UInt32 after_gold.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class ItemListSell : NetProxy<ItemListSell.Request, ItemListSell.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public List<ulong>	item_sell_list = new List<ulong>();
		}
		public class Response : ResponsePacketHeader
		{
			public UInt32	after_gold;
		}
	}
}
