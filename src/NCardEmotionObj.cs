/*
 * Displays one emotion row. Setting CardEmotion fills in the icon, name, chance, level, active
 * state, buff text and condition text, and looks up the voice clip from the card's model asset.
 * CardInst must be set before CardEmotion, because the model lookup dereferences
 * m_CardInst.CardData. The play button plays that clip and greys itself for the clip's length, and
 * Update turns it white again.
 */
using GameLoad;
using UnityEngine;

/// <summary>
/// Class : NCardEmotionObj
/// FileName : NCardEmotionObj.cs
/// description : 영웅 감정표현 게시물 키워드 선택 Gui Class
/// </summary>
public class NCardEmotionObj : MonoBehaviour 
{
	// 필요한 리소스 등록
	public UISprite m_SpEmotionIcon;
	public UILabel	m_TxEmotion;
	public UILabel	m_TxBuff;
	public UILabel	m_TxChancePersent;
	public UILabel	m_TxLevel;
	public UILabel	m_TxBuffActive;
	public UILabel	m_TxCondition;
 	public GameObject m_NoNeedFrame;
 	public GameObject m_NeedFrame;
	public GameObject m_VoiceGroup;
	public UISprite m_BtnVoicePlay;

	/// <summary>
	/// Length of the clip started from the button; above zero, further clicks are ignored.
	/// </summary>
	protected float m_VoiceDuration;
	protected float m_ProcTime;

	public UIDragScrollView m_btnDrag;
	/// <summary>
	/// Keeps the previous value when the new model has no NModelEmotion.
	/// </summary>
	private AudioClip m_VoiceClip;
	protected NCardEmotionData.NCardEmotion m_CardEmotion;
	public NCardEmotionData.NCardEmotion CardEmotion
	{
		get { return m_CardEmotion; }
		// Assigning null stores it but leaves the displayed row unchanged.
		set
		{
			m_CardEmotion = value;
			if (m_CardEmotion != null)
			{
				UpdateCardEmotionObj();
			}
		}
	}

	protected NCardInstance m_CardInst;
	protected NBuffInstance m_BuffInst;
	public NCardInstance CardInst
	{
		get { return m_CardInst; }
		set
		{
			m_CardInst = value;
		}
	}

	// Use this for initialization
	private void Start () 
	{
		if (m_btnDrag != null)
		{
			// Copies the scroll view from a UIDragScrollView on this same object into m_btnDrag.
			UIDragScrollView dragView = base.GetComponent<UIDragScrollView>();
			if (dragView != null)
			{
				m_btnDrag.scrollView = dragView.scrollView;
			}
		}
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update ()
	{
		if (m_VoiceDuration > 0f)
		{
			m_ProcTime += Time.deltaTime;
			
			// Scaled time: e.g. a 2 s clip at timeScale 1 turns the button white again after 2
			// seconds.
			if (m_ProcTime >= m_VoiceDuration)
			{
				m_VoiceDuration = 0f;
				m_ProcTime = 0f;

				if (m_BtnVoicePlay != null)
				{
					m_BtnVoicePlay.color = Color.white;
				}
			}
		}
	}

	/// <summary>
	/// 실제 게시물 업데이트
	/// </summary>
	private void UpdateCardEmotionObj()
	{
		if (m_CardEmotion == null)
		{
			return;
		}
	
		// 느낌 아이콘(이모티콘)
		if (m_SpEmotionIcon != null)
		{
			NEmotion emotion = m_CardEmotion.m_Emotion;
			m_SpEmotionIcon.spriteName = string.Format("emo_{0}", emotion.ToString());
		}		

		// 느낌 이름
		if (m_TxEmotion != null)
		{
			m_TxEmotion.text = NUtil.Localize(string.Format("emo_{0}", m_CardEmotion.m_Emotion.ToString()));
		}
		
		// 느낌 발동 확률 
		if (m_TxChancePersent != null)
		{
			// E.g. a chance of 0.255 gives FloorToInt(25.5) = 25, shown as "25%".
			m_TxChancePersent.text = string.Format("{0}%", Mathf.FloorToInt(m_CardEmotion.m_Chance * 100f));
		}

		bool activeEmotion = false;

		// 느낌 발동 중(available) 표지
		if (m_TxBuffActive != null)
		{
			// If m_TxBuffActive is null, activeEmotion stays false, so the buff text is always
			// grey.
			if (m_CardInst != null && m_CardInst.Level >= m_CardEmotion.m_Level)
			{
				string emo_txt = NUtil.Localize("emotion_active");
				m_TxBuffActive.text = emo_txt;
				m_TxBuffActive.color = Color.green;

				activeEmotion = true;
			}
			else
			{
				m_TxBuffActive.text = NUtil.Localize("emotion_inactive");
				m_TxBuffActive.color = Color.gray;

				activeEmotion = false;
			}
		}
		
		// 기준 레벨
		if (m_TxLevel != null)
		{
			m_TxLevel.text = string.Format("Lv.{0}", m_CardEmotion.m_Level);
			// A level below the requirement also forces activeEmotion false, which greys the buff
			// text below.
			if (m_CardInst != null && m_CardInst.Level < m_CardEmotion.m_Level)
			{
				m_TxLevel.color = Color.red;

				activeEmotion = false;
			}
		}

		// 버프 수치
		if (m_CardEmotion.m_Buff != null)
		{
			if (m_TxBuff != null)
			{
				m_TxBuff.text = m_CardEmotion.m_Buff.GetBuffTypeDesc (1f, 0, 0, 1, true); 
				m_TxBuff.color = activeEmotion ? Color.green : Color.gray;
			}
		}
		else if (m_TxBuff != null)
		{
			m_TxBuff.text = string.Empty;
		}

		if (m_TxCondition != null)
		{
			// These six emotions get their own condition key, e.g. "emo_con_Fear"; any other value
			// gets the generic label.
			switch (m_CardEmotion.m_Emotion)
			{
				case NEmotion.IdleTalk:
				case NEmotion.PartnerDie:
				case NEmotion.PartnerIn:
				case NEmotion.ClearWave:
				case NEmotion.Go:
				case NEmotion.Fear:
					m_TxCondition.text = NUtil.Localize(string.Format("emo_con_{0}", m_CardEmotion.m_Emotion.ToString()));
					break;
				default:
					m_TxCondition.text = NUtil.Localize("Label_Emotion_Active");
					break;
			}
		}

		// Requires m_CardInst to be non-null here.
		string modelPath = m_CardInst.CardData.GetModelPath(m_CardInst.IsSuccessor);

		GameObject agentModel = AssetLoader.LoadAsset<GameObject>(modelPath, true, CachingType.Mortality_LoadStep);
		if (agentModel != null)
		{
			NModelEmotion modelEmotion = agentModel.GetComponent<NModelEmotion>();
			if (modelEmotion != null)
			{
				m_VoiceClip = modelEmotion.GetEmotionVoiceClip(m_CardEmotion.m_Emotion);
			}
		}

		if (m_VoiceGroup != null)
		{
			m_VoiceGroup.SetActive(m_VoiceClip != null);
		}
	}

	public void OnClick_PlayVoice()
	{
		// Clicks are ignored while the previous clip is still counting down in Update.
		if (m_VoiceDuration > 0f)
		{
			return;
		}

		if (m_VoiceClip != null && NAudioManager.sm_Instance != null)
		{
			NAudioManager.sm_Instance.Play(m_VoiceClip, null, "NCardEmotionObj", NAudioManager.AudioKind.oneshot);

			m_VoiceDuration = m_VoiceClip.length;
			m_ProcTime = 0f;

			if (m_BtnVoicePlay != null)
			{
				m_BtnVoicePlay.color = Color.gray;
			}
		}
	}
}
