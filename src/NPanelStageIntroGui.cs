/*
 * Waits one second after the intro animation ends, then moves the game manager into the intro-wave
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPanelStageIntroGui : NPanelGuiBase
{
    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {
    }

    public void OnEndOfAnimation()
    {
        StartCoroutine(SetGameState_IntroWave());
    }

    IEnumerator SetGameState_IntroWave()
    {
        // The loop runs only once and serves just for the one-second wait.
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            break;
        }
        if (NGameManager.sm_GameManager != null)
            NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_IntroWave);

        yield return null;
    }
}
