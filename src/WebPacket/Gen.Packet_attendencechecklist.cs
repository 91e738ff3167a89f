/*
 * Sends several attendance indices at once and gets back a list of NetAttendenceCheckInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 출석 체크 계수
    /// </summary>
	[Serializable, ProtoContract(Name = @"attendence_check_list")]
    public class AttendenceCheckList : NetProxy<AttendenceCheckList.Request, AttendenceCheckList.Response>
    {

        [ProtoContract(Name = @"request_attendence_check_list")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Null until assigned, unlike most lists here. A caller must create the list before
			/// adding indices, and a request received with none leaves it null.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"attendence_index_list", DataFormat = DataFormat.TwosComplement)]
			public List<uint> attendence_index_list = default(List<uint>);

        }

        [ProtoContract(Name = @"response_attendence_check_list")]
        public class Response : ResponsePacketHeader
        {
			
			/// <summary>
			/// Starts empty, so a reply without entries gives an empty list.
			/// </summary>
			[ProtoMember(1, Name = @"check_list", DataFormat = DataFormat.Default)]
			public List<NetAttendenceCheckInfo> check_list = new List<NetAttendenceCheckInfo>();

        }
        
    }
}
