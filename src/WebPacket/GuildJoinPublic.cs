/*
 * Sends a ulong guild_seq and a uint battle_point with a header-only response; GuildJoinReq
 * declares the same request fields.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildJoinPublic : NetProxy<GuildJoinPublic.Request, GuildJoinPublic.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong guild_seq;
			public uint battle_point;
		}
		public class Response : ResponsePacketHeader
		{
		}
	}
}
