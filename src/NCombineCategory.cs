/// <summary>
/// Combine categories 0 to 3; CategoryMax equals 4, their count.
/// </summary>
public enum NCombineCategory
{
    Weapons,
    Armors,
    Accessory,
    Etc,
    CategoryMax,
};
