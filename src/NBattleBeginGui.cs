/*
 * Closes this GUI by itself once m_CloseTime seconds of unscaled time have passed, unless a close
 * is already under way.
 */
using UnityEngine;

public class NBattleBeginGui : NGuiBase
{
	public float m_CloseTime = 10f;
	float m_ProcTime = 0f;

	protected override void Start()
	{
		base.Start();
	}

	void Update()
	{
		m_ProcTime += RealTime.deltaTime;
		
		if(m_WillClose == false && m_ProcTime >= m_CloseTime) {
			OnClick_Close();
		}   
	}

	#region Update Gui

	void UpdateWavePurposeGui() {
	}
	
	#endregion
}
