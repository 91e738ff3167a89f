using System;

/// <summary>
/// One entry of the invade battle log: a raid the user made (attack 1) or suffered, against whom,
/// how far it got and what it won or lost.
/// </summary>
[Serializable]
public class NInvadeBattleLogInfo
{
	public byte attack;						// 1: 공격, 그 외: 방어
	public DateTime battle_time;
	public int clear_step;					// 3이면 성공
	public string enemy_nick_name = string.Empty;
	public uint enemy_user_exp;
	public int get_gold;
	public int get_point;					// 명예
}
