/*
 * Serializable record pairing a projectile index with a prefab name string.
 */
using System;
using UnityEngine;

[Serializable]
public class NProjectileData
{
	public int			m_ProjectileIndex;
	public string		m_ProjectilePrefab;
}
