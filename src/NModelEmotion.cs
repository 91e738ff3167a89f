/*
 * Holds one voice clip per emotion on a model prefab; GetEmotionVoiceClip maps six emotions to
 * their fields and returns null for any other value or an unassigned field, which callers treat as
 * no voice.
 */
using UnityEngine;

public class NModelEmotion : MonoBehaviour
{
	public AudioClip m_IdleTalk;
	public AudioClip m_PartnerDie;
	public AudioClip m_PartnerIn;
	public AudioClip m_ClearWave;
	public AudioClip m_Go;
	public AudioClip m_Fear;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start()
	{
	}

	public AudioClip GetEmotionVoiceClip(NEmotion emotion)
	{
		AudioClip voiceClip = null;

		switch (emotion)
		{
			case NEmotion.IdleTalk:
				voiceClip = m_IdleTalk;
				break;
			case NEmotion.PartnerDie:
				voiceClip = m_PartnerDie;
				break;
			case NEmotion.PartnerIn:
				voiceClip = m_PartnerIn;
				break;
			case NEmotion.ClearWave:
				voiceClip = m_ClearWave;
				break;
			case NEmotion.Go:
				voiceClip = m_Go;
				break;
			case NEmotion.Fear:
				voiceClip = m_Fear;
				break;
		}

		return voiceClip;
	}
}
