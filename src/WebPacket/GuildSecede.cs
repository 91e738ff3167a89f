/*
 * Both request and response carry nothing beyond their packet headers.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildSecede : NetProxy<GuildSecede.Request, GuildSecede.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
		}
	}
}
