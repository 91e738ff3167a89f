/*
 * Declares the request and response message pairs of a web protocol. Each outer [Serializable]
 * class binds a nested Request derived from RequestPacketHeader and a nested Response derived from
 * ResponsePacketHeader through NetProxy<Request, Response>. The nested types hold only public
 * fields and contain no logic, so any validation, sending or parsing happens elsewhere. Every List
 * field is created empty at construction, so a new message can be filled with Add calls without a
 * null check, while several nested object fields have no initializer and start as null. Many guild
 * castle responses carry numeric-looking values as strings, which leaves parsing to the caller.
 */
using System;
using System.Collections.Generic;

namespace WebPacket
{
	/// <summary>
	/// 모험의섬 웨이브. 카드증표
	/// </summary>
	[Serializable]
	public class AdventureWaveClear : NetProxy<AdventureWaveClear.Request, AdventureWaveClear.Response>
	{
		/// <summary>
		/// The wave is addressed by game_key, a uint stage_index and a ushort wave_num, so a wave
		/// number above 65535 cannot be expressed in this request.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			// 게임고유키
			public string game_key;
			// 라운드번호
			public uint stage_index;
			// 웨이브번호
			public ushort wave_num;
			/// <summary>
			/// Both deck lists start empty on a new request, so one that is sent without adding
			/// tokens reports no cards in either group rather than null.
			/// </summary>
			public List<ulong>	lives_deck			= new List<ulong>();		//출전한 카드들의 카드토큰
			public List<ulong>	death_deck			= new List<ulong>();		//퇴각한 카드들의 카드토큰
		}

		/// <summary>
		/// The reply holds only a card list; it has no echo of game_key or wave_num, so the caller
		/// must keep track of which wave it reported.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			public List<NetCardInfo>	cardInfoList		= new List<NetCardInfo>();			//(0~9) 전투병력 덱 리스트
		}
	}

	/// <summary>
	/// 모험의섬 차원결정석 정보
	/// </summary>
	[Serializable]
	public class AdventureCrystalInfo : NetProxy<AdventureCrystalInfo.Request, AdventureCrystalInfo.Response>
	{
		/// <summary>
		/// Chapter and difficulty are the only inputs, and the response does not repeat them, so
		/// the caller has to remember which pair it asked about.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			// 이벤트 인덱스
			public int chapter_index;
			// 난이도
			public NLevelOfDifficulty difficulty;
		}

		/// <summary>
		/// The five star rewards are separate bool fields rather than a list, so adding a tier
		/// means adding a field. clear_star arrives as a string, and last_dungeon_open_time is
		/// DateTime.MinValue on a freshly constructed response.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A signed int, unlike the uint stage_index sent in AdventureWaveClear, so a cast is
			/// needed when comparing the two.
			/// </summary>
			public int last_stage_index;
			// 전리품 상자 충전 게이지
			public int charge_point;
			// 할인 신화 던전 오픈 시간
			public DateTime last_dungeon_open_time;
			// 현재까지 획득한 별
			public string clear_star;
			// 별 획득 보상1
			public bool star_reward1;
			// 별 획득 보상2
			public bool star_reward2;
			// 별 획득 보상3
			public bool star_reward3;
			// 별 획득 보상4
			public bool star_reward4;
			// 별 획득 보상5
			public bool star_reward5;
			// 에픽보스 등장까지 충전게이지
			public int epic_monster_charge;
		}
	}

	/// <summary>
	/// 카드정보리스트
	/// </summary>
	[Serializable]
	public class CardAllList : NetProxy<CardAllList.Request, CardAllList.Response>
	{
		/// <summary>
		/// An empty request body: only the fields inherited from RequestPacketHeader are sent.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		/// <summary>
		/// Starts empty, so a response whose list is never filled reads as zero cards rather than
		/// null.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			public List<NetCardInfo> card_list = new List<NetCardInfo>();
		}
	}

	/// <summary>
	/// 카드인벤리스트
	/// </summary>
	[Serializable]
	public class CardInvenInfo : NetProxy<CardInvenInfo.Request, CardInvenInfo.Response>
	{
		/// <summary>
		/// The same shape as CardAllList, with an empty request and a single card list, so the
		/// payload alone does not show which of the two a message belongs to.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetCardInfo> card_list = new List<NetCardInfo>();
		}
	}

	/// <summary>
	/// 카드정보상세보기
	/// </summary>
	[Serializable]
	public class CardDetailInfo : NetProxy<CardDetailInfo.Request, CardDetailInfo.Response>
	{
		/// <summary>
		/// The card is named by its ulong sequence number, the key type most card requests in this
		/// namespace use.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
		}

		/// <summary>
		/// The two lists start empty and are independent; nothing in the type ties an item entry to
		/// a skill entry.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			public List<NetItemInfo> items = new List<NetItemInfo>();
			public List<NetCardSkillInfo> skills = new List<NetCardSkillInfo>();
		}
	}

	/// <summary>
	/// 카드합성
	/// </summary>
	[Serializable]
	public class CardCompose : NetProxy<CardCompose.Request, CardCompose.Response>
	{
		/// <summary>
		/// Names two cards by sequence number plus a material object, with no gold value sent; the
		/// resulting balance comes back in the response.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong base_card_seq;
			public ulong material_card_seq;
			/// <summary>
			/// Created together with the request, so callers set fields on it rather than assigning
			/// a new object, and it is never null on a new request.
			/// </summary>
			public NetUseMaterial freeitem = new NetUseMaterial();
		}
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Balance after the operation, as a uint, so it cannot go negative.
			/// </summary>
			public uint after_gold;
			/// <summary>
			/// Pre-created like freeitem, so reading the result of a new response does not throw
			/// even before any data is assigned.
			/// </summary>
			public NetCardInfo result_card_info = new NetCardInfo();
		}
	}

	/// <summary>
	/// 카드합성재도전
	/// </summary>
	[Serializable]
	public class CardComposeRetry : NetProxy<CardComposeRetry.Request, CardComposeRetry.Response>
	{
		/// <summary>
		/// Unlike CardCompose, names a single card by cardSeq and a uint cardIndex and sends no
		/// material card; the field names are camelCase here.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong cardSeq;
			public uint cardIndex;
		}
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Reports a diamond balance where CardCompose reports after_gold.
			/// </summary>
			public uint after_diamond;
			public NetCardInfo result_card_info = new NetCardInfo();
		}
	}

	/// <summary>
	/// 카드강화
	/// </summary>
	[Serializable]
	public class CardEnhance : NetProxy<CardEnhance.Request, CardEnhance.Response>
	{
		/// <summary>
		/// One target card and a list of material sequence numbers; an empty list sends no
		/// materials.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong enhance_card_seq;
			public List<ulong> mat_card_seq_list = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Three uint results: a point total and two balances, none of which can be negative.
			/// </summary>
			public uint enhance_point;
			public uint after_gold;
			public uint after_ruby;
		}
	}

	/// <summary>
	/// 카드영웅강화
	/// </summary>
	[Serializable]
	public class CardHeirEnhance : NetProxy<CardHeirEnhance.Request, CardHeirEnhance.Response>
	{
		/// <summary>
		/// The target field is named heri_card_seq; it is sent with a bool isLevelUp and a material
		/// list that starts empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong heri_card_seq;
			public bool isLevelUp;
			public List<ulong> mat_card_seq_list = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Returns point, level and gold together, so the caller can refresh all three from one
			/// reply.
			/// </summary>
			public uint heri_point;
			public uint heri_level;
			public uint after_gold;
		}
	}

	/// <summary>
	/// 카드초월
	/// </summary>
	[Serializable]
	public class CardTranscendence : NetProxy<CardTranscendence.Request, CardTranscendence.Response>
	{
		/// <summary>
		/// The same two-card input as CardCompose but without a material object.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong base_card_seq;
			public ulong material_card_seq;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A byte, so the reported value is limited to 0 through 255.
			/// </summary>
			public byte card_transcendence;
			public uint after_gold;
			public uint after_ruby;
		}
	}

	/// <summary>
	/// 카드초월2
	/// </summary>
	[Serializable]
	public class CardTranscendence2 : NetProxy<CardTranscendence2.Request, CardTranscendence2.Response>
	{
		/// <summary>
		/// Adds a list of NetUseMaterial entries to the two-card input of CardTranscendence; the
		/// list starts empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong base_card_seq;
			public ulong material_card_seq;
			public List<NetUseMaterial> material_item = new List<NetUseMaterial>();
		}
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Returns the same byte value as CardTranscendence, but a single po_gold in place of
			/// after_gold and after_ruby.
			/// </summary>
			public byte card_transcendence;
			public uint po_gold;
		}
	}

	/// <summary>
	/// 카드판매
	/// </summary>
	[Serializable]
	public class CardListSell : NetProxy<CardListSell.Request, CardListSell.Response>
	{
		/// <summary>
		/// The cards to sell are given as a list of sequence numbers; a new request has an empty
		/// list.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public List<ulong> card_sell_list = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A single uint total for the whole list rather than one amount per card.
			/// </summary>
			public uint total_gold;
		}
	}

	/// <summary>
	/// 카드신여전형상변경
	/// </summary>
	[Serializable]
	public class CardMasterChange : NetProxy<CardMasterChange.Request, CardMasterChange.Response>
	{
		/// <summary>
		/// Two card sequence numbers and nothing else; the response body is empty, so success is
		/// signalled only through the inherited header.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong old_card_seq;
			public ulong new_card_seq;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 카드승급
	/// </summary>
	[Serializable]
	public class CardPromote : NetProxy<CardPromote.Request, CardPromote.Response>
	{
		/// <summary>
		/// A target card, one material card and a list of NetUseMaterial entries that starts empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			public ulong mat_card_seq;
			public List<NetUseMaterial> keepitem_list = new List<NetUseMaterial>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Has no initializer, so it is null on a new response, unlike the pre-created
			/// NetCardInfo fields in CardCompose and CardComposeRetry.
			/// </summary>
			public NetCardInfo promote_card;
			public uint after_gold;
			public uint after_ruby;
		}
	}

	/// <summary>
	/// 카드승급 - 재검색
	/// </summary>
	[Serializable]
	public class CardPromoteUpdate :NetProxy<CardPromoteUpdate.Request, CardPromoteUpdate.Response>
	{
		/// <summary>
		/// material_items holds ulong sequence numbers, not material objects, unlike the
		/// NetUseMaterial lists used in CardPromote.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			public List<ulong> material_items = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// The result is a single byte, 0 through 255.
			/// </summary>
			public byte after_promote;
		}
	}

	/// <summary>
	/// 특성재설정
	/// </summary>
	[Serializable]
	public class CardRandLevel : NetProxy<CardRandLevel.Request, CardRandLevel.Response>
	{
		/// <summary>
		/// Only the card sequence number is sent; there are no material or currency fields.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
		}
		
		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Two uint results, after_exp and after_jewel.
			/// </summary>
			public uint after_exp;
			public uint after_jewel;
		}
	}

	/// <summary>
	/// 카드 분해
	/// </summary>
	[Serializable]
	public class CardDeCombine : NetProxy<CardDeCombine.Request, CardDeCombine.Response>
	{
		/// <summary>
		/// Several cards can be sent in one request; cardSeqList is camelCase, unlike most list
		/// fields here.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public List<ulong> cardSeqList = new List<ulong>();
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A list of NetRewardData, so one request can yield several reward entries.
			/// </summary>
			public List<NetRewardData> packages = new List<NetRewardData>();
		}
	}
	
	/// <summary>
	/// 스킬강화
	/// </summary>
	[Serializable]
	public class SkillEnhance : NetProxy<SkillEnhance.Request, SkillEnhance.Response>
	{
		/// <summary>
		/// Names a card, a uint skill index, a devil_item_seq and a material list that starts
		/// empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong base_card_seq;
			public uint base_skill_index;
			public ulong devil_item_seq;
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();
		}
		
		public class Response : ResponsePacketHeader
		{
			public uint after_gold;
			public uint after_ruby;
			public uint after_skill_level;
			/// <summary>
			/// devil_item_seq appears in both the request and the response.
			/// </summary>
			public ulong devil_item_seq;
			public uint after_enhance_point;
		}
	}

	/// <summary>
	/// 스킬추출(초월)
	/// </summary>
	[Serializable]
	public class SkillExtraction : NetProxy<SkillExtraction.Request, SkillExtraction.Response>
	{
		/// <summary>
		/// Carries a bool use_ruby_flag along with the card, item and material inputs.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong base_card_seq;
			public ulong devil_item_seq;
			public bool use_ruby_flag;
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();
		}

		public class Response : ResponsePacketHeader
		{
			public uint after_ruby;
			/// <summary>
			/// Named package in the singular but typed as a list of NetRewardData, starting empty.
			/// </summary>
			public List<NetRewardData> package = new List<NetRewardData>();
		}
	}
	
	/// <summary>
	///	스킬매크로 인포
	/// </summary>
	[Serializable]
	public class SkillMacroInfo : NetProxy<SkillMacroInfo.Request, SkillMacroInfo.Response>
	{
		/// <summary>
		/// Empty request body; no troop is named, so the response is not narrowed by troop.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Holds NetSkillMacroData, while SkillMacroSave sends NetSkillMacroInfo, so the read
			/// and write shapes are different types.
			/// </summary>
			public List<NetSkillMacroData> skillmacro_info_list = new List<NetSkillMacroData>();
		}
	}

	/// <summary>
	/// 스킬매크로 저장
	/// </summary>
	[Serializable]
	public class SkillMacroSave : NetProxy<SkillMacroSave.Request, SkillMacroSave.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Uses camelCase troopType and troopsNo where the troop requests below use troop_type
			/// and troops_no.
			/// </summary>
			public TroopType troopType;
			public NTroopsNo troopsNo;
			/// <summary>
			/// Starts empty; the whole list travels in one request.
			/// </summary>
			public List<NetSkillMacroInfo> skillmacro_info_list = new List<NetSkillMacroInfo>();
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대정보
	/// </summary>
	[Serializable]
	public class TroopsInfo : NetProxy<TroopsInfo.Request, TroopsInfo.Response>
	{
		/// <summary>
		/// A troop is addressed by the pair of NTroopsNo and TroopType; most troop requests below
		/// carry the same pair.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public NTroopsNo troops_no;
			public TroopType troops_type;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Cards of the requested troop; empty on a new response.
			/// </summary>
			public List<NetCardInfo> troop_card_list = new List<NetCardInfo>();
		}
	}

	/// <summary>
	/// 부대인
	/// </summary>
	[Serializable]
	public class TroopsIn : NetProxy<TroopsIn.Request, TroopsIn.Response>
	{
		/// <summary>
		/// Places one card at a byte slot position, so a position above 255 cannot be sent.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong card_seq;
			public NTroopsNo troop_no;
			public byte	troop_pos;
			public TroopType troop_type;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대아웃
	/// </summary>
	[Serializable]
	public class TroopsOut : NetProxy<TroopsOut.Request, TroopsOut.Response>
	{
		/// <summary>
		/// Names no card: the slot is identified only by troop number, type and byte position.
		/// </summary>
		public class Request: RequestPacketHeader
		{
			public NTroopsNo troop_no;
			public byte	troop_pos;
			public TroopType troop_type;
		}

		public class Response: ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대카드스왑
	/// </summary>
	[Serializable]
	public class TroopsCardSwap : NetProxy<TroopsCardSwap.Request, TroopsCardSwap.Response>
	{
		/// <summary>
		/// Two sequence and position pairs describe the exchange; both pairs are sent together in
		/// one request.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public NTroopsNo troops_no;
			public ulong src_card_seq;
			public byte src_card_pos;
			public ulong dest_card_seq;
			public byte dest_card_pos;
			public TroopType troop_type;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대카드교체 - 재배치
	/// </summary>
	[Serializable]
	public class TroopsCardChange : NetProxy<TroopsCardChange.Request, TroopsCardChange.Response>
	{
		/// <summary>
		/// Moves one source card to a destination slot and sends a uint battle_point in the same
		/// request.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong src_card_seq;
			public TroopType troop_type;
			public NTroopsNo troops_no;
			public byte dest_troop_pos;
			public uint battle_point;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대카드교체 모두- 재배치
	/// </summary>
	[Serializable]
	public class TroopsCardChangeAll : NetProxy<TroopsCardChangeAll.Request, TroopsCardChangeAll.Response>
	{
		/// <summary>
		/// A batched form of TroopsCardChange: one troop, one battle point, and a list of
		/// NetTroopCardChange entries that starts empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public TroopType troop_type;
			public NTroopsNo troops_no;
			public uint battle_point;
			public List<NetTroopCardChange> netTroopCardChangeList = new List<NetTroopCardChange>();
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대전투력
	/// </summary>
	[Serializable]
	public class TroopBattlePointUpdate : NetProxy<TroopBattlePointUpdate.Request, TroopBattlePointUpdate.Response>
	{
		/// <summary>
		/// Sends only the troop pair and a uint battle point; the response is empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public TroopType troop_type;
			public NTroopsNo troops_no;
			public uint battle_point;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대진형
	/// </summary>
	[Serializable]
	public class TroopsFormationChange : NetProxy<TroopsFormationChange.Request, TroopsFormationChange.Response>
	{
		/// <summary>
		/// Sends a NFormationType value for the troop pair; the response body is empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public TroopType troop_type;
			public NTroopsNo troops_no;
			public NFormationType troops_fmt;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부대 상세 정보
	/// </summary>
	[Serializable]
	public class TroopsDetailInfo : NetProxy<TroopsDetailInfo.Request, TroopsDetailInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			public NTroopsNo troops_no;
			public TroopType troops_type;
		}

		/// <summary>
		/// The same two-list shape as CardDetailInfo's response, under the names equip_items and
		/// card_skills.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			public List<NetItemInfo>		equip_items						= new List<NetItemInfo>();
			public List<NetCardSkillInfo>	card_skills						= new List<NetCardSkillInfo>();
		}
	}

	/// <summary>
	/// 친구리스트
	/// </summary>
	[Serializable]
	public class FriendList : NetProxy<FriendList.Request, FriendList.Response>
	{
		/// <summary>
		/// An empty request body; the three friend list messages share an identical response shape.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A list of NetFriendInfo that is empty on a new response.
			/// </summary>
			public List<NetFriendInfo> friend_list	= new List<NetFriendInfo>();
		}
	}

	/// <summary>
	/// 보낸신청리스트
	/// </summary>
	[Serializable]
	public class FriendRequestSendList : NetProxy<FriendRequestSendList.Request, FriendRequestSendList.Response>
	{
		/// <summary>
		/// Same shape as FriendList, with an empty request and a NetFriendInfo list.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetFriendInfo> friend_list	= new List<NetFriendInfo>();
		}
	}

	/// <summary>
	/// 받은신청리스트
	/// </summary>
	[Serializable]
	public class FriendRequestRecvList : NetProxy<FriendRequestRecvList.Request, FriendRequestRecvList.Response>
	{
		/// <summary>
		/// Same shape as FriendList; only the outer type tells the lists apart.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetFriendInfo> friend_list	= new List<NetFriendInfo>();
		}
	}

	/// <summary>
	/// 친구신청하기
	/// </summary>
	[Serializable]
	public class FriendInviteSend : NetProxy<FriendInviteSend.Request, FriendInviteSend.Response>
	{
		/// <summary>
		/// friend_seq is a ulong here, as in the accept, reject, cancel and delete requests.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong friend_seq;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 친구신청수락하기
	/// </summary>
	[Serializable]
	public class FriendInviteAccept : NetProxy<FriendInviteAccept.Request, FriendInviteAccept.Response>
	{
		/// <summary>
		/// Sends only the ulong friend_seq; the response body is empty.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong friend_seq;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 친소신청거절하기
	/// </summary>
	[Serializable]
	public class FriendInviteReject : NetProxy<FriendInviteReject.Request, FriendInviteReject.Response>
	{
		/// <summary>
		/// Same single-field body as FriendInviteAccept.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong friend_seq;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 친구신청취소
	/// </summary>
	[Serializable]
	public class FriendInviteCancel : NetProxy<FriendInviteCancel.Request, FriendInviteCancel.Response>
	{
		/// <summary>
		/// Same single-field body as FriendInviteAccept.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong friend_seq;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 친구삭제
	/// </summary>
	[Serializable]
	public class FriendDelete : NetProxy<FriendDelete.Request, FriendDelete.Response>
	{
		/// <summary>
		/// Same single-field body as FriendInviteAccept.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong friend_seq;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 친구추천리스트
	/// </summary>
	[Serializable]
	public class FriendRecommendList : NetProxy<FriendRecommendList.Request, FriendRecommendList.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// The only input is an NFriendState value.
			/// </summary>
			public NFriendState request_state;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetFriendInfo> friend_list	= new List<NetFriendInfo>();
		}
	}

	/// <summary>
	/// 친구검색
	/// </summary>
	[Serializable]
	public class FriendSearch : NetProxy<FriendSearch.Request, FriendSearch.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Search by nickname string; a single result object comes back.
			/// </summary>
			public string friend_nickname;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Pre-created, so a new response always has an object to read even before data is
			/// assigned.
			/// </summary>
			public NetFriendInfo friendInfo	= new NetFriendInfo();
		}
	}

	/// <summary>
	/// 친구에게명예선물
	/// </summary>
	[Serializable]
	public class FriendSendHonor : NetProxy<FriendSendHonor.Request, FriendSendHonor.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// friend_seq is a string here, while the invite requests use a ulong, so a ulong key
			/// must be converted before it is sent.
			/// </summary>
			public string friend_seq;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A ushort, so the value is limited to 0 through 65535.
			/// </summary>
			public ushort myHonor;
			public DateTime sendTime;
		}
	}

	/// <summary>
	/// 친구에게명예선물모두
	/// </summary>
	[Serializable]
	public class FriendAllSendHonor : NetProxy<FriendAllSendHonor.Request, FriendAllSendHonor.Response>
	{
		/// <summary>
		/// Empty request body; the friends involved come back in SendFriendList.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			public ushort myHonor;
			public DateTime sendTime;
			/// <summary>
			/// Holds ulong values, while FriendSendHonor takes friend_seq as a string, so the two
			/// need a conversion to be matched.
			/// </summary>
			public List<ulong> SendFriendList	= new List<ulong>();
		}
	}

	/// <summary>
	/// 친구카드인벤리스트
	/// </summary>
	[Serializable]
	public class FriendCardInvenInfo : NetProxy<FriendCardInvenInfo.Request, FriendCardInvenInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A string key, like FriendSendHonor.
			/// </summary>
			public string friend_seq;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetCardInfo>	card_list		= new List<NetCardInfo>();
		}
	}

	/// <summary>
	/// 친구카드정보보기
	/// </summary>
	[Serializable]
	public class FriendCardDetailInfo : NetProxy<FriendCardDetailInfo.Request, FriendCardDetailInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Mixes a string friend key with a ulong card key.
			/// </summary>
			public string	friend_seq;
			public ulong	card_seq;
		}

		public class Response : ResponsePacketHeader
		{
			public List<NetItemInfo>		items			= new List<NetItemInfo>();
			public List<NetCardSkillInfo>	skills			= new List<NetCardSkillInfo>();
		}
	}

	/// <summary>
	/// 용병등록
	/// </summary>
	[Serializable]
	public class MercenaryRegister : NetProxy<MercenaryRegister.Request, MercenaryRegister.Response>
	{
		/// <summary>
		/// Sends the card and a uint price; the response returns only po_gold.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			public ulong	card_seq;
			public uint		mercenary_price;
		}

		public class Response : ResponsePacketHeader
		{
			public uint		po_gold;
		}
	}

	/// <summary>
	/// 용병해제
	/// </summary>
	[Serializable]
	public class MercenaryUnRegister : NetProxy<MercenaryUnRegister.Request, MercenaryUnRegister.Response>
	{
		/// <summary>
		/// Both bodies are empty; no card is named, so the request carries only the header.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
		}
	}


	/// <summary>
	/// 용병정보
	/// </summary>
	[Serializable]
	public class MercenaryInfo : NetProxy<MercenaryInfo.Request, MercenaryInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		/// <summary>
		/// Most fields are value types and read as zero or DateTime.MinValue on a new response.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			public uint			mercenary_price;
			/// <summary>
			/// Neither card field has an initializer, so both are null on a new response.
			/// </summary>
			public NetCardInfo	mercenary_card_info;
			public NetCardInfo	hire_card_info;
			/// <summary>
			/// DateTime.MinValue on a new response.
			/// </summary>
			public DateTime		hire_expire_dt;
			public uint			hire_price;
			public uint			profits_gold;
			public uint			total_hired_cnt;
			/// <summary>
			/// A byte, the same type as the level sent in MercenarySpawnEnhance.
			/// </summary>
			public byte			mercenary_spawn_enhance;
			public uint			hired_cnt;
		}
	}

	/// <summary>
	/// 용병수익
	/// </summary>
	[Serializable]
	public class MercenaryProfits : NetProxy<MercenaryProfits.Request, MercenaryProfits.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		/// <summary>
		/// A subset of MercenaryInfo's fields: profits_gold, total_hired_cnt and hired_cnt.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			public uint		profits_gold;
			public uint		total_hired_cnt;
			public uint		hired_cnt;
		}
	}

	/// <summary>
	/// 용병수익수령
	/// </summary>
	[Serializable]
	public class GetMercenaryProfits : NetProxy<GetMercenaryProfits.Request, GetMercenaryProfits.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Three separate uint gold values are returned together.
			/// </summary>
			public uint v_profits_gold;
			public uint po_profits_gold;
			public uint po_gold;
		}
	}

	/// <summary>
	/// 친구고용리스트
	/// </summary>
	[Serializable]
	public class FriendMercenaryList : NetProxy<FriendMercenaryList.Request, FriendMercenaryList.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Two independent lists, both empty on a new response.
			/// </summary>
			public List<NetMercenaryRankInfo>	rankList	= new List<NetMercenaryRankInfo>();
			public List<NetFriendMercenaryInfo>	friend_list	= new List<NetFriendMercenaryInfo>();
		}
	}

	/// <summary>
	/// 친구고용정보
	/// </summary>
	[Serializable]
	public class FriendMercenaryInfo : NetProxy<FriendMercenaryInfo.Request, FriendMercenaryInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// friend_seq is a ulong here, unlike the string key in FriendCardInvenInfo.
			/// </summary>
			public ulong friend_seq;
			public ulong	card_seq;
		}

		public class Response : ResponsePacketHeader
		{
			public uint			mercenary_price;
			/// <summary>
			/// Pre-created; mercenary_price beside it is a plain uint.
			/// </summary>
			public NetCardInfo	netCardInfo				= new NetCardInfo();
		}
	}
	/// <summary>
	/// 용병고용
	/// </summary>
	[Serializable]
	public class MercenaryHire : NetProxy<MercenaryHire.Request, MercenaryHire.Response>
	{
		/// <summary>
		/// Same two ulong fields as FriendMercenaryInfo.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			// 친구토큰번호
			public ulong friend_seq;
			public ulong	card_seq;
		}

		public class Response : ResponsePacketHeader
		{
			// 용병고용비용으로 나간 잔여 골드
			public uint			po_gold;
			// 만료일시
			public DateTime expire_dt;
		}
	}

	/// <summary>
	/// 용병해고
	/// </summary>
	[Serializable]
	public class MercenaryFire : NetProxy<MercenaryFire.Request, MercenaryFire.Response>
	{
		/// <summary>
		/// Both bodies are empty; only the inherited header is sent.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 용병랭킹
	/// </summary>
	[Serializable]
	public class MercenaryRankInfo : NetProxy<MercenaryRankInfo.Request, MercenaryRankInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// A NetMercenaryRankInfo list, the type also used for rankList in FriendMercenaryList.
			/// </summary>
			public List<NetMercenaryRankInfo>	rankList				= new List<NetMercenaryRankInfo>();
		}
	}

	/// <summary>
	/// 용병소환강화
	/// </summary>
	[Serializable]
	public class MercenarySpawnEnhance : NetProxy<MercenarySpawnEnhance.Request, MercenarySpawnEnhance.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// A byte level, so values above 255 cannot be requested.
			/// </summary>
			public byte enhance_level;
		}

		public class Response : ResponsePacketHeader
		{
			/// <summary>
			/// Returns a uint po_ruby and a byte po_mercenary_spawn_enhance.
			/// </summary>
			public uint			po_ruby;
			public byte			po_mercenary_spawn_enhance;
		}
	}

	/// <summary>
	/// 길드가입수락
	/// </summary>
	[Serializable]
	public class GuildAcceptWait : NetProxy<GuildAcceptWait.Request, GuildAcceptWait.Response>
	{
		/// <summary>
		/// Both bodies are empty; only the inherited headers are sent.
		/// </summary>
		public class Request : RequestPacketHeader
		{
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 길드성문보수
	/// </summary>
	[Serializable]
	public class GuildCastleGateRepair : NetProxy<GuildCastleGateRepair.Request, GuildCastleGateRepair.Response>
	{
		public class Request : RequestPacketHeader
		{
		}
		/// <summary>
		/// Every scalar value, hit points included, is a string, and the four gates are separate
		/// fields indexed 0 to 3 rather than an array, so values must be parsed.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			// 길드 GUID
			public string guild_guid;
			// 성채데이터
			public string castle;
			// 성문데이터
			public string castle_gate;
			// 성문0 최대Hp
			public string castle_gate_0_max_hp;
			// 성문1 최대Hp
			public string castle_gate_1_max_hp;
			// 성문2 최대Hp
			public string castle_gate_2_max_hp;
			// 성문3 최대Hp
			public string castle_gate_3_max_hp;
			// 성문0 현재Hp
			public string castle_gate_0_current_hp;
			// 성문1 현재Hp
			public string castle_gate_1_current_hp;
			// 성문2 현재Hp
			public string castle_gate_2_current_hp;
			// 성문3 현재Hp
			public string castle_gate_3_current_hp;
			// 성문강화해제시간
			public string gate_upgrade_time;
			// 보유골드
			public string gold;
			// 보유한 물억목록
			public List<string> card_list = new List<string>();
		}
	}

	/// <summary>
	/// 길드성문강화
	/// </summary>
	[Serializable]
	public class GuildCastleGateUpgrade : NetProxy<GuildCastleGateUpgrade.Request, GuildCastleGateUpgrade.Response>
	{
		public class Request : RequestPacketHeader
		{
		}
		/// <summary>
		/// Mirrors the repair response, but reports coin where that response has gold, so shared
		/// handling has to read a different field.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			// 길드 GUID
			public string guild_guid;
			// 성채데이터
			public string castle;
			/// <summary>
			/// Carried as a string, like every other scalar field here.
			/// </summary>
			public string castle_gate;
			// 보유골드
			public string coin;
			// 성문0 최대Hp
			public string castle_gate_0_max_hp;
			// 성문1 최대Hp
			public string castle_gate_1_max_hp;
			// 성문2 최대Hp
			public string castle_gate_2_max_hp;
			// 성문3 최대Hp
			public string castle_gate_3_max_hp;
			// 성문0 현재Hp
			public string castle_gate_0_current_hp;
			// 성문1 현재Hp
			public string castle_gate_1_current_hp;
			// 성문2 현재Hp
			public string castle_gate_2_current_hp;
			// 성문3 현재Hp
			public string castle_gate_3_current_hp;
			// 성문강화해제시간
			public string gate_upgrade_time;
			// 보유한 물억목록
			public List<string> card_list = new List<string>();
		}
	}

	/// <summary>
	/// 길드길드성채정보얻기
	/// </summary>
	[Serializable]
	public class GuildCastleStruct : NetProxy<GuildCastleStruct.Request, GuildCastleStruct.Response>
	{
		public class Request : RequestPacketHeader
		{
		}
		/// <summary>
		/// Both values arrive as strings and need parsing before use.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			// 재료카드리스트
			public string material_card_guid;
			// 성문강화에필요한포인트
			public string castle_point;
		}
	}

	/// <summary>
	/// 길드전기본정보
	/// </summary>
	[Serializable]
	public class GuildWarSimpleInfo : NetProxy<GuildWarSimpleInfo.Request, GuildWarSimpleInfo.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		/// <summary>
		/// The state is a byte, so the type itself allows values beyond those listed in its
		/// comment.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			// 적대 길드 seq
			public string	guild_war_other_guild_seq;
			// 길드전 상태 { 0=대기/전투대기, 1=우리가 동맹 신청중, 2=상대가 동맹 신청 중, 3=전투 중 }
			public byte	guild_war_state;
			// 길드전 상태변경 시간
			public DateTime guild_war_state_time;
			// 전투시간
			public DateTime guild_war_time;
		}
	}
	
	/// <summary>
	/// 길드창설
	/// </summary>
	[Serializable]
	public class GuildCreate : NetProxy<GuildCreate.Request, GuildCreate.Response>
	{
		/// <summary>
		/// Mark layers and the auto-join setting are bytes, while names are strings.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			// 길드 자동 가입 유무
			public byte	guild_autoreg;
			// 길드명
			public string	guild_name;
			// 길드소개
			public string	guild_intro;
			// 길드심볼
			public byte	guild_mark_layer1;
			// 길드심볼배경
			public byte	guild_mark_layer2;
			/// <summary>
			/// Three uint values in camelCase, unlike the snake_case guild fields above them.
			/// </summary>
			public uint conditionUserLevel;
			public uint conditionBattlePoint;
			public uint battlePoint;
		}
		/// <summary>
		/// after_gold is a signed int here, unlike the uint balances in the card messages.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
			// 길드 토큰
			public ulong	guild_seq;
			// 소비후골드
			public int	after_gold;
		}
	}

	/// <summary>
	/// 길드창설이름중복체크
	/// </summary>
	[Serializable]
	public class GuildNameCheck : NetProxy<GuildNameCheck.Request, GuildNameCheck.Response>
	{
		public class Request : RequestPacketHeader
		{
			// 길드명
			public string	guild_name;
		}

		/// <summary>
		/// An empty body: the outcome is signalled only through the inherited header.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
		}
	}
	
	/// <summary>
	/// 길드해체(마스터만)
	/// </summary>
	[Serializable]
	public class GuildClosure : NetProxy<GuildClosure.Request, GuildClosure.Response>
	{
		public class Request : RequestPacketHeader
		{
		}

		/// <summary>
		/// Same empty body as GuildNameCheck.
		/// </summary>
		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 길드정보수정
	/// </summary>
	[Serializable]
	public class GuildInfoEdit : NetProxy<GuildInfoEdit.Request, GuildInfoEdit.Response>
	{
		/// <summary>
		/// guild_taxratio is a byte, limiting it to 0 through 255.
		/// </summary>
		public class Request : RequestPacketHeader
		{
			// 길드 공지
			public string	guild_notice;
			// 길드 소개
			public string	guild_intro;
			// 길드 자동 가입 유무
			public byte	guild_autoreg;
			// 길드 세금 저율
			public byte	guild_taxratio;
			public uint conditionUserLevel;
			public uint conditionBattlePoint;
			/// <summary>
			/// Three bool flags are sent with the values; the type itself does not tie a flag to
			/// any field.
			/// </summary>
			public bool isJoinCondition;
			public bool isNotice;
			public bool isGold;
		}

		public class Response : ResponsePacketHeader
		{
		}
	}

	/// <summary>
	/// 부마스터권한수정
	/// </summary>
	[Serializable]
	public class GuildSubMasterPermissionEdit : NetProxy<GuildSubMasterPermissionEdit.Request, GuildSubMasterPermissionEdit.Response>
	{
		public class Request : RequestPacketHeader
		{
			/// <summary>
			/// Pre-created, so callers set fields on it rather than assigning an object.
			/// </summary>
			public NetGuildPermission permission = new NetGuildPermission();
		}

		public class Response : ResponsePacketHeader
		{
		}
	}
}
