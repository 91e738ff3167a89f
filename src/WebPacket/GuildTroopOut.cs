/*
 * The request sends only card_seq, without the troop_num and troop_slot_pos that GuildTroopIn
 * sends; the response returns guild_troop_list, created empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildTroopOut : NetProxy<GuildTroopOut.Request, GuildTroopOut.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildTroopInfo> guild_troop_list = new List<NetGuildTroopInfo>();	
		}
	}
}
