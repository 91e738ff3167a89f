/*
 * A header-only request; the response carries po_guild_gold as a ulong, the same field
 * GuildWarMatching returns.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildWarMatchingCancle : NetProxy<GuildWarMatchingCancle.Request, GuildWarMatchingCancle.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public ulong po_guild_gold;
		}
	}
}
