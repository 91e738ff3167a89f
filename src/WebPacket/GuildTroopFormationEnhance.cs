/*
 * The request sends an NFormationType; the response returns formationEnhanceLevel as a byte, range
 * 0 to 255, and afterGold as a ulong.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildTroopFormationEnhance : NetProxy<GuildTroopFormationEnhance.Request, GuildTroopFormationEnhance.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public NFormationType formationType;
		}
		public class Response : ResponsePacketHeader
		{
			public byte formationEnhanceLevel;
    		public ulong afterGold;
		}
	}
}
