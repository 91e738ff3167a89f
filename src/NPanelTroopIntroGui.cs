/*
 * Shows the troop-intro text for the current wave. Once the intro animation ends, it polls every
 * half second until the deck manager reports it is ready to battle, then sets the battle-begin
 * state and destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPanelTroopIntroGui : NPanelGuiBase
{
    [SerializeField] public UILabel m_txTroopIntro = null;
    
    protected override void Start()
    {
        base.Start();
    }

    public void OnEndOfAnimation()
    {
        StartCoroutine(SetGameState_BattleBegin());
    }

    /// <summary>
    /// The loop ends when the deck is ready, or on the first check when no game manager exists, and
    /// the panel is destroyed in both cases.
    /// </summary>
    IEnumerator SetGameState_BattleBegin()
    {
        bool bChangeBattleState = false;
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // With no deck manager the flag stays false, so polling continues for as long as a
            // game manager exists.
            if (NDeckManager.sm_Instance != null)
            {
                bChangeBattleState = NDeckManager.sm_Instance.IsReadyToBattle();
            }
            if (NGameManager.sm_GameManager != null)
            {
                if (true == bChangeBattleState)
                {
                    NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_BattleBegin);
                }
            }
            else
            {
                bChangeBattleState = true;
            }

            if (true == bChangeBattleState)
                break;
        }

        Destroy(this.gameObject);

        yield return null;
    }

    public override void UpdatePanelGuiText()
    {
        int _WavIndex = 0;
        if (NDeckManager.sm_Instance != null)
        {
            _WavIndex = NDeckManager.sm_Instance.m_WaveIndex;
        }

        if (null != m_txTroopIntro)
        {
            // Waves 0 to 2 each have their own text, and higher indexes get the generic text.
            // Without a deck manager the index stays 0, so the first-troop text is shown.
            switch (_WavIndex)
            {
                case 0:
                    m_txTroopIntro.text = NUtil.Localize("Label_Invade_Troop_1_Move");
                    break;
                case 1:
                    m_txTroopIntro.text = NUtil.Localize("Label_Invade_Troop_2_Move");
                    break;
                case 2:
                    m_txTroopIntro.text = NUtil.Localize("Label_Invade_Troop_3_Move");
                    break;
                default:
                    m_txTroopIntro.text = NUtil.Localize("Label_Invade");
                    break;
            }
        }

    }
}
