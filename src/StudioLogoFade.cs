using UnityEngine;

/// <summary>
/// Fades the studio logo sprite in, holds it for a fixed 3 seconds, and fades it out. It then hides
/// itself, shows the loading screen and starts the scene load in LoadingWindow.
/// </summary>
public class StudioLogoFade : MonoBehaviour {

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
            // Alpha rises 0.02 per frame, so the fade takes about 50 frames. The clamp lets the
            // exact check against 1 succeed despite float steps.
            if (color.a < 1)
                color.a += 0.02f;
            if (color.a > 1)
                color.a = 1;
            sr.color = color;

            if (color.a == 1)
            {
                state = 2;
                lasttime = Time.time;
                return;
            }
        }
        if ((state == 2)&&(Time.time - lasttime > 3.0f))
        {
            state = 3;
            return;
        }
        if (state == 3)
        {
            if (color.a > 0)
                color.a -= 0.02f;
            // Clamping at 0 lets the exact check below fire, which ends the sequence.
            if (color.a < 0)
                color.a = 0;
            sr.color = color;
            if (color.a == 0)
            {
                gameObject.SetActive(false);
                UnitySingletonPersistent<LoadingManager>.Instance.ActiveLoadingScreen(true);
                // The loading window must carry a LoadingWindow component, which begins loading
                // the "Main" scene.
                UnitySingletonPersistent<LoadingManager>.Instance.loadingWindow.GetComponent<LoadingWindow>().RunLoading();
            }
        }
	}
}
