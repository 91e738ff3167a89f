public enum NCardClass 
{
    /// <summary>
    /// None is 0 and D is fixed at 1. Grades rise from D to SR, which is 6.
    /// </summary>
    None,
    D = 1,
    C,
    B,
    A,
    /// <summary>
    /// R sits between A and SR, so SR ends up at 6.
    /// </summary>
    R,  // 추가.. SR을 도입해서 카드 등급 유지
    SR,
}
