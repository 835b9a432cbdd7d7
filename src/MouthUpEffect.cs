/*
 * Plays one of three mouth animations from their start on Animator layer 0.
 */
using UnityEngine;

public class MouthUpEffect : MonoBehaviour 
{
    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayAnimationDefault()
    {
        // These methods do not fetch the Animator themselves, so a call before Start does nothing.
        if (animator != null)
        {
            animator.Play("MouthUpEffectDefault", 0, 0f);
        }
    }

    public void PlayAnimationSmall()
    {
        if (animator != null)
        {
            animator.Play("MouthUpEffectSmall", 0, 0f);
        }
    }

    public void PlayAnimationLarge()
    {
        if (animator != null)
        {
            animator.Play("MouthUpEffectLarge", 0, 0f);
        }
    }
}
