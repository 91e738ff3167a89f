/*
 * Shares its shape with GuildAttendenceReward and GuildTaxReward: a header-only request, and a
 * response whose reward_data_list of NetRewardData is null by default.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class GuildContributivenessReward : NetProxy<GuildContributivenessReward.Request, GuildContributivenessReward.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public List<NetRewardData> reward_data_list;
		}
	}
}
