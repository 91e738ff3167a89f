using UnityEngine;

/// <summary>
/// One region marker of the guild map.
/// </summary>
public class NGuildRegionGui : MonoBehaviour
{
}
