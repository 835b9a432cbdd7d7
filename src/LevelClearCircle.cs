/*
 * Draws a sprite that grows and fades around the player snake. A TimedTask2 built with 0.03f paces
 * each growth and fade step, and the sprite is moved to the snake's position every frame.
 */
using UnityEngine;

public class LevelClearCircle : MonoBehaviour {
    public SpriteRenderer sr;

    public TimedTask2 Timer1 = new TimedTask2(true, 0.03f);
    // Start is called before the first frame update
    private void Start() {
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void Update() {
        if (Timer1.GetActive()) {
            Timer1.AddTime();
            if (Timer1.IsTimeUp()) {
                Timer1.Reset();
                UpdateEffect();
            }
        }
        // Position is copied every frame even when the timer is inactive, so the circle stays
        // centred on the snake.
        this.transform.position = new Vector2(UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position.x, UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position.y);
    }

    public void UpdateEffect() {
        float baseScale = 2;
        // Growth per step is twice the timer duration, so a duration of 0.03 adds 0.06 to both x
        // and y scale on each tick.
        float multiScale = baseScale * Timer1.GetDuration();
        transform.localScale = new Vector3(transform.localScale.x + multiScale, transform.localScale.y + multiScale, 1);
        float minusAlpha = 0.02f;
        //Changing an Images Alpha  
        float colorAlpha = sr.color.a - minusAlpha;
        // Alpha drops 0.02 per step and is clamped at zero, so a fully opaque sprite is invisible
        // after 50 steps while its scale keeps growing.
        if (colorAlpha < 0) {
            colorAlpha = 0;
        }
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, colorAlpha);
    }
}
