/*
 * Lets the player pick a guild mark made of a frame layer and a symbol layer, previews the choice,
 * and passes it back to the guild-create dialog. On Start, InitGui copies the create dialog's
 * current indices and applies them to the preview through OnNotify_SelectGuildMark. It then opens
 * the first tab and fills one grid with frame entries and another with symbol entries. Each pick,
 * whether from a grid entry or the random button, goes through the int overload. That overload
 * stores the index, sets the preview layer's sprite, and shows the "select" prompt only while both
 * indices are 0. OnClick_Ok sends both indices back to the create dialog and closes.
 */
using UnityEngine;

public class NPanelGuildMarkSelectGui : NGuiBase {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code reaches the open panel through it, or
	/// sees null once the panel is gone.
	/// </summary>
	public static NPanelGuildMarkSelectGui sm_Instance;
	
	/// <summary>
	/// Index of the chosen symbol; 0 means nothing is chosen, and OnClick_Ok rejects that.
	/// </summary>
	public int SymbolIndex {
		get;
		set;
	}
	
	public int FrameIndex {
		get;
		set;
	}
	
//========================================================================================================
// Inspector
//========================================================================================================
	public NGuildMark m_CreateMark;
	/// <summary>
	/// Prompt object, shown only while neither a frame nor a symbol is chosen.
	/// </summary>
	public GameObject m_objSelectMark;
	
	public UIToggle[] m_TgList;
	
	public UISprite m_SpGuildSimbolFrame;
	public UISprite m_SpGuildFrameFrame;
	
	public GameObject m_FramePrefab;
	public UIGrid m_FrameGrid;
	
	public GameObject m_SymbolPrefab;
	public UIGrid m_SymbolGrid;
	
	
//========================================================================================================
// Instance Function
//========================================================================================================
	// Gui초기화
	private void Awake () {
		sm_Instance = this;
	}

	// Gui초기화
	protected override void Start () {
		base.Start();
		
		InitGui();
	}

	// Gui제거
	protected override void OnDestroy () {
		base.OnDestroy();
		
		sm_Instance = null;
	}
	
	private void InitGui() {
		SymbolIndex = 0;
		FrameIndex = 0;
		
		// Without the create dialog both indices stay 0, so the preview starts empty and the
		// prompt shows.
		if ( NPanelGuildCreateDlg.sm_Instance != null ) {
			SymbolIndex = NPanelGuildCreateDlg.sm_Instance.SymbolIndex;
			FrameIndex = NPanelGuildCreateDlg.sm_Instance.FrameIndex;
		}
		bool boSelectHide = ( SymbolIndex > 0 || FrameIndex > 0 );
		if ( m_objSelectMark != null ) {
			m_objSelectMark.SetActive( !boSelectHide );
		}
		
		// The symbol (layer 1) is applied before the frame (layer 0); each call rechecks the
		// prompt, so the final prompt state reflects both indices.
		OnNotify_SelectGuildMark( 1, SymbolIndex );
		OnNotify_SelectGuildMark( 0, FrameIndex );
		
		// The panel opens on the frame tab whatever was chosen before.
		OnToggle_SubToggle1();
		
		// Without the inventory no sprite names can be resolved, so both grids stay empty.
		if ( NGuildInven.sm_Instance == null ) {
			return;
		}
		
		if ( m_FrameGrid != null && m_FramePrefab != null ) {
			// Indices run from 1 to the count because 0 is the no-selection value. Names that come
			// back empty are skipped, so the grid can hold fewer entries than the count.
			for ( int i = 0 ; i < NConstantsCS.GuildSetting.GuildMarkFrameCount ; i++ ) {
				string frame = NGuildInven.sm_Instance.GetGuildMarkFrame( i + 1 );
				if ( string.IsNullOrEmpty( frame ) == true ) {
					continue;
				}
				
				GameObject obj = NGuiBase.AddChild( m_FrameGrid.gameObject, m_FramePrefab, false );
				if ( obj == null ) {
					continue;
				}
				
				obj.SetActive( true );
				
				NGuildMark mark = obj.GetComponent<NGuildMark>();
				// Layer 0 marks this entry as a frame; the symbol loop below passes 1.
				mark.InitGuildMark( 0, frame );
			}
			
			// Lays out the children added above in grid order.
			m_FrameGrid.Reposition();
		}
		
		if ( m_SymbolGrid != null && m_SymbolPrefab != null ) {
			for ( int i = 0 ; i < NConstantsCS.GuildSetting.GuildMarkSymbolCount ; i++ ) {
				string symbol = NGuildInven.sm_Instance.GetGuildMarkSymbol( i + 1 );
				if ( string.IsNullOrEmpty( symbol ) == true ) {
					continue;
				}
				
				GameObject obj = NGuiBase.AddChild( m_SymbolGrid.gameObject, m_SymbolPrefab, false );
				if ( obj == null ) {
					continue;
				}
				
				obj.SetActive( true );
				
				NGuildMark mark = obj.GetComponent<NGuildMark>();
				mark.InitGuildMark( 1, symbol );
			}
			
			m_SymbolGrid.Reposition();
		}
	}
	
	public void OnToggle_SubToggle1() {
		if ( m_TgList != null && 0 < m_TgList.Length && m_TgList[0] != null ) {
			m_TgList[0].value = true;
		}
		if ( m_SpGuildSimbolFrame != null ) {
			m_SpGuildSimbolFrame.gameObject.SetActive( false );
		}
		if ( m_SpGuildFrameFrame != null ) {
			m_SpGuildFrameFrame.gameObject.SetActive( true );
		}
	}
	
	public void OnToggle_SubToggle2() {
		if ( m_TgList != null && 1 < m_TgList.Length && m_TgList[1] != null ) {
			m_TgList[1].value = true;
		}
		if ( m_SpGuildSimbolFrame != null ) {
			m_SpGuildSimbolFrame.gameObject.SetActive( true );
		}
		if ( m_SpGuildFrameFrame != null ) {
			m_SpGuildFrameFrame.gameObject.SetActive( false );
		}
	}
	
	// 길드 마크 선택
	public void OnNotify_SelectGuildMark( int i, string spriteName ) {
		// Turns a sprite name picked in a grid into its index, then hands off to the int overload;
		// with no inventory the index is 0, which clears that layer's selection.
		int spriteIndex = 0;
		if ( NGuildInven.sm_Instance != null ) {
			spriteIndex = NGuildInven.sm_Instance.FindGuildMarkIndex( spriteName );	
		}
		
		OnNotify_SelectGuildMark( i, spriteIndex );
	}

	/// <summary>
	/// i picks the layer: 0 is the frame and any other value is the symbol, and i also indexes the
	/// preview's layer list. For example, i = 1 with index 3 sets SymbolIndex to 3, puts symbol 3's
	/// sprite on layer 1, and hides the prompt.
	/// </summary>
	public void OnNotify_SelectGuildMark( int i, int sprite_index ) {
		string spriteName = string.Empty;
		if ( i == 0 ) {
			spriteName = NGuildInven.sm_Instance != null ? NGuildInven.sm_Instance.GetGuildMarkFrame( sprite_index ) : string.Empty;
			FrameIndex = sprite_index;
		} else {
			spriteName = NGuildInven.sm_Instance != null ? NGuildInven.sm_Instance.GetGuildMarkSymbol( sprite_index ) : string.Empty;
			SymbolIndex = sprite_index;
		}

		// The sprite is only set when the preview has a layer entry at index i.
		if ( m_CreateMark != null && i < m_CreateMark.m_GuildMarkLayerList.Length && m_CreateMark.m_GuildMarkLayerList[i] != null ) {
			m_CreateMark.m_GuildMarkLayerList[i].spriteName = spriteName;
		}
		
			
		bool boSelectHide = ( SymbolIndex > 0 || FrameIndex > 0 );
		if ( m_objSelectMark != null ) {
			m_objSelectMark.SetActive( !boSelectHide );
		}
	}
	
	public void OnClick_RandGuildMark() {
		// Both ranges start at 1, so a random pick never leaves a layer at the 0 "none" value that
		// OnClick_Ok rejects.
		OnNotify_SelectGuildMark( 0, Random.Range( 1, NConstantsCS.GuildSetting.GuildMarkFrameCount ) );
		OnNotify_SelectGuildMark( 1, Random.Range( 1, NConstantsCS.GuildSetting.GuildMarkSymbolCount ) );
	}
	
	public void OnClick_Ok() {
		// The frame is checked first, so when both are missing only the frame message appears.
		if ( FrameIndex < 1 ) {
			NOkMessageBox ok = NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ),		// 안내 
				NUtil.Localize( "Plz_GuildMarkSelect_Frame" ),	// 외부 프레임을 선택해야 합니다. 
				null, 
				string.Empty 
			);
			
			return;
		}
		if ( SymbolIndex < 1 ) {
			NOkMessageBox ok = NOkMessageBox.OpenMessageBox( 
				NUtil.Localize( "Label_Common_Notify" ),		// 안내 
				NUtil.Localize( "Plz_GuildMarkSelect_Symbol" ),	// 문양을 선택해야 합니다. 
				null, 
				string.Empty 
			);
			
			return;
		}
		
		// The indices are pushed before SelectGuildMark so that call sees the new frame and
		// symbol; the panel closes even when the create dialog is gone.
		if ( NPanelGuildCreateDlg.sm_Instance != null ) {
			NPanelGuildCreateDlg.sm_Instance.OnNotify_SelectGuildMark( 0, FrameIndex );
			NPanelGuildCreateDlg.sm_Instance.OnNotify_SelectGuildMark( 1, SymbolIndex );
			
			NPanelGuildCreateDlg.sm_Instance.SelectGuildMark();
		}
		
		OnClick_Close();
	}
}
