/*
 * The request asks by ulong guild_seq; the response holds one NetCastleFormationInfo, null until
 * assigned.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildTroopFormationInfo : NetProxy<GuildTroopFormationInfo.Request, GuildTroopFormationInfo.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong guild_seq;
		}
		public class Response : ResponsePacketHeader
		{
			public NetCastleFormationInfo formation;
		}
	}
}
