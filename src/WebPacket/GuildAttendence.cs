/*
 * Pairs a header-only request with a response carrying an int result and three uint counters:
 * guild_exp, contributiveness and rank_point.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildAttendence : NetProxy<GuildAttendence.Request, GuildAttendence.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public int	result;
			public uint guild_exp;
			public uint contributiveness;
			public uint rank_point;
		}
	}
}
