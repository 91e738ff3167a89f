/*
 * Loads seven tables of game data (projectiles, explosions, buff types, costumes, successors, item
 * sets and items) into dictionaries on NDataManager, keyed by integer id. Each loader runs at most
 * once, guarded by its own flag. In binary mode it deserializes a whole prebuilt dictionary from
 * one .bytes asset derived from the first listed path. Otherwise it parses every listed XML asset:
 * each child of the root is one record, and each child of a record is a field matched by element
 * name. Both modes advance loading progress once per listed path and then clear the path list and
 * set it to null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;

public partial class NDataManager : MonoBehaviour {

	//-------------------------------------------------------
	void	LoadProjectileData()
	{
		// The flag is set before any work is done, so a second call returns at once even when the
		// first call stopped early on a missing asset.
		if( m_ProjectileDataLoad ) return;
		m_ProjectileDataLoad = true;

		// Binary mode still calls AddLoadingProgress once per listed path, so progress advances by
		// the same amount as in XML mode even though only one file is read.
		if( m_ReadFromBin )
		{
			for( int i = 0; i<m_ProjectileDataPaths.Count; ++i )
			{
				AddLoadingProgress();
			}

			// Only the first path is used, with its extension swapped, e.g. "data/a.xml" becomes
			// "data/a.bytes". Indexing element 0 needs at least one path in the list.
			string bytespath = NUtil.ReplaceExt(m_ProjectileDataPaths[0], ".xml", ".bytes" );
			TextAsset bytesAsset = AssetLoader.LoadAsset<TextAsset>(bytespath, false, GameLoad.CachingType.Mortality_LoadStep);
			
			StreamReader stream		= new StreamReader( new MemoryStream(bytesAsset.bytes) );
			BinaryFormatter formatter	= new BinaryFormatter();
			
			// The deserialized dictionary replaces the map object outright. It is not merged with
			// entries already in the map.
			m_ProjectileDataMap = (Dictionary<int, NProjectileData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();


			// Once the paths are consumed the list is set to null. The load flag stops this method
			// from running again and reading the null list.
			m_ProjectileDataPaths.Clear();
			m_ProjectileDataPaths = null;


		}
		else
		{
			// XML mode reads each path as a separate file, and records from all the files go into
			// one shared map.
			foreach( string path in m_ProjectileDataPaths )
			{
				AddLoadingProgress();
				TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
				// A missing asset or empty text stops the whole load. Later paths are skipped and
				// the path list is not cleared, but records from earlier files stay in the map.
				if( textAsset == null || string.IsNullOrEmpty(textAsset.text) )
				{
					Debug.LogError("LoadProjectileData::xml" + path + " not exist.");
					return;
				}
				XmlDocument	xmlDoc = new XmlDocument();
				// LoadXml throws XmlException on malformed text. This is not caught here, so it
				// propagates out of the loader with the flag already set.
				xmlDoc.LoadXml(textAsset.text);
				
				XmlNode rootNode = xmlDoc.DocumentElement;
				// Record elements are walked in document order, and each one builds a new data
				// object.
				for (XmlNode node = rootNode.FirstChild; node != null; node = node.NextSibling)
				{
					NProjectileData data = new NProjectileData();
					
					for (XmlNode infoNode = node.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
					{
						// Element names are matched case-sensitively. Unknown field elements are
						// skipped, and fields that never appear keep the object's initial values.
						switch (infoNode.Name)
						{
						case "id":
							// XmlConvert.ToInt32 uses invariant formatting and throws
							// FormatException on empty or non-numeric text, so a blank id aborts
							// the load.
							data.m_ProjectileIndex = XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "projectilePrefab":
							data.m_ProjectilePrefab	= (infoNode.InnerText);
							break;
						}
					}
					
					NProjectileData existData = null;
					// The first record seen for an id is kept. A later record with the same id,
					// even from another file, is logged and discarded.
					if (this.m_ProjectileDataMap.TryGetValue(data.m_ProjectileIndex, out existData) == false )
						this.m_ProjectileDataMap.Add(data.m_ProjectileIndex, data);
					else
						Debug.LogError("LoadProjectileData" + data.m_ProjectileIndex + " duplicated." );
				}
				
				// Clearing the reference leaves the parsed document unreachable before the next
				// file is loaded.
				xmlDoc = null;
			}
			
			m_ProjectileDataPaths.Clear();
			m_ProjectileDataPaths = null;
		}
	}

	//-------------------------------------------------------
	void	LoadExplosionData()
	{	
		// Same run-once guard as the projectile loader, with its own flag, so each table loads
		// independently of the others.
		if( m_ExplosionDataLoad ) return;
		m_ExplosionDataLoad = true;
		
		if( m_ReadFromBin )
		{
			for( int i = 0; i<m_ExplosionDataPaths.Count; ++i )
			{
				AddLoadingProgress();
			}
			
			// As with projectiles, the binary file name comes only from the first explosion path.
			string bytespath = NUtil.ReplaceExt(m_ExplosionDataPaths[0], ".xml", ".bytes" );
			TextAsset bytesAsset = AssetLoader.LoadAsset<TextAsset>(bytespath, false, GameLoad.CachingType.Mortality_LoadStep);
			
			StreamReader stream		= new StreamReader( new MemoryStream(bytesAsset.bytes) );
			BinaryFormatter formatter	= new BinaryFormatter();
			
			// The cast must match the type that was serialized. A .bytes file holding a different
			// dictionary type makes the cast throw InvalidCastException.
			m_ExplosionDataMap = (Dictionary<int, NExplosionData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();

			
			m_ExplosionDataPaths.Clear();
			m_ExplosionDataPaths = null;
			
			
		}
		else
		{
			foreach( string path in m_ExplosionDataPaths )
			{
				AddLoadingProgress();
				TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
				// A missing explosion file ends the method before m_ExplosionDataPaths is cleared,
				// so the list stays populated.
				if( textAsset == null || string.IsNullOrEmpty(textAsset.text) )
				{
					Debug.LogError("LoadExplosionData::xml" + path + " not exist.");
					return;
				}
				XmlDocument	xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				
				XmlNode rootNode = xmlDoc.DocumentElement;
				for (XmlNode node = rootNode.FirstChild; node != null; node = node.NextSibling)
				{
					NExplosionData data = new NExplosionData();
					
					for (XmlNode infoNode = node.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
					{
						switch (infoNode.Name)
						{
						case "id":
							data.m_ExplosionIndex = XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "explosionPrefab":
							data.m_ExplosionPrefab	= (infoNode.InnerText);
							break;
						}
					}
					
					NExplosionData existData = null;
					// Explosion ids share the same first-wins rule as projectiles: duplicates only
					// produce a log entry.
					if (this.m_ExplosionDataMap.TryGetValue(data.m_ExplosionIndex, out existData) == false )
						this.m_ExplosionDataMap.Add(data.m_ExplosionIndex, data);
					else
						Debug.LogError("LoadExplosionData: " + data.m_ExplosionIndex + " duplicated." );
				}
				
				xmlDoc = null;
			}
			
			m_ExplosionDataPaths.Clear();
			m_ExplosionDataPaths = null;
		}
	}

	//-------------------------------------------------------
	void	LoadBuffTypeData()
	{	
		// Buff type data follows the same once-only pattern, with its own flag.
		if( m_BuffTypeDataLoad ) return;
		m_BuffTypeDataLoad = true;
		
		if( m_ReadFromBin )
		{
			for( int i = 0; i<m_BuffTypeDataPaths.Count; ++i )
			{
				AddLoadingProgress();
			}
			
			string bytespath = NUtil.ReplaceExt(m_BuffTypeDataPaths[0], ".xml", ".bytes" );
			TextAsset bytesAsset = AssetLoader.LoadAsset<TextAsset>(bytespath, false, GameLoad.CachingType.Mortality_LoadStep);
			
			StreamReader stream		= new StreamReader( new MemoryStream(bytesAsset.bytes) );
			BinaryFormatter formatter	= new BinaryFormatter();
			
			// In binary mode every buff field comes from the serialized objects, so none of the
			// XML parsing rules below apply.
			m_BuffTypeDataMap = (Dictionary<int, NBuffTypeData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();

			
			m_BuffTypeDataPaths.Clear();
			m_BuffTypeDataPaths = null;
			
		}
		else
		{
			foreach( string path in m_BuffTypeDataPaths )
			{
				AddLoadingProgress();
				TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
				if( textAsset == null || string.IsNullOrEmpty(textAsset.text) )
				{
					Debug.LogError("LoadBuffTypeData::xml" + path + " not exist.");
					return;
				}
				XmlDocument	xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				
				XmlNode rootNode = xmlDoc.DocumentElement;
				// Each record carries many optional fields. A field left out of the XML keeps the
				// default that NBuffTypeData gives it.
				for (XmlNode node = rootNode.FirstChild; node != null; node = node.NextSibling)
				{
					NBuffTypeData data = new NBuffTypeData();
					
					for (XmlNode infoNode = node.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
					{
						switch (infoNode.Name)
						{
						case "id":
							data.m_BuffTypeIndex	= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "buffType":
							// The buff type, description type and use (further down) go through
							// static string converters on NBuffTypeData, which map the element
							// text to a value.
							data.m_BuffType			= NBuffTypeData.StrToBuffType(infoNode.InnerText);
							break;
						case "buffDescType":
							data.m_BuffDescType		= NBuffTypeData.StrToBuffDescType(infoNode.InnerText);
							break;
						case "buffTypeDesc":
							data.m_BuffTypeDesc		= infoNode.InnerText;
							break;
						case "buffMaxValue":
							// XmlConvert.ToSingle parses with invariant culture, so "1.5" reads
							// the same on any device locale, while "1,5" is rejected with
							// FormatException.
							data.m_BuffMaxValue		= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "buffPriority":
							data.m_BuffPriority		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "buffOverlapCount":
							data.m_BuffOverlapCount	= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "cleanAble":
							// XmlConvert.ToBoolean accepts only "true", "false", "1" or "0"
							// (surrounding whitespace allowed). "True" or "yes" throws.
							data.m_CleanAble		= XmlConvert.ToBoolean(infoNode.InnerText);
							break;
						case "actCleanAble":
							data.m_ActCleanAble		= XmlConvert.ToBoolean(infoNode.InnerText);
							break;
						case "hardCC":
							data.m_HardCC			= XmlConvert.ToBoolean(infoNode.InnerText);
							break;
						case "stackAble":
							data.m_StackAble		= XmlConvert.ToBoolean(infoNode.InnerText);
							break;
						case "levelFactor":
							data.m_LevelFactor		= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "levelPer":
							data.m_LevelPer			= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "levelTime":
							data.m_LevelTime		= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "levelOverlap":
							data.m_LevelOverlap		= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "levelMax":
							data.m_LevelMax			= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "buffCool":
							data.m_BuffCool			= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "beginBuffPathId":
							// The three buff path ids are optional. An empty element leaves the
							// field at its default instead of failing the parse, unlike expData
							// and projData below, which require a number.
							if( !string.IsNullOrEmpty(infoNode.InnerText) )
								data.m_BeginBuffPath	= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "actBuffPathId":
							if( !string.IsNullOrEmpty(infoNode.InnerText) )
								data.m_ActBuffPath		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "endBuffPathId":
							if( !string.IsNullOrEmpty(infoNode.InnerText) )
								data.m_EndBuffPath		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "expData":
							data.m_ExpDataId			= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "expExpire":
							// expExpire and expScale get the same empty-text guard, so an empty
							// element leaves them untouched.
							if( !string.IsNullOrEmpty(infoNode.InnerText) )
								data.m_ExpExpire			= XmlConvert.ToBoolean(infoNode.InnerText);
							break;
						case "expScale":
							if( !string.IsNullOrEmpty(infoNode.InnerText) )
								data.m_ExpScale			= XmlConvert.ToBoolean(infoNode.InnerText);
							break;
						case "projData":
							data.m_ProjDataId			= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "buffNs":
							// buffNs and deBuffNs are stored as raw text without conversion.
							data.m_BuffDescNs			= infoNode.InnerText;
							break;
						case "deBuffNs":
							data.m_DeBuffDescNs			= infoNode.InnerText;
							break;
						case "buffUse":
							data.m_BuffUse				= NBuffTypeData.StrToBuffUse(infoNode.InnerText);
							break;

							
						}
					}
					
					NBuffTypeData existData = null;
					// The index is cast to int for both the lookup and the insert, so the map key
					// is the plain integer value of m_BuffTypeIndex.
					if (this.m_BuffTypeDataMap.TryGetValue((int)data.m_BuffTypeIndex, out existData) == false )
						this.m_BuffTypeDataMap.Add((int)data.m_BuffTypeIndex, data);
					else
						Debug.LogError("LoadBuffTypeData: " + data.m_BuffTypeIndex + " duplicated." );
				}
				
				xmlDoc = null;
			}
			
			m_BuffTypeDataPaths.Clear();
			m_BuffTypeDataPaths = null;
		}
	}
	//-------------------------------------------------------
	void	LoadCostumeData()
	{
		// Costume loading follows the same once-only and binary-or-XML structure.
		if( m_CostumeDataLoad ) return;
		m_CostumeDataLoad = true;
		
		if( m_ReadFromBin )
		{
			for( int i = 0; i<m_CostumeDataPaths.Count; ++i )
			{
				AddLoadingProgress();
			}
			
			string bytespath = NUtil.ReplaceExt(m_CostumeDataPaths[0], ".xml", ".bytes" );
			TextAsset bytesAsset = AssetLoader.LoadAsset<TextAsset>(bytespath, false, GameLoad.CachingType.Mortality_LoadStep);
			
			StreamReader stream		= new StreamReader( new MemoryStream(bytesAsset.bytes) );
			BinaryFormatter formatter	= new BinaryFormatter();
			
			// The deserialized costume map, including each costume's buff list, replaces the
			// current map object.
			m_CostumeDataMap = (Dictionary<int, NCostumeData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();
			
			
			m_CostumeDataPaths.Clear();
			m_CostumeDataPaths = null;
			
			
			
		}
		else
		{
			foreach( string path in m_CostumeDataPaths )
			{
				AddLoadingProgress();
				TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
				// A missing costume file logs and aborts the remaining files in the same way as
				// the other loaders.
				if( textAsset == null || string.IsNullOrEmpty(textAsset.text) )
				{
					Debug.LogError("LoadItemSetData::xml" + path + " not exist.");
					return;
				}
				XmlDocument	xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				
				XmlNode rootNode = xmlDoc.DocumentElement;
				for (XmlNode node = rootNode.FirstChild; node != null; node = node.NextSibling)
				{
					NCostumeData data = new NCostumeData();
					
					// Numeric fields such as cardGroup, modelPath, productId and atlas are parsed
					// strictly, so an empty element throws.
					for (XmlNode infoNode = node.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
					{
						switch (infoNode.Name)
						{
						case "id":
							data.m_CostumeIndex		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "costumeName":
							data.m_CostumeName		= infoNode.InnerText;
							break;
						case "cardGroup":
							data.m_CardGroup		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "modelPath":
							data.m_ModelPath		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "spriteName":
							data.m_IconSpriteName		= infoNode.InnerText;
							break;
						case "productId":
							data.m_ProductId		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "atlas":
							data.m_IconAtlasPath		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						// The buff list is nested three levels deep (buffList, then buffData, then
						// buffIndex). Each buffIndex is appended in document order, e.g. two
						// buffData entries holding 10 and 20 give m_Buffs [10, 20].
						case "buffList":
							for (XmlNode subItemInfo = infoNode.FirstChild; subItemInfo != null; subItemInfo = subItemInfo.NextSibling)
							{
								switch (subItemInfo.Name)
								{
								case "buffData":
									for (XmlNode subsubItemInfo = subItemInfo.FirstChild; subsubItemInfo != null; subsubItemInfo = subsubItemInfo.NextSibling)
									{		
										switch (subsubItemInfo.Name)
										{
										case "buffIndex":											
											// No null check is made here, so this relies on
											// m_Buffs already being a list when NCostumeData is
											// constructed.
											data.m_Buffs.Add(XmlConvert.ToInt32(subsubItemInfo.InnerText));
											break;							
										}
									}
									break;
								}
							}	
							
							break;
							
						}	
					}
					
					NCostumeData existData = null;
					// Duplicate costume ids keep the first record, and the later one's buffs are
					// discarded along with it.
					if (this.m_CostumeDataMap.TryGetValue(data.m_CostumeIndex, out existData) == false )
						this.m_CostumeDataMap.Add(data.m_CostumeIndex, data);
					else
						Debug.LogError("LoadCostumeData" + data.m_CostumeIndex + " duplicated." );
				}
				
				xmlDoc = null;
			}
			
			m_CostumeDataPaths.Clear();
			m_CostumeDataPaths = null;
		}
	}	
	//-------------------------------------------------------
	void	LoadSuccessorData()
	{
		// Successor data uses the same once-only pattern, with a small set of fields.
		if( m_SuccessorDataLoad ) return;
		m_SuccessorDataLoad = true;
		
		if( m_ReadFromBin )
		{
			for( int i = 0; i<m_SuccessorDataPaths.Count; ++i )
			{
				AddLoadingProgress();
			}
			
			string bytespath = NUtil.ReplaceExt(m_SuccessorDataPaths[0], ".xml", ".bytes" );
			TextAsset bytesAsset = AssetLoader.LoadAsset<TextAsset>(bytespath, false, GameLoad.CachingType.Mortality_LoadStep);
			
			StreamReader stream		= new StreamReader( new MemoryStream(bytesAsset.bytes) );
			BinaryFormatter formatter	= new BinaryFormatter();
			
			// The binary path restores the whole successor dictionary in one deserialize call.
			m_SuccessorDataMap = (Dictionary<int, NSuccessorData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();
			
			
			m_SuccessorDataPaths.Clear();
			m_SuccessorDataPaths = null;
			
			
			
		}
		else
		{
			foreach( string path in m_SuccessorDataPaths )
			{
				AddLoadingProgress();
				TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
				if( textAsset == null || string.IsNullOrEmpty(textAsset.text) )
				{
					Debug.LogError("LoadItemSetData::xml" + path + " not exist.");
					return;
				}
				XmlDocument	xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				
				XmlNode rootNode = xmlDoc.DocumentElement;
				for (XmlNode node = rootNode.FirstChild; node != null; node = node.NextSibling)
				{
					NSuccessorData data = new NSuccessorData();
					
					// Only id, designationNs, modelPath and passiveSkill are read. modelPath and
					// passiveSkill are stored as integers, not resolved to strings or objects.
					for (XmlNode infoNode = node.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
					{
						switch (infoNode.Name)
						{
						case "id":
							data.m_SuccessorIndex	= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "designationNs":
							data.m_DesignationNs	= infoNode.InnerText;
							break;
						case "modelPath":
							data.m_ModelPath		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "passiveSkill":
							data.m_PassiveSkill		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
							
						}	
					}
					
					NSuccessorData existData = null;
					// A repeated successor id is logged and the first record stays in the map.
					if (this.m_SuccessorDataMap.TryGetValue(data.m_SuccessorIndex, out existData) == false )
						this.m_SuccessorDataMap.Add(data.m_SuccessorIndex, data);
					else
						Debug.LogError("LoadSuccessorData" + data.m_SuccessorIndex + " duplicated." );
				}
				
				xmlDoc = null;
			}
			
			m_SuccessorDataPaths.Clear();
			m_SuccessorDataPaths = null;
		}
	}		
	//-------------------------------------------------------
	void	LoadItemSetData()
	{
		// Item set data uses the same once-only pattern.
		if( m_ItemSetDataLoad ) return;
		m_ItemSetDataLoad = true;
		
		if( m_ReadFromBin )
		{
			for( int i = 0; i<m_ItemSetDataPaths.Count; ++i )
			{
				AddLoadingProgress();
			}
			
			string bytespath = NUtil.ReplaceExt(m_ItemSetDataPaths[0], ".xml", ".bytes" );
			TextAsset bytesAsset = AssetLoader.LoadAsset<TextAsset>(bytespath, false, GameLoad.CachingType.Mortality_LoadStep);
			
			StreamReader stream		= new StreamReader( new MemoryStream(bytesAsset.bytes) );
			BinaryFormatter formatter	= new BinaryFormatter();
			
			// This replaces m_ItemSetDataMap with whatever dictionary the .bytes file holds.
			m_ItemSetDataMap = (Dictionary<int, NItemSetData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();
			
			
			m_ItemSetDataPaths.Clear();
			m_ItemSetDataPaths = null;
			
			
			
		}
		else
		{
			foreach( string path in m_ItemSetDataPaths )
			{
				AddLoadingProgress();
				TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
				if( textAsset == null || string.IsNullOrEmpty(textAsset.text) )
				{
					Debug.LogError("LoadItemSetData::xml" + path + " not exist.");
					return;
				}
				XmlDocument	xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				
				XmlNode rootNode = xmlDoc.DocumentElement;
				for (XmlNode node = rootNode.FirstChild; node != null; node = node.NextSibling)
				{
					NItemSetData data = new NItemSetData();
					
					for (XmlNode infoNode = node.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
					{
						switch (infoNode.Name)
						{
						case "id":
							data.m_ItemSetIndex		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						// setEff is stored as an integer id without further lookup.
						case "setEff":
							data.m_SetEff		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						// The set's buffs use the same nested buffList/buffData/buffIndex layout
						// as costumes, but the parent element here is named itemBuffList and the
						// ids go into m_SetBuffs.
						case "itemBuffList":
							for (XmlNode subItemInfo = infoNode.FirstChild; subItemInfo != null; subItemInfo = subItemInfo.NextSibling)
							{
								switch (subItemInfo.Name)
								{
								case "buffData":
									for (XmlNode subsubItemInfo = subItemInfo.FirstChild; subsubItemInfo != null; subsubItemInfo = subsubItemInfo.NextSibling)
									{		
										switch (subsubItemInfo.Name)
										{
										case "buffIndex":											
											// m_SetBuffs is appended to without a null check, so
											// it must already exist on a new NItemSetData.
											data.m_SetBuffs.Add(XmlConvert.ToInt32(subsubItemInfo.InnerText));
											break;							
										}
									}
									break;
								}
							}		
							break;
							
						}	
					}
					
					NItemSetData existData = null;
					// The first item set with a given id wins.
					if (this.m_ItemSetDataMap.TryGetValue(data.m_ItemSetIndex, out existData) == false )
						this.m_ItemSetDataMap.Add(data.m_ItemSetIndex, data);
					else
						Debug.LogError("LoadItemSetData" + data.m_ItemSetIndex + " duplicated." );
				}
				
				xmlDoc = null;
			}
			
			m_ItemSetDataPaths.Clear();
			m_ItemSetDataPaths = null;
		}
	}	
	//-------------------------------------------------------
	void	LoadItemData()
	{
		// Item data is the largest table. It uses the same once-only and binary-or-XML structure.
		if( m_ItemDataLoad ) return;
		m_ItemDataLoad = true;
		
		if( m_ReadFromBin )
		{
			for( int i = 0; i<m_ItemDataPaths.Count; ++i )
			{
				AddLoadingProgress();
			}
			
			string bytespath = NUtil.ReplaceExt(m_ItemDataPaths[0], ".xml", ".bytes" );
			TextAsset bytesAsset = AssetLoader.LoadAsset<TextAsset>(bytespath, false, GameLoad.CachingType.Mortality_LoadStep);
			
			StreamReader stream		= new StreamReader( new MemoryStream(bytesAsset.bytes) );
			BinaryFormatter formatter	= new BinaryFormatter();
			
			// In binary mode the item image and atlas paths come from the serialized objects, so
			// FindStringDataMap is not called.
			m_ItemDataMap = (Dictionary<int, NItemData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();
			
			
			m_ItemDataPaths.Clear();
			m_ItemDataPaths = null;
			
			
			
		}
		else
		{
			foreach( string path in m_ItemDataPaths )
			{
				AddLoadingProgress();
				TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
				// A missing item file stops the loop before m_ItemDataPaths is cleared.
				if( textAsset == null || string.IsNullOrEmpty(textAsset.text) )
				{
					Debug.LogError("LoadItemData::xml" + path + " not exist.");
					return;
				}
				XmlDocument	xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				
				XmlNode rootNode = xmlDoc.DocumentElement;
				for (XmlNode node = rootNode.FirstChild; node != null; node = node.NextSibling)
				{
					NItemData data = new NItemData();
					
					// Many item fields are optional. Any field left out keeps the value NItemData
					// starts with.
					for (XmlNode infoNode = node.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
					{
						switch (infoNode.Name)
						{
						case "id":
							data.m_ItemIndex		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "sortIndex":
							data.m_SortIndex		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "itemName":
							data.m_ItemName			= infoNode.InnerText;
							break;
						case "itemDesc":
							data.m_ItemDesc			= infoNode.InnerText;
							break;
						case "materialKey":
							data.m_MaterialKey		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "price":
							data.m_Price					= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "itemCount":
							data.m_ItemCount			= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "itemCountMax":
							data.m_ItemCountMax	= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "enhanceAmp":
							data.m_EnhanceAmp		= XmlConvert.ToSingle(infoNode.InnerText);
							break;
						case "accountExp":
							data.m_AccountExp		= XmlConvert.ToInt32(infoNode.InnerText);
							break;
						case "show":
							data.m_bShow			= XmlConvert.ToBoolean(infoNode.InnerText);
							break;
						case "grade":
							// XmlConvert.ToByte only accepts 0 to 255. A grade of "300" throws
							// OverflowException and "-1" is also rejected.
							data.m_ItemGrade		= XmlConvert.ToByte(infoNode.InnerText);	
							break;
						case "itemGroup":
							// Item group, type, use type and trade type go through static
							// converters on NItemData. The job type uses NCardData's converter
							// instead.
							data.m_ItemGroup		= NItemData.StrToTiemGroup(infoNode.InnerText);
							break;
						case "chanceId":
							data.m_ChanceId			= XmlConvert.ToInt32(infoNode.InnerText);	
							break;
						case "mountName":
							data.m_MountName		= infoNode.InnerText;
							break;
						case "itemImagePathIndex":
							if( !string.IsNullOrEmpty(infoNode.InnerText) )
								data.m_ItemImagePath = FindStringDataMap(XmlConvert.ToInt32(infoNode.InnerText));	
							break;
						case "iconSpriteName":
							data.m_IconSpriteName = infoNode.InnerText;	

							break;
						case "iconAtlasPathIndex":
							if( !string.IsNullOrEmpty(infoNode.InnerText) )
							data.m_IconAtlasPath = FindStringDataMap(XmlConvert.ToInt32(infoNode.InnerText));		
							break;
						case "itemType":
							data.m_ItemType			= NItemData.StrToItemType(infoNode.InnerText);	
							break;
						case "itemUseType":
							data.m_ItemUseType		= NItemData.StrToItemUseType(infoNode.InnerText);	
							break;
						// The element name "JobType" starts with a capital letter. Matching is
						// case-sensitive, so "jobType" in the XML would be ignored.
						case "JobType":
							data.m_JobType			= NCardData.StrToJobType(infoNode.InnerText);
							break;
						case "itemTrade":
							data.m_Trade			= NItemData.StrToTradeType(infoNode.InnerText);
							break;
						case "setId":
							data.m_SetId			= XmlConvert.ToInt32(infoNode.InnerText);	
							break;
						case "itemBuffList":
							for (XmlNode subItemInfo = infoNode.FirstChild; subItemInfo != null; subItemInfo = subItemInfo.NextSibling)
							{
								switch (subItemInfo.Name)
								{
								case "buffData":
									for (XmlNode subsubItemInfo = subItemInfo.FirstChild; subsubItemInfo != null; subsubItemInfo = subsubItemInfo.NextSibling)
									{		
										switch (subsubItemInfo.Name)
										{
										case "buffIndex":		
											Int32 buff = XmlConvert.ToInt32(subsubItemInfo.InnerText);
											// Unlike costumes and item sets, the buff list is
											// created lazily on the first buffIndex. An item with
											// no buffIndex elements keeps m_Buffs at its initial
											// value, possibly null.
											if (data.m_Buffs == null )
											{
												data.m_Buffs = new List<int>();
											}
											data.m_Buffs.Add(buff);
											break;							
										}
									}
									break;
								}
							}		
							break;
						case "skillIndex":
							// skillIndex is stored as an id reference to skill data and is parsed
							// strictly.
							data.m_SkillDataId	= XmlConvert.ToInt32(infoNode.InnerText);
							break;
							
						}	
					}
					
					NItemData existData = null;
					// Items are keyed by the id element. A record without an id uses the field's
					// initial value as its key, so several such records collide and only the first
					// is kept.
					if (this.m_ItemDataMap.TryGetValue(data.m_ItemIndex, out existData) == false )
						this.m_ItemDataMap.Add(data.m_ItemIndex, data);
					else
						Debug.LogError("LoadItemData" + data.m_ItemIndex + " duplicated." );
				}
				
				xmlDoc = null;
			}
			
			// Clearing the list here runs only after every item file has parsed successfully.
			m_ItemDataPaths.Clear();
			m_ItemDataPaths = null;
		}
	}	
}
