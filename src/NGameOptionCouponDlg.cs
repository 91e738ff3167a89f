/*
 * Takes a coupon code typed into an input field and starts a session coroutine that redeems it,
 * passing a coupon platform tag derived from the login platform and a text name for the running
 * OS. The result comes back through SetResultMsg. The open dialog registers itself in the static
 * sm_Instance on Awake and clears it on OnDestroy, so other code can reach it to report a result.
 */
using UnityEngine;

public class NGameOptionCouponDlg : NGuiBase
{
    /// <summary>
    /// Holds the live dialog between Awake and OnDestroy and is null otherwise, so callers must
    /// check it before reporting a result.
    /// </summary>
    public static NGameOptionCouponDlg sm_Instance = null;

    public UIInput			m_UiCoupon;
    public UILabel			m_TxResult;
    // Use this for initialization
    protected virtual void Awake()
    {
        sm_Instance = this;
    }
    protected override void	Start ()
	{
		base.Start();
        if (m_TxResult != null)
        {
            // Cleared so no stale result shows when the dialog opens.
            m_TxResult.text = string.Empty;
        }
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
        sm_Instance = null;
    }

    public void SetResultMsg(int code, string msg)
    {
        if(m_TxResult != null)
        {
            // Code 0 is shown in white and any other code in red; the message text is set in both
            // cases, so code 3 shows msg in red.
            if(code == 0)
            {
                m_TxResult.color = Color.white;
            }
            else
            {
                m_TxResult.color = Color.red;
            }
            m_TxResult.text = msg;
        }
    }
    public void OnClick_Submit()
    {
        // A missing or empty input sends nothing and shows no message.
        if(m_UiCoupon == null || string.IsNullOrEmpty(m_UiCoupon.value))
            return;

        // Starts at None, so a login platform not listed below is also sent as None; Line and Band
        // both map to withNaver.
        Coupon_platformCode coupon_platformCode = Coupon_platformCode.None;
        PlatformCode platformCode = (PlatformCode)NConfigManager.LoginPlatformCode;
        if (platformCode == PlatformCode.AOS)
            coupon_platformCode = Coupon_platformCode.GooglePlay;
        else if (platformCode == PlatformCode.Kakao)
            coupon_platformCode = Coupon_platformCode.forKakao;
        else if (platformCode == PlatformCode.Line || platformCode == PlatformCode.Band)
            coupon_platformCode = Coupon_platformCode.withNaver;
        else if (platformCode == PlatformCode.FaceBook)
            coupon_platformCode = Coupon_platformCode.Facebook;
        else if (platformCode == PlatformCode.Dev)
            coupon_platformCode = Coupon_platformCode.OneAccount;
        else if (platformCode == PlatformCode.IOS)
            coupon_platformCode = Coupon_platformCode.GameCenter;
        else if (platformCode == PlatformCode.Guest)
            coupon_platformCode = Coupon_platformCode.None;

        string code = m_UiCoupon.value;

        // Starts as "Etc" so an OSCode value outside the switch still yields a name.
        string osCode = "Etc";
        OSCode os = NApplication.GetOScode();
        switch (os)
        {
            case OSCode.Android:
                osCode = "Android";
                break;
            case OSCode.iOs:
                osCode = "iOS";
                break;
            case OSCode.Tizen:
                osCode = "Tizen";
                break;
            case OSCode.Windows:
                osCode = "Windows";
                break;
            case OSCode.Etc:
                osCode = "Etc";
                break;
        }

        // Without a session the request is dropped with no message. The coroutine runs on the
        // session object, so Unity ties it to the session's lifetime rather than this dialog's.
        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CouponReward(code, coupon_platformCode, osCode));
        }
    }
}
