/*
 * Neither the achievement list request nor its reply declares any members, leaving only what
 * RequestPacketHeader and ResponsePacketHeader define.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 업적 리스트
    /// </summary>
	[Serializable, ProtoContract(Name = @"achievement_list")]
    public class AchievementList : NetProxy<AchievementList.Request, AchievementList.Response>
    {

        [ProtoContract(Name = @"request_achievement_list")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_achievement_list")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
