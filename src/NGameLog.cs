using UnityEngine;

/// <summary>
/// One line of the in-game log, opened by NGameManager.AddGameLog.
/// </summary>
public class NGameLog : NGuiBase
{
	public UILabel m_txLog = null;
}
