/*
 * The request sends an NGuildLaboratory labType; the response returns labInfoList of
 * NetGuildLabInfo, initialized to an empty list rather than null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildLabInfo : NetProxy<GuildLabInfo.Request, GuildLabInfo.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public NGuildLaboratory labType;
		}
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildLabInfo> labInfoList = new List<NetGuildLabInfo>();	
		}
	}
}
