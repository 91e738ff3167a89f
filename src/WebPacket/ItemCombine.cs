/*
 * The request sends an int itemcombine_index and material_item_seqs as ulong values; the response
 * returns after_gold, two strings mat_m_item_seq and mat_m_item_count, and packages of
 * NetRewardData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class ItemCombine : NetProxy<ItemCombine.Request, ItemCombine.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public int itemcombine_index;
			public List<ulong> material_item_seqs = new List<ulong>();
		}
		public class Response : ResponsePacketHeader
		{
			public UInt32 after_gold;
			public string mat_m_item_seq;
			public string mat_m_item_count;
			public List<NetRewardData> packages = new List<NetRewardData>();
		}
	}
}
