using System;
using System.Collections.Generic;

/// <summary>
/// One page of the hero book: the card kinds listed under king, executor, epic and normal.
/// </summary>
[Serializable]
public class NBookInfoData
{
	public int m_Index;
	public List<int> m_King = new List<int>();
	public List<int> m_Executor = new List<int>();
	public List<int> m_Epic = new List<int>();
	public List<int> m_Normal = new List<int>();
}
