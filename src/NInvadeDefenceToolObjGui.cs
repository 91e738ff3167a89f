/*
 * Shows one defence tool as a card: assigning DefenceToolInstance rebuilds the player's card, its
 * ability and the card picture. The update asks NInvadeInven for the tool's card instance and
 * weapon. It then looks up card data at the weapon's evolve plus one and puts a new NCardInstance
 * on m_Player carrying the instance's level, enhancement and transcendence. The ability is built
 * from that card and given to the base class. Clicking hands this tool to the open defence tool
 * dialog.
 */
using UnityEngine;

public class NInvadeDefenceToolObjGui : NUpdateAbilityInfo
{
    protected NDefenceToolInstance m_DefenceToolInstance = null;

	public NPlayer m_Player = null;
    public UISprite m_CardPic = null;

    public NDefenceToolInstance DefenceToolInstance
    {
        get { return m_DefenceToolInstance; }
        set
        {
			m_DefenceToolInstance = value;
			// Every assignment redraws; a null instance or one without tool data makes the update
			// return at once, so the previous picture stays.
			UpdateInvadeDefenceToolObjGui ();
        }
    }

    protected override void Start()
    {
    }

    public void UpdateInvadeDefenceToolObjGui()
	{
		if( m_DefenceToolInstance == null  ||  m_DefenceToolInstance.InvadeDefenceToolData == null )
		{
			return;
		}

		NCardData cardData = null;

		NCardInstance instance = NInvadeInven.sm_Instance.CreateDefenceToolCardInstance( (uint)m_DefenceToolInstance.InvadeDefenceToolData.m_Index );

		// 强化单位 읽어와야함.
		if( instance != null ) 
		{
			NetInvadeWeapon iweapon = NInvadeInven.sm_Instance.FindInvadeWeapon( (uint)m_DefenceToolInstance.InvadeDefenceToolData.m_Index );

			if( iweapon != null )
			{
				// The lookup asks for one step above the weapon's evolve, so evolve 0 requests
				// step 1 of this tool's card index.
				cardData = NInvadeInven.sm_Instance.FindCardData( m_DefenceToolInstance.InvadeDefenceToolData.m_Index, iweapon.evolve + 1);

				if (cardData != null && m_Player!=null) 
				{
					m_Player.CardInst = new NCardInstance (cardData);
					m_Player.CardInst.Level = instance.Level;
					m_Player.CardInst.SetEnchance (instance.GetCardEnhance ());
					m_Player.CardInst.m_CardTranscendence = instance.m_CardTranscendence;
				}
			}
		}

		// This runs even when no new card was made, so the ability is rebuilt from whatever card
		// the player already held.
		if( m_Player!=null && m_Player.m_Ability!=null && m_Player.CardInst!=null )
			m_Player.m_Ability.BuildAbility(m_Player.CardInst);

		if( m_Player!=null )
			Ability = m_Player.m_Ability;

		if( m_CardPic!=null )
		{
			if( cardData!=null)
			{
				m_CardPic.atlas = cardData.GetCardAtlas();
				m_CardPic.spriteName = cardData.GetCardSpriteName();			
			}
			else if( m_DefenceToolInstance.InvadeDefenceToolData!=null )
			{
				m_CardPic.atlas = m_DefenceToolInstance.InvadeDefenceToolData.CardData.GetCardAtlas();
				m_CardPic.spriteName = m_DefenceToolInstance.InvadeDefenceToolData.CardData.GetCardSpriteName();
			}
		}
    }

	public void OnClick_SelectDefenceTool ()
    {
        if (NPanelInvadeDefenceToolDlg.sm_Instance)
        {
            NPanelInvadeDefenceToolDlg.sm_Instance.SetSelectDefenceTool( m_DefenceToolInstance );
        }
    }
}
