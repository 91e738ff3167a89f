/*
 * Holds a public slot number on a Unity component whose Start is empty.
 */
using UnityEngine;

public class NHeroDeckSlotInfo : MonoBehaviour
{
    public int m_SlotNum;

    void Start () {
	
	}
}
