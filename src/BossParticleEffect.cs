/*
 * Plays or stops the particle system on this object, activating the object on play and
 * deactivating it on stop.
 */
using UnityEngine;

public class BossParticleEffect : MonoBehaviour 
{
    private ParticleSystem particleSys;

    void Start()
    {
        particleSys = GetComponent<ParticleSystem>();
    }

    public void PlayParticle()
    {
        // Covers a call that arrives before Start.
        if (particleSys == null)
        {
            particleSys = GetComponent<ParticleSystem>();
        }
        particleSys.Play();
        particleSys.gameObject.SetActive(true);
    }

    public void StopParticle()
    {
        if (particleSys == null)
        {
            particleSys = GetComponent<ParticleSystem>();
        }
        particleSys.Stop();
        particleSys.gameObject.SetActive(false);
    }
}
