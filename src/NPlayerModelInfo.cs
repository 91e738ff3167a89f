using UnityEngine;

/// <summary>
/// Tags a model object built by NPlayer with the card it was built from, so a unit holding several
/// models (transforms, disguises) can find or restore one by card index.
/// </summary>
public class NPlayerModelInfo : MonoBehaviour
{
	public int m_CardIndex = 0;
}
