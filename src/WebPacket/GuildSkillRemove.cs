/*
 * The request sends one uint skillSeq; the response carries nothing beyond its header.
 */
using System;
using UnityEngine;

namespace WebPacket
{
    [Serializable]
	public class GuildSkillRemove : NetProxy<GuildSkillRemove.Request, GuildSkillRemove.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public uint skillSeq;
		}
		public class Response : ResponsePacketHeader
		{
		}
	}
}
