using UnityEngine;

/// <summary>
/// One step of a tutorial: its elements run in list order, one active at a time. Going past the
/// last element ends the step.
/// </summary>
public class NTutoStepGui : MonoBehaviour
{
	public NTutoElementGui[] m_TutoElementList = null;

	protected int m_TutoElementIndex = -1;
	protected bool m_Finished = false;

	public int TutoElementIndex
	{
		get { return m_TutoElementIndex; }
	}

	public NTutoElementGui CurrentElement
	{
		get
		{
			if (m_TutoElementList == null || m_TutoElementIndex < 0 || m_TutoElementIndex >= m_TutoElementList.Length)
				return null;
			return m_TutoElementList[m_TutoElementIndex];
		}
	}

	/// <summary>
	/// Hides every element and begins the first one.
	/// </summary>
	public void InitTutoStepGui()
	{
		m_TutoElementIndex = -1;
		m_Finished = false;

		if (m_TutoElementList != null)
		{
			foreach (NTutoElementGui element in m_TutoElementList)
			{
				if (element != null)
					element.gameObject.SetActive(false);
			}
		}

		SetTutoElement(0);
	}

	/// <summary>
	/// Ends the current element and begins the one at index; an index past the list ends the step.
	/// Empty slots are passed over.
	/// </summary>
	public void SetTutoElement(int index)
	{
		if (m_Finished)
			return;

		NTutoElementGui curElement = CurrentElement;
		if (curElement != null)
		{
			curElement.EndTutoElement();
			curElement.gameObject.SetActive(false);
		}

		if (index < 0)
			index = 0;

		if (m_TutoElementList == null || index >= m_TutoElementList.Length)
		{
			FinishTutoStep(curElement);
			return;
		}

		m_TutoElementIndex = index;

		NTutoElementGui nextElement = m_TutoElementList[index];
		if (nextElement == null)
		{
			SetTutoElement(index + 1);
			return;
		}

		nextElement.gameObject.SetActive(true);
		nextElement.BeginTutoElement(this);
	}

	public void NextTutoElement(int add)
	{
		SetTutoElement(m_TutoElementIndex + add);
	}

	// Back to the previous element; the first one stays.
	public void PreTutoElement()
	{
		if (m_TutoElementIndex > 0)
			SetTutoElement(m_TutoElementIndex - 1);
	}

	/// <summary>
	/// Goes on when the current element accepts it.
	/// </summary>
	public void OnClick_NextTutoElement()
	{
		if (m_Finished)
			return;

		NTutoElementGui curElement = CurrentElement;
		if (curElement == null)
			return;

		if (curElement.DoNextTutoElement())
			NextTutoElement(1);
	}

	/// <summary>
	/// The step's skip tap: opens the skip dialog, which skips from the playing tutorial up to the
	/// one its tutorial data names. A tutorial whose data names none has no skip.
	/// </summary>
	public void OnClick_Skip()
	{
		NTutorialManagerGui manager = NTutorialManagerGui.sm_Instance;
		if (m_Finished || manager == null || manager.TutoData == null || manager.TutoData.m_SkipClearIndex <= 0)
			return;
		if (NPanelSkipTutorialDlg.sm_Instance != null || NManagerBase.sm_BaseInstance == null)
			return;

		GameObject dlgObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NPanelSkipTutorialDlg_Path);
		if (dlgObj != null)
			dlgObj.GetComponent<NPanelSkipTutorialDlg>().m_ClearTutoIndex = manager.TutoData.m_SkipClearIndex;
	}

	// The manager closes the step first; the last element then runs what follows the tutorial.
	protected void FinishTutoStep(NTutoElementGui lastElement)
	{
		m_Finished = true;

		if (NTutorialManagerGui.sm_Instance != null)
			NTutorialManagerGui.sm_Instance.OnFinishTutoStep(this);

		if (lastElement != null)
			lastElement.OnFinishTutorial();
	}
}
