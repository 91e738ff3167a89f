using UnityEngine;

// Defines the <see cref="NCoinSpawnArea" />
public class NCoinSpawnArea : NCoinBox
{
    /// <summary>
    /// The Start
    /// </summary>
    protected override void Start()
    {
        // Adds nothing beyond NCoinBox.
        base.Start();
    }
}
