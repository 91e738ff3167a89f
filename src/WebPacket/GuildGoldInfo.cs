/*
 * A header-only request is answered with a single UInt64 guild_gold value.
 */
using System;
using UnityEngine;

namespace WebPacket
{
    [Serializable]
    public class GuildGoldInfo : NetProxy<GuildGoldInfo.Request, GuildGoldInfo.Response>
    {
        public class Request : RequestPacketHeader { }
        public class Response : ResponsePacketHeader
        {
            public UInt64 guild_gold;
        }
    }
}
