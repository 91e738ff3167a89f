/*
 * Builds NDataManager's lookup tables for towers, tutorials, rewards, guild skills, guild
 * dungeons, guild rewards, guild war rewards and guild war rank points, each keyed by an integer
 * id. Each loader runs at most once, guarded by its own load flag, and reports one
 * loading-progress tick per source path. It then either deserializes a whole prebuilt dictionary
 * from a .bytes asset when m_ReadFromBin is set, or walks each XML file row by row, mapping child
 * element names onto fields of a fresh record. Tutorial and guild war reward rows resolve reward
 * ids through FindRewardData while parsing, and reward rows resolve chance ids through
 * FindChanceTable. The results of those rows therefore depend on what those lookups can find when
 * the loader runs. Several loaders clear and null their path list after a successful load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class NDataManager : MonoBehaviour
{


	#region Load_Tower_TutoCardData

    /// <summary>
    /// Fills m_TowerDataMap once. m_TowerDataLoad is set before any work, so a failure part way
    /// through still counts as loaded and a second call returns at once.
    /// </summary>
    private void LoadTowerData()
    {
        if (m_TowerDataLoad == true)
            return;
        m_TowerDataLoad = true;
        // Binary mode still ticks AddLoadingProgress once per listed path, so the progress total
        // matches XML mode. It reads only one asset, and m_TowerDataMap is replaced wholesale by
        // the dictionary deserialized from it.
        if (m_ReadFromBin == true)
        {
            // The loop only counts progress: the other listed paths are never opened in binary
            // mode, and the whole table comes from the single asset loaded below.
            for (int i = 0; i < m_TowerDataPaths.Count; i++)
            {
                AddLoadingProgress();
            }

            // The binary asset path is derived from the first XML path with NUtil.ReplaceExt, so
            // an empty path list makes the [0] index throw ArgumentOutOfRangeException.
            string TowerDatabin = NUtil.ReplaceExt(m_TowerDataPaths[0], @".xml", @".bytes");
            TextAsset TowerAsset = AssetLoader.LoadAsset<TextAsset>(TowerDatabin, false, GameLoad.CachingType.Mortality_LoadStep);
            // The MemoryStream wraps the asset bytes; the StreamReader is used only to reach
            // BaseStream and to close the stream afterwards.
            StreamReader reader = new StreamReader(new MemoryStream(TowerAsset.bytes));
            BinaryFormatter bf = new BinaryFormatter();
            // The cast requires the asset to hold a serialized Dictionary<int, NTowerData>; any
            // other payload type throws InvalidCastException here.
            m_TowerDataMap = (Dictionary<int, NTowerData>)bf.Deserialize(reader.BaseStream);
            reader.Close();


            // After this the paths cannot be reused, and the load flag keeps later calls away from
            // the null list.
            m_TowerDataPaths.Clear();
            m_TowerDataPaths = null;
            return;
        }
    // XML mode: each path is one file whose root children are rows and whose grandchildren are
    // columns, matched by exact, case-sensitive element name.
    for (int i = 0; i < m_TowerDataPaths.Count; i++)
    {
        string nxmlTowerDataFile = m_TowerDataPaths[i];
        // The tick comes before the asset is loaded, so a file that turns out to be missing has
        // still advanced progress.
        AddLoadingProgress();
        TextAsset xmlTowerDataAsset = AssetLoader.LoadAsset<TextAsset>(nxmlTowerDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
        // A missing or empty file stops the whole load. Rows from files already read stay in the
        // map, the flag stays set so no retry happens, and the path list is left in place.
        if (xmlTowerDataAsset == null || string.IsNullOrEmpty(xmlTowerDataAsset.text))
        {
            Debug.LogError("LoadTowerData::xml" + nxmlTowerDataFile + " not exist.");
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlTowerDataAsset.text);

        XmlNode root = xmlDoc.DocumentElement;
        // Every child of the root, whatever its name, becomes one record. Columns not named below
        // are ignored and leave the record's defaults.
        for (XmlNode child = root.FirstChild; child != null; child = child.NextSibling)
        {
            NTowerData TowerData = new NTowerData();

            for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
            {
                switch (node.Name)
                {
                    case "id":
                        TowerData.m_TowerIndex = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "nameNs":
                        TowerData.m_TowerNameNs = node.InnerText;
                        break;

                    case "attribute":
                        TowerData.m_Attribute = NCardData.StrToAttribute(node.InnerText);
                        break;

                    case "angelStageBegin":
                        TowerData.m_AngelStageBegin = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "dragonStageBegin":
                        TowerData.m_DragonStageBegin = XmlConvert.ToInt32(node.InnerText);
                        break;
                }
            }


            NTowerData tmpData = null;
            // First row wins: a later row with an id already present, in the same file or a later
            // one, is dropped silently. A row with no id element goes in under the record's
            // default index.
            if (m_TowerDataMap.TryGetValue(TowerData.m_TowerIndex, out tmpData) == false)
            {
                m_TowerDataMap.Add(TowerData.m_TowerIndex, TowerData);
            }
        }

        // Dropping the reference lets the parsed document be collected before the next file is
        // read.
        xmlDoc = null;
    }
    m_TowerDataPaths.Clear();
    m_TowerDataPaths = null;
    }

    /// <summary>
    /// Fills m_TutoDataMap from XML only. There is no binary branch, and the path list is not
    /// cleared when done.
    /// </summary>
    private void LoadTutoData()
    {
        if (m_TutoDataLoad == true)
            return;
        m_TutoDataLoad = true;
        for (int i = 0; i < m_TutoDataPaths.Count; i++)
        {
            string nxmlTutoDataFile = m_TutoDataPaths[i];
            AddLoadingProgress();
            TextAsset xmlTutoDataAsset = AssetLoader.LoadAsset<TextAsset>(nxmlTutoDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
            // Same rule as the other loaders: a missing file ends the load with the flag already
            // set, keeping rows from earlier files.
            if (xmlTutoDataAsset == null || string.IsNullOrEmpty(xmlTutoDataAsset.text))
            {
                Debug.LogError("LoadTutoData::xml" + nxmlTutoDataFile + " not exist.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlTutoDataAsset.text);

            XmlNode root = xmlDoc.DocumentElement;
            for (XmlNode child = root.FirstChild; child != null; child = child.NextSibling)
            {
                // Each root child becomes one tutorial record. Its step list is filled below in
                // document order.
                NTutoData TutoData = new NTutoData();

                for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
                {
                    switch (node.Name)
                    {
                        case "id":
                            TutoData.m_TutoIndex = XmlConvert.ToInt32(node.InnerText);
                            break;

                        // Reward ids of 0 or below mean no reward and leave m_TutoReward unset.
                        // Positive ids are resolved now through FindRewardData, so the stored
                        // object is whatever that lookup returns at this moment.
                        case "rewardId":
                            {
                                int nRewardId = XmlConvert.ToInt32(node.InnerText);
                                if (nRewardId > 0)
                                    TutoData.m_TutoReward = FindRewardData(nRewardId);
                            }
                            break;

                        case "tutoStepList":
                            {
                                // Each child of tutoStepList appends exactly one step, in document
                                // order. Only a tutoStep child has its guiPath read, so any other
                                // child, such as an XML comment node, appends a step with default
                                // fields.
                                for (XmlNode tutostepChild = node.FirstChild; tutostepChild != null; tutostepChild = tutostepChild.NextSibling)
                                {
                                    NTutoData.NTutoStep nTutoStep = new NTutoData.NTutoStep();
                                    switch (tutostepChild.Name)
                                    {
                                        case "tutoStep":
                                            for (XmlNode tutostepChild2 = tutostepChild.FirstChild; tutostepChild2 != null; tutostepChild2 = tutostepChild2.NextSibling)
                                            {
                                                switch (tutostepChild2.Name)
                                                {
                                                    case "guiPath":
                                                        nTutoStep.m_GuiPath = tutostepChild2.InnerText;
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                    TutoData.m_TutoStepList.Add(nTutoStep);
                                }
                            }
                            break;

                        case "tutoName":
                            TutoData.m_TutoNameNs = node.InnerText;
                            break;

                        case "skipClearIndex":
                            TutoData.m_SkipClearIndex = XmlConvert.ToInt32(node.InnerText);
                            break;
                    }
                }

                // Dictionary.Add throws ArgumentException on a repeated id, unlike the tower
                // loader, which keeps the first row. A row without an id uses the record's default
                // index.
                m_TutoDataMap.Add(TutoData.m_TutoIndex, TutoData);
            }

            xmlDoc = null;
        }
    }

    /// <summary>
    /// Fills m_RewardDataMap from XML. Each row carries scalar columns, up to four item lists and
    /// eleven currency lists. Each list is parsed into its own entry type and appended through
    /// AddReward.
    /// </summary>
    private void LoadRewardData()
    {

        if (m_RewardDataLoad == true)
            return;
        m_RewardDataLoad = true;
        for (int i = 0; i < m_RewardDataPaths.Count; i++)
        {
            string nxmlRewardDataFile = m_RewardDataPaths[i];
            // One progress tick per reward file, taken before the asset is checked.
            AddLoadingProgress();
            TextAsset xmlRewardDataAsset = AssetLoader.LoadAsset<TextAsset>(nxmlRewardDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
            if (xmlRewardDataAsset == null || string.IsNullOrEmpty(xmlRewardDataAsset.text))
            {
                Debug.LogError("LoadRewardData::xml" + nxmlRewardDataFile + " not exist.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlRewardDataAsset.text);

            XmlNode root = xmlDoc.DocumentElement;
            for (XmlNode child = root.FirstChild; child != null; child = child.NextSibling)
            {
                // A fresh record per root child; all its lists are attached before it enters the
                // map.
                NRewardData RewardData = new NRewardData();

                // This pass matches only the scalar columns. The list elements are fetched
                // separately below with SelectSingleNode.
                for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
                {
                    switch (node.Name)
                    {
                        case "id":
                            RewardData.m_RewardIndex = XmlConvert.ToInt32(node.InnerText);
                            break;

                        case "representativeItem":
                            RewardData.m_RepresentativeItemIndex = XmlConvert.ToInt32(node.InnerText);
                            break;

                        case "rewardAccountExp":
                            RewardData.m_RewardAccountExp = XmlConvert.ToInt32(node.InnerText);
                            break;

                        case "rewardCardExp":
                            RewardData.m_RewardCardExp = XmlConvert.ToInt32(node.InnerText);
                            break;
                    }
                }

                // SelectSingleNode with a bare name picks the first child element of that name, so
                // a second rewardBaseItemList in the same row is ignored, and a missing list adds
                // nothing.
                XmlNode element_rewardBaseItemList = child.SelectSingleNode(@"rewardBaseItemList");
                if (element_rewardBaseItemList != null)
                {
                    for (XmlNode rewardBaseChild = element_rewardBaseItemList.FirstChild; rewardBaseChild != null; rewardBaseChild = rewardBaseChild.NextSibling)
                    {
                        // An entry is created for every child of the list. Children not named
                        // rewardBaseItem leave it unfilled.
                        NRewardData.NRewardBaseItem nRewardBaseItem = new NRewardData.NRewardBaseItem();
                        switch (rewardBaseChild.Name)
                        {
                            case "rewardBaseItem":
                                for (XmlNode rewardBaseChild2 = rewardBaseChild.FirstChild; rewardBaseChild2 != null; rewardBaseChild2 = rewardBaseChild2.NextSibling)
                                {
                                    switch (rewardBaseChild2.Name)
                                    {
                                        case "obtainPath":
                                            nRewardBaseItem.m_RewardObtain = NRewardData.ToRewardObtain(rewardBaseChild2.InnerText);
                                            break;

                                        case "itemIndex":
                                            nRewardBaseItem.m_RewardItem = XmlConvert.ToInt32(rewardBaseChild2.InnerText);
                                            break;

                                        case "obtainChance":
                                            // XmlConvert.ToSingle uses invariant XML number
                                            // syntax: "0.5" parses on any device culture, while
                                            // "0,5" throws FormatException.
                                            nRewardBaseItem.m_ObtainChance = XmlConvert.ToSingle(rewardBaseChild2.InnerText);
                                            break;

                                        case "countMin":
                                            nRewardBaseItem.m_CountMin = XmlConvert.ToInt32(rewardBaseChild2.InnerText);
                                            break;

                                        case "countMax":
                                            nRewardBaseItem.m_CountMax = XmlConvert.ToInt32(rewardBaseChild2.InnerText);
                                            break;
                                    }
                                }
                                break;
                        }

                        // Only entries whose obtain way is something other than NRewardWay.None
                        // after parsing reach AddReward. The same filter applies to every list
                        // below.
                        if (nRewardBaseItem.m_RewardObtain != NRewardWay.None)
                            RewardData.AddReward(nRewardBaseItem);
                    }
                }


                // Chance entries carry an obtain way, a probability, a resolved chance table and a
                // count range.
                XmlNode element_rewardChanceList = child.SelectSingleNode(@"rewardChanceList");
                if (element_rewardChanceList != null)
                {
                    for (XmlNode rewardChanceChild = element_rewardChanceList.FirstChild; rewardChanceChild != null; rewardChanceChild = rewardChanceChild.NextSibling)
                    {
                        NRewardData.NRewardChance nRewardChance = new NRewardData.NRewardChance();
                        switch (rewardChanceChild.Name)
                        {
                            case "rewardChance":
                                for (XmlNode rewardChanceChild2 = rewardChanceChild.FirstChild; rewardChanceChild2 != null; rewardChanceChild2 = rewardChanceChild2.NextSibling)
                                {
                                    switch (rewardChanceChild2.Name)
                                    {
                                        case "obtainPath":
                                            nRewardChance.m_RewardObtain = NRewardData.ToRewardObtain(rewardChanceChild2.InnerText);
                                            break;

                                        case "obtainChance":
                                            nRewardChance.m_ObtainChance = XmlConvert.ToSingle(rewardChanceChild2.InnerText);
                                            break;

                                        case "chanceId":
                                            // chanceId is resolved straight away through
                                            // FindChanceTable and only the returned table is kept,
                                            // not the raw id. The result therefore depends on what
                                            // that lookup can find when reward data loads.
                                            nRewardChance.m_ChanceTable = FindChanceTable(XmlConvert.ToInt32(rewardChanceChild2.InnerText));
                                            break;

                                        case "countMin":
                                            nRewardChance.m_CountMin = XmlConvert.ToInt32(rewardChanceChild2.InnerText);
                                            break;

                                        case "countMax":
                                            nRewardChance.m_CountMax = XmlConvert.ToInt32(rewardChanceChild2.InnerText);
                                            break;
                                    }
                                }
                                break;
                        }

                        if (nRewardChance.m_RewardObtain != NRewardWay.None)
                            RewardData.AddReward(nRewardChance);
                    }
                }


                // Chance items name one item directly by itemIndex with a fixed count, whereas the
                // chance list above points at a whole chance table with a count range.
                XmlNode element_rewardChanceItemList = child.SelectSingleNode(@"rewardChanceItemList");
                if (element_rewardChanceItemList != null)
                {
                    for (XmlNode rewardChanceItemChild = element_rewardChanceItemList.FirstChild; rewardChanceItemChild != null; rewardChanceItemChild = rewardChanceItemChild.NextSibling)
                    {
                        // Reset for each entry, so it only ever describes the current
                        // rewardChanceItem.
                        string sInvalidColumn = string.Empty;
                        NRewardData.NRewardChanceItem nRewardItemChance = new NRewardData.NRewardChanceItem();
                        switch (rewardChanceItemChild.Name)
                        {
                            case "rewardChanceItem":
                                for (XmlNode rewardChanceItemChild2 = rewardChanceItemChild.FirstChild; rewardChanceItemChild2 != null; rewardChanceItemChild2 = rewardChanceItemChild2.NextSibling)
                                {
                                    switch (rewardChanceItemChild2.Name)
                                    {
                                        case "obtainPath":
                                            nRewardItemChance.m_RewardObtain = NRewardData.ToRewardObtain(rewardChanceItemChild2.InnerText);
                                            break;

                                        case "itemIndex":
                                            nRewardItemChance.m_RewardChanceItem = XmlConvert.ToInt32(rewardChanceItemChild2.InnerText);
                                            // RewardChanceItem is read right after the raw index
                                            // is stored, so the null test applies to the index
                                            // just parsed. The offending text is recorded in
                                            // sInvalidColumn.
                                            if (nRewardItemChance.RewardChanceItem == null)
                                                sInvalidColumn = "column itemIndex " + rewardChanceItemChild2.InnerText;
                                            break;

                                        case "count":
                                            nRewardItemChance.m_Count = XmlConvert.ToInt32(rewardChanceItemChild2.InnerText);
                                            break;
                                    }
                                }
                                break;
                        }

                        if (nRewardItemChance.m_RewardObtain != NRewardWay.None)
                            RewardData.AddReward(nRewardItemChance);
                    }

                }

                XmlNode element_rewardSelectItemList = child.SelectSingleNode(@"rewardSelectItemList");
                if (element_rewardSelectItemList != null)
                {
                    for (XmlNode rewardSelectItemChild = element_rewardSelectItemList.FirstChild; rewardSelectItemChild != null; rewardSelectItemChild = rewardSelectItemChild.NextSibling)
                    {
                        // Select items reuse the NRewardChanceItem type and the same obtainPath,
                        // itemIndex and count columns. Unlike the chance-item list, no item lookup
                        // is checked while parsing.
                        NRewardData.NRewardChanceItem nRewardItemSelect = new NRewardData.NRewardChanceItem();
                        switch (rewardSelectItemChild.Name)
                        {
                            case "rewardSelectItem":
                                for (XmlNode rewardSelectItemChild2 = rewardSelectItemChild.FirstChild; rewardSelectItemChild2 != null; rewardSelectItemChild2 = rewardSelectItemChild2.NextSibling)
                                {
                                    switch (rewardSelectItemChild2.Name)
                                    {
                                        case "obtainPath":
                                            nRewardItemSelect.m_RewardObtain = NRewardData.ToRewardObtain(rewardSelectItemChild2.InnerText);
                                            break;

                                        case "itemIndex":
                                            nRewardItemSelect.m_RewardChanceItem = XmlConvert.ToInt32(rewardSelectItemChild2.InnerText);
                                            break;

                                        case "count":
                                            nRewardItemSelect.m_Count = XmlConvert.ToInt32(rewardSelectItemChild2.InnerText);
                                            break;
                                    }
                                }
                                break;
                        }

                        if (nRewardItemSelect.m_RewardObtain != NRewardWay.None)
                            RewardData.AddReward(nRewardItemSelect);
                    }

                }

                // Each call reads one currency list. For example, the rewardGoldInfo children of
                // rewardGoldList become amount entries tagged NRewardReposit.GoldInven. The eleven
                // lists are independent, and a row may carry any subset of them.
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardGoldList", @"rewardGoldInfo", NRewardReposit.GoldInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardRubyList", @"rewardRubyInfo", NRewardReposit.RubyInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardDiamondList", @"rewardDiamondInfo", NRewardReposit.DiamondInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardFlagList", @"rewardFlagInfo", NRewardReposit.FlagInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardCrystalList", @"rewardCrystalInfo", NRewardReposit.CrystalInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardHonorList", @"rewardHonorInfo", NRewardReposit.HonorInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardScalesList", @"rewardScalesInfo", NRewardReposit.ScalesInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardDaggerList", @"rewardDaggerInfo", NRewardReposit.DaggerInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardLightKeyList", @"rewardLightKeyInfo", NRewardReposit.LightKeyInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardSkullList", @"rewardSkullInfo", NRewardReposit.SkullInven);
                LoadRewardData_RewardAmountInfo(child, ref RewardData, @"rewardTrophyList", @"rewardTrophyInfo", NRewardReposit.TrophyInven);

                // Add throws on a repeated reward id. The record is only added after all of its
                // lists have been parsed.
                m_RewardDataMap.Add(RewardData.m_RewardIndex, RewardData);
            }

            xmlDoc = null;
        }
    }

    /// <summary>
    /// Shared parser for the currency lists. It finds the first child of node_1 named
    /// amountNodeName, keeps only that element's children named amountInfoName, and turns each into
    /// an NRewardAmountInfo tagged with Reposit before reading its obtainPath, obtainChance,
    /// countMin and countMax.
    /// </summary>
    private void LoadRewardData_RewardAmountInfo(XmlNode node_1, ref NRewardData data, string amountNodeName, 
        string amountInfoName, NRewardReposit Reposit)
    {
        // A null record is skipped. data is passed by ref, but only its contents are changed here,
        // so the caller's reference stays the same.
        if (data == null)
            return;

        XmlNode element_rewardGoldList = node_1.SelectSingleNode(amountNodeName);
        if (element_rewardGoldList != null)
        {
            for (XmlNode rewardAmountChild = element_rewardGoldList.FirstChild; rewardAmountChild != null; rewardAmountChild = rewardAmountChild.NextSibling)
            {
                // Children with any other name, such as an XML comment or a misspelled info
                // element, are skipped without creating an entry.
                if (rewardAmountChild.Name != amountInfoName)
                    continue;

                NRewardData.NRewardAmountInfo rewardAmountInfo = new NRewardData.NRewardAmountInfo();
                // The store comes from the argument, not the XML, so every entry from one list
                // lands in the same inventory.
                rewardAmountInfo.m_Reposit = Reposit;
                for (XmlNode rewardAmountChild2 = rewardAmountChild.FirstChild; rewardAmountChild2 != null; rewardAmountChild2 = rewardAmountChild2.NextSibling)
                {
                    switch (rewardAmountChild2.Name)
                    {
                        case "obtainPath":
                            rewardAmountInfo.m_RewardObtain = NRewardData.ToRewardObtain(rewardAmountChild2.InnerText);
                            break;
                        case "obtainChance":
                            rewardAmountInfo.m_ObtainChance = XmlConvert.ToSingle(rewardAmountChild2.InnerText);
                            break;
                        case "countMin":
                            rewardAmountInfo.m_CountMin = XmlConvert.ToInt32(rewardAmountChild2.InnerText);
                            break;
                        case "countMax":
                            rewardAmountInfo.m_CountMax = XmlConvert.ToInt32(rewardAmountChild2.InnerText);
                            break;
                    }
                }

                if (rewardAmountInfo.m_RewardObtain != NRewardWay.None)
                    data.AddReward(rewardAmountInfo);
            }
        }
    }


	#endregion Load_Tower_TutoCardData


    #region Load_GuildDungeonData

    /// <summary>
    /// Same shape as LoadTowerData: a once-only flag, then either a binary branch that replaces
    /// m_GuildSkillMap from the first path's .bytes asset, or an XML branch that keeps the first
    /// row per id.
    /// </summary>
    private void LoadGuildSkillData()
    {
        if (m_GuildSkillLoad == true)
            return;
        m_GuildSkillLoad = true;
        if (m_ReadFromBin == true)
        {
            for (int i = 0; i < m_GuildSkillPaths.Count; i++)
            {
                AddLoadingProgress();
            }

            // Only the first path's binary asset is read; an empty path list throws on the [0]
            // index.
            string GuildSkillbin = NUtil.ReplaceExt(m_GuildSkillPaths[0], @".xml", @".bytes");
            TextAsset GuildSkillAsset = AssetLoader.LoadAsset<TextAsset>(GuildSkillbin, false, GameLoad.CachingType.Mortality_LoadStep);
            StreamReader reader = new StreamReader(new MemoryStream(GuildSkillAsset.bytes));
            BinaryFormatter bf = new BinaryFormatter();
            // The asset must hold a serialized Dictionary<int, NGuildSkillData> or the cast
            // throws.
            m_GuildSkillMap = (Dictionary<int, NGuildSkillData>)bf.Deserialize(reader.BaseStream);
            reader.Close();


            m_GuildSkillPaths.Clear();
            m_GuildSkillPaths = null;
            return;
        }
    for (int i = 0; i < m_GuildSkillPaths.Count; i++)
    {
        string nxmlGuildSkillDataFile = m_GuildSkillPaths[i];
        AddLoadingProgress();
        TextAsset xmlGuildSkillDataAsset = AssetLoader.LoadAsset<TextAsset>(nxmlGuildSkillDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
        if (xmlGuildSkillDataAsset == null || string.IsNullOrEmpty(xmlGuildSkillDataAsset.text))
        {
            Debug.LogError("LoadGuildSkillData::xml" + nxmlGuildSkillDataFile + " not exist.");
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlGuildSkillDataAsset.text);

        XmlNode root = xmlDoc.DocumentElement;
        for (XmlNode child = root.FirstChild; child != null; child = child.NextSibling)
        {
            // One skill record per root child; unknown columns are ignored.
            NGuildSkillData GuildSkillData = new NGuildSkillData();

            for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
            {
                switch (node.Name)
                {
                    case "id":
                        GuildSkillData.m_GuildSkillIndex = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "skillType":
                        // Enum.Parse accepts an NGuildSkillType member name, matched
                        // case-sensitively, or a numeric string. Any other text throws
                        // ArgumentException, which aborts the whole load with the flag already
                        // set.
                        GuildSkillData.m_GuildSkillType = (NGuildSkillType)Enum.Parse(typeof(NGuildSkillType), node.InnerText);
                        break;

                    case "parentId":
                        GuildSkillData.m_ParentId = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "parentEnhance":
                        GuildSkillData.m_ParentEnhance = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "labEnhance":
                        GuildSkillData.m_LabEnhance = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "buff":
                        GuildSkillData.m_Buff = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "step":
                        GuildSkillData.m_Step = XmlConvert.ToInt32(node.InnerText);
                        break;
                }
            }

            NGuildSkillData tmpData = null;
            // Duplicate ids keep the first row read, across all files.
            if (m_GuildSkillMap.TryGetValue(GuildSkillData.m_GuildSkillIndex, out tmpData) == false)
            {
                m_GuildSkillMap.Add(GuildSkillData.m_GuildSkillIndex, GuildSkillData);
            }
        }

        xmlDoc = null;
    }
    // The path list is released only after every file parsed; the early return above leaves it in
    // place.
    m_GuildSkillPaths.Clear();
    m_GuildSkillPaths = null;
    }

    /// <summary>
    /// Fills m_GuildDungeonMap the same two ways. Each row supplies an attribute, up to four stage
    /// indices, a sprite name, an atlas index and a gold cost.
    /// </summary>
    private void LoadGuildDungeonData()
    {
        if (m_GuildDungeonLoad == true)
            return;
        m_GuildDungeonLoad = true;
        if (m_ReadFromBin == true)
        {
            for (int i = 0; i < m_GuildDungeonPaths.Count; i++)
            {
                AddLoadingProgress();
            }

            // Binary mode reads only the asset derived from the first path and replaces the whole
            // map with it.
            string GuildDungeonbin = NUtil.ReplaceExt(m_GuildDungeonPaths[0], @".xml", @".bytes");
            TextAsset GuildDungeonAsset = AssetLoader.LoadAsset<TextAsset>(GuildDungeonbin, false, GameLoad.CachingType.Mortality_LoadStep);
            StreamReader reader = new StreamReader(new MemoryStream(GuildDungeonAsset.bytes));
            BinaryFormatter bf = new BinaryFormatter();
            m_GuildDungeonMap = (Dictionary<int, NGuildDungeonData>)bf.Deserialize(reader.BaseStream);
            reader.Close();


            m_GuildDungeonPaths.Clear();
            m_GuildDungeonPaths = null;
            return;
        }
    for (int i = 0; i < m_GuildDungeonPaths.Count; i++)
    {
        string nxmlGuildDungeonDataFile = m_GuildDungeonPaths[i];
        AddLoadingProgress();
        TextAsset xmlGuildDungeonDataAsset = AssetLoader.LoadAsset<TextAsset>(nxmlGuildDungeonDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
        if (xmlGuildDungeonDataAsset == null || string.IsNullOrEmpty(xmlGuildDungeonDataAsset.text))
        {
            Debug.LogError("LoadGuildDungeonData::xml" + nxmlGuildDungeonDataFile + " not exist.");
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlGuildDungeonDataAsset.text);

        XmlNode root = xmlDoc.DocumentElement;
        for (XmlNode child = root.FirstChild; child != null; child = child.NextSibling)
        {
            // One dungeon record per root child, with stage indices left at defaults until
            // stageList is read.
            NGuildDungeonData GuildDungeonData = new NGuildDungeonData();

            for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
            {
                switch (node.Name)
                {
                    case "id":
                        GuildDungeonData.m_GuildDungeonIndex = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "attribute":
                        GuildDungeonData.m_Attribute = NCardData.StrToAttribute(node.InnerText);
                        break;

                    case "stageList":
                        {
                            // stageList is comma-separated and positional. For example,
                            // "101,102,103" sets m_StageIndex0 to 101, m_StageIndex1 to 102 and
                            // m_StageIndex2 to 103, and leaves m_StageIndex3 at its default. A
                            // fifth value or later matches no case and is ignored. Empty text
                            // splits into one empty string, which XmlConvert.ToInt32 rejects with
                            // FormatException.
                            string[] sList = node.InnerText.Split(',');
                            if (sList.Length > 0)
                            {
                                for (int nIdx = 0; nIdx < sList.Length; nIdx++)
                                {
                                    switch (nIdx)
                                    {
                                        case 0:
                                            GuildDungeonData.m_StageIndex0 = XmlConvert.ToInt32(sList[nIdx]);
                                            break;
                                        case 1:
                                            GuildDungeonData.m_StageIndex1 = XmlConvert.ToInt32(sList[nIdx]);
                                            break;
                                        case 2:
                                            GuildDungeonData.m_StageIndex2 = XmlConvert.ToInt32(sList[nIdx]);
                                            break;
                                        case 3:
                                            GuildDungeonData.m_StageIndex3 = XmlConvert.ToInt32(sList[nIdx]);
                                            break;
                                    }
                                }
                            }
                        }
                        break;

                    case "dunPic":
                        GuildDungeonData.m_SpriteName = node.InnerText;
                        break;

                    case "atlas":
                        {
                            GuildDungeonData.m_AtlasIndex = XmlConvert.ToInt32(node.InnerText);
                        }
                        break;

                    case "needGold":
                        {
                            GuildDungeonData.m_NeedGold = XmlConvert.ToInt32(node.InnerText);
                        }
                        break;
                }
            }

            NGuildDungeonData tmpData = null;
            // First row per id wins; later duplicates are dropped without notice.
            if (m_GuildDungeonMap.TryGetValue(GuildDungeonData.m_GuildDungeonIndex, out tmpData) == false)
            {
                m_GuildDungeonMap.Add(GuildDungeonData.m_GuildDungeonIndex, GuildDungeonData);
            }
        }

        xmlDoc = null;
    }
    m_GuildDungeonPaths.Clear();
    m_GuildDungeonPaths = null;
    }

    /// <summary>
    /// Fills m_GuildRewardDataMap. Each row maps a point type and a rank range to a reward id,
    /// which is kept as a plain id rather than a resolved reward.
    /// </summary>
    private void LoadGuildRewardData()
    {
        if (m_GuildRewardLoad == true)
            return;
        m_GuildRewardLoad = true;
        if (m_ReadFromBin == true)
        {
            for (int i = 0; i < m_GuildRewardPaths.Count; i++)
            {
                AddLoadingProgress();
            }

            string GuildDungeonbin = NUtil.ReplaceExt(m_GuildRewardPaths[0], @".xml", @".bytes");
            TextAsset GuildDungeonAsset = AssetLoader.LoadAsset<TextAsset>(GuildDungeonbin, false, GameLoad.CachingType.Mortality_LoadStep);
            StreamReader reader = new StreamReader(new MemoryStream(GuildDungeonAsset.bytes));
            BinaryFormatter bf = new BinaryFormatter();
            // The asset must hold a serialized Dictionary<int, NGuildRewardData> or the cast
            // throws.
            m_GuildRewardDataMap = (Dictionary<int, NGuildRewardData>)bf.Deserialize(reader.BaseStream);
            reader.Close();


            m_GuildRewardPaths.Clear();
            m_GuildRewardPaths = null;
            return;
        }
    for (int i = 0; i < m_GuildRewardPaths.Count; i++)
    {
        string nxmlGuildDungeonDataFile = m_GuildRewardPaths[i];
        AddLoadingProgress();
        TextAsset xmlGuildDungeonDataAsset = AssetLoader.LoadAsset<TextAsset>(nxmlGuildDungeonDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
        if (xmlGuildDungeonDataAsset == null || string.IsNullOrEmpty(xmlGuildDungeonDataAsset.text))
        {
            Debug.LogError("LoadGuildRewardData::xml" + nxmlGuildDungeonDataFile + " not exist.");
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlGuildDungeonDataAsset.text);

        XmlNode root = xmlDoc.DocumentElement;
        for (XmlNode child = root.FirstChild; child != null; child = child.NextSibling)
        {
            // One guild reward record per root child; columns not listed below are ignored.
            NGuildRewardData GuildRewardData = new NGuildRewardData();

            for (XmlNode node = child.FirstChild; node != null; node = node.NextSibling)
            {
                switch (node.Name)
                {
                    case "id":
                        GuildRewardData.m_Id = XmlConvert.ToInt32(node.InnerText);
                        break;

                    case "pointType":
                        // pointType must fit a byte: text outside 0 to 255 makes XmlConvert.ToByte
                        // throw OverflowException.
                        GuildRewardData.m_PointType = XmlConvert.ToByte(node.InnerText);
                        break;

                    case "rankMin":
                        {
                            GuildRewardData.m_RankMin = XmlConvert.ToInt32(node.InnerText);
                        }
                        break;

                    case "rankMax":
                        {
                            GuildRewardData.m_RankMax = XmlConvert.ToInt32(node.InnerText);
                        }
                        break;

                    // Unlike the tutorial and guild war reward rows, the id is stored raw. No
                    // reward lookup happens at load time, so this loader does not rely on the
                    // reward table being filled.
                    case "rewardId":
                        {
                            GuildRewardData.m_RewardId = XmlConvert.ToInt32(node.InnerText);
                        }
                        break;
                }
            }

            NGuildRewardData tmpData = null;
            // Duplicate ids keep the first row read.
            if (m_GuildRewardDataMap.TryGetValue(GuildRewardData.m_Id, out tmpData) == false)
            {
                m_GuildRewardDataMap.Add(GuildRewardData.m_Id, GuildRewardData);
            }
        }

        xmlDoc = null;
    }
    m_GuildRewardPaths.Clear();
    m_GuildRewardPaths = null;
    }

    /// <summary>
    /// Fills m_GuildWarRewardDataMap from XML only, iterating the path list with foreach. Rows
    /// carry a reward type, unsigned rank and point ranges, and a reward resolved through
    /// FindRewardData.
    /// </summary>
    private void LoadGuildWarRewardData()
	{
		if (m_GuildWarRewardLoad == true)
			return;
		m_GuildWarRewardLoad = true;

		foreach(string nxmlWarInfoDataFile in m_GuildWarRewardPaths)
		{
			AddLoadingProgress();
			TextAsset xmlWarInfoAsset = 
				AssetLoader.LoadAsset<TextAsset>(nxmlWarInfoDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
			// A missing or empty file ends the load with the flag set, keeping rows already added.
			if(xmlWarInfoAsset == null
				|| string.IsNullOrEmpty(xmlWarInfoAsset.text))
			{
				Debug.LogError("LoadGuildWarRewardData::xml" + nxmlWarInfoDataFile + " not exist.");
				return;
			}
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlWarInfoAsset.text);
			
			XmlNode root = xmlDoc.DocumentElement;
			for(XmlNode GuildWarRewardChild = root.FirstChild; GuildWarRewardChild != null; GuildWarRewardChild = GuildWarRewardChild.NextSibling)
			{
				// One record per root child; element names are compared exactly and unknown ones
				// are skipped.
				NGuildWarRewardData GuildWarRewardData = new NGuildWarRewardData();
				for(XmlNode GuildWarRewardChild2 = GuildWarRewardChild.FirstChild; GuildWarRewardChild2 != null; GuildWarRewardChild2 = GuildWarRewardChild2.NextSibling)
				{
					switch(GuildWarRewardChild2.Name)
					{
						case "id":
							GuildWarRewardData.m_Index = XmlConvert.ToInt32(GuildWarRewardChild2.InnerText);
							break;
							
						case "rewardType":
							GuildWarRewardData.m_RewardType = XmlConvert.ToInt32(GuildWarRewardChild2.InnerText);
							break;

						case "rankMin":
							// Rank and point bounds parse as UInt32, so a negative value throws
							// OverflowException and stops the load.
							GuildWarRewardData.m_RankMin = XmlConvert.ToUInt32(GuildWarRewardChild2.InnerText);
							break;

						case "rankMax":
							GuildWarRewardData.m_RankMax = XmlConvert.ToUInt32(GuildWarRewardChild2.InnerText);
							break;

						case "pointMin":
							GuildWarRewardData.m_PointMin = XmlConvert.ToUInt32(GuildWarRewardChild2.InnerText);
							break;

						// Element names are compared exactly, so the upper point bound is read
						// only from an element spelled pointmax in lowercase.
						case "pointmax":
							GuildWarRewardData.m_PointMax = XmlConvert.ToUInt32(GuildWarRewardChild2.InnerText);
							break;

						case "rewardId":
							// As in the tutorial loader, ids of 0 or below leave m_RewardData
							// unset, and positive ids are resolved immediately through
							// FindRewardData.
							int nRewardId = XmlConvert.ToInt32(GuildWarRewardChild2.InnerText);
							if(nRewardId > 0)
								GuildWarRewardData.m_RewardData = FindRewardData(nRewardId);
							break;
					}
				}

				// Dictionary.Add throws ArgumentException on a repeated id.
				m_GuildWarRewardDataMap.Add(GuildWarRewardData.m_Index, GuildWarRewardData);
			}
		}
	}

	/// <summary>
	/// Fills m_GuildWarRankPointDataMap with the same binary-or-XML choice, using if/else instead
	/// of an early return. Each row gives a tier group, a tier and an MMR cut-line.
	/// </summary>
	private void LoadGuildWarRankPointData()
	{
		if (m_GuildWarRankPointDataLoad == true)
			return;
		m_GuildWarRankPointDataLoad = true;
		if (m_ReadFromBin == true)
		{
			for (int i = 0; i < m_GuildWarRankPointDataPaths.Count; i++)
			{
				// Progress is counted per listed path even though only one binary asset is read.
				AddLoadingProgress();
			}

			string PvpRankPointbin = NUtil.ReplaceExt(m_GuildWarRankPointDataPaths[0], @".xml", @".bytes");
			TextAsset PvpRankPointAsset = AssetLoader.LoadAsset<TextAsset>(PvpRankPointbin, false, GameLoad.CachingType.Mortality_LoadStep);
			StreamReader reader = new StreamReader(new MemoryStream(PvpRankPointAsset.bytes));
			BinaryFormatter bf = new BinaryFormatter();
			// The asset must hold a serialized Dictionary<int, NGuildWarRankPointData> or the cast
			// throws.
			m_GuildWarRankPointDataMap = (Dictionary<int, NGuildWarRankPointData>)bf.Deserialize(reader.BaseStream);
			reader.Close();


			m_GuildWarRankPointDataPaths.Clear();
			m_GuildWarRankPointDataPaths = null;
		}
		else
		{
			for (int i = 0; i < m_GuildWarRankPointDataPaths.Count; i++)
			{
				string nxmlPvpRankPointDataFile = m_GuildWarRankPointDataPaths[i];
				AddLoadingProgress();
				TextAsset xmlPvpRankPointDataAsset = AssetLoader.LoadAsset<TextAsset>(nxmlPvpRankPointDataFile, false, GameLoad.CachingType.Mortality_LoadStep);
				if (xmlPvpRankPointDataAsset == null || string.IsNullOrEmpty(xmlPvpRankPointDataAsset.text))
				{
					Debug.LogError("LoadPvpRankPointData::xml" + nxmlPvpRankPointDataFile + " not exist.");
					// Returning here skips the clearing below, so the path list stays populated
					// while the flag blocks any retry.
					return;
				}

				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(xmlPvpRankPointDataAsset.text);

				XmlNode root = xmlDoc.DocumentElement;
				for (XmlNode PvpRankPointChild = root.FirstChild; PvpRankPointChild != null; PvpRankPointChild = PvpRankPointChild.NextSibling)
				{
					NGuildWarRankPointData PvpRankPointData = new NGuildWarRankPointData();
					for (XmlNode PvpRankPointChild2 = PvpRankPointChild.FirstChild; PvpRankPointChild2 != null; PvpRankPointChild2 = PvpRankPointChild2.NextSibling)
					{
						switch (PvpRankPointChild2.Name)
						{
							case "id":
								PvpRankPointData.m_Index = XmlConvert.ToInt32(PvpRankPointChild2.InnerText);
								break;

							case "TierGroup":
								// The tier group and tier text are converted by methods of the
								// record being built, before it is stored.
								PvpRankPointData.m_TierGroup = PvpRankPointData.StrToTierGroup(PvpRankPointChild2.InnerText);
								break;

							case "Tier":
								PvpRankPointData.m_Tier = PvpRankPointData.StrToTier(PvpRankPointChild2.InnerText);
								break;

							case "mmrPoint":
								PvpRankPointData.m_MMRP_CutLine = XmlConvert.ToInt32(PvpRankPointChild2.InnerText);
								break;
						}
					}

					// Add throws on a repeated id, unlike the first-row-wins check used by the
					// guild skill, dungeon and reward loaders.
					m_GuildWarRankPointDataMap.Add(PvpRankPointData.m_Index, PvpRankPointData);
				}
			}
			// The list is released only when every XML file loaded without an early return.
			m_GuildWarRankPointDataPaths.Clear();
			m_GuildWarRankPointDataPaths = null;
		}
	}
    #endregion Load_GuildDungeonData

}
