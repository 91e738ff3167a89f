/*
 * Runs a tutorial that leads the player from the hero deck list into a hero's detail view and then
 * to the skill inventory. Each frame, Update checks the current element index. It moves
 * m_BtnNextObj over the widget the player must press, and it advances the step once game state
 * shows that widget was reached. BeginTutoElement prepares an element when it starts, and
 * DoNextTutoElement performs the action behind the button. Element 0 picks the card that the later
 * steps rely on. If no skill material is owned, the tutorial is finished early.
 */
using UnityEngine;
using UnityEngine.UI;

public class NTutoEle_ToSkillEnhance : NTutoElementGui
{
    /// <summary>
    /// Deck-list widget for m_AttCardInst. It is resolved once in element 0, and after that the
    /// button is placed on it and DoNextTutoElement opens it.
    /// </summary>
    private NUpdateCardInstInfo m_CardInstInfo;
    /// <summary>
    /// First owned item among item types 41 to 46, searched when element 0 begins.
    /// </summary>
    private NItemInstance m_SkillEnhanceItemInst;
    /// <summary>
    /// Card instance picked from the deck list in element 0. Once set, it is kept for the rest of
    /// the tutorial.
    /// </summary>
    private NCardInstance m_AttCardInst;
    /// <summary>
    /// Skill inventory component read from m_BtnNextObj when element 3 begins.
    /// </summary>
    private NSkillInvenGui m_SkillInvenGui;

	// unity functions
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                {
                    NUpdateCardInstInfo useCardInstInfo = null;
                    // Walks the deck list by array index from 0 and stops at the first card whose
                    // group is outside 9001–9071, or when a lookup returns null. For example, if
                    // indexes 0 and 1 are in group 9005 and index 2 is in group 120, the loop ends
                    // holding index 2. If every card is in the range, it ends with null.
                    for (int i = 0; ; )
                    {
                        if (NHeroDeckInvenGui.sm_Instance != null)
                        {
                            useCardInstInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGuiByArrayIndex(i);
                        }
                        if (useCardInstInfo == null)
						{
							break;
						}
                        if (useCardInstInfo != null)
                        {
                            ++i;
                            if (useCardInstInfo.Card_Data.m_CardGroup >= 9001 && useCardInstInfo.Card_Data.m_CardGroup <= 9071)
                            {
                                continue;
                            }
                            break;
                        }
                    }
                    // The search runs every frame, but only the first non-null result is stored.
                    // Later frames keep that card even if the list changes.
                    if (m_AttCardInst == null && useCardInstInfo != null)
                    {
                        m_AttCardInst = useCardInstInfo.Card_Inst;
                    }
                    // Returning here skips the step-advance check at the end of this element, so
                    // element 0 waits until the deck list yields a usable card.
                    if (m_AttCardInst == null)
					{
						return ;
					}

                    // Looks up the card's widget once. It gives the next button's
                    // NUpdateCardInstInfo the same card instance, so the button refers to the
                    // chosen card.
                    if (m_CardInstInfo == null && m_AttCardInst != null)
                    {
                        if (NHeroDeckInvenGui.sm_Instance != null)
                        {
                            m_CardInstInfo = NHeroDeckInvenGui.sm_Instance.FindCharCardGui(m_AttCardInst);
                        }
                        // 버튼을 갱신해준다
                        if (m_CardInstInfo != null && m_BtnNextObj != null)
                        {
                            NUpdateCardInstInfo updateInfo = m_BtnNextObj.GetComponent<NUpdateCardInstInfo>();
                            if (updateInfo != null)
                            {
                                updateInfo.Card_Inst = m_CardInstInfo.Card_Inst;
                            }
                        }
                    }
                    if (m_CardInstInfo != null && NHeroDeckInvenGui.sm_Instance != null && NHeroDeckInvenGui.sm_Instance.mScrollView != null)
                    {
                        UIWidget cardWidget = m_CardInstInfo.GetComponent<UIWidget>();
                        if (cardWidget != null)
                        {
                            // A card within one widget height of the top scrolls the list to 0.
                            // Otherwise the bar is set to the card's offset minus one card height,
                            // both as fractions of the content height. For example, y = -600,
                            // height 200 and bounds 2000 give 0.3 - 0.1 = 0.2.
                            if (Mathf.Abs(m_CardInstInfo.transform.localPosition.y) < Mathf.Abs(cardWidget.localSize.y))
                            {
                                NHeroDeckInvenGui.sm_Instance.mScrollView.verticalScrollBar.value = 0;
                            }
                            else
                            {
                                float fScrollY = Mathf.Abs(m_CardInstInfo.transform.localPosition.y) / NHeroDeckInvenGui.sm_Instance.mScrollView.bounds.size.y;
                                float fSizeY = Mathf.Abs(cardWidget.localSize.y) / NHeroDeckInvenGui.sm_Instance.mScrollView.bounds.size.y;
                                NHeroDeckInvenGui.sm_Instance.mScrollView.verticalScrollBar.value = fScrollY - fSizeY;
                            }
                        }
                    }
                    if (m_CardInstInfo != null && m_BtnNextObj != null)
                    {
                        // Reapplied every frame so the button follows the card while the list
                        // scrolls.
                        m_BtnNextObj.transform.position = m_CardInstInfo.transform.position;
                    }

                    if (NSceneHeroRootGui.sm_Instance != null)
                    {
                        // The step advances whenever the hero root reaches Detail mode, however it
                        // got there.
                        if (NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail)
                        {
                            m_TutoStepGui.SetTutoElement(1);
                        }
                    }
                }
                break;

            case 1:
                {
                    if (NSceneHeroRootGui.sm_Instance != null)
                    {
						if (m_BtnNextObj != null)
                        {
                            // Puts the button over detail-menu toggle 2, but only when the menu
                            // has at least three toggles.
                            NSceneHeroV3RootGui rootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;

                            NHeroDetailMenuGui detailMenu = rootGui.CurHeroDetailMenuGui;

                            if (detailMenu != null && detailMenu.m_TgMenuList != null && detailMenu.m_TgMenuList.Length > 2)
                            {
                                m_BtnNextObj.transform.position = detailMenu.m_TgMenuList[2].transform.position;
                            }
                        }
                    }
                }
                break;

            case 2:
                {
                    // Waits for the detail menu index to become 2, then skips straight to element
                    // 3.
                    if (NRtHeroManager.sm_RtInstance != null && NRtHeroManager.sm_RtInstance.m_SelectedDetailMenuIndex == 2)
                    {
                        m_TutoStepGui.SetTutoElement(3);
                    }
                }
                break;

            case 3:
                break;

            default:
                break;
        }
	}

	// common
	public override void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
        base.BeginTutoElement(prentTutoStepGui);

        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                var itemInven = NItemInven.sm_Instance;
                // Types are tried in ascending order, and the first owned item wins.
                for (int i = 41; i < 47; ++i)
                {
                    m_SkillEnhanceItemInst = itemInven.FindItemInstByType((NItemType)i);
                    if (m_SkillEnhanceItemInst != null)
                    {
                        break;
                    }
                }
                // With no material owned, the tutorial is finished and the rest of this element's
                // setup is skipped.
                if (m_SkillEnhanceItemInst == null)
				{
					if (NTutorialManagerGui.sm_Instance != null)
					{
						NTutorialManagerGui.sm_Instance.TryFinishTutorial();
					}
					return ;
				}

                // Maps the material's item type to its attribute. Types not listed leave None.
                var att = NAttribute.None;
                switch (m_SkillEnhanceItemInst.ItemData.m_ItemType)
                {
                    case NItemType.MatSkillWater: att = NAttribute.Water; break;
                    case NItemType.MatSkillFire: att = NAttribute.Fire; break;
                    case NItemType.MatSkillWind: att = NAttribute.Wind; break;
                    case NItemType.MatSkillEarth: att = NAttribute.Earth; break;
                    case NItemType.MatSkillDark: att = NAttribute.Dark; break;
                    case NItemType.MatSkillLight: att = NAttribute.Light; break;
                }
                break;

            case 1:
                {
                    // If the detail menu already shows index 2 when element 1 begins, the tutorial
                    // jumps to element 3.
                    if (NRtHeroManager.sm_RtInstance != null && NRtHeroManager.sm_RtInstance.m_SelectedDetailMenuIndex == 2)
                    {
                        m_TutoStepGui.SetTutoElement(3);
                    }
                }
                break;

            case 2:
                break;

            case 3:
                {
                    if (m_BtnNextObj != null)
                    {
                        // Element 3 expects an NSkillInvenGui on m_BtnNextObj. It loads the hero
                        // manager's current player detail into it and refreshes it.
                        m_SkillInvenGui = m_BtnNextObj.GetComponent<NSkillInvenGui>();
                    }
                    if (m_SkillInvenGui != null)
                    {
                        m_SkillInvenGui.Player = NRtHeroManager.sm_RtInstance.PlayerDetail;
                        m_SkillInvenGui.UpdateSkillInvenGui();
                    }
                }
                break;

            default:
                break;
        }
	}
	public override void EndTutoElement()
	{
        base.EndTutoElement();
	}

    // event function
    public override void OnFinishTutorial()
    {
        if (NHeroManager.sm_Instance != null)
        {
            // Sends the hero manager back to its previous stage once the tutorial ends.
            NHeroManager.sm_Instance.ChangeToPreStage();
        }
    }
    public override void OnFinishTalk()
    {
	}

	public override bool DoNextTutoElement()
	{
        switch (m_TutoStepGui.TutoElementIndex)
        {
            case 0:
                {
                    // Reports false instead of acting while a cutscene is playing, or when element
                    // 0 has not yet found a card widget.
                    if (NHeroManager.sm_Instance != null && NHeroManager.sm_Instance.m_PresentCutScene != null && NHeroManager.sm_Instance.m_PresentCutScene.IsPlaying == true)
                    {
                        return false;
                    }
                    if (m_CardInstInfo != null)
                    {
                        m_CardInstInfo.OnClick_Pic();
                    }
                    else
                    {
                        return false;
                    }
                }
                break;

            case 1:
                {
                    NSceneHeroV3RootGui rootGui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;

                    if (rootGui != null)
                    {
                        NHeroDetailMenuGui detailMenu = rootGui.CurHeroDetailMenuGui;

                        if (detailMenu != null)
                        {
                            // Turns on toggle 2, the same index Update places the button over and
                            // element 2 waits for.
                            detailMenu.m_TgMenuList[2].value = true;
                        }
                    }
                }
                break;
            case 2:
                break;
            case 3:
                {
                    if (m_SkillInvenGui != null)
                    {
                        // Presses skill slot 1 of the inventory prepared when element 3 began.
                        m_SkillInvenGui.OnClick_Skill(1);
                    }
                }
                break;

            default:
                break;
        }
		// Every path that does not return false above reports true.
		return true;
	}
}
