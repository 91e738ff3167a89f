/*
 * A server selection dialog that registers itself as a static instance in Awake and hides itself
 * in Start, so it can be reached while inactive. InitServerList adds one entry per key of the
 * session's server list. UpdateSelectServer then turns on the toggle of the session's selected
 * server. All toggles share group 10, so turning one on turns the others off.
 */
using UnityEngine;

/// <summary>
/// 서버 선택 다이얼로그
/// </summary>
public class NServerSelectGui : MonoBehaviour {
    // Instance
    public static NServerSelectGui sm_ServerSelect = null;

    public UIScrollView mScrollView;
    public UIGrid mGrid;

    public GameObject mChildPrefab;

    // Use this for initialization
    void Awake()
    {
        sm_ServerSelect = this;
    }
	
    // Use this for initialization
    protected void Start () {
        gameObject.SetActive(false);
	}
    protected void OnDestroy()
    {
        sm_ServerSelect = null;
    }

    /// <summary>
    /// 서버 인포 셋팅 
    /// </summary>
    public void InitServerList()
    {
        if (NSession.sm_Session == null)
        {
            return;
        }

        if (mGrid == null || mScrollView == null || mChildPrefab == null)
        {
            return;
        }

        // Entries are appended to whatever the grid already holds. Only the keys are used, both as
        // the selection value and as the shown name.
        var serverList = NSession.sm_Session.GetServerList();

        foreach (var pair in serverList)
        {
            var childObject = NGuiBase.AddChild(mGrid.gameObject,mChildPrefab);
            if (childObject == null)
                continue;
            
            var serverInfo = childObject.GetComponent<NGameServerInfo>();
            if (serverInfo != null)
            {
                serverInfo.m_SelectServer = pair.Key;
                serverInfo.m_serverName.text = pair.Key.ToString();
                serverInfo.m_Toggle.group = 10;
            }
        }

        // Reposition and ResetPosition run after all children exist, so the layout and scroll
        // position cover the full list.
        mGrid.Reposition();
        mScrollView.ResetPosition();

        UpdateSelectServer();

        return;
    }

    public void UpdateSelectServer()
    {
        if (NSession.sm_Session == null)
            return;

        // 현재 선택된 서버 체크
        if (mGrid != null)
        {
            for (var i = 0; i < mGrid.transform.childCount; ++i)
            {
                var childGO = mGrid.transform.GetChild(i).gameObject;
                if (childGO == null)
                    continue;

                var gameServer = childGO.GetComponent<NGameServerInfo>();
                if (gameServer == null)
                    continue;

                // Stops at the first match. The other toggles are not switched off here and rely
                // on the shared toggle group.
                if (gameServer.m_SelectServer == NSession.sm_Session.selecteServer)
                {
                    gameServer.m_Toggle.value = true;
                    break;
                }
            }
        }
    }
}
