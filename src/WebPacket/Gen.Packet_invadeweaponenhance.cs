/*
 * Enhances one invasion weapon. The request gives materials, the weapon index, an enhance type, an
 * enhance count and an is_ruby byte. The reply returns ruby and gold totals with the weapon's
 * level, enhance and evolve bytes.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 무기 강화
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_weapon_enhance")]
    public class InvadeWeaponEnhance : NetProxy<InvadeWeaponEnhance.Request, InvadeWeaponEnhance.Response>
    {

        [ProtoContract(Name = @"request_invade_weapon_enhance")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Starts empty so materials can be added directly; each one is its own nested message
			/// on the wire.
			/// </summary>
			[ProtoMember(1, Name = @"matList", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> matList = new List<NetUseMaterial>();
			
			[ProtoMember(2, IsRequired = false, Name = @"weapon_index", DataFormat = DataFormat.TwosComplement)]
			public uint weapon_index = default(uint);
			
			/// <summary>
			/// enhance_type and enhance_num are plain bytes, so no enum limits their values; each
			/// ranges 0–255.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"enhance_type", DataFormat = DataFormat.TwosComplement)]
			public byte enhance_type = default(byte);
			
			[ProtoMember(4, IsRequired = false, Name = @"enhance_num", DataFormat = DataFormat.TwosComplement)]
			public byte enhance_num = default(byte);
			
			/// <summary>
			/// A byte flag, as in the daily dungeon start request, not a bool; 0 is left out.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"is_ruby", DataFormat = DataFormat.TwosComplement)]
			public byte is_ruby = default(byte);

        }

        [ProtoContract(Name = @"response_invade_weapon_enhance")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"po_ruby", DataFormat = DataFormat.TwosComplement)]
			public uint po_ruby = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"po_gold", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold = default(uint);
			
			/// <summary>
			/// Three result bytes; each absent one reads as 0.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"po_lv", DataFormat = DataFormat.TwosComplement)]
			public byte po_lv = default(byte);
			
			[ProtoMember(4, IsRequired = false, Name = @"po_weapon_enhance", DataFormat = DataFormat.TwosComplement)]
			public byte po_weapon_enhance = default(byte);
			
			[ProtoMember(5, IsRequired = false, Name = @"po_evolve", DataFormat = DataFormat.TwosComplement)]
			public byte po_evolve = default(byte);

        }
        
    }
}
