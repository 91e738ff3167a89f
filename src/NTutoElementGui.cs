using UnityEngine;

/// <summary>
/// One element of a tutorial step: a talk line, a next button and the scripted action of the
/// element. NTutoStepGui activates the elements one at a time and calls BeginTutoElement, then
/// DoNextTutoElement when the player goes on (false keeps the element), and EndTutoElement when it
/// leaves; OnFinishTutorial runs on the last element once the step is over. Subclasses switch on
/// m_TutoStepGui.TutoElementIndex.
/// </summary>
public abstract class NTutoElementGui : MonoBehaviour
{
	public GameObject m_BtnNextObj = null;		// next button, placed over the control to press

	public UILabel m_TalkLabel = null;
	public string m_TalkNs = string.Empty;		// talk text key, typed out on m_TalkLabel
	public float m_TalkCharPerSec = 40.0f;

	protected NTutoStepGui m_TutoStepGui = null;

	protected string m_TalkText = string.Empty;
	protected float m_TalkTime = 0.0f;
	protected bool m_Talking = false;

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Types the talk out in unscaled time, so a paused battle does not stop it.
	/// </summary>
	protected virtual void Update()
	{
		if (!m_Talking)
			return;

		m_TalkTime += NUtil.UnscaledDeltaTime();
		int count = (int)(m_TalkTime * m_TalkCharPerSec);
		if (count >= m_TalkText.Length)
		{
			FinishTalk();
			return;
		}

		if (m_TalkLabel != null)
			m_TalkLabel.text = m_TalkText.Substring(0, count);
	}

	public virtual void BeginTutoElement(NTutoStepGui prentTutoStepGui)
	{
		m_TutoStepGui = prentTutoStepGui;

		m_TalkText = string.IsNullOrEmpty(m_TalkNs) ? string.Empty : NUtil.Localize(m_TalkNs);
		m_TalkTime = 0.0f;

		if (m_TalkLabel == null || string.IsNullOrEmpty(m_TalkText))
		{
			m_Talking = false;
			OnFinishTalk();
			return;
		}

		m_TalkLabel.text = string.Empty;
		m_Talking = true;
	}

	// Leaving cuts the talk short; OnFinishTalk only follows a talk typed to its end.
	public virtual void EndTutoElement()
	{
		m_Talking = false;
	}

	// Shows the whole talk at once.
	public void FinishTalk()
	{
		if (!m_Talking)
			return;

		m_Talking = false;
		if (m_TalkLabel != null)
			m_TalkLabel.text = m_TalkText;

		OnFinishTalk();
	}

	// Next button.
	public void OnClick_NextTutoElement()
	{
		if (m_Talking)
			FinishTalk();

		if (m_TutoStepGui != null)
			m_TutoStepGui.OnClick_NextTutoElement();
	}

	/// <summary>
	/// Whether ending the tutorial early at this element still counts as clearing it.
	/// </summary>
	public virtual bool TutorialClearStep()
	{
		return false;
	}

	// A hero used a skill while this element is showing.
	public virtual void OnNotify_OnSkill(NPlayer nPlayer, NSkillData skillData)
	{
	}

	public abstract bool DoNextTutoElement();

	public abstract void OnFinishTutorial();

	public abstract void OnFinishTalk();
}
