/*
 * Holds the label that NDeckDamageLogGui writes one log line into.
 */
using UnityEngine;

public class NDeckDamageGuiObj : MonoBehaviour
{
    [SerializeField] public UILabel m_Log;

    void Start()
    {
    }
}
