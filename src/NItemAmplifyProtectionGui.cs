/*
 * Shows the confirmation dialog for amplifying an item, with an option to spend protection items.
 * Load_Gui stores the item and its materials. It also counts the protection items the player holds
 * against the number the next amplify level needs, and builds the protection material list only
 * when enough are held. After one frame it fills in the success chance, the failure warning and
 * the counts. OnClick_Amplify starts the session's amplify request, with or without the protection
 * list, closes the dialog, and ignores any further clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NItemAmplifyProtectionGui : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code can reach the open dialog.
    /// </summary>
    public static NItemAmplifyProtectionGui sm_Instance;

    protected NItemData m_ItemData = null;
    protected NItemInstance m_ItemInstance = null;

    public UISprite m_Sprite;
    public UILabel m_LbChance;
    public UILabel m_LbWarning;
    public UILabel m_LbHaveValue;
    public UILabel m_LbCostValue;
    public GameObject m_ProtectToggle;
    public UIToggle m_btnToggle;
    public UIButton m_btnAmplify;

    /// <summary>
    /// Replaced by the caller's list in Load_Gui and passed unchanged to the amplify request.
    /// </summary>
    List<NetUseMaterial> m_useMaterialList = new List<NetUseMaterial>();
    /// <summary>
    /// Stays empty unless Load_Gui finds that enough protection items are held.
    /// </summary>
    List<NetUseMaterial> m_useProtectList = new List<NetUseMaterial>();
    
    private int m_haveProtectionCount = 0;
    private int m_useProtectionCount = 0;
    /// <summary>
    /// Set after the first request, so repeated clicks cannot send a second amplify.
    /// </summary>
    private bool m_bOnClick_Amplify = false;
    public void Awake()
    {
        sm_Instance = this;
        if (m_LbHaveValue != null)
            m_LbHaveValue.text = "0";

        if (m_LbCostValue != null)
            m_LbCostValue.text = "0";
    }
    protected override void Start()
    {
        base.Start();
        if(m_btnToggle != null)
            m_btnToggle.value = true;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }
	
    /// <summary>
    /// Counts are reset first, so an early exit on null data leaves both at zero.
    /// </summary>
    public IEnumerator Load_Gui(NItemInstance data, List<NetUseMaterial> useMaterialList)
    {
        m_haveProtectionCount = 0;
        m_useProtectionCount = 0;

        if (data == null)
        {
            Debug.LogError("ItemInst is null");
            yield break;
        }

        m_ItemInstance = data;
        m_ItemData = data.ItemData;
        m_useMaterialList = useMaterialList;

        if (NDataManager.sm_Instance)
        {
            // The icon shows the protection item type, not the item being amplified.
            NItemData itemData = NDataManager.sm_Instance.FindItemDataByType(NItemType.BrokeAmplifyProtect);
            if (itemData != null && m_Sprite && itemData != null)
            {
                m_Sprite.atlas = itemData.GetItemAtlas();
                m_Sprite.spriteName = itemData.GetItemSpriteName();
            }
        }

        if (NItemInven.sm_Instance != null)
        {
            m_haveProtectionCount = NItemInven.sm_Instance.GetItemInstCountByType(NItemType.BrokeAmplifyProtect);
        }

        // Asks for the requirement at the current amplify level plus one, the level being
        // attempted. An item at +4 asks for +5.
        m_useProtectionCount = NDataManager.sm_Instance.UseProtectTicket(m_ItemInstance.GetItemAmplify() + 1);

        // Example: 3 needed and 2 held leaves the list untouched, so it cannot be spent.
        if(m_useProtectionCount > 0 && m_useProtectionCount <= m_haveProtectionCount)
        {
            m_useProtectList = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.BrokeAmplifyProtect, m_useProtectionCount);
        }

        // The labels are filled only after the end of the frame.
        yield return new WaitForEndOfFrame();
        UpdateGui();

        yield return null;
    }
    /// <summary>
    /// Reads all four rates for the level being attempted. At 100 percent success or more the
    /// warning is cleared. Otherwise a reset rate takes priority over a down rate, then the
    /// no-change message. Success 70, down 20 and reset 5 shows the reset message.
    /// </summary>
    void UpdateGui()
    {
        int successPercent = NDataManager.sm_Instance.GetSuccessPersent(m_ItemInstance.GetItemAmplify() + 1);
        int failPercent = NDataManager.sm_Instance.GetFailPersent(m_ItemInstance.GetItemAmplify() + 1);
        int downPercent = NDataManager.sm_Instance.GetDownPersent(m_ItemInstance.GetItemAmplify() + 1);
        int resetPercent = NDataManager.sm_Instance.GetResetPersent(m_ItemInstance.GetItemAmplify() + 1);

        if (m_LbChance != null)
        {
            m_LbChance.text = string.Format(NUtil.Localize("Fomat_Amplify_Success_Percent"), successPercent);
            if(successPercent >= 100)
            {
                m_LbWarning.text = string.Empty;
            }
            else
            {
                string message = NUtil.Localize("Message_Amplify_Fail_NoChange");

                if(resetPercent > 0)
                {
                    message = NUtil.Localize("Message_Amplify_Fail_Down_Reset");
                }
                else if(downPercent > 0)
                {
                    message = NUtil.Localize("Message_Amplify_Fail_Down");
                }
                m_LbWarning.text = message;
            }
        }
            
        // The counts are written only when positive. Otherwise the labels keep the "0" set in
        // Awake.
        if (m_LbHaveValue != null && m_haveProtectionCount > 0)
            m_LbHaveValue.text = NUtil.GetMoneyString(m_haveProtectionCount.ToString());

        if (m_LbCostValue != null && m_useProtectionCount > 0)
            m_LbCostValue.text = NUtil.GetMoneyString(m_useProtectionCount.ToString());

        // The toggle is shown and switched on only when protection is required. Otherwise it is
        // hidden, switched off, and the count is forced to 0.
        if (m_useProtectionCount > 0)
        {
            if (m_ProtectToggle != null)
                m_ProtectToggle.SetActive(true);
            if (m_btnToggle != null)
                m_btnToggle.value = true;
        }
        else
        {
            if (m_ProtectToggle != null)
                m_ProtectToggle.SetActive(false);
            m_useProtectionCount = 0;
            if (m_btnToggle != null)
                m_btnToggle.value = false;
        }
    }
    public void OnClick_Amplify()
    {
        if (m_bOnClick_Amplify)
            return;

        NpanelAwakenItemGui.sm_Instance.EnhanceStep = NpanelAwakenItemGui.ENHANCE_STEP.STEP_AMPLIFY;

        // Protection is spent only if the toggle is on and the player still holds at least the
        // required number. In every other case the request goes without it.
        if (m_btnToggle != null && m_btnToggle.value && m_useProtectionCount > 0 && m_useProtectionCount <= m_haveProtectionCount)
            _UseTicketAmplify();
        else
            _NotUseTicketAmplify();
    }
    public void _UseTicketAmplify()
    {
        // Runs on the session object, so the request does not depend on this dialog staying alive
        // once it closes.
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemAmplify(m_ItemInstance, m_useMaterialList, m_useProtectList));
        OnClick_Close();
        m_bOnClick_Amplify = true;
    }
    public void _NotUseTicketAmplify()
    {
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemAmplify(m_ItemInstance, m_useMaterialList, null));
        OnClick_Close();
        m_bOnClick_Amplify = true;
    }
}
