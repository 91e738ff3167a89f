/*
 * A header-only request yields a UInt64 guild_seq and a grade held as a raw byte from 0 to 255.
 */
using System;
using UnityEngine;

namespace WebPacket
{
    [Serializable]
    public class GuildMyInfoUpdate : NetProxy<GuildMyInfoUpdate.Request, GuildMyInfoUpdate.Response>
    {
        public class Request : RequestPacketHeader { }
        public class Response : ResponsePacketHeader
        {
            public UInt64 guild_seq;
            public byte grade;
        }
    }
}
