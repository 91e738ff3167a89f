/*
 * The request sends base_item_seq and material_item_seq, a ulong list that starts null; the
 * response returns enchance_point, after_gold and after_ruby as int.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class ItemEnhancePoint : NetProxy<ItemEnhancePoint.Request, ItemEnhancePoint.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong base_item_seq;
			public List<ulong> material_item_seq;
		}
		public class Response : ResponsePacketHeader
		{
			public int enchance_point;
			public int after_gold;
			public int after_ruby;
		}
	}
}
