/*
 * A header-only request; the response returns two DateTime values, each DateTime.MinValue until
 * assigned.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildMemberNotify : NetProxy<GuildMemberNotify.Request, GuildMemberNotify.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public DateTime	guild_member_reg_time;
			public DateTime	guild_join_reg_time;
		}
	}
}
