/*
 * Runs the book detail screen for one card. Its display state comes from NBookCharDetailManager:
 * the card instance and the detail player. UpdateGuiCo copies that state into the card info,
 * skill, ability and graph widgets, and decides which action buttons are enabled. The level and
 * enhance handlers first change the card through the manager and then rerun UpdateGuiCo. The other
 * handlers push dialogs or ask the manager to change scene. Start disables the compose, evolution
 * and showcase buttons so that they stay off until UpdateGuiCo decides.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NSceneBooksDetailRootGui : NSceneRootGuiBase
{
    public static NSceneBooksDetailRootGui      sm_Instance = null;

    public NSkillInvenGui                       m_SkillInven = null;

    public NUpdateAbilityInfo                   m_Ability = null;
    public NAbilityGraph                        m_AbilityGraph = null;

    public NUpdateCardInstInfo                  m_CardInfo = null;
    public UILabel                              m_lbCardEnhantLevel = null;

    public GameObject                           m_AbilityView = null;
    public GameObject                           m_StoryView = null;

    public UIButton                             m_BtnDemote = null;
    public UIButton                             m_BtnPromote = null;
    public UIButton                             m_BtnCompose = null;
    public UIButton                             m_BtnEvolution = null;
    public UIButton                             m_BtnShowcase = null;

    public UIWidget                             m_WgCamCenter = null;

    /// <summary>
    /// Becomes true once UpdateGuiCo has filled the skill inventory. Start hides the inventory only
    /// while this is still false.
    /// </summary>
    public bool                                 m_UpdateSkillInven = false;
    /// <summary>
    /// Picks which of the ability view and the story view SwitchAbilityStory shows. OnClick_Story
    /// flips it.
    /// </summary>
    public bool                                 m_IsAbilityView = true;

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if ( m_BtnCompose != null ) m_BtnCompose.isEnabled = false ;
        if( m_BtnEvolution != null ) m_BtnEvolution.isEnabled = false ;
        if (m_BtnShowcase != null) m_BtnShowcase.isEnabled = false;

        // Asks the manager to set up the selected card. Its state is then pushed to this screen
        // through UpdateGuiCo.
        if ( NBookCharDetailManager.sm_Instance != null )
        {
            NBookCharDetailManager.sm_Instance.StartSceneDetail();
        }
        if (!m_UpdateSkillInven && m_SkillInven != null)
        {
            m_SkillInven.gameObject.SetActive(false);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    /// <summary>
    /// The body contains no yield other than the early yield break. Started with StartCoroutine, it
    /// therefore runs to the end inside that call.
    /// </summary>
    public IEnumerator UpdateGuiCo()
    {
        if( NBookCharDetailManager.sm_Instance == null ) yield break ;

        SwitchAbilityStory();

        // Must come before the compose check below, which reads m_CardInfo.Card_Inst.
        if( m_CardInfo ) m_CardInfo.Card_Inst = NBookCharDetailManager.sm_Instance.m_CardInstance;
        if (m_SkillInven)
        {
            m_SkillInven.Player = NBookCharDetailManager.sm_Instance.m_DetailPlayer;
            m_SkillInven.gameObject.SetActive(true);
            m_UpdateSkillInven = true;
        }

        if( m_Ability && NBookCharDetailManager.sm_Instance.m_DetailPlayer ) m_Ability.Ability = NBookCharDetailManager.sm_Instance.m_DetailPlayer.m_Ability;

        if( m_AbilityGraph && NBookCharDetailManager.sm_Instance.m_DetailPlayer ) m_AbilityGraph.Ability = NBookCharDetailManager.sm_Instance.m_DetailPlayer.m_Ability;

        // Enabled only when the card has a demote target. This is the same lookup OnClick_Demote
        // uses before it would show its "no target" message.
        if( m_BtnDemote )
        {
            bool enable = false;

            if(NBookCharDetailManager.sm_Instance.m_CardInstance != null && NBookCharDetailManager.sm_Instance.m_CardInstance.GetCardDemoteCardData() != null )
            {
                enable = true;
            }

            m_BtnDemote.isEnabled = enable;
        }

        if( m_BtnPromote )
        {
            bool enable = false;

            if(NBookCharDetailManager.sm_Instance.m_CardInstance != null && NBookCharDetailManager.sm_Instance.m_CardInstance.GetCardPromoteCardData() != null )
            {
                enable = true;
            }

            m_BtnPromote.isEnabled = enable;
        }

        if( m_BtnCompose != null )
        {
            bool enable = false;
            if( m_CardInfo != null && m_CardInfo.Card_Inst != null )
            {
                // A result of -1 means the card has no special rebirth entry, so compose stays
                // disabled.
                int rebirthIdx = NDataManager.sm_Instance.GetSpecialRebirthCardIndex( Convert.ToInt32(m_CardInfo.Card_Inst.m_CardIndex ));
                if( rebirthIdx != -1 ) enable = true;
            }

            m_BtnCompose.isEnabled = enable;
        }

        // The label is always shown, but its text is written here only when the enhance level is
        // 0. Any other value is left as it was.
        if( m_lbCardEnhantLevel != null )
        {
            m_lbCardEnhantLevel.gameObject.SetActive( true );

            if( NBookCharDetailManager.sm_Instance.m_CardInstance != null && NBookCharDetailManager.sm_Instance.m_CardInstance.GetCardEnhance() == 0 )
            {
                m_lbCardEnhantLevel.text = "+0";
            }
        }


        //에픽계열의 카드는 진화 할 수 없도록 한다.
        if (m_BtnEvolution != null && NBookCharDetailManager.sm_Instance != null)
        {
            // Epic cards turn the button off and all others turn it on, so this overrides the
            // disabled state set in Start.
            if ( NDataManager.sm_Instance.IsEpicCard(NBookCharDetailManager.sm_Instance.m_CardInstance.CardData.m_CardGroup) == true )
            {
                //버튼을 막음.
                m_BtnEvolution.isEnabled = false;
            }
            else
            {
                //버튼을 보임.
                m_BtnEvolution.isEnabled = true;
            }
        }

		if( m_BtnShowcase != null )
		{
			// If the card or its data is missing, the button keeps its earlier state, which is
			// disabled after Start. A showcase id of 0 or less disables it.
			if( NBookCharDetailManager.sm_Instance.m_CardInstance != null &&
				NBookCharDetailManager.sm_Instance.m_CardInstance.m_CardData != null)
			{
				m_BtnShowcase.isEnabled = ( NBookCharDetailManager.sm_Instance.m_CardInstance.m_CardData.m_ShowcaseId > 0) ? true : false;
			}
		}
    }

    /// <summary>
    /// Keeps exactly one of the two views active, chosen by m_IsAbilityView. Null views are
    /// skipped.
    /// </summary>
    private void SwitchAbilityStory()
    {
        if( m_IsAbilityView == true )
        {
            if( m_AbilityView != null ) m_AbilityView.SetActive( true );
            if( m_StoryView != null ) m_StoryView.SetActive( false );
        }
        else
        {
            if( m_AbilityView != null ) m_AbilityView.SetActive( false );
            if( m_StoryView != null ) m_StoryView.SetActive( true );
        }
    }

    public void OnClick_Back()
    {
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.ChangeToPreSceneStage();
    }

    public void OnClick_Emotion()
    {
        // Uses the manager instance without a null check, unlike the other handlers.
        if( NBookCharDetailManager.sm_Instance.m_CardInstance == null ) return;
        
        NCardEmotionData emotionData = null;
        if( NDataManager.sm_Instance != null )
        {
            emotionData = NDataManager.sm_Instance.FindCardEmotionData(NBookCharDetailManager.sm_Instance.m_CardInstance.CardData.m_CardGroup);
        }

        if( emotionData == null )
        {
            NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify"), NUtil.Localize( "Emotion_NoData"), null, string.Empty );
        }
        else
        {
            // The dialog is pushed only when no emotion dialog exists yet, so repeated clicks do
            // not stack copies.
            if( NPanelCardEmotionDlg.sm_Instance == null && NBookCharDetailManager.sm_Instance != null )
            {
                GameObject dlg = NBookCharDetailManager.sm_Instance.PushDialog( "bundle/gui/emotion/NPanelCardEmotionDlg.prefab", GameLoad.CachingType.Mortality_LoadStep );
                if( dlg != null )
                {
                    NPanelCardEmotionDlg infoDlg = dlg.GetComponent<NPanelCardEmotionDlg>();
                    if( infoDlg != null )
                    {
                        infoDlg.CardInst = NBookCharDetailManager.sm_Instance.m_CardInstance;
                    }
                }
            }
        }
    }

    public void OnClick_LevelUp()
    {
        // The manager changes the card first, and the refresh then reads the updated card and
        // player.
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.AddCardLevel(+1);
        StartCoroutine( UpdateGuiCo() );
    }

    public void OnClick_LevelDown()
    {
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.AddCardLevel(-1);
        StartCoroutine( UpdateGuiCo() );
    }

    public void OnClick_EnhanceUp()
    {
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.AddCardEnhance(+1);
        StartCoroutine( UpdateGuiCo() );
    }

    public void OnClick_EnhanceDown()
    {
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.AddCardEnhance(-1);
        StartCoroutine( UpdateGuiCo() );
    }

    public void OnClick_RecommendGears()
    {
        NRecommandItemDlg recommandDlg = null;
        // An open recommendation dialog is reused. Otherwise one is pushed. In both cases it gets
        // the current card and refreshes.
        if( NRecommandItemDlg.sm_Instance != null )
        {
            recommandDlg = NRecommandItemDlg.sm_Instance;
        }
        else
        { 
            GameObject dlg =  NManagerBase.sm_BaseInstance.PushDialog( "bundle/gui/item/NRecommendItemDlg.prefab", GameLoad.CachingType.Mortality_LoadStep ) ;
            if( dlg != null )
            {
                recommandDlg = dlg.GetComponent<NRecommandItemDlg>();
            }
        }

        if( recommandDlg != null && NBookCharDetailManager.sm_Instance )
        {
            recommandDlg.m_CardInst = NBookCharDetailManager.sm_Instance.m_CardInstance ;
            recommandDlg.UpdateGui();
        }
    }

    public void OnClick_EvolutionInfomation()
    {
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.ChangeToEvoultionDetail();
    }

    public void OnClick_Acquire()
    {
        if( NBookCharDetailManager.sm_Instance != null && NBookCharDetailManager.sm_Instance.m_CardInstance != null)
        {
            string errorMessage = string.Empty;
            // OpenColletDlg returning false means the collect dialog did not open, and
            // errorMessage is shown. A card with a special rebirth entry gets a dedicated message
            // instead.
            if( NCollectDlg.OpenColletDlg( NBookCharDetailManager.sm_Instance.m_CardInstance.m_CardData, out errorMessage ) == false )
            {
                bool pSpecialRebirth = false;
                if( m_CardInfo != null && m_CardInfo.Card_Inst != null )
                {
                    int rebirthIdx = NDataManager.sm_Instance.GetSpecialRebirthCardIndex( Convert.ToInt32(m_CardInfo.Card_Inst.m_CardIndex ));
                    if( rebirthIdx != -1 ) pSpecialRebirth = true;    
                }

                if( pSpecialRebirth == true)
                {
                    NOkMessageBox.OpenMessageBox( NUtil.Localize( "Message_Collection_Card"), NUtil.Localize( "Label_Book_GetHero_SpecialReborn"), null, string.Empty );
                }
                else
                {
                    NOkMessageBox.OpenMessageBox( NUtil.Localize( "Message_Collection_Card"), errorMessage, null, string.Empty );
                }

                return;
            }
        }
    }

    public void OnClick_Story()
    {
        m_IsAbilityView = !m_IsAbilityView;
        SwitchAbilityStory();
    }

    public void OnClick_BackStroy()
    {
        if (NBookCharDetailManager.sm_Instance != null && NBookCharDetailManager.sm_Instance.m_DetailPlayer != null && NBookCharDetailManager.sm_Instance.m_DetailPlayer.CardInst != null)
        {
            // CardData is assigned right after the push. The back story dialog reads it in its own
            // Start.
            GameObject pObj = NBookCharDetailManager.sm_Instance.PushDialog("bundle/gui/book/NPanelBackStoryDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (pObj != null)
            {
                NPanelBackStoryDlg pDlg = pObj.GetComponent<NPanelBackStoryDlg>();
                if (pDlg != null)
                {
                    pDlg.CardData = NBookCharDetailManager.sm_Instance.m_DetailPlayer.CardInst.CardData;
                }
            }
        }
    }

    public void OnClick_Demote()
    {
        if( NBookCharDetailManager.sm_Instance != null )
        {
            NCardData demoteCard = null;
            if( NBookCharDetailManager.sm_Instance.m_CardInstance != null ) demoteCard = NBookCharDetailManager.sm_Instance.m_CardInstance.GetCardDemoteCardData();

            if( demoteCard == null )
            {
                NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify"), NUtil.Localize( "Message_Hero_Promote_0001"), null, string.Empty );
            }
            else
            {
                if( NSession.sm_Session != null )
                {
                    // Points the session at the demote target and rebuilds the screen, so the
                    // detail view switches to that card.
                    NSession.sm_Session.m_SelectCardDataIndex = demoteCard.m_CardIndex ;
                    NBookCharDetailManager.sm_Instance.StartSceneDetail();
                }
            }
        }

    }

    /// <summary>
    /// Mirrors OnClick_Demote, but uses the promote target.
    /// </summary>
    public void OnClick_Promote()
    {
        if( NBookCharDetailManager.sm_Instance != null )
        {
            NCardData promoteCard = null;
            if( NBookCharDetailManager.sm_Instance.m_CardInstance != null ) promoteCard = NBookCharDetailManager.sm_Instance.m_CardInstance.GetCardPromoteCardData();

            if( promoteCard == null )
            {
                NOkMessageBox.OpenMessageBox( NUtil.Localize( "Label_Common_Notify"), NUtil.Localize( "Message_Hero_Promote_0001"), null, string.Empty );
            }
            else
            {
                if( NSession.sm_Session != null )
                {
                    NSession.sm_Session.m_SelectCardDataIndex = promoteCard.m_CardIndex ;
                    NBookCharDetailManager.sm_Instance.StartSceneDetail();
                }
            }
        }
    }

    public void OnClick_GameView()
    {
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.ChangeToGameView();
    }

    public void Onclick_Practice()
    {
        if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.ChangeToPractice();
    }

    public void OnClick_SpecialCompose()
    {
        // While the troop inventory is marked dirty, this click only starts a refresh of the
        // inventory info through the session and does not change scene.
        if( NCardTroopInven.sm_Instance.DirtyFlag == true )
        {
            NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_CardInvenInfo() );
        }
        else
        {
            if( NBookCharDetailManager.sm_Instance ) NBookCharDetailManager.sm_Instance.ChangeToSpecialCompose();
        }
    }

    public void OnClick_OpenForum()
    {
		// Opens the forum only when a card instance is being shown, using that card's index.
		if( m_CardInfo != null && m_CardInfo.Card_Inst != null )
        {
            NForumWebpage.OpenForum( NForumWebpage.ForumType.Forum_Hero, Convert.ToInt32( m_CardInfo.Card_Inst.m_CardIndex ) );
        }
    }

    public void OnClick_Showcase()
    {
        // 상점 DLC 불가능 상태
        if (NUserInstance.IsLockContent(NPolicyLockContent.ShowCase) == true )
        {
            return;
        }

        if (NBookCharDetailManager.sm_Instance)
            NBookCharDetailManager.sm_Instance.ChangeToShowcase();
    }
}
