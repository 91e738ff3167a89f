/*
 * The request carries only an NGuildLaboratory labType, the same field GuildLabInfo sends; the
 * response is header-only.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildLabResearchCancel : NetProxy<GuildLabResearchCancel.Request, GuildLabResearchCancel.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public NGuildLaboratory labType;
		}
		public class Response : ResponsePacketHeader
		{
		}
	}
}
