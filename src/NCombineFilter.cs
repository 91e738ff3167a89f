/// <summary>
/// Three combine filters from All at 0, with Max equal to 3.
/// </summary>
public enum NCombineFilter
{
    All,
    Possible,
    Possesion,
    Max,
};
