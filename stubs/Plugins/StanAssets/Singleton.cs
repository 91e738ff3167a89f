// Stand-in for the Stan's Assets common code (SA.Common.Pattern): Singleton<T>, a MonoBehaviour with one instance,
// made on a new GameObject when none exists.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_Instance = null;

		public static T Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType<T>();
					if (s_Instance == null)
						s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return s_Instance;
			}
		}
	}
}
