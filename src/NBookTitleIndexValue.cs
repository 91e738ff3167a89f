using System;

/// <summary>
/// One title row of the hero book, set on the book screen: the category popup it belongs to, its
/// id (which orders it inside the category) and the NS key of its text.
/// </summary>
[Serializable]
public class NBookTitleIndexValue
{
	public int m_PopupIndex;
	public int m_TitleID;
	public string m_TitleNSKey;
}
