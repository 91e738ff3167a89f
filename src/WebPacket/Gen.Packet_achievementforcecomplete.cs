/*
 * Sends one achievement id to be marked complete; the reply carries no fields beyond
 * ResponsePacketHeader.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 업적 해금(팀전전.. 대응)
    /// </summary>
	[Serializable, ProtoContract(Name = @"achievement_force_complete")]
    public class AchievementForceComplete : NetProxy<AchievementForceComplete.Request, AchievementForceComplete.Response>
    {

        [ProtoContract(Name = @"request_achievement_force_complete")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// A uint varint: an id under 128 fits in one byte, and 0 is not written at all.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"achievementId", DataFormat = DataFormat.TwosComplement)]
			public uint achievementId = default(uint);

        }

        [ProtoContract(Name = @"response_achievement_force_complete")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
