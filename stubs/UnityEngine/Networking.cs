// Stand-in for the Unity engine API: WWW, WWWForm and UnityEngine.Networking.UnityWebRequest, doing real HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// One HTTP exchange run on the thread pool; the engine objects poll it.
	internal sealed class HttpTransfer
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		static int s_InFlight;
		internal static bool AnyInFlight { get { return Volatile.Read(ref s_InFlight) > 0; } }
		public byte[] Bytes = new byte[0];
		public string Error;
		public long ResponseCode;
		public bool NetworkError;
		public Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public bool Done { get { return m_Done; } }

		// EngineHost.HttpHost; from the environment variable UNITY_HTTP_HOST unless the host sets it.
		public static string HostOverride = Environment.GetEnvironmentVariable("UNITY_HTTP_HOST");

		/// <summary>
		/// With a host override set, every non-file request goes over plain http to that host,
		/// keeping only the path and query. The scheme, host and port of the given URL are dropped,
		/// while Unity sends to the URL as given.
		/// </summary>
		static Uri Redirect(Uri uri)
		{
			if (string.IsNullOrEmpty(HostOverride) || uri.IsFile)
				return uri;
			return new Uri("http://" + HostOverride + uri.PathAndQuery);
		}

		public HttpTransfer(string url, string method, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
		{
			if (timeoutSeconds > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
			Interlocked.Increment(ref s_InFlight);
			Task.Run(() => Run(url, method, body, headers));
		}

		async Task Run(string url, string method, byte[] body, IDictionary<string, string> headers)
		{
			try
			{
				Uri uri = Redirect(new Uri(url));
				if (uri.IsFile)
				{
					if (File.Exists(uri.LocalPath)) { Bytes = File.ReadAllBytes(uri.LocalPath); ResponseCode = 200; }
					else { Error = "Couldn't open file " + uri.LocalPath; NetworkError = true; }
					return;
				}
				using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), uri))
				{
					string contentType = null;
					if (headers != null)
					{
						foreach (KeyValuePair<string, string> h in headers)
						{
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
							else if (string.Equals(h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
							else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
					if (body != null)
					{
						req.Content = new ByteArrayContent(body);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage resp = await s_Client.SendAsync(req, m_Cancel.Token))
					{
						ResponseCode = (long)resp.StatusCode;
						foreach (var h in resp.Headers) ResponseHeaders[h.Key] = string.Join(", ", h.Value);
						foreach (var h in resp.Content.Headers) ResponseHeaders[h.Key] = string.Join(", ", h.Value);
						Bytes = await resp.Content.ReadAsByteArrayAsync();
						if (ResponseCode >= 400) Error = ResponseCode + " " + resp.ReasonPhrase;
					}
				}
			}
			catch (OperationCanceledException) { Error = m_Cancel.IsCancellationRequested ? "Request timeout" : "Request aborted"; NetworkError = true; }
			catch (HttpRequestException e)
			{
				NetworkError = true;
				Error = e.InnerException is System.Net.Sockets.SocketException se && se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
					? "Couldn't resolve host name" : e.InnerException is System.Net.Sockets.SocketException ? "Cannot connect to destination host" : e.Message;
			}
			catch (Exception e) { NetworkError = true; Error = e.Message; }
			finally { m_Done = true; Interlocked.Decrement(ref s_InFlight); }
		}

		public void Abort() { m_Cancel.Cancel(); }
		public string Text
		{
			get
			{
				byte[] b = Bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
		readonly List<string[]> m_Files = new List<string[]>();   // { fileName, mimeType } per binary field
		readonly string m_Boundary = "----form" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? ""))); m_Files.Add(null); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
			m_Files.Add(new[] { fileName ?? "file.dat", mimeType ?? "application/octet-stream" });
		}
		bool Multipart { get { return m_Files.Exists(f => f != null); } }

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" } };
			}
		}
		public byte[] data
		{
			get
			{
				MemoryStream ms = new MemoryStream();
				if (!Multipart)
				{
					for (int i = 0; i < m_Fields.Count; i++)
					{
						string part = (i > 0 ? "&" : "") + WWW.EscapeURL(m_Fields[i].Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(m_Fields[i].Value));
						byte[] b = Encoding.UTF8.GetBytes(part);
						ms.Write(b, 0, b.Length);
					}
					return ms.ToArray();
				}
				for (int i = 0; i < m_Fields.Count; i++)
				{
					string head = "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + m_Fields[i].Key + "\"";
					if (m_Files[i] != null) head += "; filename=\"" + m_Files[i][0] + "\"\r\nContent-Type: " + m_Files[i][1];
					else head += "\r\nContent-Type: text/plain; charset=\"utf-8\"";
					byte[] hb = Encoding.UTF8.GetBytes(head + "\r\n\r\n");
					ms.Write(hb, 0, hb.Length);
					ms.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
					ms.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				ms.Write(end, 0, end.Length);
				return ms.ToArray();
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly HttpTransfer m_Transfer;
		readonly string m_Url;
		string m_CacheVersion;
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Transfer = new HttpTransfer(url, postData != null ? "POST" : "GET", postData, headers, 0);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0u); }
		/// <summary>
		/// Always downloads anew and ignores crc. The version is recorded through
		/// Caching.MarkCached only when assetBundle is first read, whereas Unity serves an already
		/// cached bundle of that version without downloading.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url) { m_CacheVersion = version.ToString() }; }
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return LoadFromCacheOrDownload(url, hash, 0u); }
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return new WWW(url) { m_CacheVersion = hash.ToString() }; }

		public static string EscapeURL(string s) { return s == null ? null : WebUtility.UrlEncode(s); }
		/// <summary>
		/// The encoding argument is ignored and UTF-8 is always used, while Unity escapes with the
		/// given encoding.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
		public static string UnEscapeURL(string s) { return s == null ? null : WebUtility.UrlDecode(s); }
		public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }

		public override bool keepWaiting { get { return !m_Transfer.Done; } }
		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Transfer.Done; } }
		/// <summary>
		/// Jumps from 0 to 1 on completion, with none of the fractional progress Unity reports
		/// while downloading.
		/// </summary>
		public float progress { get { return m_Transfer.Done ? 1f : 0f; } }
		public float uploadProgress { get { return m_Transfer.Done ? 1f : 0f; } }
		public int bytesDownloaded { get { return m_Transfer.Done ? m_Transfer.Bytes.Length : 0; } }
		public string error { get { return m_Transfer.Done ? m_Transfer.Error : null; } }
		public byte[] bytes { get { return m_Transfer.Done ? m_Transfer.Bytes : new byte[0]; } }
		public string text { get { return m_Transfer.Done ? m_Transfer.Text : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_Transfer.Done ? new Dictionary<string, string>(m_Transfer.ResponseHeaders) : new Dictionary<string, string>(); } }
		/// <summary>
		/// Returns a new blank 2x2 texture named after the URL, instead of decoding the downloaded
		/// image as Unity does.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
		/// <summary>
		/// The clip is empty and named after the URL; the downloaded audio is not decoded as Unity
		/// would.
		/// </summary>
		public AudioClip GetAudioClip() { return new AudioClip { name = url }; }
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(); }
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Transfer.Done || m_Transfer.Error != null) return null;
				if (m_Bundle == null)
				{
					m_Bundle = AssetBundle.LoadFromMemory(m_Transfer.Bytes);
					m_Bundle.name = Path.GetFileName(new Uri(m_Url).AbsolutePath);
					if (m_CacheVersion != null) Caching.MarkCached(m_Url, m_CacheVersion);
				}
				return m_Bundle;
			}
		}
		public void Dispose() { if (!m_Transfer.Done) m_Transfer.Abort(); }
	}

	// Legacy networking: only the local player's address is read (sent as log info); the
	// headless player reports the loopback address.
	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] m_Data;
		public bool isDone { get; internal set; }
		public byte[] data { get { return m_Data; } }
		public string text
		{
			get
			{
				if (m_Data == null) return null;
				int skip = m_Data.Length >= 3 && m_Data[0] == 0xEF && m_Data[1] == 0xBB && m_Data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Data, skip, m_Data.Length - skip);
			}
		}
		public void Dispose() { }
	}
	public sealed class DownloadHandlerBuffer : DownloadHandler { }
	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		public DownloadHandlerAssetBundle(string url, uint crc) { }
		/// <summary>
		/// Loads a new bundle from the data on each read, where Unity hands back the one bundle it
		/// built.
		/// </summary>
		public AssetBundle assetBundle { get { return m_Data != null ? AssetBundle.LoadFromMemory(m_Data) : null; } }
	}

	public class UploadHandler : IDisposable
	{
		internal byte[] m_Data;
		public byte[] data { get { return m_Data; } }
		public string contentType { get; set; }
		public void Dispose() { }
	}
	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { m_Data = data; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		HttpTransfer m_Transfer;
		bool m_Finished;

		public UnityWebRequest() { method = kHttpVerbGET; }
		public UnityWebRequest(string url) : this() { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
		}

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
		public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
		public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
		public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
		public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData)); }
		public static UnityWebRequest Post(string uri, string postData)
		{
			byte[] body = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(WWW.EscapeURL(postData));
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), body != null ? new UploadHandlerRaw(body) : null);
			if (r.uploadHandler != null) r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
			foreach (KeyValuePair<string, string> h in formData.headers) r.SetRequestHeader(h.Key, h.Value);
			return r;
		}
		public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> f in formFields) form.AddField(f.Key, f.Value);
			return Post(uri, form);
		}
		public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, 0u), null); }
		public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return GetAssetBundle(uri); }
		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) { return GetAssetBundle(uri); }
		public static string EscapeURL(string s) { return WWW.EscapeURL(s); }
		public static string UnEscapeURL(string s) { return WWW.UnEscapeURL(s); }

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		/// <summary>
		/// chunkedTransfer, useHttpContinue and redirectLimit are only stored. SendWebRequest does
		/// not pass them on, so redirects follow the shared client's own handling.
		/// </summary>
		public bool chunkedTransfer { get; set; }
		public bool useHttpContinue { get; set; }
		public int redirectLimit { get; set; } = 32;
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public bool disposeDownloadHandlerOnDispose { get; set; } = true;
		public bool disposeUploadHandlerOnDispose { get; set; } = true;

		public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }
		public string GetRequestHeader(string name) { return m_Headers.TryGetValue(name, out string v) ? v : null; }

		/// <summary>
		/// Each call starts a new transfer, while Unity throws when a request is sent twice.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			Dictionary<string, string> headers = new Dictionary<string, string>(m_Headers);
			if (uploadHandler != null && uploadHandler.contentType != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
			m_Transfer = new HttpTransfer(url, method, uploadHandler?.data, headers, timeout);
			UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
			return AsyncOperation.Pending(op, o => isDone);
		}
		[Obsolete("use SendWebRequest")]
		public AsyncOperation Send() { return SendWebRequest(); }
		public void Abort() { m_Transfer?.Abort(); }

		/// <summary>
		/// The download handler gets the response bytes only when isDone is first read as true.
		/// Until then its data stays null, even after the transfer has finished.
		/// </summary>
		public bool isDone
		{
			get
			{
				if (m_Transfer == null || !m_Transfer.Done) return false;
				if (!m_Finished)
				{
					m_Finished = true;
					if (downloadHandler != null) { downloadHandler.m_Data = m_Transfer.Bytes; downloadHandler.isDone = true; }
				}
				return true;
			}
		}
		public bool isNetworkError { get { return isDone && m_Transfer.NetworkError; } }
		public bool isHttpError { get { return isDone && !m_Transfer.NetworkError && m_Transfer.ResponseCode >= 400; } }
		public string error { get { return isDone ? m_Transfer.Error : null; } }
		public long responseCode { get { return isDone ? m_Transfer.ResponseCode : 0; } }
		/// <summary>
		/// Reports 0.5 for the whole time a transfer runs, and uploadProgress reports 1 as soon as
		/// one starts, rather than measured progress.
		/// </summary>
		public float downloadProgress { get { return isDone ? 1f : m_Transfer != null ? 0.5f : 0f; } }
		public float uploadProgress { get { return m_Transfer != null ? 1f : 0f; } }
		public ulong downloadedBytes { get { return isDone ? (ulong)m_Transfer.Bytes.Length : 0ul; } }
		public string GetResponseHeader(string name) { return isDone && m_Transfer.ResponseHeaders.TryGetValue(name, out string v) ? v : null; }
		public Dictionary<string, string> GetResponseHeaders() { return isDone ? new Dictionary<string, string>(m_Transfer.ResponseHeaders) : null; }
		/// <summary>
		/// Only aborts a running transfer; the disposeDownloadHandlerOnDispose and
		/// disposeUploadHandlerOnDispose flags are not consulted.
		/// </summary>
		public void Dispose() { if (m_Transfer != null && !m_Transfer.Done) m_Transfer.Abort(); }
	}
}
