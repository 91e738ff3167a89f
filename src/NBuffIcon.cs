using UnityEngine;

/// <summary>
/// Shows one buff as an icon with a duration fill, a stack count and a press-and-hold description
/// popup. UpdateBuffIcon binds the buff, sets the sprite and resets the fill. Update then refreshes
/// the fill and stack text every frame from the same instance. Pressing spawns an NBuffDescGui
/// popup under the UI camera; releasing or destroying the icon removes it.
/// </summary>
public class NBuffIcon : MonoBehaviour 
{
	public NBuffInstance m_BuffInst = null;
	
	public UISprite m_spBuffIcon;
	public UISprite m_spBuffActive;
	public UILabel m_txBuffStack;
	
	/// <summary>
	/// Each icon has at most one popup: it is replaced on every press and destroyed on release and
	/// in OnDestroy.
	/// </summary>
	private GameObject m_BuffDescObj = null;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnDestroy ()
	{
		if ( m_BuffDescObj != null )
		{
			Destroy( m_BuffDescObj );
			m_BuffDescObj = null;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if ( m_BuffInst != null && m_spBuffActive != null )
		{
			if ( m_BuffInst.BuffActivate )
			{
				if ( m_BuffInst.ActDuration > 0.0f )
				{
					// The fill is elapsed time over total time, clamped to 0..1. For example,
					// ProcTime 3 with a duration of 12 gives 0.25. A zero duration leaves the
					// previous fill untouched.
					m_spBuffActive.fillAmount = Mathf.Clamp( m_BuffInst.ProcTime / m_BuffInst.ActDuration, 0.0f, 1.0f );
				}
			}
			else
			{
				if ( m_BuffInst.Duration > 0.0f )
				{
					m_spBuffActive.fillAmount = Mathf.Clamp( m_BuffInst.ProcTime / m_BuffInst.Duration, 0.0f, 1.0f );
				}
			}
		}

		if ( m_BuffInst != null && m_BuffInst.BySkillData != null && m_txBuffStack != null )
		{
			if ( m_BuffInst.OverlapCount > 0 )
			{
				int stackCount = 0;

				// The shown count is OverlapCount plus one for the base stack, except for an
				// inactive passive buff, which shows OverlapCount as is. For example, OverlapCount
				// 2 shows 3 normally and 2 for an inactive passive buff.
				if ( !m_BuffInst.BuffActivate && m_BuffInst.BySkillData.m_SkillType == NSkillType.Passive )
				{
					stackCount = m_BuffInst.OverlapCount;
				}
				else
				{
					stackCount = m_BuffInst.OverlapCount + 1;
				}
				
				m_txBuffStack.text = stackCount.ToString();
			}
			else
			{
				m_txBuffStack.text = string.Empty;
			}
		}
	}

	public void UpdateBuffIcon ( NBuffInstance buffInst )
	{
		m_BuffInst = buffInst;
		
		if ( m_BuffInst == null )
		{
			Debug.Log("NBuffIcon::UpdateBuffIcon::m_BuffInst is nul");
			
			return;
		}
		
		if ( m_spBuffIcon != null )
		{
			m_spBuffIcon.atlas = buffInst.GetBuffAtlas();
			m_spBuffIcon.spriteName = buffInst.GetBuffSpriteName();
		}
		else
		{
			Debug.Log("NBuffIcon::UpdateBuffIcon::m_spBuffIcon is nul");
		}
		
		if ( m_spBuffActive != null )
		{
			if ( m_BuffInst.BuffActivate )
			{
				if ( m_BuffInst.ActDuration > 0.0f )
				{
					// The fill starts empty and Update grows it as ProcTime advances.
					m_spBuffActive.fillAmount = 0.0f;
				}
				else
				{
					// A buff with no positive duration gets no fill bar, so the sprite is hidden.
					m_spBuffActive.gameObject.SetActive(false);
				}
			}
			else
			{
				if ( m_BuffInst.Duration > 0.0f )
				{
					m_spBuffActive.fillAmount = 0.0f;
				}
				else
				{
					m_spBuffActive.gameObject.SetActive(false);
				}
			}
		}
		
		if ( m_txBuffStack != null )
		{
			m_txBuffStack.text = string.Empty;
		}
	}

	public void OnClick_BuffDesc ()
	{
	}

	private void OnPress( bool isPressed )
	{
		if ( NGameManager.sm_GameManager == null || string.IsNullOrEmpty ( "bundle/gui/ingame/NBuffDescPreFab.prefab" ) )
		{
			return;
		}
		
		if ( isPressed == true )
		{
			if ( m_BuffDescObj != null )
			{
				Destroy( m_BuffDescObj );
				m_BuffDescObj = null;
			}
			
			GameObject res = AssetLoader.LoadAsset<GameObject>( "bundle/gui/ingame/NBuffDescPreFab.prefab", true, GameLoad.CachingType.Mortality_LoadStep );
			
			if ( res == null )
			{
				return;
			}
			
			m_BuffDescObj = NGuiBase.AddChild( NGameManager.sm_GameManager.m_UiCam, res, false );
			
			NBuffDescGui buffDescGui = m_BuffDescObj.GetComponent<NBuffDescGui>();
			
			if ( buffDescGui != null )
			{
				buffDescGui.BuffInst = m_BuffInst;
			}
		}
		else
		{
			if ( m_BuffDescObj != null )
			{
				Destroy( m_BuffDescObj );
				m_BuffDescObj = null;
			}
		}
	}
}
