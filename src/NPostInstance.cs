/*
 * Client-side model of one mailbox post, filled from a network NetPostInfo by UpdateByPostInstNet.
 * That method copies ids, times and arguments, picks the sender display data from NDataManager
 * according to the post type, and rewrites the message for guild secession and deportation posts.
 * It then turns the reward package into an attached item. PostItemData and PostSenderSprite return
 * null or an empty string when the attachment or sender data is missing.
 */
using System;

//
// 우편
//
public class NPostInstance
{
	public ulong m_PostGuid;
	public byte m_PostGroup;
	public ulong m_SenderSeq;

	public string m_PostTitle;
	public string m_PostSender;		//시스템/GM/플레이어(플레이어의 경우 , 보낸사람의 닉네임.)
	public int m_Postid;      			     //test을 위한 객체 변수 , 보상모드(아이템/기물)

	public DateTime m_PostExpireTime;

	public NItemInstance m_PostAttachItem; 	// 우편 첨부 아이템
	public NPostType m_PostType;
	public string m_PostMessage;
	public ulong m_PostArg1;
	public ulong m_PostArg2;
	public ulong m_PostArg3;

	public NPostSenderData m_PostSenderData;

	public int m_MasterCardIndex = 0;	// 추방, 탈퇴 관련 용병 이름 데이터값

    public bool m_IsRead = false;

    /// <summary>
    /// Keeps the package exactly as received, even when no item data matches it.
    /// </summary>
    public NetRewardData m_NetRewardData = null;

	public NItemData PostItemData
	{
		get { return (m_PostAttachItem != null) ? m_PostAttachItem.ItemData : null; }
	}

	public string PostSenderSprite
	{
		get
		{
			if (m_PostSenderData != null)
				return m_PostSenderData.m_SenderSpriteName;
			else
				return String.Empty;
		}

	}

    /// <summary>
    /// A null packet returns at once and leaves every field as it was. Otherwise the title is
    /// always reset to empty.
    /// </summary>
    public void UpdateByPostInstNet(NetPostInfo postInstNet)
	{
		if (postInstNet == null)
			return;

        m_NetRewardData = postInstNet.package;
        m_PostGuid = postInstNet.postSeq;
        m_PostGroup = postInstNet.postGroup;
        m_SenderSeq = postInstNet.senderSeq;
		m_PostTitle = String.Empty;

		// None and GuildInven use sender data 1, while GuildSecede and GuildDeportation use 2; all
		// four take the nickname from the packet. Other types use senderSeq as the data id.
		// Convert.ToInt32 throws OverflowException when senderSeq is above int.MaxValue. If no
		// sender data is found, m_PostSender keeps its earlier value.
		switch(postInstNet.type)
        {
            case NPostType.GuildSecede:
            case NPostType.GuildDeportation:
            case NPostType.None:
            case NPostType.GuildInven:
                {
                    m_PostSender = postInstNet.senderNickname;

                    int id = 1;

                    switch (postInstNet.type)
                    {
                        case NPostType.GuildSecede:
                        case NPostType.GuildDeportation:
                            {
                                id = 2;
                            }
                            break;
                        default:
                            {
                                id = 1;
                            }
                            break;
                    }

                    if (NDataManager.sm_Instance != null)
                    {
                        m_PostSenderData = NDataManager.sm_Instance.FindPostSenderData(id);
                    }
                }
                break;
            default:
                {
                    if (NDataManager.sm_Instance != null)
                    {
                        m_PostSenderData = NDataManager.sm_Instance.FindPostSenderData(System.Convert.ToInt32(postInstNet.senderSeq)); 

                        if (m_PostSenderData != null)
                        {
                            m_PostSender = m_PostSenderData.GetSenderNs();
                        }
                    }
                }
                break;
        }

        m_PostExpireTime = postInstNet.expireTime;
        m_PostType = postInstNet.type;

        m_PostMessage = postInstNet.message;

        // The sender set above is placed into the localized text, so the sender has to be resolved
        // before this step.
        if (m_PostType == NPostType.GuildSecede)
        {
            m_PostMessage = string.Format(NUtil.Localize("Post_From_GuildSecede_Message"), m_PostSender);
        }
        else if (m_PostType == NPostType.GuildDeportation)
        {
            m_PostMessage = string.Format(NUtil.Localize("Post_From_GuildDeportation_Message"), m_PostSender);
        }

        m_PostArg1 = postInstNet.arg1;
        m_PostArg2 = postInstNet.arg2;
        m_PostArg3 = postInstNet.arg3;

        m_IsRead = postInstNet.isRead;

        // For player letters and for secession and deportation posts the card index is taken from arg1.
        m_MasterCardIndex = (m_PostType == NPostType.None || m_PostType == NPostType.GuildSecede || m_PostType == NPostType.GuildDeportation) ? (int)m_PostArg1 : 0;

        // Costume inventory rewards always look up item 1. Other rewards use RewardIndex, so index
        // 5003 looks up item 5003. Convert.ToInt32 throws if the index exceeds int.MaxValue.
        if (postInstNet.package != null)
        {
            if (postInstNet.package.RewardReposit == NRewardReposit.CostumeInven)
            {
                m_Postid = 1;
            }
            else
            {
                m_Postid = System.Convert.ToInt32(postInstNet.package.RewardIndex);
            }

            // Checks NDataManager.sm_Instance, like the lookups above.
            NItemData ItemData = (NDataManager.sm_Instance != null) ? NDataManager.sm_Instance.FindItemData(m_Postid) : null;

            if (ItemData != null)
            {
                // The item is created only once. A later update with a different package keeps the
                // first item and its count.
                if (m_PostAttachItem == null)
                {
                    m_PostAttachItem = new NItemInstance(ItemData);
                    m_PostAttachItem.m_ItemCount = (int)postInstNet.package.RewardCount;
                }
            }
            else
            {
                UnityEngine.Debug.Log("item data is null");
            }
        }
    }
}
