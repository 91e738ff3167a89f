/*
 * Composes a message to one friend: UpdateSetPost stores the recipient and shows their card and
 * nickname, and OnClick_Send checks, censors and sends the typed text, then closes the window.
 */
using UnityEngine;

public class NPostSendMessage : NGuiBase
{
    public static NPostSendMessage sm_Instance = null;

    public UISprite m_LeaderCard = null;
    public UILabel m_ReceiverName = null;
    public UIInput m_Input = null;

    // Holding Property
    private NetFriendInfo m_FriendInfo = null;

    private void Awake()
    {
        sm_Instance = this;

        if (m_Input != null)
        {
            // The input length is capped in Awake, before any text can be typed.
            m_Input.characterLimit = NConstantsCS.Restriction.PostMessageMax;
        }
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

    public void UpdateSetPost(NetFriendInfo friendInfo)
    {
        if (friendInfo == null || NDataManager.sm_Instance == null)
            return;

        m_FriendInfo = friendInfo;

        if (m_LeaderCard != null && friendInfo.master_card_index>0)
        {
            NCardData card = NDataManager.sm_Instance.FindCardData(friendInfo.master_card_index);
            if (card != null)
            {
                m_LeaderCard.atlas = card.GetCardAtlas();
                m_LeaderCard.spriteName = card.GetCardSpriteName();
            }
        }

        if (m_ReceiverName != null)
        {
            m_ReceiverName.text = friendInfo.nick_name;
        }
    }

    public void OnClick_Send()
    {
        if (m_Input != null && m_FriendInfo != null)
        {
            string message = m_Input.value;

            // An empty input opens a notice and keeps the window open; a message of only spaces is
            // not empty and passes.
            if (string.IsNullOrEmpty(message))
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
                                             NUtil.Localize("Message_PostSend_Err1"), null, string.Empty);
                return;
            }

            // Censoring happens before sending, so the session receives the filtered text.
            message = NBadWordManager.sm_Instance.CensorText(message);

            if (NSession.sm_Session != null)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostSend(m_FriendInfo, message));
            }

            OnClick_Close();
        }
    }
}
