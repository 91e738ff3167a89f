/*
 * The request sends a uint skillSeq; the response returns guildSkillInfoList of NetGuildSkillInfo,
 * created empty when Response is constructed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
    [Serializable]
	public class GuildSkillInfo : NetProxy<GuildSkillInfo.Request, GuildSkillInfo.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public uint skillSeq;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildSkillInfo> guildSkillInfoList = new List<NetGuildSkillInfo>();	
		}
	}
}
