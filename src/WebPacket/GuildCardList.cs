/*
 * Pairs a header-only request with a response holding card_list, a list of NetGuildCardInfo that
 * is null until assigned.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildCardList : NetProxy<GuildCardList.Request, GuildCardList.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildCardInfo>	card_list;
		}
	}
}
