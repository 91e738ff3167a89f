/*
 * The request sends NetUseMaterial entries in item_list, created empty; the response returns
 * after_gold typed as an int.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class ItemSell : NetProxy<ItemSell.Request, ItemSell.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public List<NetUseMaterial> item_list = new List<NetUseMaterial>();
		}
		public class Response : ResponsePacketHeader
		{
			public int after_gold;
		}
	}
}
