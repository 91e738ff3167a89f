/*
 * Holds one special rebirth entry as plain data: index, sort order, grade, page, a list of check
 * indices, and four material lists for cards, items, goods and souls.
 */
using System.Collections.Generic;


//////////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////

public class NCardSpecialRebirth
{
	/// <summary>
	/// One material requirement: an index paired with a count.
	/// </summary>
	public class ComposeMatInfo
	{
		public int index;
		public int count;
	}

	public int						m_Index;
	public int						m_SortIndex;
	public int						m_Grade;
	public int						m_Page;

	public List<int>				m_CheckIndexList = new List<int>();

	public List<ComposeMatInfo>		m_MatCardList = new List<ComposeMatInfo>();
	public List<ComposeMatInfo>		m_MatItemList = new List<ComposeMatInfo>();
	public List<ComposeMatInfo>		m_MatGoodsList = new List<ComposeMatInfo>();
	public List<ComposeMatInfo>		m_MatSoulList = new List<ComposeMatInfo>();
}
