/*
 * The request names one card by cardSeq plus a byte sendType, so 0 to 255; the response returns a
 * DateTime, a uint cardExp and a uint userFlag.
 */
using System;
using UnityEngine;

namespace WebPacket
{
	[Serializable]
	public class GuildCardSendTraining : NetProxy<GuildCardSendTraining.Request, GuildCardSendTraining.Response> 
	{
		public class Request : RequestPacketHeader
		{
			public ulong cardSeq;
    		public byte	 sendType;
		}
		public class Response : ResponsePacketHeader
		{
			public DateTime trainingEnterDate;
    		public uint		cardExp;
    		public uint 	    userFlag;
		}
	}
}
