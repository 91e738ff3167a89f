/*
 * Same fields as GuildRankList: start_rank and isMyRank are sent, and a guild_list of
 * NetGuildInfo, null until assigned, is returned.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildWarRankList : NetProxy<GuildWarRankList.Request, GuildWarRankList.Response> 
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
