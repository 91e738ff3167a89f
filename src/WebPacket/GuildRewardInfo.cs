/*
 * A header-only request returns three byte fields named is… and three int fields ending in Index;
 * guildWarRewardIndex has no matching byte field.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildRewardInfo : NetProxy<GuildRewardInfo.Request, GuildRewardInfo.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public byte isGetAttendenceReward;
			public byte isGetContributivenessReward;
			public byte isTaxReward;
			public int ContributivenessRewardIndex;
			public int TaxRewardIndex;
            public int guildWarRewardIndex;
		}
	}
}
