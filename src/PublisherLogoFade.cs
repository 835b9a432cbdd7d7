/*
 * Fades the publisher logo sprite in, holds it for LoadingManager.publisherDuration seconds, and
 * fades it out. It then hides itself and shows the studio logo, which goes on with the sequence.
 */
using UnityEngine;

public class PublisherLogoFade : MonoBehaviour {

    // Use this for initialization
    SpriteRenderer sr;
    Color color;
    /// <summary>
    /// 1 = fading in, 2 = holding, 3 = fading out. Awake starts it at 1.
    /// </summary>
    int state;
    float lasttime;

	void Awake () {
        state = 1;
	}

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
        sr.color = color;
    }
	// Update is called once per frame
	void Update () {
        if (state == 1)
        {
            // Alpha rises 0.02 per frame, so the fade takes about 50 frames. The clamp below lets
            // the exact check against 1 succeed despite float steps.
            if (color.a < 1)
                color.a += 0.02f;
            if (color.a > 1)
                color.a = 1;
            sr.color = color;

            if (color.a == 1)
            {
                state = 2;
                lasttime = Time.time;
                // Returning here starts the hold timing on the next frame.
                return;
            }
        }
        if ((state == 2)&&(Time.time - lasttime > UnitySingletonPersistent<LoadingManager>.Instance.publisherDuration))
        {
            state = 3;
            return;
        }
        if (state == 3)
        {
            if (color.a > 0)
                color.a -= 0.02f;
            if (color.a < 0)
                color.a = 0;
            sr.color = color;
            if (color.a == 0)
            {
                gameObject.SetActive(false);
                UnitySingletonPersistent<LoadingManager>.Instance.studioLogo.SetActive(true);
            }
        }
	}
}
