/*
 * Shows one step of an adventure-school achievement line. The slot holds its own data key and step
 * and compares the achievement unit's current step with it to decide whether the step is past,
 * ahead or current. UpdateGui uses this to set the lock, shortcut, active marker and progress
 * slider. The click handlers open a detail view for this step.
 */
using UnityEngine;

public class NAdventureSchoolObjGui : NAchieveObjectGui
{
    public GameObject m_Lock;
    public GameObject m_Active;

    private int m_DataKey;
    public override int DataKey
    {
        get { return m_DataKey; }
        set { m_DataKey = value; }
    }
    private ushort m_Step;
    public override ushort Step
    {
        get { return m_Step; }
        set { m_Step = value; }
    }

    public override NAchieveState State
    {
        get
        {
            // If the unit is past this step the state is Rewarded; if it is before it, None; if
            // they are equal, the base state is used. E.g. at unit step 3, slot 2 is Rewarded,
            // slot 4 is None and slot 3 uses the base state.
            if (Unit != null)
            {
                if (Unit.Step > Step) return NAchieveState.Rewarded;
                if (Unit.Step < Step) return NAchieveState.None;
            }
            return base.State;
        }
    }

    public override void UpdateGui()
    {
        // With isHide true, the lock and shortcut start out shown until a unit says otherwise.
        const bool isHide = true;

        base.UpdateGui();

        bool isActive_SwitchOff = isHide;
        bool isActive_Shortcut = isHide;
        bool isCanProgress = false;
        {
            if (Unit != null)
            {
                // The step is locked when the unit has not reached it or the unit is a local
                // object. Only the current step can progress, and a rewarded step cannot.
                isActive_SwitchOff = Unit.Step < Step || Unit.IsLocalObject == isHide;
                isCanProgress = (Unit.Step == Step);
            }
            if (State == NAchieveState.Rewarded)
                isCanProgress = false;

            // The shortcut is hidden when the step has no target scene.
            if (GetTargetSceneStage(false) == NSceneStage.SceneStage_None)
                isActive_Shortcut = false;
        }

        {
            if (m_Lock != null)
                m_Lock.SetActive(isActive_SwitchOff);
            if (m_Shortcut != null)
                m_Shortcut.isEnabled = !isActive_SwitchOff;
            // Shortcut visibility is changed only while the state is below Complete.
            if (State < NAchieveState.Complete && m_Shortcut != null)
                m_Shortcut.gameObject.SetActive(isActive_Shortcut);
            if (m_Active != null)
                m_Active.SetActive(isCanProgress);
        }

        {
            bool bCountType = false;
            uint count = 0;
            uint countMax = 0;
            if (AchieveData != null && Unit != null)
            {
                // The shared unit's step is swapped to this slot's step only to read its progress
                // and is then restored. Past steps show full, future steps show zero, and only the
                // current step shows the slider.
                ushort origStep = Unit.Step;
                Unit.Step = Step;
                AchieveData.GetAchieveProgress(Unit, out count, out countMax);

                if (origStep > Step)
                    count = countMax;
                else if (origStep < Step)
                    count = 0;

                if (origStep == Step)
                    bCountType = Unit.IsCountType();

                Unit.Step = origStep;
            }

            if (m_CountSlider != null)
            {
                m_CountSlider.gameObject.SetActive(bCountType);

                if (bCountType == true)
                {
                    // E.g. 3 of 4 gives 0.75; the clamp caps any overshoot at 1.
                    m_CountSlider.value = Mathf.Clamp((float)count / (float)countMax, 0, 1);
                    if (m_Count != null)
                        m_Count.text = string.Format("{0} / {1}", count, countMax);
                }
            }
        }
    }

    public void OnClick_ViewDetail()
    {
        if (NAdventureSchoolDlgGui.sm_Instance != null)
        {
            if (Unit == null)
            {
                NAdventureSchoolDlgGui.sm_Instance.UpdateDetailView(DataKey, Step);
            }
            else
            {
                NAdventureSchoolDlgGui.sm_Instance.UpdateDetailView(Unit, Step, DataKey);
            }
        }
    }

    public override void OnClick_ShortCut()
    {
        if(Unit == null)
            return;

        // The shortcut works only once the unit has reached this step.
        bool isActive_SwitchOff = Unit.Step < Step;

        if (!isActive_SwitchOff)
        {
            base.OnClick_ShortCut();
        }
    }

    public void OnClick_OpenDetailDlg()
    {
        NAchieveDetailDlgGui guiDlg = null;
        // A detail dialog is pushed only when none is open. If one already exists, guiDlg stays
        // null and it is not updated.
        if (NAchieveDetailDlgGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
        {
            GameObject gui = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchieveDetailDlgV2Prefab.prefab", GameLoad.CachingType.Mortality_LoadStep);

            if (gui != null)
                guiDlg = gui.GetComponent<NAchieveDetailDlgGui>();
        }

        if (guiDlg != null)
        {
            guiDlg.UpdateGui(Unit, Step);
        }
    }
}
