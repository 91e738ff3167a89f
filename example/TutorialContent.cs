// The host's part for the tutorials: a tutorial step prefab (bundle/gui/tutorial/NTutoEle_<Name>) holds the step GUI and,
// in order, its elements, each an object with the element component the prefab is named after, as the prefab would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TutorialContent
{
	const string StepFolder = "bundle/gui/tutorial/";

	// The elements each step prefab holds, by its key.
	static readonly Dictionary<string, int> s_ElementCounts = new Dictionary<string, int>
	{
		{ StepFolder + "ntutoele_advplay", 4 },
	};

	// The content of a step prefab (EngineHost.PrefabContent).
	public static bool FillStep(string key, GameObject step)
	{
		int count;
		if (!s_ElementCounts.TryGetValue(key, out count))
			return false;

		Type elementType = typeof(NTutoElementGui).Assembly.GetType(key.Substring(StepFolder.Length), false, true);
		if (elementType == null || !typeof(NTutoElementGui).IsAssignableFrom(elementType))
			return false;

		NTutoStepGui stepGui = step.AddComponent<NTutoStepGui>();
		stepGui.m_TutoElementList = new NTutoElementGui[count];
		for (int i = 0; i < count; i++)
		{
			GameObject element = EngineHost.CreatePrefab(elementType.Name + "_" + i);
			element.transform.SetParent(step.transform, false);
			stepGui.m_TutoElementList[i] = (NTutoElementGui)element.AddComponent(elementType);
		}
		return true;
	}
}
