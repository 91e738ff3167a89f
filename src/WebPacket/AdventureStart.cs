using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WebPacket
{
    [Serializable]
    public class AdventureClear : NetProxy<AdventureClear.Request, AdventureClear.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt16 monster_kill;
            public UInt16 boss_monster_kill;
            /// <summary>
            /// The number of stars earned, from 0 to 3.
            /// </summary>
            public Byte star;	// 0~3
            public List<UInt64> lives_deck = new List<UInt64>();       // 아군 진영 유닛에 대한 cardSeq 리스트
            /// <summary>
            /// Holds the cardSeq values of friendly units that died, the counterpart of lives_deck.
            /// </summary>
            public List<UInt64> death_deck = new List<UInt64>();       // 아군 진영 유닛에 대한 cardSeq 리스트
            public NetGameResult result = new NetGameResult();                      // Client가 Server에 보내는 정보
        }

        public class Response : ResponsePacketHeader
        {
            public List<NetCardInfo> cardInfoList = new List<NetCardInfo>();    // 게임 프로세스 후 deck를 구성하는 모든 카드에 대한 최신의 정보
            public NetGameResultInfo game_result;	// 게임 요약 결과 정보
			/// <summary>
			/// After a normal clear this also carries difficulty information. A Hard clear is
			/// reported as -1.
			/// </summary>
			public Int32 adv_progress;				// 일반 던전 클리어했으면 Difficulty 정보도 나가야돼. 하드에 대한 Clear시에 -1로 나간다
            public Int32 charge_point;
            public NetAttendenceInfo attendence;
            public Int32 epic_monster_charge;       //Epic 몬스터 숫자 
            public Boolean is_card_level_max;  // 재화 소비 카드 최대레벨 여부
        }
    }

    [Serializable]
    public class AdventureStarReward : NetProxy<AdventureStarReward.Request, AdventureStarReward.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt32 chapter_index;
            /// <summary>
            /// The difficulty is serialized as its enum number: 0 Normal, 1 Hard, 2 Very Hard.
            /// </summary>
            public NLevelOfDifficulty difficulty; // 난이도 (0:Normal / 1:Hard / 2:Very Hard)
            public UInt16 star_reward_num;
        }

        public class Response : ResponsePacketHeader
        {
            public List<NetRewardData> packages = new List<NetRewardData>();
        }
    }

    [Serializable]
    public class AdventureRewards : NetProxy<AdventureRewards.Request, AdventureRewards.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
            public String game_key;
            public String select_card_order;
            public String stage_index;
        }
    }

    [Serializable]
    public class AdventureStart : NetProxy<AdventureStart.Request, AdventureStart.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt32 stage_index;
            public Int32 select_troops_no;
			/// <summary>
			/// Set to 1 on the first play and 0 on each consecutive replay.
			/// </summary>
			public Byte consecutivelyPlay;	// 0 이거나 1 연속플레이 시 0, 처음 1
		}

        public class Response : ResponsePacketHeader
        {
            public String game_key;
            public NetDropRewardInfo drop_reward_info;
            public NetDropRewardInfo trap_drop_reward_info;
            public Int32 CrystalCount;
            public UInt32 total_gold;
            public Int32 select_stage_index;
            public Int32 epic_monster_charge;       //Epic 몬스터 숫자 
			public Boolean check;
			public List<Int32> wave_trap_list = new List<Int32>();
            public List<UInt32> rewardCardIndexList = new List<UInt32>();
		}
    }

    [Serializable]
    public class AdventureStoryInfo : NetProxy<AdventureStoryInfo.Request, AdventureStoryInfo.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt32 chapterIdx;
            public NLevelOfDifficulty difficulty; // 난이도 (0:Normal / 1:Hard / 2:Very Hard)
        }

        public class Response : ResponsePacketHeader
        {
            public NetStoryInfo info;
        }
    }

    [Serializable]
    public class AdventureStoryStart : NetProxy<AdventureStoryStart.Request, AdventureStoryStart.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt32 stage_index;
            public Int32 select_troops_no;
			public Byte consecutivelyPlay;  // 0 이거나 1 연속플레이 시 0, 처음 1
        }

        public class Response : ResponsePacketHeader
        {
            public String game_key;
            public NetDropRewardInfo drop_reward_info;
            public Int32 CrystalCount;
            public Int32 select_stage_index;
			
			public Boolean check;
		}
    }

    [Serializable]
    public class AdventureStoryClear : NetProxy<AdventureStoryClear.Request, AdventureStoryClear.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt16 monster_kill;
            public UInt16 boss_monster_kill;
            public Byte star;	// 0~3
            public List<UInt64> lives_deck = new List<UInt64>();       // 아군 진영 유닛에 대한 cardSeq 리스트
            public NetGameResult result = new NetGameResult();                      // Client가 Server에 보내는 정보
        }

        public class Response : ResponsePacketHeader
        {
            public NetGameResultInfo game_result;	// 게임 요약 결과 정보
            public Int32 adv_progress;				// 일반 던전 클리어했으면 Difficulty 정보도 나가야돼. 하드에 대한 Clear시에 -1로 나간다
        }
    }

    [Serializable]
    public class AdventureDungeonStart : NetProxy<AdventureDungeonStart.Request, AdventureDungeonStart.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt32 stage_index;
            public Int32 select_troops_no;
        }

        public class Response : ResponsePacketHeader
        {
            public String game_key;
            public NetDropRewardInfo drop_reward_info;
            public NetDropRewardInfo trap_drop_reward_info;
			public Int32 CrystalCount;
			/// <summary>
			/// A DateTime value that the JSON serializer reads from the response together with
			/// CrystalCount.
			/// </summary>
			public DateTime CrystalLastUpdate;
			public Int32 after_charge_point;
			public DateTime dungeon_open_time;
            public Int32 select_stage_index;
			public Boolean check;
			public List<Int32> wave_trap_list = new List<Int32>();
            public List<UInt32> rewardCardIndexList = new List<UInt32>();
		}
    }

    [Serializable]
    public class AdventureDungeonClear : NetProxy<AdventureDungeonClear.Request, AdventureDungeonClear.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt16 monster_kill;
            public UInt16 boss_monster_kill;
            /// <summary>
            /// The number of waves cleared, sent because a dungeon run reports waves instead of
            /// stars.
            /// </summary>
            public UInt16 clear_wave;
            public List<UInt64> lives_deck = new List<UInt64>();       // 아군 진영 유닛에 대한 cardSeq 리스트
            public List<UInt64> death_deck = new List<UInt64>();       // 아군 진영 유닛에 대한 cardSeq 리스트
            public NetGameResult result = new NetGameResult();                      // Client가 Server에 보내는 정보
        }

        public class Response : ResponsePacketHeader
        {
            public List<NetCardInfo> cardInfoList = new List<NetCardInfo>();	// 게임 프로세스 후 deck를 구성하는 모든 카드에 대한 최신의 정보
            public NetGameResultInfo game_result;	// 게임 요약 결과 정보
        }
    }
}
