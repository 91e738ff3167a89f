/*
 * A header-only request; the response's guild_list of NetGuildJoinReqInfo starts as an empty list,
 * not null, when Response is constructed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildJoinReqList : NetProxy<GuildJoinReqList.Request, GuildJoinReqList.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildJoinReqInfo> guild_list = new List<NetGuildJoinReqInfo>();
		}
	}
}
