/*
 * Holds asset path constants for core GUI prefabs: fade covers, two progress indicators, and OK or
 * yes/no message boxes.
 */
using UnityEngine;

public class NCoreGuiPrefabs
{
	public const string prefab_FadeIn = "Assets/Resources/pfGui/pfFadeInCover.prefab";
	public const string prefab_FadeOut = "Assets/Resources/pfGui/pfFadeOutCover.prefab";
    
	public const string prefab_Progress_01 = "Resources/Prefabs/UI/Etc/pfNProgress01.prefab";
	public const string prefab_Progress_02 = "Resources/Prefabs/UI/Etc/pfNProgress02.prefab";
 
	public const string prefab_MsgOk 	 = "Assets/Resources/UIPrefab/pfMessageBoxOk.prefab";
	public const string prefab_MsgYesNo	 = "Assets/Resources/UIPrefab/pfMessageBoxYesNo.prefab";
}
