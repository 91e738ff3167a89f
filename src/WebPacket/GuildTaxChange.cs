/*
 * The request sends tax_ratio as a byte, so it holds 0 to 255; the response is header-only.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildTaxChange : NetProxy<GuildTaxChange.Request, GuildTaxChange.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public byte tax_ratio;
		}
		public class Response : ResponsePacketHeader
		{
		}
	}
}
