/*
 * Requests one guild by its UInt64 guild_seq and receives a single NetGuildInfo, which has no
 * initializer and so is null until set.
 */
using System;
using UnityEngine;

namespace WebPacket
{
    [Serializable]
    public class GuildInfo : NetProxy<GuildInfo.Request, GuildInfo.Response>
    {
        public class Request : RequestPacketHeader
        {
            public UInt64 guild_seq;
        }
        public class Response : ResponsePacketHeader
        {
            public NetGuildInfo guild_info;
        }
    }
}
