/*
 * Starts a revenge invasion against a history entry. The request sends the history sequence. The
 * reply describes the opponent: master card, deck, weapons, formations and levels, profile fields,
 * gold ore, two skills, a shield timestamp and the guild skill list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 복수하기
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_revenge")]
    public class InvadeRevenge : NetProxy<InvadeRevenge.Request, InvadeRevenge.Response>
    {

        [ProtoContract(Name = @"request_invade_revenge")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Sent as a ulong varint, not fixed64 like the card and item sequences elsewhere.
			/// Values below 128 take one byte and the largest take ten, and the peer must read tag
			/// 1 as a varint.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"history_seq", DataFormat = DataFormat.TwosComplement)]
			public ulong history_seq = default(ulong);

        }

        /// <summary>
        /// Tags 1–11 match the find-match reply field for field. From tag 12 they differ: nick_name
        /// is 12 here and the skills are 16 and 17, there is no po_gold or po_search_cnt, and tag
        /// 20 matches again.
        /// </summary>
        [ProtoContract(Name = @"response_invade_revenge")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"master_card", DataFormat = DataFormat.Default)]
			public NetCardInfo master_card = new NetCardInfo();
			
			/// <summary>
			/// Each card is a separate nested message; the list starts empty.
			/// </summary>
			[ProtoMember(2, Name = @"invade_deck", DataFormat = DataFormat.Default)]
			public List<NetCardInfo> invade_deck = new List<NetCardInfo>();
			
			[ProtoMember(3, Name = @"weaponList", DataFormat = DataFormat.Default)]
			public List<NetInvadeWeapon> weaponList = new List<NetInvadeWeapon>();
			
			[ProtoMember(4, Name = @"weaponTroopList", DataFormat = DataFormat.Default)]
			public List<NetInvadeWeaponTroop> weaponTroopList = new List<NetInvadeWeaponTroop>();
			
			/// <summary>
			/// Formation types are varint enums; one at the zero member is not written.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"fmt_1", DataFormat = DataFormat.TwosComplement)]
			public NFormationType fmt_1 = default(NFormationType);
			
			[ProtoMember(6, IsRequired = false, Name = @"fmt_2", DataFormat = DataFormat.TwosComplement)]
			public NFormationType fmt_2 = default(NFormationType);
			
			[ProtoMember(7, IsRequired = false, Name = @"fmt_3", DataFormat = DataFormat.TwosComplement)]
			public NFormationType fmt_3 = default(NFormationType);
			
			[ProtoMember(8, IsRequired = false, Name = @"fmt_32_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_32_level = default(byte);
			
			[ProtoMember(9, IsRequired = false, Name = @"fmt_23_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_23_level = default(byte);
			
			[ProtoMember(10, IsRequired = false, Name = @"fmt_41_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_41_level = default(byte);
			
			[ProtoMember(11, IsRequired = false, Name = @"fmt_14_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_14_level = default(byte);
			
			/// <summary>
			/// Profile strings are length-prefixed and null when the reply leaves them out.
			/// </summary>
			[ProtoMember(12, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
			public string nick_name = default(string);
			
			[ProtoMember(13, IsRequired = false, Name = @"userExp", DataFormat = DataFormat.TwosComplement)]
			public uint userExp = default(uint);
			
			[ProtoMember(14, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
			public string guild_name = default(string);
			
			[ProtoMember(15, IsRequired = false, Name = @"gold_ore", DataFormat = DataFormat.TwosComplement)]
			public uint gold_ore = default(uint);
			
			/// <summary>
			/// Skill ids sit at tags 16 and 17 here, not 12 and 13 as in the find-match reply.
			/// </summary>
			[ProtoMember(16, IsRequired = false, Name = @"user_skill", DataFormat = DataFormat.TwosComplement)]
			public uint user_skill = default(uint);
			
			[ProtoMember(17, IsRequired = false, Name = @"user_special_skill", DataFormat = DataFormat.TwosComplement)]
			public uint user_special_skill = default(uint);
			
			/// <summary>
			/// A Timestamp, like shield_dt in the invade clear reply; absent means DateTime's
			/// default.
			/// </summary>
			[ProtoMember(18, IsRequired = false, Name = @"target_shield_dt", DataFormat = DataFormat.WellKnown)]
			public DateTime target_shield_dt = default(DateTime);

             /// <summary>
             /// Tag 20, with the same list type as the find-match reply; starts empty.
             /// </summary>
             [ProtoMember(20, IsRequired = false, Name = @"rivalGuildSkillInfoList", DataFormat = DataFormat.Default)]
             public List<NetGuildSkillSimpleInfo> rivalGuildSkillInfoList = new List<NetGuildSkillSimpleInfo>();

        }
        
    }
}
