using UnityEngine;

/// <summary>
/// Bloom image effect on the main camera; the graphic options turn it on and off through enabled.
/// </summary>
public class NMobileBloom : MonoBehaviour
{
}
