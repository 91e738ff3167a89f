using UnityEngine;

//-----------------------------------------------------------------------------
/// <summary>
/// 길드 찾기 컨텐츠 Class
/// - 길드 인포 컨텐츠의 상속받는 객체 
/// - 따로 구현 할 부분만 구현 할 것
/// </summary>
public class NGuildFindFrameGui : NAddScrollViewItem
{
	/// <summary>
	/// Holds the live panel so other code can reach it; Awake sets it and OnDestroy clears it, so
	/// it is null while no panel exists.
	/// </summary>
	public static NGuildFindFrameGui sm_Instance = null;

	//길드명 검색
	public UIInput m_GuildFindInput;

	#region MonoBehaviour function


	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}


	#endregion

	/// <summary>
	/// 태그에 해당하는 길드를 검색 합니다. 
	/// </summary>
	public void FindGuild(string find_tag)
	{
		// A null or empty tag sends no search request.
		if (string.IsNullOrEmpty(find_tag))
			return;

		if (null != NSession.sm_Session)
		{
			// The search runs on the session object, so it keeps going even if this panel is
			// destroyed before the reply arrives.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSearch(find_tag));
		}
	}

	/// <summary>
	/// 길드 찾기 GUI를 업데이트한다.
	/// </summary>
	public void UpdateGuildFindFrameGui()
	{
		// Old results are hidden first, so a failed lookup leaves the list empty rather than
		// showing the previous guild.
		UnActiveChild();

		NGuildInstance search_info = NGuildInven.sm_Instance.Find_GuildInst(NGuildInven.sm_Instance.SearchInfo);

		if (null == search_info)
		{
			return;
		}

		GameObject new_go = AddItemSelf();

		if (null == new_go)
		{
			return;
		}

		NGuildSRObjectGui item_gui = new_go.GetComponent<NGuildSRObjectGui>();
		if (null != item_gui)
		{
			item_gui.m_GuildInfo = search_info.BaseInfo;
			item_gui.UpdateGuildSRObjGui();
		}

		ResetPosition();
	}
};
