/*
 * On a coin's first collision, unless it started on the play field, this plays a random landing
 * clip through the audio manager, spawns the landing effect and, for wall coins, pushes nearby
 * coins apart. The landed flag is then set so later collisions do nothing.
 */
using UnityEngine;

public class NCoin : MonoBehaviour
{
    public NCoinDozerManager.NCoinType m_CoinType;
    public bool m_AlreadyOnPlayField;
    protected bool m_DidLand;

    public AudioClip[] m_LandSound;
    public GameObject m_LandEff;

    public LayerMask m_CoinMask;

    // Use this for initialization
    void Start ()
    {
		
	}
    
    void OnCollisionEnter(Collision col)
    {
        if (!m_DidLand && !m_AlreadyOnPlayField)
        {
            PlayDroppedSound();

            if (m_LandEff != null)
            {
                GameObject eff = Instantiate(m_LandEff);
                eff.transform.position = transform.position;
            }



            if (m_CoinType == NCoinDozerManager.NCoinType.WallCoin)
            {
                float duration = 1.0f;
                Vector3 center = transform.position + new Vector3(0.0f, -0.1f, 0.0f);
                // Radius 1 around a point 0.1 below the coin, limited to colliders on the coin
                // mask layers.
                Collider[] cols = Physics.OverlapSphere(center, duration, m_CoinMask.value);

                

                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i].GetComponent<Rigidbody>().AddExplosionForce(100.0f, transform.position + new Vector3(0.0f, -0.1f, 0.0f), 1.0f, 100.0f);
                }

            }
        }
        // Set after any first collision, even for coins already on the play field, so those never
        // play a landing.
        m_DidLand = true;
    }

    void PlayDroppedSound()
    {
        if(m_LandSound != null && NAudioManager.sm_Instance != null)
        {
            // Integer Range excludes its upper bound; with an empty array it returns 0, which the
            // next check rejects.
            int rand = Random.Range(0, m_LandSound.Length);

            if(rand < m_LandSound.Length)
            {
                AudioClip clip = m_LandSound[rand];

                if(clip != null)
                {
                    NAudioManager.sm_Instance.Play(clip, null, m_CoinType.ToString(), NAudioManager.AudioKind.oneshot);
                }
            }
        }
    }
}
