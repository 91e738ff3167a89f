/*
 * Shows one received post with the sender's card image, name, time left before expiry and message,
 * and offers delete and reply buttons. UpdateSetPost keeps the post in m_PostInst, which both
 * buttons need; without it they do nothing. Delete sends the post's guid to the session, reply
 * opens the send box addressed to the sender, and both then close this window.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPostReadMessage : NGuiBase
{
    public static NPostReadMessage sm_Instance = null;

    public UISprite m_LeaderCard = null;
    public UILabel m_SenderName = null;
    public UILabel m_RemainTime = null;
    public UILabel m_Message = null;

    // Holding Property
    private NPostInstance m_PostInst = null;
    /// <summary>
    /// Atlas loaded when the post has no leader card index; the sprite name then comes from the
    /// post's sender sprite.
    /// </summary>
    public string m_CardAtlasPath = null;
    [HideInInspector]
    public bool IsReadPost = false;

    private void Awake()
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

    public void UpdateSetPost(NPostInstance postInst)
    {
        if (postInst == null || NDataManager.sm_Instance == null)
            return;

        m_PostInst = postInst;

        if (m_LeaderCard != null)
        {
            // A card index above zero takes the image from card data; otherwise the atlas at
            // m_CardAtlasPath is loaded, the previous atlas is kept if loading fails, and the
            // sprite named by the post is used.
            if (postInst.m_MasterCardIndex > 0)
            {
                if (NDataManager.sm_Instance != null)
                {
                    NCardData cardData = NDataManager.sm_Instance.FindCardData(postInst.m_MasterCardIndex);
                    if (cardData != null)
                    {
                        m_LeaderCard.atlas = cardData.GetCardAtlas();
                        m_LeaderCard.spriteName = cardData.GetCardSpriteName();
                    }
                }
            }
            else
            {
                GameObject atlasObj = AssetLoader.LoadAsset<GameObject>(m_CardAtlasPath, true, GameLoad.CachingType.Mortality_LoadStep);
                if (atlasObj != null)
                {
                    UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
                    if (atlas != null)
                    {
                        m_LeaderCard.atlas = atlas;
                    }
                }

                m_LeaderCard.spriteName = postInst.PostSenderSprite;
            }

            if (postInst.m_MasterCardIndex > 0)
            {
                NCardData cardData = NDataManager.sm_Instance.FindCardData(postInst.m_MasterCardIndex);
                if (cardData != null)
                {
                    m_LeaderCard.atlas = cardData.GetCardAtlas();
                    m_LeaderCard.spriteName = cardData.GetCardSpriteName();
                }
            }
        }

        if (m_SenderName != null)
        {
            m_SenderName.text = postInst.m_PostSender;
        }

        if (m_RemainTime != null)
        {
            var todayTime = NSession.sm_Session.GetServerTimeNow();
            // The remaining time is measured against server time rather than device time.
            var result = postInst.m_PostExpireTime-todayTime;
            m_RemainTime.text = NEncoder.TimeToString(result);
        }

        if (m_Message != null)
        {
			// Read posts show their message in grey, 0.7 on each colour channel; unread ones keep
			// the label's current colour.
			if( IsReadPost )
			{
				m_Message.color = new Color( 0.7f, 0.7f, 0.7f );
				m_Message.text = postInst.m_PostMessage;
			}
			else
			{
				m_Message.text = postInst.m_PostMessage;
			}
        }
    }

    public void OnClick_PostDelete()
    {
        if (m_PostInst == null)
            return;

        // The delete call takes an array of guids; this window puts exactly one in it.
        List<ulong> deleteList = new List<ulong>();
        deleteList.Add(m_PostInst.m_PostGuid);

        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostTake(deleteList.ToArray(), true, true));
        }

        OnClick_Close();
    }

    public void OnClick_PostReply()
    {
        if (m_PostInst == null)
            return;

        GameObject sendUi = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostSendBoxPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        NPostSendMessage postSend = sendUi.GetComponent<NPostSendMessage>();
        if (postSend != null)
        {
            // Builds a friend record from the post's sender so the send box can address the reply;
            // the sender sequence becomes the string user_seq.
            NetFriendInfo currFriend = new NetFriendInfo();
            currFriend.user_seq = m_PostInst.m_SenderSeq.ToString();
            currFriend.nick_name = m_PostInst.m_PostSender;
            currFriend.master_card_index = (uint)m_PostInst.m_MasterCardIndex;

            postSend.UpdateSetPost(currFriend);
        }

        OnClick_Close();
    }
}
