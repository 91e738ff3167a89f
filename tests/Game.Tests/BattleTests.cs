using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The battle of a stage, run on the client by the real-turn game manager: the deck and the enemy waves spawned from the
// troop data, their AI and skills, and the rules that decide the damage, the waves and the end of the stage.
[Collection("Game")]
public class BattleTests
{
	readonly GameFixture m_Fixture;

	public BattleTests(GameFixture fixture)
	{
		m_Fixture = fixture;
	}


	static NGameManager Game { get { return NGameManager.sm_GameManager; } }

	static bool InBattle()
	{
		return Game != null && Game.GetGameState() == NGameState.NGameState_BattleBegin && NEnemyManager.sm_Instance.GetEnablePlayerList().Count > 0;
	}

	// Every living unit of the side falls to a blow of the other side.
	static void Defeat(NCardManager side, NCardManager attackers)
	{
		NPlayer attacker = attackers.GetEnablePlayerList()[0];
		foreach (NPlayer player in side.GetEnablePlayerList())
			player.TakeDamage(NVitalDealType.AdDamage, (int)player.m_Ability.Hp, 0, true, attacker, null);
	}

	[Fact]
	public void WipingOutAWaveBringsTheNextAndLosingTheDeckFailsTheStage()
	{
		AdventureTests.InAdventure(() =>
		{
			int waveClears = m_Fixture.Received("AdventureWaveClear");
			int clears = m_Fixture.Received("AdventureClear");
			AdventureTests.StartStage(1001);
			Assert.True(GameFixture.RunUntil(InBattle, 4000), "the battle did not begin");
			Assert.Equal(3, NDeckManager.sm_Instance.GetEnablePlayerList().Count);
			Assert.Equal(new[] { 901, 901, 902 }, NEnemyManager.sm_Instance.GetEnablePlayerList().ConvertAll(p => p.CardInst.CardData.m_CardIndex).ToArray());

			// The first wave wiped out: the server hears of it, and the second troop of the stage comes with its boss.
			Defeat(NEnemyManager.sm_Instance, NDeckManager.sm_Instance);
			Assert.True(GameFixture.RunUntil(() => NEnemyManager.sm_Instance.m_WaveIndex == 1 && InBattle(), 4000), "the second wave did not begin");
			Assert.Equal(waveClears + 1, m_Fixture.Received("AdventureWaveClear"));
			Assert.Equal(50, NCardTroopInven.sm_Instance.TroopDic.FindCardInst(11ul).m_CardExp);
			Assert.Contains(903, NEnemyManager.sm_Instance.GetEnablePlayerList().ConvertAll(p => p.CardInst.CardData.m_CardIndex));
			Assert.Equal(NGameState.NGameState_BattleBegin, Game.GetGameState());

			// The deck wiped out: the stage ends as a fail.
			Defeat(NDeckManager.sm_Instance, NEnemyManager.sm_Instance);
			Assert.True(GameFixture.RunUntil(() => Game.GetGameState() == NGameState.NGameState_GameFail, 3000), "the stage did not fail");
			Assert.Equal(clears + 1, m_Fixture.Received("AdventureClear"));
			Assert.False(NStageInstance.sm_Instance.ResultGameData.Success);
		});
	}

	[Fact]
	public void ArmourAndMagicResistanceReduceASkillsDamage()
	{
		AdventureTests.InAdventure(() =>
		{
			AdventureTests.StartStage(1001);
			Assert.True(GameFixture.RunUntil(InBattle, 4000), "the battle did not begin");
			NPlayer knight = NDeckManager.sm_Instance.FindPlayerByCardIndex(1);
			NPlayer mage = NDeckManager.sm_Instance.FindPlayerByCardIndex(2);
			NPlayer goblin = NEnemyManager.sm_Instance.FindPlayerByCardIndex(901);

			// 1000 of the knight's sword (AD) meets the goblin's armour, 1000 of the mage's bolt (AP) its magic resistance:
			// damage * 100 / (100 + defence), half again as much on a critical hit.
			AssertDamage(knight, goblin, knight.CardInst.CardData.m_BaseSkillDatas[0], goblin.m_Ability.GetTotalArmorMax(), true);
			AssertDamage(mage, goblin, mage.CardInst.CardData.m_BaseSkillDatas[0], goblin.m_Ability.GetTotalResistMax(), false);
		});
	}

	static void AssertDamage(NPlayer attacker, NPlayer target, NSkillData skill, int defence, bool ad)
	{
		Assert.True(defence > 0);
		int ordinary = Mathf.FloorToInt(1000 * 100f / (100f + defence));
		int critical = Mathf.FloorToInt(1500 * 100f / (100f + defence));

		int adDamage, apDamage;
		NVitalDealType dealType;
		attacker.GetTotalSkillDamage(new NSkillInstance(skill), target, out adDamage, out apDamage, out dealType, null, null, 1000, false);
		Assert.Contains(ad ? adDamage : apDamage, new List<int> { ordinary, critical });
		Assert.Equal(0, ad ? apDamage : adDamage);
	}
}
