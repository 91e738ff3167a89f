/*
 * Dialog that displays the gold given per guild support, read from
 * NConstantsCS.GuildSetting.SupportGoldPerTime. OK starts the support coroutine and closes the
 * dialog.
 */
using UnityEngine;

public class NPanelSupportGoldDlg : NGuiBase
{
	public static NPanelSupportGoldDlg sm_Instance = null;

	public UILabel m_txSupportGold = null;
	public UILabel m_txTotalGold = null;



	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateSupportGoldDlg();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}

	public void OnClick_Ok()
	{
		if ( NSession.sm_Session != null )
		{
			// The coroutine runs on the session object because this dialog's GameObject is
			// destroyed on the next line, and Unity stops coroutines on destroyed objects.
			NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_GuildSupportGold() );
		}

		GameObject.Destroy( gameObject );
	}
	

	public void UpdateSupportGoldDlg()
	{
		int sGold = 0;
		// The label shows 0 when the guild inventory is missing, even though the amount itself is
		// a constant.
		if (NGuildInven.sm_Instance != null)
		{
			sGold = NConstantsCS.GuildSetting.SupportGoldPerTime;
		}

		if ( m_txSupportGold != null )
			m_txSupportGold.text = sGold.ToString();
	}
}
