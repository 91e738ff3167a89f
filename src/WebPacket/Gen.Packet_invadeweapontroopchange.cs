/*
 * Sets a weapon into a troop slot. The request gives the weapon index, troop number and slot, and
 * the reply has no fields of its own.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 무기 슬롯 변경
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_weapon_troop_change")]
    public class InvadeWeaponTroopChange : NetProxy<InvadeWeaponTroopChange.Request, InvadeWeaponTroopChange.Response>
    {

        [ProtoContract(Name = @"request_invade_weapon_troop_change")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"weapon_index", DataFormat = DataFormat.TwosComplement)]
			public uint weapon_index = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"troop_num", DataFormat = DataFormat.TwosComplement)]
			public byte troop_num = default(byte);
			
			/// <summary>
			/// troop_num and troop_slot are bytes, so each is 0–255, and a zero value is left out
			/// and read back as 0.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"troop_slot", DataFormat = DataFormat.TwosComplement)]
			public byte troop_slot = default(byte);

        }

        [ProtoContract(Name = @"response_invade_weapon_troop_change")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
