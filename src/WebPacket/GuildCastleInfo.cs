/*
 * Asks by guild_seq; the response splits the war start and end times into separate hour and minute
 * bytes and adds an NGuildWarState.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildCastleInfo : NetProxy<GuildCastleInfo.Request, GuildCastleInfo.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong guild_seq;
		}
		public class Response : ResponsePacketHeader
		{
			public byte guild_war_start_hour;
			public byte guild_war_start_minute;
    		public byte guild_war_end_hour;
    		public byte guild_war_end_minute;
    		public NGuildWarState state;
    		/// <summary>
    		/// Starts as a new instance rather than null.
    		/// </summary>
    		public NetGuildCastleInfo guild_castle = new NetGuildCastleInfo();
		}
	}
}
