/*
 * Loads the achievement, attendance, chance, card factor, collect, ability, chapter and world
 * tables from XML TextAssets into NDataManager dictionaries. Each loader checks and sets its own
 * loaded flag, then walks its path list and counts one loading-progress step per path. It reads
 * each child of the root element as one record and stores it by id, keeping the first record seen
 * for an id. The card factor, collect and ability loaders can instead deserialize a whole prebuilt
 * dictionary from a .bytes asset when m_ReadFromBin is set. Reward and detail lookups run during
 * parsing, so the tables they read must already be filled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class NDataManager : MonoBehaviour
{
	#region 15. Achievement
	/// <summary>
	/// Guarded by m_AchieveDataLoad, which is set before any file is read, so a load that stops on
	/// a missing asset is not retried by a later call.
	/// </summary>
	private void LoadAchievementData()
	{
		if (m_AchieveDataLoad == true)
			return;

		m_AchieveDataLoad = true;

		// Paths are processed in list order, and an id already in m_AchieveDataMap is never
		// replaced, so a record in an earlier file wins over the same id in a later one.
		foreach (string path in m_AchievementDataPaths) {
			// One progress step is counted per path before that path is loaded, so a missing asset
			// still counts its step before the method returns.
			AddLoadingProgress();

			var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			// A missing or empty asset logs an error and returns at once. Later paths are skipped
			// and m_AchievementDataPaths is left uncleared.
			if (textAsset == null || string.IsNullOrEmpty(textAsset.text)) {
				Debug.LogError("LoadAchievementData::xml" + path + " not exist.");
				return;
			}

			XmlDocument doc = new XmlDocument();
			// LoadXml throws XmlException on malformed text, which ends the load with the flag
			// already set and the remaining paths unread.
			doc.LoadXml(textAsset.text);
			// Each child of the root element is one achievement record, and its child elements are
			// fields matched by name. Unknown names fall through the switch and are ignored.
			XmlNode dataNum = doc.DocumentElement;
			
			for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling)
			{
				NAchieveData data = new NAchieveData();
				
				for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling)
				{
					switch (grandchild.Name)
					{
						case "id":
							// XmlConvert throws FormatException on non-numeric text and
							// OverflowException on values outside the target type, and either
							// aborts the whole load.
							data.m_AchieveDataIndex = XmlConvert.ToInt32(grandchild.InnerText);
							break;

						case "active":
							// Flags are true only for exactly 1, so 0, 2 or any other number gives
							// false.
							data.m_Active = XmlConvert.ToInt32(grandchild.InnerText) == 1;
							break;

						case "usePostFormat":
							data.m_UsePostFormat = XmlConvert.ToInt32(grandchild.InnerText) == 1;
							break;

						case "nameNs":
							data.m_NameNs = grandchild.InnerText;
							break;

						case "type":
							data.m_AchieveType = data.StrToAchieveType(grandchild.InnerText);
							break;

						case "noticegui":
							data.m_GuiType = data.StrToNoticeGuiType(grandchild.InnerText);
							break;

						case "dailyGroup":
							data.m_Group = XmlConvert.ToInt32(grandchild.InnerText);
							break;

						case "rewardway":
							data.m_RewardWay = data.StrToAchieveRewardWayType(grandchild.InnerText);
							break;

						case "repeat":
							data.m_Repeat = XmlConvert.ToInt32(grandchild.InnerText) == 1;
							break;

						case "prerequisite":
							// Parsed as unsigned, so a negative value throws instead of being
							// stored.
							data.m_Prerequisite = XmlConvert.ToUInt32(grandchild.InnerText);
							break;

						case "detailStep":
							// Each detailStep element builds a new step, so several elements give
							// several steps, appended in document order.
							NAchieveData.DetailStep detailStep = new NAchieveData.DetailStep();

							for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling) {
								switch (greatGrandchild.Name) {
								case "detailType":
									NAchieveDetailType detailType = NAchieveDetailData.StrToAchieveDetailType(greatGrandchild.InnerText);
									// Cleared first so that a detailType of None leaves
									// m_DetailData null, which makes the step be dropped below.
									// Otherwise the step holds whatever FindAchieveDetailDataMap
									// returns for the enum's integer value.
									detailStep.m_DetailData = null;
									if (detailType != NAchieveDetailType.None) {
										detailStep.m_DetailData = FindAchieveDetailDataMap((int)detailType);
									}
									break;

								case "method":
									detailStep.m_MethodType = NAchieveData.StrToAchieveMethod(greatGrandchild.InnerText);
									break;

								case "condition":
									// A comma-separated list such as "3,7,12" becomes m_Condition
									// = {3, 7, 12}.
									string[] temp = greatGrandchild.InnerText.Split(',');
									// An empty element splits into a single zero-length string.
									// That case leaves m_Condition untouched instead of reaching
									// ToUInt32.
									if (temp.Length == 1 && temp[0].Length == 0)
										break;

									if (temp.Length > 0) {
										detailStep.m_Condition = new uint[temp.Length];
										for (int i = 0; i < temp.Length; i++) {
											detailStep.m_Condition[i] = XmlConvert.ToUInt32(temp[i]);
										}
									}

									break;

								case "conditionCount":
									detailStep.m_ConditionCount = XmlConvert.ToUInt32(greatGrandchild.InnerText);
									break;

								case "rewardId":
									int rewardID = XmlConvert.ToInt32(greatGrandchild.InnerText);
									// Only a positive reward id triggers the lookup, so 0 or a
									// negative id leaves m_RewardData unset.
									if(rewardID > 0)
									{
										detailStep.m_RewardData = FindRewardData(rewardID);
									}
									break;

								case "overrideTarget":
									detailStep.m_OverrideTarget = XmlConvert.ToUInt32(greatGrandchild.InnerText);
									break;

								case "overrideDesc":
									detailStep.m_OverrideDesc = XmlConvert.ToUInt32(greatGrandchild.InnerText);
									break;
								}
							}
							
							// Steps whose m_DetailData is null are discarded, so m_DetailStep
							// holds only steps with detail data attached.
							if (detailStep.m_DetailData != null) {
								data.m_DetailStep.Add(detailStep);
							}
							break;
					}
				}

				NAchieveData findData = null;
				// The first record for an id wins, and a later duplicate id, in this file or
				// another, is silently discarded.
				if (m_AchieveDataMap.TryGetValue(data.m_AchieveDataIndex, out findData) == false) {
					m_AchieveDataMap.Add(data.m_AchieveDataIndex, data);
				}
			}
		}

		// The path list is emptied once every file has loaded. The early return above skips this.
		m_AchievementDataPaths.Clear();
	}
	#endregion

	#region 16. Attendance
	/// <summary>
	/// Follows the same flow as the achievement loader, guarded by m_AttendanceDataLoad, which is
	/// set before reading. Its path list is not cleared afterwards.
	/// </summary>
	private void LoadAttendanceData() {
		if (m_AttendanceDataLoad == true)
			return;

		m_AttendanceDataLoad = true;

		foreach (string path in m_AttendanceDataPaths) {
			AddLoadingProgress();
			
			var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			if (textAsset == null || string.IsNullOrEmpty(textAsset.text)) {
				Debug.LogError("LoadAttendanceData::xml" + path + " not exist.");
				return;
			}
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			XmlNode dataNum = doc.DocumentElement;
			
			for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling) {
				NAttendanceData data = new NAttendanceData();

				for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling) {
					switch (grandchild.Name) {
					case "id":
						data.m_DataIndex = XmlConvert.ToUInt32(grandchild.InnerText);
						break;

					case "userCondition":
						// ToByte accepts only 0 to 255, and larger or negative values throw
						// OverflowException.
						data.m_Condition = XmlConvert.ToByte(grandchild.InnerText);
						break;

					case "attendanceType":
						// Enum.Parse is case-sensitive here and throws ArgumentException for a
						// name not in NAttendanceType, which stops the load.
						data.m_AttendanceType = (NAttendanceData.NAttendanceType)Enum.Parse(typeof(NAttendanceData.NAttendanceType), grandchild.InnerText);
						break;

					case "checkType":
						data.m_CheckType = XmlConvert.ToByte(grandchild.InnerText);
						break;

					case "attendanceNs":
						data.m_NameNs = grandchild.InnerText;
						break;

					case "rewardList":
						// Each rewardList element describes one day's reward and is stored in
						// m_Step under its attendanceDay.
						NAttendanceData.NAttendanceStepData attendanceStep = new NAttendanceData.NAttendanceStepData();

						for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling) {
							switch (greatGrandchild.Name) {
							case "attendanceDay":
								attendanceStep.m_Day = XmlConvert.ToUInt16(greatGrandchild.InnerText);
								break;

							case "rewardId":
								int rewardID = XmlConvert.ToInt32(greatGrandchild.InnerText);
								if(rewardID > 0)
								{
									attendanceStep.m_RewardData = FindRewardData(rewardID);
								}
								break;
							}
						}

						// A step whose day is 0 is dropped, so the day keys in m_Step start at 1.
						if (attendanceStep.m_Day == 0)
							break;

						// If two rewardList elements name the same day, the first is kept and the
						// later one is ignored.
						if (data.m_Step.ContainsKey(attendanceStep.m_Day))
							break;

						data.m_Step.Add(attendanceStep.m_Day, attendanceStep);
						break;

					case "bonusReward":
						// Bonus rewards are parsed like daily steps and stored in m_Bonus by day.
						// Dictionary.Add throws ArgumentException if that day is already present.
						NAttendanceData.NAttendanceBonusData attendanceBonus = new NAttendanceData.NAttendanceBonusData();

						for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling) {
							switch (greatGrandchild.Name) {
							case "attendanceDay":
								attendanceBonus.m_Day = XmlConvert.ToUInt16(greatGrandchild.InnerText);
								break;
							
							case "rewardId":
								int rewardID = XmlConvert.ToInt32(greatGrandchild.InnerText);
								if(rewardID > 0)
								{
									attendanceBonus.m_RewardData = FindRewardData(rewardID);
								}
								break;
							}
						}

						data.m_Bonus.Add(attendanceBonus.m_Day, attendanceBonus);
						break;
					}
				}

				// Duplicate attendance ids keep the first record, and later ones are skipped with
				// continue.
				if (m_AttendanceDataMap.ContainsKey(data.m_DataIndex))
					continue;
				
				m_AttendanceDataMap.Add(data.m_DataIndex, data);
			}
		}
	}
	#endregion

    #region 18. ChanceTable
    /// <summary>
    /// Loads chance tables into m_ChanceTableMap by id. Each table holds column chances and up to
    /// ten numbered groups of data-id chances.
    /// </summary>
    private void LoadChanceTable()
    {
        if (m_ChanceTableLoad == true)
            return;

        // The flag is set before any path is read, so only the first call does work.
        m_ChanceTableLoad = true;

        foreach (string path in m_ChanceTablePaths)
        {
            AddLoadingProgress();

            var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
            {
                Debug.LogError("LoadChanceTable::xml" + path + " not exist.");
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(textAsset.text);
            XmlNode dataNum = doc.DocumentElement;

            for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling)
            {
                NChanceTable chance = new NChanceTable();

                for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling)
                {
                    switch (grandchild.Name)
                    {
                        case "id":
                            chance.m_Index = XmlConvert.ToInt32(grandchild.InnerText);
                            break;

                        case "invenType":
                            chance.m_RewardReposit = NChanceTable.ToReposit(grandchild.InnerText);
                            break;

                        case "chanceColumn":
                            // Each chanceColumn element appends one column in document order.
                            // Fields left out keep the NChanceColumn defaults.
                            NChanceTable.NChanceColumn chanceColumn = new NChanceTable.NChanceColumn();

                            for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling)
                            {
                                switch (greatGrandchild.Name)
                                {
                                    case "columnId":
                                        chanceColumn.m_ColumnId = XmlConvert.ToInt32(greatGrandchild.InnerText);
                                        break;

                                    case "chance":
                                        chanceColumn.m_Chance = XmlConvert.ToSingle(greatGrandchild.InnerText);
                                        break;

                                }
                            }
                            chance.m_ChanceColumnList.Add(chanceColumn);
                            break;

                        // The help element is ignored here so it never reaches the numbered-name
                        // search in the default case.
                        case "help":
                            break;

                        default:
                            // Element names chanceInfo_1 through chanceInfo_10 map to list indices
                            // 0 through 9. Any other unmatched name runs all ten comparisons and
                            // is ignored.
                            for (int i = 0; i < 10; i++)
                            {
                                if (grandchild.Name == string.Format("chanceInfo_{0}", i + 1))
                                {
                                    // The list grows by one entry when the index is not yet
                                    // present, so groups must appear in ascending order. For
                                    // example, chanceInfo_1 then chanceInfo_2 create indices 0 and
                                    // 1, and a second chanceInfo_1 adds its data to index 0.
                                    if (i >= chance.m_ChanceInfoList.Count)
                                    {
                                        NChanceTable.NChanceInfo chanceInfo = new NChanceTable.NChanceInfo();
                                        chance.m_ChanceInfoList.Add(chanceInfo);
                                    }

                                    NChanceTable.NChanceInfoData chanceInfoData = new NChanceTable.NChanceInfoData();
                                    for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling)
                                    {
                                        switch (greatGrandchild.Name)
                                        {
                                            case "dataId":
                                                chanceInfoData.m_DataId = XmlConvert.ToInt32(greatGrandchild.InnerText);
                                                break;

                                            case "chance":
                                                chanceInfoData.m_Chance = XmlConvert.ToSingle(greatGrandchild.InnerText);
                                                break;
                                        }
                                    }
                                    chance.m_ChanceInfoList[i].m_ChanceInfoData.Add(chanceInfoData);

                                    // Leaves the ten-name search once a name has matched. The
                                    // outer break then ends the default case.
                                    break;
                                }
                            }
                            break;
                    }
                }

                NChanceTable findData = null;
                // Keeps the first table for each id and discards later duplicates.
                if (m_ChanceTableMap.TryGetValue(chance.m_Index, out findData) == false)
                {
                    m_ChanceTableMap.Add(chance.m_Index, chance);
                }
            }
        }

        m_ChanceTablePaths.Clear();
    }
    #endregion

    #region 19. ChanceTableData
    /// <summary>
    /// Loads chance data lists into m_ChanceTableDataMap by id. Each entry gives a data id and a
    /// min-to-max range.
    /// </summary>
    private void LoadChanceTableData()
    {
        if (m_ChanceTableDataLoad == true)
            return;

        m_ChanceTableDataLoad = true;

        foreach (string path in m_ChanceTableDataPaths)
        {
            AddLoadingProgress();

            var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
            {
                Debug.LogError("LoadChanceTableData::xml" + path + " not exist.");
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(textAsset.text);
            XmlNode dataNum = doc.DocumentElement;

            for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling)
            {
                NChanceTableData chanceData = new NChanceTableData();

                for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling)
                {
                    switch (grandchild.Name)
                    {
                        case "id":
                            chanceData.m_Index = XmlConvert.ToInt32(grandchild.InnerText);
                            break;

                        case "dataList":
                            NChanceTableDataInfo chanceTableDataInfo = new NChanceTableDataInfo();

                            for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling)
                            {
                                switch (greatGrandchild.Name)
                                {
                                    case "dataId":
                                        chanceTableDataInfo.m_DataID = XmlConvert.ToInt32(greatGrandchild.InnerText);
                                        break;

                                    case "min":
                                        chanceTableDataInfo.m_Min = XmlConvert.ToInt32(greatGrandchild.InnerText);
                                        break;

                                    case "max":
                                        chanceTableDataInfo.m_Max = XmlConvert.ToInt32(greatGrandchild.InnerText);
                                        break;
                                }
                            }

                            // The range is normalized: min is raised to at least 1, then max is
                            // raised to min if it is below. For example, min 0 and max 0 become 1
                            // and 1, min 5 and max 3 become 5 and 5, and min -2 and max 4 become 1
                            // and 4.
                            if(chanceTableDataInfo.m_Min <= 0)
                            {
                                chanceTableDataInfo.m_Min = 1;
                            }
                            if (chanceTableDataInfo.m_Min > chanceTableDataInfo.m_Max)
                            {
                                chanceTableDataInfo.m_Max = chanceTableDataInfo.m_Min;
                            }
                            chanceData.m_DataList.Add(chanceTableDataInfo);
                            break;
                    }
                }

                NChanceTableData findData = null;
                // Keeps the first data list for each id and discards later duplicates.
                if (m_ChanceTableDataMap.TryGetValue(chanceData.m_Index, out findData) == false)
                {
                    m_ChanceTableDataMap.Add(chanceData.m_Index, chanceData);
                }
            }
        }

        m_ChanceTableDataPaths.Clear();
    }
    #endregion

	#region 21. CardFactorData
	/// <summary>
	/// Guarded by m_CardFactorDataLoad. It fills m_CardFactorDataMap either from one binary file or
	/// from the XML files, and on success it sets m_CardFactorDataPaths to null.
	/// </summary>
	private void LoadCardFactorData()
	{
		if (m_CardFactorDataLoad == true)
			return;
		
		m_CardFactorDataLoad = true;

		// When m_ReadFromBin is set, none of the XML files are read.
		if (m_ReadFromBin)
		{
			// Progress is still counted once per listed path, so the total matches the XML route
			// even though only one binary file is read.
			for (int i = 0; i < m_CardFactorDataPaths.Count; ++i)
			{
				AddLoadingProgress();
			}
			
			// Only the first path is used, with its .xml extension replaced by .bytes, so the list
			// must hold at least one path.
			var path = NUtil.ReplaceExt(m_CardFactorDataPaths[0], ".xml", ".bytes");
			var txtAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			// Only BaseStream is read from. Closing the reader also closes the underlying memory
			// stream.
			var stream = new System.IO.StreamReader(new System.IO.MemoryStream(txtAsset.bytes));
			var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The deserialized dictionary replaces m_CardFactorDataMap as a whole. The XML route
			// below instead adds into the existing map.
			m_CardFactorDataMap = (Dictionary<int, NCardFactorData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();
			m_CardFactorDataPaths.Clear();
			m_CardFactorDataPaths = null;
			return;
		}

		foreach (string path in m_CardFactorDataPaths)
		{
			AddLoadingProgress();

			var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
			{
				Debug.LogError("LoadCardFactorData::xml" + path + " not exist.");
				return;
			}

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			XmlNode dataNum = doc.DocumentElement;
			
			for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling) {
				NCardFactorData data = new NCardFactorData();
				
				for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling) {
					switch (grandchild.Name) {
					case "id":
						data.m_FactorIndex = XmlConvert.ToInt32(grandchild.InnerText);
						break;
					
					case "factorHP":
						// XmlConvert.ToSingle is culture-independent, so a dot is always the
						// decimal separator.
						data.m_FactorHP = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "factorMana":
						data.m_FactorMana = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "factorHpRegen":
						data.m_FactorHpRegen = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "factorManaRegen":
						data.m_FactorManaRegen = XmlConvert.ToSingle(grandchild.InnerText);
						break;

					case "factorArmor":
						data.m_FactorArmor = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "factorResist":
						data.m_FactorResist = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "factorAD":
						data.m_FactorAD = XmlConvert.ToSingle(grandchild.InnerText);
						break;

					case "factorAP":
						data.m_FactorAP = XmlConvert.ToSingle(grandchild.InnerText);
						break;

					case "factorStrength":
						data.m_FactorStrength = XmlConvert.ToSingle(grandchild.InnerText);
						break;

					case "factorAgility":
						data.m_FactorAgility = XmlConvert.ToSingle(grandchild.InnerText);
						break;

					case "factorIntelligence":
						data.m_FactorIntelligence = XmlConvert.ToSingle(grandchild.InnerText);
						break;

					case "factorStamina":
						data.m_FactorStamina = XmlConvert.ToSingle(grandchild.InnerText);
						break;
					}
				}
				
				NCardFactorData findData = null;
				// Keeps the first record per id, including records already in the map before this
				// call.
				if (m_CardFactorDataMap.TryGetValue(data.m_FactorIndex, out findData) == false) {
					m_CardFactorDataMap.Add(data.m_FactorIndex, data);
				}
			}
		}
		
		// Clearing and then nulling the list drops the paths once they are loaded. The loaded flag
		// stops any later call from reaching the loop again.
		m_CardFactorDataPaths.Clear();
		m_CardFactorDataPaths = null;
	}
	#endregion

	#region 47. Collect
	/// <summary>
	/// Public, unlike the other loaders, but guarded by m_CollectDataLoad in the same way, so
	/// repeat calls do nothing.
	/// </summary>
	public void LoadCollectData()
	{
		if (m_CollectDataLoad == true)
			return;
		
		m_CollectDataLoad = true;

		if (m_ReadFromBin)
		{
			for (int i = 0; i < m_CollectDataPaths.Count; ++i)
			{
				AddLoadingProgress();
			}
			
			// As with card factors, only the first path is read as a .bytes file, and the result
			// replaces m_CollectDataMap as a whole.
			var path = NUtil.ReplaceExt(m_CollectDataPaths[0], ".xml", ".bytes");
			var txtAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			var stream = new System.IO.StreamReader(new System.IO.MemoryStream(txtAsset.bytes));
			var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			m_CollectDataMap = (Dictionary<int, NCollectData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();
			m_CollectDataPaths.Clear();
			m_CollectDataPaths = null;
			return;
		}

		foreach (string path in m_CollectDataPaths)
		{
			AddLoadingProgress();
			
			var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
			{
				Debug.LogError("LoadCollectData::xml" + path + " not exist.");
				return;
			}
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			XmlNode dataNum = doc.DocumentElement;
			
			for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling) {
				NCollectData data = new NCollectData();
				
				for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling) {
					switch (grandchild.Name) {
					case "id":
						data.m_Index = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "category":
						data.m_Catergory = XmlConvert.ToInt32(grandchild.InnerText);
						break;
						
					case "type":
						// Enum.Parse throws ArgumentException when the text is not an NCollect
						// name.
						data.m_CollectType = (NCollect)Enum.Parse(typeof(NCollect), grandchild.InnerText);
						break;
						
					case "nameNs":
						data.m_NameNS = grandchild.InnerText;
						break;
						
					case "descNs":
						data.m_DescNS = grandchild.InnerText;
						break;
						
					case "rewardId":
						data.m_RewardID = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "card":
						// The card list is comma-separated. Ids of 0 or below and repeats are
						// skipped while order is kept, so "5,0,5,9" yields m_Cards = [5, 9].
						string[] temp = grandchild.InnerText.Split(',');
						if (temp.Length > 0) {
							for (int i = 0; i < temp.Length; i++) {
								int cardOrAchieveID = XmlConvert.ToInt32(temp[i]);
								if(cardOrAchieveID <= 0) continue;

								if (data.m_Cards.Contains(cardOrAchieveID)) {
									continue;
								}
								
								data.m_Cards.Add(cardOrAchieveID);
							}
						}

						break;

					case "job":
						// A job element is used only with both a type other than None and a
						// positive count. A missing part keeps its default here, and the entry is
						// then skipped.
						NJobType jobType = NJobType.None;
						int jobCount = 0;

						for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling) {
							switch (greatGrandchild.Name) {
							case "type":
								jobType = (NJobType)Enum.Parse(typeof(NJobType), greatGrandchild.InnerText);
								break;

							case "count":
								jobCount = XmlConvert.ToInt32(greatGrandchild.InnerText);
								break;
							}
						}

						if (jobType == NJobType.None || jobCount <= 0)
							break;

						// Several job elements of the same type add up, so counts 2 and 3 for one
						// type store 5.
						if (!data.m_Jobs.ContainsKey(jobType)) {
							data.m_Jobs.Add(jobType, jobCount);
						} else {
							data.m_Jobs[jobType] += jobCount;
						}

						break;
					}
				}
				
				NCollectData findData = null;
				// Keeps the first collect record per id and discards later duplicates.
				if (m_CollectDataMap.TryGetValue(data.m_Index, out findData) == false) {
					m_CollectDataMap.Add(data.m_Index, data);
				}
			}
		}
		
		m_CollectDataPaths.Clear();
		m_CollectDataPaths = null;
	}
	#endregion

	#region 79. AbilityData
	/// <summary>
	/// Guarded by m_AbilityDataLoad. It makes the same binary-or-XML choice as the card factor
	/// loader, and the binary result replaces m_AbilityDataMap.
	/// </summary>
	private void LoadAbilityData()
	{
		if (m_AbilityDataLoad == true)
			return;
		
		m_AbilityDataLoad = true;

		if (m_ReadFromBin)
		{
			for (int i = 0; i < m_AbilityDataPaths.Count; ++i)
			{
				AddLoadingProgress();
			}
			
			var path = NUtil.ReplaceExt(m_AbilityDataPaths[0], ".xml", ".bytes");
			var txtAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			var stream = new System.IO.StreamReader(new System.IO.MemoryStream(txtAsset.bytes));
			var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			m_AbilityDataMap = (Dictionary<int, NAbilityData>)formatter.Deserialize(stream.BaseStream);
			stream.Close();
			m_AbilityDataPaths.Clear();
			m_AbilityDataPaths = null;
			return;
		}

		foreach (string path in m_AbilityDataPaths)
		{
			AddLoadingProgress();

			var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
			{
				Debug.LogError("LoadAbilityData::xml" + path + " not exist.");
				return;
			}

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			XmlNode dataNum = doc.DocumentElement;
			
			for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling) {
				NAbilityData data = new NAbilityData();
				
				for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling) {
					switch (grandchild.Name) {
					case "id":
						data.m_AbilityIndex = XmlConvert.ToInt32(grandchild.InnerText);
						// Integer stats use ToInt32, so a decimal such as 1.5 in those fields
						// throws FormatException. The regen, initAttackSec, fatal and speed values
						// are parsed as floats.
						break;

					case "initStrength":
						data.m_InitStrength = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "initAgility":
						data.m_InitAgility = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "initIntelligence":
						data.m_InitIntelligence = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "initStamina":
						data.m_InitStamina = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "initHP":
						data.m_InitHP = XmlConvert.ToInt32(grandchild.InnerText);
						break;
						
					case "initMana":
						data.m_InitMana = XmlConvert.ToInt32(grandchild.InnerText);
						break;
						
					case "initHpRegen":
						data.m_InitHpRegen = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "initManaRegen":
						data.m_InitManaRegen = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "initArmor":
						data.m_InitArmor = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "initAttackSec":
						data.m_InitAttackSec = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "initFatalChance":
						data.m_InitFatalChance = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					// The element name initFataDamagePersent is matched exactly as spelled. A tag
					// written any other way is ignored and leaves the field unset.
					case "initFataDamagePersent":
						data.m_InitFatalDamagePersent = XmlConvert.ToSingle(grandchild.InnerText);
						break;
						
					case "initAD":
						data.m_InitAD = XmlConvert.ToInt32(grandchild.InnerText);
						break;
						
					case "initAP":
						data.m_InitAP = XmlConvert.ToInt32(grandchild.InnerText);
						break;
						
					case "initResist":
						data.m_InitResist = XmlConvert.ToInt32(grandchild.InnerText);
						break;
						
					case "initSpeed":
						data.m_InitSpeed = XmlConvert.ToSingle(grandchild.InnerText);
						break;
					}
				}
				
				NAbilityData findData = null;
				// Keeps the first ability record per id and discards later duplicates.
				if (m_AbilityDataMap.TryGetValue(data.m_AbilityIndex, out findData) == false) {
					m_AbilityDataMap.Add(data.m_AbilityIndex, data);
				}
			}
		}
		
		m_AbilityDataPaths.Clear();
		m_AbilityDataPaths = null;
	}
	#endregion

	#region 98. ChapterData/98-2. ChapterBGData
	/// <summary>
	/// Loads chapter records into m_ChapterDataMap by id. Each record has a world, a chapter
	/// number, a name and three star-reward lists.
	/// </summary>
	private void LoadChapterData() {
		if (m_ChapterDataLoad == true)
			return;
		
		m_ChapterDataLoad = true;
		
		foreach (string path in m_ChapterDataPaths) {
			AddLoadingProgress();
			
			var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			if (textAsset == null || string.IsNullOrEmpty(textAsset.text)) {
				Debug.LogError("LoadChapterData::xml" + path + " not exist.");
				return;
			}
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			XmlNode dataNum = doc.DocumentElement;
			
			for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling) {
				NChapterData data = new NChapterData();
				
				for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling) {
					switch (grandchild.Name) {
					case "id":
						data.m_ChapterIndex = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "world":
						// The world text must be an NAdvStageDepth name, and anything else makes
						// Enum.Parse throw.
						data.m_World = (NAdvStageDepth)Enum.Parse(typeof(NAdvStageDepth), grandchild.InnerText);
						break;

					case "chapter":
						data.m_Chapter = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "chapterName":
						data.m_ChapterName = grandchild.InnerText;
						break;

					case "starRewardId01":
					case "starRewardId02":
					case "starRewardId03":
						// The three star-reward tags share one parser and differ only in which
						// list receives the result. That list is chosen by the second switch on
						// the same tag name.
						NClearStarReward reward = new NClearStarReward();
						
						for (XmlNode greatGrandchild = grandchild.FirstChild; greatGrandchild != null; greatGrandchild = greatGrandchild.NextSibling) {
							switch (greatGrandchild.Name) {
							case "star_count":
								reward.star = XmlConvert.ToInt32(greatGrandchild.InnerText);
								break;

							case "rewardId":
								reward.reward_id = XmlConvert.ToInt32(greatGrandchild.InnerText);
								break;
							}
						}
						
						// Repeated elements with the same tag append further entries to that tag's
						// list in document order.
						switch(grandchild.Name) {
						case "starRewardId01":
							data.m_StarReward01.Add(reward);
							break;
						case "starRewardId02":
							data.m_StarReward02.Add(reward);
							break;
						case "starRewardId03":
							data.m_StarReward03.Add(reward);
							break;
						}
						break;
					}
				}
				
				NChapterData findData;
				// Keeps the first chapter per id, so the map count below is the number of distinct
				// chapter ids.
				if (m_ChapterDataMap.TryGetValue(data.m_ChapterIndex, out findData) == false) {
					m_ChapterDataMap.Add(data.m_ChapterIndex, data);
				}
			}
		}

		// Reached only after every chapter file has loaded, since a missing asset returns earlier.
		// It passes the number of distinct chapters and is skipped when no NCrystalInven instance
		// exists.
		if (NCrystalInven.sm_Instance != null)
		{
			NCrystalInven.sm_Instance.InitCrystalChapterInfo(m_ChapterDataMap.Count);
		}
	}
	#endregion

	#region 95. WorldData
	/// <summary>
	/// Loads world records into m_WorldDataMap by id. The flow matches the chapter loader but has
	/// no follow-up call.
	/// </summary>
	private void LoadWorldData() {
		if (m_WorldDataLoad == true)
			return;
		
		m_WorldDataLoad = true;
		
		foreach (string path in m_WorldDataPaths) {
			AddLoadingProgress();
			
			var textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
			if (textAsset == null || string.IsNullOrEmpty(textAsset.text)) {
				Debug.LogError("LoadWorldData::xml" + path + " not exist.");
				return;
			}
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			XmlNode dataNum = doc.DocumentElement;
			
			for (XmlNode child = dataNum.FirstChild; child != null; child = child.NextSibling) {
				NWorldData data = new NWorldData();
				
				for (XmlNode grandchild = child.FirstChild; grandchild != null; grandchild = grandchild.NextSibling) {
					switch (grandchild.Name) {
					case "id":
						data.m_WorldIndex = XmlConvert.ToInt32(grandchild.InnerText);
						break;

					case "worldName":
						data.m_WorldName = grandchild.InnerText;
						break;

					// The tag is matched as lockWorkd. XmlConvert.ToBoolean accepts true, false, 1
					// or 0 and throws FormatException on anything else.
					case "lockWorkd":
						data.m_LockWorkd = XmlConvert.ToBoolean(grandchild.InnerText);
						break;
					}
				}
				
				NWorldData findData;
				// Keeps the first record per world id and discards later duplicates.
				if (m_WorldDataMap.TryGetValue(data.m_WorldIndex, out findData) == false) {
					m_WorldDataMap.Add(data.m_WorldIndex, data);
				}
			}
		}
	}
	#endregion
}
