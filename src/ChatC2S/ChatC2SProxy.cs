/*
 * Turns chat-service calls into outgoing messages. Common gives each of five calls a fixed RmiID
 * from 3001 to 3005. Proxy, a Nettention.Proud.RmiProxy, offers two overloads per call: one for a
 * single host and one for an array of hosts. Each overload creates a Message, takes its packet
 * mode from the proxy's core, writes the call's RmiID and then the arguments in parameter order,
 * and hands the message to RmiSend with the call's name and ID. The receiving side has to read the
 * fields in the same order and with the same types, so argument order here is part of the wire
 * format.
 */
namespace ChatC2S
{
    internal class Common
    {
        /// <summary>
        /// The values 3001 to 3005 are written into every message as the call's identity, so
        /// changing one changes what the receiving side sees for that call.
        /// </summary>
        public const Nettention.Proud.RmiID RequestLogon = (Nettention.Proud.RmiID)3001;
        public const Nettention.Proud.RmiID RequestChannelChange = (Nettention.Proud.RmiID)3002;
        public const Nettention.Proud.RmiID RequestChat = (Nettention.Proud.RmiID)3003;
        public const Nettention.Proud.RmiID RequestNotice = (Nettention.Proud.RmiID)3004;
        public const Nettention.Proud.RmiID RequestUserDeportation = (Nettention.Proud.RmiID)3005;
        /// <summary>
        /// Holds all five IDs in ID order and is what GetRmiIDList returns, so a new call needs an
        /// entry here as well as its own constant.
        /// </summary>
        public static Nettention.Proud.RmiID[] RmiIDList = {
            RequestLogon,
            RequestChannelChange,
            RequestChat,
            RequestNotice,
            RequestUserDeportation,
        };
    }

    internal class Proxy : Nettention.Proud.RmiProxy
    {

        /// <summary>
        /// Text names passed to RmiSend alongside the numeric ID; only the ID is written into the
        /// message body.
        /// </summary>
        private const string RmiName_RequestLogon = "RequestLogon";
        private const string RmiName_RequestChannelChange = "RequestChannelChange";
        private const string RmiName_RequestChat = "RequestChat";
        private const string RmiName_RequestNotice = "RequestNotice";
        private const string RmiName_RequestUserDeportation = "RequestUserDeportation";
        private const string RmiName_First = "RequestLogon";

        /// <summary>
        /// Single-host overload: writes authkey, roomId and sessionKey after the ID, then wraps
        /// remote in a one-element array so it reaches the same RmiSend call as the array overload,
        /// and returns whatever RmiSend returns.
        /// </summary>
        public bool RequestLogon(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string authkey, long roomId, string sessionKey)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            // Packet mode is read from core for each new message, so it follows the proxy's
            // setting at the moment of the call.
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestLogon;
            // The ID comes before all arguments, so a reader of the message meets it first.
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, authkey);
            Nettention.Proud.Marshaler.Write(__msg, roomId);
            Nettention.Proud.Marshaler.Write(__msg, sessionKey);
            Nettention.Proud.HostID[] __remotes = new Nettention.Proud.HostID[1];
            __remotes[0] = remote;

            return this.RmiSend(__remotes, rmiContext, __msg, RmiName_RequestLogon, Common.RequestLogon);
        }
        /// <summary>
        /// Array overload: same payload as the single-host version, with remotes passed to RmiSend
        /// as given.
        /// </summary>
        public bool RequestLogon(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, string authkey, long roomId, string sessionKey)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestLogon;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, authkey);
            Nettention.Proud.Marshaler.Write(__msg, roomId);
            Nettention.Proud.Marshaler.Write(__msg, sessionKey);

            return this.RmiSend(remotes, rmiContext, __msg, RmiName_RequestLogon, Common.RequestLogon);
        }

        /// <summary>
        /// Carries only roomId, written as a long.
        /// </summary>
        public bool RequestChannelChange(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long roomId)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestChannelChange;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, roomId);
            // The one-element array lets both overloads share the array-based RmiSend.
            Nettention.Proud.HostID[] __remotes = new Nettention.Proud.HostID[1];
            __remotes[0] = remote;

            return this.RmiSend(__remotes, rmiContext, __msg, RmiName_RequestChannelChange, Common.RequestChannelChange);
        }
        public bool RequestChannelChange(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long roomId)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestChannelChange;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, roomId);

            return this.RmiSend(remotes, rmiContext, __msg, RmiName_RequestChannelChange, Common.RequestChannelChange);
        }

        /// <summary>
        /// Writes eight fields in this order: nick_name, chat_type and get_type (each a single
        /// byte), chat, index, user_seq, card_index, chat_dt. If two fields of the same type were
        /// swapped, such as index and card_index, the message would still read back without error,
        /// but each value would land in the other's place.
        /// </summary>
        public bool RequestChat(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string nick_name, byte chat_type, byte get_type, string chat, int index, string user_seq, int card_index, string chat_dt)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestChat;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, nick_name);
            Nettention.Proud.Marshaler.Write(__msg, chat_type);
            Nettention.Proud.Marshaler.Write(__msg, get_type);
            Nettention.Proud.Marshaler.Write(__msg, chat);
            Nettention.Proud.Marshaler.Write(__msg, index);
            Nettention.Proud.Marshaler.Write(__msg, user_seq);
            Nettention.Proud.Marshaler.Write(__msg, card_index);
            Nettention.Proud.Marshaler.Write(__msg, chat_dt);
            Nettention.Proud.HostID[] __remotes = new Nettention.Proud.HostID[1];
            __remotes[0] = remote;

            return this.RmiSend(__remotes, rmiContext, __msg, RmiName_RequestChat, Common.RequestChat);
        }
        /// <summary>
        /// Same eight-field layout as the single-host RequestChat. Any change to the order must be
        /// made in both overloads and on the reading side.
        /// </summary>
        public bool RequestChat(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, string nick_name, byte chat_type, byte get_type, string chat, int index, string user_seq, int card_index, string chat_dt)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestChat;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, nick_name);
            Nettention.Proud.Marshaler.Write(__msg, chat_type);
            Nettention.Proud.Marshaler.Write(__msg, get_type);
            Nettention.Proud.Marshaler.Write(__msg, chat);
            Nettention.Proud.Marshaler.Write(__msg, index);
            Nettention.Proud.Marshaler.Write(__msg, user_seq);
            Nettention.Proud.Marshaler.Write(__msg, card_index);
            Nettention.Proud.Marshaler.Write(__msg, chat_dt);

            return this.RmiSend(remotes, rmiContext, __msg, RmiName_RequestChat, Common.RequestChat);
        }

        /// <summary>
        /// Writes notice as a string, interval as an int, then user_seq as a string.
        /// </summary>
        public bool RequestNotice(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string notice, int interval, string user_seq)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestNotice;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, notice);
            Nettention.Proud.Marshaler.Write(__msg, interval);
            Nettention.Proud.Marshaler.Write(__msg, user_seq);
            Nettention.Proud.HostID[] __remotes = new Nettention.Proud.HostID[1];
            __remotes[0] = remote;

            return this.RmiSend(__remotes, rmiContext, __msg, RmiName_RequestNotice, Common.RequestNotice);
        }
        public bool RequestNotice(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, string notice, int interval, string user_seq)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestNotice;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, notice);
            Nettention.Proud.Marshaler.Write(__msg, interval);
            Nettention.Proud.Marshaler.Write(__msg, user_seq);

            return this.RmiSend(remotes, rmiContext, __msg, RmiName_RequestNotice, Common.RequestNotice);
        }

        /// <summary>
        /// Carries a single string, deportation_user_seq.
        /// </summary>
        public bool RequestUserDeportation(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string deportation_user_seq)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestUserDeportation;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, deportation_user_seq);
            Nettention.Proud.HostID[] __remotes = new Nettention.Proud.HostID[1];
            __remotes[0] = remote;

            return this.RmiSend(__remotes, rmiContext, __msg, RmiName_RequestUserDeportation, Common.RequestUserDeportation);
        }
        public bool RequestUserDeportation(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, string deportation_user_seq)
        {
            Nettention.Proud.Message __msg = new Nettention.Proud.Message();
            __msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID __id = Common.RequestUserDeportation;
            __msg.Write(__id);
            Nettention.Proud.Marshaler.Write(__msg, deportation_user_seq);

            return this.RmiSend(remotes, rmiContext, __msg, RmiName_RequestUserDeportation, Common.RequestUserDeportation);
        }

        /// <summary>
        /// Returns the shared static array itself rather than building a new list, so every proxy
        /// instance reports the same five IDs.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }
}
