/*
 * Fills a label attached to a player with the card's level, name, grade stars and element icon.
 * `UpdatePlayerHeadUpGui` binds the player and points the base class's `m_AttachObj` at the
 * player's object. `UpdatePlayerInfo` then refreshes whichever widgets are assigned and can be
 * called again later.
 */
using UnityEngine;

//---------------------------------------------------------------------------------------------------
// 별 등급(Star), 이름(String) 내정보
//---------------------------------------------------------------------------------------------------
public class NPlayerHeadUpGui : NGuiAttachment 
{
	public UIGrid	m_starGroup = null;
	public UITable	m_stringTable = null;
	public UILabel	m_txCardName = null;
	public UILabel	m_txLevel = null;
	public UISprite	m_spElement = null;
		
	protected NPlayer m_Player = null;

    public NPlayer Player
    {
        get { return m_Player; }
    }

    //---------------------------------------------------------------------------------------------------
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }
    //---------------------------------------------------------------------------------------------------
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }
    //---------------------------------------------------------------------------------------------------
	public virtual void UpdatePlayerHeadUpGui(NPlayer nPlayer)
	{
		// `nPlayer` must not be null, since its `gameObject` is read on the next line.
		m_Player = nPlayer;
        m_AttachObj = nPlayer.gameObject;

		UpdatePlayerInfo();
	}
    //---------------------------------------------------------------------------------------------------
	public void UpdatePlayerInfo()
	{		
		// Without a player or card nothing is changed, and the widgets keep their earlier text.
		if( m_Player == null || m_Player.CardInst == null)
		{
			return;
		}
		
		if( m_txLevel != null )
		{
			m_txLevel.text = "Lv" + m_Player.CardInst.Level;
		}

		if( m_txCardName != null )
		{
			// With no separate level label, the level is prefixed to the name with an NGUI colour
			// tag. For example, level 12 gives "Lv.12[ffc820] " followed by the card name.
			if( m_txLevel == null )
			{
				string level = "Lv." + m_Player.CardInst.Level;
				m_txCardName.text = level + "[ffc820] " + m_Player.CardInst.GetCardName();
			}
			else
				m_txCardName.text = m_Player.CardInst.GetCardName();
		}
		
		if ( m_stringTable != null )
		{
			// Text widths may have changed, so the table is laid out again.
			m_stringTable.Reposition();
		}

		if (m_starGroup != null)
		{
			for (int i = 0; i < m_starGroup.transform.childCount; i++)
			{
				// The first grade-many children are shown. With grade 3 and 5 stars, children 0–2
				// are active and 3–4 hidden. A grade at or above the child count lights every
				// star.
				if (i < m_Player.CardInst.GetCardGrade())
				{
					m_starGroup.transform.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					m_starGroup.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			
			m_starGroup.Reposition();
		}

		
		if( m_spElement != null )
		{
			// The sprite name is "elemental_" followed by the attribute's `ToString`.
			// `MakePixelPerfect` then sizes the sprite to its source image.
			m_spElement.spriteName = string.Format("elemental_{0}", m_Player.CardInst.CardData.m_Attribute.ToString() );
			m_spElement.MakePixelPerfect();
		}
	}
}
