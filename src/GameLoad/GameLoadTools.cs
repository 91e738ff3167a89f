/*
 * Describes asset bundles and the local bundle hash list. ReadXml turns bundle-info XML text into
 * BundleInfomation records, one per child of the root element. Name, size and preload come from
 * attributes, and tags, component folders and component files come from child elements.
 * BundleInfomation.CompareTag then lets callers match bundles against tag strings. GetVersion and
 * GetPlatformFolder map four player platforms to a version string and a folder name.
 * LocalBundleInfoLoader saves and loads AssetLoader.m_LocalHashInfoList as a binary file of string
 * pairs under Application.dataPath, and SaveLocalBundleInfo writes the layout LoadLocalBundleInfo
 * reads.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;

namespace GameLoad
{
	public class PreloadObject
	{
		public string load_key = string.Empty;
		public bool use_caching;
		public bool use_preLoadTexture;

		public CachingType destroyType;
		public LoadingType loadingType;

		/// <summary>
		/// The parameter order is use_texture before use_cach, the reverse of the field order, so
		/// positional callers must keep the two flags straight.
		/// </summary>
		public PreloadObject(string key, bool use_texture, bool use_cach, CachingType destroy_type, LoadingType loading_Type)
		{
			load_key = key;
			use_caching = use_cach;
			use_preLoadTexture = use_texture;
			destroyType = destroy_type;
			loadingType = loading_Type;
		}
	}
	public class GameLoadTools
	{
		public const string szResources = "Resources/";
		public const string szStreamingAssets = "StreamingAssets/";
		public const string szBundles = "bundles/";
		public const string szBundleInfoXml = "bundle_infos.xml";
		public const string szVersionAndroid = "150330.0";
		public const string szVersionIOS = "150330.0";
		public const string szVersionWebPlayer = "150330.0";
		public const string szVersionWindows = "150330.0";
		public const string szVersionOSX = "150330.0";
		public const string szVersion = "version";
		public const string szBundleInfo = "bundleinfo";
		/// <summary>
		/// szName, szSize and szPreload are the attribute names ReadXml switches on, and szTags
		/// through szExemptionFiles are the child element names; switch cases need them to be
		/// const.
		/// </summary>
		public const string szName = "name";
		public const string szSize = "size";
		public const string szPreload = "preload";
		public const string szTags = "tags";
		public const string szComponentFolders = "component_folders";
		public const string szComponentFiles = "component_files";
		public const string szExemptionFiles = "exemption_files";



		/// <summary>
		/// Returns null for null or empty text. It also returns null when any bundle lacks a name
		/// or repeats an earlier name, so one bad entry discards the whole list; for example, two
		/// entries both named "ui" give null rather than one bundle. A root with no children yields
		/// an empty array, and malformed XML makes LoadXml throw, which is not caught here.
		/// </summary>
		public static BundleInfomation[] ReadXml(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			XmlDocument doc = new XmlDocument();
			// A null resolver stops LoadXml from fetching external DTDs or entities referenced by
			// the text.
			doc.XmlResolver = null;
			doc.LoadXml(text);
			List<BundleInfomation> bundles = new List<BundleInfomation>();
			List<string> bundleNames = new List<string>();
			XmlNode root = doc.DocumentElement;
			if (root != null)
			{
				for (XmlNode nodes = root.FirstChild; nodes != null; nodes = nodes.NextSibling)
				{
					BundleInfomation bundle = new BundleInfomation();
					foreach (XmlAttribute attr in nodes.Attributes)
					{
						switch (attr.Name)
						{
						case szName:
							bundle.Name = attr.Value;
							break;
						case szSize:
							// Size and preload are converted by NEncoder, and any attribute other
							// than name, size and preload is ignored.
							bundle.Size = NEncoder.StrToLong(attr.Value);
							break;
						case szPreload:
							bundle.IsPreload = NEncoder.StrToBool(attr.Value);
							break;
						default:
							break;
						}
					}
					for (XmlNode child = nodes.FirstChild; child != null; child = child.NextSibling)
					{
						if (string.IsNullOrEmpty(child.Name))
							continue;

						switch (child.Name)
						{
						case szTags:
							if (!string.IsNullOrEmpty(child.InnerText))
							{
								// Tags are stored lowercased and may repeat, unlike the folders
								// and files below, which are deduplicated by exact, case-sensitive
								// text.
								bundle.Tags.Add(child.InnerText.ToLower());
							}
							break;
						case szComponentFolders:
							if (!string.IsNullOrEmpty(child.InnerText) && false == bundle.ComponentFolders.Contains(child.InnerText))
							{
								bundle.ComponentFolders.Add(child.InnerText);
							}
							break;
						case szComponentFiles:
							if (!string.IsNullOrEmpty(child.InnerText) && false == bundle.ComponentFiles.Contains(child.InnerText))
							{
								bundle.ComponentFiles.Add(child.InnerText);
							}
							break;
						// exemption_files elements are skipped, so ExemptionFiles stays empty for
						// parsed bundles.
						case szExemptionFiles:
							break;
						default:
							break;
						}
					}
					// bundleNames holds the names already accepted; the Contains check is
					// case-sensitive, so "UI" and "ui" count as different bundles.
					if (false == string.IsNullOrEmpty(bundle.Name) && false == bundleNames.Contains(bundle.Name))
					{
						bundleNames.Add(bundle.Name);
						bundles.Add(bundle);
					}
					else
					{
						return null;
					}
				}
			}
			doc = null;
			return bundles.ToArray();
		}
		/// <summary>
		/// Only the Android, iPhone, Windows player and OSX player platforms get a version; editor
		/// and all other platforms get null, which callers must handle.
		/// </summary>
		public static string GetVersion(RuntimePlatform platform)
		{
			switch (platform)
			{
			case RuntimePlatform.Android:
				return szVersionAndroid;
			case RuntimePlatform.IPhonePlayer:
				return szVersionIOS;
			case RuntimePlatform.WindowsPlayer:
				return szVersionWindows;
			case RuntimePlatform.OSXPlayer:
				return szVersionOSX;
			default:
				return null;
			}
		}
		/// <summary>
		/// Covers the same platform set as GetVersion; anything else, including editor platforms,
		/// returns null rather than a folder name.
		/// </summary>
		public static string GetPlatformFolder(RuntimePlatform platform)
		{
			switch (platform)
			{
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "iOS";
			case RuntimePlatform.WindowsPlayer:
				return "Windows";
			case RuntimePlatform.OSXPlayer:
				return "OSX";
			default:
				return null;
			}
		}
	}

	/// <summary>
	/// One bundle entry as filled by ReadXml; the list fields start as empty lists, so new
	/// instances can be searched or added to directly.
	/// </summary>
	public class BundleInfomation
	{
		public string Name = string.Empty;
		public long Size;
		public bool IsPreload;
		public List<string> Tags = new List<string>();
		public List<string> ComponentFolders = new List<string>();
		public List<string> ComponentFiles = new List<string>();
		public List<string> ExemptionFiles = new List<string>();

		public BundleInfomation() { }
		/// <summary>
		/// Returns true when at least one entry of compares matches a tag; a null or empty array
		/// gives false, and null or empty entries never match.
		/// </summary>
		public bool CompareTag(string[] compares)
		{
			if (compares == null) return false;
			foreach (string tag in compares)
			{
				if (CompareTag(tag))
				{
					return true;
				}
			}
			return false;
		}
		public bool CompareTag(string compare)
		{
			if (string.IsNullOrEmpty(compare))
				return false;
			// Matching is ordinal and ignores case, so "Shared" matches the "shared" that ReadXml
			// stored lowercased.
			if (Tags.FindIndex(delegate(string s) { return string.Compare(compare, s, System.StringComparison.OrdinalIgnoreCase) == 0; }) >= 0)
			{
				return true;
			}
			return false;
		}
	}

	public class LocalBundleInfoLoader
	{
		/// <summary>
		/// Reads an Int32 count followed by that many key/value pairs of length-prefixed strings. A
		/// missing or zero-length file leaves AssetLoader.m_LocalHashInfoList untouched. The
		/// returned dictionary is never filled here; the pairs go to
		/// AssetLoader.m_LocalHashInfoList instead.
		/// </summary>
		public static Dictionary<string, string> LoadLocalBundleInfo()
		{
			string filePath = string.Format("{0}/{1}", Application.dataPath, "localBundleInfoList.bytes");
			Dictionary<string, string> m_JsonList = new Dictionary<string, string>();
			if (File.Exists(filePath))
			{
				StreamReader sr = new StreamReader(filePath);
				if(sr.BaseStream != null && sr.BaseStream.Length > 0)
				{
					BinaryReader br = new BinaryReader(sr.BaseStream);
					try
					{
						Dictionary<string, string> hashInfoList = new Dictionary<string, string>();
						int count = br.ReadInt32();
						for (int i = 0; i < count; i++)
						{
							string key = br.ReadString();
							// A repeated key overwrites the earlier value instead of throwing, as
							// Add would.
							hashInfoList[key] = br.ReadString();
						}
						// The shared list is replaced only after every pair was read; a truncated
						// file raises EndOfStreamException, an IOException, which is swallowed, so
						// the previous list stays.
						AssetLoader.m_LocalHashInfoList = hashInfoList;
					}
					catch (IOException)
					{
					}
				}
				// Closing the reader also closes the base stream the BinaryReader was using.
				sr.Close();
			}
			return m_JsonList;
		}
		public static void SaveLocalBundleInfo()
		{
			string filePath = string.Format("{0}/{1}", Application.dataPath, "localBundleInfoList.bytes");
			// StreamWriter creates or overwrites the file, and only its base stream is written,
			// through the BinaryWriter.
			StreamWriter sw = new StreamWriter(filePath);
			BinaryWriter bw = new BinaryWriter(sw.BaseStream);
			Dictionary<string, string> hashInfoList = AssetLoader.m_LocalHashInfoList;
			// A null list is saved as a count of zero, which LoadLocalBundleInfo reads back as an
			// empty dictionary.
			bw.Write(hashInfoList != null ? hashInfoList.Count : 0);
			if (hashInfoList != null)
			{
				foreach (KeyValuePair<string, string> pair in hashInfoList)
				{
					// Null values are written as empty strings, so reading the file back gives ""
					// where null was.
					bw.Write(pair.Key ?? string.Empty);
					bw.Write(pair.Value ?? string.Empty);
				}
			}
			// Flush pushes the BinaryWriter's buffered data to the stream before the writer closes
			// it.
			bw.Flush();
			sw.Close();
		}
	}
}
