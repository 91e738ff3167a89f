/*
 * Mirrors GuildLabResearch with a uint skillSeq in place of labType: a ushort skillLevel is sent,
 * a ulong guildGold and a pre-built NetGuildSkillInfo come back.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildSkillResearch : NetProxy<GuildSkillResearch.Request, GuildSkillResearch.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public uint 		skillSeq;
    		public ushort		skillLevel;
		}
		public class Response : ResponsePacketHeader
		{
			public ulong				guildGold;
    		public NetGuildSkillInfo	guildSkillInfo = new NetGuildSkillInfo();
		}
	}
}
