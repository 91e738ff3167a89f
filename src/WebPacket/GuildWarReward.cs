/*
 * Request and response both add nothing to their packet headers.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildWarReward : NetProxy<GuildWarReward.Request, GuildWarReward.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
		}
	}
}
