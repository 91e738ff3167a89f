/*
 * Popup that, in Adventure mode and only after the clear and repeat checks pass, appears about one
 * time in ten. It places its button at a random horizontal position and picks a random sprite for
 * m_Adv from m_AdvList.
 */
using System;
using UnityEngine;

public class NPanelRandScreenGui : NGuiBase
{
    public UIWidget m_AbleRandRect;
    public GameObject m_Button;
    public UISprite m_Adv;

    public string[] m_AdvList;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        RandPosition();

        // The int overload of Random.Range excludes its maximum, so the result is always a valid
        // index into m_AdvList.
        if(m_Adv != null && m_AdvList != null && m_AdvList.Length > 0)
            m_Adv.spriteName = m_AdvList[UnityEngine.Random.Range(0, m_AdvList.Length)];
    }

    public void RandPosition()
    {
        if (m_Button != null)
        {
            Vector3 pos = m_Button.transform.localPosition;
            if (m_AbleRandRect != null)
            {
                // The int Random.Range excludes its maximum. For a width of 800 this gives 0 to
                // 799 minus 400, i.e. -400 to 399, centring the range on zero.
                int rand = UnityEngine.Random.Range(0, (int)m_AbleRandRect.width) - ((int)m_AbleRandRect.width / 2);
                pos.x = rand;
            }
            else
            {
                // Without the rect, one of three fixed x positions is chosen with equal odds.
                int rand = UnityEngine.Random.Range(0, 3);
                switch (rand)
                {
                    case 0:
                        pos.x = -400;
                        break;
                    case 1:
                        pos.x = 0;
                        break;
                    case 2:
                        pos.x = 400;
                        break;
                }
            }

            m_Button.transform.localPosition = pos;
        }
    }

    public static void OpenRandom()
    {
        NGameMode cur_mode = NGameMode.None;
        if (NGameManager.sm_GameManager != null)
        {
            cur_mode = NGameManager.sm_GameManager.GetGameMode();
        }
        if (NGameMode.Adventure != cur_mode)
        {
            return;
        }

        bool bRepeateGame = false;
        bool bRepeatCount = false;
        string strGameCount = string.Empty;
        if (NRepeatGameInven.sm_Instance != null)
        {
            bRepeateGame = NRepeatGameInven.sm_Instance.IsRepeatGame(cur_mode);
            // True when no repeat-done option is stored for the mode.
            bRepeatCount = NRepeatGameInven.sm_Instance.GetRepeatDoneOption(cur_mode) == null;
        }
        // Returns early unless IsClearStage reports Adventure with 70 as cleared.
        if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearStage(NStageDepth.Adventure, 70) == false)
        {
            return;
        }
        // Skipped while a repeat game is running with no repeat-done option set.
        if(bRepeateGame && bRepeatCount)
        {
            return;
        }

        float fRand = UnityEngine.Random.Range(0f, 1f);
      // The float Random.Range includes both ends. Values in (0, 0.1] open the panel, which
      // happens on roughly ten percent of calls.
      if(fRand > 0 && fRand <= 0.1f)
      {
          if (NManagerBase.sm_BaseInstance != null)
          {
              NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NPanelRandScreenGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
          }
      }
    }
}
