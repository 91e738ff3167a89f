/*
 * Destroys the whole game object of any collider entering this trigger, while the base class draws
 * the volume.
 */
using UnityEngine;

public class NCoinDestroyer : NCoinBox {

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col != null && col.gameObject != null)
        {
            Destroy(col.gameObject);
        }
    }
}
