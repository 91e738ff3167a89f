/*
 * The request pairs an NGuildGate with troops_fmt as a plain byte; the response declares no fields
 * of its own.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildTroopsFormationChange : NetProxy<GuildTroopsFormationChange.Request, GuildTroopsFormationChange.Response> 
	{
		public class Request : RequestPacketHeader
		{
    		public NGuildGate gate;
    		public byte troops_fmt;
		}
		public class Response : ResponsePacketHeader
		{

		}
	}
}
