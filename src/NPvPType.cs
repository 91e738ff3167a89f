/*
 * Builds two rows of icons showing the battle order of every player from both teams, one ordered
 * by SkillOrder and one by UltiOrder. UpdateOrder empties both grids and merges the user list from
 * NDeckManager with the enemy list from NEnemyManager. It then sorts the merged list and spawns
 * one NChallengeOrderIcon per player whose AI is an NBattleBehaviourAi. Each icon gets the card
 * picture, the order number and a team-colored frame, and Reposition then lays out each grid.
 */
#region Import

using UnityEngine;

#endregion

//----------------------------------------------------------------------
// @CLASS  : NChallengeOrderGui
//----------------------------------------------------------------------
public class NChallengeOrderGui : MonoBehaviour
{
    /// <summary>
    /// The prefab needs an NChallengeOrderIcon component to be filled in; without it, the child is
    /// still added but left blank.
    /// </summary>
    public GameObject m_ChallengeOrderIconPrefab;

    public UIGrid m_GridSkillOrder;
    public UIGrid m_GridUltiOrder;

    #region Unity CallBacks
    void Start()
    {
    }

    #endregion Unity CallBacks

    public void UpdateOrder()
    {
        // 오더 리스트 비워주기
        if (m_GridSkillOrder != null)
        {
            // Destroying the old icons first keeps repeated calls from stacking duplicates.
            NGUITools.DestroyChildren(m_GridSkillOrder.transform);
        }

        if (m_GridUltiOrder != null)
        {
            NGUITools.DestroyChildren(m_GridUltiOrder.transform);
        }

        // 유저, 적 합치기
        // 양측의 정보를 합쳐서 통합된 리스트를 만든다.
        var unionList = new System.Collections.Generic.List<NPlayer>();

        // A missing manager or list just leaves that team out; if both are missing, the grids stay
        // empty.
        if (NDeckManager.sm_Instance != null)
        {
            var userList = NDeckManager.sm_Instance.GetPlayerList();
            if (userList != null)
            {
                unionList.AddRange(userList);
            }
        }
                  

        if (NEnemyManager.sm_Instance != null)
        {
            var enemyList = NEnemyManager.sm_Instance.GetPlayerList();
            if (enemyList != null)
            {
                unionList.AddRange(enemyList);
            }
        }

        // 정렬
        unionList.Sort((NPlayer a, NPlayer b) =>
        {
            if (a == null || b == null)
                return 0;

            var ai_a = a.m_Ai as NBattleBehaviourAi;
            var ai_b = b.m_Ai as NBattleBehaviourAi;

            if (ai_a == null || ai_b == null)
                return 0;

            if (ai_a.SkillOrder > ai_b.SkillOrder)
                return 1;
            else if (ai_a.SkillOrder < ai_b.SkillOrder)
                return -1;

            return 0;
        });

        // 리스트 스폰
        // 스킬 오더
        if (m_ChallengeOrderIconPrefab != null && m_GridSkillOrder != null)
        {
            // Players without an NBattleBehaviourAi get no icon.
            for (int index = 0; index < unionList.Count; index++)
            {
                if (unionList[index] == null)
                    continue;

                var ai = unionList[index].m_Ai as NBattleBehaviourAi;
                if (ai == null)
                    continue;

                var iconGo = NGUITools.AddChild(m_GridSkillOrder.gameObject, m_ChallengeOrderIconPrefab);
                var icon = iconGo.GetComponent<NChallengeOrderIcon>();
                if (icon != null)
                { 	
                    if (icon.m_SpPic != null)
                    {
                        icon.m_SpPic.atlas = unionList[index].CardInst.CardData.GetCardAtlas();
                        icon.m_SpPic.spriteName = unionList[index].CardInst.CardData.GetCardSpriteName();
                    }

                    if (icon.m_TxOrder != null)
                    {
                        icon.m_TxOrder.text = ai.SkillOrder.ToString();
                    }

                    if (icon.m_SpFrame != null)
                    {
                        // A blue frame marks the user's team, and red marks every other team flag.
                        if (unionList[index].TeamFlag == NTeamFlag.User)
                            icon.m_SpFrame.color = Color.blue;
                        else
                            icon.m_SpFrame.color = Color.red;
                    }
                }
            }

            // Reposition lays out the newly added children in the grid.
            m_GridSkillOrder.Reposition();
        }

        // 궁 오더
        unionList.Sort((NPlayer a, NPlayer b) =>
        {
            if (a == null || b == null)
                return 0;

            var ai_a = a.m_Ai as NBattleBehaviourAi;
            var ai_b = b.m_Ai as NBattleBehaviourAi;

            if (ai_a == null || ai_b == null)
                return 0;

            if (ai_a.UltiOrder > ai_b.UltiOrder)
                return 1;
            else if (ai_a.UltiOrder < ai_b.UltiOrder)
                return -1;

            return 0;
        });

        if (m_ChallengeOrderIconPrefab != null && m_GridUltiOrder != null)
        {
            for (int index = 0; index < unionList.Count; index++)
            {
                if (unionList[index] == null)
                    continue;

                var ai = unionList[index].m_Ai as NBattleBehaviourAi;
                if (ai == null)
                    continue;

                var iconGo = NGUITools.AddChild(m_GridUltiOrder.gameObject, m_ChallengeOrderIconPrefab);
                var icon = iconGo.GetComponent<NChallengeOrderIcon>();
                if (icon != null)
                {
                    if (icon.m_SpPic != null)
                    {
                        icon.m_SpPic.atlas = unionList[index].CardInst.CardData.GetCardAtlas();
                        icon.m_SpPic.spriteName = unionList[index].CardInst.CardData.GetCardSpriteName();
                    }

                    if (icon.m_TxOrder != null)
                    {
                        icon.m_TxOrder.text = ai.UltiOrder.ToString();
                    }

                    if (icon.m_SpFrame != null)
                    {
                        if (unionList[index].TeamFlag == NTeamFlag.User)
                            icon.m_SpFrame.color = Color.blue;
                        else
                            icon.m_SpFrame.color = Color.red;
                    }
                }
            }

            m_GridUltiOrder.Reposition();
        }
    }
}

//==============================================================================
// @CLASS  : NChallengeOrderIcon
//==============================================================================
public class NChallengeOrderIcon : MonoBehaviour
{
    /// <summary>
    /// UpdateOrder fills these references: the frame with the team color, the picture with the card
    /// sprite and the label with the order number.
    /// </summary>
    public UISprite m_SpFrame;
    public UISprite m_SpPic;
    public UILabel m_TxOrder;

    #region Unity CallBacks
    void Start()
    {
    }

    #endregion Unity CallBacks
}
