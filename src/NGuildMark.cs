/*
 * Shows a guild mark as a stack of UISprite layers. Each InitGuildMark overload either hides every
 * layer or hands its data, directly or through another overload, to the string[] form. That form
 * hides all layers, then shows layer i with name i for each non-empty name. Integer ids become
 * frame and symbol sprite names through NGuildInven. A click reports the first active layer to the
 * mark-select panel or the guild-create dialog.
 */
using UnityEngine;

public class NGuildMark : MonoBehaviour 
{
	public UISprite[] m_GuildMarkLayerList;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Hides every layer; other overloads fall back to this when they get null.
	/// </summary>
	public void InitGuildMark()
	{
		if( m_GuildMarkLayerList == null )
			return;

		foreach(UISprite guildMark in m_GuildMarkLayerList)
		{
			if( guildMark != null )
			{
				guildMark.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Index 0 is the frame id and index 1 is the symbol id; any later entries stay null and are
	/// hidden. This needs NGuildInven.sm_Instance, which is checked along with NConstants.
	/// </summary>
	public void InitGuildMark(int[] layerList)
	{
		if( layerList == null )
		{
			this.InitGuildMark();
			return;
		}

		if( NConstants.sm_Instance == null || NGuildInven.sm_Instance == null )
			return;

		// Entries past index 1 stay null, so their layers stay hidden.
		string[] layerNames = new string[layerList.Length];
		
		for(int i=0; i<layerList.Length; ++i)
		{
			if( i == 0 )
				layerNames[i] = NGuildInven.sm_Instance.GetGuildMarkFrame(layerList[i]);

			if( i == 1 )
				layerNames[i] = NGuildInven.sm_Instance.GetGuildMarkSymbol(layerList[i]);
		}

		this.InitGuildMark(layerNames);
	}

	public void InitGuildMark(UISprite[] guildMarkLayerList)
	{
		if( guildMarkLayerList == null )
		{
			this.InitGuildMark();
			return;
		}

		// Copies another mark's sprite names by position; a null sprite leaves a null name, which
		// hides that layer.
		string[] layerList = new string[guildMarkLayerList.Length];
		for(int i=0; i<guildMarkLayerList.Length; ++i)
		{
			if( guildMarkLayerList[i] == null )
				continue;
	
			layerList[i] = guildMarkLayerList[i].spriteName;
		}

		this.InitGuildMark(layerList);
	}


	public void InitGuildMark(string layerName)
	{
		// Wraps the name as a one-entry list, so only layer 0 is shown.
		string[] layerList = new string[1];
		layerList[0] = layerName;
		
		this.InitGuildMark(layerList);
	}
	
	public void InitGuildMark(string[] layerList)
	{

		if( m_GuildMarkLayerList == null )
			return;
		
		foreach(UISprite guildMark in m_GuildMarkLayerList)
		{
			if( guildMark != null )
			{
				guildMark.gameObject.SetActive(false);
			}
		}

		if( layerList == null )
			return;

		for(int i=0; i<layerList.Length; ++i)
		{
			// Names beyond the layer count are ignored: 3 names on 2 layers show 2 layers.
			if( i >= m_GuildMarkLayerList.Length)
				break;

			if(layerList[i] != null && string.IsNullOrEmpty(layerList[i]) == false)
			{
				m_GuildMarkLayerList[i].gameObject.SetActive(true);
				m_GuildMarkLayerList[i].spriteName = layerList[i];
			}
		}
	}

	/// <summary>
	/// Works like the array form but shows a single layer at idx, with all others hidden.
	/// </summary>
	public void InitGuildMark(int idx, string layerName)
	{
		if( m_GuildMarkLayerList == null )
			return;
		
		foreach(UISprite guildMark in m_GuildMarkLayerList)
		{
			if( guildMark != null )
			{
				guildMark.gameObject.SetActive(false);
			}
		}

		if( idx >= m_GuildMarkLayerList.Length )
			return;

		if(string.IsNullOrEmpty(layerName) == false)
		{
			m_GuildMarkLayerList[idx].gameObject.SetActive(true);
			m_GuildMarkLayerList[idx].spriteName = layerName;
		}
	}

	public void OnClick_Click()
	{
		if (NPanelGuildCreateDlg.sm_Instance != null)
		{
			// Stops at the first active layer: with layer 0 hidden and layer 1 shown, it reports
			// index 1 and that sprite's name.
			for( int i=0; i<m_GuildMarkLayerList.Length; ++i )
			{
				UISprite guildMark = m_GuildMarkLayerList[i];
				if (guildMark == null || guildMark.isActiveAndEnabled == false)
				{
					continue;
				}

				// The mark-select panel takes priority over the create dialog when both exist.
				if( NPanelGuildMarkSelectGui.sm_Instance != null )
				{
					NPanelGuildMarkSelectGui.sm_Instance.OnNotify_SelectGuildMark(i, guildMark.spriteName);
				}
				else if (NPanelGuildCreateDlg.sm_Instance != null)
				{
					NPanelGuildCreateDlg.sm_Instance.OnNotify_SelectGuildMark(i, guildMark.spriteName);
				}
				break;
			}
		}
	}
}
