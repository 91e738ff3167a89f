// Stand-in for the game's servers (the service-info gateway and the game server): not the real
// server, a plain HTTP server on 127.0.0.1 that answers each packet the client posts.
// - POST <prefix>ServerInfo: the service info, unencrypted, pointing the client's game server at
//   this server.
// - POST <prefix><PacketName>: the request is the AES-256/CBC cipher text of the packet's JSON (as
//   the client's AES256Cipher writes it); the reply is {"Data": cipher} of the request's own fields,
//   overlaid by replies/<PacketName>.json when that file exists, with ret_code 0 (success) unless
//   the reply sets one.
// - A server clock that runs on with real time: the login reply's user_info.server_time (its file's
//   or a test's) is where it stands at that answer; a later reply's server_time is read from it.
// - The chat server (ChatServerStandIn) on another port of 127.0.0.1; a reply holding a chat server
//   list gives its port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServerStandIn : IDisposable
{
	// The packet key and IV of the client's protocol (NConstantsCS.Restriction).
	const string PacketKey = "YOUR_PACKET_ENCRYPT_KEY_32_CHARS";
	const string PacketIV = "YOUR_IV_16_CHARS";

	readonly HttpListener m_Listener = new HttpListener();
	readonly string m_ReplyFolder;
	Thread m_Thread;

	public int Port { get; private set; }
	public string Address { get { return string.Format("http://127.0.0.1:{0}/api/", Port); } }
	public List<string> ReceivedPackets { get; } = new List<string>();
	// The chat server, started with this one; its port goes out with the chat server lists.
	public ChatServerStandIn Chat { get; } = new ChatServerStandIn();
	// Replies set by a test for a packet, in place of its reply file.
	readonly Dictionary<string, string> m_Replies = new Dictionary<string, string>();
	// The server clock: its time at the last login answer, and the real time run since.
	DateTime m_ClockTime;
	readonly System.Diagnostics.Stopwatch m_Clock = new System.Diagnostics.Stopwatch();

	public void SetReply(string packet, string json)
	{
		lock (m_Replies)
			m_Replies[packet] = json;
	}

	public GameServerStandIn(int port, string replyFolder = null)
	{
		Port = port;
		m_ReplyFolder = replyFolder ?? Path.Combine(AppContext.BaseDirectory, "replies");
		m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
	}

	public void Start()
	{
		m_Listener.Start();
		Chat.Start();
		m_Thread = new Thread(Serve) { IsBackground = true };
		m_Thread.Start();
	}

	public void Dispose()
	{
		m_Listener.Close();
		Chat.Dispose();
	}

	void Serve()
	{
		while (m_Listener.IsListening)
		{
			HttpListenerContext context;
			try { context = m_Listener.GetContext(); }
			catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ =>
			{
				// A reply that can't be made (a broken reply file) is answered 500, as a server does.
				try { Answer(context); }
				catch (Exception e)
				{
					Console.WriteLine("game server: " + e.Message);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			});
		}
	}

	void Answer(HttpListenerContext context)
	{
		string packet = context.Request.Url.AbsolutePath.TrimEnd('/');
		packet = packet.Substring(packet.LastIndexOf('/') + 1);
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			body = reader.ReadToEnd();
		lock (ReceivedPackets)
			ReceivedPackets.Add(packet);
		Console.WriteLine("game server: " + packet);

		string reply;
		if (packet == "ServerInfo")
			reply = Reply(packet, new JsonObject { ["Code"] = 0, ["Url"] = Address, ["Msg"] = "", ["ext"] = "", ["serverType"] = 0 }).ToJsonString();
		else
			reply = new JsonObject { ["Data"] = Encrypt(Reply(packet, ParseRequest(body)).ToJsonString()) }.ToJsonString();

		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	static JsonObject ParseRequest(string body)
	{
		if (string.IsNullOrEmpty(body))
			return new JsonObject();
		JsonObject request = JsonNode.Parse(Decrypt(body.Trim())) as JsonObject ?? new JsonObject();
		request.Remove("session_key");
		request.Remove("cookie");
		return request;
	}

	// The request's fields overlaid by the packet's reply file, with ret_code 0 unless the reply sets one.
	JsonObject Reply(string packet, JsonObject reply)
	{
		string file = Path.Combine(m_ReplyFolder, packet + ".json");
		string json;
		lock (m_Replies)
			m_Replies.TryGetValue(packet, out json);
		if (json == null && File.Exists(file))
			json = File.ReadAllText(file);
		reply["ret_code"] = 0;
		if (json != null)
		{
			JsonObject stored = JsonNode.Parse(json).AsObject();
			foreach (KeyValuePair<string, JsonNode> field in stored)
				reply[field.Key] = field.Value?.DeepClone();
		}
		JsonNode loginTime = (reply["user_info"] as JsonObject)?["server_time"];
		lock (m_Clock)
		{
			if (packet == "UserLogin" && loginTime != null)
			{
				m_ClockTime = loginTime.GetValue<DateTime>();
				m_Clock.Restart();
			}
			else if (reply.ContainsKey("server_time") && m_Clock.IsRunning)
				reply["server_time"] = (m_ClockTime + m_Clock.Elapsed).ToString("s");
		}
		// A reply that names the chat servers gives this machine's chat server port.
		if (reply.ContainsKey("chatServer"))
			reply["chatServerPort"] = Chat.Port;
		if (reply.ContainsKey("chatGuildServer"))
			reply["chatGuildServerPort"] = Chat.Port;
		return reply;
	}

	static Aes CreateCipher()
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = Encoding.UTF8.GetBytes(PacketKey);
		aes.IV = Encoding.UTF8.GetBytes(PacketIV);
		return aes;
	}

	public static string Encrypt(string text)
	{
		using (Aes aes = CreateCipher())
			return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(Encoding.UTF8.GetBytes(text), 0, Encoding.UTF8.GetByteCount(text)));
	}

	public static string Decrypt(string cipher)
	{
		byte[] bytes = Convert.FromBase64String(cipher);
		using (Aes aes = CreateCipher())
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
	}
}
