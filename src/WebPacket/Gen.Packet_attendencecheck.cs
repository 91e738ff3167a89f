/*
 * Checks in for one attendance index and receives the updated NetAttendenceInfo plus a list of
 * reward packages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 출첵
    /// </summary>
	[Serializable, ProtoContract(Name = @"attendence_check")]
    public class AttendenceCheck : NetProxy<AttendenceCheck.Request, AttendenceCheck.Response>
    {

        [ProtoContract(Name = @"request_attendence_check")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Index 0 is not written, so the receiver cannot tell it from an absent field.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"attendence_index", DataFormat = DataFormat.TwosComplement)]
			public uint attendence_index = default(uint);

        }

        [ProtoContract(Name = @"response_attendence_check")]
        public class Response : ResponsePacketHeader
        {
			
			/// <summary>
			/// Starts as an empty object, so readers need no null check when tag 1 is absent.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"attendenceInfo", DataFormat = DataFormat.Default)]
			public NetAttendenceInfo attendenceInfo = new NetAttendenceInfo();
			
			/// <summary>
			/// Each package is a separate nested message; the list starts empty.
			/// </summary>
			[ProtoMember(2, Name = @"packages", DataFormat = DataFormat.Default)]
			public List<NetRewardData> packages = new List<NetRewardData>();

        }
        
    }
}
