/*
 * Spawns pooled mice at one of four holes on a random schedule. The timer starts active with a
 * random first wait of 3 to 5 s. Each spawn picks a white or grey mouse, a hole and a 1 to 3 s
 * hold time. The next spawn is then scheduled after that hold plus a fresh 3 to 5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseMaker : MonoBehaviour 
{
    TimedTask2 waitTimer = new TimedTask2(true, 4.0f);

    void Start()
    {
        waitTimer.SetDuration(Random.Range(3.0f, 5.0f));
    }

    void Update()
    {
        if (waitTimer.GetActive())
        {
            waitTimer.AddTime();
            if (waitTimer.IsTimeUp())
            {
                waitTimer.Reset();
                CreateMouse();
            }
        }
    }

    public void CreateMouse()
    {
        float waitDuration = Random.Range(3.0f, 5.0f);
        float activeDuration = Random.Range(1.0f, 3.0f);

        Mouse mouse = null;
        // Float in 0 to 10; 5 or less picks the white mouse, about half the time.
        float rand = Random.Range(0.0f, 10.0f);
        if (rand <= 5.0f)
        {
            mouse = (Mouse)UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTMOUSEWHITE).mainBehaviour;
        }
        else
        {
            mouse = (Mouse)UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTMOUSEGREY).mainBehaviour;
        }

        Vector2 anchoredPosition = Vector2.zero;
        // Integer Range excludes 40, so the value is 0 to 39. Hole one gets 0 to 10 (11 values),
        // hole two 11 to 20, hole three 21 to 30, and hole four 31 to 39 (9 values).
        int holeRand = Random.Range(0, 40);
        if (holeRand <= 10)
        {
            anchoredPosition = new Vector2(-637.0f, -160.0f * 2);
        }
        else if (holeRand <= 20)
        {
            anchoredPosition = new Vector2(-177.0f * 2, -185.0f * 2);
        }
        else if (holeRand <= 30)
        {
            anchoredPosition = new Vector2(70.0f * 2, -289.0f);
        }
        else if (holeRand <= 40)
        {
            anchoredPosition = new Vector2(342.0f * 2, -180.0f * 2);
        }

        // Parented before positioning, so the anchored position is in MouseBox space.
        mouse.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.MouseBox.transform);
        mouse.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
        // Rises 35 units above the hole.
        mouse.SetDestination(new Vector2(anchoredPosition.x, anchoredPosition.y + 35.0f));
        mouse.isMove = true;
        mouse.SetDuration(activeDuration);

        // Adds this mouse's hold time to the next wait.
        waitTimer.SetDuration(waitDuration + activeDuration);
    }
}
