/*
 * Drives the hero promotion screen. The screen shows the session's selected owner card and its
 * current and next grade stars, plus the gold price. The player picks one material card from a
 * hero inventory list, and the evolve button is enabled only while a material is chosen. Start
 * runs a coroutine that waits for the end of the frame, creates and anchors the inventory GUI, and
 * then calls RefreshGui. In this file, RefreshGui is the only caller of Init, and it calls Init
 * only when m_HeroInven is set. Init builds the owner's preview model in NPromoteManager and
 * filters the inventory to matching core-card groups. SetMaterialCard tracks m_MatCard and builds
 * or clears NPromoteManager's material preview models.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

//------------------------------------------------------------------------------
public class NScenePromoteRootGui : NSceneRootGuiBase
{
	// - variables
	public static		NScenePromoteRootGui		sm_Instance		= null;
	/// <summary>
	/// Receives the owner card in Init.
	/// </summary>
	public				NUpdateCardInstInfo			m_PromoteCardInfo;
	/// <summary>
	/// Looked up in Init from the session's SelectCardGuid; null leaves all grade stars hidden and
	/// the price at 0.
	/// </summary>
	[HideInInspector]	public NCardInstance		m_OwnerCard = null;
	/// <summary>
	/// Null means no material is chosen, and UpdateEvolutionBtn then disables the evolve button.
	/// </summary>
	[HideInInspector]	public NCardInstance		m_MatCard = null;
	[HideInInspector]	public NCardInstance		m_AfterCard = null;

	public				NHeroDeckInvenGui			m_HeroInven			= null;
	public				UIGrid						m_CurrentGrade		= null;
	public				UIGrid						m_NextGrade			= null;
	public				UILabel						m_EvolutionGold		= null;
	public				UIButton					m_EvolutionBtn		= null;
	public				NPromoteAbility				m_PromoteAbility	= null;

	/// <summary>
	/// Init only checks this for null before filtering the inventory; the group filter itself is
	/// built from the card data map.
	/// </summary>
	public				List< int >					m_CoreGroup;
	public				int                         m_SuperCoreGroup;

	public				GameObject					m_HeroDeckInvenGuiPrefab;
	public				GameObject					m_HeroDeckInvenParent;

	//--------------------------------------------------------------------------------
	// behaviour functions --
	//--------------------------------------------------------------------------------
	protected override void Awake()
	{
		// you have to call
		base.Awake();

		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// The inventory is created a frame later by this coroutine, so the RefreshGui call below
		// does nothing unless m_HeroInven was already assigned.
		StartCoroutine( InitHeroDeckInven() );

		RefreshGui();

		// The ability panel starts faded out.
		if ( null != m_PromoteAbility && null != m_PromoteAbility.m_uiAbility )
			m_PromoteAbility.ShowTweenAlpha( m_PromoteAbility.m_uiAbility, false );
	}

	IEnumerator InitHeroDeckInven()
	{
		yield return new WaitForEndOfFrame();

		// Creation is skipped when an NHeroDeckInvenGui instance already exists, which leaves
		// m_HeroInven as it was.
		if ( null != m_HeroDeckInvenGuiPrefab && null != m_HeroDeckInvenParent && null == NHeroDeckInvenGui.sm_Instance )
		{
			var eventGo = NGuiBase.AddChild( m_HeroDeckInvenParent, m_HeroDeckInvenGuiPrefab );
			if ( eventGo != null )
			{
				m_HeroInven = eventGo.GetComponent< NHeroDeckInvenGui >();
				if ( m_HeroInven != null )
				{
					UIRect rect = m_HeroInven.GetComponent< UIRect >();
					// Anchors the top and bottom edges to the parent, applies the anchors once,
					// then clears them with SetAnchor(null), so the rect keeps the laid-out
					// position.
					rect.topAnchor.target = m_HeroDeckInvenParent.transform;
					rect.bottomAnchor.target = m_HeroDeckInvenParent.transform;
					rect.ResetAnchors();
					rect.UpdateAnchors();
					rect.SetAnchor( null );

					m_HeroInven.HideTopMenu( NUtil.Localize( "Label_Promotion_Material_Hero" ) );

					// Now that m_HeroInven is set, RefreshGui runs Init and fills the inventory.
					RefreshGui();
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		// you have to call
		base.OnDestroy();

		sm_Instance = null;
	}

	/// <summary>
	/// 초기화한다.
	/// </summary>
	public void Init()
	{
		if ( null != NSession.sm_Session )
		{
			m_OwnerCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( NSession.sm_Session.SelectCardGuid );
		}

		if ( null != m_OwnerCard )
		{
			if ( null != m_PromoteCardInfo )
			{
				m_PromoteCardInfo.Card_Inst = m_OwnerCard;
			}

			if ( null != NPromoteManager.sm_Instance.m_SelectCharacter )
			{
				NPromoteManager.sm_Instance.m_SelectCharacter.BuildPlayer( m_OwnerCard, false );
				// The preview model starts with full HP and full mana.
				NPromoteManager.sm_Instance.m_SelectCharacter.m_Ability.Hp = NPromoteManager.sm_Instance.m_SelectCharacter.m_Ability.GetTotalLifeMax();
				NPromoteManager.sm_Instance.m_SelectCharacter.m_Ability.Mana = NPromoteManager.sm_Instance.m_SelectCharacter.m_Ability.GetTotalManaMax();
				if ( null != NPromoteManager.sm_Instance.m_SelectCharacter.m_Ai )
				{
					NPromoteManager.sm_Instance.m_SelectCharacter.m_Ai.AniState_Stand( 1 );
					NPromoteManager.sm_Instance.m_SelectCharacter.m_Ai.PlayAniState( "idlestand" );
					NPromoteManager.sm_Instance.m_SelectCharacter.m_Ai.AniState_Social( NConstants.sm_Instance.Social_Intro );
				}
			}

			if ( null != m_HeroInven && null != m_OwnerCard && null != m_CoreGroup )
			{
				// Configures the inventory for picking material. It sets the sort and exclusion
				// flags, and excludes the owner's own GUID so the owner cannot appear as its own
				// material. It also passes the owner's grade and turns on group checking.
				m_HeroInven.SetPoupList( GameSort.SortTool.CardInvenMaterial );

				m_HeroInven.SetExceptMasterCard( true );
				m_HeroInven.SetExceptSendGuild( true );
				m_HeroInven.SetExceptSendTraining( true );
				m_HeroInven.SetExceptPeriod( true );
				m_HeroInven.SetExceptionTroop( false );
				m_HeroInven.SetExceptLockCard( false );
				m_HeroInven.SetExceptCardGuid( m_OwnerCard.CardGuid );
				m_HeroInven.SetGroupCheck( true );
				m_HeroInven.SetSelectCardGrade( m_OwnerCard.GetCardGrade() );

				List< int > groupList = new List< int >();

				Dictionary< int, NCardData > DATA_CARD_MAP = null;
				if ( null != NDataManager.sm_Instance )
					DATA_CARD_MAP = NDataManager.sm_Instance.DATA_CARD_MAP;

				if ( null != DATA_CARD_MAP )
				{
					var card_attribute = m_OwnerCard.m_CardData.m_Attribute;

					foreach ( KeyValuePair< int, NCardData > kp in DATA_CARD_MAP )
					{
						if ( null == kp.Value )
							continue;

						// Only cards whose job type is Core can contribute groups.
						if ( kp.Value.m_JobType != NJobType.Core )
							continue;

						int cardGroup = 0;
						// A group is taken from Super cards or from cards sharing the owner's
						// attribute. For example, if the owner has attribute A, a Core card of
						// attribute A in group 7 and a Super card in group 9 give [7, 9]; a Core
						// card of attribute B leaves cardGroup at 0.
						if ( kp.Value.m_Attribute == NAttribute.Super || kp.Value.m_Attribute == card_attribute )
							cardGroup = kp.Value.m_CardGroup;

						// A group of 0 means no match and is skipped; Contains keeps each group
						// only once.
						if ( cardGroup > 0 && false == groupList.Contains( cardGroup ) )
							groupList.Add( cardGroup );
					}
				}

				// If the data map is unavailable, an empty array is passed.
				m_HeroInven.SetSelectCardGroup( groupList.ToArray() );
			}
		}

		SetMaterialCard( null, false );

		if ( null != m_CurrentGrade )
		{
			int currentGrade = 0;
			if ( null != m_OwnerCard )
				currentGrade = m_OwnerCard.GetCardGrade();

			// Shows the first currentGrade children; e.g. grade 3 with 5 children activates
			// children 0–2 and hides 3–4.
			for ( int i = 0; i < m_CurrentGrade.transform.childCount; ++i )
			{
				GameObject gradeObj = m_CurrentGrade.transform.GetChild( i ).gameObject;
				if ( i < currentGrade )
					gradeObj.SetActive( true );
				else
					gradeObj.SetActive( false );
			}

			// Reposition is needed so that the grid lays out again after the activation changes.
			m_CurrentGrade.Reposition();
		}

		if ( null != m_NextGrade )
		{
			int nextGrade = 0;
			if ( null != m_OwnerCard )
				nextGrade = m_OwnerCard.GetCardGrade() + 1;

			for ( int i = 0; i < m_NextGrade.transform.childCount; ++i )
			{
				GameObject gradeObj = m_NextGrade.transform.GetChild( i ).gameObject;
				if ( i < nextGrade )
					gradeObj.SetActive( true );
				else
					gradeObj.SetActive( false );
			}

			m_NextGrade.Reposition();
		}

		// check promoteGold -------
		int promoteGold = 0;
		if ( null != m_OwnerCard )
			promoteGold = NDataManager.GetPriceHeroPromoteGold( m_OwnerCard.GetCardGrade() );
		if ( null != m_EvolutionGold )
			m_EvolutionGold.text = string.Format( "{0:#,###}", promoteGold );

		UpdateGui();
	}

	/// <summary>
	/// Refresh the GUI.
	/// </summary>
	public void RefreshGui()
	{
		if ( m_HeroInven )
		{
			// Init runs before the inventory refresh, so the filters it sets apply to the
			// refreshed list.
			Init();

			m_HeroInven.UpdateHeroDeckInvenBySession();
		}
	}

	/// <summary>
	/// Set the material cards.
	/// </summary>
	public void SetMaterialCard( NUpdateCardInstInfo info, bool select )
	{
		// A null info returns before UpdateGui, so the button state is left untouched.
		if ( null == info )
		{
			return;
		}

		if ( select )
		{
			bool bOnChange = false;
			if ( null == m_MatCard )
			{
				m_MatCard = info.Card_Inst;
				bOnChange = true;
			}
			else if ( m_MatCard != info.Card_Inst )
			{
				// Before the material is replaced, the previous material is deselected both in the
				// troop inventory (by Card_Seq) and in its inventory GUI cell.
				if ( null != NCardTroopInven.sm_Instance )
					NCardTroopInven.sm_Instance.SetSelected( m_MatCard.Card_Seq, false );

				NUpdateCardInstInfo pre_info = null;
				if ( m_HeroInven )
					pre_info = m_HeroInven.FindCharCardGui( m_MatCard );

				if ( null != pre_info )
					pre_info.SetSelected( false );

				m_MatCard = info.Card_Inst;
				bOnChange = true;
			}

			// Selecting the card that is already the material leaves bOnChange false and falls to
			// the else branch, which clears both preview models while m_MatCard stays set.
			if ( bOnChange )
			{
				NCardData camera_targetCard = null;
				NCardInstance camera_targetCardInst = null;
				if ( null != NSession.sm_Session && null != m_OwnerCard )
				{
					// The material-character slot shows a new instance built from the card data at
					// the owner's m_PromoteIdx; without an owner card or that data, this slot is
					// not rebuilt.
					camera_targetCard = NDataManager.sm_Instance.FindCardData( m_OwnerCard.CardData.m_PromoteIdx );
					if ( null != camera_targetCard )
						camera_targetCardInst = new NCardInstance( camera_targetCard );
				}

				if ( null != NPromoteManager.sm_Instance )
				{
					if ( null != NPromoteManager.sm_Instance.m_MaterialCharacter && null != camera_targetCardInst )
					{
						NPromoteManager.sm_Instance.m_MaterialCharacter.BuildPlayer( camera_targetCardInst, false );

						if ( null != NPromoteManager.sm_Instance.m_MaterialCharacter.m_Ai )
						{
							NPromoteManager.sm_Instance.m_MaterialCharacter.m_Ai.AniState_Stand( 1 );
							NPromoteManager.sm_Instance.m_MaterialCharacter.m_Ai.PlayAniState( "idlestand" );
							NPromoteManager.sm_Instance.m_MaterialCharacter.m_Ai.AniState_Social( NConstants.sm_Instance.Social_Intro );
						}
					}

					if ( null != info && null != info.Card_Inst )
					{
						// The material-core slot shows the chosen material card itself.
						NPromoteManager.sm_Instance.m_MaterialCore.BuildPlayer( info.Card_Inst, false );

						if ( null != NPromoteManager.sm_Instance.m_MaterialCore.m_Ai )
						{
							NPromoteManager.sm_Instance.m_MaterialCore.m_Ai.AniState_Stand( 1 );
							NPromoteManager.sm_Instance.m_MaterialCore.m_Ai.PlayAniState( "idlestand" );
							NPromoteManager.sm_Instance.m_MaterialCore.m_Ai.AniState_Social( NConstants.sm_Instance.Social_Intro );
						}
					}
				}
			}
			else
			{
				if ( null != NPromoteManager.sm_Instance )
				{
					if ( null != NPromoteManager.sm_Instance.m_MaterialCharacter )
					{
						NPromoteManager.sm_Instance.m_MaterialCharacter.ClearModel();
					}
					if ( null != NPromoteManager.sm_Instance.m_MaterialCore )
					{
						NPromoteManager.sm_Instance.m_MaterialCore.ClearModel();
					}
				}
			}
		}
		else if ( m_MatCard == info.Card_Inst )
		{
			// Deselecting the current material clears both preview models and m_MatCard;
			// deselecting any other card changes nothing except the button refresh below.
			if ( null != NPromoteManager.sm_Instance )
			{
				if ( null != NPromoteManager.sm_Instance.m_MaterialCharacter )
				{
					NPromoteManager.sm_Instance.m_MaterialCharacter.ClearModel();
				}
				if ( null != NPromoteManager.sm_Instance.m_MaterialCore )
				{
					NPromoteManager.sm_Instance.m_MaterialCore.ClearModel();
				}
			}

			m_MatCard = null;
		}

		// The button state is recomputed from m_MatCard after every non-null call.
		UpdateGui();
	}

	/// <summary>
	/// 선택되어진 재료와 같은것인지를 검사한다.
	/// </summary>
	public bool IsSameMaterialCard( NUpdateCardInstInfo info )
	{
		// Compares instance references, so a different instance of the same card does not count as
		// the same material.
		if ( null == m_MatCard || null == info )
			return false;

		if ( m_MatCard == info.Card_Inst )
			return true;

		return false;
	}

	public void UpdateGui()
	{
		UpdateEvolutionBtn();
	}

	private void UpdateEvolutionBtn()
	{
		bool bEnable = false;
		if ( null != m_MatCard )
		{
			bEnable = true;
		}

		if ( null != m_EvolutionBtn )
		{
			m_EvolutionBtn.isEnabled = bEnable;
		}
	}

	//--------------------------------------------------------------------------------
	// GUI Event Function --
	//--------------------------------------------------------------------------------
	public void OnClick_PreSceneStage()
	{
		if ( null != NPromoteManager.sm_Instance )
		{
			NPromoteManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

	public void OnClick_CardPromote()
	{
		// Without an owner card nothing happens; the promotion itself is left to
		// NPromoteManager.Promote.
		if ( null == m_OwnerCard )
		{
			return;
		}

		if ( NPromoteManager.sm_Instance )
		{
			NPromoteManager.sm_Instance.Promote();
		}
	}

	public void Try_CardPromote()
	{
	}

	public void OnClick_CardAbility()
	{
		if ( null != m_PromoteAbility )
		{
			m_PromoteAbility.StartUpdateGuiCo();
		}
	}

	public void OnClick_FindMaterialInfo()
	{
		// This opens the same title and message as OnClick_Help.
		NOkMessageBox.OpenMessageBox( NUtil.Localize("Message_HeroEvo_HelpErr_Name"), NUtil.Localize( "Message_HeroEvo_HelpErr" ) );
	}

	public void OnClick_Help()
	{
		NOkMessageBox.OpenMessageBox( NUtil.Localize("Message_HeroEvo_HelpErr_Name"), NUtil.Localize( "Message_HeroEvo_HelpErr" ) );
	}

} // end class NScenePromoteRootGui
