using UnityEngine;

/// <summary>
/// One card slot of the guild building panel.
/// </summary>
public class NGuildCardObjectGui : MonoBehaviour
{
}
