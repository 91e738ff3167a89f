/*
 * Deposits items into the guild storage, or hands stored items out to a chosen member, depending
 * on the mode. OpenStorage reuses the open dialog through sm_Instance or pushes its prefab.
 * SetMode then records the mode and the target member, and UpdateGui shows the matching panel.
 * SendItem checks gold, authority and the member's receive count before starting the add or out
 * coroutine on the session.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuildStorageDlg : NGuiBase 
{
    public enum NGuildStorageMode
    {
        /// <summary>
        /// None is -1, so it matches no index in m_ModeGui and all mode panels are hidden; In and
        /// Out are 0 and 1.
        /// </summary>
        None = -1,
        In,
        Out,
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so only the latest living dialog is reachable;
    /// OpenStorage relies on it to avoid pushing a second copy.
    /// </summary>
    public static NGuildStorageDlg sm_Instance = null;

    public NPanelGuildStorageInvenGui m_GuildStorageInven = null;
    public NPanelItemInvenGui m_MyInven = null;

    public NGuildMemberObjectGui m_TargetMember = null;

    public GameObject[] m_ModeGui = null;

    private NGuildStorageMode m_Mode = NGuildStorageMode.None;
    public NGuildStorageMode GetMode { get { return m_Mode; } }

    /// <summary>
    /// user_seq of the member who receives items in Out mode; 0 by default.
    /// </summary>
    private ulong m_SelectGuildUserSeq = 0;

    /// <summary>
    /// Filter applied to the player's own inventory in In mode.
    /// </summary>
    public GameSort.FilterType[] StorageFilter = new GameSort.FilterType[1];

    public static void OpenStorage(NGuildStorageMode mode, ulong select_guild_user_seq = 0)
    {
        NGuildStorageDlg inst = sm_Instance;
        if (inst == null && NManagerBase.sm_BaseInstance != null)
        {
            // If the push fails or the prefab lacks this component, the call does nothing.
            GameObject obj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/guild/NGuildStorageDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (obj != null)
            {
                inst = obj.GetComponent<NGuildStorageDlg>();
            }
        }

        if (inst != null)
        {
            inst.SetMode(mode, select_guild_user_seq);
        }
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

    public void SetMode(NGuildStorageMode eMode, ulong select_guild_user_seq = 0)
    {
        m_Mode = eMode;
        m_SelectGuildUserSeq = select_guild_user_seq;
        UpdateGui();
    }
    public void UpdateGui()
    {
        // Panel i is shown only when i equals the mode index, so Out shows m_ModeGui[1]; null
        // entries are skipped.
        int mode = (int)m_Mode;
        // active gui
        if (m_ModeGui != null)
        {
            for (int i = 0; i < m_ModeGui.Length; ++i)
            {
                if (m_ModeGui[i] == null)
                    continue;

                m_ModeGui[i].SetActive(i == mode);
            }
        }
        switch (m_Mode)
        {
            case NGuildStorageMode.In:
                if (m_MyInven != null)
                {
                    m_MyInven.SetFilterTradeDisable(true);
                    m_MyInven.SetFilter(StorageFilter);
                }
                break;
            case NGuildStorageMode.Out:
                NetGuildMemberInfo member = null;
                if (NGuildInven.sm_Instance != null)
                {
                    NGuildInstance guildInst = NGuildInven.sm_Instance.MyGuildInst;
                    if (guildInst != null)
                    {
                        // member stays null when the guild or the seq is not found, and the target
                        // widget is still refreshed with that null.
                        member = guildInst.Memebers.Find(s => s.user_seq == m_SelectGuildUserSeq);
                    }
                }

                if (m_TargetMember != null)
                {
                    m_TargetMember.m_MemberInfo = member;
                    m_TargetMember.UpdateGuildMemberObjectGui();
                }
                break;
        }
    }

    public void SendItem(NItemInstance item, int count)
    {
        if (NSession.sm_Session == null)
        {
            return;
        }

        switch (m_Mode)
        {
            case NGuildStorageMode.In:
                {
                    if (NUserInstance.sm_Instance != null)
                    {
                        // A deposit costs count times TO_MEMBER_GOLD from the player's gold. The
                        // notice shows only the shortfall, so a cost of 500 against 300 gold shows
                        // 200. The check is skipped without a NUserInstance.
                        long nNeedGold = count * NConstantsCS.GuildInven.TO_MEMBER_GOLD;
                        if (NUserInstance.sm_Instance.Gold < nNeedGold)
                        {
                            nNeedGold -= NUserInstance.sm_Instance.Gold;
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Message_Common_NotEnoughGoldCount"), nNeedGold));
                            return;
                        }
                    }

                    NetUseMaterial om = new NetUseMaterial();
                    om.ItemSeq = item.ItemSeq;
                    om.UseCount = (uint)count;
                    List<NetUseMaterial> pMaterialList = new List<NetUseMaterial>();
                    pMaterialList.Add(om);

                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildItemAdd(pMaterialList));
                }

                break;
            case NGuildStorageMode.Out:
                {
                    NetGuildMemberInfo memInfo = null;
                    if (NGuildInven.sm_Instance != null)
                    {
                        // Handing out needs the Gold authority, and the guild's gold must cover
                        // count times TO_GUILD_GOLD; again only the missing amount is shown.
                        if (!NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Gold))
                        {
                            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
                            return;
                        }

                        NGuildInstance guildInst = NGuildInven.sm_Instance.MyGuildInst;
                        if (guildInst != null)
                        {
                            memInfo = guildInst.Memebers.Find(s => s.user_seq == m_SelectGuildUserSeq);                            
                            // check gold                           
                            ulong nCheckGold =(ulong) count * NConstantsCS.GuildInven.TO_GUILD_GOLD;
                            if (guildInst.Gold < nCheckGold)
                            {
                                nCheckGold -= guildInst.Gold;
                                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Guild_ShotGold"), nCheckGold));
                                return;
                            }
                        }
                    }

                    // Called even when memInfo is null; a result of 0 or less blocks the transfer.
                    int recvItemCnt = NGuildInven.GetRecvItemCnt(memInfo);
                    if (recvItemCnt <= 0)
                    {
                        NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_INVEN_RECV_ITEM_CNT"));
                        return;
                    }

                    NetUseMaterial om = new NetUseMaterial();
                    om.ItemSeq = item.ItemSeq;
                    om.UseCount = (uint)count;
                    List<NetUseMaterial> pMaterialList = new List<NetUseMaterial>();
                    pMaterialList.Add(om);

                    // Sends the member seq chosen in SetMode along with the single item and its
                    // count.
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildItemOut(m_SelectGuildUserSeq, pMaterialList));
                }
                break;
        }

    }
}
