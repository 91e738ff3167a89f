using System.ComponentModel;
using UnityEngine;

/// <summary>
/// DefaultValue is metadata only. default(NGameMode) is 0, which here is also None.
/// </summary>
[DefaultValue(NGameMode.None)]
public enum NGameMode
{
    None = 0,
    Adventure,              // 모험
    CrystalDungeon,         // 크리스탈 던전
    Invade,                 // 침공
    Infinity,               // 무한
    Dragon,                 // 드래곤
    GuildWar,               // 길드전
    DeathTemple,            // 죽음의 신전
    Challenge,              // 도전
    Quest,                  // 퀘스트
    GameView,               // 엔딩
    DailyDungeon,           // 일일던전
    Event,                  // 이벤트던전
	/// <summary>
	/// Raid is 13, PvPFriend 14, Story 15 and RoadTrial 16.
	/// </summary>
	Raid,					// 레이드
	PvPFriend,				// 친구전
	Story,					// 스토리
	RoadTrial,				// 로드 오브 트라이얼

    /// <summary>
    /// Max is 17. New modes go just before it so the existing numbers stay fixed.
    /// </summary>
    Max,
}
