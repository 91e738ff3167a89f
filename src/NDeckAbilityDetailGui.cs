/*
 * Panel with no behaviour beyond the base start-up it inherits.
 */
using UnityEngine;

public class NDeckAbilityDetailGui : NGuiBase
{
    protected override void Start()
    {
        base.Start();
    }
}
