/*
 * Amplifies one item with a use_material list and a separate use_protect list. The reply gives the
 * resulting amp level, an IsSucc flag, a failType byte and a Gold value.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 아이템 증폭
    /// </summary>
	[Serializable, ProtoContract(Name = @"item_amplify")]
    public class ItemAmplify : NetProxy<ItemAmplify.Request, ItemAmplify.Response>
    {

        [ProtoContract(Name = @"request_item_amplify")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
			public ulong ItemSeq = default(ulong);
			
			[ProtoMember(2, Name = @"use_material", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();
			
			/// <summary>
			/// Kept apart from use_material under its own tag, so both lists can be sent together;
			/// an empty list writes nothing.
			/// </summary>
			[ProtoMember(3, Name = @"use_protect", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> use_protect = new List<NetUseMaterial>();

        }

        [ProtoContract(Name = @"response_item_amplify")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// A byte varint; the level reads as 0 when absent.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"result_item_amp_level", DataFormat = DataFormat.TwosComplement)]
			public byte result_item_amp_level = default(byte);
			
			/// <summary>
			/// false is not written, so an IsSucc of false arrives as an absent tag and reads as
			/// false.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"IsSucc", DataFormat = DataFormat.Default)]
			public bool IsSucc = default(bool);
			
			/// <summary>
			/// A byte, not an enum; it reads as 0 when absent.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"failType", DataFormat = DataFormat.TwosComplement)]
			public byte failType = default(byte);
			
			[ProtoMember(4, IsRequired = false, Name = @"Gold", DataFormat = DataFormat.TwosComplement)]
			public uint Gold = default(uint);

        }
        
    }
}
