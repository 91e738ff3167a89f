/*
 * Holds the server's guild-war info and the gate the player intends to try, which defaults to
 * GateDoor. UpdateNetGuildInfo, which the constructor also uses, replaces the info wholesale.
 */
using System.Collections.Generic;


public class NGuildWarInstance
{
	protected NetGuildWarInfo m_NetGuildWarInfo = null;
	
	protected NGuildGate m_TryGuildGate = NGuildGate.GateDoor;//시도하려는 성문...
    public List<NetGuildSkillSimpleInfo> m_GuildSkillInfoList = null;
    
    public NGuildWarInstance(NetGuildWarInfo netGuildWarInfo)
    {
        UpdateNetGuildInfo(netGuildWarInfo);
    }

	public NetGuildWarInfo NetGuildWarInfo
	{
		get { return m_NetGuildWarInfo;}
	}
	
	public NGuildGate TryGuildGate
	{
		get { return m_TryGuildGate; }
	}
  
	public void UpdateNetGuildInfo(NetGuildWarInfo netGuildWarInfo)
	{
		m_NetGuildWarInfo = netGuildWarInfo;
	}
	
	public void SetTryGuildGate(NGuildGate gate)
	{
		m_TryGuildGate = gate;
	}
}
