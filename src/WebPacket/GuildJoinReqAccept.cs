/*
 * The request names approve_user_seq; the response returns last_login_dt, which is
 * DateTime.MinValue until assigned.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildJoinReqAccept : NetProxy<GuildJoinReqAccept.Request, GuildJoinReqAccept.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong approve_user_seq;
		}
		public class Response : ResponsePacketHeader
		{
            public DateTime last_login_dt;
		}
	}
}
