/*
 * Guild information panel that registers itself as the static instance on Awake. It fills its
 * inherited display state from NGuildInven's data for the guild at GuildSeq.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------------------
/// <summary>
/// 길드 인포 GUI
/// </summary>
public class NGuildInfoGui : NUpdateGuildInfoGui
{
    public static NGuildInfoGui sm_Instance = null;

    #region MonoBehaviour function

    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (NGuildInven.sm_Instance)
        {
            // When Request_GuildInfo returns false, the panel draws from data already held, at the
            // end of the frame through the coroutine.
            if (!NGuildInven.sm_Instance.Request_GuildInfo(NGuildInven.sm_Instance.GuildSeq))
                StartCoroutine(UpdateGui_GuildInfomationCo());
        }
        
        // Sub-masters also request their permission set when the panel opens.
        if (NGuildInven.sm_Instance)
        if (NGuildInven.sm_Instance.GuildGrade == NGuildGrade.SubMaster)
            NGuildInven.sm_Instance.Request_GuildSubMasterPermission();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    IEnumerator UpdateGui_GuildInfomationCo()
    {
        yield return new WaitForEndOfFrame();

        UpdateGui_GuildInfomation();

        yield return null;
    }

    public override void UpdateGui_GuildInfomation()
    {
        // _BaseInfo is refreshed by GuildSeq before the base update runs; with no NGuildInven it
        // keeps its previous value.
        if (NGuildInven.sm_Instance)
            _BaseInfo = NGuildInven.sm_Instance.Find_NetGuildInfo(NGuildInven.sm_Instance.GuildSeq);

        base.UpdateGui_GuildInfomation();
    }
    #endregion
};
