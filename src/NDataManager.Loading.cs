/*
 * Loads the game's data tables at startup. LoadXmlList reads a publisher-specific index XML and
 * fills one path list per table kind. LoadDataCo then adds up the sizes of those lists to get
 * AssetLoader's progress maximum, and calls each table loader in a fixed sequence with a frame
 * yield between calls. Each loader shown here checks a load-once flag, then reads either a single
 * binary-formatted .bytes asset named from its first path, or every listed XML file parsed record
 * by record into a map or list. After a normal finish, a loader adds one progress step per listed
 * path and then clears and nulls its path list, so LoadXmlList has to run before the loaders, and
 * the counting in LoadDataCo has to happen before any loader runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class NDataManager : MonoBehaviour
{
    /// <summary>
    /// Builds the index file name by putting an underscore and the session publisher before the
    /// extension, then loads that name as a TextAsset. For each top-level element whose name
    /// matches a known section, it appends the text of every xmlPath child to that section's path
    /// list. Lists are only appended to and never cleared here, so a section repeated in the index
    /// adds its paths again. Unknown sections and children with any other name are skipped without
    /// a log.
    /// </summary>
    private void LoadXmlList()
    {
        string dir = Path.GetDirectoryName(m_XmlLoadingPath);
        string name = Path.GetFileNameWithoutExtension(m_XmlLoadingPath);
        string ext = Path.GetExtension(m_XmlLoadingPath);
        // For example, a loading path of Data/XmlList.xml and a publisher whose ToString gives P
        // produce Data/XmlList_P.xml: the directory, the base name, an underscore with the
        // publisher, then the original extension. Each publisher therefore needs its own index
        // asset under that name.
        string fname = string.Format("{0}/{1}_{2}{3}", dir, name,
                       NSession.sm_Session.m_publisher, ext);

        TextAsset doc = AssetLoader.LoadAsset<TextAsset>(fname, false, GameLoad.CachingType.Mortality_LoadStep);
        // A missing or empty index only logs and returns, and every path list stays as it was.
        // LoadDataCo still continues after this: it computes Max from those lists and calls each
        // loader, and the XML branches of the loaders shown below then iterate nothing.
        if (doc == null || string.IsNullOrEmpty(doc.text))
        {
            Debug.LogError("LoadXmlList::" + fname + " cant loading.");
            return;
        }

        XmlDocument xmlDocument = new XmlDocument();
        // LoadXml throws XmlException on malformed text. Nothing here catches it, so it propagates
        // to the caller; inside LoadDataCo that ends the coroutine before sm_LoadedComplete is
        // set.
        xmlDocument.LoadXml(doc.text);
        XmlNode root = xmlDocument.DocumentElement;
        // Walks only the direct children of the root, and the root element's own name is never
        // checked. Any root works as long as its children carry the section names matched below.
        for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
        {
            // Section names are matched exactly and case-sensitively. Several differ from their
            // field names (for example ItemRecommandData, TroopDevilSet, PostSenderData,
            // TutoData), so renaming a section in the index or a field in code means checking the
            // other side by hand.
            switch (node.Name)
            {
                case "SuccessorDataPaths":
                    {
                        // Inside a section, only elements named xmlPath are taken, and they are
                        // taken in document order. That order becomes the order in which an
                        // XML-mode loader reads the files.
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        // Duplicate paths are kept as they are. The same file
                                        // listed twice is counted twice in Max, and the shown
                                        // XML-mode loaders read it twice.
                                        m_SuccessorDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "CostumeDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_CostumeDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ItemPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ItemDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ItemSetPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ItemSetDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "SkillPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_SkillDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "CardPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_CardDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "CardHotPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_CardHotDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "CardEmotionPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_CardEmotionPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "StagePathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_StageDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "TroopPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_TroopDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // TroopDevilSet comes before TroopEquipSet in this switch, but LoadDataCo loads
                // the equip set first. The order of sections, here or in the index file, has no
                // effect on load order.
                case "TroopDevilSet":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_TroopDevilSetPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "TroopEquipSet":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_TroopEquipSetPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // Paths under BuffPathData are consumed by LoadBuffData below.
                case "BuffPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_BuffDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // LoadDataCo calls LoadShopData at the position where it counts m_ProductDataPaths
                // in its array.
                case "ProductPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ProductDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "CRMProductPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_CRMProductDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "InAppPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_InAppDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ChanceTablePathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ChanceTablePaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ChanceTableDataPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ChanceTableDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "CardFactorPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_CardFactorDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ItemCombinePathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ItemCombineDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "CutScenePathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_CutSceneDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ProjectilePathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ProjectileDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ExplosionPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ExplosionDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "BuffTypePathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_BuffTypeDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ItemRecommandData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ItemRecommandDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "AbilityPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_AbilityDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "AchievementPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_AchievementDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "AchievementDetailPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_AchievementDetailDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "AttendancePathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_AttendanceDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // Paths under StringPathData feed LoadStringData. In binary mode only the first
                // path here names the asset that is read, yet every path listed still counts as
                // one progress step.
                case "StringPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_StringDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // Paths under SlangPathData feed LoadSlangData, which passes the resulting word
                // list to the bad-word manager.
                case "SlangPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_SlangDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "ChapterPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_ChapterDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "WorldPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_WorldDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "OnHitPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_OnHitDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "QuestPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_QuestDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "StoryPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_StoryDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "TrapPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_TrapDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "TowerPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_TowerDataPaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // ItemAmplifyData, DailyDungeonDataPath and EpicDungeonDataPath fill the
                // m_xml-prefixed lists. LoadDataCo counts and loads those lists like every other
                // list.
                case "ItemAmplifyData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_xmlItemAmplifyDataPath.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "DailyDungeonDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_xmlDailyDungeonDataPath.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "EpicDungeonDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_xmlEpicDungeonDataPath.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // From here on, several cases have no braces around the Add. They behave the same
                // as the braced cases above.
                case "TutoData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_TutoDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "RewardDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_RewardDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "RewardPvpDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_RewardPvpDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                // LoadDataCo calls LoadPvpRankPointData at the slot where it counts
                // m_PvpMMRPointDataPaths.
                case "PvpMMRPointDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_PvpMMRPointDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                // The section name PostSenderData maps to the field m_xmlPostSendePaths, spelled
                // as the field is declared.
                case "PostSenderData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_xmlPostSendePaths.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "RaidDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_xmlRaidDataPath.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;

                case "RaidRewardDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_xmlRaidRewardDataPath.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "BookInfoDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_xmlBookInfoPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "SpecialBookInfoDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_xmlSpecialBookInfoPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "CardSpecialRebirthDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_xmlCardSpecialRebirthDataPath.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                // InvadeDefenceToolPaths and InvadeConsumePointDataPaths fill separate lists.
                // LoadDataCo loads the consume-point table (LoadInvadeComsumePointData) well
                // before the defence-tool table.
                case "InvadeDefenceToolPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_xmlInvadeDefenceToolDataPath.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "InvadeConsumePointDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_InvadeConsumePointDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;

                case "AccountSkillPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_xmlAccountSkillDataPath.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // DiceEventPathData sits before the guild sections in this switch, but its table
                // is the last one LoadDataCo loads.
                case "DiceEventPathData":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    {
                                        m_xmlDiceEventDataPath.Add(param.InnerText);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "GuildDungeonPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_GuildDungeonPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "GuildSkillPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_GuildSkillPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "GuildRewardPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_GuildRewardPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "GuildWarRankPointDataPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_GuildWarRankPointDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "GuildWarRewardPath":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_GuildWarRewardPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "RewardDeathTempleDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_RewardDeathTempleDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "CollectDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_CollectDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                case "PriceItemUnEquipDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_PriceItemUnEquipDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
                // The switch has no default case, so an unlisted element name is ignored. A new
                // table section needs a case here, its list in LoadDataCo's pathLists array and a
                // loader call there; otherwise its files are neither counted nor read.
                case "ContentsDataPaths":
                    {
                        for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                        {
                            switch (param.Name)
                            {
                                case "xmlPath":
                                    m_ContentsDataPaths.Add(param.InnerText);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        xmlDocument = null;
    }

    /// <summary>
    /// Boot-time loading, run once by the patch scene: reads the index, then every table in the
    /// order of the path lists, one table per frame, and sets sm_LoadedComplete at the end. The
    /// loading screen shows it as AssetLoader's LoadCoroutines step, one step per listed file.
    /// </summary>
    public IEnumerator LoadDataCo()
    {
        // Must come first, because it fills the path lists that the array below reads and that
        // every loader iterates.
        LoadXmlList();

        // Counted before loading: each loader releases its path list when it is done.
        List<string>[] pathLists =
        {
            m_CostumeDataPaths,
            m_SuccessorDataPaths,
            m_ItemDataPaths,
            m_ItemSetDataPaths,
            m_CardDataPaths,
            m_CardHotDataPaths,
            m_CardEmotionPaths,
            m_SkillDataPaths,
            m_TroopDataPaths,
            m_TroopEquipSetPaths,
            m_TroopDevilSetPaths,
            m_StageDataPaths,
            m_BuffDataPaths,
            m_ProductDataPaths,
            m_CRMProductDataPaths,
            m_InAppDataPaths,
            m_ChanceTablePaths,
            m_ChanceTableDataPaths,
            m_CardFactorDataPaths,
            m_ItemCombineDataPaths,
            m_CutSceneDataPaths,
            m_ProjectileDataPaths,
            m_ExplosionDataPaths,
            m_BuffTypeDataPaths,
            m_ItemRecommandDataPaths,
            m_AbilityDataPaths,
            m_AchievementDataPaths,
            m_AchievementDetailDataPaths,
            m_AttendanceDataPaths,
            m_StringDataPaths,
            m_SlangDataPaths,
            m_ChapterDataPaths,
            m_WorldDataPaths,
            m_OnHitDataPaths,
            m_QuestDataPaths,
            m_StoryDataPaths,
            m_TrapDataPaths,
            m_TowerDataPaths,
            m_TutoDataPaths,
            m_RewardDataPaths,
            m_RewardPvpDataPaths,
            m_PvpMMRPointDataPaths,
            m_xmlPostSendePaths,
            m_GuildDungeonPaths,
            m_GuildSkillPaths,
            m_GuildRewardPaths,
            m_GuildWarRewardPaths,
            m_GuildWarRankPointDataPaths,
            m_RewardDeathTempleDataPaths,
            m_CollectDataPaths,
            m_InvadeConsumePointDataPaths,
            m_xmlBookInfoPaths,
            m_xmlSpecialBookInfoPaths,
            m_xmlItemAmplifyDataPath,
            m_xmlDailyDungeonDataPath,
            m_xmlEpicDungeonDataPath,
            m_xmlRaidDataPath,
            m_xmlRaidRewardDataPath,
            m_xmlCardSpecialRebirthDataPath,
            m_xmlInvadeDefenceToolDataPath,
            m_xmlAccountSkillDataPath,
            m_PriceItemUnEquipDataPaths,
            m_ContentsDataPaths,
            m_xmlDiceEventDataPath
        };
        // Max is the plain sum of listed files across all 64 lists. For example, 2 item paths, 3
        // string paths and 1 path in each of the other 62 lists give 2 + 3 + 62 = 67.
        int max = 0;
        foreach (List<string> paths in pathLists)
            max += paths.Count;

        // Current restarts at 0 for this step, and each listed path later adds one through
        // AddLoadingProgress, so with the example above the display counts up from 0 toward 67. If
        // every list is empty, Max is 0.
        AssetLoader.CurrentStep = GameLoad.LoadAndDownloadStep.LoadCoroutines;
        AssetLoader.Current = 0;
        AssetLoader.Max = max;
        // Yields once before any table is read, so the new step and total are set a frame before
        // the first loader starts.
        yield return null;

        // Loaders run strictly in this order, one per frame. A loader that needs another table
        // while it loads has to come after that table's loader in this sequence.
        LoadCostumeData();
        yield return null;
        LoadSuccessorData();
        yield return null;
        LoadItemData();
        yield return null;
        LoadItemSetData();
        yield return null;
        LoadCardData();
        yield return null;
        LoadCardHotData();
        yield return null;
        LoadCardEmotionData();
        yield return null;
        LoadSkillData();
        yield return null;
        LoadTroopData();
        yield return null;
        LoadTroopEquipSet();
        yield return null;
        LoadTroopDevilSet();
        yield return null;
        LoadStageData();
        yield return null;
        // The buff table is loaded here, ahead of the buff-type table further down.
        LoadBuffData();
        yield return null;
        LoadShopData();
        yield return null;
        LoadCRMProductData();
        yield return null;
        LoadInAppData();
        yield return null;
        LoadChanceTable();
        yield return null;
        LoadChanceTableData();
        yield return null;
        LoadCardFactorData();
        yield return null;
        LoadItemCombineData();
        yield return null;
        LoadCutSceneData();
        yield return null;
        LoadProjectileData();
        yield return null;
        LoadExplosionData();
        yield return null;
        LoadBuffTypeData();
        yield return null;
        LoadItemRecommandData();
        yield return null;
        LoadAbilityData();
        yield return null;
        LoadAchievementData();
        yield return null;
        LoadAchievementDetailData();
        yield return null;
        LoadAttendanceData();
        yield return null;
        // If the string loader's load-once flag is already set, this call returns at once and adds
        // no progress steps for its paths.
        LoadStringData();
        yield return null;
        // The slang words reach the bad-word manager only if its instance exists by this frame.
        LoadSlangData();
        yield return null;
        LoadChapterData();
        yield return null;
        LoadWorldData();
        yield return null;
        LoadOnHitData();
        yield return null;
        LoadQuestData();
        yield return null;
        LoadStoryData();
        yield return null;
        LoadTrapData();
        yield return null;
        LoadTowerData();
        yield return null;
        LoadTutoData();
        yield return null;
        LoadRewardData();
        yield return null;
        LoadRewardPvpData();
        yield return null;
        LoadPvpRankPointData();
        yield return null;
        LoadPostSenderData();
        yield return null;
        LoadGuildDungeonData();
        yield return null;
        LoadGuildSkillData();
        yield return null;
        LoadGuildRewardData();
        yield return null;
        LoadGuildWarRewardData();
        yield return null;
        LoadGuildWarRankPointData();
        yield return null;
        LoadRewardDeathTempleData();
        yield return null;
        LoadCollectData();
        yield return null;
        LoadInvadeComsumePointData();
        yield return null;
        LoadBookInfoData();
        yield return null;
        LoadSpecialBookInfoData();
        yield return null;
        LoadItemAmplifyData();
        yield return null;
        LoadDailyDungeonData();
        yield return null;
        LoadEpicDungeonData();
        yield return null;
        LoadRaidData();
        yield return null;
        LoadRaidRewardData();
        yield return null;
        LoadCardSpecialRebirthData();
        yield return null;
        LoadInvadeDefenceToolData();
        yield return null;
        LoadAccountSkillData();
        yield return null;
        LoadPriceItemUnEquipData();
        yield return null;
        LoadContentsData();
        yield return null;
        // DiceEvent is the last table. After its yield, the coroutine moves on to set the
        // completion flag.
        LoadDiceEventData();
        yield return null;

        // Set only after every loader has returned. An exception in any loader ends the coroutine
        // first, so the flag stays unset.
        sm_LoadedComplete = true;
    }

    // One loading step per data file read.
    private void AddLoadingProgress()
    {
        // Current is not clamped to Max. Each call raises it by one, and the callers make the call
        // before they try to read a file.
        ++AssetLoader.Current;
    }

    /// <summary>
    /// Fills m_StringDataMap, which maps an integer id to its text, from either one
    /// binary-serialized dictionary or the listed XML files. After a full load it clears and nulls
    /// m_StringDataPaths. In both modes each listed path adds one progress step, although in XML
    /// mode a missing file stops the count early.
    /// </summary>
    private void LoadStringData()
    {
        // The flag is set before any work is done, so a failed or partial load is not retried by a
        // later call.
        if(m_StringDataLoad)
        {
            return;
        }
        m_StringDataLoad = true;

        // m_ReadFromBin picks the source format. The other two loaders shown branch on the same
        // field.
        if(m_ReadFromBin)
        {
            // Progress is added for every listed path even though binary mode reads only one
            // asset, which keeps Current in step with the Max summed in LoadDataCo. For example,
            // three string paths add three steps here.
            for(int i = 0; i<m_StringDataPaths.Count; i++)
            {
                AddLoadingProgress();
            }

            // Only the first listed path is used to name the .bytes asset, so in binary mode the
            // whole map comes from that one file.
            string path = NUtil.ReplaceExt(m_StringDataPaths[0], ".xml" ,".bytes");
            TextAsset doc = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            // The StreamReader serves only as a holder: deserialization reads its BaseStream,
            // which is the MemoryStream over the asset bytes. Closing the reader also closes that
            // stream.
            StreamReader stream = new StreamReader( new MemoryStream(doc.bytes) );

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // The result replaces m_StringDataMap outright rather than merging into it. The cast
            // throws InvalidCastException if the serialized object is not a Dictionary<int,
            // string>.
            m_StringDataMap = (Dictionary<int, string>)binaryFormatter.Deserialize(stream.BaseStream);
            
            stream.Close();

            // Clearing and then nulling marks the paths as used. Any later code that counts or
            // indexes m_StringDataPaths finds it null.
            m_StringDataPaths.Clear();
            m_StringDataPaths = null;
        }
        else
        {
            // XML mode reads the files in index order and merges all of them into the existing
            // map.
            foreach (string stringDataPath in m_StringDataPaths)
            {
                // Counted before the asset is loaded, so a missing file still advances the
                // progress by one.
                AddLoadingProgress();
                TextAsset doc = AssetLoader.LoadAsset<TextAsset>(stringDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
                // A missing or empty file logs and returns at once. Later files in the list are
                // skipped and add no progress, and the path list is left in place instead of being
                // nulled.
                if (doc == null || string.IsNullOrEmpty(doc.text))
                {
                    Debug.LogError("LoadStringData::xml" + stringDataPath + " not exist.");
                    return;
                }
                TempStringData stringData = new TempStringData();
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(doc.text);
                XmlNode root = xmlDocument.DocumentElement;
                // Each child of the root is one record. Its id and string children are read by
                // element name in any order, and if a name repeats within a record, the last one
                // wins.
                for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
                {
                    stringData = new TempStringData();
                    for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                    {
                        switch (param.Name)
                        {
                            case "id":
                                {
                                    // XmlConvert parses with culture-independent rules and throws
                                    // FormatException for text that is not an integer. Nothing
                                    // here catches it, so the exception ends this load.
                                    stringData.m_Index = System.Xml.XmlConvert.ToInt32(param.InnerText);
                                }
                                break;
                            case "string":
                                {
                                    stringData.m_StringData = param.InnerText;
                                }
                                break;
                        }
                    }
                    // Records with no string element, or with empty text, are dropped before the
                    // duplicate check, so they never claim an id.
                    if (string.IsNullOrEmpty(stringData.m_StringData))
                        continue;
                    string dupCheck;
                    // For a duplicate id, the first text read is kept. For example, with id 5 set
                    // to Alpha in one file and to Beta later, the map holds Alpha and the log
                    // shows LoadStringData: 5 duplicated.
                    if (!m_StringDataMap.TryGetValue(stringData.m_Index, out dupCheck))
                        m_StringDataMap.Add(stringData.m_Index, stringData.m_StringData);
                    else
                        Debug.LogError("LoadStringData: " + stringData.m_Index.ToString() + " duplicated.");
                }
            }
            // Reached only when every file loaded. The early return above skips this release.
            m_StringDataPaths.Clear();
            m_StringDataPaths = null;
        }
    }

    /// <summary>
    /// Builds the slang word list from binary or XML data. When a bad-word manager instance is
    /// present, it hands the finished list to InitBadWordList. The method is public, but the
    /// load-once flag means only its first call does any work.
    /// </summary>
    public void LoadSlangData()
    {
        if (m_SlangDataLoad == true)
        {
            return;
        }
        m_SlangDataLoad = true;

        if (m_ReadFromBin)
        {
            // As with strings, every listed path adds one step, even though binary mode reads a
            // single asset.
            for (int i = 0; i < m_SlangDataPaths.Count; i++)
            {
                AddLoadingProgress();
            }

            // Only the first listed path names the .bytes file, which carries the whole list.
            string path = NUtil.ReplaceExt(m_SlangDataPaths[0], ".xml", ".bytes");
            TextAsset doc = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            StreamReader stream = new StreamReader(new MemoryStream(doc.bytes));

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // Binary mode assigns a new list and discards any entries m_SlangDataList already had.
            // The XML branch instead appends to the existing list. The cast requires the
            // serialized object to be a List<string>.
            m_SlangDataList = (List<string>)binaryFormatter.Deserialize(stream.BaseStream);

            stream.Close();

            // The path list is released here, before the manager is initialized.
            m_SlangDataPaths.Clear();
            m_SlangDataPaths = null;

            // When this instance check fails, the list is kept only in m_SlangDataList, and this
            // call does not initialize the manager.
            if (NBadWordManager.sm_Instance)
            {
                NBadWordManager.sm_Instance.InitBadWordList(m_SlangDataList);
            }
        }
        else
        {
            // XML mode appends every word from every listed file, in index order.
            foreach (string stringDataPath in m_SlangDataPaths)
            {
                // Counted before loading, so a missing file still counts as one step.
                AddLoadingProgress();
                TextAsset doc = AssetLoader.LoadAsset<TextAsset>(stringDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
                // A missing file returns before the manager call below. In that case
                // InitBadWordList is not called at all, even for the words already read from
                // earlier files.
                if (doc == null || string.IsNullOrEmpty(doc.text))
                {
                    Debug.LogError("LoadSlangData::xml" + stringDataPath + " not exist.");
                    return;
                }
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(doc.text);
                XmlNode root = xmlDocument.DocumentElement;
                for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
                {
                    // Each record contributes at most one word: the text of its last string child.
                    // Records with no string child, or with empty text, add nothing.
                    string slangString = string.Empty;
                    for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                    {
                        switch (param.Name)
                        {
                            case "string":
                                {
                                    slangString = param.InnerText;
                                }
                                break;
                        }
                    }
                    if (string.IsNullOrEmpty(slangString))
                        continue;
                    // There is no duplicate check here, so the same word in two records appears
                    // twice in the list passed to the manager.
                    m_SlangDataList.Add(slangString);
                }
            }
            m_SlangDataPaths.Clear();
            m_SlangDataPaths = null;

            // Called once after all files, with the full merged list rather than one file's words
            // at a time.
            if (NBadWordManager.sm_Instance)
            {
                NBadWordManager.sm_Instance.InitBadWordList(m_SlangDataList);
            }
        }
    }

    /// <summary>
    /// Fills m_BuffDataMap, keyed by each buff's id, from one binary-serialized dictionary or from
    /// every listed XML file. It follows the same load-once, progress and path-release rules as
    /// LoadStringData.
    /// </summary>
    private void LoadBuffData()
    {
        if (m_BuffDataLoad == true)
        {
            return;
        }
        m_BuffDataLoad = true;

        if (m_ReadFromBin)
        {
            // One progress step per listed path, matching the count in LoadDataCo.
            for (int i = 0; i < m_BuffDataPaths.Count; i++)
            {
                AddLoadingProgress();
            }

            // The binary asset is named from the first listed path only.
            string path = NUtil.ReplaceExt(m_BuffDataPaths[0], ".xml", ".bytes");
            TextAsset doc = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            StreamReader stream = new StreamReader(new MemoryStream(doc.bytes));

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // Binary mode replaces the map with the deserialized Dictionary<int, NBuffData>.
            // BinaryFormatter matches the stored fields by name and type, so renaming or retyping
            // NBuffData fields can stop an existing .bytes file from reading.
            m_BuffDataMap = (Dictionary<int, NBuffData>)binaryFormatter.Deserialize(stream.BaseStream);

            stream.Close();

            // Released only on this success path, like the XML branch below.
            m_BuffDataPaths.Clear();
            m_BuffDataPaths = null;
        }
        else
        {

            foreach (string buffDataPath in m_BuffDataPaths)
            {
                // Counted before loading, so a missing file still advances the progress.
                AddLoadingProgress();
                TextAsset doc = AssetLoader.LoadAsset<TextAsset>(buffDataPath, false, GameLoad.CachingType.Mortality_LoadStep);
                // A missing or empty file logs and returns. Later files are skipped, and the path
                // list stays in place.
                if (doc == null || string.IsNullOrEmpty(doc.text))
                {
                    Debug.LogError("LoadBuffData::xml" + buffDataPath + " not exist.");
                    return;
                }
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(doc.text);
                XmlNode root = xmlDocument.DocumentElement;
                for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
                {
                    // Each record gets a fresh NBuffData. A field whose element is absent keeps
                    // whatever NBuffData sets by default.
                    NBuffData buffData = new NBuffData();
                    for (XmlNode param = node.FirstChild; param != null; param = param.NextSibling)
                    {
                        switch (param.Name)
                        {
                            case "id":
                                {
                                    // The id becomes the map key. A non-integer value throws
                                    // FormatException and ends the load.
                                    buffData.m_BuffIndex = XmlConvert.ToInt32(param.InnerText);
                                }
                                break;
                            case "buffTypeData":
                                {
                                    // buffTypeData is stored only as an integer id. This method
                                    // does not check it against any other table.
                                    buffData.m_BuffTypeDataId = XmlConvert.ToInt32(param.InnerText);
                                }
                                break;
                            case "buffValue":
                                {
                                    // XmlConvert.ToSingle uses culture-independent rules, so 12.5
                                    // in the XML reads as 12.5f on every device locale. A comma
                                    // decimal such as 12,5 throws FormatException.
                                    buffData.m_BuffValue = XmlConvert.ToSingle(param.InnerText);
                                }
                                break;
                            case "buffPer":
                                {
                                    // The buffPer element fills m_BuffPersent, spelled as the
                                    // field is declared.
                                    buffData.m_BuffPersent = XmlConvert.ToSingle(param.InnerText);
                                }
                                break;
                            case "buffTime":
                                {
                                    // buffTime, buffActTime and buffCondition are all read as
                                    // floats in the same way, so a whole number such as 3 reads as
                                    // 3f.
                                    buffData.m_BuffTime = XmlConvert.ToSingle(param.InnerText);
                                }
                                break;
                            case "buffActTime":
                                {
                                    buffData.m_BuffActTime = XmlConvert.ToSingle(param.InnerText);
                                }
                                break;
                            case "buffCondition":
                                {
                                    buffData.m_BuffCondition = XmlConvert.ToSingle(param.InnerText);
                                }
                                break;
                        }
                    }
                    NBuffData dupCheck = null;
                    // The first record for an id wins, and a later record with the same id is
                    // logged and dropped. For example, of two records with id 1001, only the first
                    // one's values reach the map.
                    if (!m_BuffDataMap.TryGetValue(buffData.m_BuffIndex, out dupCheck))
                        m_BuffDataMap.Add(buffData.m_BuffIndex, buffData);
                    else
                        Debug.LogError("LoadBuffData: " + buffData.m_BuffIndex.ToString() + " duplicated.");
                }
            }
            // Reached only when every listed file loaded. After this line m_BuffDataPaths is null.
            m_BuffDataPaths.Clear();
            m_BuffDataPaths = null;
        }
    }
}
