/*
 * The request sends only an NGuildGate; the response lists NetGuildTroopSimpleInfo in cardList,
 * which starts null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildWarMyCastleTroop : NetProxy<GuildWarMyCastleTroop.Request, GuildWarMyCastleTroop.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public NGuildGate gate;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildTroopSimpleInfo>	cardList;
		}
	}
}
