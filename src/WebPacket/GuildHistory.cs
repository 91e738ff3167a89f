/*
 * The request passes a ulong idx; the response's guild_history_list of NetGuildHistory starts as
 * an empty list rather than null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildHistory : NetProxy<GuildHistory.Request, GuildHistory.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong idx;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildHistory>	guild_history_list = new List<NetGuildHistory>();
		}
	}
}
