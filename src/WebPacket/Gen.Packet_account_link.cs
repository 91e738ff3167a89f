/*
 * Links the account to a platform. The request sends the client version, push token, social id and
 * NetPlatformAuthInfo, and the reply returns a nickname and a user level.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 계정 연동
    /// </summary>
	[Serializable, ProtoContract(Name = @"account_link")]
    public class AccountLink : NetProxy<AccountLink.Request, AccountLink.Response>
    {

        [ProtoContract(Name = @"request_account_link")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Tags start at 2. client_version is a 64-bit varint, so small versions take few bytes
			/// while the full range needs up to 10.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"client_version", DataFormat = DataFormat.TwosComplement)]
			public ulong client_version = default(ulong);

			[ProtoMember(3, IsRequired = false, Name = @"push_token", DataFormat = DataFormat.Default)]
			public string push_token = default(string);

			[ProtoMember(5, IsRequired = false, Name = @"social_id", DataFormat = DataFormat.Default)]
			public string social_id = default(string);

			/// <summary>
			/// The default(...) initializer leaves the field at the type's default until a caller
			/// assigns an auth object.
			/// </summary>
			[ProtoMember(6, IsRequired = false, Name = @"platformAuth", DataFormat = DataFormat.Default)]
			public NetPlatformAuthInfo platformAuth = default(NetPlatformAuthInfo);

        }

        [ProtoContract(Name = @"response_account_link")]
        public class Response : ResponsePacketHeader
        {			
			
			/// <summary>
			/// Length-prefixed strings read back as null when the reply leaves them out.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
			public string nick_name = default(string);
			
			[ProtoMember(2, IsRequired = false, Name = @"user_level", DataFormat = DataFormat.TwosComplement)]
			public uint user_level = default(uint);

        }
        
    }
}
