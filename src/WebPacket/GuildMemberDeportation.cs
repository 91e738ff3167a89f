/*
 * The request carries one ulong, deportation_user_seq; the response declares no fields beyond
 * ResponsePacketHeader.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildMemberDeportation : NetProxy<GuildMemberDeportation.Request, GuildMemberDeportation.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong deportation_user_seq;
		}
		public class Response : ResponsePacketHeader
		{
		}
	}
}
