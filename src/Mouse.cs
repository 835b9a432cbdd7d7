/*
 * Raises a UI mouse to a destination, holds it there, then lowers it 35 units and returns it to
 * the pool. The caller sets the destination and hold time and raises isMove. On arrival the hold
 * timer starts, and when it ends Disappear retargets downward and marks the next arrival as the
 * last one.
 */
using UnityEngine;

public class Mouse : MonoBehaviour 
{
    public bool isMove = false;
    private RectTransform rectTransform = null;
    /// <summary>
    /// Tells the arrival after sinking, which pools the object, from the arrival after rising,
    /// which starts the hold.
    /// </summary>
    private bool isDisapear = false;
    
    private float moveSpeed = 200.0f;
    private Vector2 destination = Vector2.zero;
    /// <summary>
    /// Hold timer, inactive until the first arrival.
    /// </summary>
    TimedTask2 durationTimer = new TimedTask2(false, 3.0f);

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (durationTimer.GetActive())
        {
            durationTimer.AddTime();
            if (durationTimer.IsTimeUp())
            {
                durationTimer.Reset();
                // Deactivated so that Disappear runs once per hold.
                durationTimer.SetActive(false);
                Disappear();
            }
        }

        if (isMove == true)
        {
            float step = moveSpeed * Time.deltaTime;
            rectTransform.anchoredPosition = Vector2.MoveTowards(rectTransform.anchoredPosition, destination, step);
            // MoveTowards lands exactly on the target, so equality ends the move.
            if (rectTransform.anchoredPosition == destination)
            {
                isMove = false;

                if (isDisapear)
                {
                    isDisapear = false;
                    UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(gameObject);
                }
                else
                {
                    durationTimer.SetActive(true);
                }
            }
        }
    }

    public void Disappear()
    {
        isDisapear = true;
        // 35 below the current spot, which undoes the 35-unit rise that MouseMaker sets.
        destination = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - 35.0f);
        isMove = true;
    }

    public void SetDestination(Vector2 _destination)
    {
        destination = _destination;
    }

    public void SetDuration(float _seconds)
    {
        durationTimer.SetDuration(_seconds);
    }
}
