/*
 * Enhances one formation type a given number of times. The reply returns the new
 * formationEnhanceLevel and afterGold.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 덱 강화
    /// </summary>
	[Serializable, ProtoContract(Name = @"formation_enhance")]
    public class FormationEnhance : NetProxy<FormationEnhance.Request, FormationEnhance.Response>
    {

        [ProtoContract(Name = @"request_formation_enhance")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"formationType", DataFormat = DataFormat.TwosComplement)]
			public NFormationType formationType = default(NFormationType);
			
			/// <summary>
			/// A uint varint; 0 is not written and reads back as 0.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"EnhanceCount", DataFormat = DataFormat.TwosComplement)]
			public uint EnhanceCount = default(uint);

        }

        [ProtoContract(Name = @"response_formation_enhance")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Reply tags start at 2. The level is a ushort varint, so it runs 0–65535, with
			/// 128–16383 taking two bytes and higher values three.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"formationEnhanceLevel", DataFormat = DataFormat.TwosComplement)]
			public ushort formationEnhanceLevel = default(ushort);
			
			[ProtoMember(3, IsRequired = false, Name = @"afterGold", DataFormat = DataFormat.TwosComplement)]
			public uint afterGold = default(uint);

        }
        
    }
}
