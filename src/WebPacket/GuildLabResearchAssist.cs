/*
 * Extends the GuildLabResearch request with uint spendGold and spendRuby; the response returns
 * userGold and userRuby as uint, plus a NetGuildLabInfo built at construction.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildLabResearchAssist : NetProxy<GuildLabResearchAssist.Request, GuildLabResearchAssist.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public NGuildLaboratory 	labType;
    		public ushort				labLevel;
    		public uint					spendGold;
    		public uint					spendRuby;
		}
		public class Response : ResponsePacketHeader
		{
    		public uint					userGold;
    		public uint					userRuby;
    		public NetGuildLabInfo		labInfo = new NetGuildLabInfo();
		}
	}
}
