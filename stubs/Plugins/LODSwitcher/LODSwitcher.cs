// Stand-in for the LOD switcher plug-in: LODSwitcher, a component on a model that swaps its mesh for a lighter one
// by camera distance while enabled. It holds the level it is set to and draws nothing.
using UnityEngine;

public class LODSwitcher : MonoBehaviour
{
	int m_LODLevel = 0;

	public void SetLODLevel(int level)
	{
		m_LODLevel = level;
	}
}
