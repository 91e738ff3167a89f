/*
 * The request reports a long damage, a game_key and a NetGameResult; the response returns four
 * long gate hp values, an NGuildWarState and uint counters.
 */
using UnityEngine;
using System;

namespace WebPacket
{
    [Serializable]
	public class GuildWarClearGame : NetProxy<GuildWarClearGame.Request, GuildWarClearGame.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public long damage;
            /// <summary>
            /// game_key starts as string.Empty rather than null.
            /// </summary>
            public string		game_key = string.Empty;
    		public NetGameResult	result = new NetGameResult();
		}
		public class Response : ResponsePacketHeader
		{    		
			public long			gate1hp;
    		public long			gate2hp;
    		public long			gate3hp;
    		public long			gate4hp;
    		public NGuildWarState state;
    		public uint 		get_guild_war_contributiveness;
    		public uint 		total_guild_war_contributiveness;
			public uint 		get_gold;
			public uint 		po_gold;
		}
	}
}
