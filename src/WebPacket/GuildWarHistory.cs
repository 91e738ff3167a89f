/*
 * The request sends guild_war_seq and an NGuildGate guild_gate; the response's history_list of
 * NetGuildWarHistory has no initializer, so it starts null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildWarHistory : NetProxy<GuildWarHistory.Request, GuildWarHistory.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong guild_war_seq;
    		public NGuildGate	guild_gate;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildWarHistory>	history_list;
		}
	}
}
