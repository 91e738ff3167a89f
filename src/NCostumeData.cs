/*
 * Holds one costume's serializable fields and resolves its int ids through NDataManager. Buff ids
 * become NBuffData objects and the atlas id becomes a load path, while the model path is adjusted
 * from the game manager's state and mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class NCostumeData
{
    public int m_CostumeIndex;
    public string m_CostumeName;
    public int m_CardGroup;
    public int m_ModelPath;
    public string m_IconSpriteName;
    public int m_IconAtlasPath;
    public int m_ProductId;
    public List<ObscuredInt> m_Buffs = new List<ObscuredInt>();

    public string GetNameNs()
    {
        return NUtil.Localize(m_CostumeName);
    }

    /// <summary>
    /// Builds a new list on every read, with one lookup per id in order and duplicates kept; it is
    /// null only when m_Buffs itself is null.
    /// </summary>
    public List<NBuffData> BuffList
    {
        get
        {
            if(m_Buffs != null)
            {
                List<NBuffData> BuffDataList = new List<NBuffData>();
                for(int i=0; i<m_Buffs.Count; i++)
                {
                    BuffDataList.Add(NDataManager.sm_Instance.FindBuffData(m_Buffs[i]));
                }
                return BuffDataList;
            }
            return null;
        }
    }

    public UIAtlas GetAtlas()
    {
        UIAtlas atlas = null;
        // The atlas id is first mapped to a path string; the result stays null when loading yields
        // no object.
        GameObject atlasObj = AssetLoader.LoadAsset<GameObject>(NDataManager.sm_Instance.FindStringDataMap((int)m_IconAtlasPath), true, GameLoad.CachingType.Mortality_LoadStep);
        
        if(atlasObj != null)
        {
            atlas = atlasObj.GetComponent<UIAtlas>();
        }
        return atlas;
    }

    public string GetSpriteName()
    {
        return m_IconSpriteName;
    }

    public string GetModelPath()
    {
        // isGame becomes true when the state is before NGameState_GameBegin or the mode is
        // Challenge or PvPFriend; with no game manager it stays false.
        bool isGame = false;
        if(NGameManager.sm_GameManager != null)
        {
            if(NGameManager.sm_GameManager.m_GameState < NGameState.NGameState_GameBegin)
            {
               isGame = true;
            }
        }

        if( NGameManager.sm_GameManager != null)
        {
            if ( NGameManager.sm_GameManager.GetGameMode() == NGameMode.Challenge || NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend)
            {
                isGame = true;
            }
        }

        return GetModelPath(isGame);
    }

    public string GetModelPath(bool isGame)
    {
        string fPath = string.Empty;

        if(NDataManager.sm_Instance)
        {
            fPath = NDataManager.sm_Instance.FindStringDataMap(m_ModelPath);
        }
        // Otherwise an _l suffix is inserted before the extension, so Chars/Hero.prefab becomes
        // Chars/Hero_l.prefab.
        if(!isGame && !string.IsNullOrEmpty(fPath))
        {
            string Path = System.IO.Path.GetDirectoryName(fPath);
            string fileName = System.IO.Path.GetFileNameWithoutExtension(fPath);
            string fileType = System.IO.Path.GetExtension(fPath);
            fPath = string.Format("{0}/{1}_l{2}", Path, fileName, fileType);
        }
        return fPath;
    }
}
