/*
 * Request fields match GuildJoinPublic: a ulong guild_seq and a uint battle_point, answered by a
 * header-only response.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildJoinReq : NetProxy<GuildJoinReq.Request, GuildJoinReq.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong	guild_seq;
			public uint		battle_point;
		}
		public class Response : ResponsePacketHeader
		{
		}
	}
}
