/*
 * The request sends a uint gold amount with a UInt64 to_user_seq; the response returns a UInt64
 * po_gold and a byte send_cnt.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildGoldSend : NetProxy<GuildGoldSend.Request, GuildGoldSend.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public UInt64 to_user_seq;
			public uint gold;
		}
		public class Response : ResponsePacketHeader
		{
			public UInt64 po_gold;
			public byte send_cnt;
		}
	}
}
