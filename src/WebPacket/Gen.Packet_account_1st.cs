/*
 * Sends a first-connection step as one NAccount1st action value; the reply adds nothing to its
 * header base.
 */
using System;
using ProtoBuf;

namespace WebPacket
{
    /// <summary>
    /// 최초 접속 완료
    /// </summary>
	[Serializable, ProtoContract(Name = @"account_1st")]
    public class Account1st : NetProxy<Account1st.Request, Account1st.Response>
    {
        [ProtoContract(Name = @"request_account_1st")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Sent as a varint of the enum's value; the enum's zero member is not written.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"actionType", DataFormat = DataFormat.TwosComplement)]
			public NAccount1st actionType = default(NAccount1st);

        }

        [ProtoContract(Name = @"response_account_1st")]
        public class Response : ResponsePacketHeader
        {


        }
    }
}
