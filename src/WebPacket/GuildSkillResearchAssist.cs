/*
 * Sends skillSeq, a ushort skillLevel and uint spendRuby and spendGold; the response returns
 * afterGold and afterRuby as uint with a NetGuildSkillInfo built at construction.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildSkillResearchAssist : NetProxy<GuildSkillResearchAssist.Request, GuildSkillResearchAssist.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public uint					skillSeq;
    		public ushort				skillLevel;
    		public uint					spendRuby;
    		public uint					spendGold;
		}
		public class Response : ResponsePacketHeader
		{
			public uint					afterGold;
    		public uint					afterRuby;
    		public NetGuildSkillInfo	guildSkillInfo = new NetGuildSkillInfo();
		}
	}
}
