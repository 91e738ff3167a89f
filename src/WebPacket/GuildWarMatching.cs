/*
 * The request sends a ban_country of type NCountry; the response returns po_guild_gold,
 * matchGuildSeq and four DateTime fields, each DateTime.MinValue until assigned.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildWarMatching : NetProxy<GuildWarMatching.Request, GuildWarMatching.Response> 
	{
		public class Request : RequestPacketHeader
		{
            public NCountry		ban_country;
		}
		public class Response : ResponsePacketHeader
		{
			public ulong		po_guild_gold;
    		public ulong		matchGuildSeq;
    		public DateTime		matching_reg_time;
    		public DateTime		ready_time;
    		public DateTime		war_time;
    		public DateTime		rest_time;
		}
	}
}
