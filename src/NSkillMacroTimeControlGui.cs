using UnityEngine;

/// <summary>
/// 스킬 매크로(자동실행) 시간 조절용 Gui
/// </summary>
public class NSkillMacroTimeControlGui : MonoBehaviour 
{
    // 위로 입력
    public bool m_IsUp;

    protected bool m_Press;
    protected float m_ProcTime;

    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Holding the button repeats the step every 0.5 s; unscaled time keeps it working while
        // time scale is 0. The first repeat comes after 0.5 s of holding.
        if (m_Press)
        {
            m_ProcTime += Time.unscaledDeltaTime;
            if (m_ProcTime >= 0.5f)
            {
                m_ProcTime = 0.0f; 
                if (m_IsUp == true)
                {
                    // 갱신 처리.
                    if (NPanelSkillMacroTimeDlg.sm_Instance != null)
                        NPanelSkillMacroTimeDlg.sm_Instance.OnClick_TimeUp();
                }
                else
                {
                    // 갱신 처리.
                    if (NPanelSkillMacroTimeDlg.sm_Instance != null)
                        NPanelSkillMacroTimeDlg.sm_Instance.OnClick_TimeDn();
                }
            }
        }

	}

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_Press = true;
            // Restarting the timer on each press keeps a short tap from firing a repeat step.
            m_ProcTime = 0.0f;
        }
        else
        {
            m_Press = false;
        }
    }
}
