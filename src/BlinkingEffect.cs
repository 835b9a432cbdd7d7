/*
 * Switches the Animator between a blinking state and a default open-eye state.
 */
using UnityEngine;

public class BlinkingEffect : MonoBehaviour 
{
    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Blinking()
    {
        // Fetched here as well, for a call that arrives before Start has cached it.
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.Play("PlayerBlinkingEffect");
    }

    public void OpenEye()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.Play("PlayerBlinkingDefault");
    }
}
