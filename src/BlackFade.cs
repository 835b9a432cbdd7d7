/*
 * Fades an Image between opaque and transparent black. StartFadeIn and StartFadeOut set the
 * starting alpha and activate a 1 s timer. Update then steps alpha by 0.017 per frame and snaps it
 * to its final value when the timer ends. Finishing a fade out also sets the level manager's pause
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackFade : MonoBehaviour 
{
    public Image blackImage = null;
    public TimedTask2 fadeInTimer = new TimedTask2(false, 1.0f);
    public TimedTask2 fadeOutTimer = new TimedTask2(false, 1.0f);
    /// <summary>
    /// Working colour whose alpha is stepped each frame and written back to the image.
    /// </summary>
    public Color color = Color.black;

    void Start()
    {
        blackImage = GetComponent<Image>();
    }

    void Update()
    {
        // Fade In
        if (fadeInTimer.GetActive())
        {
            fadeInTimer.AddTime();
            FadeIn();
            if (fadeInTimer.IsTimeUp())
            {
                // Reset and deactivation make each fade run once until it is started again.
                fadeInTimer.Reset();
                fadeInTimer.SetActive(false);
                // The per-frame steps depend on frame rate. At 30 fps, 30 steps of 0.017 change
                // alpha by only 0.51, so the final value is forced here.
                color.a = 0.0f;
                blackImage.color = color;
            }
        }

        // Fade Out
        if (fadeOutTimer.GetActive())
        {
            fadeOutTimer.AddTime();
            FadeOut();
            if (fadeOutTimer.IsTimeUp())
            {
                fadeOutTimer.Reset();
                fadeOutTimer.SetActive(false);
                color.a = 1.0f;
                blackImage.color = color;

                // Pauses the level once the screen is fully black.
                UnitySingletonPersistent<LevelManager>.Instance.isPaused = true;
            }
        }
    }

    public void FadeIn()
    {
        if (color.a > 0.0f)
        {
            color.a -= 0.017f;
        }

        // Clamps the overshoot of the last step, for example 0.01 - 0.017.
        if (color.a < 0.0f)
        {
            color.a = 0.0f;
        }

        blackImage.color = color;
    }

    public void FadeOut()
    {
        if (color.a < 1.0f)
        {
            color.a += 0.017f;
        }

        if (color.a > 1.0f)
        {
            color.a = 1.0f;
        }

        blackImage.color = color;
    }

    public void StartFadeIn()
    {
        gameObject.SetActive(true);
        // Start has not run yet if the object was inactive until the line above, so the image is
        // fetched here.
        if (blackImage == null)
        {
            blackImage = GetComponent<Image>();
        }
        // Both fades always use black and restart from a full extreme, whatever alpha was left
        // before.
        color = new Color(0, 0, 0, 1);
        blackImage.color = color;
        fadeInTimer.SetActive(true);
    }

    public void StartFadeOut()
    {
        gameObject.SetActive(true);
        if (blackImage == null)
        {
            blackImage = GetComponent<Image>();
        }
        color = new Color(0, 0, 0, 0);
        blackImage.color = color;
        fadeOutTimer.SetActive(true);
    }
}
