/*
 * Drifts a UI particle toward random points and periodically respawns it with a new colour, scale,
 * position, destination and lifetime. Update moves it at 15 units per second and picks a new
 * destination on arrival. When duration drops below zero, every property is randomized again. The
 * Random methods are public so ParticleMaker can initialise a fresh particle, and they fetch
 * components themselves because they may run before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Particle : MonoBehaviour 
{
    private Image image;
    private RectTransform rectTransform;
    private float moveSpeed = 15.0f;
    private Vector2 destination = Vector2.zero;
    /// <summary>
    /// Starts at 0, so an uninitialised particle re-randomizes on its first Update.
    /// </summary>
    private float duration = 0.0f;
    private float halfWidth;
    private float halfHeight;

    void Start()
    {     
        image = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        float step = moveSpeed * Time.deltaTime;
        rectTransform.anchoredPosition = Vector2.MoveTowards(rectTransform.anchoredPosition, destination, step);
        if (rectTransform.anchoredPosition == destination)
        {
            RandomDestination();
        }

        duration -= Time.deltaTime;
        if (duration < 0.0f)
        {
            RandomColor();
            RandomScale();
            RandomPosition();
            RandomDestination();
            RandomDuration();
        }
    }

    public void RandomColor()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        // Integer Range gives 0 to 99, so 50 or less is 51 of the 100 values.
        if (Random.Range(0, 100) <= 50)
        {
            // Both tints have alpha 105 out of 255.
            image.color = new Color32(200, 232, 93, 105);
        }
        else
        {
            image.color = new Color32(255, 246, 205, 105);
        }
    }

    public void RandomScale()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        if (Random.Range(0, 100) <= 50)
        {
            rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            rectTransform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        }
    }

    public void RandomPosition()
    {
        // Half the screen size on each side of the anchor: a 1920×1080 screen gives x in ±960 and
        // y in ±540.
        halfWidth = Screen.width * 0.5f;
        halfHeight = Screen.height * 0.5f;
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        rectTransform.anchoredPosition = new Vector2(Random.Range(-1 * halfWidth, halfWidth), Random.Range(-1 * halfHeight, halfHeight));
    }

    public void RandomDestination()
    {
        halfWidth = Screen.width * 0.5f;
        halfHeight = Screen.height * 0.5f;
        destination = new Vector2(Random.Range(-1 * halfWidth, halfWidth), Random.Range(-1 * halfHeight, halfHeight));
    }

    public void RandomDuration()
    {
        // Seconds until the next full re-randomization.
        duration = Random.Range(6.0f, 12.0f);
    }
}
