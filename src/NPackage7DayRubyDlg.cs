/*
 * Ruby seven-day package dialog that hosts an NPackageAttendanceGui. Start looks up the product
 * for the seven-day package attendance type, passes its product index (0 when none is found) to
 * Init, and then draws it. UpdatePage redraws it later, and the policy button opens the shop's
 * policy page.
 */
using UnityEngine;

public class NPackage7DayRubyDlg : NGuiBase
{

    public static NPackage7DayRubyDlg sm_Instance = null;

    public NPackageAttendanceGui m_PackageAttendance;

    // Use this for initialization
    protected void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (m_PackageAttendance != null)
        {
            int _product
                = 0;

            NProductData productData
                = NShopPackageInven.sm_Instance.GetProductDataFromAttenceType(NAttendanceData.NAttendanceType.PackageDay7);
            if ( productData != null )
            {
                _product = productData.m_ProductIndex;
            }

            // init
            m_PackageAttendance.Init(_product);
            m_PackageAttendance.UpdateGui();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void UpdatePage()
    {
        if (m_PackageAttendance != null)
        {
            m_PackageAttendance.UpdateGui();
        }
    }

    public void OnClick_Policy()
    {
        if (NShopInven.sm_Instance != null)
            NShopInven.sm_Instance.OpenWebPagePolicy();
    }
}
