/*
 * The request sends a card_seq and an item_seq; the response declares no fields.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class ItemEquip : NetProxy<ItemEquip.Request, ItemEquip.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			public ulong item_seq;
		}
		public class Response : ResponsePacketHeader
		{

		}
	}
}
