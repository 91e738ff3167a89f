/*
 * Fetches attendance records. The request has no fields, and the reply returns a list of
 * NetAttendenceInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 출석리스트
    /// </summary>
	[Serializable, ProtoContract(Name = @"attendence_update")]
    public class AttendenceUpdate : NetProxy<AttendenceUpdate.Request, AttendenceUpdate.Response>
    {

        [ProtoContract(Name = @"request_attendence_update")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_attendence_update")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Each entry is a separate length-prefixed nested message; the list starts empty, so
			/// an empty reply still gives an empty list.
			/// </summary>
			[ProtoMember(1, Name = @"attendInfoList", DataFormat = DataFormat.Default)]
			public List<NetAttendenceInfo> attendInfoList = new List<NetAttendenceInfo>();

        }
        
    }
}
