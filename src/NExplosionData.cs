/*
 * Serializable record pairing an explosion index with a prefab name string.
 */
using UnityEngine;

[System.Serializable]
public class NExplosionData
{
	public int			m_ExplosionIndex;
	public string		m_ExplosionPrefab;
}
