/*
 * Holds a static reference to the live guild war help dialog. Awake sets it and OnDestroy clears
 * it; everything else defers to the base class.
 */
using UnityEngine;

public class NPanelGuildWarHelpDlg : NGuiBase
{

    public static NPanelGuildWarHelpDlg sm_Instance = null;


    public NPanelGuildWarHelpDlg()
    {
    }

    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }
}
