/*
 * The request names searchUserSeq; the response holds guildSkillSimpleInfoList, created empty, of
 * the NetGuildSkillSimpleInfo type that GuildWarStartGame also returns.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
    [Serializable]
	public class GuildSkillSimpleInfo : NetProxy<GuildSkillSimpleInfo.Request, GuildSkillSimpleInfo.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong searchUserSeq;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildSkillSimpleInfo> guildSkillSimpleInfoList = new List<NetGuildSkillSimpleInfo>();	
		}
	}
}
