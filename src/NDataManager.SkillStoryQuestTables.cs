/*
 * Fills four lookup tables on this partial NDataManager: on-hit, story, quest and skill records,
 * each keyed by an integer index, from text assets fetched through AssetLoader. Each loader runs
 * at most once, guarded by its own load flag, and calls AddLoadingProgress once per source path.
 * When m_ReadFromBin is set, the on-hit, story and skill loaders replace their whole map with one
 * BinaryFormatter-deserialized dictionary. Otherwise each child of an XML root element becomes one
 * record, with child element names mapped onto record fields. The on-hit, story and skill loaders
 * set their path list to null after a full run, so they expect it to be filled before the first
 * call.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml;

using CodeStage.AntiCheat.ObscuredTypes;

public partial class NDataManager : MonoBehaviour
{
	/// <summary>
	/// Builds m_OnHitDataMap from the files in m_OnHitDataPaths, either from one prebuilt binary
	/// table or by parsing every XML file in turn into NOnHitData records.
	/// </summary>
	void LoadOnHitData()
	{
		// The flag is set before any loading happens, so a call that fails partway is not retried
		// by a later call; the map keeps whatever was added before the failure.
		if( true == m_OnHitDataLoad )
			return ;
		m_OnHitDataLoad = true ;

		// Binary mode reads a single serialized dictionary instead of the XML files, but still
		// reports progress as if each path had been loaded.
		if( true == m_ReadFromBin )
		{
			// One progress tick per listed path keeps the loading bar total the same as in XML
			// mode; with three paths this adds three ticks although only one asset is read.
			for( int iCnt = 0 ; iCnt < m_OnHitDataPaths.Count ; ++iCnt )
			{
				AddLoadingProgress() ;
			}


			// Only the first path is used: its ".xml" extension is swapped for ".bytes", so the
			// single binary asset must hold the records of every listed XML file.
			string needBinDataPath = NUtil.ReplaceExt( m_OnHitDataPaths[0], ".xml", ".bytes" );
			
			TextAsset asset = AssetLoader.LoadAsset<TextAsset>( needBinDataPath, false, GameLoad.CachingType.Mortality_LoadStep );
			
			System.IO.StreamReader sr = new System.IO.StreamReader( new System.IO.MemoryStream( asset.bytes ) );
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The cast assumes the serialized object is exactly a Dictionary<int, NOnHitData>; any
			// other type throws InvalidCastException. The assignment replaces the existing map
			// rather than merging into it.
			m_OnHitDataMap = ( Dictionary<int, NOnHitData> )formatter.Deserialize( sr.BaseStream );
			
			sr.Close();
			
			// The path list is emptied and released after loading, so anything reading
			// m_OnHitDataPaths later must handle null.
			m_OnHitDataPaths.Clear();
			m_OnHitDataPaths = null;

			return ;
		}

		// Files are processed in list order, and all of them feed the same map, so index
		// uniqueness applies across files, not only within one file.
		foreach( string path in m_OnHitDataPaths )
		{
			AddLoadingProgress() ;

			TextAsset onHitTextAsset = AssetLoader.LoadAsset<TextAsset>( path, false, GameLoad.CachingType.Mortality_LoadStep ) ;
			// A missing or empty asset stops the whole load: later paths are skipped and the path
			// list is left in place, while the load flag stays set.
			if( null == onHitTextAsset || true == string.IsNullOrEmpty( onHitTextAsset.text ) )
			{
				UnityEngine.Debug.LogError( "LoadOnHitData::xml" + path + " not exist." );
				return ;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml( onHitTextAsset.text  );

			XmlNode root = xmlDoc.DocumentElement;
			// Every child of the root element is treated as one record, whatever its element name.
			for( XmlNode nodeColor = root.FirstChild;  null != nodeColor;  nodeColor = nodeColor.NextSibling )
			{
				NOnHitData onHitData = new NOnHitData();

				// Child elements whose names are not listed below are ignored, and a missing
				// element leaves that field as a new NOnHitData has it. XmlConvert throws
				// FormatException on text it cannot parse, which aborts the load.
				for( XmlNode node = nodeColor.FirstChild ; null != node ; node = node.NextSibling )
				{
					switch( node.Name )
					{
						case "id":
						{
							onHitData.m_OnHitIndex = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "mecanim":
						{
							onHitData.m_Mecanim = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "onHitBuffIndex":
						{
							onHitData.m_OnHitBuffId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "stopAbleBaseChance":
						{
							// XmlConvert.ToSingle uses invariant formatting, so the text must use
							// a dot as decimal separator, for example "0.25".
							onHitData.m_StopableBaseChance = XmlConvert.ToSingle(node.InnerText);
						}break;
					}
				}
					                    
			    NOnHitData findData = null ;
			    // The first record seen for an index wins; a later record with the same index is
			    // logged and discarded.
			    if( m_OnHitDataMap.TryGetValue( onHitData.m_OnHitIndex, out findData ) == false )
			    {
				    m_OnHitDataMap.Add( onHitData.m_OnHitIndex, onHitData ) ;
			    } else {
				    UnityEngine.Debug.LogError( "LoadOnHitData" + onHitData.m_OnHitIndex.ToString() + " duplicated." ) ;
			    }
			}
			
			xmlDoc = null ;
		}
		
		// Reached only when every file loaded; this releases the path list, as the binary branch
		// does.
		m_OnHitDataPaths.Clear();
		m_OnHitDataPaths = null;
                
	}

    /// <summary>
    /// Builds m_StoryDataMap from m_StoryDataPaths with the same once-only flag, binary shortcut,
    /// per-file XML parse and duplicate handling as the on-hit loader, filling NStoryData records.
    /// </summary>
    void LoadStoryData()
    {
        if (true == m_StoryDataLoad)
            return;
        m_StoryDataLoad = true;

        // As with on-hit data, the .bytes asset derived from the first path stands in for all
        // listed files, and its dictionary replaces the map.
        if (true == m_ReadFromBin)
        {
            for (int iCnt = 0; iCnt < m_StoryDataPaths.Count; ++iCnt)
            {
                AddLoadingProgress();
            }


            string needBinDataPath = NUtil.ReplaceExt(m_StoryDataPaths[0], ".xml", ".bytes");

            TextAsset asset = AssetLoader.LoadAsset<TextAsset>(needBinDataPath, false, GameLoad.CachingType.Mortality_LoadStep);

            System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.MemoryStream(asset.bytes));

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            m_StoryDataMap = (Dictionary<int, NStoryData>)formatter.Deserialize(sr.BaseStream);

            sr.Close();

            m_StoryDataPaths.Clear();
            m_StoryDataPaths = null;
            return;
        }

        foreach (string path in m_StoryDataPaths)
        {
            AddLoadingProgress();

            TextAsset storyTextAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (null == storyTextAsset || true == string.IsNullOrEmpty(storyTextAsset.text))
            {
                UnityEngine.Debug.LogError("LoadStoryData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(storyTextAsset.text);

            XmlNode root = xmlDoc.DocumentElement;
            // Each root child is one story entry; its children's names select the field they set.
            for (XmlNode questNode = root.FirstChild; null != questNode; questNode = questNode.NextSibling)
            {
                NStoryData storyData = new NStoryData();

                for (XmlNode node = questNode.FirstChild; null != node; node = node.NextSibling)
                {
                    switch (node.Name)
                    {
                        case "id":
                            {
                                storyData.m_StoryIndex = XmlConvert.ToInt32(node.InnerText);
                            }
                            break;
                        case "subject":
                            {
                                storyData.m_Subject = node.InnerText;
                            }
                            break;
                        case "story":
                            {
                                storyData.m_Story = node.InnerText;
                            }
                            break;
                        case "storySprite":
                            {
                                storyData.m_StorySprite = node.InnerText;
                            }
                            break;
                        case "needAdv":
                            {
                                storyData.m_NeedAdv = XmlConvert.ToInt32(node.InnerText);
                            }
                            break;
                        // lockHeros holds up to five comma-separated ids written into slots
                        // m_LockHeros0 to m_LockHeros4 by position; for example "101,205" sets
                        // slots 0 and 1 and leaves slots 2 to 4 untouched. A sixth or later entry
                        // matches no case and is dropped without parsing.
                        case "lockHeros":
                            {
                   
                                // Empty text leaves every slot unchanged; a non-empty list with an
                                // empty entry, such as "101,,205", hands an empty string to
                                // ToInt32, which throws.
                                if (!string.IsNullOrEmpty(node.InnerText))
                                {
                                    string[] strParam = node.InnerText.Split(new char[] { ',' });
                                    if (strParam.Length > 0)
                                    {
                                        for (int i = 0; i < strParam.Length; i++)
                                        {
                                            switch (i)
                                            {
                                                case 0:
                                                    storyData.m_LockHeros0 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 1:
                                                    storyData.m_LockHeros1 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 2:
                                                    storyData.m_LockHeros2 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 3:
                                                    storyData.m_LockHeros3 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 4:
                                                    storyData.m_LockHeros4 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                            }
                                        }
                                    }
                                }
                               
                            }
                            break;
                        // needHeros follows the same positional rule as lockHeros, filling
                        // m_NeedHeros0 to m_NeedHeros4 and ignoring entries past the fifth.
                        case "needHeros":
                            {
               
                                if (!string.IsNullOrEmpty(node.InnerText))
                                {
                                    string[] strParam = node.InnerText.Split(new char[] { ',' });
                                    if (strParam.Length > 0)
                                    {
                                        for (int i = 0; i < strParam.Length; i++)
                                        {
                                            switch (i)
                                            {
                                                case 0:
                                                    storyData.m_NeedHeros0 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 1:
                                                    storyData.m_NeedHeros1 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 2:
                                                    storyData.m_NeedHeros2 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 3:
                                                    storyData.m_NeedHeros3 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                                case 4:
                                                    storyData.m_NeedHeros4 = XmlConvert.ToInt32(strParam[i]);
                                                    break;
                                            }
                                        }
                                    }
                                }
                               
                            }
                            break;
                       case "storyAtlas":
                            {
                                storyData.m_Atlas = XmlConvert.ToInt32(node.InnerText);
                            }break;
                    }
                }

                // Same first-wins rule as the other maps: a repeated story index is logged, and
                // the earlier entry is kept.
                NStoryData findData = null;
                if (m_StoryDataMap.TryGetValue(storyData.m_StoryIndex, out findData) == false)
                {
                    m_StoryDataMap.Add(storyData.m_StoryIndex, storyData);
                }
                else
                {
                    UnityEngine.Debug.LogError("LoadStoryData" + storyData.m_StoryIndex.ToString() + " duplicated.");
                }
            }

            xmlDoc = null;
        }

        m_StoryDataPaths.Clear();
        m_StoryDataPaths = null;

    }

    /// <summary>
    /// Builds m_QuestDataMap from m_QuestDataPaths by parsing XML only; it does not check
    /// m_ReadFromBin and does not release the path list afterwards. Besides flat fields, each quest
    /// can carry a talk list and a reward list read from nested elements.
    /// </summary>
    void LoadQuestData()
	{
		if( true == m_QuestDataLoad )
			return ;
		m_QuestDataLoad = true ;

		// A missing or empty asset returns at once, skipping later files while the load flag stays
		// set.
		foreach( string path in m_QuestDataPaths )
		{
			AddLoadingProgress() ;

			TextAsset questTextAsset = AssetLoader.LoadAsset<TextAsset>( path, false, GameLoad.CachingType.Mortality_LoadStep  ) ;
			if( null == questTextAsset || true == string.IsNullOrEmpty( questTextAsset.text ) )
			{
				UnityEngine.Debug.LogError( "LoadQuestData::xml" + path + " not exist." );
				return ;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml( questTextAsset.text  );

			XmlNode root = xmlDoc.DocumentElement;
			for( XmlNode questNode = root.FirstChild;  null != questNode;  questNode = questNode.NextSibling )
			{
				NQuestData questData = new NQuestData();

				for( XmlNode node = questNode.FirstChild ; null != node ; node = node.NextSibling )
				{
					switch( node.Name )
					{
						case "id":
						{
							questData.m_QuestIndex = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "questPage":
						{
							questData.m_QuestPage = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						// Unlike the fixed hero and card slots elsewhere, this list keeps every
						// entry: the array is sized to the number of comma-separated values, so
						// "3,7,9" gives a three-element array. Empty text leaves the field as a
						// new NQuestData has it.
						case "needQuestList":
						{
							if( false == string.IsNullOrEmpty( node.InnerText ) )
							{
								string[] strParam = node.InnerText.Split( new char[]{ ',' } ) ;
								if( strParam.Length > 0 )
								{
									questData.m_NeedQuestList = new int[strParam.Length] ;
									for( int i = 0 ; i < strParam.Length ; i++ )
									{
										questData.m_NeedQuestList[i] = XmlConvert.ToInt32( strParam[i] ) ;
									}
								}
							}
						} break ;
						// Same variable-length parsing as needQuestList, stored in
						// m_NeedCardGroupList.
						case "needCardGroupList":
						{
							if( false == string.IsNullOrEmpty( node.InnerText ) )
							{
								string[] strParam = node.InnerText.Split( new char[]{ ',' } ) ;
								if( strParam.Length > 0 )
								{
									questData.m_NeedCardGroupList = new int[strParam.Length] ;
									for( int i = 0 ; i < strParam.Length ; i++ )
									{
										questData.m_NeedCardGroupList[i] = XmlConvert.ToInt32( strParam[i] ) ;
									}
								}
							}
						} break ;
						case "subject":
						{
							questData.m_Subject = node.InnerText ;
						} break ;
						case "desc":
						{
							questData.m_Desc = node.InnerText ;
						} break;
						case "spriteName":
						{
							questData.m_SpriteName = node.InnerText ;
						} break;
						case "atlasId":
						{
							questData.m_AtlasID = XmlConvert.ToInt32( node.InnerText ) ;
						} break;
						case "stageIndex":
						{
							// The stage id is resolved through FindStageData during parsing, so
							// the record stores whatever that lookup returns at this moment rather
							// than the raw id.
							questData.m_StageData = FindStageData( XmlConvert.ToInt32( node.InnerText ) ) ;
						} break ;
					}
				}

				// The nested lists are not handled by the switch above, whose cases skip them;
				// SelectSingleNode picks the first child element with this name, and only that one
				// is read.
				XmlNode nodeNeedQuestTalkList = questNode.SelectSingleNode( "needQuestTalkList" ) ;
				if( null != nodeNeedQuestTalkList )
				{
					questData.m_NeedQuestTalk = new List<NQuestData.NNeedQuestTalk>() ;
					for( XmlNode needQuestTalkNode = nodeNeedQuestTalkList.FirstChild ; null != needQuestTalkNode ; needQuestTalkNode = needQuestTalkNode.NextSibling )
					{
						NQuestData.NNeedQuestTalk needQuestTalk = new NQuestData.NNeedQuestTalk() ;

						// Every child of the list adds one entry, but only children named
						// needQuestTalk get their questId, cutSceneId and cutTalkId filled; any
						// other child adds an entry with unset fields.
						switch( needQuestTalkNode.Name )
						{
						case "needQuestTalk":
							for( XmlNode node = needQuestTalkNode.FirstChild;  null != node;  node = node.NextSibling )
							{
								switch( node.Name )
								{
									case "questId":
										needQuestTalk.m_QuestIndex = XmlConvert.ToInt32( node.InnerText ) ;
										break ;
									case "cutSceneId":
										needQuestTalk.m_CutSceneId = XmlConvert.ToInt32( node.InnerText ) ;
										break ;
									case "cutTalkId":
										needQuestTalk.m_CutTalkId = XmlConvert.ToInt32( node.InnerText ) ;
										break ;
								}

							}
							
							break ;
						}
						
						questData.m_NeedQuestTalk.Add( needQuestTalk ) ;
					}
				}

				// Reward choices are read the same way as the talk list: one NSelectReward per
				// child, filled only for children named selectReward.
				XmlNode nodeSelectRewardList = questNode.SelectSingleNode( "selectRewardList" ) ;
				if( null != nodeSelectRewardList )
				{
					questData.m_SelectRewardList = new List<NQuestData.NSelectReward>() ;
					for( XmlNode selectRewardNode = nodeSelectRewardList.FirstChild ; null != selectRewardNode ; selectRewardNode = selectRewardNode.NextSibling )
					{
						NQuestData.NSelectReward selectReward = new NQuestData.NSelectReward() ;

						switch( selectRewardNode.Name )
						{
						case "selectReward":
							for( XmlNode node = selectRewardNode.FirstChild;  null != node;  node = node.NextSibling )
							{
								switch( node.Name )
								{
									case "itemId":
                                    {
										int itemID = XmlConvert.ToInt32( node.InnerText ) ;
										// Only positive ids are looked up through FindItemData; an
										// id of 0 or below leaves m_ItemData as a new
										// NSelectReward has it, while the count is still read.
										if( 0 < itemID )
                                        {
											selectReward.m_ItemData = FindItemData( itemID );
                                        }
                                    } break ;

									case "count":
										selectReward.m_Count = XmlConvert.ToInt32( node.InnerText ) ;
										break ;
								}
							}
							
							break ;
						}
						
						questData.m_SelectRewardList.Add( selectReward ) ;
					}
				}

				// Duplicate quest indices keep the first record and log the repeat.
				NQuestData findData = null ;
				if( m_QuestDataMap.TryGetValue( questData.m_QuestIndex, out findData ) == false )
				{
					m_QuestDataMap.Add( questData.m_QuestIndex, questData ) ;
				} else {
					UnityEngine.Debug.LogError( "LoadQuestData" + questData.m_QuestIndex.ToString() + " duplicated." ) ;
				}
			}
			
			xmlDoc = null ;
		}

	}
	
	/// <summary>
	/// Builds m_SkillDataMap from m_SkillDataPaths with the same once-only flag, binary shortcut
	/// and duplicate rule as the other loaders. It parses a wider set of fields, including enum
	/// names and comma lists spread over fixed slots.
	/// </summary>
	void LoadSkillData()
	{
		if( true == m_SkillDataLoad )
			return ;
		m_SkillDataLoad = true ;

		// In binary mode, the .bytes asset derived from the first path replaces the map, and one
		// progress tick is still counted per listed path.
		if( true == m_ReadFromBin )
		{
			for( int iCnt = 0 ; iCnt < m_SkillDataPaths.Count ; ++iCnt )
			{
				AddLoadingProgress() ;
			}

			string needBinDataPath = NUtil.ReplaceExt( m_SkillDataPaths[0], ".xml", ".bytes" );

			TextAsset asset = AssetLoader.LoadAsset<TextAsset>( needBinDataPath, false, GameLoad.CachingType.Mortality_LoadStep );

			System.IO.StreamReader sr = new System.IO.StreamReader( new System.IO.MemoryStream( asset.bytes ) );

			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			m_SkillDataMap = ( Dictionary<int, NSkillData> )formatter.Deserialize( sr.BaseStream );

			sr.Close();

			m_SkillDataPaths.Clear();
			m_SkillDataPaths = null;

			return ;
		}
		
		foreach( string path in m_SkillDataPaths )
		{
			AddLoadingProgress() ;

			TextAsset skillTextAsset = AssetLoader.LoadAsset<TextAsset>( path, false, GameLoad.CachingType.Mortality_LoadStep ) ;
			if( null == skillTextAsset || true == string.IsNullOrEmpty( skillTextAsset.text ) )
			{
				UnityEngine.Debug.LogError( "LoadSkillData::xml" + path + " not exist." );
				return ;
			}

			XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(skillTextAsset.text);

			XmlNode root = xmlDoc.DocumentElement;
			// Each root child becomes one NSkillData record; child elements with names not listed
			// below are ignored.
			for( XmlNode itemNode = root.FirstChild;  null != itemNode;  itemNode = itemNode.NextSibling )
			{
				NSkillData skillData = new NSkillData();

				for( XmlNode node = itemNode.FirstChild ; null != node ; node = node.NextSibling )
				{
					switch( node.Name )
					{
						case "id":
						{
							skillData.m_SkillIndex = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "NameNs":
						{
							skillData.m_SkillNSID = node.InnerText ;
						} break ;
						case "skillDesc":
						{
							skillData.m_SkillDesc = node.InnerText ;
						} break ;
						case "skillDescType":
						{
							if( false == string.IsNullOrEmpty( node.InnerText ) )
							{
								// Enum.Parse matches names case-sensitively, also accepts numeric
								// text, and throws ArgumentException for an unknown name; empty
								// text is skipped so the default description type stays.
								skillData.m_SkillDescType = ( NSkillDescType )System.Enum.Parse( typeof( NSkillDescType ), node.InnerText );
							}
						} break ;
						// Up to three mecanim ids fill m_Mecanim0 to m_Mecanim2 by position, and
						// extra entries are dropped. There is no empty-text check here, so the
						// element must hold at least one number when present.
						case "mecanimList":
						{
							string[] strParam = node.InnerText.Split( new char[]{ ',' } ) ;

							if( strParam.Length > 0 )
							{
								for( int i = 0; i < strParam.Length ; i++ )
								{
									switch( i )
									{
										case 0:
											skillData.m_Mecanim0 = XmlConvert.ToInt32( strParam[i] ) ;
											break ;

										case 1:
											skillData.m_Mecanim1 = XmlConvert.ToInt32( strParam[i] ) ;
											break ;

										case 2:
											skillData.m_Mecanim2 = XmlConvert.ToInt32( strParam[i] ) ;
											break ;
									}

								}
							}
						} break ;
						// Read as a float with invariant formatting, for example "3.5".
						case "attackRage":
						{
							skillData.m_AttackRage = XmlConvert.ToSingle( node.InnerText ) ;
						} break ;
						case "certainPos":
						{
							// XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
							// on anything else, such as "True".
							skillData.m_CertainPos = XmlConvert.ToBoolean( node.InnerText ) ;
						} break ;
						case "spendMp":
						{
							skillData.m_SpendMp = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "spendHp":
						{
							skillData.m_SpendHp = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "skillPriority":
                        {
                            skillData.m_SkillPriority = XmlConvert.ToInt32(node.InnerText);
						} break ;
						// No empty-text guard here, so a present skillType element must name a
						// member of NSkillType.
						case "skillType":
						{
							skillData.m_SkillType = (NSkillType)System.Enum.Parse(typeof(NSkillType) , node.InnerText);
						} break ;
						case "damage":
						{
							skillData.m_Damage = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
						case "applyType":
						{
							skillData.m_ApplyType = skillData.StrToApplyType( node.InnerText ) ;
						} break ;
						case "damageType":
						{
							skillData.m_DamageType = skillData.StrToDamageAttribute( node.InnerText ) ;
						} break ;
						case "damageDisable":
						{
							skillData.m_DamageDisable = XmlConvert.ToBoolean( node.InnerText ) ;
						} break ;

						case "coolTime":
						{
							skillData.m_CoolTime = XmlConvert.ToSingle( node.InnerText ) ;
						} break ;
						case "coolFactor":
						{
							skillData.m_CoolFactor = XmlConvert.ToSingle( node.InnerText ) ;
						} break ;

						case "targetingType":
						{
							skillData.m_TargetingType = skillData.StrToTargetingType( node.InnerText ) ;
						} break ;
						// Card group ids fill four positional slots, m_CardGroup0 to m_CardGroup3;
						// "12,40" sets the first two, empty text sets none, and a fifth entry is
						// ignored.
						case "cardGroups":
						{
							if( false == string.IsNullOrEmpty( node.InnerText ) )
							{
								string[] strParam = node.InnerText.Split( new char[]{ ',' } ) ;

								for( int i = 0; i < strParam.Length ; i++ )
								{
									switch( i )
									{
										case 0:
											skillData.m_CardGroup0 = XmlConvert.ToInt32( strParam[i] ) ;
											break ;

										case 1:
											skillData.m_CardGroup1 = XmlConvert.ToInt32( strParam[i] ) ;
											break ;

										case 2:
											skillData.m_CardGroup2 = XmlConvert.ToInt32( strParam[i] ) ;
											break ;

										case 3:
											skillData.m_CardGroup3 = XmlConvert.ToInt32( strParam[i] ) ;
											break ;
									}

								}
							}
						} break ;

						case "autoSkillFlag":
						{
							// Parsed like skillType, with no empty-text guard, so the element must
							// name an NAutoSkillFlag member or hold a number.
							skillData.m_AutoSkillFlag = ( NAutoSkillFlag )System.Enum.Parse( typeof( NAutoSkillFlag ), node.InnerText );
						} break ;

						case "selfBuff":
						{
							skillData.m_SelfBuffDataId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;

						case "tarBuff":
						{
							skillData.m_TarBuffDataId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;
                        case "iconAtlasPathIndex":
						{
							skillData.m_IconAtlasPath = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;

						case "iconSpriteName":
						{
							skillData.m_IconSpriteName = node.InnerText ;
						} break ;

						case "adFactor":
						{
							skillData.m_ADFactor = XmlConvert.ToSingle( node.InnerText ) ;
						} break ;

						case "apFactor":
						{
							skillData.m_APFactor = XmlConvert.ToSingle( node.InnerText ) ;
						} break ;

						// This stores only the on-hit id; linking it to an NOnHitData record is
						// left to code that reads the two maps together.
						case "onHitData":
						{
							skillData.m_OnHitDataId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;

						case "projData":
						{
							skillData.m_ProjectileDataId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;

						case "expData":
						{
							skillData.m_ExplosionDataId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;

						case "flashData":
						{
							skillData.m_ExpFlashDataId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;

						case "reFlashData" :
						{
							skillData.m_ExpReFlashDataId = XmlConvert.ToInt32( node.InnerText ) ;
						} break ;


					}
				}

			    // A repeated skill index is logged and dropped, so the first file and first entry
			    // that define an index win.
			    NSkillData findData = null ;
			    if( m_SkillDataMap.TryGetValue( skillData.m_SkillIndex, out findData ) == false )
			    {
				    m_SkillDataMap.Add( skillData.m_SkillIndex, skillData ) ;
			    } else {
				    UnityEngine.Debug.LogError( "LoadSkillData: " + skillData.m_SkillIndex.ToString() + " duplicated." ) ;
			    }

			}
			
			xmlDoc = null ;
		}
		
		// Runs only after every file has loaded; an early return on a missing asset leaves the
		// list in place.
		m_SkillDataPaths.Clear() ;
		m_SkillDataPaths = null ;

    }

}
