/*
 * The request sends a guild_name string; the response returns one NetGuildInfo, null until
 * assigned.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildSearch : NetProxy<GuildSearch.Request, GuildSearch.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public string guild_name;
		}
		public class Response : ResponsePacketHeader
		{
			public NetGuildInfo guild_info;
		}
	}
}
