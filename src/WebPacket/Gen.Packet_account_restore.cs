/*
 * Restores an account using the same request fields and tags as the account link message, but the
 * reply has no fields of its own.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 계정 복구
    /// </summary>
	[Serializable, ProtoContract(Name = @"account_restore")]
    public class AccountRestore : NetProxy<AccountRestore.Request, AccountRestore.Response>
    {

        [ProtoContract(Name = @"request_account_restore")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Tags 2, 3, 5 and 6 match the link request, so both request bodies share one wire
			/// layout.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"client_version", DataFormat = DataFormat.TwosComplement)]
			public ulong client_version = default(ulong);

			[ProtoMember(3, IsRequired = false, Name = @"push_token", DataFormat = DataFormat.Default)]
			public string push_token = default(string);

			[ProtoMember(5, IsRequired = false, Name = @"social_id", DataFormat = DataFormat.Default)]
			public string social_id = default(string);
	
			/// <summary>
			/// A nested message under tag 6; it stays at its default unless assigned and is omitted
			/// from the wire when not set.
			/// </summary>
			[ProtoMember(6, IsRequired = false, Name = @"platformAuth", DataFormat = DataFormat.Default)]
			public NetPlatformAuthInfo platformAuth = default(NetPlatformAuthInfo);

        }

        [ProtoContract(Name = @"response_account_restore")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
