/*
 * The request carries a castle_gate byte and ulong values in matCardSeqList, which starts as an
 * empty list; the response returns po_guild_exp, po_gate_exp and po_gate_max_hp as uint.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildCastleEngineerSend : NetProxy<GuildCastleEngineerSend.Request, GuildCastleEngineerSend.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public byte castle_gate;
 			public List<ulong> matCardSeqList = new List<ulong>();
		}
		public class Response : ResponsePacketHeader
		{
			public uint po_guild_exp;
 			public uint po_gate_exp;
			public uint po_gate_max_hp;
		}
	}
}
