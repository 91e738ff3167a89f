/// <summary>
/// The tabs of the hero detail menu, by toggle index.
/// </summary>
public enum EN_DETAIL_MENU_INDEX
{
	INDEX_INFO = 0,
	INDEX_ITEM = 1,
	INDEX_SKILL_UP = 2,
}
