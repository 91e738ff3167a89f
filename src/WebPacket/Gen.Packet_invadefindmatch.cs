/*
 * Finds an invasion opponent. The request is empty, and the reply describes the matched side:
 * master card, deck, weapons and weapon troops, three formation types with four level bytes, two
 * skill ids, profile text, gold values, po_search_cnt and the guild skill list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 상대 찾기
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_find_match")]
    public class InvadeFindMatch : NetProxy<InvadeFindMatch.Request, InvadeFindMatch.Response>
    {

        [ProtoContract(Name = @"request_invade_find_match")]
        public class Request : RequestPacketHeader
        {


        }

        /// <summary>
        /// Tags 1–20 run without gaps. The invade revenge reply matches this layout only through
        /// tag 11 and at tag 20, so one cannot be decoded as the other.
        /// </summary>
        [ProtoContract(Name = @"response_invade_find_match")]
        public class Response : ResponsePacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"master_card", DataFormat = DataFormat.Default)]
			public NetCardInfo master_card = new NetCardInfo();
			
			/// <summary>
			/// Each card is a separate nested message; the list starts empty, so no cards yields an
			/// empty list.
			/// </summary>
			[ProtoMember(2, Name = @"invade_deck", DataFormat = DataFormat.Default)]
			public List<NetCardInfo> invade_deck = new List<NetCardInfo>();
			
			[ProtoMember(3, Name = @"weaponList", DataFormat = DataFormat.Default)]
			public List<NetInvadeWeapon> weaponList = new List<NetInvadeWeapon>();
			
			[ProtoMember(4, Name = @"weaponTroopList", DataFormat = DataFormat.Default)]
			public List<NetInvadeWeaponTroop> weaponTroopList = new List<NetInvadeWeaponTroop>();
			
			/// <summary>
			/// Three NFormationType values sent as varints; each one left at the enum's zero member
			/// is not written.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"fmt_1", DataFormat = DataFormat.TwosComplement)]
			public NFormationType fmt_1 = default(NFormationType);
			
			[ProtoMember(6, IsRequired = false, Name = @"fmt_2", DataFormat = DataFormat.TwosComplement)]
			public NFormationType fmt_2 = default(NFormationType);
			
			[ProtoMember(7, IsRequired = false, Name = @"fmt_3", DataFormat = DataFormat.TwosComplement)]
			public NFormationType fmt_3 = default(NFormationType);
			
			/// <summary>
			/// Each of the four level bytes is a varint in 0–255 under its own tag and reads as 0
			/// when absent.
			/// </summary>
			[ProtoMember(8, IsRequired = false, Name = @"fmt_32_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_32_level = default(byte);
			
			[ProtoMember(9, IsRequired = false, Name = @"fmt_23_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_23_level = default(byte);
			
			[ProtoMember(10, IsRequired = false, Name = @"fmt_41_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_41_level = default(byte);
			
			[ProtoMember(11, IsRequired = false, Name = @"fmt_14_level", DataFormat = DataFormat.TwosComplement)]
			public byte fmt_14_level = default(byte);
			
			[ProtoMember(12, IsRequired = false, Name = @"user_skill", DataFormat = DataFormat.TwosComplement)]
			public uint user_skill = default(uint);
			
			[ProtoMember(13, IsRequired = false, Name = @"user_special_skill", DataFormat = DataFormat.TwosComplement)]
			public uint user_special_skill = default(uint);
			
			/// <summary>
			/// nick_name and guild_name are length-prefixed strings, null when absent.
			/// </summary>
			[ProtoMember(14, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
			public string nick_name = default(string);
			
			[ProtoMember(15, IsRequired = false, Name = @"userExp", DataFormat = DataFormat.TwosComplement)]
			public uint userExp = default(uint);
			
			[ProtoMember(16, IsRequired = false, Name = @"guild_name", DataFormat = DataFormat.Default)]
			public string guild_name = default(string);
			
			[ProtoMember(17, IsRequired = false, Name = @"gold_ore", DataFormat = DataFormat.TwosComplement)]
			public uint gold_ore = default(uint);
			
			[ProtoMember(18, IsRequired = false, Name = @"po_gold", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold = default(uint);

			/// <summary>
			/// A byte varint in 0–255; the invade start reply also returns a po_search_cnt, under
			/// tag 3.
			/// </summary>
			[ProtoMember(19, IsRequired = false, Name = @"po_search_cnt", DataFormat = DataFormat.TwosComplement)]
			public byte po_search_cnt = default(byte);

			 /// <summary>
			 /// Tag 20 matches the invade revenge reply, where the same list uses the same tag and
			 /// type.
			 /// </summary>
			 [ProtoMember(20, IsRequired = false, Name = @"rivalGuildSkillInfoList", DataFormat = DataFormat.Default)]
			 public List<NetGuildSkillSimpleInfo> rivalGuildSkillInfoList = new List<NetGuildSkillSimpleInfo>();

        }
        
    }
}
