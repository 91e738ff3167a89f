/*
 * The request sends a user_seq and a card_seq; the response returns two lists with no initializer,
 * items of NetItemInfo and skills of NetCardSkillInfo.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildCardDetailInfo : NetProxy<GuildCardDetailInfo.Request, GuildCardDetailInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong user_seq;
    		public ulong card_seq;
		}
		public class Response : ResponsePacketHeader
		{
    		public List<NetItemInfo> items;
    		public List<NetCardSkillInfo> skills;
		}
	}
}
