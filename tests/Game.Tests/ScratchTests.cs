using System;
using System.IO;
using Xunit;

[Collection("Game")]
public class ScratchTests
{
	static void Dump(string what)
	{
		Console.WriteLine("=== " + what + " stage=" + NSession.sm_Session.CurrentStage
			+ " ok=" + (NOkMessageBox.sm_OkMessageBox != null ? NOkMessageBox.sm_OkMessageBox.GetComponent<NOkMessageBox>().m_TxContent.text : "-")
			+ " yn=" + (NMessageBoxYesNo.sm_Instance != null ? NMessageBoxYesNo.sm_Instance.m_TxContent.text : "-")
			+ " key=" + NStageInstance.sm_Instance.TryGameData.m_GameKey);
	}

	[Fact]
	public void Pvp()
	{
		StreamWriter w = new StreamWriter("/tmp/modes/scratch4.txt") { AutoFlush = true };
		Console.SetOut(w);
		PvpTests.PvpDeckIn("11", 1);
		PvpTests.FromBattleMenu(m => m.OnClick_Pvp(), NSceneStage.SceneStage_Challenge);
		Dump("entered");
		Console.WriteLine("=== trophy " + NUserInstance.sm_Instance.Trophy + " season " + NChallengeInven.sm_Instance.m_PvpInfo.IsSeason + " empty " + NCardTroopInven.sm_Instance.TroopDic.EmptyTroop(TroopType.Troop_Pvp));
		NSceneChallengeRootGui.sm_Instance.OnClick_SelectMatch();
		GameFixture.RunUntil(() => false, 20);
		Dump("sel " + (NPanelChallengeSelectMatchGui.sm_Instance != null) + " yn2 " + (NYNMessageBox.sm_Instance != null));
		NOkMessageBox.CloseMessageBox();
		NPanelChallengeSelectMatchGui.sm_Instance.m_MatchObjs[0].OnClick_StartGame();
		GameFixture.RunUntil(() => false, 60);
		Dump("started seq " + NChallengeInven.sm_Instance.TrySelectMatchSeq + " rows " + NPanelChallengeSelectMatchGui.sm_Instance?.m_MatchObjs[0].PvpNetRivalInfo);
		w.Flush();
	}
}
