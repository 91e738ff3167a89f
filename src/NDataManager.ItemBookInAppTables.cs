/*
 * Parses item-combine, recommendation, in-app, CRM product, cut-scene, book and achievement XML
 * tables into the lookup maps held by NDataManager. Each loader works the same way. A per-table
 * flag lets it run at most once. Each asset path in its list is loaded as a TextAsset, and each
 * child of the document root is parsed into one record by matching its child element names.
 * Records go into a map keyed by an id, where the first record for a key is kept and later ones
 * are ignored. Some loaders resolve items through FindItemData or FindItemDataByMaterial while
 * parsing, so those lookups see only item data loaded by that time.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public partial class NDataManager : MonoBehaviour
{
    /// <summary>
    /// Builds NCRMProductData records from every file in m_CRMProductDataPaths into
    /// m_CRMProductDataMap, keyed by m_DataId. At every nesting level, element names not listed in
    /// a switch are ignored, and an element that is missing leaves that field at the record's own
    /// default.
    /// </summary>
    private void LoadCRMProductData()
    {
        // The flag is set before any file is read. A second call therefore returns at once, even
        // if this call stopped early on a missing file or threw on a malformed value.
        if (m_CRMProductDataLoad == true)
            return;
        m_CRMProductDataLoad = true;

        // Paths are processed in list order. Because the first record per id wins, an id that
        // appears in two files takes its data from the earlier path.
        foreach (string path in m_CRMProductDataPaths)
        {
            // Progress advances once per path, before the asset is loaded, so a path that turns
            // out to be missing is still counted.
            AddLoadingProgress();
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            // A null asset or empty text ends the whole method, not just this path. Later paths
            // are skipped, records from earlier paths stay in the map, and the path list is left
            // uncleared.
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text) == true)
            {
                Debug.LogError("LoadCRMProductData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            // With no resolver set, XmlDocument does not fetch external resources, such as DTDs or
            // external entities, that the text refers to.
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            // The root element's own name is never checked; only its children are read as records.
            XmlNode level1 = xml.DocumentElement;
            // A repeated id, showgroup or purchase_close element overwrites the earlier value.
            // Scene, condition and product_info elements are handed on each time they occur.
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                // A fresh record is made for every root child. A child with no recognised elements
                // still produces one, which then falls to the empty-details check below.
                NCRMProductData CRMProductData = new NCRMProductData();

                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "id":
                            // XmlConvert.ToInt32 throws a FormatException on text that is not an
                            // integer. Nothing here catches it, so the exception leaves the method
                            // with the flag already set.
                            CRMProductData.m_DataId = XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "showgroup":
                            CRMProductData.m_ShowGroupId = XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "purchase_close":
                            // XmlConvert.ToBoolean accepts only true, false, 1 or 0,
                            // case-sensitively. A value such as True throws instead of parsing.
                            CRMProductData.m_PurchaseClose = XmlConvert.ToBoolean(iter2.InnerText);
                            break;
                        case "scene":
                            {
                                NSceneStage scene = NSceneStage.SceneStage_None;
                                try
                                {
                                    // Enum.Parse matches member names case-sensitively and also
                                    // accepts a numeric string. A number with no matching member
                                    // still parses to that value.
                                    scene = (NSceneStage)Enum.Parse(typeof(NSceneStage), iter2.InnerText);
                                }
                                catch (Exception)
                                {
                                    Debug.LogErrorFormat("NSceneStage parse Error, Can not find {0}", iter2.InnerText);
                                    // This break leaves the switch from inside the catch. An
                                    // unknown scene name is therefore logged and AddScene is
                                    // skipped, while the rest of the record is still read.
                                    break;
                                }

                                // Each scene element calls AddScene once, so a record may list
                                // several scenes.
                                CRMProductData.AddScene(scene);
                            }
                            break;
                        case "condition":
                            {
                                // Each condition element builds its own CRMCondition from its type
                                // and params children, in either order.
                                NCRMProductData.CRMCondition condition = new NCRMProductData.CRMCondition();

                                for (XmlNode iter3 = iter2.FirstChild; iter3 != null; iter3 = iter3.NextSibling)
                                {
                                    switch (iter3.Name)
                                    {
                                        case "type":
                                            {
                                                // Starting at None means a failed parse or a missing
                                                // type element leaves the condition at None, and the
                                                // check after the loop then drops it.
                                                NCRMProductData.CONDITION_TYPE condition_type = NCRMProductData.CONDITION_TYPE.None;
                                                try
                                                {
                                                    condition_type = (NCRMProductData.CONDITION_TYPE)Enum.Parse(typeof(NCRMProductData.CONDITION_TYPE), iter3.InnerText);
                                                }
                                                catch (Exception)
                                                {
                                                    Debug.LogErrorFormat("SHOW_CONDITION_TYPE parse Error, Can not find {0}", iter3.InnerText);
                                                    // As with scenes, this break exits the inner switch.
                                                    // condition.condition keeps None, and the whole
                                                    // condition is discarded below.
                                                    break;
                                                }

                                                condition.condition = condition_type;

                                            }
                                            break;
                                        case "params":
                                            {
                                                string[] conditions = null;
                                                if (string.IsNullOrEmpty(iter3.InnerText) == false)
                                                {
                                                    // Params are kept as raw strings in file order.
                                                    // Empty pieces from doubled or trailing commas are
                                                    // kept too, so "a,,b" adds three entries, the middle
                                                    // one empty.
                                                    conditions = iter3.InnerText.Split(new char[] { ',' });
                                                }

                                                if (conditions != null && conditions.Length > 0)
                                                    condition.condition_param.AddRange(conditions);
                                            }
                                            break;
                                    }
                                }
                                // Only a condition with a parsed type is stored; its params are
                                // discarded along with it otherwise.
                                if (condition.condition != NCRMProductData.CONDITION_TYPE.None)
                                    CRMProductData.m_ShowConditions.Add(condition);

                            }
                            break;
                        case "product_info":
                            {
                                // Each product_info element becomes its own detail, so one record
                                // can carry several products, each with its own path and chance.
                                NCRMProductData.NCRMProductDetail productDetail = new NCRMProductData.NCRMProductDetail();

                                for (XmlNode iter3 = iter2.FirstChild; iter3 != null; iter3 = iter3.NextSibling)
                                {
                                    switch (iter3.Name)
                                    {
                                        case "productId":
                                            productDetail.m_ProductId = XmlConvert.ToInt32(iter3.InnerText);
                                            break;
                                        case "guiPath":
                                            productDetail.m_GuiPath = iter3.InnerText;
                                            break;
                                        case "show_chance":
                                            // XmlConvert.ToSingle is culture-invariant. The
                                            // decimal separator must be a dot whatever the device
                                            // locale, so "0.25" parses and "0,25" throws.
                                            productDetail.m_ShowChance = XmlConvert.ToSingle(iter3.InnerText);
                                            break;
                                    }
                                }
                                // The detail is passed on even when productId, guiPath or
                                // show_chance were absent, with those fields at their defaults.
                                CRMProductData.AddDetailData(productDetail);
                            }
                            break;
                    }
                }
                // A record whose m_Details is still empty after all its elements are read is
                // dropped before the id check, so it never claims its id in the map.
                if (CRMProductData.m_Details.Count <= 0)
                    continue;

                NCRMProductData tempData = null;
                // If an id is already present, whether from the same file or an earlier path, the
                // new record is discarded without a log.
                if (m_CRMProductDataMap.TryGetValue(CRMProductData.m_DataId, out tempData) == false)
                {
                    m_CRMProductDataMap.Add(CRMProductData.m_DataId, CRMProductData);
                }


            }
        }
        // This line is reached only after every path loaded. An early return above leaves the list
        // as it was.
        m_CRMProductDataPaths.Clear();
    }

    /// <summary>
    /// Builds NInAppData entries from m_InAppDataPaths into m_InAppDataMap. The map key is the
    /// productID text, not the numeric id, so two rows may share an id but not a productID.
    /// </summary>
    private void LoadInAppData()
    {
        // Set before reading, as in the other loaders, so a failed or partial run is never
        // repeated.
        if (m_InAppDataLoad == true)
            return;
        m_InAppDataLoad = true;

        foreach (string path in m_InAppDataPaths)
        {
            AddLoadingProgress();
            // Same load and missing-file handling as the CRM loader: a missing or empty asset
            // stops the remaining paths.
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text) == true)
            {
                Debug.LogError("LoadInAppData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            XmlNode level1 = xml.DocumentElement;
            // Each root child is one product. Its fields are matched by element name, and unknown
            // names are skipped.
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                NInAppData InAppData = new NInAppData();

                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "id":
                            InAppData.m_ProductIndex = (int)XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "productID":
                            InAppData.m_ProductID = iter2.InnerText;
                            break;
                        case "productTitle":
                            InAppData.m_ProductTitle = iter2.InnerText;
                            break;
                        case "productDesc":
                            InAppData.m_ProductDesc = iter2.InnerText;
                            break;
                        case "productPrice":
                            // The price is read as an integer, so decimal text such as "0.99"
                            // throws rather than rounding.
                            InAppData.m_InAppPrice = XmlConvert.ToInt32(iter2.InnerText);
                            break;

                    }
                }

                NInAppData tempData = null;
                // The first row for a productID wins; a later row with the same productID is
                // ignored.
                if (m_InAppDataMap.TryGetValue(InAppData.m_ProductID, out tempData) == false)
                {
                    m_InAppDataMap.Add(InAppData.m_ProductID, InAppData);
                }


            }
        }
        // Cleared only when every path loaded without an early return.
        m_InAppDataPaths.Clear();
    }

    

    /// <summary>
    /// Loads combine recipes from m_ItemCombineDataPaths into m_ItemCombineDataMap. It then makes a
    /// second pass that fills in the material item for entries that point at another recipe instead
    /// of an item. That pass runs after every file is parsed, so a recipe can refer to one defined
    /// later or in another file.
    /// </summary>
    private void LoadItemCombineData()
    {
        if (m_ItemCombineDataLoad == true)
            return;
        m_ItemCombineDataLoad = true;

        // Each path goes through the same missing-asset early return as the other loaders. On that
        // return the linking pass at the end never runs.
        foreach (string path in m_ItemCombineDataPaths)
        {
            AddLoadingProgress();
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text) == true)
            {
                Debug.LogError("LoadItemCombineData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            XmlNode level1 = xml.DocumentElement;
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                // Scalar fields are read first by the switch. The material list is read afterwards
                // with SelectSingleNode, so their order inside the record does not matter.
                NItemCombineData ItemCombineData = new NItemCombineData();

                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "id":
                            ItemCombineData.m_ItemCombineIndex = (int)XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "activity":
                            // activity uses XmlConvert.ToBoolean, so only true, false, 1 or 0 are
                            // valid.
                            ItemCombineData.m_Activity = XmlConvert.ToBoolean(iter2.InnerText);
                            break;
                        case "sortIndex":
                            ItemCombineData.m_SortIndex = XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "itemIndex":
                            {
                                // Only a positive itemIndex is looked up; zero or a negative value
                                // leaves m_ItemData at its default. FindItemData sees only items
                                // already loaded when this runs.
                                int nItemIndex = XmlConvert.ToInt32(iter2.InnerText);
                                if (nItemIndex > 0)
                                {
                                    ItemCombineData.m_ItemData = FindItemData(nItemIndex);
                                }
                            }
                            break;
                        case "price":
                            ItemCombineData.m_Price = (int)XmlConvert.ToInt32(iter2.InnerText);
                            break;
                    }
                }



                // A bare name selects the first direct child element called
                // ItemCombineMaterialList. A second list in the same record is not read.
                XmlNode materialList1 = iter1.SelectSingleNode("ItemCombineMaterialList");
                if (materialList1 != null)
                {
                    // Children not named ItemCombineMaterialData fall through the switch and add
                    // nothing.
                    for (XmlNode iter = materialList1.FirstChild; iter != null; iter = iter.NextSibling)
                    {
                        switch (iter.Name)
                        {
                            case "ItemCombineMaterialData":
                                {
                                    // Each material starts at zero, so an omitted
                                    // MaterialItemIndex, MaterialItemCount or MaterialCombineIndex
                                    // is read as 0.
                                    int mat_item_index = 0, mat_combine_index = 0, count = 0;
                                    for (XmlNode iter3 = iter.FirstChild; iter3 != null; iter3 = iter3.NextSibling)
                                    {
                                        switch (iter3.Name)
                                        {
                                            case "MaterialItemIndex":
                                                mat_item_index = (int)XmlConvert.ToInt32(iter3.InnerText);
                                                break;
                                            case "MaterialItemCount":
                                                count = (int)XmlConvert.ToInt32(iter3.InnerText);
                                                break;
                                            case "MaterialCombineIndex":
                                                mat_combine_index = (int)XmlConvert.ToInt32(iter3.InnerText);
                                                break;
                                        }
                                    }

                                    // An existing entry matches when this material's positive
                                    // MaterialCombineIndex equals the stored one, or when the
                                    // stored item data's m_ItemIndex equals this
                                    // MaterialItemIndex. Matches are merged by adding counts. For
                                    // example, two materials with MaterialCombineIndex 7 and
                                    // counts 1 and 2 end as one entry with count 3.
                                    NItemCombineData.NItemCombineMaterialData itemCombineMaterialData = ItemCombineData.m_ItemCombineMaterialList.Find(s => (mat_combine_index > 0 && mat_combine_index == s.m_MaterialCombineIndex) || (s.m_MaterialItemData != null && s.m_MaterialItemData.m_ItemIndex == mat_item_index));
                                    if (itemCombineMaterialData != null)
                                    {
                                        itemCombineMaterialData.m_MaterialItemCount += count;
                                    }
                                    else
                                    {
                                        // A new entry resolves its item through
                                        // FindItemDataByMaterial, and only for a positive item
                                        // index. If that lookup returns null, a later material
                                        // with the same item index cannot match this entry by
                                        // item. It then adds a separate entry, unless the combine
                                        // indexes match.
                                        NItemCombineData.NItemCombineMaterialData NewitemCombineMaterialData = new NItemCombineData.NItemCombineMaterialData();
                                        if (mat_item_index > 0)
                                        {
                                            NewitemCombineMaterialData.m_MaterialItemData = FindItemDataByMaterial(mat_item_index);
                                        }

                                        // The count and combine index are stored as read. A
                                        // combine-only material keeps null item data until the
                                        // linking pass below.
                                        NewitemCombineMaterialData.m_MaterialItemCount = count;
                                        NewitemCombineMaterialData.m_MaterialCombineIndex = mat_combine_index;
                                        // The back-reference lets code holding only a material
                                        // entry reach the recipe that owns it.
                                        NewitemCombineMaterialData.m_OwnerData = ItemCombineData;
                                        ItemCombineData.m_ItemCombineMaterialList.Add(NewitemCombineMaterialData);
                                    }
                                }
                                break;
                        }

                        

                    }
                }

                NItemCombineData tempData = null;
                // The first recipe per m_ItemCombineIndex is kept. A later duplicate is dropped
                // together with its materials.
                if (m_ItemCombineDataMap.TryGetValue(ItemCombineData.m_ItemCombineIndex, out tempData) == false)
                {
                    m_ItemCombineDataMap.Add(ItemCombineData.m_ItemCombineIndex, ItemCombineData);

                }


            }
        }
        // Cleared before linking. The second pass reads only the map, not the paths.
        m_ItemCombineDataPaths.Clear();

        // For every stored recipe, a material with a positive MaterialCombineIndex and no item yet
        // takes the m_ItemData of the recipe returned by FindItemCombineDataMap for that index.
        // For example, a material with MaterialCombineIndex 12 gets recipe 12's result item. If
        // the lookup returns null, the material keeps null item data.
        foreach (var combineData in m_ItemCombineDataMap)
        {
            var itemCombineData = combineData.Value;
            if (itemCombineData == null)
                continue;

            foreach (var materialData in itemCombineData.m_ItemCombineMaterialList)
            {
                if (materialData == null)
                    continue;

                // A material whose item was already found by item index keeps it, even when it
                // also names a combine index.
                if (materialData.m_MaterialCombineIndex > 0 && materialData.m_MaterialItemData == null)
                {
                    var combineNode = FindItemCombineDataMap(materialData.m_MaterialCombineIndex);
                    if (combineNode != null)
                    {
                        // Only one level is linked. If recipe 12's own m_ItemData is null, the
                        // material stays null as well.
                        materialData.m_MaterialItemData = combineNode.m_ItemData;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads recommendation lists from m_ItemRecommandDataPaths into m_ItemRecommandDataMap, keyed
    /// by m_ItemRecommandIndex. Each record collects item data in document order.
    /// </summary>
    private void LoadItemRecommandData()
    {

        // The run-once flag is set before the loop, so a missing file or a parse exception leaves
        // the table partly filled for the rest of the session.
        if (m_ItemRecommandDataLoad == true)
            return;
        m_ItemRecommandDataLoad = true;

        foreach (string path in m_ItemRecommandDataPaths)
        {
            AddLoadingProgress();
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text) == true)
            {
                Debug.LogError("LoadItemRecommandData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            XmlNode level1 = xml.DocumentElement;
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                // One record per root child. Its item list grows across every itemIndex and itemId
                // element it contains.
                NItemRecommandData ItemCombineData = new NItemRecommandData();

                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "id":
                            ItemCombineData.m_ItemRecommandIndex = (int)XmlConvert.ToInt32(iter2.InnerText);
                            break;

                        case "itemIndex":
                            {

                                // Under itemIndex, each itemId element is walked child by child,
                                // and each child's text is parsed as an item index. For
                                // <itemId>12</itemId> the single child is the text node "12",
                                // which gives one lookup of item 12. Several itemId elements, or
                                // several children in one, append in that order.
                                for (XmlNode iter3 = iter2.FirstChild; iter3 != null; iter3 = iter3.NextSibling)
                                {
                                    switch (iter3.Name)
                                    {
                                        case "itemId":
                                            for (XmlNode iter4 = iter3.FirstChild; iter4 != null; iter4 = iter4.NextSibling)
                                            {                                                

                                                // Every child's text must be an integer. An empty
                                                // <itemId/> has no child nodes and contributes
                                                // nothing.
                                                int nItemIndex = XmlConvert.ToInt32(iter4.InnerText);
                                                // Non-positive indexes are skipped. For a positive
                                                // one, the FindItemData result is appended, so the
                                                // list order follows the file.
                                                if (nItemIndex > 0)
                                                {
                                                    NItemData tempData = FindItemData(nItemIndex);
                                                    if (ItemCombineData != null)
                                                        ItemCombineData.m_ItemData.Add(tempData);
                                                }
                                            }

                                            break;
                                    }
                                }
                            }
                            break;
                    }
                }


                NItemRecommandData tempData1 = null;
                // The first record per index wins. A later duplicate, with all its items, is
                // discarded.
                if (m_ItemRecommandDataMap.TryGetValue(ItemCombineData.m_ItemRecommandIndex, out tempData1) == false)
                {
                    m_ItemRecommandDataMap.Add(ItemCombineData.m_ItemRecommandIndex, ItemCombineData);
                }


            }
        }
        m_ItemRecommandDataPaths.Clear();
    }

    /// <summary>
    /// Loads cut-scene definitions into m_CutSceneDataMap, keyed by m_Index. Each scene holds an
    /// ordered list of steps, and each step holds ordered text and sync entries.
    /// </summary>
    private void LoadCutSceneData()
    {
        if (m_CutSceneDataLoad)
            return;
        m_CutSceneDataLoad = true;

        foreach (string path in m_CutSceneDataPaths)
        {
            AddLoadingProgress();
            // As in the other loaders, a missing or empty asset stops this and all later paths,
            // and the path list is not cleared.
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
            {
                Debug.LogError("LoadCutSceneData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            XmlNode level1 = xml.DocumentElement;
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                // A fresh scene per root child. Its scalar fields come from the switch, and its
                // steps come from the first cutStepList child.
                NCutSceneData cutdata = new NCutSceneData();

                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "id":
                            cutdata.m_Index = XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "subject":
                            cutdata.m_Subject = iter2.InnerText;
                            break;
                        case "baseSyncPath":
                            // An empty baseSyncPath is stored as string.Empty, so the field holds
                            // text whenever the element is present.
                            cutdata.m_BaseSyncPath = string.IsNullOrEmpty(iter2.InnerText) ? string.Empty : iter2.InnerText;
                            break;
                        case "recoverBgm":
                            cutdata.m_RecoverBgm = XmlConvert.ToBoolean(iter2.InnerText);
                            break;
                        case "scenePathId":
                            // An empty scenePathId means 0 rather than a parse error. By contrast,
                            // id, gotoStepId and cutGuiPath throw on empty text.
                            cutdata.m_ScenePathId = string.IsNullOrEmpty(iter2.InnerText) ? 0 : XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "cardGroupList":
                            // The comma list is parsed into a new int array with one slot per
                            // piece, and each piece must be an integer, so "1,2,3" gives {1,2,3}.
                            // Empty text leaves m_CardGroupList unset, and a repeated element
                            // replaces the earlier array.
                            if (string.IsNullOrEmpty(iter2.InnerText) == false)
                            {
                                string[] cardGroupList = iter2.InnerText.Split(new char[] { ',' });
                                if (cardGroupList.Length > 0)
                                {
                                    cutdata.m_CardGroupList = new int[cardGroupList.Length];
                                    for (int i = 0; i < cardGroupList.Length; i++)
                                        cutdata.m_CardGroupList[i] = XmlConvert.ToInt32(cardGroupList[i]);
                                }

                            }
                            break;
                        case "hideDeck":
                            cutdata.m_HideDeck = XmlConvert.ToBoolean(iter2.InnerText);
                            break;
                        case "goGame":
                            cutdata.m_GoGame = XmlConvert.ToBoolean(iter2.InnerText);
                            break;
                    }
                }

                // Only the first direct child named cutStepList is read. Step order in the file
                // becomes the order of m_CutStepList.
                XmlNode stepList = iter1.SelectSingleNode("cutStepList");
                if (stepList != null)
                {
                    for (XmlNode iter = stepList.FirstChild; iter != null; iter = iter.NextSibling)
                    {
                        switch (iter.Name)
                        {
                            case "cutStep":
                                // One step object per cutStep. It is added to the scene only after
                                // all its children are read.
                                NCutSceneData.NCutStep cutStep = new NCutSceneData.NCutStep();
                                {
                                    for (XmlNode iter3 = iter.FirstChild; iter3 != null; iter3 = iter3.NextSibling)
                                    {
                                        switch (iter3.Name)
                                        {
                                            case "duration":
                                                // Step duration goes through NEncoder.StrToSingle,
                                                // while text and sync times below use the
                                                // culture-invariant XmlConvert.ToSingle.
                                                cutStep.m_Duration = NEncoder.StrToSingle(iter3.InnerText);
                                                break;
                                            case "textList":
                                                {
                                                    // Every child node of textList adds one NCutText. A
                                                    // child not named cutText, such as an XML comment
                                                    // node, adds one with default values, so the list
                                                    // length equals the child-node count.
                                                    for (XmlNode iter4 = iter3.FirstChild; iter4 != null; iter4 = iter4.NextSibling)
                                                    {
                                                        NCutSceneData.NCutText cutText = new NCutSceneData.NCutText();
                                                        if (iter4.Name == "cutText")
                                                        {
                                                            for (XmlNode iter5 = iter4.FirstChild; iter5 != null; iter5 = iter5.NextSibling)
                                                            {
                                                                switch (iter5.Name)
                                                                {
                                                                    case "text":
                                                                        cutText.m_Text = iter5.InnerText;
                                                                        break;
                                                                    case "duration":
                                                                        // duration and startTime must be dot-decimal
                                                                        // numbers; an empty element throws.
                                                                        cutText.m_Duration = XmlConvert.ToSingle(iter5.InnerText);
                                                                        break;
                                                                    case "startTime":
                                                                        cutText.m_StartTime = XmlConvert.ToSingle(iter5.InnerText);
                                                                        break;
                                                                    case "cutGuiStep":
                                                                        cutText.m_CutGuiStep = XmlConvert.ToInt32(iter5.InnerText);
                                                                        break;
                                                                    case "voicePathId":
                                                                        cutText.m_VoicePath = XmlConvert.ToInt32(iter5.InnerText);
                                                                        break;
                                                                    case "cardNameNs":
                                                                        cutText.m_CardNameNs = iter5.InnerText;
                                                                        break;
                                                                }
                                                            }
                                                        }
                                                        cutStep.m_CutTextList.Add(cutText);
                                                    }
                                                }
                                                break;
                                            case "bgmPathId":
                                                // An empty bgmPathId leaves the step's field at its
                                                // default instead of throwing.
                                                if (!string.IsNullOrEmpty(iter3.InnerText))
                                                {
                                                    cutStep.m_BgmPathId = XmlConvert.ToInt32(iter3.InnerText);
                                                }
                                                break;
                                            case "ambiencePathId":
                                                // An empty ambiencePathId is treated the same way as
                                                // bgmPathId.
                                                if (!string.IsNullOrEmpty(iter3.InnerText))
                                                {
                                                    cutStep.m_AmbiencePathId = XmlConvert.ToInt32(iter3.InnerText);
                                                }
                                                break;
                                            case "gotoStepId":
                                                cutStep.m_GotoStepId = XmlConvert.ToInt32(iter3.InnerText);
                                                break;
                                            case "cutGuiPath":
                                                cutStep.m_CutGuiPath = XmlConvert.ToInt32(iter3.InnerText);
                                                break;
                                            case "waitStep":
                                                // waitStep takes only true, false, 1 or 0.
                                                cutStep.m_WaitStep = XmlConvert.ToBoolean(iter3.InnerText);
                                                break;
                                            case "cutSyncList":
                                                {
                                                    // The same rule as textList applies here. Each child
                                                    // node yields one NCutSync whether or not it is
                                                    // named cutSync, and an empty cardGroup keeps that
                                                    // field's default.
                                                    for (XmlNode iter4 = iter3.FirstChild; iter4 != null; iter4 = iter4.NextSibling)
                                                    {
                                                        NCutSceneData.NCutSync cutSync = new NCutSceneData.NCutSync();
                                                        if (iter4.Name == "cutSync")
                                                        {
                                                            for (XmlNode iter5 = iter4.FirstChild; iter5 != null; iter5 = iter5.NextSibling)
                                                            {
                                                                switch (iter5.Name)
                                                                {
                                                                    case "objName":
                                                                        cutSync.m_ObjName = iter5.InnerText;
                                                                        break;
                                                                    case "cardGroup":
                                                                        if (!string.IsNullOrEmpty(iter5.InnerText))
                                                                        {
                                                                            cutSync.m_CardGroup = XmlConvert.ToInt32(iter5.InnerText);
                                                                        }
                                                                        break;
                                                                    case "syncPath":
                                                                        cutSync.m_SyncPath = iter5.InnerText;
                                                                        break;
                                                                    case "startTime":
                                                                        cutSync.m_StartTime = XmlConvert.ToSingle(iter5.InnerText);
                                                                        break;
                                                                    case "mecanim":
                                                                        cutSync.m_Mecanim = XmlConvert.ToInt32(iter5.InnerText);
                                                                        break;
                                                                    case "mecanimPath":
                                                                        cutSync.m_MecanimPath = XmlConvert.ToInt32(iter5.InnerText);
                                                                        break;
                                                                }
                                                            }
                                                        }
                                                        cutStep.m_CutSyncList.Add(cutSync);
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    // The step is appended even when it had no recognised
                                    // children, so an empty <cutStep/> still adds a default step.
                                    cutdata.m_CutStepList.Add(cutStep);
                                }
                                break;
                        }
                    }
                }


                NCutSceneData TempData = null;
                // The first scene per m_Index is kept, steps included; a later scene with the same
                // index is ignored.
                if (m_CutSceneDataMap.TryGetValue(cutdata.m_Index, out TempData) == false)
                {
                    m_CutSceneDataMap.Add(cutdata.m_Index, cutdata);
                }
            }
        }
        m_CutSceneDataPaths.Clear();
    }

    

    /// <summary>
    /// Loads book groupings into m_BookInfoDataMap, keyed by m_Index. The king, executor, epic and
    /// normal elements each hold a comma list of book numbers.
    /// </summary>
    private void LoadBookInfoData()
    {
        // Runs at most once; the flag is raised before the first path is opened.
        if (m_BookInfoDataLoad == true)
            return;
        m_BookInfoDataLoad = true;


        foreach (string path in m_xmlBookInfoPaths)
        {
            AddLoadingProgress();
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text) == true)
            {
                Debug.LogError("LoadBookInfoData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            XmlNode level1 = xml.DocumentElement;
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                // A new record per root child. Its four lists start from whatever the
                // NBookInfoData constructor sets and only grow here.
                NBookInfoData bookInfo = new NBookInfoData();

                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "id":
                            bookInfo.m_Index = XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        // Empty pieces are skipped, each remaining piece must be an integer, and a
                        // number already in the list is not added again, so first-seen order is
                        // kept. For example, "3,,5,3" yields 3 then 5. A repeated king element
                        // appends to the same list under the same rules.
                        case "king":
                            string[] kings = null;
                            if (string.IsNullOrEmpty(iter2.InnerText) == false)
                            {
                                kings = iter2.InnerText.Split(new char[] { ',' });
                            }
                            if (kings != null)
                            {
                                foreach (string kingBookNo in kings)
                                {
                                    if (string.IsNullOrEmpty(kingBookNo) == true)
                                        continue;
                                    int king = XmlConvert.ToInt32(kingBookNo);
                                    if (bookInfo.m_King.Contains(king) == false)
                                    {
                                        bookInfo.m_King.Add(king);
                                    }
                                }
                            }
                            break;
                        // Same parsing rules as king, into m_Executor.
                        case "executor":
                            string[] executors = null;
                            if (string.IsNullOrEmpty(iter2.InnerText) == false)
                            {
                                executors = iter2.InnerText.Split(new char[] { ',' });
                            }
                            if (executors != null)
                            {
                                foreach (string executorBookNo in executors)
                                {
                                    if (string.IsNullOrEmpty(executorBookNo) == true)
                                        continue;
                                    int executor = XmlConvert.ToInt32(executorBookNo);
                                    if (bookInfo.m_Executor.Contains(executor) == false)
                                    {
                                        bookInfo.m_Executor.Add(executor);
                                    }
                                }
                            }
                            break;
                        // Same parsing rules as king, into m_Epic. For example, ",7" skips the
                        // empty first piece and adds 7.
                        case "epic":
                            string[] epics = null;
                            if (string.IsNullOrEmpty(iter2.InnerText) == false)
                            {
                                epics = iter2.InnerText.Split(new char[] { ',' });
                            }
                            if (epics != null)
                            {
                                foreach (string kEpicBook in epics)
                                {
                                    if (string.IsNullOrEmpty(kEpicBook) == true)
                                        continue;
                                    int epicBookNo = XmlConvert.ToInt32(kEpicBook);
                                    if (bookInfo.m_Epic.Contains(epicBookNo) == false)
                                    {
                                        bookInfo.m_Epic.Add(epicBookNo);
                                    }
                                }
                            }
                            break;
                        // Same parsing rules as king, into m_Normal.
                        case "normal":
                            string[] normals = null;
                            if (string.IsNullOrEmpty(iter2.InnerText) == false)
                            {
                                normals = iter2.InnerText.Split(new char[] { ',' });
                            }
                            if (normals != null)
                            {
                                foreach (string kNormalBook in normals)
                                {
                                    if (string.IsNullOrEmpty(kNormalBook) == true)
                                        continue;
                                    int normalBookNo = XmlConvert.ToInt32(kNormalBook);
                                    if (bookInfo.m_Normal.Contains(normalBookNo) == false)
                                    {
                                        bookInfo.m_Normal.Add(normalBookNo);
                                    }
                                }
                            }
                            break;
                    }
                }

                NBookInfoData tempData = null;
                // The first record per m_Index wins, and its lists are not merged with a later
                // duplicate.
                if (m_BookInfoDataMap.TryGetValue(bookInfo.m_Index, out tempData) == false)
                {
                    m_BookInfoDataMap.Add(bookInfo.m_Index, bookInfo);
                }
            }
            xml = null;
        }
    }

    /// <summary>
    /// Loads special book groups into m_SpecialBookInfoDataMap, keyed by m_Index. Each group has a
    /// title string, a show flag and one comma list of book numbers.
    /// </summary>
    private void LoadSpecialBookInfoData()
    {
        if (m_SpecialBookInfoDataLoad == true)
            return;
        m_SpecialBookInfoDataLoad = true;

        foreach (string path in m_xmlSpecialBookInfoPaths)
        {
            AddLoadingProgress();
            // A missing or empty asset stops this and every later path; records from earlier paths
            // remain.
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text) == true)
            {
                Debug.LogError("LoadSpecialBookInfoData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            XmlNode level1 = xml.DocumentElement;
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                NSpecialBookInfoData bookInfo = new NSpecialBookInfoData();

                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "id":
                            bookInfo.m_Index = XmlConvert.ToInt32(iter2.InnerText);
                            break;
                        case "title":
                            bookInfo.titleNS = iter2.InnerText;
                            break;
                        case "show":
                            // show takes only true, false, 1 or 0.
                            bookInfo.m_Show = XmlConvert.ToBoolean(iter2.InnerText);
                            break;
                        // The same list rules as the book loader apply: empty pieces are skipped,
                        // duplicates ignored and first-seen order kept, so "8,8,,2" gives 8 then
                        // 2.
                        case "special":
                            string[] specials = null;
                            if (string.IsNullOrEmpty(iter2.InnerText) == false)
                            {
                                specials = iter2.InnerText.Split(new char[] { ',' });
                            }
                            if (specials != null)
                            {
                                foreach (string SpecialBookNo in specials)
                                {
                                    if (string.IsNullOrEmpty(SpecialBookNo) == true)
                                        continue;
                                    int special = XmlConvert.ToInt32(SpecialBookNo);
                                    if (bookInfo.m_Special.Contains(special) == false)
                                    {
                                        bookInfo.m_Special.Add(special);
                                    }
                                }
                            }
                            break;
                    }
                }

                NSpecialBookInfoData tempData = null;
                // The first group per m_Index is kept; later duplicates are ignored.
                if (m_SpecialBookInfoDataMap.TryGetValue(bookInfo.m_Index, out tempData) == false)
                {
                    m_SpecialBookInfoDataMap.Add(bookInfo.m_Index, bookInfo);
                }
            }
            xml = null;
        }
    }


    /// <summary>
    /// Loads achievement detail text into m_AchieveDetailDataMap, keyed by the integer value of the
    /// detail type. If two records map to the same type, only the first is kept.
    /// </summary>
    private void LoadAchievementDetailData()
    {
        if (m_AchieveDetailDataLoad == true)
            return;
        // Set before loading, like the other flags, so this table is parsed at most once.
        m_AchieveDetailDataLoad = true;

        foreach (string path in m_AchievementDetailDataPaths)
        {
            AddLoadingProgress();
            TextAsset textAsset = AssetLoader.LoadAsset<TextAsset>(path, false, GameLoad.CachingType.Mortality_LoadStep);
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text) == true)
            {
                Debug.LogError("LoadAchievementDetailData::xml" + path + " not exist.");
                return;
            }

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(textAsset.text);

            XmlNode level1 = xml.DocumentElement;
            for (XmlNode iter1 = level1.FirstChild; iter1 != null; iter1 = iter1.NextSibling)
            {
                // One detail per root child. Its target and description lists fill in document
                // order.
                NAchieveDetailData AchieveDetailData = new NAchieveDetailData();
                for (XmlNode iter2 = iter1.FirstChild; iter2 != null; iter2 = iter2.NextSibling)
                {
                    switch (iter2.Name)
                    {
                        case "detailType":
                            // StrToAchieveDetailType converts the text, and its result becomes the
                            // map key. A record without detailType is keyed by that field's
                            // default value.
                            AchieveDetailData.m_DetailType = NAchieveDetailData.StrToAchieveDetailType(iter2.InnerText);
                            break;
                        case "titleNs":
                            AchieveDetailData.m_DetailTitleNs = iter2.InnerText;
                            break;
                        case "targetNs":
                            // targetNs and descNs may repeat. Each occurrence is appended rather
                            // than replacing the previous one, so list position follows file
                            // order.
                            AchieveDetailData.m_TargetNs.Add(iter2.InnerText);
                            break;
                        case "descNs":
                            AchieveDetailData.m_DescNs.Add(iter2.InnerText);
                            break;
                        case "overrideTargetNs":
                            {
                                // Override entries start with method None and empty text, so a
                                // missing method or descNs child keeps those values. If the same
                                // child repeats, the last one wins.
                                NAchieveDetailData.OverrideFormat overrideFormat = new NAchieveDetailData.OverrideFormat();
                                overrideFormat.method = NAchieveMethod.None;
                                overrideFormat.desc = string.Empty;

                                for (XmlNode iter3 = iter2.FirstChild; iter3 != null; iter3 = iter3.NextSibling)
                                {
                                    switch (iter3.Name)
                                    {
                                        case "method":
                                            // NAchieveData.StrToAchieveMethod, not the detail-type
                                            // converter, turns the method text into an
                                            // NAchieveMethod.
                                            overrideFormat.method = NAchieveData.StrToAchieveMethod(iter3.InnerText);
                                            break;
                                        case "descNs":
                                            overrideFormat.desc = iter3.InnerText;
                                            break;
                                    }
                                }

                                // Each overrideTargetNs element appends one entry, even if it had
                                // no recognised children.
                                AchieveDetailData.m_OverrideTarget.Add(overrideFormat);
                            }
                            break;
                        case "overrideDescNs":
                            {
                                // Same construction as overrideTargetNs; the entry goes into
                                // m_OverrideDesc instead.
                                NAchieveDetailData.OverrideFormat overrideFormat = new NAchieveDetailData.OverrideFormat();
                                overrideFormat.method = NAchieveMethod.None;
                                overrideFormat.desc = string.Empty;

                                for (XmlNode iter3 = iter2.FirstChild; iter3 != null; iter3 = iter3.NextSibling)
                                {
                                    switch (iter3.Name)
                                    {
                                        case "method":
                                            overrideFormat.method = NAchieveData.StrToAchieveMethod(iter3.InnerText);
                                            break;
                                        case "descNs":
                                            overrideFormat.desc = iter3.InnerText;
                                            break;
                                    }
                                }

                                AchieveDetailData.m_OverrideDesc.Add(overrideFormat);
                            }
                            break;
                    }
                }

                NAchieveDetailData TempData = null;
                // The key is the detail type cast to int, so the map is indexed by that enum's
                // numeric values.
                if (m_AchieveDetailDataMap.TryGetValue((int)AchieveDetailData.m_DetailType, out TempData) == false)
                {
                    m_AchieveDetailDataMap.Add((int)AchieveDetailData.m_DetailType, AchieveDetailData);
                }

            }
        }
    }
}
