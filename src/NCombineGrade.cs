/// <summary>
/// Combine grades: All 0, Myth through Rare 1 to 4, Max 5.
/// </summary>
public enum NCombineGrade
{
    All,
    Myth,
    Legend,
    Hero,
    Rare,
    Max,
};
