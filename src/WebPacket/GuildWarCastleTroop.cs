/*
 * The request sends enemy_guild_seq and an NGuildGate, as GuildWarStartGame does; the response
 * returns a NetCastleGateTroop built at construction.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildWarCastleTroop : NetProxy<GuildWarCastleTroop.Request, GuildWarCastleTroop.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong		enemy_guild_seq;
    		public NGuildGate	gate;
		}
		public class Response : ResponsePacketHeader
		{
			public NetCastleGateTroop castleGateTroop = new NetCastleGateTroop();
		}
	}
}
