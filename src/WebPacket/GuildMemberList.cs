/*
 * The request asks by UInt64 guild_seq; the response returns guild_members, a list of
 * NetGuildMemberInfo with no initializer, so null until filled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace WebPacket
{
    [Serializable]
    public class GuildMemberList : NetProxy<GuildMemberList.Request, GuildMemberList.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt64 guild_seq;
        }
        public class Response : ResponsePacketHeader
        {
            public List<NetGuildMemberInfo> guild_members;
        }
    }
}
