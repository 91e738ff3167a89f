/*
 * The request sends enemy_guild_seq and an NGuildGate; the response returns a game_key string, a
 * uint po_seal, a bool check and an enemyGuildSkillInfoList created empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildWarStartGame : NetProxy<GuildWarStartGame.Request, GuildWarStartGame.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong		enemy_guild_seq;
            public NGuildGate	gate;
		}
		public class Response : ResponsePacketHeader
		{
			public string game_key;
			public uint po_seal;
			public bool check;
			public List<NetGuildSkillSimpleInfo> enemyGuildSkillInfoList = new List<NetGuildSkillSimpleInfo>();
		}
	}
}
