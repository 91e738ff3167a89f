/*
 * Reads the policy XML into m_PolicyData and answers lookups against the manager's game data
 * tables. Most finders test a per-table loaded flag, call the matching Load method while that flag
 * is false, and then read the dictionary with TryGetValue, returning null or 0 on a miss. Others
 * scan or read their map as it stands, with no load step, so their results depend on that map
 * having been filled earlier. The static tier finders reach the tables through sm_Instance and
 * pick the highest threshold the given points reach. The experience formulas are stateless static
 * arithmetic over NConstantsCS constants.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public partial class NDataManager : MonoBehaviour
{

    /// <summary>
    /// Parses each file in m_ContentsDataPaths in list order and turns every child of its root
    /// element into one NPolicyData. AddLoadingProgress runs once per path, before that path's
    /// asset is requested, so progress is counted even for a file that then fails.
    /// </summary>
    public void LoadContentsData()
    {
        for (int i = 0; i < m_ContentsDataPaths.Count; ++i)
        {
            AddLoadingProgress();
            TextAsset xmlFile = AssetLoader.LoadAsset<TextAsset>(m_ContentsDataPaths[i], false, GameLoad.CachingType.Mortality_LoadStep);
            // A null asset and an asset with empty text are both treated as missing. The return
            // leaves the whole method, so the paths after this one are never read.
            if (xmlFile == null || string.IsNullOrEmpty(xmlFile.text))
            {
                Debug.LogError("LoadContentsData::xml" + m_ContentsDataPaths[i] + " not exist.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws an XmlException on malformed text. Nothing here catches it, so a bad
            // file stops the load with the exception.
            xmlDoc.LoadXml(xmlFile.text);

            XmlNode rootNode;
            rootNode = xmlDoc.DocumentElement;
            XmlNode subNode;
            // Each root child is one policy record. Child elements whose names are not in the
            // switch below are ignored, and fields with no element keep whatever a new NPolicyData
            // starts with.
            for (subNode = rootNode.FirstChild; subNode != null; subNode = subNode.NextSibling)
            {
                NPolicyData tData = new NPolicyData();

                XmlNode childNode;
                for (childNode = subNode.FirstChild; childNode != null; childNode = childNode.NextSibling)
                {
                    switch (childNode.Name)
                    {
                        // XmlConvert parses the invariant XML number forms, so "1.5" reads the
                        // same on every device locale. Text that is not a valid number throws a
                        // FormatException, which is not caught here.
                        case "bundleVersion": { tData.m_BundleVersion = XmlConvert.ToUInt64(childNode.InnerText); } break;
                        case "visible": { tData.m_Visible = XmlConvert.ToInt32(childNode.InnerText); } break;
                        case "speedCheckTime": { tData.m_SpeedCheckTime = XmlConvert.ToSingle(childNode.InnerText); } break;
                        case "needStage7DayPackage": { tData.m_NeedStage7DayPackage = XmlConvert.ToInt32(childNode.InnerText); } break;
                        case "forum_url_test": { tData.m_ForumURL_Test = childNode.InnerText; } break;
                        case "forum_url_live": { tData.m_ForumURL_Live = childNode.InnerText; } break;
                        case "lock":
                            {
                                // One lock element yields one NLockContent, built from its content
                                // and platform children. If a child appears twice, the later value
                                // overwrites the earlier one.
                                NPolicyData.NLockContent tLockContent = new NPolicyData.NLockContent();
                                XmlNode tContentNode;
                                for (tContentNode = childNode.FirstChild; tContentNode != null; tContentNode = tContentNode.NextSibling)
                                {
                                    switch (tContentNode.Name)
                                    {
                                        case "content": { tLockContent.content = NPolicyData.StrToLockContent(tContentNode.InnerText); } break;
                                        case "platform": { tLockContent.platform = NPolicyData.StrToPlatform(tContentNode.InnerText); } break;
                                    }
                                }

                                // An entry is kept only when both its platform and its content
                                // convert to something other than None. A lock with either child
                                // missing, or whose text converts to None, is dropped without a
                                // log.
                                if (tLockContent.platform != NPlatform.None &&
                                    tLockContent.content != NPolicyLockContent.None)
                                {
                                    tData.m_LockContent.Add(tLockContent);
                                }
                            }
                            break;
                    }
                }
                // Every record overwrites m_PolicyData. After the loops, only the last record of
                // the last file read is kept.
                m_PolicyData = tData;
            }

            xmlDoc = null;
        }
    }

    #region Find Data

    //전투 스킬하나 읽어온다.
    public NSkillData FindSkillData(int keyValue)
    {
        // The load runs only while the flag reads false. A key that is still absent afterwards
        // returns null, so callers must handle null rather than expect an exception.
        if (m_SkillDataLoad == false) LoadSkillData();

        NSkillData tSkillData;
        if (m_SkillDataMap.TryGetValue(keyValue, out tSkillData)) return tSkillData;

        return null;
    }

    public NChanceTable FindChanceTable(int keyValue)
    {
        // Same lazy-load-then-TryGetValue pattern as FindSkillData, over the chance table map.
        if (m_ChanceTableLoad == false) LoadChanceTable();

        NChanceTable tChanceTable;
        if (m_ChanceTableMap.TryGetValue(keyValue, out tChanceTable)) return tChanceTable;

        return null;
    }

    public NChanceTableData FindChanceTableData(int keyValue)
    {
        if (m_ChanceTableDataLoad == false) LoadChanceTableData();

        NChanceTableData tChanceTableData;
        if (m_ChanceTableDataMap.TryGetValue(keyValue, out tChanceTableData)) return tChanceTableData;

        return null;
    }

    /// <summary>
    /// Unlike the finders around it, this one checks no loaded flag. It reads
    /// InvadeDefenceToolDataMap as it stands.
    /// </summary>
    public NInvadeDefenceToolData FindInvadeDefenceToolData(int keyValue)
    {
        NInvadeDefenceToolData tData;
        if (InvadeDefenceToolDataMap.TryGetValue(keyValue, out tData))
            return tData;

        return null;
    }

    public NInvadeDefenceToolData FindInvadeDefenceToolDataByCardIndex(int cardIndex)
    {
        // A linear scan over the whole map with no load step. If several tools share a card index,
        // the first one in dictionary enumeration order is returned.
        foreach (KeyValuePair<int, NInvadeDefenceToolData> tData in InvadeDefenceToolDataMap)
        {
            if (tData.Value.m_CardIndex == cardIndex)
                return tData.Value;
        }

        return null;
    }

    public NAccountSkillData FindAccountSkillData(int keyValue)
    {
        if (m_xmlAccountSkillDataLoad == false)
            LoadAccountSkillData();

        NAccountSkillData tData;
        if (m_AccountSkillDataMap.TryGetValue(keyValue, out tData))
            return tData;

        return null;
    }

    /// <summary>
    /// Keeps every account skill whose m_Index is at or below learn_index. For example, entries
    /// with m_Index 1, 3 and 5 and a learn_index of 3 yield the first two. It reads
    /// AccountSkillDataMap without checking m_xmlAccountSkillDataLoad, and it builds a new list on
    /// each call, which is empty when nothing qualifies.
    /// </summary>
    public List<NAccountSkillData> GetAccountSkillDatas(int learn_index)
    {
        List<NAccountSkillData> tDatas = new List<NAccountSkillData>();
        foreach (KeyValuePair<int, NAccountSkillData> tData in AccountSkillDataMap)
        {
            if (tData.Value.m_Index <= learn_index)
                tDatas.Add(tData.Value);
        }
        return tDatas;
    }

    public NCardFactorData FindCardFactorData(int keyValue)
    {
        if (m_CardFactorDataLoad == false) LoadCardFactorData();

        NCardFactorData tCardFactorData;
        if (m_CardFactorDataMap.TryGetValue(keyValue, out tCardFactorData)) return tCardFactorData;

        return null;
    }

    public NCardData FindCardData(int keyValue)
    {
        if (m_CardDataLoad == false) LoadCardData();

        NCardData tCardData;
        if (m_CardDataMap.TryGetValue(keyValue, out tCardData)) return tCardData;

        return null;
    }

    public List<NCardData> FindCardGroupList(int GroupKey, bool includePromote)
    {
        List<NCardData> tCardDataList = new List<NCardData>();

        // A null m_CardDataMap yields an empty list. No load step runs here.
        if (m_CardDataMap != null)
        {
            foreach (KeyValuePair<int, NCardData> tItemPair in m_CardDataMap)
            {
                if(includePromote == false)
                {
                    // With includePromote false, cards whose m_PromoteIdx is 0 are left out. With
                    // includePromote true, every non-null card in the group is returned. Null
                    // values are skipped in both branches.
                    if (tItemPair.Value != null && tItemPair.Value.m_CardGroup == GroupKey && tItemPair.Value.m_PromoteIdx != 0)
                        tCardDataList.Add(tItemPair.Value);
                }
                else
                {
                    if (tItemPair.Value != null && tItemPair.Value.m_CardGroup == GroupKey)
                        tCardDataList.Add(tItemPair.Value);
                }

            }
        }

        return tCardDataList;
    }

    public NCardData FindCardDataByKind(int kind)
    {
        NCardData tCardData = null;

        List<int> tList = null;
        // m_CardKindMap maps a kind to a list of card keys, and only the first key is resolved. An
        // unknown kind, an empty list, or a first key missing from m_CardDataMap all return null.
        if (m_CardKindMap.TryGetValue(kind, out tList))
            if (tList.Count > 0)
                m_CardDataMap.TryGetValue(tList[0], out tCardData);

        return tCardData;
    }

    public NCardData[] FindCardDatasByKind(int kind)
    {
        List<NCardData> tCardList = new List<NCardData>();

        List<int> tList = null;
        // Every key in the kind's list is resolved. Keys missing from m_CardDataMap are skipped,
        // so the array can be shorter than the list. An unknown kind gives an empty array.
        if (m_CardKindMap.TryGetValue(kind, out tList))
        {
            foreach (int index in tList)
            {
                NCardData tCardData = null;
                if (m_CardDataMap.TryGetValue(index, out tCardData))
                {
                    tCardList.Add(tCardData);
                }
            }
        }

        return tCardList.ToArray();
    }

    public NCardData[] FindCardDatasByJob(NJobType job)
    {
        List<NCardData> tCardList = new List<NCardData>();

        // Unlike FindCardData, this does not check m_CardDataLoad before scanning. It returns
        // every card whose m_JobType matches exactly, in map enumeration order.
        foreach (KeyValuePair<int, NCardData> item in m_CardDataMap)
        {
            if (item.Value.m_JobType != job) continue;
            tCardList.Add(item.Value);
        }

        return tCardList.ToArray();
    }

    public NCollectData FindCollectData(int keyValue)
    {
        if (m_CollectDataLoad == false) LoadCollectData();

        NCollectData tCollectData;
        if (m_CollectDataMap.TryGetValue(keyValue, out tCollectData)) return tCollectData;

        return null;
    }

    public NCardEmotionData FindCardEmotionData(int keyValue = 0)
    {
        // Called without an argument, this looks up key 0.
        if (m_CardEmotionLoad == false) LoadCardEmotionData();

        NCardEmotionData tCardEmotionData;
        if (m_CardEmotionDataMap.TryGetValue(keyValue, out tCardEmotionData)) return tCardEmotionData;

        return null;
    }

    public NCardData FindCardData(uint keyValue)
    {
        // The cast to int is unchecked in the default context, so a key above int.MaxValue wraps
        // to a negative number and misses.
        return FindCardData((int)keyValue);
    }

    public NCardData GetRandCardData()
    {
        if (m_CardDataLoad == false) LoadCardData();

        // Random.Range with int arguments excludes its maximum, so tRand lies in [0, Count-1].
        // tRand is decremented before the test, so tRand value k returns entry k+1 in
        // enumeration order, and every entry is equally likely.
        int tRand = UnityEngine.Random.Range(0, m_CardDataMap.Count);
        foreach (KeyValuePair<int, NCardData> item in m_CardDataMap)
        {
            tRand = tRand - 1;
            if (tRand < 0)
            {
                return item.Value;
            }
        }

        // Reached only when the map is empty, because with any entries the countdown hits a
        // negative value within the loop.
        return null;
    }

    #endregion Find Data


    ////////////////////////////////////////////////////////////////////////////
    //Troop data
    ////////////////////////////////////////////////////////////////////////////
    public NTroopData FindTroopData(int keyValue)
    {
        if (m_TroopDataLoad == false) LoadTroopData();

        NTroopData tTroopData;
        if (m_TroopDataMap.TryGetValue(keyValue, out tTroopData)) return tTroopData;

        return null;
    }

    public NTroopEquipSet FindTroopEquipSet(int keyValue)
    {
        if (m_TroopEquipSetLoad == false) LoadTroopEquipSet();

        NTroopEquipSet tEquipSetData;
        if (m_TroopEquipSetMap.TryGetValue(keyValue, out tEquipSetData)) return tEquipSetData;

        return null;
    }

    public NTroopDevilSet FindTroopDevilSet(int keyValue)
    {
        if (m_TroopDevilSetLoad == false) LoadTroopDevilSet();

        NTroopDevilSet tDevilSetData;
        if (m_TroopDevilSetMap.TryGetValue(keyValue, out tDevilSetData)) return tDevilSetData;

        return null;
    }

    public NTrapData FindTrapData(int keyValue)
    {
        if (m_TrapDataLoad == false) LoadTrapData();

        NTrapData tTrapData;
        if (m_TrapDataMap.TryGetValue(keyValue, out tTrapData)) return tTrapData;

        return null;
    }

    public NStageData FindStageData(int keyValue)
    {
        if (m_StageDataLoad == false) LoadStageData();

        NStageData tStageData;
        if (m_StageDataMap.TryGetValue(keyValue, out tStageData)) return tStageData;

        return null;
    }

    public NRaidInfoData FindRaidInfoData(int keyValue)
    {
        // Raid info is loaded by LoadRaidData, guarded by m_RaidInfoDataLoad, and the lookup then
        // reads m_RaidInfoData.
        if (m_RaidInfoDataLoad == false) LoadRaidData();

        NRaidInfoData tRaidInfoData;
        if (m_RaidInfoData.TryGetValue(keyValue, out tRaidInfoData)) return tRaidInfoData;

        return null;
    }

    public NGuildDungeonData FindGuildDungeonData(int keyValue)
    {
        if (m_GuildDungeonLoad == false) LoadGuildDungeonData();

        NGuildDungeonData tGuildDungeonData;
        if (m_GuildDungeonMap.TryGetValue(keyValue, out tGuildDungeonData)) return tGuildDungeonData;

        return null;
    }

    public NGuildSkillData FindGuildSkillData(int keyValue)
    {
        if (m_GuildSkillLoad == false) LoadGuildSkillData();

        NGuildSkillData tGuildSkillData;
        if (m_GuildSkillMap.TryGetValue(keyValue, out tGuildSkillData)) return tGuildSkillData;

        return null;
    }

    public NGuildSkillData FindGuildSkillData(NGuildSkillType guildSkillType)
    {
        // Unlike the int overload, this does not load the guild skill table first. It returns the
        // first skill of the requested type in enumeration order, or null.
        foreach (KeyValuePair<int, NGuildSkillData> item in m_GuildSkillMap)
        {
            if (item.Value.m_GuildSkillType == guildSkillType)
            {
                return item.Value;
            }
        }
        return null;
    }

    public NAdvStageDepth GetAdvStageDepth(int chapter)
    {
        // Takes the world of the first stage in the chapter's first stage list. A missing chapter,
        // an empty list or a null entry at any level falls back to World1.
        var chapterData = FindChapterData(chapter);
        if (chapterData != null && chapterData.m_StageList != null && chapterData.m_StageList.Length > 0)
        {
            // The first stage list must exist and hold at least one stage before its element is checked.
            if (chapterData.m_StageList[0] != null && chapterData.m_StageList[0].Count > 0 && chapterData.m_StageList[0][0] != null)
                return chapterData.m_StageList[0][0].m_World;
        }

        return NAdvStageDepth.World1;
    }

    public int GetLastStageIndex(NAdvStageDepth advStageDepth, NLevelOfDifficulty levelOfDifficulty)
    {
        // The difficulty's enum value is used as an index into the last chapter's m_StageList. The
        // method returns the m_StageIndex of the final stage in that list. For example, if the
        // last chapter's list at difficulty 1 ends with stage 60, the result is 60.
        var world = FindWorldDataMap((int)advStageDepth);
        if (world != null && world.m_ChapterList.Count > 0)
        {
            var chapter = world.m_ChapterList[world.m_ChapterList.Count - 1];
            // An index beyond m_StageList.Length, a null chapter, or a null or empty list all fall
            // through to 0.
            if (chapter != null && (int)levelOfDifficulty < chapter.m_StageList.Length)
            {
                var stages = chapter.m_StageList[(int)levelOfDifficulty];
                if (stages != null && stages.Count > 0)
                    return (int)(stages[stages.Count - 1].m_StageIndex);
            }
        }
        return 0;
    }
    public int GetLastStageIndex(int chapter, NLevelOfDifficulty levelOfDifficulty, NAdvStageDepth world)
    {
        // Every world is searched. A chapter matches only when both m_Chapter and m_World equal
        // the arguments, so a chapter number that also occurs under another world is skipped. A
        // match whose list is empty does not stop the search; the loop goes on to later worlds.
        foreach (var world_pair in m_WorldDataMap)
        {
            var check_chapter = world_pair.Value.FindContainChapter(chapter);
            if (check_chapter != null && check_chapter.m_Chapter == chapter && check_chapter.m_World == world && (int)levelOfDifficulty < check_chapter.m_StageList.Length)
            {
                var stages = check_chapter.m_StageList[(int)levelOfDifficulty];
                if (stages != null && stages.Count > 0)
                    return (int)(stages[stages.Count - 1].m_StageIndex);
            }
        }
        return 0;
    }

    public int GetLastChaterIndex(NAdvStageDepth advStageDepth)
    {
        // Sums the chapter counts of worlds 1 up to, but not including, the given world. The
        // result is the number of chapters that come before it. For example, world 3, with worlds
        // 1 and 2 holding 5 and 4 chapters, returns 9. A missing world counts as zero, and world 1
        // or lower returns 0.
        var world = (int)advStageDepth;
        int index = 0;
        for (int i = 1; i < world; ++i)
        {
            var data = FindWorldDataMap(i);
            if (data != null)
                index += data.m_ChapterList.Count;
        }
        return index;
    }

    public NCutSceneData FindCutSceneData(int keyValue)
    {
        if (m_CutSceneDataLoad == false) LoadCutSceneData();

        NCutSceneData tCutSceneData;
        if (m_CutSceneDataMap.TryGetValue(keyValue, out tCutSceneData)) return tCutSceneData;

        return null;
    }

    public NItemData FindItemData(uint keyValue)
    {
        // Convert.ToInt32(uint) is checked, so a key above int.MaxValue throws OverflowException
        // instead of wrapping. This differs from the cast in the uint overload of FindCardData.
        return FindItemData(System.Convert.ToInt32(keyValue));
    }

    public NItemSetData FindItemSetData(int keyValue)
    {
        if (m_ItemSetDataLoad == false) LoadItemSetData();

        NItemSetData tItemSetData;
        if (m_ItemSetDataMap.TryGetValue(keyValue, out tItemSetData)) return tItemSetData;

        return null;
    }

    public NItemData FindItemData(int keyValue)
    {
        if (m_ItemDataLoad == false) LoadItemData();

        NItemData tItemData;
        if (m_ItemDataMap.TryGetValue(keyValue, out tItemData)) return tItemData;

        return null;
    }

    public NItemData FindItemDataByMaterial(int materialKey)
    {
        // Key 0 means no material and returns null before any load. Otherwise the first item with
        // that material key in enumeration order is returned.
        if (materialKey == 0) { return null; }

        if (m_ItemDataLoad == false) LoadItemData();
        foreach (var itemData in m_ItemDataMap)
            if (itemData.Value.m_MaterialKey == materialKey)
                return itemData.Value;

        return null;
    }

    public NItemData FindItemDataByType(NItemType type)
    {
        // None returns null at once. Unlike FindItemDataByMaterial, this scan does not load the
        // item table first.
        if (NItemType.None == type) { return null; }
        foreach (var itemData in m_ItemDataMap)
            if (itemData.Value.m_ItemType == type)
                return itemData.Value;

        return null;
    }

    public NItemData GetRandomItem()
    {
        // The int Range excludes Count, so r_key lies in [0, Count-1] and any item in
        // enumeration order can be returned. With an empty map, Range(0, 0) returns 0, the loop
        // does not run, and the method returns null.
        int r_key = UnityEngine.Random.Range(0, m_ItemDataMap.Count);
        int index = 0;
        foreach (var itemData in m_ItemDataMap)
        {
            if (index == r_key)
                return itemData.Value;
            index++;
        }

        return null;
    }

    public NBuffData FindBuffData(int keyValue)
    {
        if (m_BuffDataLoad == false) LoadBuffData();

        NBuffData tBuffData;
        if (m_BuffDataMap.TryGetValue(keyValue, out tBuffData)) return tBuffData;

        return null;
    }

    public NProductData FindProductData(int keyValue)
    {
        // Products share the shop load step. LoadShopData runs when m_ProductDataLoad is false.
        if (m_ProductDataLoad == false) LoadShopData();

        NProductData tProductData;
        if (m_ProductDataMap.TryGetValue(keyValue, out tProductData)) return tProductData;

        return null;
    }

    public List<NProductData> FindProductDataList(NShopPage shopPage)
    {
        if (m_ProductDataLoad == false) LoadShopData();

        List<NProductData> tProductDataList = new List<NProductData>();

        // Builds a new list of every product on the given page, in map enumeration order. It is
        // empty when none match.
        foreach(var productData in m_ProductDataMap)
        {
            if (productData.Value.m_ShopPage == shopPage)
                tProductDataList.Add(productData.Value);
        }

        return tProductDataList;
    }

    //상품 코드에 맞는 인앱 데이터를 구한다.
    public NInAppData FindInAppData(string productID)
    {
        // Keyed by the product id string, which must match exactly.
        if (m_InAppDataLoad == false) LoadInAppData();

        NInAppData tInAppData;
        if (m_InAppDataMap.TryGetValue(productID, out tInAppData)) return tInAppData;

        return null;
    }

    //챕터와 슬롯정보로 스테이지Index를 구한다.
    public int FindStageDataIndex(int chater, int slot)
    {
        if (m_StageDataLoad == false) LoadStageData();

        // Difficulty is not part of this test, so the first stage in enumeration order with a
        // matching chapter and slot is returned, whatever its difficulty. 0 means no match.
        foreach (var tStage in m_StageDataMap.Values)
        {
            if (tStage.m_Chapter == chater && tStage.m_Slot == slot)
                return (int)tStage.m_StageIndex;
        }

        return 0;
    }

    public NStageData FindStageData(int world, int chater, int slot, NLevelOfDifficulty levelOfDifficulty)
    {
        // Narrows the search step by step: first the world, then the chapter found in it by
        // FindContainChapter, then that chapter's stage list at the difficulty index.
        var worldData = FindWorldDataMap(world);
        if (worldData == null)
            return null;

        NChapterData tChapterData = worldData.FindContainChapter(chater);
        if (tChapterData != null && (int)levelOfDifficulty < tChapterData.m_StageList.Length && tChapterData.m_StageList[(int)levelOfDifficulty] != null)
        {
            // Unlike the overload below, this does not load a missing stage list; a slot that has
            // not been loaded returns null.
            foreach (var tStage in tChapterData.m_StageList[(int)levelOfDifficulty])
            {
                if (tStage.m_Chapter == chater && tStage.m_Slot == slot)
                    return tStage;
            }
        }

        return null;
    }
    //챕터와 슬롯정보로 스테이지 데이터를구한다.
    public NStageData FindStageData(int chater, int slot, NLevelOfDifficulty levelOfDifficulty)
    {
        NChapterData tChapterData = FindChapterData(chater);
        if (tChapterData != null && (int)levelOfDifficulty < tChapterData.m_StageList.Length)
        {
            // When the chapter exists but its list for this difficulty is still null, the world
            // and stage loaders run, each only if its flag is false.
            if (tChapterData.m_StageList[(int)levelOfDifficulty] == null)
            {
                if (m_WorldDataLoad == false) LoadWorldData();
                if (m_StageDataLoad == false) LoadStageData();
            }
        }

        // The same tChapterData object is checked again, so a list that the loaders above attached
        // to it is now found.
        if (tChapterData != null && (int)levelOfDifficulty < tChapterData.m_StageList.Length)
        {
            if (tChapterData.m_StageList[(int)levelOfDifficulty] != null)
            {
                foreach (var tStage in tChapterData.m_StageList[(int)levelOfDifficulty])
                {
                    if (tStage.m_Chapter == chater && tStage.m_Slot == slot)
                        return tStage;
                }
            }
        }

        return null;
    }


    //chater와 levelOfDifficulty 값에 맞는 에픽 데이터 를구한다.
    public NStageData FindepicDungeonData(int chater, NLevelOfDifficulty levelOfDifficulty)
    {
        // Goes through sm_Instance rather than this instance. It returns whatever GetEpicStageData
        // gives for the difficulty, or null when the chapter has no epic data.
        NStageData tStageData = null;

        //에픽 데이터는 1개 밖에 없으니 chater 값 던져주고 FindEpicDungeonData(chater) 함수 로  NEpicDungeonData 를 가져와서
        //NEpicDungeonData 의 GetEpicStageData(levelOfDifficulty) 호출해서 데이터를 구한다.

        NEpicDungeonData tData = sm_Instance.FindEpicDungeonData(chater);
        //NEpicDungeonData 가 NULL이 아니면 GetEpicStageData(levelOfDifficulty) 이거 호출해서 NStageData 를 얻어와서 데이터를 체크
        if (tData != null)
        {
            tStageData = tData.GetEpicStageData(levelOfDifficulty);
        }

        //찾았으면 리턴해 주고 끝낸다.
        if (tStageData != null) return tStageData;

        return null;
    }

    #region Reward Data
    public NRewardData FindRewardData(int keyValue)
    {
        if (m_RewardDataLoad == false) LoadRewardData();

        NRewardData tRewardData;
        if (m_RewardDataMap.TryGetValue(keyValue, out tRewardData)) return tRewardData;

        return null;
    }

    public NRewardPvpData FindRewardPvpData(int keyValue)
    {
        if (m_RewardPvpDataLoad == false) LoadRewardPvpData();

        NRewardPvpData tRewardPvpData;
        if (m_RewardPvpDataMap.TryGetValue(keyValue, out tRewardPvpData)) return tRewardPvpData;

        return null;
    }

    /// <summary>
    /// No loaded flag is checked; m_RewardDeathTempleDataMap is read as it stands.
    /// </summary>
    public NRewardDeathTempleData FindRewardDeathTempleData(int keyValue)
    {
        NRewardDeathTempleData tRewardDeathTempleData;
        if (m_RewardDeathTempleDataMap.TryGetValue(keyValue, out tRewardDeathTempleData)) return tRewardDeathTempleData;

        return null;
    }
    #endregion Reward Data

    #region PvpMMR Data

    //LP 포인트로 등급 데이터를 구한다.
    public static Tier FindPvpTierByLP(uint LpPoint)
    {
        // Static, so the table is reached through sm_Instance. With no instance set, nothing is
        // loaded and the method returns Tier.None.
        if (sm_Instance != null)
        {
            if (!sm_Instance.m_PvpMMRPointDataLoad) sm_Instance.LoadPvpRankPointData();
        }

        Tier Tier = Tier.None;

        if (sm_Instance != null)
        {
            int BeforeLinePoint = -1;
            foreach (KeyValuePair<int, NPvpRankPointData> rankData in sm_Instance.m_PvpRankPointDataMap)
            {
                //입력받은 LpPoint 가 rankData.Value.m_MMRP_CutLine 커트라인보다 크면서 BeforeLinePoint보다 클 경우를 찾아나간다.
                if (LpPoint >= rankData.Value.m_MMRP_CutLine && BeforeLinePoint < rankData.Value.m_MMRP_CutLine)
                {
                    // The uint and int operands in the test above are compared as long, so a
                    // negative cut line still counts as reached, and large LpPoint values do not
                    // wrap.
                    BeforeLinePoint = rankData.Value.m_MMRP_CutLine;
                    Tier = rankData.Value.m_Tier;
                }
            }
        }

        return Tier;
    }

    //LP 포인트로 등급 그룹을 구한다.
    public static TierGroup FindPvpTierGroupByLP(uint LpPoint)
    {
        if (sm_Instance != null)
        {
            if (!sm_Instance.m_PvpMMRPointDataLoad) sm_Instance.LoadPvpRankPointData();
        }

        // Same highest-reached search as FindPvpTierByLP, but it returns the group. When nothing
        // qualifies or sm_Instance is null, the default is TierGroup.Brons rather than a None
        // value.
        TierGroup tierGroup = TierGroup.Brons;

        if (sm_Instance != null)
        {
            int BeforeLinePoint = -1;
            foreach (KeyValuePair<int, NPvpRankPointData> rankData in sm_Instance.m_PvpRankPointDataMap)
            {
                //입력받은 LpPoint 가 rankData.Value.m_MMRP_CutLine 커트라인보다 크면서 BeforeLinePoint보다 클 경우를 찾아나간다.
                if (LpPoint >= rankData.Value.m_MMRP_CutLine && BeforeLinePoint < rankData.Value.m_MMRP_CutLine)
                {
                    BeforeLinePoint = rankData.Value.m_MMRP_CutLine;
                    tierGroup = rankData.Value.m_TierGroup;
                }
            }
        }

        return tierGroup;
    }
    #endregion PvpMMR Data

    #region GuildWar Data
    //길드전 LP포인트로 등급 데이터를 구한다.
    public static Tier FindGuildWarTierByLP(uint LpPoint)
    {
        // Same highest-cut-line-reached search as the PvP version, over the guild war rank table
        // and its own loaded flag.
        if (sm_Instance != null)
        {
            if (!sm_Instance.m_GuildWarRankPointDataLoad) sm_Instance.LoadGuildWarRankPointData();
        }

        Tier Tier = Tier.None;

        if (sm_Instance != null)
        {
            int BeforeLinePoint = -1;
            foreach (KeyValuePair<int, NGuildWarRankPointData> rankData in sm_Instance.m_GuildWarRankPointDataMap)
            {
                //입력받은 LpPoint 가 rankData.Value.m_MMRP_CutLine 커트라인보다 크면서 BeforeLinePoint보다 클 경우를 찾아나간다.
                if (LpPoint >= rankData.Value.m_MMRP_CutLine && BeforeLinePoint < rankData.Value.m_MMRP_CutLine)
                {
                    BeforeLinePoint = rankData.Value.m_MMRP_CutLine;
                    Tier = rankData.Value.m_Tier;
                }
            }
        }

        return Tier;
    }

    //길드전 LP 포인트로 등급 그룹을 구한다.
    public static TierGroup FindGuildWarTierGroupByLP(uint LpPoint)
    {
        if (sm_Instance != null)
        {
            if (!sm_Instance.m_GuildWarRankPointDataLoad) sm_Instance.LoadGuildWarRankPointData();
        }

        // Defaults to TierGroup.Brons when sm_Instance is null or no cut line is at or below
        // LpPoint.
        TierGroup tierGroup = TierGroup.Brons;

        if (sm_Instance != null)
        {
            int BeforeLinePoint = -1;
            foreach (KeyValuePair<int, NGuildWarRankPointData> rankData in sm_Instance.m_GuildWarRankPointDataMap)
            {
                //입력받은 LpPoint 가 rankData.Value.m_MMRP_CutLine 커트라인보다 크면서 BeforeLinePoint보다 클 경우를 찾아나간다.
                if (LpPoint >= rankData.Value.m_MMRP_CutLine && BeforeLinePoint < rankData.Value.m_MMRP_CutLine)
                {
                    BeforeLinePoint = rankData.Value.m_MMRP_CutLine;
                    tierGroup = rankData.Value.m_TierGroup;
                }
            }
        }

        return tierGroup;
    }
    
    //입력된 Tier에 해당하는 길드전 LP 포인트를 반환한다.
    public int FindGuildWarLpPointForTier(Tier findTier)
    {
        if (m_GuildWarRankPointDataLoad == false) LoadGuildWarRankPointData();

        // The reverse lookup returns the cut line of the first entry whose tier equals findTier.
        foreach (KeyValuePair<int, NGuildWarRankPointData> pair in m_GuildWarRankPointDataMap)
        {
            if(findTier == pair.Value.m_Tier)
            {
                return pair.Value.m_MMRP_CutLine;
            }
        }

        // 0 is returned both for an unknown tier and for a tier whose cut line is 0, so callers
        // cannot tell the two apart.
        return 0;
    }


    //입력된 Tier에 해당하는 PVP LP 포인트를 반환한다.
    public int FindPvpLpPointForTier(Tier findTier)
    {
        if (m_PvpMMRPointDataLoad == false) LoadPvpRankPointData();

        // Same reverse lookup over the PvP table, loaded first if its flag is false.
        foreach (KeyValuePair<int, NPvpRankPointData> pair in m_PvpRankPointDataMap)
        {
            if (findTier == pair.Value.m_Tier)
            {
                return pair.Value.m_MMRP_CutLine;
            }
        }

        return 0;
    }
    #endregion GuildWar Data

    #region DeathTemple Data
    // 데스템플 LP포인트 가 티어 에서 어느정위치 인지 찾아 온다 
    public static Tier FindDeathTempleTierByLP(uint LpPoint)
    {
        Tier Tier = Tier.None;

        // Unlike the PvP and guild war versions, no load step runs. An empty
        // m_DeathTempleRankPointDataMap gives Tier.None, and the highest-reached rule compares
        // against m_MmrPoint.
        if ( sm_Instance != null)
        {
            int BeforePoint = -1;
            foreach (var rankData in sm_Instance.m_DeathTempleRankPointDataMap)
            {
                //인자로 들어온 LpPoint가 rankData.Value.m_MmrPoint 내 MMRpoint  보다 크면서 BeforePoint보다 클경우를 찾아낸다
                if (LpPoint >= rankData.Value.m_MmrPoint && BeforePoint < rankData.Value.m_MmrPoint)
                {
                    BeforePoint = rankData.Value.m_MmrPoint;
                    Tier = rankData.Value.m_Tier;
                }
            }
        }
        return Tier;
    }

    public static TierGroup FindDeathTempleTierGroupByLP(uint LpPoint)
    {
        TierGroup tierGroup = TierGroup.Brons;

        // Same scan as FindDeathTempleTierByLP, returning the group, with TierGroup.Brons when
        // nothing qualifies.
        if (sm_Instance != null)
        {
            int BeforePoint = -1;
            foreach (var rankData in sm_Instance.m_DeathTempleRankPointDataMap)
            {
                if(LpPoint >= rankData.Value.m_MmrPoint && BeforePoint < rankData.Value.m_MmrPoint)
                {
                    BeforePoint = rankData.Value.m_MmrPoint;
                    tierGroup = rankData.Value.m_TierGroup;
                }
            }
        }
        return tierGroup;
    }

    //입력된 티어의 LP point 값 반환
    public int FindDeathTempleLpPointForTier(Tier findTier)
    {
        // First entry whose tier matches wins. 0 is returned when none does, without loading the
        // table.
        foreach(var pair in m_DeathTempleRankPointDataMap)
        {
            if(findTier == pair.Value.m_Tier)
            {
                return pair.Value.m_MmrPoint;
            }
        }

        return 0;
    }
    #endregion

    #region Invade Data

    //LP 포인트로 등급 데이터를 구한다.
    public static Tier FindInvadeTierByLP(uint ConsumePoint)
    {
        if (sm_Instance != null)
        {
            // The loaded flag is m_InvadeConsumePointDataLoad, but the scan reads
            // m_InvadeRankPointDataMap.
            if (!sm_Instance.m_InvadeConsumePointDataLoad) sm_Instance.LoadInvadeComsumePointData();
        }

        Tier Tier = Tier.None;

        if (sm_Instance != null)
        {
            // Thresholds here are m_ConsumePoint values. The same highest-threshold-reached rule
            // applies, so the result does not depend on enumeration order.
            int BeforePoint = -1;
            foreach (KeyValuePair<int, NInvadeRankPointData> rankData in sm_Instance.m_InvadeRankPointDataMap)
            {
                //입력받은 LpPoint 가 rankData.Value.m_ConsumePoint 커트라인보다 크면서 BeforePoint 클 경우를 찾아나간다.
                if (ConsumePoint >= rankData.Value.m_ConsumePoint && BeforePoint < rankData.Value.m_ConsumePoint)
                {
                    BeforePoint = rankData.Value.m_ConsumePoint;
                    Tier = rankData.Value.m_Tier;
                }
            }
        }

        return Tier;
    }

    //LP 포인트로 등급 그룹을 구한다.
    public static TierGroup FindInvadeTierGroupByLP(uint ConsumePoint)
    {
        if (sm_Instance != null)
        {
            if (!sm_Instance.m_InvadeConsumePointDataLoad) sm_Instance.LoadInvadeComsumePointData();
        }

        // Brons is the fallback group when sm_Instance is null or no consume threshold is reached.
        TierGroup tierGroup = TierGroup.Brons;

        if (sm_Instance != null)
        {
            int BeforePoint = -1;
            foreach (KeyValuePair<int, NInvadeRankPointData> rankData in sm_Instance.m_InvadeRankPointDataMap)
            {
                //입력받은 ConsumePoint 가 rankData.Value.m_ConsumePoint 커트라인보다 크면서 BeforePoint 클 경우를 찾아나간다.
                if (ConsumePoint >= rankData.Value.m_ConsumePoint && BeforePoint < rankData.Value.m_ConsumePoint)
                {
                    BeforePoint = rankData.Value.m_ConsumePoint;
                    tierGroup = rankData.Value.m_TierGroup;
                }
            }
        }

        return tierGroup;
    }
    #endregion Invade Data


    //유저 레벨에 맞는 Exp 값를 구한다.
    public static int GetUserLevelExp(int level)
    {
        // Level 1 or lower needs 0 exp. Higher levels use (level - 1) raised to a power.
        if (level <= 1) return 0;
        int baseExp = level - 1;

        if (NConstantsCS.ExpDefine.USER_EXP_INCREASE_LEVEL < level)
        {
            // Past USER_EXP_INCREASE_LEVEL, the exponent grows from 2.3 by one per 360 levels
            // beyond it; for example, 180 levels past it gives 2.8. The 360.0 literal keeps the
            // division in double, and Convert.ToInt32 throws OverflowException if the truncated
            // product exceeds the int range.
            return Convert.ToInt32(System.Math.Truncate(NConstantsCS.ExpDefine.USER_EXP_FACTOR * System.Math.Pow(baseExp, 2.3 + (((level - NConstantsCS.ExpDefine.USER_EXP_INCREASE_LEVEL) / 360.0)))));
        }

        return Convert.ToInt32(System.Math.Truncate(NConstantsCS.ExpDefine.USER_EXP_FACTOR * System.Math.Pow(baseExp, 2.3)));
    }

    //카드 레벨에 맞는 Exp 값을 구한다.
    
    public static int GetCardLevelExp(int level, int grade)
    {
        grade = 3;    //기획적으로 등급경험치 개념은 폐지. 
        if (level <= 1) return 0;
        int baseExp = level - 1;

        // 초월 전후
        if (level > NConstantsCS.Restriction.MaxCardLevel)
        {
            // Levels beyond MaxCardLevel use the transcendence curve, with its own factor and
            // subtraction.
            return GetTranscendenceCardLevelExp(level, grade);
        }

        // Equals CARD_EXP_FACTOR times (level - 1) squared, times 1 plus the ceiled quotient of 2
        // by CARD_EXP_GRADE_FACTOR, since grade is fixed at 3. The whole value is rounded to the
        // nearest int. For example, level 11 gives 100 times the factor times that grade term.
        return Mathf.RoundToInt(NConstantsCS.ExpDefine.CARD_EXP_FACTOR * (baseExp * baseExp) * (1 + Mathf.CeilToInt((grade - 1) / NConstantsCS.ExpDefine.CARD_EXP_GRADE_FACTOR)));
    }

    public static int GetTranscendenceCardLevelExp(int level, int grade)
    {
        grade = 3; //기획적으로 등급경험치 개념은 폐지. 
        if (level <= 1)
            return 0;

        int baseExp = level - 1;
        // Same shape as the normal card curve, but scaled by CARD_EXP_TRANSCENDENCE_FACTOR.
        // CARD_TRANSCENDENCE_SUBTRAC_EXP is subtracted before rounding, so the subtraction applies
        // to the unrounded product.
        return Mathf.RoundToInt(NConstantsCS.ExpDefine.CARD_EXP_TRANSCENDENCE_FACTOR * (baseExp * baseExp) * (1 + Mathf.CeilToInt((grade - 1) / NConstantsCS.ExpDefine.CARD_EXP_GRADE_FACTOR))
            - NConstantsCS.ExpDefine.CARD_TRANSCENDENCE_SUBTRAC_EXP);
    }
    
    //전투 OnHit을 하나 읽어온다.
    public NOnHitData FindOnHitData(int keyValue)
    {
        // Same lazy-load-then-lookup pattern. A miss after loading returns null.
        if (m_OnHitDataLoad == false) LoadOnHitData();

        NOnHitData tOnHitData;
        if (m_OnHitDataMap.TryGetValue(keyValue, out tOnHitData)) return tOnHitData;

        return null;
    }

    //전투 Projectile을 하나 읽어온다.
    public NProjectileData FindProjectileData(int keyValue)
    {
        if (m_ProjectileDataLoad == false) LoadProjectileData();

        NProjectileData tProjectileData;
        if (m_ProjectileDataMap.TryGetValue(keyValue, out tProjectileData)) return tProjectileData;

        return null;
    }

    //전투 Explosion을 하나 읽어온다.
    public NExplosionData FindExplosionData(int keyValue)
    {
        if (m_ExplosionDataLoad == false) LoadExplosionData();

        NExplosionData tExplosionData;
        if (m_ExplosionDataMap.TryGetValue(keyValue, out tExplosionData)) return tExplosionData;

        return null;
    }

    //BuffTypeData을 하나 읽어온다.
    public NBuffTypeData FindBuffTypeData(int keyValue)
    {
        if (m_BuffTypeDataLoad == false) LoadBuffTypeData();

        NBuffTypeData tBuffTypeData;
        if (m_BuffTypeDataMap.TryGetValue(keyValue, out tBuffTypeData)) return tBuffTypeData;

        return null;
    }

    //ItemCombineData을 하나 읽어온다.
    public NItemCombineData FindItemCombineDataMap(int keyValue)
    {
        if (m_ItemCombineDataLoad == false) LoadItemCombineData();

        NItemCombineData tItemCombineData;
        if (m_ItemCombineDataMap.TryGetValue(keyValue, out tItemCombineData)) return tItemCombineData;

        return null;
    }

    //QuestData 을 받아온다.
    public NQuestData FindQuestDataMap(int keyValue)
    {
        if (m_QuestDataLoad == false) LoadQuestData();

        NQuestData tQuestData;
        if (m_QuestDataMap.TryGetValue(keyValue, out tQuestData)) return tQuestData;

        return null;
    }

    //StoryData 을 받아온다.
    public NStoryData FindStoryDataMap(int keyValue)
    {
        if (m_StoryDataLoad == false) LoadStoryData();

        NStoryData tStoryData;
        if (m_StoryDataMap.TryGetValue(keyValue, out tStoryData)) return tStoryData;

        return null;
    }

    //Page 에 일치하는 퀘스트 데이터 리스트를 리턴한다.
    public List<NQuestData> GetQuestDataList(int questPage)
    {
        if (m_QuestDataLoad == false) LoadQuestData();


        // A new list is built of the quests whose m_QuestPage equals questPage, in enumeration
        // order. It is empty when none match.
        List<NQuestData> questDataList = new List<NQuestData>();

        foreach (KeyValuePair<int, NQuestData> questpair in m_QuestDataMap)
        {
            if (questpair.Value.m_QuestPage == questPage)
            {
                questDataList.Add(questpair.Value);
            }
        }
        return questDataList;
    }

    public List<NItemCombineData> GetItemCombineDataListByMaterial(int materialIndex)
    {
        // The combine table is loaded first if needed. Every recipe that needs materialIndex
        // anywhere in its material tree, directly or through nested combine recipes, is then
        // returned.
        if (m_ItemCombineDataLoad == false) LoadItemCombineData();
        List<NItemCombineData> itemCombindDatas = new List<NItemCombineData>();

        foreach (var keyvalue in m_ItemCombineDataMap)
        {
            NItemCombineData itemCombineData = keyvalue.Value;
            if (IsItemCombineDataByMaterialRecursive(itemCombineData, materialIndex))
                itemCombindDatas.Add(itemCombineData);
        }

        return itemCombindDatas;
    }

    private bool IsItemCombineDataByMaterialRecursive(NItemCombineData itemCombineDataBase, int materialIndex)
    {
        // 조합 아이템 데이터에 재료가 들어있는지 재귀로
        foreach (var materialData in itemCombineDataBase.m_ItemCombineMaterialList)
        {            
            // Depth-first. A direct match on a material's item index returns true at once, before
            // any nested recipe is looked at, and a null item data is passed over.
            if (materialData.m_MaterialItemData != null && materialData.m_MaterialItemData.m_ItemIndex == materialIndex)
            {                
                return true;
            }

            // 해당 재료가 조합이면
            if (materialData.m_MaterialCombineIndex == 0)
                continue;

            // A nonzero combine index names a nested recipe, which is searched the same way. An
            // index with no recipe behind it is skipped instead of failing the search.
            NItemCombineData subCombineData = FindItemCombineDataMap(materialData.m_MaterialCombineIndex);
            if (subCombineData == null)
                continue;

            if (IsItemCombineDataByMaterialRecursive(subCombineData, materialIndex))
                return true;
        }
        return false;
    }

}
