/*
 * Pairs a loaded Unity object with a GameLoad.CachingType value; the constructor sets both public
 * fields, which stay writable afterwards.
 */
using UnityEngine;
using System;

public class GameCachingObject
{
	/* Public Functions */
	#region Public Functions
	public GameLoad.CachingType destroyType;
	public UnityEngine.Object loadedObject;

	/* Created Functions */
	public GameCachingObject(UnityEngine.Object loaded, GameLoad.CachingType destroy_type)
	{
		loadedObject = loaded;
		destroyType = destroy_type;
	}
	#endregion
}
