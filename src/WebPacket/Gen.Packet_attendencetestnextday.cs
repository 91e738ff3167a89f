/*
 * Asks for one attendance index to move to the next day and returns the resulting
 * NetAttendenceInfo.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 내일로 보내버린다
    /// </summary>
	[Serializable, ProtoContract(Name = @"attendence_test_next_day")]
    public class AttendenceTestNextDay : NetProxy<AttendenceTestNextDay.Request, AttendenceTestNextDay.Response>
    {

        [ProtoContract(Name = @"request_attendence_test_next_day")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Same tag and encoding as the index in the attendance check request: tag 1, uint
			/// varint.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"attendence_index", DataFormat = DataFormat.TwosComplement)]
			public uint attendence_index = default(uint);

        }

        [ProtoContract(Name = @"response_attendence_test_next_day")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Starts as an empty object, so a missing tag 1 leaves it non-null.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"attendInfo", DataFormat = DataFormat.Default)]
			public NetAttendenceInfo attendInfo = new NetAttendenceInfo();

        }
        
    }
}
