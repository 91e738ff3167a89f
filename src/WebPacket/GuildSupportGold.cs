/*
 * A header-only request returns a UInt32 after_gold and an update_time DateTime that defaults to
 * DateTime.MinValue.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildSupportGold : NetProxy<GuildSupportGold.Request, GuildSupportGold.Response> 
	{
		public class Request : RequestPacketHeader { }
		public class Response : ResponsePacketHeader
		{
			public UInt32 after_gold;
			public DateTime update_time;
		}
	}
}
