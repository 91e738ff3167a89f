/*
 * The request sends card_seq with an NTroopsNo troop_num and a byte troop_slot_pos; the response's
 * guild_troop_list, created empty, matches the one GuildTroopOut returns.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildTroopIn : NetProxy<GuildTroopIn.Request, GuildTroopIn.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong 		card_seq;
    		public NTroopsNo 	troop_num;
    		public byte 		troop_slot_pos;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildTroopInfo> guild_troop_list = new List<NetGuildTroopInfo>();	
		}
	}
}
