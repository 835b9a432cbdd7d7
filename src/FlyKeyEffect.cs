/*
 * Flies a key icon toward the toolbar clock while isFly is set, then swaps it for a static key
 * icon in the key container. The target is recomputed every frame from the clock icon's position,
 * so it follows that icon. The id places each key in a slot 30 units apart, and movement halts
 * while the level is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyKeyEffect : MonoBehaviour 
{
    /// <summary>
    /// Slot index starting at 1: id 1 has offset 0, id 2 has offset 30.
    /// </summary>
    public int id;
    public bool isFly;
    private float speed = 1300.0f;
    public Vector3 destination = Vector3.zero;

    void Start()
    {

    }

    public void Reset()
    {
        isFly = false;
        destination = Vector3.zero;
        id = 0;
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
        // Screen point 75 left of and 65 below the clock, plus 30 per slot, converted through the
        // main camera. For id 3 that is clock x - 15.
        destination = Camera.main.ScreenToWorldPoint(new Vector3(iconClockTransform.position.x - 75.0f + (id - 1) * 30.0f, iconClockTransform.position.y - 65.0f, iconClockTransform.position.z));

        var step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, destination, step);

        // MoveTowards returns the target exactly once it is within one step, so this equality is
        // reached.
        if (transform.position == destination)
        {
            isFly = false;
            destination = Vector3.zero;
            // Discards the top entry of the fly-key stack without using it.
            UnitySingletonPersistent<UIManager>.Instance.flyKeyEffectStack.Pop();

            // This object goes back to the pool before a separate key icon is taken out.
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(gameObject);

            Image keyIcon = (Image)UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTKEYICON).mainBehaviour;
            keyIcon.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.keyIconContainer.transform);
            // Slot x is 20 + 30 × (id - 1): 20 for id 1, 50 for id 2.
            keyIcon.rectTransform.anchoredPosition = new Vector2(20.0f + (id - 1) * 30.0f, 0.0f);
            UnitySingletonPersistent<UIManager>.Instance.keyIconImageStack.Push(keyIcon);
            UnitySingletonPersistent<SoundManager>.Instance.PlayKeyFlyEnd();
        }
    }
}
