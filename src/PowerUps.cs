/*
 * Drifts a power-up toward a random point at the configured speed, choosing a new point when it
 * arrives or when its timer runs out. Start reads the object type, speed and collider radius, and
 * freezes key and chest types by clearing canMove. Each frame, Update advances the timer and then
 * moves the object, but only while canMove is set.
 */
using UnityEngine;

public class PowerUps : MonoBehaviour
{
    private TimedTask2 destPositionTimer;
    public OBJECTTYPE objectType;
    private Vector3 destPosition;
    private float speed = 0f;
    public float colliderRadius = 0f;

    private bool canMove = true;

    private int id = -1;

    public string skinID = string.Empty;

    public bool isHitting = false;

    public void SetID(int _id)
    {
        this.id = _id;
    }

    public int GetID()
    {
        return id;
    }

    void Start()
    {
        objectType = GetComponent<ExtendGameObject>().objectType;

        destPositionTimer = new TimedTask2(true, 5);
        destPosition = NewDestPosition();

        speed = UnitySingletonPersistent<ConfigManager>.Instance.powerUpsSpeed;
        // Half the sprite's rect width in sprite pixels, so a 64-pixel-wide sprite gives a radius
        // of 32.
        colliderRadius = GetComponent<SpriteRenderer>().sprite.rect.width / 2;

        if (objectType == OBJECTTYPE.POWERUPSKEY || objectType == OBJECTTYPE.POWERUPSCHEST)
        {
            canMove = false;
        }
    }

    void Update()
    {
        if (canMove)
        {
            AutoDestPosition();
        }

        if (canMove)
        {
            Movement();
        }
    }

    // Our core movement function
    public void Movement()
    {
        if (UnitySingletonPersistent<LevelManager>.Instance.isPaused)
        {
            return;
        }

        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, destPosition, step);

        // MoveTowards returns the target itself once it is within one step, so this exact
        // comparison does become true on arrival.
        if (transform.position == destPosition)
        {
            destPosition = NewDestPosition();
        }
    }

    public void AutoDestPosition()
    {
        if (destPositionTimer.GetActive())
        {
            destPositionTimer.AddTime();

            if (destPositionTimer.IsTimeUp())
            {
                // Reset restarts the countdown so a new destination is picked on each expiry, not
                // on every frame after the first.
                destPositionTimer.Reset();

                destPosition = NewDestPosition();
            }
        }
    }

    public Vector3 NewDestPosition()
    {
        return UnitySingletonPersistent<GameManager>.Instance.GetRandomPosition(100);
    }
}
