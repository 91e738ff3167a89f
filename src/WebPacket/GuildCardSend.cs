/*
 * The request carries card_seq_list, a list of ulong values; the response adds nothing to
 * ResponsePacketHeader.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildCardSend : NetProxy<GuildCardSend.Request, GuildCardSend.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public List<ulong> card_seq_list;
		}
		public class Response : ResponsePacketHeader
		{

		}
	}
}
