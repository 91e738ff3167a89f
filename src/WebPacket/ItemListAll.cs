/*
 * A header-only request; the response's item_inven_list of NetItemInfo starts as an empty list
 * rather than null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class ItemListAll : NetProxy<ItemListAll.Request, ItemListAll.Response> 
	{
		public class Request : RequestPacketHeader {}
		public class Response : ResponsePacketHeader
		{
			public List<NetItemInfo> item_inven_list = new List<NetItemInfo>();
		}
	}
}
