/*
 * Loads static game tables from TextAsset files fetched through AssetLoader into NDataManager's
 * lists and dictionaries. The tables cover post senders, item amplify rates, daily and epic
 * dungeons, dice events, raids and raid rewards, defence tools, account skills, card special
 * rebirth recipes and unequip prices. Every loader checks and sets its own flag before doing any
 * work, and it advances the loading progress once per configured path. Five of the loaders can
 * read a single binary-serialized file when m_ReadFromBin is set. In XML mode, each child of a
 * file's root element is one record, and that record's child elements are fields, matched by name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

/** @addtogroup DataManagement
 *  @{
 */
public partial class NDataManager : MonoBehaviour
{
	/// <summary>
	/// Fills m_PostSenderData from one binary-serialized list, or by appending one NPostSenderData
	/// per record of every XML path. After a completed load, the path list is cleared and set to
	/// null.
	/// </summary>
	private void LoadPostSenderData()
	{
		// The flag is set before any loading is done, so a second call returns at once, even if
		// the first call stopped early on a missing file.
		if(m_PostSenderDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_PostSenderDataLoad = true;
		
		// Binary mode reads a single prebuilt file in place of all the XML paths.
		if (m_ReadFromBin == true)
		{
			// Progress is still advanced once per XML path, so the loading total matches XML mode.
			// With three paths, three steps are added even though only one file is read.
			for (int i = 0; i < m_xmlPostSendePaths.Count; ++i)
				AddLoadingProgress();
			
			// Only the first path is used here; its .xml extension is swapped for .bytes through
			// NUtil.ReplaceExt.
			string path = NUtil.ReplaceExt(m_xmlPostSendePaths[0], ".xml", ".bytes");
			
			// assetBundle 에서 file path로 TextAsset을 가져온다.
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			
			// The StreamReader only wraps the in-memory bytes; the formatter reads from its
			// BaseStream directly.
			System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(tAsset.bytes));
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			
			// The deserialized list replaces m_PostSenderData outright instead of merging into it.
			// The cast throws InvalidCastException if the file holds a different type.
			m_PostSenderData = (List<NPostSenderData>)formatter.Deserialize(sr.BaseStream);
			sr.Close();
			
			// After this point m_xmlPostSendePaths is null, so any later code touching it has to
			// allow for null.
			m_xmlPostSendePaths.Clear();
			m_xmlPostSendePaths = null;
		}
		else
		{
			// XML mode reads the paths in order and appends to the existing list, so records from
			// all the files end up together.
			foreach (string PostSenderDataPath in m_xmlPostSendePaths)
			{
				AddLoadingProgress();
				
				TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(PostSenderDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
				// A missing or empty asset stops the load at that file: later paths are not read
				// and the path list is left as it is.
				if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
				{
					Debug.LogError("LoadPostSenderData::xml" + PostSenderDataPath + " not exist.");
					return;
				}
				
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver set, XmlDocument does not fetch external DTDs or entities
				// referenced by the text.
				xmlDoc.XmlResolver = null;
				
				// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
				xmlDoc.LoadXml(tAsset.text);
				
				XmlNode main = xmlDoc.DocumentElement;
				// Each child of the root element is one record; its own children are the fields,
				// matched by element name.
				for (XmlNode child = main.FirstChild; child != null; child = child.NextSibling)
				{
					NPostSenderData tPostSenderData = new NPostSenderData();
					
					for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
					{
						// Element names not listed in the switch are ignored, and the matching
						// field keeps its default value.
						switch (node.Name)
						{
						case "id":
							// XmlConvert.ToInt32 throws FormatException on non-numeric text, which
							// aborts the rest of the load.
							tPostSenderData.m_SenderIndex = XmlConvert.ToInt32(node.InnerText);
							break;
						case "senderNs":
							tPostSenderData.m_SenderNs = node.InnerText;
							break;
						case "senderSpriteName":
							tPostSenderData.m_SenderSpriteName = node.InnerText;
							break;
						}
					}
					
					// Records are appended without checking their ids, so duplicate ids remain as
					// separate entries.
					m_PostSenderData.Add(tPostSenderData);
				}
				
				xmlDoc = null;
			}
			
			m_xmlPostSendePaths.Clear();
			m_xmlPostSendePaths = null;
		}
	}
	
	/// <summary>
	/// Follows the same two-mode flow as LoadPostSenderData and fills m_NItemAmplifyData with rows
	/// of integer rate fields.
	/// </summary>
	public void LoadItemAmplifyData()
	{
		if(m_NItemAmplifyDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_NItemAmplifyDataLoad = true;
		
		if (m_ReadFromBin == true)
		{
			for (int i = 0; i < m_xmlItemAmplifyDataPath.Count; ++i)
				AddLoadingProgress();
			
			string path = NUtil.ReplaceExt(m_xmlItemAmplifyDataPath[0], ".xml", ".bytes");
			
			// assetBundle 에서 file path로 TextAsset을 가져온다.
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			
			System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(tAsset.bytes));
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			
			// Binary mode assigns the whole deserialized list, replacing anything already in
			// m_NItemAmplifyData.
			m_NItemAmplifyData = (List<NItemAmplifyData>)formatter.Deserialize(sr.BaseStream);
			sr.Close();
			
			m_xmlItemAmplifyDataPath.Clear();
			m_xmlItemAmplifyDataPath = null;
		}
		else
		{
			foreach (string ItemAmplifyDataPath in m_xmlItemAmplifyDataPath)
			{
				AddLoadingProgress();
				
				TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(ItemAmplifyDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
				if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
				{
					Debug.LogError("LoadItemAmplifyData::xml" + ItemAmplifyDataPath + " not exist.");
					return;
				}
				
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				
				// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
				xmlDoc.LoadXml(tAsset.text);
				
				XmlNode main = xmlDoc.DocumentElement;
				for (XmlNode child = main.FirstChild; child != null; child = child.NextSibling)
				{
					NItemAmplifyData tItemAmplifyData = new NItemAmplifyData();
					
					for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
					{
						// Rates are stored exactly as read; nothing here checks them against each
						// other or against a total.
						switch (node.Name)
						{
						case "id":
							tItemAmplifyData.id = XmlConvert.ToInt32(node.InnerText);
							break;
						case "amplifyId":
							tItemAmplifyData.amplifyId = XmlConvert.ToInt32(node.InnerText);
							break;
						case "successRate":
							tItemAmplifyData.successRate = XmlConvert.ToInt32(node.InnerText);
							break;
						case "failRate":
							tItemAmplifyData.failRate = XmlConvert.ToInt32(node.InnerText);
							break;
						case "downRate":
							tItemAmplifyData.downRate = XmlConvert.ToInt32(node.InnerText);
							break;
						case "resetRate":
							tItemAmplifyData.resetRate = XmlConvert.ToInt32(node.InnerText);
							break;
						case "destroyRate":
							tItemAmplifyData.destroyRate = XmlConvert.ToInt32(node.InnerText);
							break;
						// The XML element protectTicket is stored in the useProtectTicket field.
						case "protectTicket":
							tItemAmplifyData.useProtectTicket = XmlConvert.ToInt32(node.InnerText);
							break;
						}
					}

					// Rows are appended with no id check, so repeated ids stay in the list.
					m_NItemAmplifyData.Add(tItemAmplifyData);
				}
				
				xmlDoc = null;
			}
			
			m_xmlItemAmplifyDataPath.Clear();
			m_xmlItemAmplifyDataPath = null;
		}
	}
	
	/// <summary>
	/// XML-only loader that builds NDailyDungeonData entries, each with a nested list of stage
	/// entries, and appends them to m_DailyDungeonDataList. It has no binary branch, and its path
	/// list is kept after loading.
	/// </summary>
	public void LoadDailyDungeonData()
	{
		if(m_DailyDungeonDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_DailyDungeonDataLoad = true;
		
		foreach (string DailyDungeonDataPath in m_xmlDailyDungeonDataPath)
		{
			AddLoadingProgress();
			
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(DailyDungeonDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
			{
				Debug.LogError("LoadDailyDungeonData::xml" + DailyDungeonDataPath + " not exist.");
				return;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
			xmlDoc.LoadXml(tAsset.text);
			
			XmlNode abilityList = xmlDoc.DocumentElement;
			for (XmlNode child = abilityList.FirstChild; child != null; child = child.NextSibling)
			{
				NDailyDungeonData tDailyDungeonData = new NDailyDungeonData();
				
				for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
				{
					switch (node.Name)
					{
					case "id":
						tDailyDungeonData.id = XmlConvert.ToInt32(node.InnerText);
						break;
					// dailyDungeon holds a list of child elements, and the inner loop walks
					// through every one of them.
					case "dailyDungeon":
					{
						for (XmlNode node1 = node.FirstChild; node1 != null; node1 = node1.NextSibling)
						{
							// A stage entry is created for every child node and added after the
							// switch. A child not named DungeonInfo therefore still adds an entry
							// whose fields are left at their defaults.
							NDailyDungeonStageData tDailyDungeonStageData = new NDailyDungeonStageData();
							
							switch (node1.Name)
							{
							case "DungeonInfo":
							{
								for (XmlNode node2 = node1.FirstChild; node2 != null; node2 = node2.NextSibling)
								{
									switch (node2.Name)
									{
									case "type":
										// Difficulty text is converted by
										// NDailyDungeonStageData.StrToNDifficultyType.
										tDailyDungeonStageData.difficulty = NDailyDungeonStageData.StrToNDifficultyType(node2.InnerText);
										break;
									case "stageId":
										tDailyDungeonStageData.stageId = XmlConvert.ToInt32(node2.InnerText);
										break;
									}
								}
							}
								break;
							}
							
							tDailyDungeonData.stageData.Add(tDailyDungeonStageData);
						}
					}
						break;
					case "NameNS":
						tDailyDungeonData.nameNs = node.InnerText;
						break;
					case "DayOfWeek":
						// StrToDayOfWeekType is called on the record being built, not as a static
						// helper.
						tDailyDungeonData.DayOfWeek = tDailyDungeonData.StrToDayOfWeekType(node.InnerText);
						break;
					}
				}
				
				// The list does not check ids, so repeated ids are all kept.
				m_DailyDungeonDataList.Add(tDailyDungeonData);
			}
			
			xmlDoc = null;
		}
	}
	
	/// <summary>
	/// Two-mode loader for dice events, keyed by m_Id in m_DiceEventDataMap.
	/// </summary>
	public void LoadDiceEventData()
	{
		if(m_DiceEventDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_DiceEventDataLoad = true;
		
		if (m_ReadFromBin == true)
		{
			for (int i = 0; i < m_xmlDiceEventDataPath.Count; ++i)
				AddLoadingProgress();
			
			string path = NUtil.ReplaceExt(m_xmlDiceEventDataPath[0], ".xml", ".bytes");
			
			// assetBundle 에서 file path로 TextAsset을 가져온다.
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			
			System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(tAsset.bytes));
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			
			// Binary mode replaces the whole map with the deserialized dictionary.
			m_DiceEventDataMap = (Dictionary<int, NDiceEventData>)formatter.Deserialize(sr.BaseStream);
			sr.Close();
			
			m_xmlDiceEventDataPath.Clear();
			m_xmlDiceEventDataPath = null;
		}
		else
		{
			foreach (string stagePath in m_xmlDiceEventDataPath)
			{
				AddLoadingProgress();
				
				TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(stagePath, false, GameLoad.CachingType.Mortality_LoadStep);
				if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
				{
					Debug.LogError("LoadDiceEventData::xml" + stagePath + " not exist.");
					return;
				}
				
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				
				// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
				xmlDoc.LoadXml(tAsset.text);
				
				XmlNode main = xmlDoc.DocumentElement;
				for (XmlNode child = main.FirstChild; child != null; child = child.NextSibling)
				{
					NDiceEventData tMapEventData = new NDiceEventData();
					
					for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
					{
						switch (node.Name)
						{
						case "id":
							tMapEventData.m_Id = XmlConvert.ToInt32(node.InnerText);
							break;
						case "jumpId":
							tMapEventData.m_JumpId = XmlConvert.ToInt32(node.InnerText);
							break;
						case "rewardId":
							tMapEventData.m_RewardId = XmlConvert.ToInt32(node.InnerText);
							break;
						}
					}

                    // TryGetValue guards the insert, so when several records share an id, the
                    // first one read is kept and later ones are dropped without error. With ids 5,
                    // 5 and 7, the map ends up with two entries.
                    NDiceEventData mapData = null;
                    if (m_DiceEventDataMap.TryGetValue(tMapEventData.m_Id, out mapData) == false)
					    m_DiceEventDataMap.Add(tMapEventData.m_Id, tMapEventData);
				}
				
				xmlDoc = null;
			}
			
			m_xmlDiceEventDataPath.Clear();
			m_xmlDiceEventDataPath = null;
		}
	}
	
	/// <summary>
	/// XML-only loader for epic dungeons, keyed by m_Index. The file layout mirrors the daily
	/// dungeon file, with stage entries going into m_DungeonDataList.
	/// </summary>
	public void LoadEpicDungeonData()
	{
		if(m_EpicDungeonDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_EpicDungeonDataLoad = true;
		
		foreach (string EpicDungeonDataPath in m_xmlEpicDungeonDataPath)
		{
			AddLoadingProgress();
			
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(EpicDungeonDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
			{
				Debug.LogError("LoadEpicDungeonData::xml" + EpicDungeonDataPath + " not exist.");
				return;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
			xmlDoc.LoadXml(tAsset.text);
			
			XmlNode abilityList = xmlDoc.DocumentElement;
			for (XmlNode child = abilityList.FirstChild; child != null; child = child.NextSibling)
			{
				NEpicDungeonData tEpicDungeonData = new NEpicDungeonData();
				
				for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
				{
					switch (node.Name)
					{
					case "id":
						tEpicDungeonData.m_Index = XmlConvert.ToInt32(node.InnerText);
						break;
					case "epicDungeon":
					{
						for (XmlNode node1 = node.FirstChild; node1 != null; node1 = node1.NextSibling)
						{
							// As in LoadDailyDungeonData, an info entry is added for every child
							// of epicDungeon, but only DungeonInfo children fill in its fields.
							NEpicDungeonData.NEpicDungeonDataInfo tDailyDungeonStageData = new NEpicDungeonData.NEpicDungeonDataInfo();
							
							switch (node1.Name)
							{
							case "DungeonInfo":
							{
								for (XmlNode node2 = node1.FirstChild; node2 != null; node2 = node2.NextSibling)
								{
									switch (node2.Name)
									{
									case "type":
										// Difficulty reuses the daily dungeon converter,
										// NDailyDungeonStageData.StrToNDifficultyType.
										tDailyDungeonStageData.m_LevelOfDifficulty = NDailyDungeonStageData.StrToNDifficultyType(node2.InnerText);
										break;
									case "stageId":
										tDailyDungeonStageData.m_StageIndex = XmlConvert.ToInt32(node2.InnerText);
										break;
									}
								}
							}
								break;
							}
							
							tEpicDungeonData.m_DungeonDataList.Add(tDailyDungeonStageData);
						}
					}
						break;
					}
				}

                // When records share an index, the first one read is kept and later ones are
                // skipped.
                NEpicDungeonData epicData = null;
                if (m_EpicDungeonDataMap.TryGetValue(tEpicDungeonData.m_Index, out epicData) == false)
				    m_EpicDungeonDataMap.Add(tEpicDungeonData.m_Index, tEpicDungeonData);
			}
			
			xmlDoc = null;
		}
	}
	
	/// <summary>
	/// XML-only loader that fills m_RaidInfoData, keyed by the raid id.
	/// </summary>
	public void LoadRaidData()
	{
		if(m_RaidInfoDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_RaidInfoDataLoad = true;
		
		foreach (string raidDataPath in m_xmlRaidDataPath)
		{
			AddLoadingProgress();

			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(raidDataPath, false, GameLoad.CachingType.Mortality_LoadStep);

			if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
			{
				Debug.LogError("LoadRaidData::xml" + raidDataPath + " not exist.");
				return;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
			xmlDoc.LoadXml(tAsset.text);
			
			XmlNode main = xmlDoc.DocumentElement;
			for (XmlNode child = main.FirstChild; child != null; child = child.NextSibling)
			{
				NRaidInfoData lRaidInfoData = new NRaidInfoData();
				
				for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
				{
					switch (node.Name)
					{
					case "id":
						lRaidInfoData.m_Id = XmlConvert.ToInt32(node.InnerText);
						break;
					case "level":
						lRaidInfoData.m_Level = XmlConvert.ToInt32(node.InnerText);
						break;
					case "attribute":
						// Attribute text is converted by NCardData.StrToAttribute.
						lRaidInfoData.m_Attribute = NCardData.StrToAttribute(node.InnerText);
						break;
					case "stageIdx":
						lRaidInfoData.m_StageIdx = XmlConvert.ToInt32(node.InnerText);
						break;
					// raidTarget is stored in m_AbilityDesc, and raidTargetDesc is stored in
					// m_ExplanationDesc.
					case "raidTarget":
						lRaidInfoData.m_AbilityDesc = node.InnerText;
						break;
					case "raidTargetDesc":
						lRaidInfoData.m_ExplanationDesc = node.InnerText;
						break;
					}
				}

				// Dictionary.Add throws ArgumentException on a repeated id, which ends the load
				// partway. A record with no id element is keyed by the default value of m_Id.
				m_RaidInfoData.Add(lRaidInfoData.m_Id, lRaidInfoData);
			}
			
			xmlDoc = null;
		}
	}

	/// <summary>
	/// XML-only loader that groups reward rows by raid difficulty into m_RaidRewardData.
	/// </summary>
	private void LoadRaidRewardData()
	{
		if(m_RaidRewardDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_RaidRewardDataLoad = true;
		
		foreach (string raidRewardDataPath in m_xmlRaidRewardDataPath)
		{
			AddLoadingProgress();
			
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(raidRewardDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
			{
				Debug.LogError("LoadRaidRewardData::xml" + raidRewardDataPath + " not exist.");
				return;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
			xmlDoc.LoadXml(tAsset.text);
			
			XmlNode abilityList = xmlDoc.DocumentElement;
			for (XmlNode child = abilityList.FirstChild; child != null; child = child.NextSibling)
			{
				// Each record produces one list of reward rows and one difficulty; the difficulty
				// defaults to Easy when raidDifficult is absent.
				List<NRaidRewardData> lRaidRewardDataList = new List<NRaidRewardData>();
				NLevelOfDifficulty lType = NLevelOfDifficulty.Easy;
				
				for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
				{
					switch (node.Name)
					{
					// lType is only used after the field loop, so raidDifficult may appear before
					// or after the raidReward elements.
					case "raidDifficult":
						lType = NRaidRewardData.StrToNDifficultyType(node.InnerText);
						break;
					case "raidReward":
					{
						// Every raidReward element becomes one row, so a record with two
						// raidReward elements produces a two-row list.
						NRaidRewardData tRaidRewardData = new NRaidRewardData();
						
						for (XmlNode node1 = node.FirstChild; node1 != null; node1 = node1.NextSibling)
						{
							switch (node1.Name)
							{
							case "rewardType":
								tRaidRewardData.m_RewardType = XmlConvert.ToInt32(node1.InnerText);
								break;
							case "valueMin":
								// valueMin and valueMax are parsed as unsigned, so a negative
								// value throws OverflowException. The two factors are parsed as
								// single-precision floats.
								tRaidRewardData.m_ValueMin = XmlConvert.ToUInt32(node1.InnerText);
								break;
							case "valueMax":
								tRaidRewardData.m_ValueMax = XmlConvert.ToUInt32(node1.InnerText);
								break;
							case "joinRewardFactor":
								tRaidRewardData.m_JoinRewardFactor = XmlConvert.ToSingle(node1.InnerText);
								break;
							case "clearRewardFactor":
								tRaidRewardData.m_ClearRewardFactor = XmlConvert.ToSingle(node1.InnerText);
								break;
							}
						}
												
						lRaidRewardDataList.Add(tRaidRewardData);
					}
						break;
					}
				}

                // Only the first record for a difficulty is stored; a later record with the same
                // difficulty is discarded together with its rows.
                if (m_RaidRewardData.ContainsKey(lType) == false)
				    m_RaidRewardData.Add(lType, lRaidRewardDataList);
			}
		}
	}
		
	/// <summary>
	/// Two-mode loader for defence tool records, keyed by m_Index in m_InvadeDefenceToolDataMap.
	/// </summary>
	private void LoadInvadeDefenceToolData()
	{
		if(m_xmlInvadeDefenceToolDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_xmlInvadeDefenceToolDataLoad = true;
		
		if (m_ReadFromBin == true)
		{
			for (int i = 0; i < m_xmlInvadeDefenceToolDataPath.Count; ++i)
				AddLoadingProgress();
			
			string path = NUtil.ReplaceExt(m_xmlInvadeDefenceToolDataPath[0], ".xml", ".bytes");
			
			// assetBundle 에서 file path로 TextAsset을 가져온다.
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			
			System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(tAsset.bytes));
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			
			// Binary mode replaces the whole map with the deserialized dictionary.
			m_InvadeDefenceToolDataMap = (Dictionary<int, NInvadeDefenceToolData>)formatter.Deserialize(sr.BaseStream);
			sr.Close();
			
			m_xmlInvadeDefenceToolDataPath.Clear();
			m_xmlInvadeDefenceToolDataPath = null;
		}
		else
		{
			foreach (string invadeDefenceToolDataPath in m_xmlInvadeDefenceToolDataPath)
			{
				AddLoadingProgress();
				
				TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(invadeDefenceToolDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
				if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
				{
					Debug.LogError("LoadInvadeDefenceData::xml" + invadeDefenceToolDataPath + " not exist.");
					return;
				}
				
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				
				// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
				xmlDoc.LoadXml(tAsset.text);
				
				XmlNode abilityList = xmlDoc.DocumentElement;
				for (XmlNode child = abilityList.FirstChild; child != null; child = child.NextSibling)
				{
					NInvadeDefenceToolData tLabyrinthTower = new NInvadeDefenceToolData();
					
					for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
					{
						switch (node.Name)
						{
						case "id":
							tLabyrinthTower.m_Index = XmlConvert.ToInt32(node.InnerText);
							break;
						case "level":
							tLabyrinthTower.m_Level = XmlConvert.ToInt32(node.InnerText);
							break;
						case "cardIndex":
							tLabyrinthTower.m_CardIndex = XmlConvert.ToInt32(node.InnerText);
							break;
						}
					}
					
					// This is a plain Add, so a repeated id throws ArgumentException, unlike the
					// TryGetValue guard used for dice events.
					m_InvadeDefenceToolDataMap.Add(tLabyrinthTower.m_Index, tLabyrinthTower);
				}
			}

			m_xmlInvadeDefenceToolDataPath.Clear();
			m_xmlInvadeDefenceToolDataPath = null;
		}
	}
	
	/// <summary>
	/// Two-mode loader for account skills, keyed by m_Index in m_AccountSkillDataMap.
	/// </summary>
	private void LoadAccountSkillData()
	{
		if(m_xmlAccountSkillDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_xmlAccountSkillDataLoad = true;
		
		if (m_ReadFromBin == true)
		{
			for (int i = 0; i < m_xmlAccountSkillDataPath.Count; ++i)
				AddLoadingProgress();
			
			string path = NUtil.ReplaceExt(m_xmlAccountSkillDataPath[0], ".xml", ".bytes");
			
			// assetBundle 에서 file path로 TextAsset을 가져온다.
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			
			System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(tAsset.bytes));
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			
			m_AccountSkillDataMap = (Dictionary<int, NAccountSkillData>)formatter.Deserialize(sr.BaseStream);
			sr.Close();
			
			m_xmlAccountSkillDataPath.Clear();
			m_xmlAccountSkillDataPath = null;
		}
		else
		{
			foreach (string accountSkillDataPath in m_xmlAccountSkillDataPath)
			{
				AddLoadingProgress();
				
				TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(accountSkillDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
				if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
				{
					Debug.LogError("LoadAccountSkillData::xml" + accountSkillDataPath + " not exist.");
					return;
				}
				
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				
				// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
				xmlDoc.LoadXml(tAsset.text);
				
				XmlNode abilityList = xmlDoc.DocumentElement;
				for (XmlNode child = abilityList.FirstChild; child != null; child = child.NextSibling)
				{
					NAccountSkillData tAccountSkillData = new NAccountSkillData();
					
					for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
					{
						switch (node.Name)
						{
						case "id":
							tAccountSkillData.m_Index = XmlConvert.ToInt32(node.InnerText);
							break;
						case "skillInfo":
						{
							// One NAccountSkillInfo is built per skillInfo element and passed to
							// the record through SetInfo; how the record stores it is decided by
							// NAccountSkillData.
							NAccountSkillData.NAccountSkillInfo tInfo = new NAccountSkillData.NAccountSkillInfo();
							for (XmlNode node1 = node.FirstChild; node1 != null; node1 = node1.NextSibling)
							{
								switch (node1.Name)
								{
								case "skillType":
									// skillType is parsed as a byte, so a value outside 0 to 255
									// throws OverflowException.
									tInfo.m_SkillType = XmlConvert.ToByte(node1.InnerText);
									break;
								case "NameNs":
									tInfo.m_NameNs = node1.InnerText;
									break;
								case "ActivePrice":
									tInfo.m_ActivePrice = XmlConvert.ToInt32(node1.InnerText);
									break;
								case "RequestLevel":
									tInfo.m_RequestLevel = XmlConvert.ToInt32(node1.InnerText);
									break;
								case "skillDesc":
									tInfo.m_Desc = node1.InnerText;
									break;
								case "iconSpriteName":
									tInfo.m_IconName = node1.InnerText;
									break;
								case "iconAtlasPathIndex":
									tInfo.m_IconAtlasIndex = XmlConvert.ToInt32(node1.InnerText);
									break;
								case "BuffId":
									tInfo.m_BuffIndex = XmlConvert.ToInt32(node1.InnerText);
									break;
								}
							}

							bool res = tAccountSkillData.SetInfo(tInfo);
						}
							break;
						}
					}
					
					// Adding a repeated index throws ArgumentException and stops the load.
					m_AccountSkillDataMap.Add(tAccountSkillData.m_Index, tAccountSkillData);
				}
			}

			m_xmlAccountSkillDataPath.Clear();
			m_xmlAccountSkillDataPath = null;
		}
	}
	/// <summary>
	/// XML-only loader for card special rebirth recipes, keyed by m_Index in
	/// m_CardSpecialRebirthDataMap.
	/// </summary>
	private void LoadCardSpecialRebirthData()
	{
		if(m_xmlCardSpecialRebirthDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_xmlCardSpecialRebirthDataLoad = true;
		
		foreach (string cardSpecialRebirthDataPath in m_xmlCardSpecialRebirthDataPath)
		{
			AddLoadingProgress();
			
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(cardSpecialRebirthDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
			{
				Debug.LogError("LoadCardSpecialRebirthData::xml" + cardSpecialRebirthDataPath + " not exist.");
				return;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
			xmlDoc.LoadXml(tAsset.text);
			
			XmlNode main = xmlDoc.DocumentElement;
			for (XmlNode child = main.FirstChild; child != null; child = child.NextSibling)
			{
				NCardSpecialRebirth tCardSpecialRebirth = new NCardSpecialRebirth();
				
				for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
				{
					switch (node.Name)
					{
					case "id":
						tCardSpecialRebirth.m_Index = XmlConvert.ToInt32(node.InnerText);
						break;
					case "sortIndex":
						tCardSpecialRebirth.m_SortIndex = XmlConvert.ToInt32(node.InnerText);
						break;
					case "grade":
						tCardSpecialRebirth.m_Grade = XmlConvert.ToInt32(node.InnerText);
						break;
					case "page":
						tCardSpecialRebirth.m_Page = XmlConvert.ToInt32(node.InnerText);
						break;
					// check_list collects every cardIndex child into m_CheckIndexList in file
					// order; children with other names are ignored.
					case "check_list":
					{
						for (XmlNode child1 = node.FirstChild; child1 != null; child1 = child1.NextSibling)
						{
							switch (child1.Name)
							{
							case "cardIndex":
								tCardSpecialRebirth.m_CheckIndexList.Add(XmlConvert.ToInt32(child1.InnerText));
								break;
							}
						}
					}
						break;
					// card_material, item_material, item and soul_material each add one
					// ComposeMatInfo per element to their own list. Card materials read cardIndex,
					// and the other three read itemIndex.
					case "card_material":
					{
						NCardSpecialRebirth.ComposeMatInfo tMatNode = new NCardSpecialRebirth.ComposeMatInfo();
						
						for (XmlNode child1 = node.FirstChild; child1 != null; child1 = child1.NextSibling)
						{
							switch (child1.Name)
							{
							case "cardIndex":
								tMatNode.index = XmlConvert.ToInt32(child1.InnerText);
								break;
							case "count":
								tMatNode.count = XmlConvert.ToInt32(child1.InnerText);
								break;
							}
						}
						
						tCardSpecialRebirth.m_MatCardList.Add(tMatNode);
					}
						break;
					case "item_material":
					{
						NCardSpecialRebirth.ComposeMatInfo tMatNode = new NCardSpecialRebirth.ComposeMatInfo();
						
						for (XmlNode child1 = node.FirstChild; child1 != null; child1 = child1.NextSibling)
						{
							switch (child1.Name)
							{
							case "itemIndex":
								tMatNode.index = XmlConvert.ToInt32(child1.InnerText);
								break;
							case "count":
								tMatNode.count = XmlConvert.ToInt32(child1.InnerText);
								break;
							}
						}
							
						tCardSpecialRebirth.m_MatItemList.Add(tMatNode);
					}
						break;
					case "item":
					{
						NCardSpecialRebirth.ComposeMatInfo tMatNode = new NCardSpecialRebirth.ComposeMatInfo();
						
						for (XmlNode child1 = node.FirstChild; child1 != null; child1 = child1.NextSibling)
						{
							switch (child1.Name)
							{
							case "itemIndex":
								tMatNode.index = XmlConvert.ToInt32(child1.InnerText);
								break;
							case "count":
								tMatNode.count = XmlConvert.ToInt32(child1.InnerText);
								break;
							}
						}
						
						// The item element goes to m_MatGoodsList rather than m_MatItemList,
						// although it has the same layout as item_material.
						tCardSpecialRebirth.m_MatGoodsList.Add(tMatNode);
					}
						break;
					case "soul_material":
					{
						NCardSpecialRebirth.ComposeMatInfo tMatNode = new NCardSpecialRebirth.ComposeMatInfo();
						
						for (XmlNode child1 = node.FirstChild; child1 != null; child1 = child1.NextSibling)
						{
							switch (child1.Name)
							{
							case "itemIndex":
								tMatNode.index = XmlConvert.ToInt32(child1.InnerText);
								break;
							case "count":
								tMatNode.count = XmlConvert.ToInt32(child1.InnerText);
								break;
							}
						}
						
						tCardSpecialRebirth.m_MatSoulList.Add(tMatNode);
					}
						break;
					}
				}
				
				// Adding a repeated index throws ArgumentException and stops the load.
				m_CardSpecialRebirthDataMap.Add(tCardSpecialRebirth.m_Index, tCardSpecialRebirth);
			}
			
			xmlDoc = null;
		}
	}
	
	/// <summary>
	/// XML-only loader for unequip prices, keyed by grade in m_PriceItemUnEquipDataMap.
	/// </summary>
	private void LoadPriceItemUnEquipData()
	{
		if(m_PriceItemUnEquipDataLoad)
			return;
		
		// 로딩이 한번만 실행될 수 있도록 해준다.
		m_PriceItemUnEquipDataLoad = true;
		
		foreach (string priceItemUnEquipDataPath in m_PriceItemUnEquipDataPaths)
		{
			AddLoadingProgress();
			
			TextAsset tAsset = AssetLoader.LoadAsset<TextAsset>(priceItemUnEquipDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (tAsset == null || string.IsNullOrEmpty(tAsset.text))
			{
				Debug.LogError("LoadPriceItemUnEquipData::xml" + priceItemUnEquipDataPath + " not exist.");
				return;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			// 직접 TextAsset에서 읽어들인다. (Resources 폴더에서 읽는다는것은 프로젝트에서 추가해둔다는 의미)
			xmlDoc.LoadXml(tAsset.text);
			
			XmlNode main = xmlDoc.DocumentElement;
			for (XmlNode child = main.FirstChild; child != null; child = child.NextSibling)
			{
				NPriceItemUnEquip tPriceItemUnEquip = new NPriceItemUnEquip();
				
				for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
				{
					switch (node.Name)
					{
					case "grade":
						tPriceItemUnEquip.m_Grade = XmlConvert.ToInt32(node.InnerText);
						break;
					case "price":
					{
						// If a child is missing, the price defaults to check type 0,
						// WealthType.None and a price of 0.
						int lCheckType = 0;
						WealthType lType = WealthType.None;
						int lPrice = 0;

						for (XmlNode childNode = node.FirstChild; childNode != null; childNode = childNode.NextSibling)
						{
							switch (childNode.Name)
							{
							case "check_type":
								lCheckType = XmlConvert.ToInt32(childNode.InnerText);
								break;
							case "type":
								lType = NProductData.StrToWealthType(childNode.InnerText);
								break;
							case "price":
								lPrice = XmlConvert.ToInt32(childNode.InnerText);
								break;
							}
						}
					
						// Check type 1 fills m_SetPrice, and any other value, including a missing
						// one, fills m_NormalPrice. For example, check_type 1 with price 500 sets
						// m_SetPrice.m_Price to 500 and leaves m_NormalPrice null unless another
						// price element fills it.
						if (lCheckType == 1)
						{
							// The NPrice is only created when first needed, so a second price
							// element with the same check type overwrites the first one's type and
							// price.
							if (tPriceItemUnEquip.m_SetPrice == null)
								tPriceItemUnEquip.m_SetPrice = new NPrice();

							tPriceItemUnEquip.m_SetPrice.m_Type = lType;
							tPriceItemUnEquip.m_SetPrice.m_Price = lPrice;
						}
						else
						{
							if (tPriceItemUnEquip.m_NormalPrice == null)
								tPriceItemUnEquip.m_NormalPrice = new NPrice();

							tPriceItemUnEquip.m_NormalPrice.m_Type = lType;
							tPriceItemUnEquip.m_NormalPrice.m_Price = lPrice;
						}
					}
						break;
					}
				}

                // Records are keyed by m_Grade, and a repeated grade throws ArgumentException.
                m_PriceItemUnEquipDataMap.Add(tPriceItemUnEquip.m_Grade, tPriceItemUnEquip);
			}
			
			xmlDoc = null;
		}
	}
}
/** @} */ // end of DataManagement
