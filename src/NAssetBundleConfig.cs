/*
 * Holds constant file names for the asset bundle link-tree XML files and the status strings shown
 * while downloading and loading data.
 */
using UnityEngine;

public class NAssetBundleConfig
{	
	public const string var_build_linktree_xml		  = "LinkAssetBundleTree.xml";
	public const string var_patch_linktree_xml		  = "PatchLinkTree.xml";

	// Downlaod..
	public const string var_current_download_string = "현재 다운로드..";
	public const string var_all_download_string 	  = "전체 다운로드..";
	public const string var_load_string					    = "데이터 로드..";
}
