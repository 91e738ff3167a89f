/*
 * Returns invasion state for an empty request. It holds invade counts, a state byte, gold ore with
 * its update time and consumption, an lp value, shield and invade timestamps, mining, enhance and
 * search counters, and the weapons and weapon troops.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 정보
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_info")]
    public class InvadeInfo : NetProxy<InvadeInfo.Request, InvadeInfo.Response>
    {

        [ProtoContract(Name = @"request_invade_info")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_invade_info")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Both counts are uint varints and read as 0 when absent.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"invade_cnt", DataFormat = DataFormat.TwosComplement)]
			public uint invade_cnt = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"invaded_cnt", DataFormat = DataFormat.TwosComplement)]
			public uint invaded_cnt = default(uint);
			
			/// <summary>
			/// A byte rather than an enum, so its values are not named here; 0 is left out and
			/// reads back as 0.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"invade_state", DataFormat = DataFormat.TwosComplement)]
			public byte invade_state = default(byte);
			
			[ProtoMember(4, IsRequired = false, Name = @"gold_ore", DataFormat = DataFormat.TwosComplement)]
			public uint gold_ore = default(uint);
			
			/// <summary>
			/// Timestamp-encoded like the other DateTime fields; each absent one reads as
			/// DateTime's default.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"gold_ore_update_time", DataFormat = DataFormat.WellKnown)]
			public DateTime gold_ore_update_time = default(DateTime);
			
			[ProtoMember(6, IsRequired = false, Name = @"consume_gold_ore", DataFormat = DataFormat.TwosComplement)]
			public uint consume_gold_ore = default(uint);
			
			[ProtoMember(7, IsRequired = false, Name = @"lp", DataFormat = DataFormat.TwosComplement)]
			public uint lp = default(uint);
			
			[ProtoMember(8, IsRequired = false, Name = @"shield_end_dt", DataFormat = DataFormat.WellKnown)]
			public DateTime shield_end_dt = default(DateTime);
			
			[ProtoMember(9, IsRequired = false, Name = @"invade_dt", DataFormat = DataFormat.WellKnown)]
			public DateTime invade_dt = default(DateTime);
			
			/// <summary>
			/// Three counters are bytes sent as varints, so each is limited to 0–255.
			/// </summary>
			[ProtoMember(10, IsRequired = false, Name = @"mining_cnt", DataFormat = DataFormat.TwosComplement)]
			public byte mining_cnt = default(byte);
			
			[ProtoMember(11, IsRequired = false, Name = @"mine_enhance", DataFormat = DataFormat.TwosComplement)]
			public byte mine_enhance = default(byte);

			[ProtoMember(12, IsRequired = false, Name = @"search_cnt", DataFormat = DataFormat.TwosComplement)]
			public byte search_cnt = default(byte);

            /// <summary>
            /// Same NetInvadeWeapon and NetInvadeWeaponTroop types as the find-match reply's
            /// weaponList and weaponTroopList, but under tags 13 and 14 instead of 3 and 4.
            /// </summary>
            [ProtoMember(13, Name = @"weapon_list", DataFormat = DataFormat.Default)]
            public List<NetInvadeWeapon> weapon_list = new List<NetInvadeWeapon>();

            /// <summary>
            /// Starts empty, as does weapon_list, so both are non-null on a constructed reply.
            /// </summary>
            [ProtoMember(14, Name = @"weapon_troop_list", DataFormat = DataFormat.Default)]
            public List<NetInvadeWeaponTroop> weapon_troop_list = new List<NetInvadeWeaponTroop>();

        }
        
    }
}
