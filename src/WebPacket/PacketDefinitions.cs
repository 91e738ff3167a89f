/*
 * Defines the request and reply shapes for each server call. Every class derives from NetProxy and
 * nests a Request and a Response type. Its own class name becomes the path appended to the server
 * address, and the Request fields plus the session header become the JSON body. The reply JSON
 * fills the Response fields along with ret_code and any achievement data. A caller builds the
 * packet, fills SendPacket, calls Send with handlers, and reads RecvPacket inside the success
 * handler. Requests are serialized with default values ignored, so a field left at zero, false or
 * null is absent from the body.
 */
using System;
using System.Collections.Generic;
using static NConstantsCS;
using WebPacket;

namespace WebPacket
{	
	#region Raid
	
	[Serializable]
	public class RaidDetailInfo : NetProxy<RaidDetailInfo.Request, RaidDetailInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A RaidSeq left at 0 is not sent; the body then holds only the header.
			/// </summary>
			public UInt64  RaidSeq;
		}
		
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Starts as a new instance, which stays in place when the reply has no info key.
			/// </summary>
			public NetRaidDetailInfo info = new NetRaidDetailInfo();
		}
	}
	
	[Serializable]
	public class RaidRank : NetProxy<RaidRank.Request, RaidRank.Response>
	{
		public class Request : RequestPacketHeader
		{
			public UInt64  RaidSeq;
		}
		
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// This list has no initializer, so it is null unless the reply carries raidRankList.
			/// Readers must check for null.
			/// </summary>
			public List<RaidRankingInfo> raidRankList;
		}
	}
	
	[Serializable]
	public class RaidGameStart : NetProxy<RaidGameStart.Request, RaidGameStart.Response>
	{
		public class Request : RequestPacketHeader
		{
			public UInt64  RaidSeq;
			/// <summary>
			/// select_troops_no and isRuby are omitted while they are 0. Only non-zero values reach
			/// the server.
			/// </summary>
			public Int32 select_troops_no = 0;
			public byte isRuby = 0;
			/// <summary>
			/// freeTicket starts as a new instance rather than null.
			/// </summary>
			public NetUseMaterial freeTicket = new NetUseMaterial();
		}
		
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// game_key stays null, and check stays false, when the reply omits them.
			/// </summary>
			public string game_key;
			public byte isUseRuby = 0;
			public bool check = false;
		}
	}
	
	[Serializable]
	public class RaidGameClear : NetProxy<RaidGameClear.Request, RaidGameClear.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A damage of 0 is not sent.
			/// </summary>
			public uint damage;
			public NetGameResult result = new NetGameResult();
		}
		
		public class Response : ResponsePacketHeader
		{
			public UInt64 remaind_hp = 0;
			public uint totalDamage = 0;
			/// <summary>
			/// attackCount is a byte. A reply value above 255 makes deserialization throw, and
			/// NetProxy then runs the fail handler instead of the success handler.
			/// </summary>
			public byte attackCount = 0;
			
			/// <summary>
			/// reward_data_list is null when the reply omits it, while freeTicket keeps its initial
			/// instance.
			/// </summary>
			public List< NetRewardData > reward_data_list;
			public uint po_ruby = 0;
			public NetUseMaterial freeTicket = new NetUseMaterial();
		}
	}
	
	[Serializable]
	public class RaidReward : NetProxy<RaidReward.Request, RaidReward.Response>
	{
		public class Request : RequestPacketHeader
		{
			public UInt64  RaidSeq;
		}
		
		/// <summary>
		/// There are no fields beyond the common header, so only ret_code and achievement are read
		/// from this reply.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			// 리워드조회
		}
	}
	
	#endregion Raid
	#region Event
	
    [Serializable]
	public class NotifyDisplay : NetProxy<NotifyDisplay.Request, NotifyDisplay.Response>
    {
		/// <summary>
		/// An empty request: the body carries only the header fields.
		/// </summary>
		public class Request : RequestPacketHeader
		{
	        
	    }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// display has no initializer and stays null when it is absent, unlike
            /// EventDisplay.display. eventInfoList starts as an empty list.
            /// </summary>
            public NetEventDisplayData display;
			public List<NetEventInfo> eventInfoList = new List<NetEventInfo>();
            public UInt64 post_seq;
            /// <summary>
            /// The DateTime fields are DateTime.MinValue whenever the reply leaves them out.
            /// </summary>
            public DateTime friend_datetime;
            public DateTime relation_req_reg_date;
            public DateTime relation_recv_reg_date;
			public UInt64 raid_seq;
            public bool is_road_trail_reward;
			public bool is_guild_new_mark = false;
        }
    }
	
	[Serializable]
	public class EventDisplay : NetProxy<EventDisplay.Request, EventDisplay.Response>
	{
		public class Request : RequestPacketHeader
	    {
	       
	    }

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Starts as a new instance, so readers get an object even when the reply has no
			/// display key.
			/// </summary>
			public NetEventDisplayData display = new NetEventDisplayData();
			
		}
	}
	
	public class EventStageStart : NetProxy<EventStageStart.Request, EventStageStart.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// A stage_index of 0 is omitted, and so is a select_troops_no of 0.
            /// </summary>
            public uint stage_index;

            public int select_troops_no = 0;
        }

        public class Response : ResponsePacketHeader
        {
            public string game_key;
            /// <summary>
            /// Both drop-info fields and wave_trap_list have no initializer and are null when
            /// absent.
            /// </summary>
            public NetDropRewardInfo drop_reward_info; // 난수보정 비밀 키

            public NetDropRewardInfo trap_drop_reward_info; // 난수보정 비밀 키

            public List<int> wave_trap_list;
        }
    }
    [Serializable]
    public class EventStageClear : NetProxy<EventStageClear.Request,EventStageClear.Response>
    {
		public class Request : RequestPacketHeader
       {
           /// <summary>
           /// lives_deck and death_deck start null and stay out of the body until the caller
           /// assigns lists. An assigned empty list is sent as [].
           /// </summary>
           public List<ulong> lives_deck = null;
           public List<ulong> death_deck = null;

           public NetGameResult result = new NetGameResult();
       }

       public class Response : ResponsePacketHeader
       {
           public NetGameResultInfo game_result;

			/// <summary>
			/// cardInfoList starts empty and stays empty when the reply lacks it. game_result is
			/// null in that case.
			/// </summary>
			public List< NetCardInfo > cardInfoList = new List< NetCardInfo >();
       }
    }
	
	[Serializable]
	public class EventInfoList : NetProxy<EventInfoList.Request, EventInfoList.Response>
	{
		public class Request : RequestPacketHeader
	    {
	    }

	    public class Response : ResponsePacketHeader
	    {
			public List<NetEventInfo> netEventInfoList = new List<NetEventInfo>();
	    }
	}
	
	[Serializable]
	public class EventClear : NetProxy<EventClear.Request, EventClear.Response>
	{
		public class Request : RequestPacketHeader
	    {
			/// <summary>
			/// eventType is left out of the body when it holds the enum's zero value.
			/// </summary>
			public NEventType eventType;
			/// <summary>
			/// eventNum and clearStep are omitted while they are 0.
			/// </summary>
			public Int32 eventNum = 0;
			public Int32 clearStep = 0;
	    }

	    public class Response : ResponsePacketHeader
	    {
			/// <summary>
			/// EventClear, EventThrowDice, EventRoulette and EventCoindozer all reply with one
			/// NetEventInfo that starts as a new instance.
			/// </summary>
			public NetEventInfo netEventInfo = new NetEventInfo();
	    }
	}
	
	[Serializable]
	public class EventThrowDice : NetProxy<EventThrowDice.Request, EventThrowDice.Response>
    {
        public class Request : RequestPacketHeader
       {
       }

       public class Response : ResponsePacketHeader
       {
			public NetEventInfo netEventInfo = new NetEventInfo();
       }
    }

    [Serializable]
    public class EventRoulette : NetProxy<EventRoulette.Request, EventRoulette.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
			public NetEventInfo netEventInfo = new NetEventInfo();
        }
    }
	
	[Serializable]
	public class EventCoindozer : NetProxy<EventCoindozer.Request, EventCoindozer.Response>
    {
        public class Request : RequestPacketHeader
       {
           /// <summary>
           /// All five amounts start at 0, and a zero amount is not sent, so the server sees only
           /// the non-zero ones.
           /// </summary>
           public uint Need_Coin = 0;          // 이벤트 진행에 필요한 코인개수
           public uint Add_Star = 0;           // 증가되는 별 개수

           public uint Box_Reward = 0;         // 획득 보상 (대장장이 보드)
           public uint Ruby_Reward = 0;        // 획득 보상 (루비)
           public uint Goldbar_Reward = 0;     // 획득 보상 (금덩이)
       }

       public class Response : ResponsePacketHeader
       {
			public NetEventInfo netEventInfo = new NetEventInfo();
       }
    }

    [Serializable]
    public class EventCoindozerRoulette : NetProxy<EventCoindozerRoulette.Request, EventCoindozerRoulette.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// RollingReward has no initializer, while netEventInfo starts as a new instance.
            /// </summary>
            public NRollingReward RollingReward;
            public NetEventInfo netEventInfo = new NetEventInfo();
        }
    }
	
	#endregion Event
	
	[Serializable]
	public class RequestSeed : NetProxy<RequestSeed.Request, RequestSeed.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// seed is null when the reply omits it.
			/// </summary>
			public string seed;
		}
	}

    [Serializable]
    public class GameContinue : NetProxy<GameContinue.Request, GameContinue.Response>
    {
        public class Request : RequestPacketHeader
        {
            public NGameMode gameMode;
            /// <summary>
            /// wealthType starts at Gold. If Gold is the enum's zero value, it is omitted, and the
            /// server sees no wealthType key.
            /// </summary>
            public WealthType wealthType = WealthType.Gold;
            public string game_key;                 // 재화소모 진행할 경우(의뢰nc-31) 보상지급을 위해 필요함.
            /// <summary>
            /// A stage_index of 0 is not sent, and game_key is not sent while it is null.
            /// </summary>
            public uint stage_index = 0;
        }

        public class Response : ResponsePacketHeader
        {
            public uint ruby = 0;
            public uint diamond = 0;
        }
    }

    [Serializable]
    public class Visit : NetProxy<Visit.Request, Visit.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// user_seq is a string here, so it is sent as a JSON string, and a null value drops
            /// the key.
            /// </summary>
            public string user_seq;
            public string nickname;
            public TroopType troop_type;
        }

        public class Response : ResponsePacketHeader
        {
            public uint user_exp;
            public uint card_index;
            /// <summary>
            /// CardList, ItemList and friendInfo start non-null and keep those instances when the
            /// reply omits them.
            /// </summary>
            public List< NetCardInfo > CardList = new List< NetCardInfo >();
            public List< NetItemInfo > ItemList = new List< NetItemInfo >();
            public NetFriendInfo friendInfo = new NetFriendInfo();
        }
    }

    [Serializable]
    public class FriendlyMatch : NetProxy<FriendlyMatch.Request, FriendlyMatch.Response>
    {
        public class Request : RequestPacketHeader
        {
            public string user_seq;
            public string nickname;
            public TroopType troop_type;
        }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// fmt starts at FormationType_None and keeps that value when the reply omits it.
            /// fmt_lv and the skill numbers read 0 in that case.
            /// </summary>
            public NFormationType fmt = NFormationType.FormationType_None;
            public byte fmt_lv = 0;
            public uint rivalUserSkill = 0;
            public uint user_special_skill = 0;
            public List< NetCardInfo > CardList = new List< NetCardInfo >();
            public List< NetItemInfo > ItemList = new List< NetItemInfo >();
            public NetFriendInfo friendInfo = new NetFriendInfo();
            public NetCardInfo master_card = new NetCardInfo();
            public List< NetGuildSkillSimpleInfo > rivalGuildSkillInfoList = new List< NetGuildSkillSimpleInfo >();
            public NetSkillMacroData skillmacro_info = new NetSkillMacroData();
        }
    }

    [Serializable]
    public class PushOption : NetProxy<PushOption.Request, PushOption.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// Each code is omitted when it holds the enum's zero value.
            /// </summary>
            public PushRecvCode push;
            public PushRecvCode sms;
        }

        public class Response : ResponsePacketHeader
        {

        }
    }

    [Serializable]
    public class ChatServer : NetProxy<ChatServer.Request, ChatServer.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
            public string ServerIp;
            /// <summary>
            /// Port is UInt16. A reply value outside 0–65535 makes deserialization throw, so
            /// NetProxy sets the error code and runs the fail handler instead of the success
            /// handler.
            /// </summary>
            public UInt16 Port;
        }
    }

    [Serializable]
    public class TutorialList : NetProxy<TutorialList.Request, TutorialList.Response>
    {
        public class Request : RequestPacketHeader
        {

        }

        public class Response : ResponsePacketHeader
        {
            public List< NetTutorialInfo > tutolist = new List< NetTutorialInfo >();
        }
    }

    [Serializable]
    public class TutorialSkip : NetProxy<TutorialSkip.Request, TutorialSkip.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// While the list is null it is not sent. Assign an empty list to send [].
            /// </summary>
            public List<uint> skip_tuto_list;
        }

        public class Response : ResponsePacketHeader
        {
        }
    }

    [Serializable]
    public class GetSaveData : NetProxy<GetSaveData.Request, GetSaveData.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// requestData is dropped from the body while it is null.
            /// </summary>
            public NSaveData requestData;
        }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// saveDataList is null when the reply omits it.
            /// </summary>
            public List< NetSaveData > saveDataList;
        }
    }

    [Serializable]
    public class SetSaveData : NetProxy<SetSaveData.Request, SetSaveData.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// Left null, the list is not sent at all.
            /// </summary>
            public List< NetSaveData > saveDataList;
        }

        public class Response : ResponsePacketHeader
        {
        }
    }

    [Serializable]
    public class ChatServerList : NetProxy<ChatServerList.Request, ChatServerList.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// chatServer is null when absent, as is chatGuildServer in the next packet.
            /// </summary>
            public List< string > chatServer;
        }
    }

	[Serializable]
    public class ChatGuildServerList : NetProxy<ChatGuildServerList.Request, ChatGuildServerList.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
            public List< string > chatGuildServer;
        }
    }
	
	#region RoadTrial
	
	 [Serializable]
    public class RoadTrialInfo : NetProxy<RoadTrialInfo.Request, RoadTrialInfo.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
            public NetRoadTrialInfo roadTrialInfo = new NetRoadTrialInfo();

			/// <summary>
			/// SeasonId 0 and DateTime.MinValue are what remain when the reply omits these fields.
			/// </summary>
			public UInt64 SeasonId = 0;
			public DateTime StartDT;
			public DateTime EndDT;
			public DateTime CalculateEndDT;
        }
    }
	
	 [Serializable]
    public class RoadTrialMatchInfo : NetProxy<RoadTrialMatchInfo.Request, RoadTrialMatchInfo.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// stageIndex and difficulty are UInt16, and zeros are not sent.
            /// </summary>
            public UInt16 stageIndex;
			public UInt16 difficulty;
        }

        public class Response : ResponsePacketHeader
        {
			/// <summary>
			/// Same field set as RoadTrialStageInfo.Response. The lists and master_card start
			/// non-null, and scalars read zero or null when absent.
			/// </summary>
			public uint season_number;
			public UInt64 user_seq;
			public string nick_name;
			public uint user_exp;
			public uint user_skill;
			public uint user_special_skill;
			public UInt16 match_count;
			public NFormationType fmt;
			public byte fmt_lv;
			public NetCardInfo master_card = new NetCardInfo();
			public List< NetCardInfo > pvp_deck = new List< NetCardInfo >();
			public List< NetGuildSkillSimpleInfo > rivalGuildSkillInfoList = new List< NetGuildSkillSimpleInfo >();
        }
    }
	
	 [Serializable]
    public class RoadTrialStartGame : NetProxy<RoadTrialStartGame.Request, RoadTrialStartGame.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// A stageIndex of 0 is omitted from the body.
            /// </summary>
            public UInt16 stageIndex;
        }

        public class Response : ResponsePacketHeader
        {
            public string game_key;
			public bool check;
        }
    }
	
	[Serializable]
    public class RoadTrialClearGame : NetProxy<RoadTrialClearGame.Request, RoadTrialClearGame.Response>
    {
        public class Request : RequestPacketHeader
        {
			/// <summary>
			/// gameResult and both state lists start as new instances. Lists that stay empty are
			/// sent as [].
			/// </summary>
			public NetGameResult gameResult = new NetGameResult();
			public List<NetCardStateInfo> cardStateList = new List<NetCardStateInfo>();
			public List<NetCardStateInfo> matchCardStateList = new List<NetCardStateInfo>();  
        }

        public class Response : ResponsePacketHeader
        {
			public NetRoadTrialInfo roadTrialInfo = new NetRoadTrialInfo();  
        }
    }
	
	[Serializable]
    public class RoadTrialReward : NetProxy<RoadTrialReward.Request, RoadTrialReward.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
			public NetRoadTrialInfo roadTrialInfo = new NetRoadTrialInfo();  
        }
    }
	
	 [Serializable]
    public class RoadTrialInit : NetProxy<RoadTrialInit.Request, RoadTrialInit.Response>
    {
        public class Request : RequestPacketHeader
        {
        }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// userRuby reads 0 when the reply omits it.
            /// </summary>
            public uint userRuby;
			public NetRoadTrialInfo roadTrialInfo = new NetRoadTrialInfo();  
        }
    }
	
	 [Serializable]
    public class RoadTrialSkip : NetProxy<RoadTrialSkip.Request, RoadTrialSkip.Response>
    {
        public class Request : RequestPacketHeader
        {
			/// <summary>
			/// A skipStageIndex of 0 is not sent.
			/// </summary>
			public UInt16 skipStageIndex;
        }

        public class Response : ResponsePacketHeader
        {
			public uint userRuby;
			public NetRoadTrialInfo roadTrialInfo = new NetRoadTrialInfo();  
        }
    }
	
	 [Serializable]
    public class RoadTrialStageInfo : NetProxy<RoadTrialStageInfo.Request, RoadTrialStageInfo.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt16 stageIndex;
        }

        public class Response : ResponsePacketHeader
        {
			public uint season_number;
			public UInt64 user_seq;
			public string nick_name;
			public uint user_exp;
			public uint user_skill;
			public uint user_special_skill;
			public UInt16 match_count;
			public NFormationType fmt;
			public byte fmt_lv;
			public NetCardInfo master_card = new NetCardInfo();
			public List< NetCardInfo > pvp_deck = new List< NetCardInfo >();
			public List< NetGuildSkillSimpleInfo > rivalGuildSkillInfoList = new List< NetGuildSkillSimpleInfo >();
        }
    }
	
	[Serializable]
    public class UserSkillLearn : NetProxy<UserSkillLearn.Request, UserSkillLearn.Response>
    {
        public class Request : RequestPacketHeader
        {
			/// <summary>
			/// Each flag is sent only when it is true.
			/// </summary>
			public bool isTrophy;  
			public bool isSpecial;   
        }

        public class Response : ResponsePacketHeader
        {
			public uint after_trophy;
        }
    }
	#endregion RoadTrial
	
    #region 배틀체크(hack)

    [Serializable]
    public class BattleCheck : NetProxy<BattleCheck.Request, BattleCheck.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// check_resource is omitted while it is null.
            /// </summary>
            public List< string > check_resource;
        }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// isHack_user is a uint, not a bool, and reads 0 when the reply omits it.
            /// </summary>
            public uint isHack_user;
        }
    }

    #endregion hack

    #region 배틀체크(hack)

    [Serializable]
    public class HackingUser : NetProxy<HackingUser.Request, HackingUser.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// A null description drops the key, leaving only the header in the body.
            /// </summary>
            public string HackingDescription;
        }

        public class Response : ResponsePacketHeader
        {
        }
    }
    #endregion hack
	
	 #region 인벤박스 확장
	 [Serializable]
    public class InvenBoxExtend : NetProxy<InvenBoxExtend.Request, InvenBoxExtend.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// An ItemSeq of 0 is omitted, and so is an itemType holding the enum's zero value.
            /// </summary>
            public UInt64 ItemSeq;
			public NItemType itemType;
        }

        public class Response : ResponsePacketHeader
        {
			/// <summary>
			/// Both maximums read 0 when the reply leaves them out.
			/// </summary>
			public uint item_inven_max_count;   
			public uint card_inven_max_count; 
        }
    }
	#endregion 인벤박스 확장
	
	 #region 계정경험치 사용
	 [Serializable]
    public class ItemAccountExpUse : NetProxy<ItemAccountExpUse.Request, ItemAccountExpUse.Response>
    {
        public class Request : RequestPacketHeader
        {
            /// <summary>
            /// Same request fields as InvenBoxExtend, sent to a different path because the class
            /// name differs.
            /// </summary>
            public UInt64 ItemSeq;
			public NItemType itemType;
        }

        public class Response : ResponsePacketHeader
        {
			public UInt64 userExp;
        }
    }
	#endregion 계정경험치 사용
	
	#region 컬렉션
	[Serializable]
    public class CollectionInfo : NetProxy<CollectionInfo.Request, CollectionInfo.Response>
    {
        public class Request : RequestPacketHeader
        {

        }

        public class Response : ResponsePacketHeader
        {
			/// <summary>
			/// collectionSeqList is null when absent.
			/// </summary>
			public List< uint > collectionSeqList;
        }
    }
	
	[Serializable]
    public class CollectionClear : NetProxy<CollectionClear.Request, CollectionClear.Response>
    {
        public class Request : RequestPacketHeader
        {
			public NCollect collectType;
			/// <summary>
			/// A collectionSeq of 0 is omitted. troopNum starts at TroopsNo_None and is omitted
			/// only if that member is the enum's zero value.
			/// </summary>
			public uint  collectionSeq = 0;
			public NTroopsNo troopNum = NTroopsNo.TroopsNo_None;
        }

        public class Response : ResponsePacketHeader
        {
			
        }
    }
	#endregion 컬렉션
	
	#region 쿠폰
	
	[Serializable]
	public class CouponReward : NetProxy<CouponReward.Request, CouponReward.Response>
	{
		public class Request : RequestPacketHeader
		{
			public string coupon;
			/// <summary>
			/// platform_code is omitted at the enum's zero value, and coupon and platform_id are
			/// omitted while null.
			/// </summary>
			public Coupon_platformCode platform_code;
			public string platform_id;
		}

		public class Response : ResponsePacketHeader
		{
			public string OutputString;
		}
	}
	#endregion 쿠폰
	
	#region 골드 교환
	[Serializable]
	public class ExchangeGold : NetProxy<ExchangeGold.Request, ExchangeGold.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A spendRubyNum of 0 is not sent.
			/// </summary>
			public uint  spendRubyNum  = 0;
		}
		
		public class Response : ResponsePacketHeader
		{
			public uint userRuby;
			public uint userGold;
		}
	}

	#endregion 골드 교환
	
	#region 진형박스 사용
	[Serializable]
	public class ItemFormationBox : NetProxy<ItemFormationBox.Request, ItemFormationBox.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// An ItemSeq of 0 is not sent, and the same holds for BuffItemUse.
			/// </summary>
			public UInt64 ItemSeq;
		}
		
		public class Response : ResponsePacketHeader
		{
			public NFormationLevel formationLevel;
		}
	}

	#endregion 진형박스 사용
	
	#region 버프 아이템 사용(레이드, 이벤트)
	[Serializable]
	public class BuffItemUse : NetProxy<BuffItemUse.Request, BuffItemUse.Response>  
	{
		public class Request : RequestPacketHeader
		{
			public UInt64 ItemSeq;
		}
		
		public class Response : ResponsePacketHeader
		{
			public NetBuffInfo buffInfo = new NetBuffInfo();
		}
	}

	#endregion 버프 아이템 사용(레이드, 이벤트)
	
	#region 에코 테스트용
	[Serializable]
	public class Echo : NetProxy<Echo.Request, Echo.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A req of 0 is not sent, so the body then holds only the header. res reads 0 when the
			/// reply omits it.
			/// </summary>
			public UInt64 req;
		}
		
		public class Response : ResponsePacketHeader
		{
			public UInt64 res;
		}
	}

	#endregion 에코 테스트용

	#region 길드 창고 조회/갱신
	[Serializable]
	public class GuildInven : NetProxy<GuildInven.Request, GuildInven.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A guild_seq of 0 is omitted.
			/// </summary>
			public UInt64 guild_seq;
		}
		
		public class Response : ResponsePacketHeader
		{
			public List< NetItemInfo > item_list;
		}
	}

	#endregion 길드 창고 조회/갱신
	
	#region 길드 창고 추가

	[Serializable]
	public class GuildItemAdd : NetProxy<GuildItemAdd.Request, GuildItemAdd.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// add_item_list stays out of the body while it is null.
			/// </summary>
			public List<NetUseMaterial> add_item_list;
		}
		
		public class Response : ResponsePacketHeader
		{
			public uint po_gold;
			public List< NetItemInfo > guild_item_list;
		}
	}

	#endregion 길드 창고 추가
	
	#region 길드 창고 출고
	[Serializable]
	public class GuildItemOut : NetProxy<GuildItemOut.Request, GuildItemOut.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A toUserSeq of 0 is omitted, and out_item_list is omitted while it is null.
			/// </summary>
			public ulong toUserSeq = 0;
			public List<NetUseMaterial> out_item_list;
		}
		
		public class Response : ResponsePacketHeader
		{
			public List< NetItemInfo > guild_item_list;
            /// <summary>
            /// Both counters read 0 when the reply leaves them out.
            /// </summary>
            public ulong po_guild_gold = 0;
            public byte po_item_recv_cnt = 0;
		}
	}

	#endregion 길드 창고 출고

    #region ServerInfo

    [Serializable]
    public class ServerInfo : NetProxy<ServerInfo.Request, ServerInfo.Response>
    {
        public class Request : RequestPacketHeader
        {
            public string bundle_id;
            /// <summary>
            /// market_type is a byte and is not sent when it is 0. version is dropped while it is
            /// null.
            /// </summary>
            public byte market_type;
			public string version; // 스팀버전을 구분하기 위함
        }

        public class Response : ResponsePacketHeader
        {
            public uint Code;
            public string Url;
            public string Msg;
            public string ext;

            public byte serverType;
            public string serverTypeName;
			/// <summary>
			/// noticeUrlList starts empty and stays empty when the reply omits it.
			/// </summary>
			public List<NetUrlInfo> noticeUrlList = new List<NetUrlInfo>();  // 서버점검 팝업 메세지 종류가 SD와 HD쪽이 다르다.
        }
    }
    #endregion ServerInfo
}
