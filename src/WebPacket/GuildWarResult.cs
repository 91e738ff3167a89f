/*
 * A header-only request; the response has rank_list of NetGuildWarRankInfo, null by default, and a
 * NetGuildWarResult built at construction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildWarResult : NetProxy<GuildWarResult.Request, GuildWarResult.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildWarRankInfo>	rank_list;
			public NetGuildWarResult result = new NetGuildWarResult();
		}
	}
}
