using System;

/// <summary>
/// One infinity tower of the tower table: its name, the attribute its heroes must have and the
/// floors where the angel and dragon stages begin.
/// </summary>
[Serializable]
public class NTowerData
{
	public int m_TowerIndex;
	public string m_TowerNameNs;
	public NAttribute m_Attribute;
	public int m_AngelStageBegin;
	public int m_DragonStageBegin;
}
