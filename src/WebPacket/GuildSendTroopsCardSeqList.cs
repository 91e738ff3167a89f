/*
 * A header-only request; the response's card_seq_list of ulong values starts as an empty list, not
 * null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildSendTroopsCardSeqList : NetProxy<GuildSendTroopsCardSeqList.Request, GuildSendTroopsCardSeqList.Response> 
	{
		public class Request : RequestPacketHeader { }
        public class Response : ResponsePacketHeader
		{
			public List<ulong> card_seq_list = new List<ulong>();
		}
	}
}
