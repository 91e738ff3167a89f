/*
 * The request sends guild_seq typed as a string; the response holds user_list of
 * NetGuildJoinReqRecvInfo, null until assigned.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildJoinReqRecvList : NetProxy<GuildJoinReqRecvList.Request, GuildJoinReqRecvList.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public string guild_seq;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildJoinReqRecvInfo> user_list;
		}
	}
}
