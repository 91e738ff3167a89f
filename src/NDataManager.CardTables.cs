/*
 * Fills NDataManager's lookup tables for cards, card hot groups, card emotions, troop devil and
 * equip sets, troops and traps from text assets loaded through AssetLoader. Each loader sets its
 * own load flag first, so every call after the first returns at once. With m_ReadFromBin set, the
 * card, troop and troop-set loaders read one whole dictionary from a binary asset instead.
 * Otherwise they walk each XML asset in their path list, fill one record per element and drop
 * repeated ids with a logged error. Trap and emotion records resolve ids through FindCardData and
 * FindBuffData while parsing, so what those references hold depends on the card and buff tables
 * being loaded before them.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

#region 脚本工具生成的代码
public partial class NDataManager : MonoBehaviour
{
	#region Load&Init

	/// <summary>
	/// Builds m_CardDataMap and m_CardKindMap on both paths. The XML path also builds
	/// m_CardAbilityList and then links each promoted card back to the card that promotes into it.
	/// </summary>
	private void LoadCardData()
	{
		// The flag is set before any loading work. A load that fails partway through is therefore
		// never retried, and m_CardDataPaths is nulled on the way out.
		if (m_CardDataLoad == true)
			return;
		
		m_CardDataLoad = true;
		
		if(m_ReadFromBin)
		{
			// Progress is added once per listed path even though only one binary asset is read, so
			// the progress count matches the XML path.
			for(int fileIndex = 0; fileIndex < m_CardDataPaths.Count; ++fileIndex)
			{
				AddLoadingProgress();
			}
			
			// Only the first path is used. Its .xml extension is swapped for .bytes, and that
			// asset holds the entire card dictionary.
			string path = NUtil.ReplaceExt(m_CardDataPaths[0], ".xml", ".bytes");
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);

	
			StreamReader reader = new StreamReader (new MemoryStream(xmlFile.bytes));
			BinaryFormatter bf = new BinaryFormatter ();
	
			// The deserialized dictionary replaces m_CardDataMap outright. This branch returns at
			// its end, so it skips m_CardAbilityList and the demote linking after the XML loop.
			m_CardDataMap = (Dictionary<int, NCardData>)bf.Deserialize (reader.BaseStream);
			reader.Close ();
			
			m_CardDataPaths.Clear();
			m_CardDataPaths = null;
			
			// The kind index is rebuilt here from the deserialized records. Null values are
			// skipped.
			foreach(KeyValuePair<int, NCardData> item in m_CardDataMap)
			{
				NCardData data = item.Value;
				if (data == null)
					continue;
				
				// Only cards with a positive kind are indexed. A kind of 0 or below never gets a
				// list.
				if(data.m_CardKinds > 0)
				{
					List<int> list = null;
					if (m_CardKindMap.TryGetValue(data.m_CardKinds, out list) == false)
					{
						list = new List<int>();
						m_CardKindMap.Add(data.m_CardKinds, list);
					}
					// The Contains check keeps each card index at most once in a kind's list.
					if (list.Contains(data.m_CardIndex) == false)
					{
						list.Add(data.m_CardIndex);
					}
				}
			}
			return;
		}

		// XML path. Every listed asset is parsed in order and adds to the same maps.
		foreach (string resPath in m_CardDataPaths)
		{
			AddLoadingProgress();
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(resPath, false, GameLoad.CachingType.Mortality_LoadStep);
			// A missing or empty asset is logged and skipped, and the remaining paths are still
			// read. Several loaders below return at this point instead.
			if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
			{
				Debug.LogError("LoadCardData::xml" + resPath + " not exist.");
				continue;
			}
			XmlDocument tmpDoc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external entities or DTDs referenced by the
			// text.
			tmpDoc.XmlResolver = null;
			tmpDoc.LoadXml(xmlFile.text);
			XmlNode xmlRoot = tmpDoc.DocumentElement;
			for (XmlNode node = xmlRoot.FirstChild; node != null; node = node.NextSibling)
			{
				// Only root children named CardData become records. Any other sibling is ignored.
				if (string.Equals(node.Name, "CardData") == false)
					continue;
				
				NCardData newData = new NCardData();
				// loadCardAbility is not reassigned below, so every entry added to
				// m_CardAbilityList gets abilityIdx -1. The "ability" element goes to
				// m_AbilityDataId instead.
				int loadCardAbility = -1;
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					// Unknown element names are ignored, and fields with no element keep whatever
					// NCardData sets by default. XmlConvert throws on malformed numbers or
					// booleans, which aborts the whole load.
					switch (child.Name)
					{
					case "id":
						newData.m_CardIndex = XmlConvert.ToInt32(child.InnerText);
						break;
					case "designationNs":
						newData.m_CardDesignationNsId = child.InnerText;
						break;
					case "cardNameNs":
						newData.m_CardNameNsId = child.InnerText;
						break;
					case "grade":
						newData.m_InitGrade = XmlConvert.ToInt32(child.InnerText);
						break;
					case "cardDescNs":
						newData.m_CardDescNsId = child.InnerText;
						break;
					case "jobType":
						newData.m_JobType = NCardData.StrToJobType(child.InnerText);
						break;
					case "class":
						newData.m_CardClass = NCardData.StrToCardClass(child.InnerText);
						break;
					case "country":
						newData.m_Country = NCardData.StrToCardCountry(child.InnerText);
						break;
					case "attribute":
						newData.m_Attribute = NCardData.StrToAttribute(child.InnerText);
						break;
					case "cardKind":
						newData.m_CardKinds = XmlConvert.ToInt32(child.InnerText);
						break;
					case "show":
						newData.m_bShow = XmlConvert.ToBoolean(child.InnerText);
						break;
					case "acquireNs":
						newData.m_AcquireNsId = child.InnerText;
						break;
					case "promote":
						newData.m_PromoteIdx = XmlConvert.ToInt32(child.InnerText);
						break;
					case "iconSpriteName":
						newData.m_IconSpriteName = child.InnerText;
						break;
					case "iconAtlasPathIndex":
						newData.m_IconAtlasPathId = XmlConvert.ToInt32(child.InnerText);
						break;
					case "ultimateSkillIndex":
						newData.m_UltimateSkillDataId = XmlConvert.ToInt32(child.InnerText);
						break;
					case "baseSkillList":
						// Comma list mapped to three fixed slots. For example, "11,12,13,14" sets
						// slot 0 to 11, slot 1 to 12 and slot 2 to 13, and 14 is parsed but
						// dropped. Split always returns at least one element, so empty text yields
						// "" and ToInt32 throws.
						string[] skillId_0lists = child.InnerText.Split(',');
						if (skillId_0lists.Length > 0)
						{
							for (int index = 0; index < skillId_0lists.Length; ++index)
							{
								int tmpSkillid_0 = XmlConvert.ToInt32(skillId_0lists[index]);
								switch (index)
								{
								case 0:
									newData.m_BaseSkillDataId0 = tmpSkillid_0;
									break;
								case 1:
									newData.m_BaseSkillDataId1 = tmpSkillid_0;
									break;
								case 2:
									newData.m_BaseSkillDataId2 = tmpSkillid_0;
									break;
								default:
									break;
								}
							}
						}
						break;
					case "leaderSkillIndex":
						newData.m_LeaderSkillDataId = XmlConvert.ToInt32(child.InnerText);
						break;
					case "activeSkillList":
						// Same slot mapping as the base skills, but with five active skill slots
						// (0 to 4). Entries past the fifth are parsed and discarded.
						string[] skillId_1lists = child.InnerText.Split(',');
						if (skillId_1lists.Length > 0)
                        {
                            for(int index = 0; index < skillId_1lists.Length; ++index)
                            {
                                int tmpSkillid_1 = XmlConvert.ToInt32(skillId_1lists[index]);
                                switch (index)
                                {
                                case 0:
                                    newData.m_ActiveSkillDataId0 = tmpSkillid_1;
                                    break;
                                case 1:
                                    newData.m_ActiveSkillDataId1 = tmpSkillid_1;
                                    break;
                                case 2:
                                    newData.m_ActiveSkillDataId2 = tmpSkillid_1;
                                    break;
                                case 3:
                                    newData.m_ActiveSkillDataId3 = tmpSkillid_1;
                                    break;
                                case 4:
                                    newData.m_ActiveSkillDataId4 = tmpSkillid_1;
                                    break;
                                default:
                                    break;
                                }
                            }
                        }
						break;
					case "criticalSkillIndex":
						newData.m_CriticalSkillDataId = XmlConvert.ToInt32(child.InnerText);
						break;
					case "model":
						newData.m_ModelPath = XmlConvert.ToInt32(child.InnerText);
						break;
					case "ability":
						newData.m_AbilityDataId = XmlConvert.ToInt32(child.InnerText);
						break;
					case "radius":
						newData.m_Radius = XmlConvert.ToSingle(child.InnerText);
						break;
					case "height":
						newData.m_Height = XmlConvert.ToSingle(child.InnerText);
						break;
					case "scale":
						newData.m_Scale = XmlConvert.ToSingle(child.InnerText);
						break;
					case "hitHeight":
						newData.m_HitHeight = XmlConvert.ToSingle(child.InnerText);
						break;
					case "viewHeight":
						newData.m_ViewHeight = XmlConvert.ToSingle(child.InnerText);
						break;
					case "enhanceAmp":
						newData.m_EnhanceAmp = XmlConvert.ToSingle(child.InnerText);
						break;
					case "abilityAmp":
						newData.m_AbilityAmp = XmlConvert.ToSingle(child.InnerText);
						break;
					case "abilityAmpMon":
						newData.m_AbilityAmpMon = XmlConvert.ToSingle(child.InnerText);
						break;
					case "cardFactor":
						newData.m_CardFactorId = XmlConvert.ToInt32(child.InnerText);
						break;
					case "recommand":
						// The array is sized to the entry count, so "3,8" gives a two-element
						// array {3, 8}.
						string[] recommandIndexs = child.InnerText.Split(',');
						if (recommandIndexs.Length > 0)
                        {
                            newData.m_ItemRecommandIndex = new int[recommandIndexs.Length];
                            for(int index = 0; index < recommandIndexs.Length; ++index)
                            {
                                newData.m_ItemRecommandIndex[index] = XmlConvert.ToInt32(recommandIndexs[index]);
                            }
                        }
						break;
					case "cardGroup":
						newData.m_CardGroup = XmlConvert.ToInt32(child.InnerText);
						break;
					case "lockMount":
						newData.m_LockMount = XmlConvert.ToBoolean(child.InnerText);
						break;
					case "showCase":
						newData.m_ShowcaseId = XmlConvert.ToInt32(child.InnerText);
						break;
					case "successor":
						newData.m_SuccessorIdx = XmlConvert.ToInt32(child.InnerText);
						break;
					default:
						break;
					}
				}




				// The first record with an index wins. A later duplicate is logged and discarded,
				// and it is neither indexed by kind nor added to the ability list.
				NCardData card_data = null;
				if (m_CardDataMap.TryGetValue(newData.m_CardIndex, out card_data) == false)
				{
					if(newData.m_CardKinds > 0)
					{
						List<int> list = null;
						if (m_CardKindMap.TryGetValue(newData.m_CardKinds, out list) == false)
						{
							list = new List<int>();
							m_CardKindMap.Add(newData.m_CardKinds, list);
						}
						if (list.Contains(newData.m_CardIndex) == false)
						{
							list.Add(newData.m_CardIndex);
						}
					}

					m_CardDataMap.Add(newData.m_CardIndex, newData);
					
					// One ability-list entry per unique card, carrying its index, group and kind.
					CradAbilityList data = new CradAbilityList();
					data.idx = newData.m_CardIndex;
					data.group = newData.m_CardGroup;
					data.abilityIdx = loadCardAbility;
					data.cardKind = newData.m_CardKinds;
					m_CardAbilityList.Add(data);
				}
				else
				{
					Debug.LogError("LoadCardData" + newData.m_CardIndex.ToString() + " duplicated.");
				}
			}

			tmpDoc = null;
		}


		// Demote linking runs after all files are parsed, so a promote target defined in a later
		// file is still found. For example, if card 10 has m_PromoteIdx 20, card 20 gets
		// m_DemoteIdx 10. If cards 10 and 11 both promote to 20, whichever the dictionary
		// enumerates first keeps the link, because only a DemoteIdx of 0 or below is overwritten.
		foreach(KeyValuePair<int, NCardData> item in m_CardDataMap)
		{
			//推算怪物魔人
			NCardData prodata = FindCardData(item.Value.m_PromoteIdx);
			if (prodata != null && prodata.m_DemoteIdx <= 0)
				prodata.m_DemoteIdx = item.Value.m_CardIndex;
		}


		// The path list is released, so this data cannot be reloaded from paths later.
		m_CardDataPaths.Clear();
		m_CardDataPaths = null;
	}

	//-------------------------------------------------
	// 加载卡牌热门资料
	//-------------------------------------------------
	private void LoadCardHotData()
	{
		// Collects positive card group indexes into m_CardHotList. This loader has no binary path
		// and does not clear m_CardHotDataPaths.
		if (m_CardHotDataLoad == true)
			return;
		
		m_CardHotDataLoad = true;
		
		foreach (string resPath in m_CardHotDataPaths)
		{
			AddLoadingProgress();
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(resPath, false, GameLoad.CachingType.Mortality_LoadStep);
			// A missing asset ends the whole method, so later paths are not read, while the load
			// flag stays set. The log text names a different loader.
			if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
			{
				Debug.LogError("LoadSlangData::xml" + resPath + " not exist.");
				return;
			}
			XmlDocument tmpDoc = new XmlDocument();
			tmpDoc.XmlResolver = null;
			tmpDoc.LoadXml(xmlFile.text);
			XmlNode xmlRoot = tmpDoc.DocumentElement;
			// Every root child is read regardless of its element name.
			for (XmlNode node = xmlRoot.FirstChild; node != null; node = node.NextSibling)
			{
				// Resets for each node. If a node has several cardGroupIndex children, the last
				// one wins.
				int iCardGroupIndex = 0;
				
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					switch (child.Name)
					{
					case "cardGroupIndex":
					{
						iCardGroupIndex = XmlConvert.ToInt32(child.InnerText);
						break;
					}
					default:
					{
						break;
					}
					}
				}
				
				// Nodes with no group index, or one of 0 or below, are skipped. Nothing here stops
				// the same group being added twice.
				if(iCardGroupIndex > 0)
				{
					m_CardHotList.Add(iCardGroupIndex);
				}
			}


		}
	}

	//-------------------------------------------------
	// 加载卡牌表情资料
	//-------------------------------------------------
	private void LoadCardEmotionData()
	{
		// Builds m_CardEmotionDataMap keyed by card group, each value holding a list of emotion
		// entries. There is no binary path, and the path list is kept.
		if (m_CardEmotionLoad == true)
			return;
		
		m_CardEmotionLoad = true;
		
		foreach (string resPath in m_CardEmotionPaths)
		{
			AddLoadingProgress();
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(resPath, false, GameLoad.CachingType.Mortality_LoadStep);
			// As in the hot-data loader, a missing asset stops all remaining paths.
			if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
			{
				Debug.LogError("LoadCardEmotionData::xml" + resPath + " not exist.");
				return;
			}
			XmlDocument tmpDoc = new XmlDocument();
			tmpDoc.XmlResolver = null;
			tmpDoc.LoadXml(xmlFile.text);
			XmlNode xmlRoot = tmpDoc.DocumentElement;
			for (XmlNode node = xmlRoot.FirstChild; node != null; node = node.NextSibling)
			{
				// Every root child becomes a record, whatever its name.
				NCardEmotionData newData = new NCardEmotionData();
                
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					switch (child.Name)
					{
					case "cardGroup":
						newData.m_CardGroup = XmlConvert.ToInt32(child.InnerText);
						break;
					default:
						break;
                    }
                }

                // Only the first cardEmotionList child is read. A record without one keeps an
                // empty emotion list, assuming NCardEmotionData creates the list.
                XmlNode emotionNode = node.SelectSingleNode("cardEmotionList");
                if (emotionNode != null)
                {
                    for (XmlNode emotionChild = emotionNode.FirstChild; emotionChild != null; emotionChild = emotionChild.NextSibling)
                    {
                        // An entry is created and added for every child of the list, whatever its
                        // name. Only children named cardEmotion get their fields filled, so any
                        // other child adds an entry with default values.
                        NCardEmotionData.NCardEmotion emotionData = new NCardEmotionData.NCardEmotion();
                        switch (emotionChild.Name)
                        {
                            case "cardEmotion":
                                for(XmlNode emotionItem = emotionChild.FirstChild; emotionItem != null; emotionItem = emotionItem.NextSibling)
                                {
                                    switch (emotionItem.Name)
                                    {
                                        case "emotion":
                                            // Enum.Parse matches the text against NEmotion member
                                            // names, case-sensitively here. Unknown text throws
                                            // ArgumentException and aborts the load.
                                            emotionData.m_Emotion = (NEmotion)Enum.Parse(typeof(NEmotion), emotionItem.InnerText);
                                            break;
                                        case "level":
                                            emotionData.m_Level = XmlConvert.ToInt32(emotionItem.InnerText);
                                            break;
                                        case "chance":
                                            emotionData.m_Chance = XmlConvert.ToSingle(emotionItem.InnerText);
                                            break;
                                        case "buff":
                                            // The buff id is resolved now and the returned object
                                            // is stored, so the buff table needs to be loaded
                                            // before this runs.
                                            emotionData.m_Buff = FindBuffData(XmlConvert.ToInt32(emotionItem.InnerText));
                                            break;
                                    }
                                }
                                break;
                        }
                        newData.m_EmotionList.Add(emotionData);
                    }
                }

				NCardEmotionData card_data = null;
				// The first record for a group wins and later ones are logged and dropped. Records
				// with no cardGroup element share the group's default key.
				if (m_CardEmotionDataMap.TryGetValue(newData.m_CardGroup, out card_data) == false)
				{
					m_CardEmotionDataMap.Add(newData.m_CardGroup, newData);
				}
				else
				{
					Debug.LogError("LoadCardEmotionData" + newData.m_CardGroup.ToString() + " duplicated.");
				}
			}
			
			
		}
	}

	/// <summary>
	/// Public loader for the troop devil set table, with the same flag guard, binary path and XML
	/// path as the card loader, but without derived indexes.
	/// </summary>
	public void LoadTroopDevilSet()
	{
		if (m_TroopDevilSetLoad == true)
			return;
		
		m_TroopDevilSetLoad = true;
		
		if(m_ReadFromBin)
		{
			// One progress step per listed path, matching the XML path's count, even though one
			// binary asset is read.
			for(int fileIndex = 0; fileIndex < m_TroopDevilSetPaths.Count; ++fileIndex)
			{
				AddLoadingProgress();
			}
			
			string path = NUtil.ReplaceExt(m_TroopDevilSetPaths[0], ".xml", ".bytes");
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);


			StreamReader reader = new StreamReader (new MemoryStream(xmlFile.bytes));
			BinaryFormatter bf = new BinaryFormatter ();

			// The deserialized dictionary replaces m_TroopDevilSetMap entirely.
			m_TroopDevilSetMap = (Dictionary<int, NTroopDevilSet>)bf.Deserialize (reader.BaseStream);
			reader.Close ();
			
			m_TroopDevilSetPaths.Clear();
			m_TroopDevilSetPaths = null;
			
			return;
		}

		// XML path. A missing asset returns at once, leaving m_TroopDevilSetPaths un-nulled but
		// the flag set.
		foreach (string resPath in m_TroopDevilSetPaths)
		{
			AddLoadingProgress();
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(resPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
			{
				Debug.LogError("LoadTroopDevilSet::xml" + resPath + " not exist.");
				return;
			}
			XmlDocument tmpDoc = new XmlDocument();
			tmpDoc.XmlResolver = null;
			tmpDoc.LoadXml(xmlFile.text);
			XmlNode xmlRoot = tmpDoc.DocumentElement;
			for (XmlNode node = xmlRoot.FirstChild; node != null; node = node.NextSibling)
			{
				NTroopDevilSet newData = new NTroopDevilSet();
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					switch (child.Name)
					{
					case "id":
						newData.m_TroopDevilSetIndex = XmlConvert.ToInt32(child.InnerText);
						break;
					case "devilGemList":
					{
						// Up to five comma-separated ids fill m_TroopDevil0 to m_TroopDevil4 in
						// order. Extra entries are parsed and ignored, and fewer leave the
						// remaining slots at their defaults.
						string[] devils = child.InnerText.Split(',');
						for(int i = 0;i < devils.Length;++i)
						{
							switch (i)
							{
								case 0:
									newData.m_TroopDevil0 = XmlConvert.ToInt32(devils[i]);
									break;
								case 1:
									newData.m_TroopDevil1 = XmlConvert.ToInt32(devils[i]);
									break;
								case 2:
									newData.m_TroopDevil2 = XmlConvert.ToInt32(devils[i]);
									break;
								case 3:
									newData.m_TroopDevil3 = XmlConvert.ToInt32(devils[i]);
									break;
								case 4:
									newData.m_TroopDevil4 = XmlConvert.ToInt32(devils[i]);
									break;
							}
						}
						break;
					}
					default:
						break;
					}
				}
				
				// Duplicate set ids keep the first record and log an error.
				NTroopDevilSet TroopDevilSet_data = null;
				if (m_TroopDevilSetMap.TryGetValue(newData.m_TroopDevilSetIndex, out TroopDevilSet_data) == false)
				{
					m_TroopDevilSetMap.Add(newData.m_TroopDevilSetIndex, newData);
				}
				else
				{
					Debug.LogError("LoadTroopDevilSet" + newData.m_TroopDevilSetIndex.ToString() + " duplicated.");
				}
			}
			
			tmpDoc = null;
		}
		
		// Reached only after every path parsed. A call that returned early on a missing asset
		// skips this.
		m_TroopDevilSetPaths.Clear();
		m_TroopDevilSetPaths = null;
	}
	
	/// <summary>
	/// Public loader for the troop equip set table. It mirrors LoadTroopDevilSet but fills the
	/// m_TroopEquip slots.
	/// </summary>
	public void LoadTroopEquipSet()
	{
		if (m_TroopEquipSetLoad == true)
			return;
		
		m_TroopEquipSetLoad = true;
		
		if(m_ReadFromBin)
		{
			// Progress counted per path to stay equal to the XML path's count.
			for(int fileIndex = 0; fileIndex < m_TroopEquipSetPaths.Count; ++fileIndex)
			{
				AddLoadingProgress();
			}
			
			string path = NUtil.ReplaceExt(m_TroopEquipSetPaths[0], ".xml", ".bytes");
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);

			
			StreamReader reader = new StreamReader (new MemoryStream(xmlFile.bytes));
			BinaryFormatter bf = new BinaryFormatter ();
			
			// The binary dictionary replaces m_TroopEquipSetMap entirely.
			m_TroopEquipSetMap = (Dictionary<int, NTroopEquipSet>)bf.Deserialize (reader.BaseStream);
			reader.Close ();
			
			m_TroopEquipSetPaths.Clear();
			m_TroopEquipSetPaths = null;
			
			return;
		}

		foreach (string resPath in m_TroopEquipSetPaths)
		{
			AddLoadingProgress();
			// A missing asset returns immediately and skips the path cleanup at the end.
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(resPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
			{
				Debug.LogError("LoadTroopEquipSet::xml" + resPath + " not exist.");
				return;
			}
			XmlDocument tmpDoc = new XmlDocument();
			tmpDoc.XmlResolver = null;
			tmpDoc.LoadXml(xmlFile.text);
			XmlNode xmlRoot = tmpDoc.DocumentElement;
			for (XmlNode node = xmlRoot.FirstChild; node != null; node = node.NextSibling)
			{
				NTroopEquipSet newData = new NTroopEquipSet();
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					switch (child.Name)
					{
					case "id":
						newData.m_TroopEquipSetIndex = XmlConvert.ToInt32(child.InnerText);
						break;
					case "equipItemList":
					{
						// The equip item list maps up to five ids into m_TroopEquip0 to
						// m_TroopEquip4. Entries beyond the fifth are dropped.
						string[] devils = child.InnerText.Split(',');
						for(int i = 0;i < devils.Length;++i)
						{
							switch (i)
							{
								case 0:
									newData.m_TroopEquip0 = XmlConvert.ToInt32(devils[i]);
									break;
								case 1:
									newData.m_TroopEquip1 = XmlConvert.ToInt32(devils[i]);
									break;
								case 2:
									newData.m_TroopEquip2 = XmlConvert.ToInt32(devils[i]);
									break;
								case 3:
									newData.m_TroopEquip3 = XmlConvert.ToInt32(devils[i]);
									break;
								case 4:
									newData.m_TroopEquip4 = XmlConvert.ToInt32(devils[i]);
									break;
							}
						}
						break;
					}
					default:
						break;
					}
				}
				
				// The first record per set id is kept. Later duplicates are logged only.
				NTroopEquipSet TroopEquipSet_data = null;
				if (m_TroopEquipSetMap.TryGetValue(newData.m_TroopEquipSetIndex, out TroopEquipSet_data) == false)
				{
					m_TroopEquipSetMap.Add(newData.m_TroopEquipSetIndex, newData);
				}
				else
				{
					Debug.LogError("LoadTroopEquipSet" + newData.m_TroopEquipSetIndex.ToString() + " duplicated.");
				}
			}
			
			tmpDoc = null;
		}
		
		m_TroopEquipSetPaths.Clear();
		m_TroopEquipSetPaths = null;
	}
	
	/// <summary>
	/// Loads troop definitions into m_TroopDataMap: class and card id slots plus front and back
	/// counts that refer to equip and devil sets by index.
	/// </summary>
	private void LoadTroopData()
	{
		if (m_TroopDataLoad == true)
			return;
		
		m_TroopDataLoad = true;

		if(m_ReadFromBin)
		{
			// One progress step per path, as in the XML branch.
			for(int fileIndex = 0; fileIndex < m_TroopDataPaths.Count; ++fileIndex)
			{
				AddLoadingProgress();
			}
			
			string path = NUtil.ReplaceExt(m_TroopDataPaths[0], ".xml", ".bytes");
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);


			StreamReader reader = new StreamReader (new MemoryStream(xmlFile.bytes));
			BinaryFormatter bf = new BinaryFormatter ();

			// The binary dictionary replaces m_TroopDataMap.
			m_TroopDataMap = (Dictionary<int, NTroopData>)bf.Deserialize (reader.BaseStream);
			reader.Close ();
			
			m_TroopDataPaths.Clear();
			m_TroopDataPaths = null;
			
			return;
		}

		foreach (string resPath in m_TroopDataPaths)
		{
			AddLoadingProgress();
			// A missing asset returns at once, so the path list is not cleared in that case.
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(resPath, false, GameLoad.CachingType.Mortality_LoadStep);
			if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
			{
				Debug.LogError("LoadTroopData::xml" + resPath + " not exist.");
				return;
			}
			XmlDocument tmpDoc = new XmlDocument();
			tmpDoc.XmlResolver = null;
			tmpDoc.LoadXml(xmlFile.text);
			XmlNode xmlRoot = tmpDoc.DocumentElement;
			for (XmlNode node = xmlRoot.FirstChild; node != null; node = node.NextSibling)
			{
				NTroopData newData = new NTroopData();
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					switch (child.Name)
					{
					case "id":
						newData.m_TroopIndex = XmlConvert.ToInt32(child.InnerText);
						break;
					case "campType":
						newData.m_CampType = newData.StrToCampType(child.InnerText);
						break;
					case "classList":
	
						{
							// All entries are parsed first, so a malformed value throws even if it
							// lies past the fifth slot. Then the first five fill m_ClassListId0 to
							// m_ClassListId4. For example, "4,9" sets Id0 = 4 and Id1 = 9 and
							// leaves Id2 to Id4 unchanged.
							string[] strArray1 = child.InnerText.Split(',');
							if (strArray1.Length > 0)
							{
								List<int> classTroopList = new List<int>();
								for (int i = 0; i < strArray1.Length; ++i)
								{
									int value = XmlConvert.ToInt32(strArray1[i]);
									classTroopList.Add(value);
								}

								if (0 < classTroopList.Count)
									newData.m_ClassListId0 = classTroopList[0];

								if (1 < classTroopList.Count)
									newData.m_ClassListId1 = classTroopList[1];

								if (2 < classTroopList.Count)
									newData.m_ClassListId2 = classTroopList[2];

								if (3 < classTroopList.Count)
									newData.m_ClassListId3 = classTroopList[3];

								if (4 < classTroopList.Count)
									newData.m_ClassListId4 = classTroopList[4];
							}
						}
						break;
					case "cardList":

						{
							// Same scheme as classList, filling m_CardListId0 to m_CardListId4
							// from the first five parsed ids.
							string[] strArray2 = child.InnerText.Split(',');
							if (strArray2.Length > 0)
							{
								List<int> cardTroopList = new List<int>();
								for (int i = 0; i < strArray2.Length; ++i)
								{
									int value = XmlConvert.ToInt32(strArray2[i]);
									cardTroopList.Add(value);
								}

								if (0 < cardTroopList.Count)
									newData.m_CardListId0 = cardTroopList[0];

								if (1 < cardTroopList.Count)
									newData.m_CardListId1 = cardTroopList[1];

								if (2 < cardTroopList.Count)
									newData.m_CardListId2 = cardTroopList[2];

								if (3 < cardTroopList.Count)
									newData.m_CardListId3 = cardTroopList[3];

								if (4 < cardTroopList.Count)
									newData.m_CardListId4 = cardTroopList[4];
							}
						}
						break;
					case "equipList":
					{
						// Reads nested equip elements. If there are several, each later one
						// overwrites the same four fields. The front count is read from an element
						// named "font".
						for (XmlNode child2 = child.FirstChild; child2 != null; child2 = child2.NextSibling)
						{
							if (child2.Name == "equip")
							{
								for (XmlNode child3 = child2.FirstChild; child3 != null; child3 = child3.NextSibling)
								{
									switch (child3.Name)
									{
									case "font":
										newData.m_FrontTroopEquipCount = XmlConvert.ToInt32(child3.InnerText);
										break;
									case "frontEquipSet":
										newData.m_FrontTroopEquipSet = XmlConvert.ToInt32(child3.InnerText);
										break;
									case "back":
										newData.m_BackTroopEquipCount = XmlConvert.ToInt32(child3.InnerText);
										break;
									case "backEquipSet":
										newData.m_BackTroopEquipSet = XmlConvert.ToInt32(child3.InnerText);
										break;
									default:
										break;
									}
								}
							}
						}
						break;
					}
					case "devilGemList":
						// Same nesting for devil gems. The front count and front set are read from
						// "font" and "fontDevilSet".
						for (XmlNode child2 = child.FirstChild; child2 != null; child2 = child2.NextSibling)
						{
							if (child2.Name == "devilGem")
							{
								for (XmlNode child3 = child2.FirstChild; child3 != null; child3 = child3.NextSibling)
								{
									switch (child3.Name)
									{
									case "font":
										newData.m_FrontTroopDevilCount = XmlConvert.ToInt32(child3.InnerText);
										break;
									case "fontDevilSet":
										newData.m_FrontTroopDevilSet = XmlConvert.ToInt32(child3.InnerText);
										break;
									case "back":
										newData.m_BackTroopDevilCount = XmlConvert.ToInt32(child3.InnerText);
										break;
									case "backDevilSet":
										newData.m_BackTroopDevilSet = XmlConvert.ToInt32(child3.InnerText);
										break;
									default:
										break;
									}
								}
							}
						}
						break;
					default:
						break;
					}
				}




				// Duplicate troop ids keep the first record and log an error.
				NTroopData troop_data = null;
				if (m_TroopDataMap.TryGetValue(newData.m_TroopIndex, out troop_data) == false)
				{
					m_TroopDataMap.Add(newData.m_TroopIndex, newData);
				}
				else
				{
					Debug.LogError("LoadTroopData" + newData.m_TroopIndex.ToString() + " duplicated.");
				}
			}
			
			tmpDoc = null;
		}
		
		// Releases the path list after a full XML load.
		m_TroopDataPaths.Clear();
		m_TroopDataPaths = null;
	}

	/// <summary>
	/// Loads trap records whose card references are resolved to NCardData objects while parsing, so
	/// card data needs to be loaded first. There is no binary path, and the path list is kept.
	/// </summary>
	private void LoadTrapData()
	{
		if (m_TrapDataLoad == true)
			return;
		
		m_TrapDataLoad = true;
		
		foreach (string resPath in m_TrapDataPaths)
		{
			AddLoadingProgress();
			TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(resPath, false, GameLoad.CachingType.Mortality_LoadStep);
			// A missing asset ends the method and skips any remaining trap files.
			if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
			{
				Debug.LogError("LoadTrapData::xml" + resPath + " not exist.");
				return;
			}
			XmlDocument tmpDoc = new XmlDocument();
			tmpDoc.XmlResolver = null;
			tmpDoc.LoadXml(xmlFile.text);
			XmlNode xmlRoot = tmpDoc.DocumentElement;
			for (XmlNode node = xmlRoot.FirstChild; node != null; node = node.NextSibling)
			{
				NTrapData newData = new NTrapData();
				for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
				{
					switch (child.Name)
					{
					case "id":
						newData.m_TrapIndex = XmlConvert.ToInt32(child.InnerText);
						break;
					case "epicCardList":
						string[] epicDataIds = child.InnerText.Split(',');
						if (epicDataIds.Length > 0)
                        {
                            // The array always has one slot per listed id. Ids of 0 or below leave
                            // their slot null, so "5,0,7" gives {card 5, null, card 7}, and an
                            // unknown id gets whatever FindCardData returns.
                            newData.m_EpicDataList = new NCardData[epicDataIds.Length];
                            for (int index = 0; index < epicDataIds.Length; ++index)
                            {
                                int epicDataId = XmlConvert.ToInt32(epicDataIds[index]);
                                if (epicDataId <= 0)
                                    continue;
                                newData.m_EpicDataList[index] = FindCardData(epicDataId);
                            }
						}
						break;
					case "epicSocialList":
						string[] socialList = child.InnerText.Split(',');
						if (socialList.Length > 0)
                        {
                            // Social and level arrays are stored by position, index for index with
                            // the epic card list, but nothing here checks that the three lengths
                            // match.
                            newData.m_EpicSocialList = new int[socialList.Length];
                            for (int index = 0; index < socialList.Length; ++index)
                            {
                                newData.m_EpicSocialList[index] = XmlConvert.ToInt32(socialList[index]);
                            }
                        }
						break;
					case "epicLevelList":
						string[] levelList = child.InnerText.Split(',');
						if (levelList.Length > 0)
                        {
                            newData.m_EpicLevelList = new int[levelList.Length];
                            for (int index = 0; index < levelList.Length; ++index)
                            {
                                newData.m_EpicLevelList[index] = XmlConvert.ToInt32(levelList[index]);
                            }
                        }
						break;
					case "trapCard":
						int trapData = XmlConvert.ToInt32(child.InnerText);
						// A trapCard of 0 or below leaves m_TrapData unassigned instead of looking
						// it up.
						if (trapData > 0)
                        {
                            newData.m_TrapData = FindCardData(trapData);
                        }
						break;
					case "trapLevel":
						newData.m_TrapLevel = XmlConvert.ToInt32(child.InnerText);
						break;
					case "trapCinePath":
						newData.m_TrapCinePath = child.InnerText;
						break;
					default:
						break;
					}
				}
				
				// The first record for a trap id is kept. Later duplicates are logged and dropped.
				NTrapData trap_data = null;
				if (m_TrapDataMap.TryGetValue(newData.m_TrapIndex, out trap_data) == false)
				{
					m_TrapDataMap.Add(newData.m_TrapIndex, newData);
				}
				else
				{
					Debug.LogError("LoadTrapData" + newData.m_TrapIndex.ToString() + " duplicated.");
				}
			}
			
			tmpDoc = null;
		}
	}

	#endregion
}
#endregion
