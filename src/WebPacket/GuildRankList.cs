/*
 * The request sends an int start_rank and a bool isMyRank; the response lists NetGuildInfo, the
 * same shape as GuildWarRankList.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildRankList : NetProxy<GuildRankList.Request, GuildRankList.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public int start_rank;
			public bool isMyRank;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildInfo> guild_list;
		}
	}
}
