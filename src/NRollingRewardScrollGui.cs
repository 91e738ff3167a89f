using UnityEngine;

// Defines the <see cref="NRollingRewardScrollGui" />
public class NRollingRewardScrollGui : NAddScrollViewItem
{
    /// <summary>
    /// The Start
    /// </summary>
    protected override void Start()
    {
        // Adds nothing beyond NAddScrollViewItem.
        base.Start();
    }
}
