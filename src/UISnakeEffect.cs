/*
 * Plays the snake eye blink animation at random intervals: after a first 3-second wait, each blink
 * picks a new wait between 3 and 5 seconds.
 */
using UnityEngine;

public class UISnakeEffect : MonoBehaviour
{
    Animator animator;
    TimedTask2 waitTimer = new TimedTask2(true, 3f);

	// Use this for initialization
	void Start ()
    {
        animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (waitTimer.GetActive())
        {
            waitTimer.AddTime();
            if(waitTimer.IsTimeUp())
            {
                waitTimer.Reset();
                EyeBlinking();
            }
        }
	}

    public void EyeBlinking()
    {
        waitTimer.SetDuration(Random.Range(3f, 5f));
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        // Restarts the SnakeEye clip from its beginning on the named layer.
        animator.Play("SnakeEye", animator.GetLayerIndex("New Layer"), 0);
    }
}
