/*
 * Plain data holders for a user's currencies and stats, plus guild data whose member list starts
 * as an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGuildMemberData
{
	public string   m_GuildMemberName;
}

public class NGuildData
{
  public int      m_GuildIndex;
  public string   m_GuildName;
	public int      m_GuildLevel;
	public int			m_GuildBuildLevel;

  public List<NGuildMemberData> m_GuildMemberList = new List<NGuildMemberData>(); 
}

public class NUserData {

  public int      m_UserIndex;
  public string   m_UserName;

  public int      m_Stemina;
  public long     m_Gold;
  public int      m_Honor;
  public int      m_Jewel;
  
  /// <summary>
  /// Left null until assigned, unlike the guild's member list.
  /// </summary>
  public NGuildData m_GuildData;
}
