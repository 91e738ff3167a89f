/*
 * A header-only request; the response returns myRank as one NetGuildWarRankInfo and rank_list as a
 * list of them, both null until assigned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace WebPacket
{
    [Serializable]
	public class GuildWarContributivenessRank : NetProxy<GuildWarContributivenessRank.Request, GuildWarContributivenessRank.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public NetGuildWarRankInfo myRank;
			public List<NetGuildWarRankInfo> rank_list;
		}
	}
}
