namespace GameSort
{
    /// <summary>
    /// 길드원 정렬 기준. The member list popup lists these in order, so the popup index is the
    /// value.
    /// </summary>
    public enum NGuildMemberSort
    {
        Authority,		// 직위
        BattlePoint,	// 전투력
        Contribution,	// 기여도
        Tax,			// 세금
    }
}
