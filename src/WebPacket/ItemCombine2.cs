/*
 * Same response as ItemCombine, but the request adds a uint make_cnt, types itemcombine_index as
 * uint and sends materials as NetUseMaterial entries instead of ulong values.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[System.Serializable]
	public class ItemCombine2 : NetProxy<ItemCombine2.Request, ItemCombine2.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public uint										make_cnt;
			public uint										itemcombine_index;
			public List<NetUseMaterial>						material_item_list = new List<NetUseMaterial>();

		}
		public class Response : ResponsePacketHeader
		{
			public uint										after_gold;
			public string									mat_m_item_seq;
			public string									mat_m_item_count;
			public List<NetRewardData>						packages = new List<NetRewardData>();
		}
	}
}
