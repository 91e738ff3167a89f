/*
 * A header-only request; the response holds guild_list of NetGuildInfo, which starts as an empty
 * list rather than null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildRecommendList : NetProxy<GuildRecommendList.Request, GuildRecommendList.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildInfo>	guild_list = new List<NetGuildInfo>();
		}
	}
}
