/*
 * Fetches invasion history with an empty request; the reply holds a list of NetInvadeHistory
 * records.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 침공 기록 리스트
    /// </summary>
	[Serializable, ProtoContract(Name = @"invade_history_list")]
    public class InvadeHistoryList : NetProxy<InvadeHistoryList.Request, InvadeHistoryList.Response>
    {

        [ProtoContract(Name = @"request_invade_history_list")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_invade_history_list")]
        public class Response : ResponsePacketHeader
        {
			
			/// <summary>
			/// Starts empty, so a reply with no history gives an empty list instead of null;
			/// entries keep the order they arrive in.
			/// </summary>
			[ProtoMember(1, Name = @"invade_history_list", DataFormat = DataFormat.Default)]
			public List<NetInvadeHistory> invade_history_list = new List<NetInvadeHistory>();

        }
        
    }
}
