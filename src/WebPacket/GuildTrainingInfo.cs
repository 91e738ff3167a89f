/*
 * A header-only request; the response returns trainingInfoList of NetGuildTrainingInfo, which
 * begins as an empty list rather than null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildTrainingInfo : NetProxy<GuildTrainingInfo.Request, GuildTrainingInfo.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public List<NetGuildTrainingInfo> trainingInfoList = new List<NetGuildTrainingInfo>();	
		}
	}
}
