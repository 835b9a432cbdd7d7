/*
 * On Start, takes ten particles from the pool, parents them under the particle box and randomizes
 * each one fully.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleMaker : MonoBehaviour 
{
    /// <summary>
    /// Number of particles created, once, in Start.
    /// </summary>
    private int particleNumber = 10;

    void Start()
    {
        for (int i = 0; i < particleNumber; i ++)
        {
            CreateParticle();
        }
    }

    void Update()
    {
    }

    public void CreateParticle()
    {
        // The pooled entry's main behaviour is cast to Particle.
        Particle particle = (Particle)UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTPARTICLE).mainBehaviour;
        particle.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.ParticleBox.transform);
        // Randomizes the particle fully here, so it starts spread out rather than waiting for its
        // first Update.
        particle.RandomColor();
        particle.RandomScale();
        particle.RandomPosition();
        particle.RandomDestination();
        particle.RandomDuration();
    }
}
