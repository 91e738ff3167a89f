/*
 * Claims the reward of one achievement index. The reply returns a rawData string, the reward
 * packages and a rewardedIndexList.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 업적보상을 받는다..
    /// </summary>
	[Serializable, ProtoContract(Name = @"take_achievement_reward")]
    public class TakeAchievementReward : NetProxy<TakeAchievementReward.Request, TakeAchievementReward.Response>
    {

        [ProtoContract(Name = @"request_take_achievement_reward")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Unlike most scalars here, this member does not set IsRequired = false; that is
			/// already protobuf-net's default, so the encoding is the same.
			/// </summary>
			[ProtoMember(1, Name = @"achievementIndex", DataFormat = DataFormat.TwosComplement)]
			public uint achievementIndex = default(uint);

        }

        [ProtoContract(Name = @"response_take_achievement_reward")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"rawData", DataFormat = DataFormat.Default)]
			public string rawData = default(string);
			
			/// <summary>
			/// Both lists start empty, so a reply without entries gives empty lists rather than
			/// null.
			/// </summary>
			[ProtoMember(2, Name = @"packages", DataFormat = DataFormat.Default)]
			public List<NetRewardData> packages = new List<NetRewardData>();
			
			[ProtoMember(3, Name = @"rewardedIndexList", DataFormat = DataFormat.TwosComplement)]
			public List<uint> rewardedIndexList = new List<uint>();

        }
        
    }
}
