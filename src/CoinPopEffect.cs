/*
 * Plays a coin-pop animation, then moves the object upward at 240 units per second from 0.42 s
 * after Play.
 */
using UnityEngine;

public class CoinPopEffect : MonoBehaviour 
{
    private Animator animator;

    private float startTime;

    private float popSpeed = 240.0f;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Before Play, startTime is 0, so the rise begins once game time passes 0.42 s.
        if (Time.time > startTime + 0.42f)
        {
            // Frame-rate independent: at 60 fps this is 4 units per frame.
            float moveY = Time.deltaTime * popSpeed;
            transform.position = new Vector3(transform.position.x, transform.position.y + moveY, transform.position.z);
        }
    }

    public void Play()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        startTime = Time.time;
        animator.Play("CoinPopEffect");
    }
}
