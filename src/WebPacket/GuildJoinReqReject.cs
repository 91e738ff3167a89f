/*
 * The request names reject_user_seq as a ulong; the response declares no fields of its own.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildJoinReqReject : NetProxy<GuildJoinReqReject.Request, GuildJoinReqReject.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong reject_user_seq;
		}
		public class Response : ResponsePacketHeader
		{
		
		}
	}
}
