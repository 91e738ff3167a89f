using System;
using System.Collections.Generic;

/// <summary>
/// One page of the special hero book: its title, whether it is shown and the card kinds on it.
/// </summary>
[Serializable]
public class NSpecialBookInfoData
{
	public int m_Index;
	public string titleNS;
	public bool m_Show;
	public List<int> m_Special = new List<int>();
}
