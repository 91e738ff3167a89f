/*
 * Loads game data tables into dictionaries keyed by each row's id: PvP and Death Temple rewards,
 * PvP rank tiers, invasion point tiers, stages and shop products. Each loader walks its list of
 * asset paths and reports one loading-progress step per path. It parses the XML root's children as
 * rows and their children as fields by element name, then adds each built object to a map field
 * shared across the class. Five of the six loaders set a loaded flag before reading, so a later
 * call returns at once. The rank-point, invasion-point and stage loaders can instead deserialize a
 * whole prebuilt dictionary from a binary asset when m_ReadFromBin is set. Stage loading always
 * ends in BuildStageInfo, which files Adventure and Story stages into chapter and world data found
 * through FindChapterData and FindWorldDataMap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using UnityEngine;

public partial class NDataManager : MonoBehaviour
{
    /// <summary>
    /// Fills m_RewardPvpDataMap from every path in m_RewardPvpDataPaths. Each row carries a rank
    /// range, a point range and a reward object resolved through FindRewardData while parsing, so
    /// the stored row holds the looked-up reward rather than its id.
    /// </summary>
    void LoadRewardPvpData()
    {
        if (m_RewardPvpDataLoad)
            return;

        // The flag is set before any asset is read. A call that stops on a missing file still
        // counts as loaded, and later calls return above without retrying.
        m_RewardPvpDataLoad = true;

        foreach (string xmlPath in m_RewardPvpDataPaths)
        {
            // Progress is counted before the asset check, so a missing file still advances the
            // loading total by one.
            AddLoadingProgress();

            TextAsset ta = AssetLoader.LoadAsset<TextAsset>(xmlPath, false, GameLoad.CachingType.Mortality_LoadStep);
            // A missing or empty asset ends the whole method. Rows from earlier paths stay in the
            // map, and later paths are never read.
            if (ta == null || string.IsNullOrEmpty(ta.text))
            {
                Debug.LogError("LoadRewardPvpData::xml" + xmlPath + " not exist.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // Malformed XML makes LoadXml throw XmlException, which is not caught here and leaves
            // the map partly filled.
            xmlDoc.LoadXml(ta.text);

            XmlNode rootNode = xmlDoc.DocumentElement;
            // Every child node of the root element is treated as one row, and that row's child
            // nodes are its fields.
            for (XmlNode rootEtNode = rootNode.FirstChild; rootEtNode != null; rootEtNode = rootEtNode.NextSibling)
            {
                NRewardPvpData newItemData = new NRewardPvpData();

                for (XmlNode itemEtNode = rootEtNode.FirstChild; itemEtNode != null; itemEtNode = itemEtNode.NextSibling)
                {
                    // Element names are matched exactly and case-sensitively. Unknown names are
                    // ignored, and a field missing from a row keeps the default value of the new
                    // object. Note that the upper point bound is read from "pointmax" in lower
                    // case.
                    switch (itemEtNode.Name)
                    {
                        // XmlConvert.ToInt32 uses the invariant XML number format. It throws
                        // FormatException on empty or non-numeric text and OverflowException when
                        // the value is out of range.
                        case "id": newItemData.m_Index = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                        case "rewardType": newItemData.m_RewardType = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                        // ToUInt32 rejects negative text with OverflowException, so rank and point
                        // bounds in the table must be zero or more.
                        case "rankMin": newItemData.m_RankMin = XmlConvert.ToUInt32(itemEtNode.InnerText); break;
                        case "rankMax": newItemData.m_RankMax = XmlConvert.ToUInt32(itemEtNode.InnerText); break;
                        case "pointMin": newItemData.m_PointMin = XmlConvert.ToUInt32(itemEtNode.InnerText); break;
                        case "pointmax": newItemData.m_PointMax = XmlConvert.ToUInt32(itemEtNode.InnerText); break;
                        case "rewardId":
                            {
                                int reward = XmlConvert.ToInt32(itemEtNode.InnerText);
                                // Reward ids of zero or below skip the lookup, so m_RewardData
                                // keeps whatever the new row starts with. For example, rewardId 0
                                // means no reward, and 120 stores FindRewardData(120).
                                if (reward > 0)
                                {
                                    newItemData.m_RewardData = FindRewardData(reward);
                                }
                            }
                            break;
                    }
                }

                // Dictionary.Add throws ArgumentException on a repeated id, which stops the load
                // part way. A row with no "id" element is added under the default index.
                m_RewardPvpDataMap.Add(newItemData.m_Index, newItemData);
            }
        }
    }

    /// <summary>
    /// Reads Death Temple reward rows with the same layout as PvP rewards, minus the point range,
    /// into m_RewardDeathTempleDataMap. It keeps no loaded flag of its own, so every call re-reads
    /// every path and adds each row again to the same map.
    /// </summary>
    void LoadRewardDeathTempleData()
    {
        foreach (string xmlPath in m_RewardDeathTempleDataPaths)
        {
            AddLoadingProgress();

            TextAsset ta = AssetLoader.LoadAsset<TextAsset>(xmlPath, false, GameLoad.CachingType.Mortality_LoadStep);
            // Only a null asset is rejected here. Empty text goes on to LoadXml, which throws
            // XmlException for an empty document.
            if (ta == null)
            {
                Debug.LogError("LoadRewardData::xml" + xmlPath + " not exist.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(ta.text);

            XmlNode rootNode = xmlDoc.DocumentElement;
            for (XmlNode rootEtNode = rootNode.FirstChild; rootEtNode != null; rootEtNode = rootEtNode.NextSibling)
            {
                NRewardDeathTempleData newItemData = new NRewardDeathTempleData();

                for (XmlNode itemEtNode = rootEtNode.FirstChild; itemEtNode != null; itemEtNode = itemEtNode.NextSibling)
                {
                    switch (itemEtNode.Name)
                    {
                        case "id": newItemData.m_Index = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                        case "rewardType": newItemData.m_RewardType = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                        case "rankMin": newItemData.m_RankMin = XmlConvert.ToUInt32(itemEtNode.InnerText); break;
                        case "rankMax": newItemData.m_RankMax = XmlConvert.ToUInt32(itemEtNode.InnerText); break;
                        // As in the PvP table, a positive reward id is resolved to the reward
                        // object at parse time, while zero or negative ids leave m_RewardData
                        // untouched.
                        case "rewardId":
                            {
                                int reward = XmlConvert.ToInt32(itemEtNode.InnerText);
                                if (reward > 0)
                                {
                                    newItemData.m_RewardData = FindRewardData(reward);
                                }
                            }
                            break;
                    }
                }

                m_RewardDeathTempleDataMap.Add(newItemData.m_Index, newItemData);
            }
        }
    }

    /// <summary>
    /// Builds m_PvpRankPointDataMap, which maps a row id to a tier group, a tier and the MMR cut
    /// line for that tier. The map comes either from one binary file or from the XML tables.
    /// </summary>
    void LoadPvpRankPointData()
    {
        if (m_PvpMMRPointDataLoad)
            return;

        m_PvpMMRPointDataLoad = true;


        
        if (m_ReadFromBin)
        {
            // The binary branch reads one file but still reports one progress step per listed
            // path, so the loading total matches the XML branch.
            for (int i = 0; i < m_PvpMMRPointDataPaths.Count; ++i)
            {
                AddLoadingProgress();
            }

            //바이너리 에셋 파일을 읽어들인다.
            string binPath = NUtil.ReplaceExt(m_PvpMMRPointDataPaths[0], ".xml", ".bytes");
            TextAsset ta = AssetLoader.LoadAsset<TextAsset>(binPath, false, GameLoad.CachingType.Mortality_LoadStep);
            Stream stream = new MemoryStream(ta.bytes);
            StreamReader reader = new StreamReader(stream);
            BinaryFormatter bf = new BinaryFormatter();
            // The deserialized dictionary replaces the map field outright instead of merging into
            // it. The cast needs the stream to hold exactly a Dictionary<int, NPvpRankPointData>,
            // or it throws InvalidCastException.
            m_PvpRankPointDataMap = (Dictionary<int, NPvpRankPointData>)bf.Deserialize(reader.BaseStream);
            // Closing the StreamReader also closes the MemoryStream underneath it.
            reader.Close();

            // The path list is emptied and nulled once loaded. The flag set above keeps a later
            // call from reaching the loops, which would otherwise dereference the null list.
            m_PvpMMRPointDataPaths.Clear();
            m_PvpMMRPointDataPaths = null;

            return;
        }
        else
        {
            foreach (string xmlPath in m_PvpMMRPointDataPaths)
            {
                AddLoadingProgress();

                TextAsset ta = AssetLoader.LoadAsset<TextAsset>(xmlPath, false, GameLoad.CachingType.Mortality_LoadStep);
                if (ta == null || string.IsNullOrEmpty(ta.text))
                {
                    Debug.LogError("LoadPvpRankPointData::xml" + xmlPath + " not exist.");
                    // Returning here leaves m_PvpMMRPointDataPaths in place, because the clearing
                    // below is only reached after every path has loaded.
                    return;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(ta.text);

                XmlNode rootNode = xmlDoc.DocumentElement;
                for (XmlNode rootEtNode = rootNode.FirstChild; rootEtNode != null; rootEtNode = rootEtNode.NextSibling)
                {
                    NPvpRankPointData newItemData = new NPvpRankPointData();

                    for (XmlNode itemEtNode = rootEtNode.FirstChild; itemEtNode != null; itemEtNode = itemEtNode.NextSibling)
                    {
                        switch (itemEtNode.Name)
                        {
                            case "id": newItemData.m_Index = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            // Tier group and tier text go through the row's own StrToTierGroup and
                            // StrToTier converters rather than Enum.Parse.
                            case "TierGroup": newItemData.m_TierGroup = newItemData.StrToTierGroup(itemEtNode.InnerText); break;
                            case "Tier": newItemData.m_Tier = newItemData.StrToTier(itemEtNode.InnerText); break;
                            // The "mmrPoint" column becomes the tier's cut line.
                            case "mmrPoint": newItemData.m_MMRP_CutLine = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                        }
                    }

                    m_PvpRankPointDataMap.Add(newItemData.m_Index, newItemData);
                }
            }

            m_PvpMMRPointDataPaths.Clear();
            m_PvpMMRPointDataPaths = null;
        }
    }

    /// <summary>
    /// Builds m_InvadeRankPointDataMap, which maps a row id to a tier group, a tier and the points
    /// an invasion consumes at that tier. Loading, progress counting and path-list release follow
    /// the same steps as LoadPvpRankPointData.
    /// </summary>
    void LoadInvadeComsumePointData()
    {
        if (m_InvadeConsumePointDataLoad)
            return;

        m_InvadeConsumePointDataLoad = true;

        if (m_ReadFromBin)
        {
            // One progress step per listed path keeps the loading total the same whichever branch
            // runs.
            for (int i = 0; i < m_InvadeConsumePointDataPaths.Count; i++)
            {
                AddLoadingProgress();
            }
            //바이너리 에셋 파일을 읽어들인다.
            string binPath = NUtil.ReplaceExt(m_InvadeConsumePointDataPaths[0], ".xml", ".bytes");
            TextAsset ta = AssetLoader.LoadAsset<TextAsset>(binPath, false, GameLoad.CachingType.Mortality_LoadStep);
            Stream stream = new MemoryStream(ta.bytes);
            StreamReader reader = new StreamReader(stream);
            BinaryFormatter bf = new BinaryFormatter();
            // The whole map is replaced by the deserialized dictionary, and its type must match
            // exactly for the cast to succeed.
            m_InvadeRankPointDataMap = (Dictionary<int, NInvadeRankPointData>)bf.Deserialize(reader.BaseStream);
            reader.Close();

            // The path list is released only after a successful binary load; the loaded flag
            // guards against the null list afterwards.
            m_InvadeConsumePointDataPaths.Clear();
            m_InvadeConsumePointDataPaths = null;

            return;
        }
        else
        {
            foreach (string xmlPath in m_InvadeConsumePointDataPaths)
            {
                AddLoadingProgress();

                TextAsset ta = AssetLoader.LoadAsset<TextAsset>(xmlPath, false, GameLoad.CachingType.Mortality_LoadStep);
                if (ta == null || string.IsNullOrEmpty(ta.text))
                {
                    Debug.LogError("LoadInvadeComsumePointData::xml" + xmlPath + " not exist.");
                    return;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(ta.text);

                XmlNode rootNode = xmlDoc.DocumentElement;
                for (XmlNode rootEtNode = rootNode.FirstChild; rootEtNode != null; rootEtNode = rootEtNode.NextSibling)
                {
                    NInvadeRankPointData newItemData = new NInvadeRankPointData();

                    for (XmlNode itemEtNode = rootEtNode.FirstChild; itemEtNode != null; itemEtNode = itemEtNode.NextSibling)
                    {
                        switch (itemEtNode.Name)
                        {
                            case "id": newItemData.m_Index = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "TierGroup": newItemData.m_TierGroup = newItemData.StrToTierGroup(itemEtNode.InnerText); break;
                            case "Tier": newItemData.m_Tier = newItemData.StrToTier(itemEtNode.InnerText); break;
                            // "ConsumePoint" is matched with a capital C, unlike most other column
                            // names in these tables.
                            case "ConsumePoint": newItemData.m_ConsumePoint = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                        }
                    }

                    m_InvadeRankPointDataMap.Add(newItemData.m_Index, newItemData);
                }
            }

            // Reached only when no path returned early, so a missing asset leaves the list intact.
            m_InvadeConsumePointDataPaths.Clear();
            m_InvadeConsumePointDataPaths = null;
        }
    }

    /// <summary>
    /// Builds m_StageDataMap from binary or XML, and then links stages into chapters and worlds
    /// through BuildStageInfo. Each XML row also carries nested wave-reward, spawn-troop and
    /// override-deck lists, which are read after the flat fields.
    /// </summary>
    void LoadStageData()
    {
        if (m_StageDataLoad)
            return;

        m_StageDataLoad = true;
        
        if (m_ReadFromBin)
        {
            for (int i = 0; i < m_StageDataPaths.Count; ++i)
            {
                AddLoadingProgress();
            }

            //바이너리 에셋 파일을 읽어들인다.
            string binPath = NUtil.ReplaceExt(m_StageDataPaths[0], ".xml", ".bytes");
            TextAsset ta = AssetLoader.LoadAsset<TextAsset>(binPath, false, GameLoad.CachingType.Mortality_LoadStep);
            Stream stream = new MemoryStream(ta.bytes);
            StreamReader reader = new StreamReader(stream);
            BinaryFormatter bf = new BinaryFormatter();
            m_StageDataMap = (Dictionary<int, NStageData>)bf.Deserialize(reader.BaseStream);
            reader.Close();

            m_StageDataPaths.Clear();
            m_StageDataPaths = null;
            // The return below skips the BuildStageInfo call at the end of the method, so the
            // binary branch has to make the call itself.
            BuildStageInfo();

            return;
        }
        else
        {
            foreach (string xmlPath in m_StageDataPaths)
            {
                AddLoadingProgress();

                TextAsset ta = AssetLoader.LoadAsset<TextAsset>(xmlPath, false, GameLoad.CachingType.Mortality_LoadStep);
                if (ta == null || string.IsNullOrEmpty(ta.text))
                {
                    Debug.LogError("LoadStageData::xml" + xmlPath + " not exist.");
                    // An early return here skips BuildStageInfo too, so stages loaded from earlier
                    // paths stay unlinked to chapters.
                    return;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(ta.text);

                XmlNode rootNode = xmlDoc.DocumentElement;
                for (XmlNode rootEtNode = rootNode.FirstChild; rootEtNode != null; rootEtNode = rootEtNode.NextSibling)
                {
                    NStageData newStageData = new NStageData();

                    for (XmlNode itemEtNode = rootEtNode.FirstChild; itemEtNode != null; itemEtNode = itemEtNode.NextSibling)
                    {
                        switch (itemEtNode.Name)
                        {
                            case "id": newStageData.m_StageIndex = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "needCrystal": newStageData.m_NeedCrystal = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "clearEXP": newStageData.m_ClearEXP = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "clearUserEXP": newStageData.m_ClearUserEXP = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "clearGold": newStageData.m_ClearGold = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "stagePathList": // spawn 과 load 의 분리를 위한 테스트
                                // Each comma-separated value fills the next scene-path slot. For
                                // example, "3,7,9" sets paths 0 to 2 to 3, 7 and 9 and leaves
                                // paths 3 and 4 at their defaults. Values past the fifth are never
                                // parsed, while an empty element splits into one empty string that
                                // XmlConvert rejects.
                                string[] pathArray = itemEtNode.InnerText.Split(',');
                                if (pathArray.Length > 0)
                                {
                                    for (int pathTypeIndex = 0; pathTypeIndex < pathArray.Length; pathTypeIndex++)
                                    {
                                        switch (pathTypeIndex)
                                        {
                                            case 0: newStageData.m_StageScenePath0 = XmlConvert.ToInt32(pathArray[pathTypeIndex]); break;
                                            case 1: newStageData.m_StageScenePath1 = XmlConvert.ToInt32(pathArray[pathTypeIndex]); break;
                                            case 2: newStageData.m_StageScenePath2 = XmlConvert.ToInt32(pathArray[pathTypeIndex]); break;
                                            case 3: newStageData.m_StageScenePath3 = XmlConvert.ToInt32(pathArray[pathTypeIndex]); break;
                                            case 4: newStageData.m_StageScenePath4 = XmlConvert.ToInt32(pathArray[pathTypeIndex]); break;
                                        }
                                    }
                                }
                                break;
                            case "world":
                                if (!string.IsNullOrEmpty(itemEtNode.InnerText))
                                {
                                    // Enum.Parse is case-sensitive and accepts either a member
                                    // name or a numeric string. An unknown name throws
                                    // ArgumentException, while empty text keeps the default world.
                                    newStageData.m_World = (NAdvStageDepth)Enum.Parse(typeof(NAdvStageDepth), itemEtNode.InnerText);
                                }
                                break;
                            case "chapter":
                                if (!string.IsNullOrEmpty(itemEtNode.InnerText))
                                {
                                    newStageData.m_Chapter = XmlConvert.ToInt32(itemEtNode.InnerText);
                                }
                                break;
                            case "slot":
                                if (!string.IsNullOrEmpty(itemEtNode.InnerText))
                                {
                                    newStageData.m_Slot = XmlConvert.ToInt32(itemEtNode.InnerText);
                                }
                                break;
                            case "levelOfDifficulty":
                                // Unlike world, chapter and slot, this field has no empty check,
                                // so an empty element makes Enum.Parse throw.
                                newStageData.m_LevelOfDifficulty = (NLevelOfDifficulty)Enum.Parse(typeof(NLevelOfDifficulty), itemEtNode.InnerText);
                                break;
                            case "rewardId":
                                // Stages keep the raw reward id rather than resolving it through
                                // FindRewardData the way the reward and shop tables do.
                                newStageData.m_RewardDataId = XmlConvert.ToInt32(itemEtNode.InnerText);
                                break;

                            case "startCutScene": newStageData.m_StartCutSceneId = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "waveClearCutScene": newStageData.m_WaveClearCutSceneId = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "stageLevel": newStageData.m_StageLevel = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            case "gameMode": newStageData.m_GameMode = newStageData.StrToGameMode(itemEtNode.InnerText); break;
                            case "stagePower": newStageData.m_StagePower = XmlConvert.ToInt32(itemEtNode.InnerText); break;
                            // The cast to byte keeps only the low eight bits in the default
                            // unchecked context. For example, a skillLevel of 300 is stored as 44.
                            case "skillLevel": newStageData.m_SkillLevel = (byte)XmlConvert.ToInt32(itemEtNode.InnerText); break;
                        }
                    }

                    // Nested lists are fetched with SelectSingleNode after the field loop, because
                    // the switch above ignores those element names. Only the first waveRewardList
                    // child of the row is read.
                    XmlNode waveRewardListNode = rootEtNode.SelectSingleNode("waveRewardList");
                    if (waveRewardListNode != null)
                    {
                        for (XmlNode weveRewardRootNode = waveRewardListNode.FirstChild; weveRewardRootNode != null; weveRewardRootNode = weveRewardRootNode.NextSibling)
                        {
                            // Only waveReward elements count; any other child of the list is
                            // skipped.
                            if (weveRewardRootNode.Name != "waveReward")
                                continue;

                            // The -1 defaults decide the outcome when fields are missing. A
                            // waveReward without "wave" matches no case below and is dropped, and
                            // one without "rewardId" stores -1.
                            int wave = -1;
                            int rewardId = -1;
                            for (XmlNode waveRewardNode = weveRewardRootNode.FirstChild; waveRewardNode != null; waveRewardNode = waveRewardNode.NextSibling)
                            {
                                switch (waveRewardNode.Name)
                                {
                                    case "wave": wave = XmlConvert.ToInt32(waveRewardNode.InnerText); break;
                                    case "rewardId": rewardId = XmlConvert.ToInt32(waveRewardNode.InnerText); break;
                                }
                            }

                            // Waves 1 to 4 map to the four reward slots. For example, wave 2 with
                            // rewardId 500 sets m_WaveRewardId2 to 500, a wave outside 1 to 4 is
                            // ignored, and a repeated wave number overwrites the earlier entry.
                            switch (wave)
                            {
                                case 1: newStageData.m_WaveRewardId1 = rewardId; break;
                                case 2: newStageData.m_WaveRewardId2 = rewardId; break;
                                case 3: newStageData.m_WaveRewardId3 = rewardId; break;
                                case 4: newStageData.m_WaveRewardId4 = rewardId; break;
                            }
                        }
                    }

                    XmlNode TroopNode = rootEtNode.SelectSingleNode("spawnTroopList");
                    if (TroopNode != null)
                    {
                        // Counts only spawnTroop elements, so other children of the list don't
                        // shift the slot numbering.
                        int spawnwaveIndex = 0;
                        for (XmlNode spawnTroopNode = TroopNode.FirstChild; spawnTroopNode != null; spawnTroopNode = spawnTroopNode.NextSibling)
                        {
                            switch (spawnTroopNode.Name)
                            {
                                case "spawnTroop":
                                    NSpawnTroopData newSpawnTroopData = new NSpawnTroopData();
                                    for (XmlNode waveNode = spawnTroopNode.FirstChild; waveNode != null; waveNode = waveNode.NextSibling)
                                    {
                                        switch (waveNode.Name)
                                        {
                                            // The wave purpose must be an exact NWavePurpose name
                                            // or number, or Enum.Parse throws.
                                            case "wavePurpose": newSpawnTroopData.m_WavePurpose = (NWavePurpose)Enum.Parse(typeof(NWavePurpose), waveNode.InnerText); break;
                                            case "purposeValue": newSpawnTroopData.m_PurposeValue = XmlConvert.ToInt32(waveNode.InnerText); break;
                                            case "cutScene": newSpawnTroopData.m_WaveCutSceneDataId = XmlConvert.ToInt32(waveNode.InnerText); break;
                                            case "troopList":
                                                if (!string.IsNullOrEmpty(waveNode.InnerText))
                                                {
                                                    string[] troopArray = waveNode.InnerText.Split(',');
                                                    if (troopArray.Length > 0)
                                                    {
                                                        for (int j = 0; j < troopArray.Length; j++)
                                                        {
                                                            // Unlike stagePathList, each entry is parsed before
                                                            // the slot switch. Entries beyond the fifth are
                                                            // still parsed and must be valid numbers, but they
                                                            // are discarded. For example, "11,12" sets Troop0 to
                                                            // 11 and Troop1 to 12.
                                                            int troopIndex = XmlConvert.ToInt32(troopArray[j]);
                                                            switch (j)
                                                            {
                                                                case 0: newSpawnTroopData.m_Troop0 = troopIndex; break;
                                                                case 1: newSpawnTroopData.m_Troop1 = troopIndex; break;
                                                                case 2: newSpawnTroopData.m_Troop2 = troopIndex; break;
                                                                case 3: newSpawnTroopData.m_Troop3 = troopIndex; break;
                                                                case 4: newSpawnTroopData.m_Troop4 = troopIndex; break;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            case "trapList":
                                                if (!string.IsNullOrEmpty(waveNode.InnerText))
                                                {
                                                    string[] trapArray = waveNode.InnerText.Split(',');
                                                    if (trapArray.Length > 0)
                                                    {
                                                        for (int j = 0; j < trapArray.Length; j++)
                                                        {
                                                            // Trap entries follow the troop rules: all are
                                                            // parsed, and only the first five fill slots 0 to 4.
                                                            int trapIndex = XmlConvert.ToInt32(trapArray[j]);
                                                            switch (j)
                                                            {
                                                                case 0: newSpawnTroopData.m_Trap0 = trapIndex; break;
                                                                case 1: newSpawnTroopData.m_Trap1 = trapIndex; break;
                                                                case 2: newSpawnTroopData.m_Trap2 = trapIndex; break;
                                                                case 3: newSpawnTroopData.m_Trap3 = trapIndex; break;
                                                                case 4: newSpawnTroopData.m_Trap4 = trapIndex; break;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    // Only three spawn waves have slots. A fourth spawnTroop is
                                    // fully parsed but not stored, though the counter still
                                    // advances.
                                    switch (spawnwaveIndex)
                                    {
                                        case 0: newStageData.m_SpawnWaveTroop0 = newSpawnTroopData; break;
                                        case 1: newStageData.m_SpawnWaveTroop1 = newSpawnTroopData; break;
                                        case 2: newStageData.m_SpawnWaveTroop2 = newSpawnTroopData; break;
                                    }

                                    spawnwaveIndex++;

                                    break;
                            }
                        }
                    }

                    XmlNode overrideDeckListNode = rootEtNode.SelectSingleNode("overrideDeckList");
                    if (overrideDeckListNode != null)
                    {
                        // Counts overrideDeck elements in order, filling slots 0 to 4; a sixth
                        // deck is parsed and dropped.
                        int overrideDeckIndex = 0;
                        for (XmlNode overrideDeckNode = overrideDeckListNode.FirstChild; overrideDeckNode != null; overrideDeckNode = overrideDeckNode.NextSibling)
                        {
                            switch (overrideDeckNode.Name)
                            {
                                case "overrideDeck":
                                    NOverrideDeck newStageOverrideDeck = new NOverrideDeck();
                                    for (XmlNode deckItemNode = overrideDeckNode.FirstChild; deckItemNode != null; deckItemNode = deckItemNode.NextSibling)
                                    {
                                        switch (deckItemNode.Name)
                                        {
                                            case "cardIndex": newStageOverrideDeck.m_CardIndex = XmlConvert.ToInt32(deckItemNode.InnerText); break;
                                            case "slotPosition": newStageOverrideDeck.m_SlotPostion = XmlConvert.ToInt32(deckItemNode.InnerText); break;
                                            case "wave": newStageOverrideDeck.m_Wave = XmlConvert.ToInt32(deckItemNode.InnerText); break;
                                            // XmlConvert.ToBoolean accepts only "true", "false",
                                            // "1" or "0", ignoring surrounding whitespace, so
                                            // "True" throws FormatException.
                                            case "once": newStageOverrideDeck.m_Once = XmlConvert.ToBoolean(deckItemNode.InnerText); break;
                                            case "level": newStageOverrideDeck.m_Level = XmlConvert.ToInt32(deckItemNode.InnerText); break;
                                        }
                                    }
                                    switch (overrideDeckIndex)
                                    {
                                        case 0: newStageData.m_OverrideDeck0 = newStageOverrideDeck; break;
                                        case 1: newStageData.m_OverrideDeck1 = newStageOverrideDeck; break;
                                        case 2: newStageData.m_OverrideDeck2 = newStageOverrideDeck; break;
                                        case 3: newStageData.m_OverrideDeck3 = newStageOverrideDeck; break;
                                        case 4: newStageData.m_OverrideDeck4 = newStageOverrideDeck; break;
                                    }

                                    overrideDeckIndex++;
                                    break;
                            }
                        }
                    }

                    NStageData tempStageData = null;
                    // A repeated stage index is logged and skipped, so the first row read for that
                    // index wins and later paths can't replace it.
                    if (!m_StageDataMap.TryGetValue(newStageData.m_StageIndex, out tempStageData))
                    {
                        m_StageDataMap.Add(newStageData.m_StageIndex, newStageData);
                    }
                    else
                    {
                        Debug.Log("LoadStageData::duplicated stage index " + newStageData.m_StageIndex);
                    }
                }
                xmlDoc = null;
            }

            m_StageDataPaths.Clear();
            m_StageDataPaths = null;
        }

        // Runs once, after every XML path has been read, so all stages are in the map before they
        // are linked.
        BuildStageInfo();
    }

    /// <summary>
    /// Appends each Adventure or Story stage to its chapter's list for that difficulty, creating
    /// the list on first use, and registers the chapter in its world's chapter list. Stages of
    /// other modes, or whose world and chapter match no chapter, are left out. It only ever
    /// appends, so calling it again on the same map would add every stage a second time. Stages
    /// arrive in dictionary enumeration order, which is not sorted by stage index.
    /// </summary>
    void BuildStageInfo()
    {
        foreach (var item in m_StageDataMap)
        {
            NStageData stage = item.Value;

            if (stage.m_GameMode == NGameMode.Adventure || stage.m_GameMode == NGameMode.Story)
            {
                NChapterData chapterdata = FindChapterData(stage.m_World, stage.m_Chapter);
                if (chapterdata != null)
                {
                    // The difficulty's numeric value indexes the chapter's array. For example,
                    // with three slots, difficulty value 2 goes into slot 2, while value 3 is left
                    // out of the chapter lists even though the chapter is still added to its world
                    // below.
                    if ((int)stage.m_LevelOfDifficulty < chapterdata.m_StageList.Length)
                    {
                        if (chapterdata.m_StageList[(int)stage.m_LevelOfDifficulty] == null)
                        {
                            chapterdata.m_StageList[(int)stage.m_LevelOfDifficulty] = new List<NStageData>();
                        }
                        chapterdata.m_StageList[(int)stage.m_LevelOfDifficulty].Add(stage);
                    }

                    NWorldData worlddata = FindWorldDataMap((int)stage.m_World);
                    if (worlddata != null)
                    {
                        // Every stage in a chapter reaches this point, and the Contains scan keeps
                        // the chapter from being listed more than once in its world.
                        if (!worlddata.m_ChapterList.Contains(chapterdata))
                        {
                            worlddata.m_ChapterList.Add(chapterdata);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds m_ProductDataMap from the shop tables. Each product gets its prices in several
    /// currencies, its shop placement and purchase limits, and its reward object resolved through
    /// FindRewardData. It also gets list-valued columns for achievements and costume sets.
    /// </summary>
    void LoadShopData()
    {
        if (m_ProductDataLoad)
            return;

        m_ProductDataLoad = true;

        foreach (string xmlPath in m_ProductDataPaths)
        {
            AddLoadingProgress();

            TextAsset ta = AssetLoader.LoadAsset<TextAsset>(xmlPath, false, GameLoad.CachingType.Mortality_LoadStep);
            if (ta == null || string.IsNullOrEmpty(ta.text))
            {
                Debug.LogError("LoadShopData::xml" + xmlPath + " not exist.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(ta.text);

            XmlNode rootNode = xmlDoc.DocumentElement;
            for (XmlNode rootEtNode = rootNode.FirstChild; rootEtNode != null; rootEtNode = rootEtNode.NextSibling)
            {
                NProductData newProductData = new NProductData();

                for (XmlNode itemEtNode = rootEtNode.FirstChild; itemEtNode != null; itemEtNode = itemEtNode.NextSibling)
                {
                    switch (itemEtNode.Name)
                    {
                        //common
                        case "id":
                            newProductData.m_ProductIndex = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "productgroup":
                            newProductData.m_productgroup = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "productName":
                            // Name, description and prefab path text are stored exactly as
                            // written, including any surrounding whitespace.
                            newProductData.m_ProductName = itemEtNode.InnerText;
                            break;
                        case "productDesc":
                            newProductData.m_ProductDesc = itemEtNode.InnerText;
                            break;

                        case "productDetailDescType":
                            // ToByte limits the detail-description type to 0 through 255 and
                            // throws OverflowException outside that range.
                            newProductData.m_ProductDetailDescType = XmlConvert.ToByte(itemEtNode.InnerText);
                            break;
                        case "productDetailDesc":
                            newProductData.m_ProductDetailDesc = itemEtNode.InnerText;
                            break;

                        case "shopPage":
                            // Shop page, give type, product type and wealth type strings go
                            // through NProductData's own static converters.
                            newProductData.m_ShopPage = NProductData.StrToShopPage(itemEtNode.InnerText);
                            break;
                        case "pageSlot":
                            newProductData.m_PageSlot = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;

                        case "giveType":
                            newProductData.m_GiveType = NProductData.StrToGiveType(itemEtNode.InnerText);
                            break;

                        case "ProductType":
                            newProductData.m_ProductType = NProductData.StrToProductType(itemEtNode.InnerText);
                            break;
                        case "needGroup":
                            newProductData.m_needGroup = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "needProduct":
                            newProductData.m_needProduct = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "waitMin":
                            newProductData.m_waitMin = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;

                        case "maxBuy":
                            newProductData.m_maxBuy = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "giftAble":
                            newProductData.m_GiftAble = XmlConvert.ToBoolean(itemEtNode.InnerText);
                            break;

                        case "rewardId":
                            {
                                int reward = XmlConvert.ToInt32(itemEtNode.InnerText);
                                // A positive reward id stores the looked-up reward object, while
                                // zero or below leaves m_RewardData at its initial value.
                                if (reward > 0)
                                {
                                    newProductData.m_RewardData = FindRewardData(reward);
                                }
                            }
                            break;

                        case "goldPrice":
                            newProductData.m_GoldPrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "jewelPrice":
                            newProductData.m_JewelPrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "medalPrice":
                            newProductData.m_MedalPrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "honorPrice":
                            newProductData.m_HonorPrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "diamondPrice":
                            newProductData.m_DiamondPrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "flagPrice":
                            newProductData.m_FlagPrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "dragonScalePrice":
                            newProductData.m_DragonScalePrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;
                        case "trophyPrice":
                            newProductData.m_TrophyPrice = XmlConvert.ToInt32(itemEtNode.InnerText);
                            break;

                        case "saveMileage":
                            newProductData.m_IsSaveMileage = XmlConvert.ToBoolean(itemEtNode.InnerText);
                            break;

                        case "wealthType":
                            newProductData.m_wealthType = NProductData.StrToWealthType(itemEtNode.InnerText);
                            break;

                        //selling state.
                        case "sellingState":
                            // Compares the text with the names of NSellingState values 0 to 4, and
                            // the first match becomes the state. Text matching none of them leaves
                            // the state at its default. The inner break leaves only the for loop,
                            // and the break after it ends the case.
                            for (int index = 0; index < 5; ++index)
                            {
                                NSellingState temp = (NSellingState)index;
                                // string.Compare here is case-sensitive, so the table must spell
                                // the state name exactly as the enum does.
                                if (string.Compare(temp.ToString(), itemEtNode.InnerText) == 0)
                                {
                                    newProductData.m_SellingState = temp;
                                    break;
                                }
                            }
                            break;

                        case "serialSale":
                            // ToSingle reads the value as a float using the invariant XML format.
                            newProductData.m_SerialSale = XmlConvert.ToSingle(itemEtNode.InnerText);
                            break;

                        case "productPrefabPath":
                            newProductData.m_ProductPrefabPath = itemEtNode.InnerText;
                            break;
                        case "achieve": { // 업적 리스트 함수
                                // Split never returns null, so the list always has at least one
                                // entry. An empty element gives one empty string, and int.Parse
                                // throws FormatException on it.
                                string[] list = itemEtNode.InnerText.Split(',');
                                if (list != null)
                                {
                                    for (int k = 0; k < list.Length; k++)
                                    {
                                        // int.Parse uses the current culture and allows
                                        // surrounding spaces, so "3, 5" adds 3 and 5. Entries are
                                        // appended to m_AchieveList, which the new product must
                                        // already hold.
                                        newProductData.m_AchieveList.Add(int.Parse(list[k]));
                                    }
                                }
                            }
                            break;
                        case "attendence": {
                                newProductData.m_Attendence = XmlConvert.ToInt32(itemEtNode.InnerText);
                            }
                            break;

                        case "costume": {//코스튬
                                newProductData.m_Costume = XmlConvert.ToInt32(itemEtNode.InnerText);
                            }
                            break;

                        case "costumeSet": {//코스튬 세트
                                string[] list = itemEtNode.InnerText.Split(',');
                                if (list != null)
                                {
                                    for (int k = 0; k < list.Length; k++)
                                    {
                                        // Costume set ids follow the achieve rules:
                                        // comma-separated, parsed with int.Parse, and appended to
                                        // a list the product already holds.
                                        newProductData.m_CostumeSet.Add(int.Parse(list[k]));
                                    }
                                }
                            }
                            break;

                        //상단에 상품을 보여주기 위해서 색다른 방식의 컬럼을 추가.
                        case "showList": {
                                int show = XmlConvert.ToInt32(itemEtNode.InnerText);
                                // Any nonzero number turns the flag on. For example, "2" gives
                                // true and "0" gives false, while non-numeric text throws.
                                newProductData.m_ShowList = show == 0 ? false : true;
                            }
                            break;
                    }
                } // Common.

                NProductData tempData = null;
                // A repeated product index is skipped without a log, so the first row read for it
                // is kept.
                if (!m_ProductDataMap.TryGetValue(newProductData.m_ProductIndex, out tempData))
                {
                    m_ProductDataMap.Add(newProductData.m_ProductIndex, newProductData);
                }
            }
        }

        // Reached only when every path loaded; the loaded flag set at the top keeps later calls
        // from reading the emptied list.
        m_ProductDataPaths.Clear();
    }
}
