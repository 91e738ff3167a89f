/*
 * Sends a ulong user_seq together with an NGuildGrade value; the response is an empty subclass of
 * ResponsePacketHeader.
 */
using System;
using UnityEngine;

namespace WebPacket
{
    [Serializable]
    public class GuildMemberGradeChange : NetProxy<GuildMemberGradeChange.Request, GuildMemberGradeChange.Response>
    {
        public class Request : RequestPacketHeader
        {
            public ulong		user_seq;
            public NGuildGrade	grade;
        }
        public class Response : ResponsePacketHeader { }
    }
}
