/*
 * A small chooser with two actions. Pull checks the Gold authority and opens the member selection
 * dialog unless one is open; Put opens the guild storage in deposit mode. Both then close this
 * dialog. sm_Instance holds the live instance between Awake and OnDestroy.
 */
using UnityEngine;

public class NGuildStorageOpnerDlg : NGuiBase 
{
    public static NGuildStorageOpnerDlg sm_Instance = null;

    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void OnClick_Pull()
    {
        if (NGuildInven.sm_Instance != null)
        {
            // Without the Gold authority a notice shows and the chooser stays open; without an
            // NGuildInven instance the check is skipped.
            if (!NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Gold))
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
                return;
            }            
        }

        NGuildMemberFrameGui memList = NGuildMemberFrameGui.sm_Instance;
       
        if (memList == null && NManagerBase.sm_BaseInstance != null)
        {
            GameObject obj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/guild/NPanelGuildMemberSelectDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (obj != null)
            {
                memList = obj.GetComponent<NGuildMemberFrameGui>();
            }
        }

        OnClick_Close();
    }

    public void OnClick_Put()
    {
        NGuildStorageDlg.OpenStorage(NGuildStorageDlg.NGuildStorageMode.In);
        OnClick_Close();
    }
}
