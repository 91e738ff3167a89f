/*
 * The request sends a ulong guild_seq, and the response declares a guild_seq field of the same
 * type.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildJoinReqCancle : NetProxy<GuildJoinReqCancle.Request, GuildJoinReqCancle.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong guild_seq;
		}
		public class Response : ResponsePacketHeader
		{
			public ulong guild_seq;
		}
	}
}
