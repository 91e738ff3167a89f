/*
 * Requests a resource extraction with four consume_to amounts (gold, goldbar, mithril and seal)
 * and a use_cnt. The reply returns po_gold_ore, po_gold and po_seal, a list of NetRewardData
 * packages and po_mining_cnt.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 자원 추출
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_resource_extraction")]
    public class InvadeResourceExtraction : NetProxy<InvadeResourceExtraction.Request, InvadeResourceExtraction.Response>
    {

        [ProtoContract(Name = @"request_invade_resource_extraction")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Each amount is an independent uint varint. A zero amount is left out, so a request
			/// that sets only gold and use_cnt carries just tags 1 and 5.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"consume_to_gold", DataFormat = DataFormat.TwosComplement)]
			public uint consume_to_gold = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"consume_to_goldbar", DataFormat = DataFormat.TwosComplement)]
			public uint consume_to_goldbar = default(uint);
			
			[ProtoMember(3, IsRequired = false, Name = @"consume_to_mithril", DataFormat = DataFormat.TwosComplement)]
			public uint consume_to_mithril = default(uint);
			
			[ProtoMember(4, IsRequired = false, Name = @"consume_to_seal", DataFormat = DataFormat.TwosComplement)]
			public uint consume_to_seal = default(uint);
			
			[ProtoMember(5, IsRequired = false, Name = @"use_cnt", DataFormat = DataFormat.TwosComplement)]
			public uint use_cnt = default(uint);

        }

        [ProtoContract(Name = @"response_invade_resource_extraction")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// The reply's tags 1–3 hold totals as uint varints, so an absent total reads as 0.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"po_gold_ore", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold_ore = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"po_gold", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold = default(uint);
			
			[ProtoMember(3, IsRequired = false, Name = @"po_seal", DataFormat = DataFormat.TwosComplement)]
			public uint po_seal = default(uint);
			
			/// <summary>
			/// Starts empty, so no packages yields an empty list rather than null.
			/// </summary>
			[ProtoMember(4, Name = @"packages", DataFormat = DataFormat.Default)]
			public List<NetRewardData> packages = new List<NetRewardData>();
			
			/// <summary>
			/// A byte varint, the same type as mining_cnt in the invade info reply.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"po_mining_cnt", DataFormat = DataFormat.TwosComplement)]
			public byte po_mining_cnt = default(byte);

        }
        
    }
}
