/*
 * Asks to update one achievement, given by a detail type and a difficulty level; the reply has no
 * fields of its own.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 특정 업적을 갱신한다..
    /// </summary>
	[Serializable, ProtoContract(Name = @"achievement_update")]
    public class AchievementUpdate : NetProxy<AchievementUpdate.Request, AchievementUpdate.Response>
    {

        [ProtoContract(Name = @"request_achievement_update")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
			public NAchieveDetailType type = default(NAchieveDetailType);
			
			/// <summary>
			/// Both enums travel as varints of their integer values; a member equal to zero is left
			/// out and read back as the default.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"diff", DataFormat = DataFormat.TwosComplement)]
			public NLevelOfDifficulty diff = default(NLevelOfDifficulty);

        }

        [ProtoContract(Name = @"response_achievement_update")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
