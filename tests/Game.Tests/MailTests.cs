using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 18, mail: the post box opened from the lobby screen lists the mail (GetPostList), and its
// rows and the letter dialogs take, read, answer and delete it (PostTake, PostRead, PostSend);
// the choice box's dialog takes a chosen item (PostTakeLottery); the replies come from
// replies/<Packet>.json. Post 101 is a gift (a sword), 102 a letter, 103 an equipment choice box (item 7201).
[Collection("Game")]
public class MailTests
{
	readonly GameFixture m_Fixture;
	readonly LobbyTests m_Lobby;

	public MailTests(GameFixture fixture)
	{
		m_Fixture = fixture;
		m_Lobby = new LobbyTests(fixture);
	}

	// The post box, opened from the lobby screen; its rows are made from the row prefab it holds.
	static NPostBoxGui OpenPostBox()
	{
		NSceneLobbyRootGui.sm_Instance.OnClick_OpenPostDlg();
		GameObject dialog = GameObject.Find("npostboxprefab");
		Assert.NotNull(dialog);
		NPostBoxGui box = dialog.GetComponent<NPostBoxGui>();
		LobbyTests.Settle();
		return box;
	}

	static NPostObjectGui Row(UIGrid grid, ulong postSeq)
	{
		foreach (NPostObjectGui row in grid.GetComponentsInChildren<NPostObjectGui>())
		{
			if (row.GetPostGuid() == postSeq)
				return row;
		}
		return null;
	}

	static void Close(string dialog)
	{
		GameObject go = GameObject.Find(dialog);
		if (go != null)
			Object.Destroy(go);
		GameFixture.RunUntil(() => false, 2);
	}

	[Fact]
	public void PostBox_ListsAndTakesTheGifts()
	{
		NPostBoxGui box = OpenPostBox();
		try
		{
			Assert.Equal(103ul, NPostInven.sm_Instance.LastPostSeq);
			Assert.False(NPostInven.sm_Instance.PostDirty);
			NPostInstance gift = NPostInven.sm_Instance.PostMap[101];
			Assert.Equal(100101, gift.m_PostAttachItem.GetItemIndex());
			Assert.Single(NPostInven.sm_Instance.GetPostInstance(POST_GROUP.LETTER));
			Assert.NotNull(Row(box.m_Grid, 101));

			box.OnClick_TakeAll();
			LobbyTests.Settle();

			Assert.False(NPostInven.sm_Instance.PostMap.ContainsKey(101));
			Assert.True(NPostInven.sm_Instance.PostMap.ContainsKey(102));
			NItemInstance sword = NItemInven.sm_Instance.FindItemInst(9101ul);
			Assert.NotNull(sword);
			Assert.Equal(100101, sword.GetItemIndex());
			Close("nachieverewardresultdlgprefab");
		}
		finally
		{
			box.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);
		}
	}

	[Fact]
	public void PostLetter_ReadAnswerAndDelete()
	{
		NPostBoxGui box = OpenPostBox();
		try
		{
			NPostInstance letter = NPostInven.sm_Instance.PostMap[102];
			Assert.False(letter.m_IsRead);
			m_Lobby.ForgetReceived();

			Row(box.m_LetterGrid, 102).OnClick_ReadPost();
			LobbyTests.Settle();

			Assert.True(m_Lobby.Received("PostRead"));
			Assert.True(letter.m_IsRead);
			Assert.Equal("Hello", NPostReadMessage.sm_Instance.m_Message.text);

			// The answer goes to the letter's sender.
			NPostReadMessage.sm_Instance.OnClick_PostReply();
			NPostSendMessage send = GameObject.Find("npostsendboxprefab").GetComponent<NPostSendMessage>();
			Assert.Equal("Friend", send.m_ReceiverName.text);
			send.m_Input.value = "Thanks";
			send.OnClick_Send();
			LobbyTests.Settle();
			Assert.True(m_Lobby.Received("PostSend"));

			// Deleting the letters takes them with nothing attached.
			m_Fixture.Server.SetReply("PostTake", "{ \"packages\": [], \"takeSeqList\": [ 102 ] }");
			box.OnClick_TakeAllLetter();
			LobbyTests.Settle();

			Assert.False(NPostInven.sm_Instance.PostMap.ContainsKey(102));
			Assert.Equal(string.Format(NUtil.Localize("Label_Post_Letter_Delete"), 1),
				NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text);
		}
		finally
		{
			m_Fixture.Server.SetReply("PostTake", null);
			NOkMessageBox.CloseMessageBox();
			box.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);
		}
	}

	[Fact]
	public void PostChoiceBox_TakesTheChosenItem()
	{
		NPostBoxGui box = OpenPostBox();
		NPostItemChoiceGui choice = null;
		try
		{
			box.OnClick_Tab((int)POST_GROUP.LOTTERY);
			Row(box.m_Grid, 103).OnClick_Take();
			choice = GameObject.Find("npostitemchoicerootgui").GetComponent<NPostItemChoiceGui>();
			GameFixture.RunUntil(() => false, 2);
			Assert.Same(NPostInven.sm_Instance.PostMap[103], NPostInven.sm_Instance.m_PostInstanace);

			// The box offers the items of its chance table; the first is chosen.
			Assert.Equal(new[] { 100101, 100201, 100501 }, choice.m_ChoiseList.ConvertAll(s => s.Item_Inst.GetItemIndex()).ToArray());
			choice.SetSelectItem(choice.m_ChoiseList[0]);
			Assert.Equal(0, NPostInven.sm_Instance.m_SelectIdx);
			choice.OnClick_Select();
			m_Lobby.ForgetReceived();
			NMessageBoxYesNo.sm_Instance.OnClick_Yes();
			LobbyTests.Settle();

			Assert.True(m_Lobby.Received("PostTakeLottery"));
			Assert.False(NPostInven.sm_Instance.PostMap.ContainsKey(103));
			Assert.Equal(100101, NItemInven.sm_Instance.FindItemInst(9103ul).GetItemIndex());
			Assert.Null(NPostItemChoiceGui.sm_Instance);
		}
		finally
		{
			if (choice != null)
				Object.Destroy(choice.gameObject);
			box.OnClick_Close();
			GameFixture.RunUntil(() => false, 2);
		}
	}
}
