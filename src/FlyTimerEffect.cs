/*
 * Flies a clock pickup toward the toolbar clock icon while shrinking it, then adds 20 seconds to
 * the player's remaining time, capped at the level's success time. It moves only while isFly is
 * set and the level is not paused. The target, 75 left of the clock in screen space, is recomputed
 * every frame through the main camera.
 */
using UnityEngine;

public class FlyTimerEffect : MonoBehaviour 
{
    public bool isFly;
    private float speed = 1300.0f;
    private float scaleSpeed = 0.3f;
    public Vector3 destination = Vector3.zero;

    void Start()
    {
        
    }

    void Update()
    {
        if (isFly)
        {
            Movement();
        }
    }

    public void Movement()
    {
        if (UnitySingletonPersistent<LevelManager>.Instance.isPaused == true)
        {
            return;
        }

        Transform iconClockTransform = UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_Progress.transform;
        destination = Camera.main.ScreenToWorldPoint(new Vector3(iconClockTransform.position.x - 75.0f, iconClockTransform.position.y, iconClockTransform.position.z));

        var step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, destination, step);

        // Shrinks by 0.3 per second while x scale is above 0.5, so the last step can leave it
        // slightly below 0.5.
        if (transform.localScale.x > 0.5f)
        {
            float scaleStep = scaleSpeed * Time.deltaTime;
            transform.localScale = new Vector3(transform.localScale.x - scaleStep, transform.localScale.y - scaleStep, 1.0f);
        }

        if (transform.position == destination)
        {
            isFly = false;
            destination = Vector3.zero;
            // Scale is restored before pooling, so a reused object starts at full size.
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(gameObject);
            // Replays the clock text animation from the start on layer 0.
            UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_TextController.Play("TextScaleEffectLarge", 0, 0.0f);
            // Adds 20, then caps the result. With 95 left and a success time of 100: 115, then
            // 100.
            UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime += 20.0f;
            if (UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime > UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime)
            {
                UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime;
            }
            UnitySingletonPersistent<SoundManager>.Instance.PlayClockFlyEnd();
        }
    }
}
