/*
 * Fetches raid data with an empty request; the reply returns a list of NetRaidInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 레이드 정보
    /// </summary>
	[Serializable, ProtoContract(Name = @"raid_info")]
    public class RaidInfo : NetProxy<RaidInfo.Request, RaidInfo.Response>
    {

        [ProtoContract(Name = @"request_raid_info")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_raid_info")]
        public class Response : ResponsePacketHeader
        {
			
			/// <summary>
			/// Each raid is a separate nested message; the list starts empty, so it is not null
			/// when the reply has none.
			/// </summary>
			[ProtoMember(1, Name = @"raidList", DataFormat = DataFormat.Default)]
			public List<NetRaidInfo> raidList = new List<NetRaidInfo>();

        }
        
    }
}
