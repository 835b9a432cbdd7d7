/*
 * Plays an explosion particle system on this object, which destroys itself 3 s after Start runs.
 */
using UnityEngine;

public class ParticleExplosion : MonoBehaviour 
{
    private ParticleSystem particleSys;

    void Start()
    {
        particleSys = GetComponent<ParticleSystem>();
        // The 3 s countdown starts from Start, not from PlayExplode.
        Destroy(gameObject, 3.0f);
    }

    public void PlayExplode()
    {
        if (particleSys == null)
        {
            particleSys = GetComponent<ParticleSystem>();
        }
        particleSys.Play();
        particleSys.gameObject.SetActive(true);
    }
}
