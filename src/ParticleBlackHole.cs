/*
 * Keeps a particle effect on the player snake while the game is in the cut-scene-success or score
 * state, and stops and deactivates it in any other state. Deactivation halts this Update, so
 * PlayBlackHole must be called to bring the effect back.
 */
using UnityEngine;

public class ParticleBlackHole : MonoBehaviour 
{
    private ParticleSystem particleSys;

    void Start()
    {
        particleSys = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateCutSceneSuccess ||
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateScore)
        {
            // With no snake, the effect stays at its last position.
            if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake != null)
            {
                transform.position = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position;
            }
        }
        else
        {
            // Deactivates this object, so this runs only once per visit to another state.
            StopBlackHole();
        }
    }
    
    public void PlayBlackHole()
    {
        if(particleSys == null)
        {
            particleSys = GetComponent<ParticleSystem>();
        }
        particleSys.Play();
        particleSys.gameObject.SetActive(true);
    }

    public void StopBlackHole()
    {
        if(particleSys == null)
        {
            particleSys = GetComponent<ParticleSystem>();
        }
        particleSys.Stop();
        particleSys.gameObject.SetActive(false);
    }
}
