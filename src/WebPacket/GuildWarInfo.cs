/*
 * A header-only request returns a NetGuildWarInfo, null until assigned, and an NGuildWarState
 * war_state.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildWarInfo : NetProxy<GuildWarInfo.Request, GuildWarInfo.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public NetGuildWarInfo netGuildWarInfo;
			public NGuildWarState war_state;
		}
	}
}
