/*
 * Sends an NGuildLaboratory labType with a ushort labLevel, 0 to 65535; the response returns a
 * ulong guildGold and a NetGuildLabInfo built at construction.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildLabResearch : NetProxy<GuildLabResearch.Request, GuildLabResearch.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public NGuildLaboratory 	labType;
    		public ushort				labLevel;
		}
		public class Response : ResponsePacketHeader
		{
			public ulong				guildGold;
    		public NetGuildLabInfo		labInfo = new NetGuildLabInfo();
		}
	}
}
