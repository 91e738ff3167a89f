/*
 * Claims an attendance bonus for one attendance index. The reply gives po_remain_cnt and a list of
 * NetRewardData packages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 출첵보너스
    /// </summary>
	[Serializable, ProtoContract(Name = @"attendence_bonus_check")]
    public class AttendenceBonusCheck : NetProxy<AttendenceBonusCheck.Request, AttendenceBonusCheck.Response>
    {

        [ProtoContract(Name = @"request_attendence_bonus_check")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// A zero index is not written, so index 0 and an unset field look the same to the
			/// receiver.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"attendence_index", DataFormat = DataFormat.TwosComplement)]
			public uint attendence_index = default(uint);

        }

        [ProtoContract(Name = @"response_attendence_bonus_check")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// A byte sent as a varint, so values run 0–255; 128 and above take two bytes.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"po_remain_cnt", DataFormat = DataFormat.TwosComplement)]
			public byte po_remain_cnt = default(byte);
			
			/// <summary>
			/// Starts empty, so a reply with no packages yields an empty list rather than null.
			/// </summary>
			[ProtoMember(2, Name = @"packages", DataFormat = DataFormat.Default)]
			public List<NetRewardData> packages = new List<NetRewardData>();

        }
        
    }
}
