/*
 * A collectible candy that moves itself each frame according to which state flag is set: emitted
 * toward a drop point, flying into a snake head, or pulled toward an attracting head. Other code
 * sets the flags and targets, and the emit and fly moves clear their own flag on arrival. An
 * emitted candy touching a CustomWall is reset and returned to the object pool.
 */
using UnityEngine;

public class Candy : MonoBehaviour
{
    public float attractSpeed;
    public bool isLargeCandy;
    public bool isAttractted;
    public bool isSpreaded;
    public bool isFly;
    public bool isEmitted;
    public SnakeHead attractSnakeHead;
    public SnakeHead flySnakeHead;
    public Collider2D collider;

    float flySpeed = 450;
    float emitSpeed = 950;

    public float energy = 0.1f;

    public Vector3 emitPosition = Vector3.zero;
    public float emitScale = 1.0f;

    public int flySnakeID = -1;
    public int snakeID = -1;

    public void ResetCandy()
    {
        isLargeCandy = false;

        isAttractted = false;
        isSpreaded = false;
        isFly = false;
        isEmitted = false;

        emitPosition = Vector3.zero;
        emitScale = 1.0f;

        attractSnakeHead = null;
        flySnakeHead = null;
        flySnakeID = -1;
    }

    public void SetAttractSpeed(float _speed)
    {
        attractSpeed = _speed;
    }

    // Use this for initialization
    void Start()
    {
        // Energy and attract speed come from ConfigManager, replacing inspector values.
        energy = UnitySingletonPersistent<ConfigManager>.Instance.candyEnergy;
        attractSpeed = UnitySingletonPersistent<ConfigManager>.Instance.candyAttractSpeed;
        collider = GetComponent<CircleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {

        // Only one movement runs per frame, in this priority: emit, fly, attract, spread.
        if (isEmitted)
        {
            EmitMove();
        }
        else if (isFly)
        {
            FlyMove();
        }
        else if (isAttractted)
        {
            AttractMove();
        }
        else if (isSpreaded)
        {
            SpreadMove();
        }
    }

    public void EmitMove()
    {
        float sqrDistance = (emitPosition - transform.position).sqrMagnitude;

        if(sqrDistance > 1.0f)
        {
            float speed = emitSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, emitPosition, speed);

            // Grows 10% per frame while below emitScale and can overshoot (0.95 becomes 1.045 for
            // emitScale 1); the snap on arrival corrects it.
            if (transform.localScale.x < emitScale)                
            {
                transform.localScale = new Vector3(transform.localScale.x * 1.1f, transform.localScale.y * 1.1f, 1.0f);
            }
        }
        else
        {
            isEmitted = false;
            if(collider == null)
            {
                collider = GetComponent<CircleCollider2D>();
            }
            // On arrival, within 1 unit, the collider stops being a trigger and scale snaps
            // exactly to emitScale; the lazy GetComponent covers a call before Start.
            collider.isTrigger = false;
            transform.localScale = new Vector3(emitScale, emitScale, 1.0f);
            
        }
    }

    public void AttractMove()
    {
        if (attractSnakeHead == null)
        {
            return;
        }

        float SqrDistance = (attractSnakeHead.transform.position - transform.position).sqrMagnitude;

        // Contact range is head collider radius times head x scale plus mouthRadius plus 50; for
        // radius 20, scale 2 and mouth 30 it is 100, squared 10000.
        float sqrContactRange = Mathf.Pow(attractSnakeHead.circleCollider2D.radius * attractSnakeHead.transform.localScale.x + attractSnakeHead.mouthRadius + 50, 2);

        float speed = attractSpeed * Time.deltaTime;

        if (SqrDistance > sqrContactRange)
        {
            transform.position = Vector3.MoveTowards(transform.position, attractSnakeHead.transform.position, speed);
        }
        else
        {
            // Inside contact range the candy keeps closing in and also shrinks 2% per frame; this
            // method never clears isAttractted.
            transform.position = Vector3.MoveTowards(transform.position, attractSnakeHead.transform.position, speed);
            transform.localScale = new Vector3(transform.localScale.x * 0.98f, transform.localScale.y * 0.98f, 1.0f);
            
        }
    }


    public void SpreadMove()
    {
    }

    public void FlyMove()
    {
        if (flySnakeHead == null)
        {
            isFly = false;
            return;
        }

        // The flight is dropped if the head is gone, now carries a different snakeID than
        // flySnakeID, or is inactive.
        if(flySnakeID != flySnakeHead.snakeID)
        {
            isFly = false;
            return;
        }

        if (!flySnakeHead.gameObject.activeSelf)
        {
            isFly = false;
            return;
        }

        float SqrDistance = (flySnakeHead.transform.position - transform.position).sqrMagnitude;

        // Beyond 100 units (squared 10000) the candy only moves; between 2 and 100 units it also
        // shrinks 10% per frame while wider than 0.2, so the smallest scale can dip just under
        // 0.2, e.g. 0.21 becomes 0.189.
        if(SqrDistance > 10000)
        {
            float speed = flySpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, flySnakeHead.transform.position, speed);
        }
        else if(SqrDistance > 4 && SqrDistance <= 10000)
        {
            float speed = flySpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, flySnakeHead.transform.position, speed);
            if (transform.localScale.x > 0.2f)
            {
              transform.localScale = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f, 1.0f);
            }
        }
        else
        {
            // Within 2 units the flight ends and the head reference is released.
            isFly = false;
            flySnakeHead = null;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("CustomWall") && isEmitted)
        {
            ResetCandy();
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(this.gameObject);
        }     
    }


    /// <summary>
    /// Pushes the candy away from nearby walls: each wall collider within 100 units adds a 100-unit
    /// vector from its center toward the candy, and the candy moves toward the summed point at
    /// attractSpeed. Two walls placed symmetrically on either side cancel out and leave it still.
    /// </summary>
    public void CheckWall()
    {
        Vector3 dir;
        Vector3 result = Vector3.zero;

        int count = 0;
        Collider2D[] result_col;

        float checkRadius = 100.0f;

        int wallLayer = LayerMask.NameToLayer("WallLayer");

        int layerMask = 1 << wallLayer;

        result_col = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), checkRadius, layerMask);
        for (int i = 0; i < result_col.Length; i++)
        {
            Collider2D col = result_col[i];

            float speed = 100.0f;

            dir = (transform.position - col.transform.position).normalized * speed;

            result += dir;

            count++;
        }

        if (count != 0)
        {
            Vector3 dest = transform.position + result;
            float speed = attractSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, dest, speed);
        }
    }
}
