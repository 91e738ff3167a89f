using UnityEngine;

/// <summary>
/// Community forum page about one hero or one item, opened from their info screens.
/// </summary>
public class NForumWebpage : NEventWebpage
{
	public enum ForumType
	{
		Forum_Hero,
		Forum_Item,
	}

	/// <summary>
	/// index is the card index for a hero and the item index for an item. The test server has its
	/// own forum.
	/// </summary>
	public static void OpenForum(ForumType forumType, int index)
	{
		if (NManagerBase.sm_BaseInstance == null)
			return;

		GameObject pageObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NForumDlg_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (pageObj == null)
			return;

		NForumWebpage page = pageObj.GetComponent<NForumWebpage>();
		if (page == null)
			page = pageObj.AddComponent<NForumWebpage>();

		string webpage = "http://test-forum.example/forum";
		if (NSession.sm_Session != null && NSession.sm_Session.UDWSelecteServer == NSession.UDWServerList.LIVE)
			webpage = "http://forum.example/forum";

		string url = string.Format("{0}?type={1}&index={2}&lang={3}", webpage,
			forumType == ForumType.Forum_Hero ? "hero" : "item", index, NApplication.GetLanguageCode().ToString().ToLower());
		page.SetURL(url);
	}
}
