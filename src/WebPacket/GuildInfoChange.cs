/*
 * The request carries two strings, guild_intro and guild_notice; the response adds nothing beyond
 * its header.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildInfoChange : NetProxy<GuildInfoChange.Request, GuildInfoChange.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public string guild_intro;
			public string guild_notice;
		}
		public class Response : ResponsePacketHeader
		{
		}
	}
}
