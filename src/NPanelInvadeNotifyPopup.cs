/*
 * Popup about an invasion that shows the opponent's nick name from Invade_history and counts down
 * five seconds on screen before closing itself. A button switches the lobby into invade mode.
 * Invade_history must be set before Start, because the name is filled in only there.
 */
using UnityEngine;

public class NPanelInvadeNotifyPopup : NGuiBase
{		
	public UILabel					m_TxInvadeName;
	public UILabel					m_TxInvadeTime;

	protected NetInvadeHistory		m_Invade_history	= null;
	protected float					m_DestroyTime;

	public NetInvadeHistory Invade_history
	{
		get { return m_Invade_history; }
		set { m_Invade_history = value; }
	}

	protected override void Start()
	{
		base.Start();
		
		m_DestroyTime = (float)5.0f;
		UpdateInvadeNotifyPopupGui();
	}

	/// <summary>
	/// The label shows the remaining seconds rounded to the nearest whole number. At zero the timer
	/// is clamped and OnClick_Close runs once, since the outer check fails afterwards.
	/// </summary>
	private void Update()
	{
		if (m_DestroyTime > (float)0.0f)
		{
			m_DestroyTime -= Time.deltaTime;
			if (m_TxInvadeTime != null)	m_TxInvadeTime.text = Mathf.RoundToInt(m_DestroyTime).ToString();
			if (m_DestroyTime <= (float)0.0f)
			{
				m_DestroyTime = (float)0.0f;
				OnClick_Close();
			}
		}
	}

	protected override void OnDestroy()
	{		
		base.OnDestroy();
	}
	
	private void UpdateInvadeNotifyPopupGui()
	{
		// invade history
		if ( m_Invade_history != null )
		{
			if ( m_TxInvadeName != null )			m_TxInvadeName.text				= m_Invade_history.target_nick_name;
		}
	}

	public void OnClick_Revenge()
	{
		if (NLobbyManager.sm_Instance != null)
		{
			NLobbyManager.sm_Instance.ChangeToInvade();
		}
	}
}
