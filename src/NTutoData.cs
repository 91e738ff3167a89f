using System.Collections.Generic;

/// <summary>
/// One tutorial from the tutorial table. Each step is a GUI prefab played on its own; see
/// NTutorialManagerGui.PlayTutorial.
/// </summary>
public class NTutoData
{
	public class NTutoStep
	{
		public string m_GuiPath = string.Empty;		// prefab holding the step's NTutoStepGui
	}

	public int m_TutoIndex = 0;
	public string m_TutoNameNs = string.Empty;
	public NRewardData m_TutoReward = null;			// null when the tutorial gives nothing
	public int m_SkipClearIndex = 0;				// the last tutorial its skip clears; 0 when it can't be skipped
	public List<NTutoStep> m_TutoStepList = new List<NTutoStep>();

	public string GetTutoName()
	{
		return NUtil.Localize(m_TutoNameNs);
	}

	/// <summary>
	/// GUI prefab of a step by its list position; empty when there is no such step.
	/// </summary>
	public string GetGuiPath(int stepIndex)
	{
		if (stepIndex < 0 || stepIndex >= m_TutoStepList.Count || m_TutoStepList[stepIndex] == null)
			return string.Empty;

		return m_TutoStepList[stepIndex].m_GuiPath;
	}
}
