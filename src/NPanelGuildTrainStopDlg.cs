/*
 * Shows one guild-trained hero card with its current level, the level it would reach from the time
 * trained so far, a remaining-time countdown, and a button to stop the training. Assigning
 * GuildTrainingInfo looks up the card and the Training laboratory and then fills the labels.
 * Update then refreshes the countdown once per second of unscaled time, using the m_CardInst and
 * m_GuildTrainingInfo that the setter filled. OnClick_StopTraining refuses when only a little time
 * is left; otherwise it sends the stop request and closes.
 */
using UnityEngine;
using System;

public class NPanelGuildTrainStopDlg : NGuiBase
{
	public static NPanelGuildTrainStopDlg	sm_Instance = null;

	protected NetGuildTrainingInfo m_GuildTrainingInfo;
	protected NCardInstance m_CardInst = null;

	public GameObject m_HeroCardInfoGuiParent;
	public GameObject m_HeroCardInfoGuiPrefab;

	public UILabel		m_TxRemainTime;

	public UILabel	m_TxTrainHelp;
	public UILabel	m_TxBeforelevel;
	public UILabel	m_TxAfterlevel;


	/// <summary>
	/// Unscaled seconds accumulated since the last countdown refresh.
	/// </summary>
	protected float m_ProcTime = 0f;



	public NetGuildTrainingInfo		GuildTrainingInfo
	{
		get { return m_GuildTrainingInfo; }
		set
		{
			m_GuildTrainingInfo = value;
			
			UpdateGuildTrainStopDlg();
		}
	}



	#region Monobehaviour Methods
	
	protected void Awake()
	{
		sm_Instance = this;
	}


	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}

	private void Update()
	{
		if (m_TxRemainTime != null)
		{
			// Unscaled time keeps the countdown running when Time.timeScale is zero or slowed.
			m_ProcTime += Time.unscaledDeltaTime;
			if( m_ProcTime >= 1f )
			{
				m_ProcTime = 0f;

				DateTime today = null != NSession.sm_Session ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;

				// The countdown ends at the training start plus MaxLevelTrainingTime(false)
				// minutes; an end already past shows zero.
				double remainMinutes = m_CardInst.MaxLevelTrainingTime(false);
				DateTime endTime = m_GuildTrainingInfo.trainingEnterDate.AddMinutes(remainMinutes);

				TimeSpan remainTimeSpan = DateTime.Compare(endTime, today) > 0 ? (endTime - today) : System.TimeSpan.FromMinutes(0.0);
				m_TxRemainTime.text = NUtil.GetTimeString( remainTimeSpan );
			}
		}
	}

	#endregion





	#region Gui 
	private void UpdateGuildTrainStopDlg()
	{
		if (m_GuildTrainingInfo == null)
			return;
			
		m_CardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(m_GuildTrainingInfo.cardSeq);
		if (m_CardInst == null)	return;
			
		NetGuildLabInfo labinfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
		if (labinfo == null)	return;




		int nMaxLevelExp = NDataManager.GetCardLevelExp(m_CardInst.MaxLevel, m_CardInst.GetCardGrade());
		int nExpPerTime = NGuildInven.GetLabAbility_Training_ExpPerTime(labinfo.labLevel);

		DateTime today = null != NSession.sm_Session ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
		TimeSpan timeSpan = today - m_GuildTrainingInfo.trainingEnterDate;
			
		// Experience comes from the minutes since training began and the Training lab's rate for
		// its level. It feeds only the after-level label and is never added to the card itself.
		int addExp = NGuildInven.GetTrainingExp(timeSpan.TotalMinutes, nExpPerTime);






		if (m_HeroCardInfoGuiParent != null && m_HeroCardInfoGuiPrefab!= null)
		{
			// Each assignment of GuildTrainingInfo adds another card view under the parent.
			GameObject obj = NGuiBase.AddChild(m_HeroCardInfoGuiParent, m_HeroCardInfoGuiPrefab);
			if(null != obj)
			{
				NUpdateCardInstInfo add = obj.GetComponent<NUpdateCardInstInfo>();
				if(null != add)
				{
					add.Card_Inst = m_CardInst;
				}
			}
		}


		if(m_TxBeforelevel != null) 		m_TxBeforelevel.text =string.Format("Lv.{0}", m_CardInst.Level);
		if(m_TxAfterlevel != null) 			m_TxAfterlevel.text =string.Format("Lv.{0}", NDataManager.GetCardLevel(m_CardInst.GetCardGrade(), m_CardInst.m_CardExp + addExp, m_CardInst.m_CardTranscendence));


		// 트레이닝 상테 메세지 //
		if(m_TxTrainHelp != null) 
		{
			TimeSpan timeSpan2 = System.TimeSpan.FromMinutes(m_CardInst.MaxLevelTrainingTime(true));
			if (timeSpan2.TotalMinutes > 0)
			{
				m_TxTrainHelp.text = string.Format(NUtil.Localize("Fomat_Guild_Hero_Training_Stop"), m_CardInst.GetCardName());
			}
			else	m_TxTrainHelp.text = string.Format(NUtil.Localize("Fomat_Guild_Hero_Training_Complete"), m_CardInst.GetCardName());
		}





		// Makes the next Update refresh the countdown immediately instead of a second later.
		m_ProcTime = 1.0f;
	}
	#endregion // Gui





	#region ClickEvent
	//! 파견 멈추기
	public void OnClick_StopTraining()
	{
		if (m_CardInst == null) return;

		// 확인메세지 관련 //
		TimeSpan timeSpan2 = System.TimeSpan.FromMinutes(m_CardInst.MaxLevelTrainingTime(true));
		// Blocks the stop only when some time remains but no more than TRAIN_STOP_MIN_TIME
		// minutes. When the remaining time is zero, the request goes through.
		if (timeSpan2.TotalMinutes > 0 && timeSpan2.TotalMinutes <= NConstantsCS.GuildTraining.TRAIN_STOP_MIN_TIME)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_SendTraining_ErrRemainTime"));
			return;
		}
		//---------------------//

		if (NSession.sm_Session)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardSendTraining(m_CardInst.Card_Seq, 0));
		}

		OnClick_Close();
	}
	#endregion // ClickEvent
}
