/*
 * Declares the request and response payloads for the game's web API calls: item equipment and
 * devil contracts, mail, PvP, runes, the shop, inventory, birthdays, value sync, the death temple
 * mode, tutorials, user accounts and quests. Most outer classes pass their own nested Request and
 * Response types to NetProxy as generic arguments. Every Request derives from RequestPacketHeader
 * and every Response from ResponsePacketHeader. No type here has methods; each is a set of public
 * fields. Some calls are tied to others by fields with matching names and types, such as a
 * game_key string returned at game start and sent again in later quest requests.
 */
using System;
using System.Collections.Generic;

namespace WebPacket
{
	[Serializable]
	public class ItemUnEquip : NetProxy<WebPacket.ItemUnEquip.Request, WebPacket.ItemUnEquip.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			public ulong item_seq;
			/// <summary>
			/// A byte, so slot values run from 0 to 255.
			/// </summary>
			public byte item_slot;
			/// <summary>
			/// Starts as an empty list on construction, so a caller can add materials without a
			/// null check, or leave the list empty when none are used.
			/// </summary>
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Unsigned 32-bit balances, so they cannot go below zero and top out at 4,294,967,295.
			/// </summary>
			public uint gold;
			public uint ruby;
			public uint diamond;
		}
	}

	[Serializable]
	public class ItemDevilContract : NetProxy<WebPacket.ItemDevilContract.Request, WebPacket.ItemDevilContract.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			public ulong item_seq;

		}

		public class Response : ResponsePacketHeader
		{
			public uint after_gold;
			public uint after_ruby;
			/// <summary>
			/// card_skill has no initializer, so it is null on a freshly built Response until a
			/// value is assigned.
			/// </summary>
			public NetCardSkillInfo card_skill;
		}
	}

	[Serializable]
	public class DevilContractCancle : NetProxy<WebPacket.DevilContractCancle.Request, WebPacket.DevilContractCancle.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			/// <summary>
			/// Starts empty like ItemUnEquip's use_material. This request names only a card, with
			/// no item sequence.
			/// </summary>
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();

		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Spelled with a capital R, unlike after_ruby in ItemDevilContract. Code that reads it
			/// must use the name exactly as written.
			/// </summary>
			public uint after_Ruby;
			/// <summary>
			/// Constructed up front, so devil_item_info is never null on a new Response.
			/// </summary>
			public NetItemInfo devil_item_info = new NetItemInfo();
		}
	}

	[Serializable]
	public class ItemDevilEnhance : NetProxy<WebPacket.ItemDevilEnhance.Request, WebPacket.ItemDevilEnhance.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong base_item_seq;
			public ulong material_item_seq;
		}

		public class Response : ResponsePacketHeader
		{
			public uint after_gold;
			public uint after_ruby;
			/// <summary>
			/// Unsigned like the two balances returned with it.
			/// </summary>
			public uint item_enhance_point;
		}
	}

	[Serializable]
	public class GetPostList : NetProxy<WebPacket.GetPostList.Request, WebPacket.GetPostList.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A 64-bit post sequence sent with the list request. Both this Response and
			/// PostNotify's Response carry a haveNewPost flag of the same type.
			/// </summary>
			public ulong lastPostSeq;
		}

		public class Response : ResponsePacketHeader
		{
			public bool haveNewPost;
			public List<NetPostInfo> postList = new List<NetPostInfo>();
		}
	}

	[Serializable]
	public class PostNotify : NetProxy<WebPacket.PostNotify.Request, WebPacket.PostNotify.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public bool haveNewPost;
		}
	}

	[Serializable]
	public class PostTake : NetProxy<WebPacket.PostTake.Request, WebPacket.PostTake.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Several posts can be taken in one call. The Response returns its own takeSeqList, so
			/// compare the two lists instead of assuming they match.
			/// </summary>
			public List<ulong> postSeqList = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A ushort, so the unread count ranges from 0 to 65,535.
			/// </summary>
			public ushort post_unreadcnt;
			public List<NetRewardData> packages = new List<NetRewardData>();
			public List<ulong> takeSeqList = new List<ulong>();
		}
	}

	[Serializable]
	public class PostTakeLottery : NetProxy<WebPacket.PostTakeLottery.Request, WebPacket.PostTakeLottery.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong postSeq;
			/// <summary>
			/// Applies to a single postSeq, where PostTake works on a list. selectIndex is a byte,
			/// 0 to 255.
			/// </summary>
			public byte selectIndex;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetRewardData> packages = new List<NetRewardData>();
		}
	}

	[Serializable]
	public class PostSend : NetProxy<WebPacket.PostSend.Request, WebPacket.PostSend.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// friend_seq is a string here, while the other sequence fields in this file are ulong,
			/// so it must be converted before comparing it with them.
			/// </summary>
			public string friend_seq;
			public string friend_nick_name;
			public string post_text;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class PostRead : NetProxy<WebPacket.PostRead.Request, WebPacket.PostRead.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Starts as an empty list, so posts can be added without a null check.
			/// </summary>
			public List<ulong> readPostList = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class PushEventCheck : NetProxy<WebPacket.PushEventCheck.Request, WebPacket.PushEventCheck.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class PvpClearGame : NetProxy<WebPacket.PvpClearGame.Request, WebPacket.PvpClearGame.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Two ulong lists, one for the player's deck and one for the rival's, both empty on
			/// construction.
			/// </summary>
			public List<ulong> deck_lives = new List<ulong>();
			public List<ulong> rival_deck_lives = new List<ulong>();
			public NetGameResult result = new NetGameResult();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// get_pvp_point is signed while pvp_point is unsigned. The change can therefore be
			/// negative, for example -15, while the total stays at zero or above.
			/// </summary>
			public int get_pvp_point;
			public uint pvp_point;
			public uint pvp_total_game_count;
			public TierGroup firstJoinTierGroup;
			public uint trophy;
			public uint get_trophy;
			public uint get_bonus_trophy;
			/// <summary>
			/// Constructed up front, so pvphistory is not null on a new Response.
			/// </summary>
			public NetPvpHistoryInfo pvphistory = new NetPvpHistoryInfo();
		}
	}

	[Serializable]
	public class PvpDeckIn : NetProxy<WebPacket.PvpDeckIn.Request, WebPacket.PvpDeckIn.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			/// <summary>
			/// troop_pos is an int, while PvpDeckSwap uses byte positions. Convert carefully when a
			/// value moves from one to the other.
			/// </summary>
			public int troop_pos;
		}

		public class Response : ResponsePacketHeader
		{
			public NetCardInfo card_info;
		}
	}

	[Serializable]
	public class PvpDeckOut : NetProxy<WebPacket.PvpDeckOut.Request, WebPacket.PvpDeckOut.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class PvpDeckSwap : NetProxy<WebPacket.PvpDeckSwap.Request, WebPacket.PvpDeckSwap.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Two card and position pairs, one for the source and one for the destination. Each
			/// position is a byte, 0 to 255.
			/// </summary>
			public ulong src_card_seq;
			public byte src_card_pos;
			public ulong dest_card_seq;
			public byte dest_card_pos;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class PvpInfo : NetProxy<WebPacket.PvpInfo.Request, WebPacket.PvpInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public ulong my_rank;
			public ulong tier_rank;
			public uint win_count;
			public uint draw_count;
			public uint lose_count;
			/// <summary>
			/// Both streak counters are ushort, capped at 65,535.
			/// </summary>
			public ushort SuccessiveWinCount;
			public ushort SuccessiveLoseCount;
			public uint pvp_point;
			/// <summary>
			/// Two pairs of season reward data id and reward id. The second pair uses the fields
			/// ending in 2.
			/// </summary>
			public uint SeasonRewardDataId;
			public uint SeasonRewardId;
			public uint SeasonRewardDataId2;
			public uint SeasonRewardId2;
			public uint pvp_remain_stamina;
			/// <summary>
			/// DateTime is a value type, so an unset field holds DateTime.MinValue rather than
			/// null.
			/// </summary>
			public DateTime dagger_last_update_time;
			/// <summary>
			/// IsSeasonJoin is a byte, not a bool, so read it as a number.
			/// </summary>
			public byte IsSeasonJoin;
			public ulong SeasonId;
			/// <summary>
			/// Three season timestamps: the start, the end and CalculateEndDT.
			/// </summary>
			public DateTime StartDT;
			public DateTime EndDT;
			public DateTime CalculateEndDT;
		}
	}

	[Serializable]
	public class PvpRegister : NetProxy<WebPacket.PvpRegister.Request, WebPacket.PvpRegister.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class PvpHistoryInfo : NetProxy<WebPacket.PvpHistoryInfo.Request, WebPacket.PvpHistoryInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetPvpHistoryInfo> pvphistory_list = new List<NetPvpHistoryInfo>();
		}
	}

	[Serializable]
	public class PvpStartGame : NetProxy<WebPacket.PvpStartGame.Request, WebPacket.PvpStartGame.Response>
	{
		public class Request : RequestPacketHeader
		{
			public bool useRuby;	//턴제 결투 일때 유효
			public uint battle_point;	//턴제 결투 일때 유효
			/// <summary>
			/// rivalseq is a 64-bit sequence, the same type as rival_seq in PvpRivalInfo's Request.
			/// </summary>
			public ulong rivalseq;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// game_key is a string returned at game start. PvpClearGame's Request has no game_key
			/// field; it carries deck_lives, rival_deck_lives and result.
			/// </summary>
			public string game_key;
			public uint pvp_stamina;
			public DateTime pvp_stamina_update_time;
			public uint my_pvp_point;
			public ulong user_seq;
			public string nick_name;
			public uint user_exp;
			public uint user_skill;
			public uint user_special_skill;
			/// <summary>
			/// master_card and pvp_deck are constructed up front, so neither is null on a new
			/// Response.
			/// </summary>
			public NetCardInfo master_card = new NetCardInfo();
			public List<NetCardInfo> pvp_deck = new List<NetCardInfo>();
			public uint rival_pvp_point;
			public NFormationType fmt;
			public byte fmt_lv;
			public List<NetGuildSkillSimpleInfo> rivalGuildSkillInfoList = new List<NetGuildSkillSimpleInfo>();
			public bool check;
			public NetSkillMacroData skillmacro_info = new NetSkillMacroData();
		}
	}

	[Serializable]
	public class PvpThisWeeklyRank : NetProxy<WebPacket.PvpThisWeeklyRank.Request, WebPacket.PvpThisWeeklyRank.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// rank_list has no initializer and stays null on a Response built with new. The same
			/// holds for the rank lists of the other ranking responses below.
			/// </summary>
			public List<NetPvpRankingInfo> rank_list;
			public ulong myRank;
		}
	}

	[Serializable]
	public class PvpHallOfFameRank : NetProxy<WebPacket.PvpHallOfFameRank.Request, WebPacket.PvpHallOfFameRank.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetHallOfFameInfo> rank_list;
		}
	}
	[Serializable]
	public class PvpHallOfFameRankSeasonInfo : NetProxy<WebPacket.PvpHallOfFameRankSeasonInfo.Request, WebPacket.PvpHallOfFameRankSeasonInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			public uint SeasonNumber;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetHallOfFameInfo> rank_list;
		}
	}

	[Serializable]
	public class PvpHallOfFameRankUserInfo : NetProxy<WebPacket.PvpHallOfFameRankUserInfo.Request, WebPacket.PvpHallOfFameRankUserInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// SeasonNumber and Rank together pick one entry. Rank is a ushort, 0 to 65,535.
			/// </summary>
			public uint SeasonNumber;
			public ushort Rank;
		}

		public class Response : ResponsePacketHeader
		{
			public ulong user_seq;
			public string nick_name;
			public uint user_exp;
			public uint user_skill;
			public uint user_special_skill;
			public uint lp_point;
			public NetCardInfo master_card = new NetCardInfo();
			public List<NetCardInfo> pvp_deck = new List<NetCardInfo>();
			public NFormationType fmt;
			public byte fmt_lv;
			public string guild_name;
			public List<NetGuildSkillSimpleInfo> GuildSkillInfoList = new List<NetGuildSkillSimpleInfo>();
			/// <summary>
			/// Defaults to NFriendState.NotFriend, so a Response that never sets state reports that
			/// value.
			/// </summary>
			public NFriendState state = NFriendState.NotFriend;
		}
	}

	[Serializable]
	public class PvpTierRank : NetProxy<WebPacket.PvpTierRank.Request, WebPacket.PvpTierRank.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// tierGroup is sent with the request, and the Response returns myTierRank along with
			/// rank_list.
			/// </summary>
			public TierGroup tierGroup;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetPvpRankingInfo> rank_list;
			public ulong myTierRank;
		}
	}

	[Serializable]
	public class PvpFriendRank : NetProxy<WebPacket.PvpFriendRank.Request, WebPacket.PvpFriendRank.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetPvpRankingInfo> rank_list;
		}
	}

	[Serializable]
	public class PvpMyRank : NetProxy<WebPacket.PvpMyRank.Request, WebPacket.PvpMyRank.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetPvpRankingInfo> rank_list;
		}
	}

	[Serializable]
	public class PvpSeasonReward : NetProxy<WebPacket.PvpSeasonReward.Request, WebPacket.PvpSeasonReward.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class PvpSelectMatch : NetProxy<WebPacket.PvpSelectMatch.Request, WebPacket.PvpSelectMatch.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// is_ruby is a byte flag, unlike PvpStartGame's bool useRuby.
			/// </summary>
			public byte is_ruby;
		}

		public class Response : ResponsePacketHeader
		{
			public uint po_ruby;
			public List<NetRivalInfo> rival_Info = new List<NetRivalInfo>();
		}
	}

	[Serializable]
	public class PvpRivalInfo : NetProxy<WebPacket.PvpRivalInfo.Request, WebPacket.PvpRivalInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			public ulong rival_seq;
		}

		public class Response : ResponsePacketHeader
		{
			public NFormationType fmt;
			public byte fmt_lv;
			/// <summary>
			/// Starts empty. fmt and fmt_lv come back beside it in the same Response.
			/// </summary>
			public List<NetCardInfo> rival_card_list = new List<NetCardInfo>();
		}
	}


	[Serializable]
	public class RuneChange : NetProxy<WebPacket.RuneChange.Request, WebPacket.RuneChange.Response>
	{
		/// <summary>
		/// This Request carries no fields beyond its header, as do the other empty Request classes
		/// in this file.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Every Response field of the rune calls is a string, counts and results included, so
			/// readers must parse these values.
			/// </summary>
			public string grade;             // 변경된 아이템의 변경전 등급
			public string item_guid;         // 변경되는 아이템의 guid
			public string new_item_index;    // 변경된 아이템의 idx
			public string need_jewel;        // 유저 보유 루비
			public string result;            // 결과 값( 성공여부 )
		}
	}

	[Serializable]
	public class RuneEquip : NetProxy<WebPacket.RuneEquip.Request, WebPacket.RuneEquip.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public string item_guid;                // 장착된 아이템의 guid
			public string card_guid;                // 장착된 카드의 guid
			public string already_item_guid;        // 기존에 장착 되어있던 guid
		}
	}

	[Serializable]
	public class RuneRoulett : NetProxy<WebPacket.RuneRoulett.Request, WebPacket.RuneRoulett.Response>
	{
		public class Request : RequestPacketHeader
		{

		}

		public class Response : ResponsePacketHeader
		{
			public string product_id;             // 구매한 상품 id
			public string success;                // 구매 성공 여부
			public string after_jewel;            // 구매처리 후 보유 루비  
			/// <summary>
			/// product_item and product_card have no initializer and are null until assigned.
			/// </summary>
			public NetItemInfo product_item;      // 획득 장비 정보
			public NetCardInfo product_card;      // 획득 카드 정보
		}
	}

	[Serializable]
	public class ShopProductInfo : NetProxy<WebPacket.ShopProductInfo.Request, WebPacket.ShopProductInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// market_code is a byte, 0 to 255.
			/// </summary>
			public byte market_code;
		}

		public class Response : ResponsePacketHeader
		{
			public uint mileage;
			public List<NetShopInfo> shopInfo = new List<NetShopInfo>();
			public List<NetCashProductInfo> cash_product_list = new List<NetCashProductInfo>();
			public List<NetCashProductMarkInfo> cash_product_mark_list = new List<NetCashProductMarkInfo>();
		}
	}

	[Serializable]
	public class ShopPurchase : NetProxy<WebPacket.ShopPurchase.Request, WebPacket.ShopPurchase.Response>
	{
		public class Request : RequestPacketHeader
		{
			public uint product_id;
			/// <summary>
			/// purchase has no initializer, so it is null until a caller assigns a NetPurchaseInfo.
			/// </summary>
			public NetPurchaseInfo purchase;
			public bool Discount;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// One after_ value for each currency. ShopRequestPurchaseCheck's Response declares the
			/// same fields in the same order, which matters when either one changes.
			/// </summary>
			public uint product_id;
			public uint after_jewel;
			public uint after_gold;
			public uint after_medal;
			public uint after_honor;
			public uint after_diamond;
			public uint after_flag;
			public uint after_trophy;
			public uint after_scales;
			public uint after_mileage;
			/// <summary>
			/// Two double prices, with currency beside them as a ushort code.
			/// </summary>
			public double cash_price;
			public double cash_price_kr;
			public ushort currency;
			public NetShopInfo productInfo;
			public NetAttendenceInfo attendanceInfo;
			public List<NetRewardData> packages = new List<NetRewardData>();
			public List<NetEventInfo> eventInfo = new List<NetEventInfo>();
	   }
	}

	[Serializable]
	public class ShopRequestPurchaseID : NetProxy<WebPacket.ShopRequestPurchaseID.Request, WebPacket.ShopRequestPurchaseID.Response>
	{
		public class Request : RequestPacketHeader
		{
			public uint product_id;
			public NetPurchaseInfo purchase;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// purchase_seq is a 64-bit number and market_productid a string.
			/// ShopRequestPurchaseCheck's Request has no purchase_seq field; it carries product_id,
			/// purchase and order_id_onesdk.
			/// </summary>
			public ulong purchase_seq;
			public string market_productid;
		}
	}

	[Serializable]
	public class ShopRequestPurchaseCheck : NetProxy<WebPacket.ShopRequestPurchaseCheck.Request, WebPacket.ShopRequestPurchaseCheck.Response>
	{
		public class Request : RequestPacketHeader
		{
			public uint product_id;
			public string order_id_onesdk;
			public NetPurchaseInfo purchase;
			public bool Discount;
		}

		public class Response : ResponsePacketHeader
		{
			public uint product_id;
			public uint after_jewel;
			public uint after_gold;
			public uint after_medal;
			public uint after_honor;
			public uint after_diamond;
			public uint after_flag;
			public uint after_trophy;
			public uint after_scales;
			public uint after_mileage;
			public double cash_price;
			public double cash_price_kr;
			public ushort currency;
			public NetShopInfo productInfo;
			public NetAttendenceInfo attendanceInfo;
			public List<NetRewardData> packages = new List<NetRewardData>();
			public List<NetEventInfo> eventInfo = new List<NetEventInfo>();
		}
	}

	[Serializable]
	public class InvenExtend : NetProxy<WebPacket.InvenExtend.Request, WebPacket.InvenExtend.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A bool chooses between the two inventories, and the Response returns both maximum
			/// counts in either case.
			/// </summary>
			public bool isiteminven;
		}

		public class Response : ResponsePacketHeader
		{
			public uint po_ruby;
			public uint item_inven_max_count;
			public uint card_inven_max_count;
		}
	}

	[Serializable]
	public class BirthdayReward : NetProxy<WebPacket.BirthdayReward.Request, WebPacket.BirthdayReward.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetRewardData> packages = new List<NetRewardData>();
		}
	}

	[Serializable]
	public class BirthdayRegister : NetProxy<WebPacket.BirthdayRegister.Request, WebPacket.BirthdayRegister.Response>
	{
		public class Request : RequestPacketHeader
		{
			public DateTime Birthday;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class ShopRequestPayLoad : NetProxy<WebPacket.ShopRequestPayLoad.Request, WebPacket.ShopRequestPayLoad.Response>
	{
		public class Request : RequestPacketHeader
		{
			public string purchase_type;
			public byte product_type;
			public uint productId;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A string that ShopVerifyPayLoad's Request carries in its field of the same name,
			/// together with productId.
			/// </summary>
			public string developerPayload;    
		}
	}

	[Serializable]
	public class ShopVerifyPayLoad : NetProxy<WebPacket.ShopVerifyPayLoad.Request, WebPacket.ShopVerifyPayLoad.Response>
	{
		public class Request : RequestPacketHeader
		{
			public uint productId;
			public string developerPayload;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class SyncData : NetProxy<WebPacket.SyncData.Request, WebPacket.SyncData.Response>
	{
		public class Request : RequestPacketHeader
		{
			public WealthType eWealthType;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// SyncValue is a signed int here, while SyncTime's Response declares it as uint.
			/// </summary>
			public int SyncValue;
			public DateTime LastUpdateTime;
		}
	}

	[Serializable]
	public class SyncTime : NetProxy<WebPacket.SyncData.Request, WebPacket.SyncData.Response>
	{
		public class Request : RequestPacketHeader
		{
			public WealthType eWealthType;
		}

		public class Response : ResponsePacketHeader
		{
			public uint SyncValue;
			public DateTime LastUpdateTime;
		}
	}

	[Serializable]
	public class DeathTempleInfo : NetProxy<WebPacket.DeathTempleInfo.Request, WebPacket.DeathTempleInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// seasonInfo has no initializer and is null until assigned.
			/// </summary>
			public NetDeathTempleSeasonInfo seasonInfo;
			public ulong my_rank;
			public ulong my_tier_rank;
			public uint point;
			public uint last_wave;
			public uint play_time;
			/// <summary>
			/// skull is a ushort count, with skull_last_update_time as its timestamp.
			/// </summary>
			public ushort skull;
			public DateTime skull_last_update_time;
			public uint last_season_reward_id;
			public uint last_season_reward_data_id;
		}
	}

	[Serializable]
	public class DeathTemplelClearGame : NetProxy<WebPacket.DeathTemplelClearGame.Request, WebPacket.DeathTemplelClearGame.Response>
	{
		public class Request : RequestPacketHeader
		{
			public uint point;
			/// <summary>
			/// wave is a byte, 0 to 255, in both this Request and its Response.
			/// </summary>
			public byte wave;
			public NetGameResult result = new NetGameResult();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// reward_data_list has no initializer and is null until assigned, unlike the packages
			/// lists elsewhere in this file.
			/// </summary>
			public List<NetRewardData> reward_data_list;
			public uint total_point;
			public byte wave;
			public uint play_time;
			public ulong rank;
			public ulong tierRank;
		}
	}

	[Serializable]
	public class DeathTempleStartGame : NetProxy<WebPacket.DeathTempleStartGame.Request, WebPacket.DeathTempleStartGame.Response>
	{
		public class Request : RequestPacketHeader
		{
			public int stage_index;
		}

		public class Response : ResponsePacketHeader
		{
			public string game_key;
			/// <summary>
			/// po_skull is a uint here, while DeathTempleInfo's skull is a ushort.
			/// </summary>
			public uint po_skull;
			public DateTime skull_update_time;
			public bool check;
		}
	}

	[Serializable]
	public class DeathTempleRank : NetProxy<WebPacket.DeathTempleRank.Request, WebPacket.DeathTempleRank.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A byte type is sent together with a TierGroup.
			/// </summary>
			public byte type;
			public TierGroup tier;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetDeathTempleRankingInfo> rank_list;
		}
	}

	[Serializable]
	public class DeathTempleReward : NetProxy<WebPacket.DeathTempleReward.Request, WebPacket.DeathTempleReward.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
		}
	}
    [Serializable]
    public class TutorialStart : NetProxy<WebPacket.TutorialStart.Request, WebPacket.TutorialStart.Response>
    {
        public class Request : RequestPacketHeader
        {
            public int       TutorialIndex;
            // index에 따라 다를 수 있으므로 general하게..
        }

        public class Response : ResponsePacketHeader
        {
            /// <summary>
            /// isStartAlready is returned together with game_key.
            /// </summary>
            public bool isStartAlready;
            public string game_key;
        }
    }

    [Serializable]
    public class TutorialClear : NetProxy<WebPacket.TutorialClear.Request, WebPacket.TutorialClear.Response>
    {
        public class Request : RequestPacketHeader
        {
            public int              clearTutorialIndex;
            /// <summary>
            /// Constructed up front, so result is not null on a new Request.
            /// </summary>
            public NetGameResult    result = new NetGameResult();

            // 실제 전투결과는 실제 스테이지 시나리오와 동일하게..
        }

        public class Response : ResponsePacketHeader
        {
            public NetGameResultInfo        game_result;    //!< 실제 전투결과는 실제 스테이지 시나리오와 동일하게..
        }
    }
    [Serializable]
	public class UserFind : NetProxy<WebPacket.UserFind.Request, WebPacket.UserFind.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// The request sends a nickname and a PlatformCode, and the answer is a single string
			/// user_id.
			/// </summary>
			public string nick_name;
			public PlatformCode platform_type;
		}

		public class Response : ResponsePacketHeader
		{
			public string user_id;
		}
	}

	[Serializable]
	public class UserLogin : NetProxy<WebPacket.UserLogin.Request, WebPacket.UserLogin.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Both versions are 64-bit unsigned numbers, and last_troop_num is a byte.
			/// </summary>
			public ulong client_version;
			public ulong bundle_version;
			public byte last_troop_num;
			public string social_id;
			public string push_token;
			public MarketType market_type;
			public CountryCode country_type;
			public LanguageCode language_code;
			public JoinPathCode join_path;
			public string adid;
			public string phone_number;
			public string email;
			/// <summary>
			/// platformAuth has no initializer and is null until assigned.
			/// </summary>
			public NetPlatformAuthInfo platformAuth;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// User, stage, master card, troop and skill containers are all constructed up front,
			/// so none of them is null on a new Response.
			/// </summary>
			public NetUserInfo user_info = new NetUserInfo();
			public NetStageInfo stage_info = new NetStageInfo();
			public NetCardInfo master_card = new NetCardInfo();
			public List<NetCardInfo> card_list = new List<NetCardInfo>();
			public NetTroopsDisposition troops_info = new NetTroopsDisposition();
			public List<NetCardSkillInfo> card_skill_list = new List<NetCardSkillInfo>();
			public UserType user_type;
			public string session_key;
			public ulong guild_seq;
			public string guild_name;
			public uint guild_level;
			public byte guild_grade;
			public ushort totalCardCount;
			public ushort totalItemCount;
			public ulong raid_seq;
			/// <summary>
			/// Costume ids are uint values in a list that starts empty.
			/// </summary>
			public List<uint> costumeList = new List<uint>();
			public bool haveCompletedAchievement;
			public bool haveCompletedAchievementSchool;
			public NetInvadeHistory invade_history = new NetInvadeHistory();	//간섭 기록.
			public List<NetAttendenceInfo> attendInfoList;	//일일 출석 보상 정보.
			public List<NetBuffInfo> buffList = new List<NetBuffInfo>();	//버프 리스트.
			public string tradeUrl;
			public PushRecvCode sms_alram;
			public PushRecvCode push_alram;
			public List<string> chatServer;		//!< 채팅서버IP리스트
			public List<string> chatGuildServer;   //!< 채팅 길드서버IP리스트
			public int chatServerPort;			//!< 채팅 서버 포트, 가변성이 있게 일단 패킷으로 처리한다.
			public int chatGuildServerPort;        //!< 채팅 길드서버 포트, 가변성이 있게 일단 패킷으로 처리한다.
			public string self_introduction;
			/// <summary>
			/// TWRequestInfos has no initializer and is null until assigned.
			/// </summary>
			public List<NetTWPurchaseRequestInfo> TWRequestInfos;
		}
	}

	[Serializable]
	public class UserNickRegist : NetProxy<WebPacket.UserNickRegist.Request, WebPacket.UserNickRegist.Response>
	{
		public class Request : RequestPacketHeader
		{
			public string nick_name;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class UserEditSelfIntroduction : NetProxy<WebPacket.UserEditSelfIntroduction.Request, WebPacket.UserEditSelfIntroduction.Response>
	{
		public class Request : RequestPacketHeader
		{
			public string selfIntroduction;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	[Serializable]
	public class QuestPage : NetProxy<WebPacket.QuestPage.Request, WebPacket.QuestPage.Response>
	{
		public class Request : RequestPacketHeader
		{
			public int quest_page;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetQuestInfo> quest_info_list = new List<NetQuestInfo>();
		}
	}

	[Serializable]
	public class QuestStageStart : NetProxy<WebPacket.QuestStageStart.Request, WebPacket.QuestStageStart.Response>
	{
		public class Request : RequestPacketHeader
		{
			public int quest_index;
			public int quest_page;
			/// <summary>
			/// The troop to use is an NTroopsNo, sent with the quest index and page.
			/// </summary>
			public NTroopsNo select_troops_no;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Same name and type as the game_key field that QuestStageClear and QuestTalkSelect
			/// requests carry.
			/// </summary>
			public string game_key;

			/// <summary>
			/// Both drop reward infos have no initializer and are null until assigned.
			/// </summary>
			public NetDropRewardInfo drop_reward_info;
			public NetDropRewardInfo trap_drop_reward_info;
            /// <summary>
            /// CrystalCount is a signed int, returned with CrystalLastUpdate.
            /// </summary>
            public int CrystalCount;
            public DateTime CrystalLastUpdate;
		}
	}

	[Serializable]
	public class QuestStageClear : NetProxy<WebPacket.QuestStageClear.Request, WebPacket.QuestStageClear.Response>
	{
		public class Request : RequestPacketHeader
		{
			public string game_key;
			/// <summary>
			/// success is a byte, not a bool.
			/// </summary>
			public byte success;
			/// <summary>
			/// The only sbyte in this file, so it can hold values from -128 to 127, negative ones
			/// included.
			/// </summary>
			public sbyte sel_reward_index;
			/// <summary>
			/// Starts as an empty ulong list.
			/// </summary>
			public List<ulong> lives_deck = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
			public NetGameResultInfo game_result;
			public bool isFirst;
			/// <summary>
			/// talk_reward_item_list holds NetCardInfo and talk_reward_card_list holds NetItemInfo.
			/// Read each list by its element type, not by its name.
			/// </summary>
			public List<NetCardInfo> talk_reward_item_list = new List<NetCardInfo>();
			public List<NetItemInfo> talk_reward_card_list = new List<NetItemInfo>();
		}
	}

	[Serializable]
	public class QuestTalkSelect : NetProxy<WebPacket.QuestTalkSelect.Request, WebPacket.QuestTalkSelect.Response>
	{
		public class Request : RequestPacketHeader
		{
			public string game_key;
			public int quest_index;
			/// <summary>
			/// cut, step and slot are three ints that, together with quest_index and game_key,
			/// identify one talk choice.
			/// </summary>
			public int quest_talk_cut;
			public int quest_talk_step;
			public int quest_talk_slot;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}
}
