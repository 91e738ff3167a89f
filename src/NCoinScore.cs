using UnityEngine;

// Defines the <see cref="NCoinScore" />
public class NCoinScore : NCoinBox
{
    /// <summary>
    /// The Start
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The OnTriggerEnter
    /// </summary>
    /// <param name="col">The col<see cref="Collider"/></param>
    private void OnTriggerEnter(Collider col)
    {
        if (col != null && col.gameObject != null)
        {
            // Only objects with NCoin are scored, but every object entering this trigger is
            // destroyed.
            NCoin coin = col.GetComponent<NCoin>();

            if (coin != null && NCoinDozerManager.sm_CoinDozerManager != null)
            {
                NCoinDozerManager.sm_CoinDozerManager.CoinScore(coin.m_CoinType, coin.transform.position);
            }

            Destroy(col.gameObject);
        }
    }
}
