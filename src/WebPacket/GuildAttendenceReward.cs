/*
 * Pairs a header-only request with a response that lists NetRewardData in reward_data_list, which
 * has no initializer and so starts null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildAttendenceReward : NetProxy<GuildAttendenceReward.Request, GuildAttendenceReward.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public List<NetRewardData> reward_data_list;
		}
	}
}
