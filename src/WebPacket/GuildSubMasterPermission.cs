/*
 * A header-only request returns one NetGuildPermission in permission, which has no initializer and
 * stays null until assigned.
 */
using System;
using UnityEngine;

namespace WebPacket
{
    [Serializable]
    public class GuildSubMasterPermission : NetProxy<GuildSubMasterPermission.Request, GuildSubMasterPermission.Response>
    {
        public class Request : RequestPacketHeader { }
        public class Response : ResponsePacketHeader
        {
            public NetGuildPermission permission;
        }
    }
}
