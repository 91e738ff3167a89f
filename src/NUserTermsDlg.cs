/*
 * Shows a terms dialog with two web views, and its OK button stays disabled until both agreement
 * toggles are checked. OnClick_TermCheck re-evaluates the toggles on each click. OkButtonEnable
 * animates the button's alpha and switches it on or off. Accepting stores the consent, shows a
 * timestamped confirmation on mobile, closes the dialog, and restarts the platform sign-in through
 * NTitleManager.
 */
using UnityEngine;
using System;

/// <summary>
/// popup info.
/// </summary>
public class NUserTermsDlg : NGuiBase
{
    public NGreeWebview m_view1;
    public NGreeWebview m_view2;

    public UIButton    m_BtnOk;
    public TweenAlpha  m_TwAlphaBtnOk;
    public UIToggle    m_TermToggle1;
    public UIToggle    m_TermToggle2;

    /// <summary>
    /// Constructor.
    /// </summary>
    public NUserTermsDlg()
    {
    }

    /// <summary>
    /// initialize.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        OkButtonEnable(false);
    }

    /// <summary>
    /// Returns without changes when the button already has the requested state, so the fade does
    /// not replay. The tween restarts from factor 0 on each real change.
    /// </summary>
    void OkButtonEnable(bool btn)
    {
        if (m_BtnOk != null)
        {
            if (m_BtnOk.enabled == btn)
                return;
        }

        if (m_TwAlphaBtnOk != null)
        {
            if (btn == true)
            {
                m_TwAlphaBtnOk.from = 0.3f;
                m_TwAlphaBtnOk.to   = 1.0f;
            }
            else
            {
                m_TwAlphaBtnOk.from = 1.5f;
                m_TwAlphaBtnOk.to   = 0.3f;
            }

            m_TwAlphaBtnOk.tweenFactor = 0.0f;
            m_TwAlphaBtnOk.enabled = true;
        }

        if (m_BtnOk != null)
            m_BtnOk.enabled = btn;
    }

    /// <summary>
    /// Windows builds only record consent and close. Other platforms hide the web views, show the
    /// confirmation, close the dialog, then restart sign-in.
    /// </summary>
    public void OnClick_Ok()
    {
        NConfigManager.UserTerms = 1;

        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer)
        {
            OnClick_Close();
        }
        else
        {
            if (m_view1 != null && m_view2 != null)
            {
                m_view1.SetVisibility(false);
                m_view2.SetVisibility(false);
            }

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    // The confirmation message formats the current time using a localized pattern.
                    // Android shows it as a toast and iOS as a popup, both with the value 3. Other
                    // platforms show nothing.
                    NPermissionInterface.Instance.showToast(string.Format(NUtil.Localize("Label_UserTerms_And"), DateTime.Now.ToString(NUtil.Localize("Message_DateTimeString"))), 3);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    NPopupBlackMessageBox.OpenPopupBlackMessageBox(3, string.Format(NUtil.Localize("Label_UserTerms_Ios"), DateTime.Now.ToString(NUtil.Localize("Message_DateTimeString"))));
                    break;
            }

            OnClick_Close();

            if (NTitleManager.sm_Instance != null)
            {
                NTitleManager.sm_Instance.StartPlatformSignIn();
            }
        }
    }

    public void SetURL(string viewurl1, string viewurl2)
    {
        if (m_view1 != null && m_view2 != null)
        {
            m_view1.SetURL(viewurl1, true);
            m_view2.SetURL(viewurl2, true);
        }
    }

    /// <summary>
    /// When either toggle is unassigned, the button state is left unchanged.
    /// </summary>
    public void OnClick_TermCheck()
    {
        if(m_TermToggle1 != null && m_TermToggle2 != null)
        {
            if(m_TermToggle1.value && m_TermToggle2.value)
            {
                OkButtonEnable(true); 
            }
            else
            {
                OkButtonEnable(false);
            }
        }
    }
}
